// Stand-in for Windows Phone 8's Silverlight XAML reader (behind Application.LoadComponent and page
// navigation): reads a view's XAML from its assembly's resources and builds its elements.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Xml.Linq;

namespace System.Windows
{
    internal static class XamlLoader
    {
        private const string PresentationNamespace = "http://schemas.microsoft.com/winfx/2006/xaml/presentation";
        private const string XamlNamespace = "http://schemas.microsoft.com/winfx/2006/xaml";
        private const string ComponentMarker = ";component/";
        private static readonly string[] PresentationClrNamespaces =
        {
            "System.Windows.Controls", "System.Windows.Controls.Primitives", "System.Windows"
        };

        /// <summary>Applies the root element of the XAML to the component and builds what it holds.</summary>
        internal static void LoadComponent(object component, Uri resourceLocator)
        {
            var root = ReadXaml(resourceLocator, component.GetType().Assembly, out var assembly, out _);
            var scope = new Dictionary<string, object>();
            if (component is FrameworkElement element)
            {
                element.NameScope = scope;
            }
            Apply(component, root, assembly, scope);
        }

        /// <summary>The type the XAML names in x:Class.</summary>
        internal static Type ReadClass(Uri uri, Assembly defaultAssembly, out string query)
        {
            var root = ReadXaml(uri, defaultAssembly, out var assembly, out query);
            var className = (string)root.Attribute(XName.Get("Class", XamlNamespace));
            if (className == null)
            {
                throw new InvalidOperationException("XAML " + uri + " names no x:Class.");
            }
            return assembly.GetType(className, true);
        }

        /// <summary>
        /// Reads "/Assembly;component/Path.xaml?query" from that assembly's resource "Path.xaml". A path without
        /// an assembly is looked up in the default assembly, else in any loaded assembly that holds it.
        /// </summary>
        private static XElement ReadXaml(Uri uri, Assembly defaultAssembly, out Assembly assembly, out string query)
        {
            string text = uri.IsAbsoluteUri ? uri.PathAndQuery : uri.OriginalString;
            int queryStart = text.IndexOf('?');
            query = queryStart >= 0 ? text.Substring(queryStart + 1) : "";
            if (queryStart >= 0)
            {
                text = text.Substring(0, queryStart);
            }
            text = text.TrimStart('/');
            string path;
            int marker = text.IndexOf(ComponentMarker, StringComparison.OrdinalIgnoreCase);
            if (marker >= 0)
            {
                assembly = FindAssembly(text.Substring(0, marker));
                path = text.Substring(marker + ComponentMarker.Length);
            }
            else
            {
                path = text;
                assembly = defaultAssembly;
                if (assembly == null || assembly.GetManifestResourceInfo(path) == null)
                {
                    assembly = AppDomain.CurrentDomain.GetAssemblies()
                        .FirstOrDefault(a => !a.IsDynamic && a.GetManifestResourceNames().Any(n => n == path || n.EndsWith("/" + path)));
                    path = assembly?.GetManifestResourceNames().First(n => n == path || n.EndsWith("/" + path)) ?? path;
                }
            }
            var stream = assembly?.GetManifestResourceStream(path);
            if (stream == null)
            {
                throw new IOException("XAML resource not found: " + uri);
            }
            using (stream)
            {
                return XDocument.Load(stream).Root;
            }
        }

        private static Assembly FindAssembly(string name)
        {
            return AppDomain.CurrentDomain.GetAssemblies().FirstOrDefault(a => a.GetName().Name == name)
                   ?? Assembly.Load(new AssemblyName(name));
        }

        private static void Apply(object target, XElement element, Assembly localAssembly, Dictionary<string, object> scope)
        {
            foreach (var attribute in element.Attributes())
            {
                if (attribute.IsNamespaceDeclaration)
                {
                    continue;
                }
                string name = attribute.Name.LocalName;
                if (attribute.Name.NamespaceName == XamlNamespace)
                {
                    if (name == "Name")
                    {
                        Register(target, attribute.Value, scope);
                    }
                    continue;
                }
                // Attached properties such as Grid.Row and attributes in other namespaces are
                // dropped here; Silverlight's XAML reader sets them.
                if (attribute.Name.NamespaceName != "" || name.Contains('.'))
                {
                    continue;
                }
                if (name == "Name")
                {
                    Register(target, attribute.Value, scope);
                    continue;
                }
                SetAttribute(target, name, attribute.Value);
            }
            foreach (var child in element.Elements())
            {
                int dot = child.Name.LocalName.IndexOf('.');
                if (dot >= 0)
                {
                    SetPropertyElement(target, child.Name.LocalName.Substring(dot + 1), child, localAssembly, scope);
                    continue;
                }
                AddContent(target, Create(child, localAssembly, scope));
            }
        }

        private static object Create(XElement element, Assembly localAssembly, Dictionary<string, object> scope)
        {
            var instance = Activator.CreateInstance(ResolveType(element.Name, localAssembly), nonPublic: true);
            Apply(instance, element, localAssembly, scope);
            return instance;
        }

        private static Type ResolveType(XName name, Assembly localAssembly)
        {
            string ns = name.NamespaceName;
            if (ns == PresentationNamespace)
            {
                var assembly = typeof(UIElement).Assembly;
                foreach (var clrNamespace in PresentationClrNamespaces)
                {
                    var type = assembly.GetType(clrNamespace + "." + name.LocalName);
                    if (type != null)
                    {
                        return type;
                    }
                }
            }
            else if (ns.StartsWith("clr-namespace:", StringComparison.Ordinal))
            {
                var parts = ns.Substring("clr-namespace:".Length).Split(';');
                var assembly = localAssembly;
                foreach (var part in parts.Skip(1))
                {
                    if (part.StartsWith("assembly=", StringComparison.Ordinal))
                    {
                        assembly = FindAssembly(part.Substring("assembly=".Length));
                    }
                }
                var type = assembly.GetType(parts[0] + "." + name.LocalName);
                if (type != null)
                {
                    return type;
                }
            }
            throw new InvalidOperationException("XAML names an unknown type: " + name);
        }

        private static void Register(object target, string name, Dictionary<string, object> scope)
        {
            scope[name] = target;
            if (target is FrameworkElement element)
            {
                element.Name = name;
            }
        }

        private static void SetAttribute(object target, string name, string text)
        {
            // Markup other than a Binding, such as StaticResource, is ignored here, as is a
            // binding whose target declares no static field named after the property plus
            // Property; Silverlight resolves the resource or throws XamlParseException.
            if (text.StartsWith("{", StringComparison.Ordinal))
            {
                var binding = ParseBinding(text);
                var property = binding != null ? DependencyProperty.Find(target.GetType(), name) : null;
                if (property != null && target is FrameworkElement element)
                {
                    element.SetBinding(property, binding);
                }
                return;
            }
            // An attribute naming no writable property, an event handler such as Click included,
            // or text the converter rejects is skipped without error; Silverlight's reader wires
            // the handler to the component or throws XamlParseException.
            var info = FindProperty(target.GetType(), name);
            if (info != null && info.CanWrite && ValueConverter.TryConvertText(text, info.PropertyType, out var value))
            {
                info.SetValue(target, value);
            }
        }

        /// <summary>"{Binding}", "{Binding Path}", "{Binding Path=Path, Mode=TwoWay}"; null for other markup.</summary>
        private static Binding ParseBinding(string text)
        {
            var inner = text.Trim().TrimStart('{').TrimEnd('}').Trim();
            if (inner != "Binding" && !inner.StartsWith("Binding ", StringComparison.Ordinal))
            {
                return null;
            }
            var binding = new Binding();
            foreach (var part in inner.Substring("Binding".Length).Split(','))
            {
                var item = part.Trim();
                if (item.Length == 0)
                {
                    continue;
                }
                // Only Path and Mode are read; other binding settings such as Converter or
                // ElementName are dropped, where Silverlight applies them.
                int equals = item.IndexOf('=');
                if (equals < 0)
                {
                    binding.Path = new PropertyPath(item);
                }
                else if (item.Substring(0, equals).Trim() == "Path")
                {
                    binding.Path = new PropertyPath(item.Substring(equals + 1).Trim());
                }
                else if (item.Substring(0, equals).Trim() == "Mode")
                {
                    binding.Mode = (BindingMode)Enum.Parse(typeof(BindingMode), item.Substring(equals + 1).Trim());
                }
            }
            return binding;
        }

        /// <summary>A property element ("Type.Property") sets that property from its one child element when the stand-in has it.</summary>
        private static void SetPropertyElement(object target, string name, XElement element, Assembly localAssembly, Dictionary<string, object> scope)
        {
            var info = FindProperty(target.GetType(), name);
            var children = element.Elements().ToList();
            // A property element with several children, such as Grid.RowDefinitions, is skipped
            // here; Silverlight adds each child to that collection.
            if (info == null || !info.CanWrite || children.Count != 1)
            {
                return;
            }
            info.SetValue(target, Create(children[0], localAssembly, scope));
        }

        private static void AddContent(object target, object child)
        {
            // A child of any element type not listed here is dropped without error, unlike
            // Silverlight, which adds it to that element's content or items or throws
            // XamlParseException.
            switch (target)
            {
                case Panel panel:
                    panel.Children.Add((UIElement)child);
                    break;
                case ContentControl control:
                    control.Content = child;
                    break;
                case UserControl control:
                    control.Content = (UIElement)child;
                    break;
                case Border border:
                    border.Child = (UIElement)child;
                    break;
                case Viewbox viewbox:
                    viewbox.Child = (UIElement)child;
                    break;
                case Popup popup:
                    popup.Child = (UIElement)child;
                    break;
            }
        }

        private static PropertyInfo FindProperty(Type type, string name)
        {
            for (var t = type; t != null; t = t.BaseType)
            {
                var info = t.GetProperty(name, BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly);
                if (info != null)
                {
                    return info;
                }
            }
            return null;
        }
    }
}
