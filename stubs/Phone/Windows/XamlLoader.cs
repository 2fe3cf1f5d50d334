// Stand-in of Silverlight's markup loader behind Application.LoadComponent: parses an embedded page
// and builds its element tree by reflection (see the layout notes in the README).
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Media.Imaging;
using System.Xml.Linq;

namespace System.Windows.Markup
{
    internal static class XamlLoader
    {
        private const string Presentation = "http://schemas.microsoft.com/winfx/2006/xaml/presentation";
        private static readonly XNamespace X = "http://schemas.microsoft.com/winfx/2006/xaml";
        private static readonly string[] PresentationNamespaces =
            { "System.Windows", "System.Windows.Controls", "System.Windows.Media", "System.Windows.Media.Animation", "System.Windows.Media.Imaging" };

        /// <summary>Reads "/Assembly;component/path" from the assembly's embedded markup.</summary>
        internal static XElement Read(Uri resourceLocator)
        {
            string[] parts = resourceLocator.OriginalString.TrimStart('/').Split(new[] { ";component/" }, StringSplitOptions.None);
            Assembly assembly = Assembly.Load(new AssemblyName(parts[0]));
            using (var stream = assembly.GetManifestResourceStream(parts[1]))
            {
                if (stream == null) throw new InvalidOperationException("No markup at " + resourceLocator);
                return XElement.Load(stream);
            }
        }

        internal static void Load(object component, Uri resourceLocator)
        {
            var names = new Dictionary<string, object>();
            if (component is FrameworkElement element) element.NameScope = names;
            Apply(Read(resourceLocator), component, component, names);
        }

        private static void Apply(XElement xml, object target, object owner, Dictionary<string, object> names)
        {
            Type type = target.GetType();
            foreach (XAttribute attribute in xml.Attributes().Where(a => !a.IsNamespaceDeclaration))
            {
                string name = attribute.Name.LocalName, value = attribute.Value;
                if (attribute.Name.Namespace == X)
                {
                    // Silverlight's loader also acts on other x: attributes such as x:Key, but
                    // this one skips every x: attribute except x:Name.
                    if (name != "Name") continue;
                    names[value] = target;
                    if (target is FrameworkElement fe) fe.Name = value;
                }
                else if (value.StartsWith("{"))
                {
                    // Silverlight evaluates markup extensions such as {Binding} or
                    // {StaticResource}, but this loader skips any attribute value that begins with
                    // a brace.
                    continue;
                }
                else if (name.Contains("."))
                {
                    SetAttached(attribute.Name.Namespace == XNamespace.None ? xml.GetDefaultNamespace() : attribute.Name.Namespace, name, target, value);
                }
                else if (type.GetEvent(name) is EventInfo evt)
                {
                    MethodInfo handler = owner.GetType().GetMethod(value, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                        ?? throw new InvalidOperationException("No handler " + value + " for " + type.Name + "." + name);
                    evt.AddEventHandler(target, Delegate.CreateDelegate(evt.EventHandlerType, owner, handler));
                }
                else if (type.GetProperty(name) is PropertyInfo property && property.CanWrite)
                {
                    property.SetValue(target, Convert(value, property.PropertyType));
                }
            }

            foreach (XElement child in xml.Elements())
            {
                string name = child.Name.LocalName;
                if (!name.Contains("."))
                {
                    AddContent(target, Create(child, owner, names));
                    continue;
                }
                string member = name.Substring(name.IndexOf('.') + 1);
                var values = child.Elements().Select(e => Create(e, owner, names)).ToList();
                PropertyInfo property = type.GetProperty(member);
                if (property == null)
                {
                    foreach (object v in values) SetAttached(child.Name.Namespace, name, target, v);
                }
                else if (property.GetValue(target) is IList list)
                {
                    foreach (object v in values) list.Add(v);
                }
                else if (values.Count > 0)
                {
                    property.SetValue(target, values[0]);
                }
            }
        }

        private static object Create(XElement xml, object owner, Dictionary<string, object> names)
        {
            Type type = Resolve(xml.Name.Namespace, xml.Name.LocalName)
                ?? throw new InvalidOperationException("Unknown element " + xml.Name);
            object created = Activator.CreateInstance(type);
            Apply(xml, created, owner, names);
            return created;
        }

        private static void AddContent(object target, object child)
        {
            switch (target)
            {
                case Panel panel: panel.Children.Add((UIElement)child); break;
                case ItemsControl items: items.Items.Add(child); break;
                case Decorator decorator: decorator.Child = (UIElement)child; break;
                case ContentControl content: content.Content = child; break;
                case Storyboard storyboard: storyboard.Children.Add((Timeline)child); break;
                default: throw new InvalidOperationException(target.GetType().Name + " holds no content");
            }
        }

        /// <summary>Owner.Property goes to the owner's static setter; one the stand-in lacks is skipped.</summary>
        private static void SetAttached(XNamespace ns, string name, object target, object value)
        {
            string[] parts = name.Split('.');
            MethodInfo setter = Resolve(ns, parts[0])?.GetMethod("Set" + parts[1], BindingFlags.Public | BindingFlags.Static | BindingFlags.FlattenHierarchy);
            if (setter == null) return;
            Type valueType = setter.GetParameters()[1].ParameterType;
            setter.Invoke(null, new[] { target, value is string text ? Convert(text, valueType) : value });
        }

        internal static Type Resolve(XNamespace ns, string name)
        {
            if (ns.NamespaceName == Presentation || ns == XNamespace.None)
            {
                Assembly stand = typeof(UIElement).Assembly;
                return PresentationNamespaces.Select(n => stand.GetType(n + "." + name)).FirstOrDefault(t => t != null);
            }
            string[] clr = ns.NamespaceName.Substring("clr-namespace:".Length).Split(';');
            string full = clr[0] + "." + name;
            if (clr.Length > 1)
            {
                try { Assembly.Load(new AssemblyName(clr[1].Substring("assembly=".Length))); } catch (Exception) { }
            }
            return AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetType(full)).FirstOrDefault(t => t != null);
        }

        private static object Convert(string text, Type type)
        {
            type = Nullable.GetUnderlyingType(type) ?? type;
            CultureInfo inv = CultureInfo.InvariantCulture;
            if (type == typeof(string) || type == typeof(object)) return text;
            if (type.IsEnum) return Enum.Parse(type, text, true);
            if (type == typeof(double)) return text == "Auto" ? double.NaN : double.Parse(text, inv);
            if (type == typeof(int)) return int.Parse(text, inv);
            if (type == typeof(bool)) return bool.Parse(text);
            if (type == typeof(Uri)) return new Uri(text, UriKind.RelativeOrAbsolute);
            if (type == typeof(ImageSource)) return new BitmapImage(new Uri(text, UriKind.RelativeOrAbsolute));
            if (type == typeof(Brush)) return new SolidColorBrush(ToColor(text));
            if (type == typeof(Color)) return ToColor(text);
            if (type == typeof(Thickness))
            {
                double[] v = text.Split(',').Select(s => double.Parse(s, inv)).ToArray();
                return v.Length == 4 ? new Thickness(v[0], v[1], v[2], v[3]) : v.Length == 2 ? new Thickness(v[0], v[1], v[0], v[1]) : new Thickness(v[0]);
            }
            if (type == typeof(GridLength))
            {
                if (text == "Auto") return GridLength.Auto;
                if (text.EndsWith("*")) return new GridLength(text == "*" ? 1 : double.Parse(text.TrimEnd('*'), inv), GridUnitType.Star);
                return new GridLength(double.Parse(text, inv));
            }
            throw new NotSupportedException("No conversion of markup text to " + type.Name);
        }

        private static Color ToColor(string text)
        {
            if (!text.StartsWith("#"))
            {
                // Silverlight's markup accepts many named colours, but this lookup finds only the
                // five properties of this stub's Colors and throws on any other name.
                return (Color)(typeof(Colors).GetProperty(text)?.GetValue(null) ?? throw new NotSupportedException("No colour " + text));
            }
            uint v = uint.Parse(text.Substring(1), NumberStyles.HexNumber);
            if (text.Length == 7) v |= 0xFF000000;
            return Color.FromArgb((byte)(v >> 24), (byte)(v >> 16), (byte)(v >> 8), (byte)v);
        }
    }
}
