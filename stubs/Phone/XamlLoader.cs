// Stand-in for the Windows Phone runtime's XAML reader: builds an embedded XAML document onto the
// object given, as Application.LoadComponent does on the phone.
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Windows.Controls;
using System.Windows.Markup;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Media.Imaging;
using System.Xml.Linq;

namespace System.Windows
{
    internal static class XamlLoader
    {
        internal const string X = "http://schemas.microsoft.com/winfx/2006/xaml";
        private const string Presentation = "http://schemas.microsoft.com/winfx/2006/xaml/presentation";
        private static readonly string[] PresentationNamespaces =
        {
            "System.Windows.Controls", "System.Windows.Shapes", "System.Windows.Media.Animation",
            "System.Windows.Media.Imaging", "System.Windows.Media", "System.Windows",
        };
        private static readonly ConditionalWeakTable<object, Dictionary<string, object>> scopes =
            new ConditionalWeakTable<object, Dictionary<string, object>>();

        /// <summary>The phone theme's resources that the app's XAML names; others stay unset.</summary>
        private static readonly Dictionary<string, object> theme = new Dictionary<string, object>
        {
            { "PhoneBackgroundBrush", new SolidColorBrush(ParseColor("#FF000000")) },
            { "PhoneForegroundBrush", new SolidColorBrush(ParseColor("#FFFFFFFF")) },
            { "PhoneChromeBrush", new SolidColorBrush(ParseColor("#FF1F1F1F")) },
            { "PhoneFontSizeNormal", 20.0 },
        };

        public static void Load(object root, XElement xml)
        {
            scopes.AddOrUpdate(root, new Dictionary<string, object>());
            if (root is DependencyObject d) d.NameScopeRoot = root;
            Apply(root, root, xml, null);
        }

        public static object Find(object root, string name)
        {
            Dictionary<string, object> scope;
            object found;
            return root != null && scopes.TryGetValue(root, out scope) && scope.TryGetValue(name, out found) ? found : null;
        }

        /// <summary>Creates the element, with {Binding} values read from the data item when one is given.</summary>
        public static object Create(object root, XElement xml, object dataContext)
        {
            Type type = ResolveType(xml.Name.NamespaceName, xml.Name.LocalName);
            object obj = Activator.CreateInstance(type);
            if (obj is DependencyObject d) d.NameScopeRoot = root;
            Apply(root, obj, xml, dataContext);
            return obj;
        }

        private static void Apply(object root, object obj, XElement xml, object dataContext)
        {
            foreach (XAttribute a in xml.Attributes())
            {
                if (a.IsNamespaceDeclaration || a.Name.LocalName == "Key" && a.Name.NamespaceName == X) continue;
                if (a.Name.NamespaceName == X)
                {
                    if (a.Name.LocalName != "Name") continue;
                    if (obj is FrameworkElement fe) fe.Name = a.Value;
                    Dictionary<string, object> scope;
                    if (scopes.TryGetValue(root, out scope)) scope[a.Value] = obj;
                    continue;
                }
                SetMember(root, obj, a.Name.NamespaceName == "" ? xml.GetDefaultNamespace().NamespaceName : a.Name.NamespaceName, a.Name.LocalName, a.Value, dataContext);
            }
            if (obj is DataTemplate template)
            {
                template.Content = xml.Elements().First();
                return;
            }
            foreach (XElement child in xml.Elements())
            {
                if (child.Name.LocalName.Contains('.')) SetPropertyElement(root, obj, child, dataContext);
                else AddContent(obj, Create(root, child, dataContext), child);
            }
        }

        private static void SetMember(object root, object obj, string ns, string name, string text, object dataContext)
        {
            object value = text;
            if (text.StartsWith("{StaticResource ", StringComparison.Ordinal))
            {
                // A {StaticResource} key is looked up in the root's own resources, then the
                // application's, then the small theme table, and a key found nowhere leaves the
                // member unset; the phone's XAML parser also searches the resources of enclosing
                // elements and throws a XamlParseException for a key it cannot find.
                value = FindResource(root, text.Substring(16).TrimEnd('}').Trim());
                if (value == null) return;
            }
            else if (text.StartsWith("{Binding", StringComparison.Ordinal))
            {
                // A {Binding} value is read once, from the data item's property named inside the
                // braces, when the element is made; a real Binding stays attached to its source
                // and follows change notifications.
                if (dataContext == null) return;
                value = dataContext.GetType().GetProperty(text.Substring(8).TrimEnd('}').Trim()).GetValue(dataContext);
                if (value == null) return;
            }
            int dot = name.IndexOf('.');
            if (dot > 0)
            {
                Type owner = ResolveType(ns, name.Substring(0, dot));
                name = name.Substring(dot + 1);
                if (!owner.IsInstanceOfType(obj))
                {
                    SetAttached(owner, obj, name, value);
                    return;
                }
            }
            EventInfo ev = obj.GetType().GetEvent(name);
            if (ev != null)
            {
                MethodInfo handler = root.GetType().GetMethod(value.ToString(), BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                ev.AddEventHandler(obj, Delegate.CreateDelegate(ev.EventHandlerType, root, handler));
                return;
            }
            PropertyInfo p = obj.GetType().GetProperty(name);
            // An unknown member throws InvalidOperationException here, where the phone's XAML
            // parser raises XamlParseException.
            if (p == null) throw new InvalidOperationException(obj.GetType().Name + " has no member " + name);
            p.SetValue(obj, value is string s ? ConvertValue(s, p.PropertyType) : value);
        }

        private static void SetAttached(Type owner, object obj, string name, object value)
        {
            MethodInfo set = owner.GetMethod("Set" + name, BindingFlags.Public | BindingFlags.Static);
            if (set == null) throw new InvalidOperationException(owner.Name + " has no attached property " + name);
            Type type = set.GetParameters()[1].ParameterType;
            set.Invoke(null, new[] { obj, value is string s ? ConvertValue(s, type) : value });
        }

        /// <summary>A property element such as &lt;Grid.RowDefinitions&gt;, or an attached one such as &lt;GestureService.GestureListener&gt;.</summary>
        private static void SetPropertyElement(object root, object obj, XElement xml, object dataContext)
        {
            string[] parts = xml.Name.LocalName.Split('.');
            Type owner = ResolveType(xml.Name.NamespaceName, parts[0]);
            var children = xml.Elements().Select(c => new KeyValuePair<XElement, object>(c, Create(root, c, dataContext))).ToList();
            if (!owner.IsInstanceOfType(obj))
            {
                SetAttached(owner, obj, parts[1], children[0].Value);
                return;
            }
            PropertyInfo p = obj.GetType().GetProperty(parts[1]);
            if (p.CanWrite && children.Count == 1 && p.PropertyType.IsInstanceOfType(children[0].Value))
            {
                p.SetValue(obj, children[0].Value);
                return;
            }
            object collection = p.GetValue(obj);
            foreach (var child in children) AddContent(collection, child.Value, child.Key);
        }

        private static void AddContent(object obj, object child, XElement xml)
        {
            if (obj is IDictionary dictionary)
            {
                XAttribute key = xml.Attribute(XName.Get("Key", X)) ?? xml.Attribute(XName.Get("Name", X));
                dictionary[key.Value] = child;
                return;
            }
            if (obj is IList list)
            {
                list.Add(child);
                return;
            }
            var content = obj.GetType().GetCustomAttribute<ContentPropertyAttribute>(true);
            if (content == null) throw new InvalidOperationException(obj.GetType().Name + " takes no content");
            PropertyInfo p = obj.GetType().GetProperty(content.Name);
            if (p.GetValue(obj) is IList items) items.Add(child);
            else p.SetValue(obj, child);
        }

        private static object FindResource(object root, string key)
        {
            object value;
            if (root is FrameworkElement fe && fe.Resources.TryGetValue(key, out value)) return value;
            if (Application.Current != null && Application.Current.Resources.TryGetValue(key, out value)) return value;
            return theme.TryGetValue(key, out value) ? value : null;
        }

        private static Type ResolveType(string xmlns, string name)
        {
            IEnumerable<string> namespaces = xmlns == Presentation ? PresentationNamespaces
                : new[] { xmlns.Substring("clr-namespace:".Length).Split(';')[0] };
            foreach (string ns in namespaces)
                foreach (Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
                {
                    Type type = assembly.GetType(ns + "." + name);
                    if (type != null) return type;
                }
            throw new InvalidOperationException("No type for XAML element " + name + " in " + xmlns);
        }

        /// <summary>Turns an attribute's text into a value of the property's type.</summary>
        public static object ConvertValue(string text, Type type)
        {
            type = Nullable.GetUnderlyingType(type) ?? type;
            if (type == typeof(string) || type == typeof(object)) return text;
            if (type.IsEnum) return Enum.Parse(type, text, true);
            if (type.IsPrimitive) return Convert.ChangeType(text, type, CultureInfo.InvariantCulture);
            if (type == typeof(Thickness))
            {
                double[] v = text.Split(',').Select(n => double.Parse(n, CultureInfo.InvariantCulture)).ToArray();
                return v.Length == 1 ? new Thickness(v[0]) : v.Length == 2 ? new Thickness(v[0], v[1], v[0], v[1]) : new Thickness(v[0], v[1], v[2], v[3]);
            }
            if (type == typeof(Brush)) return new SolidColorBrush(ParseColor(text));
            if (type == typeof(GridLength))
            {
                if (text == "Auto") return new GridLength(1, GridUnitType.Auto);
                if (text.EndsWith("*")) return new GridLength(text == "*" ? 1 : double.Parse(text.TrimEnd('*'), CultureInfo.InvariantCulture), GridUnitType.Star);
                return new GridLength(double.Parse(text, CultureInfo.InvariantCulture), GridUnitType.Pixel);
            }
            if (type == typeof(Uri)) return new Uri(text, UriKind.RelativeOrAbsolute);
            if (type == typeof(ImageSource)) return new BitmapImage(new Uri(text, UriKind.RelativeOrAbsolute));
            if (type == typeof(Duration)) return new Duration(TimeSpan.Parse(text, CultureInfo.InvariantCulture));
            if (type == typeof(KeyTime)) return KeyTime.FromTimeSpan(TimeSpan.Parse(text, CultureInfo.InvariantCulture));
            // PropertyPath and InputScope: made from their text.
            return Activator.CreateInstance(type, text);
        }

        private static Color ParseColor(string text)
        {
            // Only Transparent and hex forms are read, and seven characters such as #1F1F1F get
            // full alpha; phone XAML also accepts named colors such as White.
            if (text == "Transparent") return new Color();
            uint argb = uint.Parse(text.TrimStart('#'), NumberStyles.HexNumber);
            if (text.Length == 7) argb |= 0xFF000000;
            return new Color { A = (byte)(argb >> 24), R = (byte)(argb >> 16), G = (byte)(argb >> 8), B = (byte)argb };
        }
    }
}
