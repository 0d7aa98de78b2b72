// Stand-in for the Windows Phone runtime (Microsoft.Phone.Controls and Shell, the phone toolkit, the
// Coding4Fun about prompt, and IsolatedStorageSettings): the frame and its pages, the WebBrowser
// without a renderer, and the toolkit controls that the app's XAML uses.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Text.Json;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Navigation;
using System.Xml.Linq;

namespace Microsoft.Phone.Controls
{
    public enum SupportedPageOrientation { Portrait = 1, Landscape = 2, PortraitOrLandscape = 3 }
    public enum PageOrientation { None, Portrait, Landscape }

    public class PhoneApplicationPage : UserControl
    {
        public SupportedPageOrientation SupportedOrientations { get; set; }
        public PageOrientation Orientation { get; set; }
        public NavigationService NavigationService { get; internal set; }
        public NavigationContext NavigationContext { get; internal set; }

        protected internal virtual void OnBackKeyPress(CancelEventArgs e) { }
    }

    /// <summary>
    /// Finds a page by its XAML in the app's assembly, creates its x:Class and shows it; keeps a back
    /// stack. The hardware back key goes back, or ends the app when nothing is behind.
    /// </summary>
    public class PhoneApplicationFrame : ContentControl
    {
        private readonly Stack<KeyValuePair<Uri, PhoneApplicationPage>> backStack = new Stack<KeyValuePair<Uri, PhoneApplicationPage>>();
        private Uri current;

        public event NavigatedEventHandler Navigated;
        public event NavigationFailedEventHandler NavigationFailed;

        /// <summary>
        /// Always returns true and shows the page later on the UI thread; no Navigating event is
        /// raised and nothing can cancel the navigation, unlike the real frame.
        /// </summary>
        public bool Navigate(Uri source)
        {
            Dispatcher.BeginInvoke(() =>
            {
                if (Content == null) Microsoft.Phone.Shell.PhoneApplicationService.Current?.RaiseLaunching();
                PhoneApplicationPage page;
                try
                {
                    page = CreatePage(source);
                }
                catch (Exception ex)
                {
                    var failed = new NavigationFailedEventArgs(source, ex);
                    NavigationFailed?.Invoke(this, failed);
                    if (failed.Handled) return;
                    throw;
                }
                if (Content is PhoneApplicationPage previous)
                    backStack.Push(new KeyValuePair<Uri, PhoneApplicationPage>(current, previous));
                Show(source, page);
            });
            return true;
        }

        /// <summary>
        /// When nothing is behind, the app ends without raising PhoneApplicationService.Closing,
        /// which the phone raises when the back key closes the app.
        /// </summary>
        internal void PressBackKey()
        {
            var e = new CancelEventArgs();
            (Content as PhoneApplicationPage)?.OnBackKeyPress(e);
            if (e.Cancel) return;
            if (backStack.Count > 0)
            {
                KeyValuePair<Uri, PhoneApplicationPage> entry = backStack.Pop();
                Show(entry.Key, entry.Value);
            }
            else PhoneStandIn.Phone.Current.End("closed with the back key");
        }

        private static PhoneApplicationPage CreatePage(Uri source)
        {
            string path = source.OriginalString.Split('?')[0].TrimStart('/');
            Assembly app = Application.Current.GetType().Assembly;
            using (Stream s = app.GetManifestResourceStream(path))
            {
                if (s == null) throw new InvalidOperationException("No XAML found for " + source.OriginalString);
                string cls = XElement.Load(s).Attribute(XName.Get("Class", XamlLoader.X)).Value;
                try
                {
                    return (PhoneApplicationPage)Activator.CreateInstance(app.GetType(cls, true));
                }
                catch (TargetInvocationException ex)
                {
                    ExceptionDispatchInfo.Capture(ex.InnerException).Throw();
                    throw;
                }
            }
        }

        private void Show(Uri uri, PhoneApplicationPage page)
        {
            var query = new Dictionary<string, string>();
            string[] parts = uri.OriginalString.Split(new[] { '?' }, 2);
            if (parts.Length == 2)
                foreach (string pair in parts[1].Split('&'))
                {
                    string[] kv = pair.Split(new[] { '=' }, 2);
                    query[Uri.UnescapeDataString(kv[0])] = kv.Length == 2 ? Uri.UnescapeDataString(kv[1]) : "";
                }
            current = uri;
            Content = page;
            page.NavigationService = new NavigationService(this);
            page.NavigationContext = new NavigationContext(query);
            PhoneStandIn.Phone.Current.PageShown();
            PhoneStandIn.Phone.Print("[page] " + uri.OriginalString);
            Navigated?.Invoke(this, new NavigationEventArgs(uri));
            page.RaiseLoaded();
        }
    }

    public class NavigatingEventArgs : CancelEventArgs
    {
        public NavigatingEventArgs(Uri uri) { Uri = uri; }
        public Uri Uri { get; }
    }

    /// <summary>
    /// A browser with no renderer: it keeps the address, the extra headers and a history, and raises
    /// Navigating and then, on the UI thread, Navigated. Script runs only history.go(n).
    /// </summary>
    public class WebBrowser : Control
    {
        private readonly List<Uri> history = new List<Uri>();
        private int index = -1;

        public Uri Source { get; private set; }
        public bool IsScriptEnabled { get; set; }
        /// <summary>The extra headers sent with the page shown.</summary>
        internal string Headers { get; private set; }
        public event EventHandler<NavigatingEventArgs> Navigating;
        public event EventHandler<NavigationEventArgs> Navigated;

        public void Navigate(Uri uri) { Go(uri, null, true); }
        /// <summary>
        /// The post data is ignored, so this only records the address and the headers, where the
        /// real browser posts the data.
        /// </summary>
        public void Navigate(Uri uri, byte[] postData, string additionalHeaders) { Go(uri, additionalHeaders, true); }

        /// <summary>
        /// Runs only eval with a single history.go(n) argument, and any other script throws, where
        /// the real browser runs any function of the page; a step past either end of the history
        /// does nothing and returns null.
        /// </summary>
        public object InvokeScript(string scriptName, params string[] args)
        {
            Match m = Regex.Match(scriptName == "eval" && args.Length == 1 ? args[0] : "", @"^history\.go\((-?\d+)\)$");
            if (!m.Success || Source == null)
                throw new SystemException("An unknown error has occurred. Error: 80020006.");
            int to = index + int.Parse(m.Groups[1].Value);
            if (to >= 0 && to < history.Count)
            {
                index = to;
                Go(history[to], Headers, false);
            }
            return null;
        }

        private void Go(Uri uri, string headers, bool addToHistory)
        {
            PhoneStandIn.Phone.Print("[" + Name + "] " + (uri.IsAbsoluteUri ? uri.AbsoluteUri : uri.OriginalString) + (headers == null ? "" : "  (" + headers + ")"));
            var navigating = new NavigatingEventArgs(uri);
            Navigating?.Invoke(this, navigating);
            if (navigating.Cancel) return;
            Dispatcher.BeginInvoke(() =>
            {
                if (addToHistory)
                {
                    history.RemoveRange(index + 1, history.Count - index - 1);
                    history.Add(uri);
                    index++;
                }
                Headers = headers;
                Source = uri;
                Navigated?.Invoke(this, new NavigationEventArgs(uri));
            });
        }
    }

    public class Panorama : ItemsControl { }
    public class PanoramaItem : ContentControl { }
    public class Pivot : ItemsControl { }

    public class PivotItem : ContentControl
    {
        public object Header { get; set; }
    }

    public class PhoneTextBox : TextBox
    {
        public string Hint { get; set; }
        public ImageSource ActionIcon { get; set; }
        public event EventHandler ActionIconTapped;
        internal void TapActionIcon() { ActionIconTapped?.Invoke(this, EventArgs.Empty); }
    }

    public class ToggleSwitch : System.Windows.Controls.ToggleButton
    {
        public object Header { get; set; }
    }

    public class ContextMenu : ItemsControl { }

    public class MenuItem : Button
    {
        public object Header { get; set; }
    }

    public static class ContextMenuService
    {
        public static void SetContextMenu(DependencyObject element, ContextMenu value)
        {
            element.Attached["ContextMenuService.ContextMenu"] = value;
            value.Parent = element;
        }
        public static ContextMenu GetContextMenu(DependencyObject element)
        {
            object menu;
            return element.Attached.TryGetValue("ContextMenuService.ContextMenu", out menu) ? (ContextMenu)menu : null;
        }
    }

    public class GestureEventArgs : EventArgs { }

    public class FlickGestureEventArgs : GestureEventArgs
    {
        public FlickGestureEventArgs(System.Windows.Controls.Orientation direction) { Direction = direction; }
        public System.Windows.Controls.Orientation Direction { get; }
    }

    public class GestureListener : DependencyObject
    {
        public event EventHandler<GestureEventArgs> Hold;
        public event EventHandler<FlickGestureEventArgs> Flick;
        internal void RaiseHold(object sender) { Hold?.Invoke(sender, new GestureEventArgs()); }
        internal void RaiseFlick(object sender, System.Windows.Controls.Orientation direction) { Flick?.Invoke(sender, new FlickGestureEventArgs(direction)); }
    }

    public static class GestureService
    {
        public static void SetGestureListener(DependencyObject element, GestureListener value) { element.Attached["GestureService.GestureListener"] = value; }
        public static GestureListener GetGestureListener(DependencyObject element)
        {
            object listener;
            return element.Attached.TryGetValue("GestureService.GestureListener", out listener) ? (GestureListener)listener : null;
        }
    }
}

namespace Microsoft.Phone.Shell
{
    public enum IdleDetectionMode { Enabled, Disabled }

    public class LaunchingEventArgs : EventArgs { }
    public class ClosingEventArgs : EventArgs { }
    public class ActivatedEventArgs : EventArgs { }
    public class DeactivatedEventArgs : EventArgs { }

    public class PhoneApplicationService
    {
        public PhoneApplicationService() { Current = this; }
        public static PhoneApplicationService Current { get; private set; }
        public IdleDetectionMode UserIdleDetectionMode { get; set; }
        public event EventHandler<LaunchingEventArgs> Launching;
        public event EventHandler<ClosingEventArgs> Closing;
        /// <summary>
        /// Activated and Deactivated are never raised by this stub; the phone raises them when the
        /// app is sent away and brought back.
        /// </summary>
        public event EventHandler<ActivatedEventArgs> Activated;
        public event EventHandler<DeactivatedEventArgs> Deactivated;
        internal void RaiseLaunching() { Launching?.Invoke(this, new LaunchingEventArgs()); }
        internal void RaiseClosing() { Closing?.Invoke(this, new ClosingEventArgs()); }
    }

    public static class SystemTray
    {
        public static void SetIsVisible(DependencyObject element, bool isVisible) { element.Attached["SystemTray.IsVisible"] = isVisible; }
    }
}

namespace Coding4Fun.Phone.Controls
{
    public class AboutPrompt
    {
        public object Footer { get; set; }
        public object Body { get; set; }

        /// <summary>
        /// Prints the body and footer instead of showing a prompt on the screen, and returns at
        /// once.
        /// </summary>
        public void Show()
        {
            object body = Body is TextBlock t ? t.Text : Body;
            PhoneStandIn.Phone.Print("[about] " + body + " | " + Footer);
        }
    }
}

namespace System.IO.IsolatedStorage
{
    /// <summary>
    /// The app's settings, kept in a file per app under the folder that PHONE_STORAGE names; written
    /// on Save() and when the app ends.
    /// </summary>
    public sealed class IsolatedStorageSettings
    {
        private static IsolatedStorageSettings current;
        private readonly Dictionary<string, object> values = new Dictionary<string, object>();
        private readonly string file;

        private IsolatedStorageSettings()
        {
            string folder = Environment.GetEnvironmentVariable("PHONE_STORAGE");
            if (string.IsNullOrEmpty(folder))
                folder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".phone-storage");
            file = Path.Combine(folder, Application.Current.GetType().Assembly.GetName().Name + ".settings.json");
            if (!File.Exists(file)) return;
            // Only strings, numbers and booleans come back as such: a number is read back as a
            // double whatever type was saved, and any other value but true becomes false, whereas
            // the real settings keep each value's type.
            foreach (JsonProperty p in JsonDocument.Parse(File.ReadAllText(file)).RootElement.EnumerateObject())
                values[p.Name] = p.Value.ValueKind == JsonValueKind.String ? p.Value.GetString()
                    : p.Value.ValueKind == JsonValueKind.Number ? p.Value.GetDouble()
                    : (object)(p.Value.ValueKind == JsonValueKind.True);
        }

        public static IsolatedStorageSettings ApplicationSettings
        {
            get { return current ?? (current = new IsolatedStorageSettings()); }
        }

        public object this[string key]
        {
            get { return values[key]; }
            set { values[key] = value; }
        }

        public bool Contains(string key) { return values.ContainsKey(key); }
        public void Add(string key, object value) { values.Add(key, value); }

        public void Save()
        {
            Directory.CreateDirectory(Path.GetDirectoryName(file));
            File.WriteAllText(file, JsonSerializer.Serialize(values));
        }

        /// <summary>The app ends: the settings are written, and the next start reads them anew.</summary>
        internal static void Close()
        {
            current?.Save();
            current = null;
        }
    }
}
