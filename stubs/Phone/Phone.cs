// Stand-in for the phone itself: the UI thread, the end of the app, and a console in place of the
// screen and the keys. One line is one user action; what happens is printed as it happens.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.IsolatedStorage;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Threading;
using Microsoft.Phone.Controls;
using Microsoft.Phone.Shell;

namespace PhoneStandIn
{
    public sealed class Phone
    {
        private static readonly object printLock = new object();
        private readonly TextWriter output;
        private readonly Dispatcher dispatcher;
        private UIElement focused;
        private ContextMenu openMenu;

        private Phone(TextWriter output)
        {
            this.output = output;
            dispatcher = new Dispatcher(Unhandled);
        }

        internal static Phone Current { get; private set; }

        /// <summary>True once the app has ended, by quitting or by an exception that nothing handled.</summary>
        public bool Ended { get; private set; }

        /// <summary>Turns the phone on: a UI thread, and the console printing to the given writer.</summary>
        public static Phone Start(TextWriter output)
        {
            Phone old = Current;
            if (old != null) old.Invoke(() => old.End("the phone was restarted"));
            Current = new Phone(output);
            Dispatcher.Current = Current.dispatcher;
            return Current;
        }

        internal static void Print(string line)
        {
            lock (printLock) Current?.output.WriteLine(line);
        }

        /// <summary>Runs the work on the UI thread and waits until that thread has nothing left to do.</summary>
        public void Invoke(Action work)
        {
            if (Ended) return;
            dispatcher.BeginInvoke(work);
            while (!dispatcher.Idle && !Ended) Thread.Sleep(5);
        }

        /// <summary>Reads one user action a line until the input ends or the app does.</summary>
        public void RunConsole(TextReader input)
        {
            string line;
            while (!Ended && (line = input.ReadLine()) != null) Do(line);
            Do("quit");
        }

        /// <summary>Does one user action, as DESIGN.md's console table lists them.</summary>
        public void Do(string line)
        {
            string[] words = line.Trim().Split(new[] { ' ' }, 3, StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0) return;
            string arg = words.Length > 1 ? words[1] : null;
            string rest = words.Length > 2 ? words[2] : null;
            switch (words[0])
            {
                case "wait":
                    double seconds = 1;
                    if (arg != null && !double.TryParse(arg, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out seconds))
                    {
                        Print("[?] " + line);
                        return;
                    }
                    Thread.Sleep(TimeSpan.FromSeconds(seconds));
                    Invoke(() => { });
                    return;
                case "quit":
                    Invoke(() =>
                    {
                        // Quitting raises Closing and then ends the app, as the phone raises
                        // Closing when an app is closed; the phone itself has no quit action.
                        PhoneApplicationService.Current?.RaiseClosing();
                        End("quit");
                    });
                    return;
                case "back":
                    Invoke(() =>
                    {
                        if (openMenu != null) openMenu = null;
                        else Frame.PressBackKey();
                    });
                    return;
                case "show":
                    Invoke(() => Show(arg));
                    return;
            }
            if (arg == null)
            {
                Print("[?] " + line);
                return;
            }
            Invoke(() =>
            {
                string name = words[0] == "tap" ? line.Trim().Substring(4) : arg;
                FrameworkElement e = Find(name);
                if (e == null)
                {
                    Print("[no element] " + name);
                    return;
                }
                if (!Act(words[0], e, rest)) Print("[?] " + line);
            });
        }

        /// <summary>Does the action on the element; false, with nothing done, if the console cannot read the line.</summary>
        private bool Act(string action, FrameworkElement e, string rest)
        {
            switch (action)
            {
                case "tap":
                    openMenu = null;
                    if (e is Control c && !c.IsEnabled) Print("[disabled] " + Label(e));
                    else if (e is Button b)
                    {
                        if (!(b is MenuItem)) Focus(b);
                        b.OnClick();
                    }
                    else Print("[not tappable] " + Label(e));
                    return true;
                case "type":
                    if (!(e is TextBox box)) return false;
                    Focus(e);
                    box.Text = rest ?? "";
                    return true;
                case "key":
                    if (!Enum.TryParse(rest, true, out Key key) || !Enum.IsDefined(key)) return false;
                    Focus(e);
                    e.RaiseKeyDown(key);
                    return true;
                case "focus":
                    Focus(e);
                    return true;
                case "icon":
                    if (!(e is PhoneTextBox icon)) return false;
                    icon.TapActionIcon();
                    return true;
                case "hold":
                    foreach (DependencyObject d in Ancestors(e))
                        GestureService.GetGestureListener(d)?.RaiseHold(d);
                    openMenu = Ancestors(e).Select(ContextMenuService.GetContextMenu).FirstOrDefault(m => m != null);
                    if (openMenu != null)
                        Print("[menu] " + string.Join(" | ", openMenu.Items.OfType<MenuItem>().Select(i => i.Header)));
                    return true;
                case "flick":
                    if (!Enum.TryParse(rest ?? "vertical", true, out Orientation direction) || !Enum.IsDefined(direction)) return false;
                    foreach (DependencyObject d in Ancestors(e))
                        GestureService.GetGestureListener(d)?.RaiseFlick(d, direction);
                    return true;
                case "browse":
                    if (!(e is WebBrowser wb) || !Uri.TryCreate(rest, UriKind.Absolute, out Uri address)) return false;
                    wb.Navigate(address); // the page moves by itself, as a link or a redirect does
                    return true;
                default:
                    return false;
            }
        }

        internal static void Focus(UIElement e)
        {
            UIElement old = Current.focused;
            if (old == e) return;
            Current.focused = e;
            old?.RaiseLostFocus();
            e.RaiseGotFocus();
        }

        /// <summary>A new page is on the screen: nothing on it has the focus or an open menu.</summary>
        internal void PageShown()
        {
            focused = null;
            openMenu = null;
        }

        /// <summary>Ends the app: its settings are written and the UI thread stops.</summary>
        internal void End(string why)
        {
            if (Ended) return;
            IsolatedStorageSettings.Close();
            Print("[app ended] " + why);
            Ended = true;
            dispatcher.Stop();
        }

        private void Unhandled(Exception ex)
        {
            if (Application.Current != null && Application.Current.RaiseUnhandledException(ex)) return;
            End("unhandled " + ex.GetType().Name + ": " + ex.Message);
        }

        private static PhoneApplicationFrame Frame
        {
            get { return (PhoneApplicationFrame)Application.Current.RootVisual; }
        }

        /// <summary>The element on the current page (or its open menu) with that x:Name, or else that content or header.</summary>
        public FrameworkElement Find(string nameOrText)
        {
            var all = new List<FrameworkElement>();
            if (openMenu != null) all.AddRange(openMenu.Items.OfType<FrameworkElement>());
            if (Frame?.Content is FrameworkElement page) Walk(page, all, false);
            return all.FirstOrDefault(e => e.Name == nameOrText)
                ?? all.FirstOrDefault(e => e is ContentControl cc && cc.Content as string == nameOrText
                    || (e.GetType().GetProperty("Header")?.GetValue(e) as string) == nameOrText);
        }

        private static void Walk(FrameworkElement e, List<FrameworkElement> all, bool visibleOnly)
        {
            if (visibleOnly && e.Visibility != Visibility.Visible) return;
            all.Add(e);
            foreach (object child in e.LogicalChildren)
                if (child is FrameworkElement fe) Walk(fe, all, visibleOnly);
        }

        private static IEnumerable<DependencyObject> Ancestors(FrameworkElement e)
        {
            for (DependencyObject d = e; d != null; d = (d as FrameworkElement)?.Parent) yield return d;
        }

        private static string Label(FrameworkElement e)
        {
            return e.Name ?? (e as ContentControl)?.Content as string ?? e.GetType().Name;
        }

        /// <summary>Prints the visible named elements of the current page, or the one named, with their state.</summary>
        private void Show(string name)
        {
            if (name != null)
            {
                FrameworkElement e = Find(name);
                Print(e == null ? "[no element] " + name : Describe(e) + (Ancestors(e).OfType<UIElement>().All(u => u.Visibility == Visibility.Visible) ? "" : " (hidden)"));
                return;
            }
            var all = new List<FrameworkElement>();
            if (Frame?.Content is FrameworkElement page) Walk(page, all, true);
            Print("[screen] " + Frame?.Content?.GetType().FullName);
            foreach (FrameworkElement e in all.Where(e => e.Name != null)) Print(Describe(e));
        }

        private static string Describe(FrameworkElement e)
        {
            var parts = new List<string> { "  " + e.Name + " (" + e.GetType().Name + ")" };
            if (e is TextBox t) parts.Add("text=\"" + t.Text + "\"" + (t.SelectionLength > 0 && t.SelectionLength == t.Text.Length ? " selected" : ""));
            if (e is PhoneTextBox p && p.ActionIcon != null) parts.Add("icon=" + p.ActionIcon);
            if (e is TextBlock tb) parts.Add("text=\"" + tb.Text + "\"");
            if (e is ContentControl cc && cc.Content is string s) parts.Add("content=\"" + s + "\"");
            if (e is ToggleButton tg) parts.Add("checked=" + (tg.IsChecked == true));
            if (e is Control c && !c.IsEnabled) parts.Add("disabled");
            if (e is ProgressBar pb && pb.IsIndeterminate) parts.Add("spinning");
            if (e is WebBrowser wb && wb.Source != null) parts.Add("source=" + wb.Source.AbsoluteUri + (wb.Headers == null ? "" : " (" + wb.Headers + ")"));
            if (e is Image i && i.Source != null) parts.Add("source=" + i.Source);
            if (e is Panel panel && panel.Background is ImageBrush ib) parts.Add("background=" + ib.ImageSource);
            if (e.Margin.Left != 0 || e.Margin.Top != 0 || e.Margin.Right != 0 || e.Margin.Bottom != 0) parts.Add("margin=" + e.Margin);
            if (e.Opacity != 1) parts.Add("opacity=" + e.Opacity);
            if (e.RenderTransform is CompositeTransform ct) parts.Add("offset=" + ct.TranslateY);
            if (e is ListBox lb)
                foreach (object row in lb.Items)
                    parts.Add("\n    row: " + RowText(row));
            return string.Join(" ", parts);
        }

        private static string RowText(object row)
        {
            var all = new List<FrameworkElement>();
            if (!(row is FrameworkElement fe)) return row?.ToString();
            Walk(fe, all, true);
            return string.Join(" ", all.Select(e => e is TextBlock t ? t.Text : e is Image i && i.Source != null ? "[" + i.Source + "]" : null).Where(x => x != null));
        }
    }
}
