// Stand-in replacing the Facebook C# SDK's client: holds only what the app calls.
using System;

namespace Facebook
{
    /// <summary>Outcome of one Graph call: either Error is set, or GetResultData gives the parsed JSON.</summary>
    public class FacebookApiEventArgs : EventArgs
    {
        private readonly object _result;

        internal FacebookApiEventArgs(object result, Exception error)
        {
            _result = result;
            Error = error;
        }

        public Exception Error { get; private set; }

        /// <summary>IDictionary&lt;string, object&gt;, IList&lt;object&gt;, string, long, double, bool or null.</summary>
        public object GetResultData()
        {
            return _result;
        }
    }
}
