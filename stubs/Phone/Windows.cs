// Stand-in for the Windows Phone runtime (System.Windows): the element tree, the Application and the
// message box, with only the members that the app's code calls and its XAML sets.
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Windows.Input;
using System.Windows.Interop;
using System.Windows.Media;
using System.Windows.Threading;
using System.Xml.Linq;
using PhoneStandIn;

namespace System.Windows.Markup
{
    /// <summary>Names the property that a XAML element's child elements go into.</summary>
    [AttributeUsage(AttributeTargets.Class, Inherited = true)]
    public sealed class ContentPropertyAttribute : Attribute
    {
        public ContentPropertyAttribute(string name) { Name = name; }
        public string Name { get; }
    }
}

namespace System.Windows.Interop
{
    public class Settings
    {
        public bool EnableFrameRateCounter { get; set; }
    }

    public class SilverlightHost
    {
        public Settings Settings { get; } = new Settings();
    }
}

namespace System.Windows
{
    public enum Visibility { Visible, Collapsed }
    public enum HorizontalAlignment { Left, Center, Right, Stretch }
    public enum VerticalAlignment { Top, Center, Bottom, Stretch }
    public enum TextWrapping { NoWrap, Wrap }
    public enum MessageBoxResult { None, OK, Cancel }

    public struct Thickness
    {
        public Thickness(double uniform) : this(uniform, uniform, uniform, uniform) { }
        public Thickness(double left, double top, double right, double bottom)
        {
            Left = left; Top = top; Right = right; Bottom = bottom;
        }
        public double Left { get; set; }
        public double Top { get; set; }
        public double Right { get; set; }
        public double Bottom { get; set; }
        public override string ToString() { return Left + "," + Top + "," + Right + "," + Bottom; }
    }

    public struct Duration
    {
        public Duration(TimeSpan timeSpan) { TimeSpan = timeSpan; }
        public TimeSpan TimeSpan { get; }
    }

    public class PropertyPath
    {
        public PropertyPath(string path) { Path = path; }
        public string Path { get; }
    }

    public class RoutedEventArgs : EventArgs { }

    public delegate void RoutedEventHandler(object sender, RoutedEventArgs e);

    public class ApplicationUnhandledExceptionEventArgs : EventArgs
    {
        public ApplicationUnhandledExceptionEventArgs(Exception ex) { ExceptionObject = ex; }
        public Exception ExceptionObject { get; }
        public bool Handled { get; set; }
    }

    public class ResourceDictionary : Dictionary<object, object> { }

    /// <summary>Keeps its XAML, and builds one copy of it for each data item.</summary>
    public class DataTemplate : DependencyObject
    {
        internal XElement Content;
        public DependencyObject LoadContent(object dataContext)
        {
            return (DependencyObject)XamlLoader.Create(NameScopeRoot, Content, dataContext);
        }
    }

    public class DependencyObject
    {
        /// <summary>Attached values that no owner type keeps itself, by "Owner.Property".</summary>
        internal readonly Dictionary<string, object> Attached = new Dictionary<string, object>();
        /// <summary>The object whose XAML created this one: its names are the ones FindName sees.</summary>
        internal object NameScopeRoot;
        public Dispatcher Dispatcher { get { return Dispatcher.Current; } }
    }

    /// <summary>A child list that makes its owner the parent of each element put in it.</summary>
    public class OwnedCollection<T> : Collection<T>
    {
        private readonly FrameworkElement owner;
        internal OwnedCollection(FrameworkElement owner) { this.owner = owner; }
        protected override void InsertItem(int index, T item)
        {
            if (item is FrameworkElement fe) fe.Parent = owner;
            base.InsertItem(index, item);
        }
    }

    public class UIElement : DependencyObject
    {
        public Visibility Visibility { get; set; }
        public double Opacity { get; set; } = 1;
        public Transform RenderTransform { get; set; }
        public event RoutedEventHandler GotFocus;
        public event RoutedEventHandler LostFocus;
        public event KeyEventHandler KeyDown;

        internal void RaiseGotFocus() { GotFocus?.Invoke(this, new RoutedEventArgs()); }
        internal void RaiseLostFocus() { LostFocus?.Invoke(this, new RoutedEventArgs()); }
        internal void RaiseKeyDown(Key key) { KeyDown?.Invoke(this, new KeyEventArgs(key)); }
    }

    public class FrameworkElement : UIElement
    {
        public string Name { get; set; }
        public Thickness Margin { get; set; }
        public double Width { get; set; } = double.NaN;
        public double Height { get; set; } = double.NaN;
        public HorizontalAlignment HorizontalAlignment { get; set; }
        public VerticalAlignment VerticalAlignment { get; set; }
        public ResourceDictionary Resources { get; } = new ResourceDictionary();
        public DependencyObject Parent { get; internal set; }
        public event RoutedEventHandler Loaded;

        public object FindName(string name)
        {
            return XamlLoader.Find(NameScopeRoot ?? this, name);
        }

        internal void RaiseLoaded() { Loaded?.Invoke(this, new RoutedEventArgs()); }

        /// <summary>The objects below this one in the tree, for the stand-in's screen.</summary>
        internal virtual IEnumerable LogicalChildren { get { yield break; } }
    }

    public class Application
    {
        public Application()
        {
            Current = this;
        }

        public static Application Current { get; private set; }
        public ResourceDictionary Resources { get; } = new ResourceDictionary();
        public IList ApplicationLifetimeObjects { get; } = new List<object>();
        public SilverlightHost Host { get; } = new SilverlightHost();
        public event EventHandler<ApplicationUnhandledExceptionEventArgs> UnhandledException;

        public UIElement RootVisual { get; set; }

        /// <summary>Builds the XAML embedded in the component's assembly under the given path onto the component.</summary>
        public static void LoadComponent(object component, Uri resourceLocator)
        {
            string path = resourceLocator.OriginalString;
            int c = path.IndexOf(";component/", StringComparison.Ordinal);
            path = c >= 0 ? path.Substring(c + 11) : path.TrimStart('/');
            using (Stream s = component.GetType().Assembly.GetManifestResourceStream(path))
            {
                if (s == null) throw new IOException("No XAML resource " + resourceLocator);
                XamlLoader.Load(component, XElement.Load(s));
            }
        }

        /// <summary>Raises UnhandledException; true when a handler marked it handled.</summary>
        internal bool RaiseUnhandledException(Exception ex)
        {
            var args = new ApplicationUnhandledExceptionEventArgs(ex);
            UnhandledException?.Invoke(this, args);
            return args.Handled;
        }
    }

    public static class MessageBox
    {
        /// <summary>
        /// Prints the text and returns OK at once, where the phone shows a dialog and waits until
        /// the user dismisses it.
        /// </summary>
        public static MessageBoxResult Show(string messageBoxText)
        {
            Phone.Print("[message] " + messageBoxText);
            return MessageBoxResult.OK;
        }
    }
}
