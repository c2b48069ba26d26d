// Stand-in for Windows Phone 8's Silverlight media types (System.Windows.Media and .Animation):
// brushes as plain values, the visual-tree walk, and storyboards that apply their end values.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Controls.Primitives;

namespace System.Windows.Media
{
    public struct Color
    {
        public byte A, R, G, B;
        public static Color FromArgb(byte a, byte r, byte g, byte b) { return new Color { A = a, R = r, G = g, B = b }; }
    }

    public class Brush { }

    public class SolidColorBrush : Brush
    {
        public SolidColorBrush(Color color) { Color = color; }
        public Color Color { get; }
    }

    public enum Stretch { None = 0, Fill = 1, Uniform = 2, UniformToFill = 3 }

    public static class VisualTreeHelper
    {
        public static DependencyObject GetChild(DependencyObject reference, int childIndex)
        {
            var child = (reference as UIElement)?.GetVisualChild(childIndex);
            if (child == null)
            {
                throw new ArgumentOutOfRangeException(nameof(childIndex));
            }
            return child;
        }

        /// <summary>The popups now open, in the order they opened.</summary>
        public static IEnumerable<Popup> GetOpenPopups()
        {
            lock (Popup.OpenPopups)
            {
                return Popup.OpenPopups.ToArray();
            }
        }
    }
}

namespace System.Windows.Media.Animation
{
    public class Timeline : DependencyObject
    {
        public Duration Duration { get; set; }
        public bool AutoReverse { get; set; }
        internal DependencyObject Target { get; set; }
        internal PropertyPath TargetProperty { get; set; }
    }

    public class DoubleAnimation : Timeline
    {
        public double? From { get; set; }
        public double? To { get; set; }
    }

    public class Storyboard : Timeline
    {
        public List<Timeline> Children { get; } = new List<Timeline>();
        public event EventHandler Completed;

        /// <summary>Sets each animation's end value on the UI thread, then raises Completed there.</summary>
        public void Begin()
        {
            var dispatcher = Deployment.Current.Dispatcher;
            if (dispatcher.CheckAccess())
            {
                Run(null, null);
            }
            else
            {
                dispatcher.BeginInvoke(() => Run(null, null));
            }
        }

        public static void SetTarget(Timeline timeline, DependencyObject target) { timeline.Target = target; }
        public static void SetTargetProperty(Timeline timeline, PropertyPath path) { timeline.TargetProperty = path; }

        private void Run(DependencyObject inheritedTarget, PropertyPath inheritedPath)
        {
            var target = Target ?? inheritedTarget;
            var path = TargetProperty ?? inheritedPath;
            foreach (var child in Children.ToArray())
            {
                if (child is Storyboard board)
                {
                    board.Run(target, path);
                }
                else if (child is DoubleAnimation animation && animation.To.HasValue)
                {
                    var animationTarget = animation.Target ?? target;
                    var animationPath = animation.TargetProperty ?? path;
                    if (animationTarget == null || animationPath == null)
                    {
                        continue;
                    }
                    var property = animationPath.Property ?? DependencyProperty.Find(animationTarget.GetType(), PropertyName(animationPath.Path));
                    // Unlike Silverlight, which animates over Duration, this stub jumps straight
                    // to To and ignores From, Duration and AutoReverse. It also skips any
                    // DoubleAnimation that has no To.
                    animationTarget.SetValue(property, animation.To.Value);
                }
            }
            Deployment.Current.Dispatcher.BeginInvoke(() => Completed?.Invoke(this, EventArgs.Empty));
        }

        /// <summary>"Opacity" or "(UIElement.Opacity)" gives "Opacity".</summary>
        private static string PropertyName(string path)
        {
            path = path.Trim('(', ')');
            // Only the last name is kept, so a path such as
            // "(UIElement.RenderTransform).(CompositeTransform.TranslateX)" sets TranslateX on the
            // target itself, while Silverlight follows each step of the path.
            return path.Substring(path.LastIndexOf('.') + 1);
        }
    }
}
