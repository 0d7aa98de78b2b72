// Stand-in for the Windows Phone runtime (System.Windows.Navigation, Input and Threading): page
// navigation, keys, and the UI thread with its dispatcher.
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Threading;
using Microsoft.Phone.Controls;

namespace System.Windows.Input
{
    public enum Key { None, Back, Tab, Enter, Escape, Space, Left, Up, Right, Down, Delete, Unknown }

    /// <summary>
    /// Has no Handled property, unlike Silverlight's KeyEventArgs.
    /// </summary>
    public class KeyEventArgs : RoutedEventArgs
    {
        public KeyEventArgs(Key key) { Key = key; }
        public Key Key { get; }
    }

    public delegate void KeyEventHandler(object sender, KeyEventArgs e);

    public class InputScope
    {
        public InputScope(string name) { Name = name; }
        public string Name { get; }
    }
}

namespace System.Windows.Navigation
{
    public class NavigationEventArgs : EventArgs
    {
        public NavigationEventArgs(Uri uri) { Uri = uri; }
        public Uri Uri { get; }
    }

    public delegate void NavigatedEventHandler(object sender, NavigationEventArgs e);

    public class NavigationFailedEventArgs : EventArgs
    {
        public NavigationFailedEventArgs(Uri uri, Exception exception) { Uri = uri; Exception = exception; }
        public Uri Uri { get; }
        public Exception Exception { get; }
        public bool Handled { get; set; }
    }

    public delegate void NavigationFailedEventHandler(object sender, NavigationFailedEventArgs e);

    public sealed class NavigationContext
    {
        internal NavigationContext(IDictionary<string, string> queryString) { QueryString = queryString; }
        public IDictionary<string, string> QueryString { get; }
    }

    public sealed class NavigationService
    {
        private readonly PhoneApplicationFrame frame;
        internal NavigationService(PhoneApplicationFrame frame) { this.frame = frame; }
        public bool Navigate(Uri source) { return frame.Navigate(source); }
    }
}

namespace System.Windows.Threading
{
    /// <summary>
    /// The UI thread: one queue of work run in order. Its SynchronizationContext brings WebClient
    /// replies back to it, as on the phone.
    /// </summary>
    public sealed class Dispatcher
    {
        private readonly BlockingCollection<Action> queue = new BlockingCollection<Action>();
        private readonly Thread thread;
        private int pending;
        private volatile bool stopped;

        internal Dispatcher(Action<Exception> unhandled)
        {
            thread = new Thread(() =>
            {
                SynchronizationContext.SetSynchronizationContext(new DispatcherSynchronizationContext(this));
                foreach (Action work in queue.GetConsumingEnumerable())
                {
                    try { if (!stopped) work(); }
                    catch (Exception ex) { unhandled(ex); }
                    finally { Interlocked.Decrement(ref pending); }
                }
            });
            thread.IsBackground = true;
            thread.Name = "UI thread";
            thread.Start();
        }

        internal static Dispatcher Current { get; set; }

        /// <summary>True while nothing is queued or running.</summary>
        internal bool Idle { get { return Volatile.Read(ref pending) == 0; } }

        /// <summary>
        /// Returns nothing, where Silverlight's BeginInvoke returns a DispatcherOperation; work
        /// added after Stop is dropped.
        /// </summary>
        public void BeginInvoke(Action a)
        {
            Interlocked.Increment(ref pending);
            try { queue.Add(a); }
            catch (InvalidOperationException) { Interlocked.Decrement(ref pending); }
        }

        /// <summary>Ends the UI thread: what is still queued is dropped.</summary>
        internal void Stop()
        {
            stopped = true;
            queue.CompleteAdding();
        }
    }

    public sealed class DispatcherSynchronizationContext : SynchronizationContext
    {
        private readonly Dispatcher dispatcher;
        public DispatcherSynchronizationContext(Dispatcher dispatcher) { this.dispatcher = dispatcher; }
        /// <summary>
        /// Send is not overridden, so the base class runs it at once on the calling thread, where
        /// Silverlight's context runs it on the UI thread.
        /// </summary>
        public override void Post(SendOrPostCallback d, object state) { dispatcher.BeginInvoke(() => d(state)); }
        public override SynchronizationContext CreateCopy() { return this; }
    }
}
