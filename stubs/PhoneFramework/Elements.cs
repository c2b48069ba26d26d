// Stand-in for Windows Phone 8's Silverlight element tree (System.Windows, System.Windows.Controls):
// parent and children, inherited DataContext, names, Loaded, SizeChanged, bindings and manipulation
// events that the host raises. No layout and no rendering.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media;

namespace System.Windows
{
    public class UIElement : DependencyObject
    {
        public static readonly DependencyProperty OpacityProperty =
            DependencyProperty.Register("Opacity", typeof(double), typeof(UIElement), new PropertyMetadata(1.0));
        public static readonly RoutedEvent ManipulationStartedEvent = new RoutedEvent("ManipulationStarted");
        public static readonly RoutedEvent ManipulationDeltaEvent = new RoutedEvent("ManipulationDelta");
        public static readonly RoutedEvent ManipulationCompletedEvent = new RoutedEvent("ManipulationCompleted");

        private readonly List<(RoutedEvent Event, Delegate Handler, bool HandledEventsToo)> routedHandlers =
            new List<(RoutedEvent Event, Delegate Handler, bool HandledEventsToo)>();

        public Visibility Visibility { get; set; }
        public double Opacity { get { return (double)GetValue(OpacityProperty); } set { SetValue(OpacityProperty, value); } }
        public bool IsHitTestVisible { get; set; } = true;

        public event EventHandler<ManipulationStartedEventArgs> ManipulationStarted;
        public event EventHandler<ManipulationDeltaEventArgs> ManipulationDelta;
        public event EventHandler<ManipulationCompletedEventArgs> ManipulationCompleted;

        public void AddHandler(RoutedEvent routedEvent, Delegate handler, bool handledEventsToo)
        {
            routedHandlers.Add((routedEvent, handler, handledEventsToo));
        }

        /// <summary>Host-facing: the user's touch starts a manipulation on this element; it bubbles to the parents.</summary>
        public void RaiseManipulationStarted(ManipulationStartedEventArgs e)
        {
            Raise(ManipulationStartedEvent, e, element => element.ManipulationStarted, () => e.Handled);
        }

        /// <summary>Host-facing: the manipulation moves; it bubbles to the parents.</summary>
        public void RaiseManipulationDelta(ManipulationDeltaEventArgs e)
        {
            Raise(ManipulationDeltaEvent, e, element => element.ManipulationDelta, () => e.Handled);
        }

        /// <summary>Host-facing: the manipulation ends; it bubbles to the parents.</summary>
        public void RaiseManipulationCompleted(ManipulationCompletedEventArgs e)
        {
            Raise(ManipulationCompletedEvent, e, element => element.ManipulationCompleted, () => e.Handled);
        }

        /// <summary>
        /// Raising ignores Visibility and IsHitTestVisible, and the route follows Parent; in
        /// Silverlight a collapsed element or one that is not hit-test visible gets no touch input,
        /// and routed events travel up the visual tree.
        /// </summary>
        private void Raise<T>(RoutedEvent routedEvent, T e, Func<UIElement, EventHandler<T>> ownHandlers, Func<bool> handled)
        {
            for (UIElement element = this; element != null; element = (element as FrameworkElement)?.Parent as UIElement)
            {
                if (!handled())
                {
                    ownHandlers(element)?.Invoke(element, e);
                }
                foreach (var entry in element.routedHandlers.ToArray())
                {
                    if (entry.Event == routedEvent && (entry.HandledEventsToo || !handled()))
                    {
                        ((EventHandler<T>)entry.Handler)(element, e);
                    }
                }
            }
        }

        /// <summary>The element's visual children, as VisualTreeHelper.GetChild walks them; null past the end.</summary>
        internal virtual DependencyObject GetVisualChild(int index) { return null; }

        internal List<FrameworkElement> VisualChildren()
        {
            var children = new List<FrameworkElement>();
            for (int i = 0; ; i++)
            {
                var child = GetVisualChild(i);
                if (child == null)
                {
                    return children;
                }
                if (child is FrameworkElement element)
                {
                    children.Add(element);
                }
            }
        }
    }

    public class FrameworkElement : UIElement
    {
        private readonly Dictionary<DependencyProperty, BindingExpression> bindings = new Dictionary<DependencyProperty, BindingExpression>();
        private double width = double.NaN;
        private double height = double.NaN;
        private Size reportedSize;
        private object dataContext;
        private bool hasLocalDataContext;
        private bool isLive;
        private bool loadedQueued;
        private bool loadedRaised;

        public double Width { get { return width; } set { width = value; OnSizeSet(); } }
        public double Height { get { return height; } set { height = value; OnSizeSet(); } }
        public VerticalAlignment VerticalAlignment { get; set; } = VerticalAlignment.Stretch;
        public string Name { get; set; }
        public DependencyObject Parent { get; internal set; }

        /// <summary>The local value, else the parent's.</summary>
        public object DataContext
        {
            get
            {
                if (hasLocalDataContext)
                {
                    return dataContext;
                }
                return (Parent as FrameworkElement)?.DataContext;
            }
            set
            {
                dataContext = value;
                hasLocalDataContext = true;
                OnDataContextChanged();
            }
        }

        /// <summary>The names the XAML of this component gave (set by LoadComponent); null on other elements.</summary>
        internal Dictionary<string, object> NameScope { get; set; }

        public event RoutedEventHandler Loaded;
        public event SizeChangedEventHandler SizeChanged;

        public object FindName(string name)
        {
            for (DependencyObject element = this; element != null; element = (element as FrameworkElement)?.Parent)
            {
                var scope = (element as FrameworkElement)?.NameScope;
                if (scope != null)
                {
                    return scope.TryGetValue(name, out var found) ? found : null;
                }
            }
            return null;
        }

        public void SetBinding(DependencyProperty dp, Binding binding)
        {
            if (bindings.TryGetValue(dp, out var old))
            {
                old.Detach();
            }
            var expression = new BindingExpression(this, dp, binding);
            bindings[dp] = expression;
            expression.Attach();
        }

        protected virtual Size MeasureOverride(Size availableSize) { return availableSize; }
        protected virtual Size ArrangeOverride(Size finalSize) { return finalSize; }

        internal override void OnPropertyChanged(DependencyProperty dp, object oldValue, object newValue)
        {
            if (bindings.TryGetValue(dp, out var expression))
            {
                expression.OnTargetChanged(newValue);
            }
        }

        private void OnSizeSet()
        {
            // SizeChanged here comes at once from the Width or Height setter, and only when both
            // are numbers; Silverlight raises it after a layout pass with the rendered size, also
            // for an element sized by its parent or content.
            if (double.IsNaN(width) || double.IsNaN(height))
            {
                return;
            }
            // The size the element is arranged at: the set size, as the element's own arrange rule gives it.
            var arranged = ArrangeOverride(MeasureOverride(new Size(width, height)));
            if (arranged.Width == reportedSize.Width && arranged.Height == reportedSize.Height)
            {
                return;
            }
            var previous = reportedSize;
            reportedSize = arranged;
            SizeChanged?.Invoke(this, new SizeChangedEventArgs(previous, reportedSize));
        }

        /// <summary>Makes the element a child of this one (or of nothing, when removed).</summary>
        internal void AddLogicalChild(object child)
        {
            if (child is FrameworkElement element)
            {
                element.Parent = this;
                element.OnParentChanged();
            }
        }

        internal void RemoveLogicalChild(object child)
        {
            if (child is FrameworkElement element && element.Parent == this)
            {
                element.Parent = null;
                element.OnParentChanged();
            }
        }

        private void OnParentChanged()
        {
            if (!hasLocalDataContext)
            {
                OnDataContextChanged();
            }
            RefreshLive();
        }

        /// <summary>Re-attaches the bindings of this element and of the descendants that inherit its DataContext.</summary>
        private void OnDataContextChanged()
        {
            var current = DataContext;
            foreach (var expression in bindings.Values.ToArray())
            {
                if (!ReferenceEquals(expression.Source, current))
                {
                    expression.Attach();
                }
            }
            foreach (var child in VisualChildren())
            {
                if (!child.hasLocalDataContext)
                {
                    child.OnDataContextChanged();
                }
            }
        }

        /// <summary>A root of the live tree: the application's RootVisual (an open Popup too).</summary>
        internal virtual bool IsLiveRoot
        {
            get { return Application.Current != null && Application.Current.RootVisual == this; }
        }

        internal void RefreshLive()
        {
            UpdateLive((Parent as FrameworkElement)?.isLive ?? false);
        }

        private void UpdateLive(bool parentLive)
        {
            bool live = parentLive || IsLiveRoot;
            if (live == isLive)
            {
                return;
            }
            isLive = live;
            if (live)
            {
                QueueLoaded();
            }
            foreach (var child in VisualChildren())
            {
                child.UpdateLive(live);
            }
        }

        /// <summary>
        /// Loaded is raised at most once in an element's life, since loadedRaised is never cleared,
        /// and there is no Unloaded; Silverlight raises Loaded again each time the element
        /// re-enters the live tree, as a page does when navigated back to.
        /// </summary>
        private void QueueLoaded()
        {
            if (loadedRaised || loadedQueued)
            {
                return;
            }
            loadedQueued = true;
            Deployment.Current.Dispatcher.BeginInvoke(() =>
            {
                loadedQueued = false;
                if (!isLive || loadedRaised)
                {
                    return;
                }
                loadedRaised = true;
                Loaded?.Invoke(this, new RoutedEventArgs());
            });
        }
    }

    public class Application
    {
        private UIElement rootVisual;

        public Application() { Current = this; }
        public static Application Current { get; private set; }

        /// <summary>The root of the live tree; its elements get Loaded.</summary>
        public UIElement RootVisual
        {
            get { return rootVisual; }
            set
            {
                var old = rootVisual as FrameworkElement;
                rootVisual = value;
                old?.RefreshLive();
                (value as FrameworkElement)?.RefreshLive();
            }
        }

        public SilverlightHost Host { get; } = new SilverlightHost();

        public static void LoadComponent(object component, Uri resourceLocator)
        {
            XamlLoader.LoadComponent(component, resourceLocator);
        }
    }

    public class SilverlightHost
    {
        public Content Content { get; } = new Content();
    }

    public class Content
    {
        /// <summary>
        /// A fixed 480 by 800 that the host may change; in Silverlight these two properties are
        /// read-only and report the plug-in's actual size.
        /// </summary>
        public double ActualWidth { get; set; } = 480;
        public double ActualHeight { get; set; } = 800;
    }

    public static class Clipboard
    {
        /// <summary>
        /// The text stays in this process; Silverlight's Clipboard.SetText goes to the system
        /// clipboard.
        /// </summary>
        private static string text;
        public static void SetText(string text) { Clipboard.text = text; }
        public static string GetText() { return text; }
    }
}

namespace System.Windows.Controls
{
    public class Control : FrameworkElement { }

    public class ContentControl : Control
    {
        public static readonly DependencyProperty ContentProperty =
            DependencyProperty.Register("Content", typeof(object), typeof(ContentControl), new PropertyMetadata(null, OnContentChanged));

        public object Content { get { return GetValue(ContentProperty); } set { SetValue(ContentProperty, value); } }

        private static void OnContentChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var control = (ContentControl)d;
            control.RemoveLogicalChild(e.OldValue);
            control.AddLogicalChild(e.NewValue);
        }

        internal override DependencyObject GetVisualChild(int index)
        {
            // Content that is not a UIElement, such as a string, gives no visual child here;
            // Silverlight would display it through the control's template.
            return index == 0 ? Content as UIElement : null;
        }
    }

    public class UserControl : Control
    {
        private UIElement content;

        public UIElement Content
        {
            get { return content; }
            set
            {
                RemoveLogicalChild(content);
                content = value;
                AddLogicalChild(value);
            }
        }

        internal override DependencyObject GetVisualChild(int index)
        {
            return index == 0 ? content : null;
        }
    }

    public class Page : UserControl { }

    public class UIElementCollection : IEnumerable<UIElement>
    {
        private readonly List<UIElement> items = new List<UIElement>();
        private readonly FrameworkElement owner;

        internal UIElementCollection(FrameworkElement owner) { this.owner = owner; }

        public int Count { get { return items.Count; } }
        public UIElement this[int index] { get { return items[index]; } }

        /// <summary>
        /// An element that already has a parent is simply re-parented and stays in its old parent's
        /// list; Silverlight throws an InvalidOperationException when the element is already the
        /// child of another element.
        /// </summary>
        public void Add(UIElement element)
        {
            items.Add(element);
            owner.AddLogicalChild(element);
        }

        public bool Remove(UIElement element)
        {
            if (!items.Remove(element))
            {
                return false;
            }
            owner.RemoveLogicalChild(element);
            return true;
        }

        public IEnumerator<UIElement> GetEnumerator() { return items.GetEnumerator(); }
        IEnumerator IEnumerable.GetEnumerator() { return items.GetEnumerator(); }
    }

    public class Panel : FrameworkElement
    {
        public Panel() { Children = new UIElementCollection(this); }

        public UIElementCollection Children { get; }

        internal override DependencyObject GetVisualChild(int index)
        {
            return index >= 0 && index < Children.Count ? Children[index] : null;
        }
    }

    public class Grid : Panel { }

    public class Border : FrameworkElement
    {
        private UIElement child;

        public UIElement Child
        {
            get { return child; }
            set
            {
                RemoveLogicalChild(child);
                child = value;
                AddLogicalChild(value);
            }
        }

        internal override DependencyObject GetVisualChild(int index)
        {
            return index == 0 ? child : null;
        }
    }

    public class Viewbox : FrameworkElement
    {
        private UIElement child;

        public UIElement Child
        {
            get { return child; }
            set
            {
                RemoveLogicalChild(child);
                child = value;
                AddLogicalChild(value);
            }
        }

        public Stretch Stretch { get; set; }

        internal override DependencyObject GetVisualChild(int index)
        {
            return index == 0 ? child : null;
        }
    }

    public class TextBlock : FrameworkElement
    {
        public string Text { get; set; }
        public Brush Foreground { get; set; }
    }

    public class Button : ContentControl
    {
        public event RoutedEventHandler Click;

        /// <summary>Host-facing: the user taps the button.</summary>
        public void RaiseClick()
        {
            Click?.Invoke(this, new RoutedEventArgs());
        }
    }
}

namespace System.Windows.Controls.Primitives
{
    /// <summary>Shown over the page while open; an open popup counts as part of the live tree.</summary>
    public class Popup : FrameworkElement
    {
        internal static readonly List<Popup> OpenPopups = new List<Popup>();

        private UIElement child;
        private bool isOpen;

        public UIElement Child
        {
            get { return child; }
            set
            {
                RemoveLogicalChild(child);
                child = value;
                AddLogicalChild(value);
            }
        }

        public bool IsOpen
        {
            get { return isOpen; }
            set
            {
                if (isOpen == value)
                {
                    return;
                }
                isOpen = value;
                lock (OpenPopups)
                {
                    if (value)
                    {
                        OpenPopups.Add(this);
                    }
                    else
                    {
                        OpenPopups.Remove(this);
                    }
                }
                RefreshLive();
            }
        }

        public double HorizontalOffset { get; set; }
        public double VerticalOffset { get; set; }

        internal override bool IsLiveRoot
        {
            get { return isOpen || base.IsLiveRoot; }
        }

        internal override DependencyObject GetVisualChild(int index)
        {
            return index == 0 ? child : null;
        }
    }
}

namespace System.Windows.Input
{
    public class ManipulationStartedEventArgs : RoutedEventArgs
    {
        public Point ManipulationOrigin { get; set; }
        public bool Handled { get; set; }
    }

    public class ManipulationDelta
    {
        public Point Translation { get; set; }
        public Point Scale { get; set; } = new Point(1, 1);
    }

    public class ManipulationDeltaEventArgs : RoutedEventArgs
    {
        public ManipulationDelta CumulativeManipulation { get; set; } = new ManipulationDelta();
        public ManipulationDelta DeltaManipulation { get; set; } = new ManipulationDelta();
        public bool Handled { get; set; }
    }

    public class ManipulationVelocities
    {
        public Point ExpansionVelocity { get; set; }
        public Point LinearVelocity { get; set; }
    }

    public class ManipulationCompletedEventArgs : RoutedEventArgs
    {
        public ManipulationVelocities FinalVelocities { get; set; } = new ManipulationVelocities();
        public bool Handled { get; set; }
    }
}
