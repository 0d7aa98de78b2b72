// Stand-in replacing the Facebook C# SDK's client: holds only what the app calls.
using System;

namespace Facebook
{
    /// <summary>The Graph API answered with an "error" object; Message is its message.</summary>
    public class FacebookApiException : Exception
    {
        public FacebookApiException(string message) : base(message)
        {
        }
    }

    /// <summary>A Graph error whose type is "OAuthException" (bad or expired token, missing permission).</summary>
    public class FacebookOAuthException : FacebookApiException
    {
        public FacebookOAuthException(string message) : base(message)
        {
        }
    }
}
