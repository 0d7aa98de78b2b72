// Stand-in for the Windows Phone runtime (System.Windows.Controls and Shapes): the controls that the
// app's XAML uses, with only the members that the app's code calls and its XAML sets.
using System.Collections;
using System.Collections.Generic;
using System.Windows.Markup;
using System.Windows.Media;

namespace System.Windows.Controls
{
    public enum Orientation { Vertical, Horizontal }
    public enum GridUnitType { Auto, Pixel, Star }

    public struct GridLength
    {
        public GridLength(double value, GridUnitType type) { Value = value; GridUnitType = type; }
        public double Value { get; }
        public GridUnitType GridUnitType { get; }
    }

    public class RowDefinition { public GridLength Height { get; set; } }
    public class ColumnDefinition { public GridLength Width { get; set; } }

    [ContentProperty("Children")]
    public class Panel : FrameworkElement
    {
        public Panel() { Children = new OwnedCollection<UIElement>(this); }
        public OwnedCollection<UIElement> Children { get; }
        public Brush Background { get; set; }
        internal override IEnumerable LogicalChildren { get { return Children; } }
    }

    public class Grid : Panel
    {
        public List<RowDefinition> RowDefinitions { get; } = new List<RowDefinition>();
        public List<ColumnDefinition> ColumnDefinitions { get; } = new List<ColumnDefinition>();
        public static void SetRow(UIElement element, int value) { element.Attached["Grid.Row"] = value; }
        public static void SetColumn(UIElement element, int value) { element.Attached["Grid.Column"] = value; }
        public static void SetColumnSpan(UIElement element, int value) { element.Attached["Grid.ColumnSpan"] = value; }
    }

    public class StackPanel : Panel
    {
        public Orientation Orientation { get; set; }
    }

    public class Control : FrameworkElement
    {
        public bool IsEnabled { get; set; } = true;
        public Brush Foreground { get; set; }
        public double FontSize { get; set; }
        public Thickness BorderThickness { get; set; }
        public Thickness Padding { get; set; }
    }

    [ContentProperty("Content")]
    public class ContentControl : Control
    {
        private object content;
        public object Content
        {
            get { return content; }
            set
            {
                content = value;
                if (value is FrameworkElement fe) fe.Parent = this;
            }
        }
        internal override IEnumerable LogicalChildren { get { if (content != null) yield return content; } }
    }

    public class UserControl : ContentControl { }

    public class ScrollViewer : ContentControl { }

    public class Button : ContentControl
    {
        public event RoutedEventHandler Click;
        internal virtual void OnClick() { Click?.Invoke(this, new RoutedEventArgs()); }
    }

    public class ToggleButton : Button
    {
        private bool? isChecked = false;
        public event RoutedEventHandler Checked;
        public event RoutedEventHandler Unchecked;

        public bool? IsChecked
        {
            get { return isChecked; }
            set
            {
                if (isChecked == value) return;
                isChecked = value;
                // A null IsChecked raises Unchecked in this stub, where the platform's
                // ToggleButton raises Indeterminate for null.
                if (value == true) Checked?.Invoke(this, new RoutedEventArgs());
                else Unchecked?.Invoke(this, new RoutedEventArgs());
            }
        }

        internal override void OnClick()
        {
            IsChecked = IsChecked != true;
            base.OnClick();
        }
    }

    public class CheckBox : ToggleButton { }

    public class RadioButton : ToggleButton
    {
        /// <summary>
        /// Unlike the platform's RadioButton, this one raises no Click event and leaves the other
        /// RadioButtons of its group checked.
        /// </summary>
        internal override void OnClick()
        {
            IsChecked = true;
        }
    }

    public class TextBox : Control
    {
        private string text = "";
        public string Text
        {
            get { return text; }
            set { text = value ?? ""; SelectionLength = 0; }
        }
        public int SelectionLength { get; private set; }
        public TextWrapping TextWrapping { get; set; }
        public System.Windows.Input.InputScope InputScope { get; set; }
        public void SelectAll() { SelectionLength = text.Length; }
    }

    public class TextBlock : FrameworkElement
    {
        public string Text { get; set; } = "";
        public TextWrapping TextWrapping { get; set; }
    }

    public class Image : FrameworkElement
    {
        public ImageSource Source { get; set; }
    }

    public class ProgressBar : Control
    {
        public bool IsIndeterminate { get; set; }
    }

    [ContentProperty("Items")]
    public class ItemsControl : Control
    {
        private IEnumerable itemsSource;
        public ItemsControl() { Items = new OwnedCollection<object>(this); }
        public OwnedCollection<object> Items { get; }
        public DataTemplate ItemTemplate { get; set; }

        /// <summary>Read at once when set, as the phone's list does, one row an item.</summary>
        public IEnumerable ItemsSource
        {
            get { return itemsSource; }
            set
            {
                itemsSource = value;
                // Items is emptied here, where the platform throws if Items is not empty when
                // ItemsSource is set. Items also ends up holding each item's loaded template
                // rather than the data items themselves.
                Items.Clear();
                if (value == null) return;
                foreach (object item in value)
                    Items.Add(ItemTemplate == null ? item : ItemTemplate.LoadContent(item));
            }
        }
        internal override IEnumerable LogicalChildren { get { return Items; } }
    }

    public class ListBox : ItemsControl { }
}

namespace System.Windows.Shapes
{
    public class Rectangle : FrameworkElement
    {
        public Brush Fill { get; set; }
    }
}
