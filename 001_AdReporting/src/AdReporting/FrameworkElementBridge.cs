using System.Windows;

namespace AdReporting
{
  /// <summary>
  /// Throws InvalidCastException when the object is not a FrameworkElement; null passes through.
  /// </summary>
  internal sealed class FrameworkElementBridge
  {
    internal static FrameworkElement CastToFrameworkElement(object value)
    {
      return (FrameworkElement) value;
    }

    internal FrameworkElementBridge(nuint dummy)
    {
    }
  }
}
