// Stand-in for Windows Phone 8's Silverlight core (System.Windows): the dependency-property store, the
// element tree, the application and its host. A plain host: no layout engine and no rendering.
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Windows.Data;
using System.Windows.Input;

namespace System.Windows
{
    public delegate void PropertyChangedCallback(DependencyObject d, DependencyPropertyChangedEventArgs e);
    public delegate void RoutedEventHandler(object sender, RoutedEventArgs e);
    public delegate void SizeChangedEventHandler(object sender, SizeChangedEventArgs e);

    public struct Size
    {
        /// <summary>
        /// Negative sizes are kept as given here; Silverlight's Size constructor throws
        /// ArgumentException for a negative width or height.
        /// </summary>
        public Size(double width, double height) { Width = width; Height = height; }
        public double Width { get; set; }
        public double Height { get; set; }
        public override string ToString() { return Width + "x" + Height; }
    }

    public struct Point
    {
        public Point(double x, double y) { X = x; Y = y; }
        public double X { get; set; }
        public double Y { get; set; }
    }

    public struct Duration
    {
        public Duration(TimeSpan timeSpan) { TimeSpan = timeSpan; }
        public TimeSpan TimeSpan { get; }
    }

    public enum Visibility { Visible = 0, Collapsed = 1 }

    public enum VerticalAlignment { Top = 0, Center = 1, Bottom = 2, Stretch = 3 }

    public class RoutedEventArgs : EventArgs { }

    public class SizeChangedEventArgs : RoutedEventArgs
    {
        public SizeChangedEventArgs(Size previousSize, Size newSize) { PreviousSize = previousSize; NewSize = newSize; }
        public Size PreviousSize { get; }
        public Size NewSize { get; }
    }

    public sealed class RoutedEvent
    {
        internal RoutedEvent(string name) { Name = name; }
        internal string Name { get; }
    }

    public class PropertyMetadata
    {
        public PropertyMetadata(object defaultValue) : this(defaultValue, null) { }
        public PropertyMetadata(PropertyChangedCallback propertyChangedCallback) : this(null, propertyChangedCallback) { }
        public PropertyMetadata(object defaultValue, PropertyChangedCallback propertyChangedCallback)
        {
            DefaultValue = defaultValue;
            PropertyChangedCallback = propertyChangedCallback;
        }
        internal object DefaultValue { get; }
        internal PropertyChangedCallback PropertyChangedCallback { get; }
    }

    public class DependencyPropertyChangedEventArgs : EventArgs
    {
        internal DependencyPropertyChangedEventArgs(DependencyProperty property, object oldValue, object newValue)
        {
            Property = property; OldValue = oldValue; NewValue = newValue;
        }
        public DependencyProperty Property { get; }
        public object OldValue { get; }
        public object NewValue { get; }
    }

    public class DependencyProperty
    {
        private DependencyProperty(string name, Type propertyType, Type ownerType, PropertyMetadata metadata)
        {
            Name = name; PropertyType = propertyType; OwnerType = ownerType; Metadata = metadata ?? new PropertyMetadata(null);
        }
        internal string Name { get; }
        internal Type PropertyType { get; }
        internal Type OwnerType { get; }
        internal PropertyMetadata Metadata { get; }

        public static DependencyProperty Register(string name, Type propertyType, Type ownerType, PropertyMetadata typeMetadata)
        {
            return new DependencyProperty(name, propertyType, ownerType, typeMetadata);
        }

        /// <summary>The property a type (or a base of it) declares in its static field "NameProperty"; null when none.</summary>
        internal static DependencyProperty Find(Type type, string name)
        {
            for (var t = type; t != null; t = t.BaseType)
            {
                var field = t.GetField(name + "Property", BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly);
                if (field != null && field.GetValue(null) is DependencyProperty property)
                {
                    return property;
                }
            }
            return null;
        }
    }

    /// <summary>A value store keyed by dependency property, with defaults and change callbacks.</summary>
    public class DependencyObject
    {
        private readonly Dictionary<DependencyProperty, object> values = new Dictionary<DependencyProperty, object>();

        public object GetValue(DependencyProperty dp)
        {
            return values.TryGetValue(dp, out var value) ? value : dp.Metadata.DefaultValue;
        }

        /// <summary>
        /// Any thread may read and write this store in this stub, whereas Silverlight throws
        /// UnauthorizedAccessException when a DependencyObject is used from a thread other than its
        /// own.
        /// </summary>
        public void SetValue(DependencyProperty dp, object value)
        {
            var old = GetValue(dp);
            values[dp] = value;
            if (!Equals(old, value))
            {
                OnPropertyChanged(dp, old, value);
                dp.Metadata.PropertyChangedCallback?.Invoke(this, new DependencyPropertyChangedEventArgs(dp, old, value));
            }
        }

        internal virtual void OnPropertyChanged(DependencyProperty dp, object oldValue, object newValue) { }
    }
}
