// Stand-in for the Windows Phone runtime (System.Windows.Media, Imaging and Animation): brushes,
// pictures, transforms and storyboards. There is no renderer: a storyboard applies its end values
// at once, and a picture keeps its address.
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows.Markup;

namespace System.Windows.Media
{
    public enum Stretch { None, Fill, Uniform, UniformToFill }

    public struct Color
    {
        public byte A, R, G, B;
        public override string ToString() { return string.Format("#{0:X2}{1:X2}{2:X2}{3:X2}", A, R, G, B); }
    }

    public class Brush { }

    public class SolidColorBrush : Brush
    {
        public SolidColorBrush(Color color) { Color = color; }
        public Color Color { get; set; }
        public override string ToString() { return Color.ToString(); }
    }

    public class ImageSource { }

    public class ImageBrush : Brush
    {
        public ImageSource ImageSource { get; set; }
        public Stretch Stretch { get; set; }
        /// <summary>
        /// The platform's ImageBrush gives its type name from ToString; this stub gives "picture "
        /// followed by the source's address.
        /// </summary>
        public override string ToString() { return "picture " + ImageSource; }
    }

    public class Transform { }

    public class CompositeTransform : Transform
    {
        public double TranslateY { get; set; }
    }
}

namespace System.Windows.Media.Imaging
{
    public class BitmapImage : ImageSource
    {
        public BitmapImage(Uri uriSource) { UriSource = uriSource; }
        public Uri UriSource { get; }
        public override string ToString() { return UriSource?.OriginalString; }
    }
}

namespace System.Windows.Media.Animation
{
    public struct KeyTime
    {
        public TimeSpan TimeSpan { get; private set; }
        public static KeyTime FromTimeSpan(TimeSpan timeSpan) { return new KeyTime { TimeSpan = timeSpan }; }
    }

    public class Timeline : DependencyObject
    {
        public Duration Duration { get; set; }
    }

    public class DoubleAnimation : Timeline
    {
        public double? From { get; set; }
        public double? To { get; set; }
    }

    public class ObjectKeyFrame : DependencyObject
    {
        public KeyTime KeyTime { get; set; }
        public object Value { get; set; }
    }

    public class DiscreteObjectKeyFrame : ObjectKeyFrame { }

    [ContentProperty("KeyFrames")]
    public class ObjectAnimationUsingKeyFrames : Timeline
    {
        public List<ObjectKeyFrame> KeyFrames { get; } = new List<ObjectKeyFrame>();
    }

    [ContentProperty("Children")]
    public class Storyboard : Timeline
    {
        public List<Timeline> Children { get; } = new List<Timeline>();

        public static void SetTarget(Timeline timeline, DependencyObject target) { timeline.Attached["Storyboard.Target"] = target; }
        public static void SetTargetName(Timeline timeline, string name) { timeline.Attached["Storyboard.TargetName"] = name; }
        public static void SetTargetProperty(Timeline timeline, PropertyPath path) { timeline.Attached["Storyboard.TargetProperty"] = path; }

        /// <summary>Applies each animation's end value at once.</summary>
        public void Begin()
        {
            foreach (Timeline t in Children)
            {
                object target;
                if (!t.Attached.TryGetValue("Storyboard.Target", out target))
                    target = XamlLoader.Find(NameScopeRoot, (string)t.Attached["Storyboard.TargetName"]);
                // The key frame taken is the last one in list order, whatever its KeyTime; the
                // platform ends on the frame with the latest KeyTime.
                object value = t is DoubleAnimation d ? d.To : ((ObjectAnimationUsingKeyFrames)t).KeyFrames.Last().Value;
                SetPath(target, ((PropertyPath)t.Attached["Storyboard.TargetProperty"]).Path, value);
            }
        }

        /// <summary>Follows a path such as "Opacity" or "(UIElement.RenderTransform).(CompositeTransform.TranslateY)".</summary>
        private static void SetPath(object target, string path, object value)
        {
            // Each step is "(Owner.Property)", or the path is one plain property name.
            string[] names = path.StartsWith("(")
                ? path.Split(new[] { ").(" }, StringSplitOptions.None).Select(step => step.Trim('(', ')').Split('.')[1]).ToArray()
                : new[] { path };
            for (int i = 0; i < names.Length - 1; i++)
                target = target.GetType().GetProperty(names[i]).GetValue(target);
            PropertyInfo last = target.GetType().GetProperty(names[names.Length - 1]);
            last.SetValue(target, value is string s ? XamlLoader.ConvertValue(s, last.PropertyType) : value);
        }
    }
}
