// Stand-in for Windows Phone 8's Silverlight data binding (System.Windows.Data, PropertyPath): a binding
// reads its path on the element's DataContext, follows INotifyPropertyChanged and writes back on TwoWay.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Reflection;

namespace System.Windows
{
    public sealed class PropertyPath
    {
        public PropertyPath(string path) { Path = path; }
        public PropertyPath(DependencyProperty property) { Property = property; Path = property.Name; }
        public string Path { get; }
        internal DependencyProperty Property { get; }
    }
}

namespace System.Windows.Data
{
    public enum BindingMode { OneWay = 1, OneTime = 2, TwoWay = 3 }

    /// <summary>
    /// Binding here carries only a path and a mode; Silverlight's Binding also takes Source,
    /// ElementName, RelativeSource, Converter and FallbackValue, which this stub does not have, so
    /// every binding reads from the element's DataContext.
    /// </summary>
    public class Binding
    {
        public Binding() { }
        public Binding(string path) { Path = new PropertyPath(path); }
        public PropertyPath Path { get; set; }
        public BindingMode Mode { get; set; } = BindingMode.OneWay;
    }

    /// <summary>One binding of one element's dependency property to a path on its DataContext.</summary>
    internal sealed class BindingExpression
    {
        private readonly FrameworkElement target;
        private readonly DependencyProperty property;
        private readonly Binding binding;
        private readonly List<(INotifyPropertyChanged Source, PropertyChangedEventHandler Handler)> subscriptions =
            new List<(INotifyPropertyChanged Source, PropertyChangedEventHandler Handler)>();
        private object leafOwner;
        private PropertyInfo leafProperty;
        private bool updatingTarget;

        internal BindingExpression(FrameworkElement target, DependencyProperty property, Binding binding)
        {
            this.target = target;
            this.property = property;
            this.binding = binding;
        }

        /// <summary>The DataContext the binding is attached to.</summary>
        internal object Source { get; private set; }

        internal void Attach()
        {
            Source = target.DataContext;
            Refresh();
        }

        internal void Detach()
        {
            Unsubscribe();
            Source = null;
        }

        /// <summary>A change of the target property from outside the binding goes back to the source on TwoWay.</summary>
        internal void OnTargetChanged(object value)
        {
            if (updatingTarget || binding.Mode != BindingMode.TwoWay || leafProperty == null || !leafProperty.CanWrite)
            {
                return;
            }
            leafProperty.SetValue(leafOwner, ValueConverter.Convert(value, leafProperty.PropertyType));
        }

        /// <summary>Walks the path from the source, following each step's changes, and sets the target.</summary>
        private void Refresh()
        {
            Unsubscribe();
            leafOwner = null;
            leafProperty = null;
            object current = Source;
            bool resolved = current != null;
            string path = binding.Path?.Path;
            if (resolved && !string.IsNullOrEmpty(path) && path != ".")
            {
                // The path is split only on dots, so an indexer such as Items[0] or an attached
                // property in parentheses, both of which Silverlight paths accept, is looked up as
                // a plain property name here and leaves the binding unresolved.
                var steps = path.Split('.');
                for (int i = 0; i < steps.Length; i++)
                {
                    if (current == null)
                    {
                        resolved = false;
                        break;
                    }
                    if (binding.Mode != BindingMode.OneTime && current is INotifyPropertyChanged notifier)
                    {
                        Subscribe(notifier, steps[i]);
                    }
                    var info = FindProperty(current.GetType(), steps[i]);
                    if (info == null)
                    {
                        resolved = false;
                        break;
                    }
                    leafOwner = current;
                    leafProperty = info;
                    current = info.GetValue(current);
                }
            }
            var value = resolved ? ValueConverter.Convert(current, property.PropertyType) : property.Metadata.DefaultValue;
            updatingTarget = true;
            try
            {
                target.SetValue(property, value);
            }
            finally
            {
                updatingTarget = false;
            }
        }

        private void Subscribe(INotifyPropertyChanged notifier, string name)
        {
            PropertyChangedEventHandler handler = (sender, e) =>
            {
                if (string.IsNullOrEmpty(e.PropertyName) || e.PropertyName == name)
                {
                    Refresh();
                }
            };
            notifier.PropertyChanged += handler;
            subscriptions.Add((notifier, handler));
        }

        private void Unsubscribe()
        {
            foreach (var subscription in subscriptions)
            {
                subscription.Source.PropertyChanged -= subscription.Handler;
            }
            subscriptions.Clear();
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

    /// <summary>Turns a bound value (or XAML text) into the type of the property it goes to.</summary>
    internal static class ValueConverter
    {
        internal static object Convert(object value, Type type)
        {
            if (value == null || type.IsInstanceOfType(value))
            {
                return value;
            }
            var underlying = Nullable.GetUnderlyingType(type) ?? type;
            if (underlying == typeof(string))
            {
                return value.ToString();
            }
            if (underlying.IsEnum)
            {
                return value is string text ? Enum.Parse(underlying, text, true) : Enum.ToObject(underlying, value);
            }
            if (value is IConvertible && typeof(IConvertible).IsAssignableFrom(underlying))
            {
                return System.Convert.ChangeType(value, underlying, CultureInfo.InvariantCulture);
            }
            return value;
        }

        /// <summary>XAML attribute text for a property of the given type; false for a type the stand-in does not read.</summary>
        internal static bool TryConvertText(string text, Type type, out object value)
        {
            var underlying = Nullable.GetUnderlyingType(type) ?? type;
            value = null;
            if (underlying == typeof(string) || underlying == typeof(object))
            {
                value = text;
            }
            else if (underlying == typeof(double))
            {
                value = text == "Auto" ? double.NaN : double.Parse(text, CultureInfo.InvariantCulture);
            }
            else if (underlying == typeof(Uri))
            {
                value = new Uri(text, UriKind.RelativeOrAbsolute);
            }
            else if (underlying.IsEnum)
            {
                value = Enum.Parse(underlying, text, true);
            }
            else if (underlying.IsPrimitive)
            {
                value = System.Convert.ChangeType(text, underlying, CultureInfo.InvariantCulture);
            }
            else
            {
                return false;
            }
            return true;
        }
    }
}
