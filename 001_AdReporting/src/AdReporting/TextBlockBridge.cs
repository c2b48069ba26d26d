/*
 * Casts an object to a TextBlock from System.Windows.Controls.
 */
using System.Windows.Controls;
using WinRTBridge;

namespace AdReporting
{
  internal sealed class TextBlockBridge
  {
    internal static TextBlock CastToTextBlock(object value)
    {
      return (TextBlock) value;
    }

    internal TextBlockBridge(nuint dummy)
    {
    }

    /// <summary>
    /// Unwraps the handle in args[0] and wraps the cast result; null passes through, and any other
    /// element type throws InvalidCastException.
    /// </summary>
    public static unsafe long InvokeCastToTextBlock(long instance, long* args)
    {
      return GCHandledObjects.ObjectToGCHandle(TextBlockBridge.CastToTextBlock(GCHandledObjects.GCHandleToObject(*args)));
    }
  }
}
