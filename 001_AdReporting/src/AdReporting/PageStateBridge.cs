/*
 * Casts an object to AdOverlayView.
 */
using WinRTBridge;

namespace AdReporting
{
  internal sealed class PageStateBridge
  {
    internal static AdOverlayView CastToPageState(object value)
    {
      return (AdOverlayView) value;
    }

    internal PageStateBridge(nuint dummy)
    {
    }

    /// <summary>
    /// Unwraps the handle in args[0] and wraps the cast result; null passes through, and other
    /// types throw InvalidCastException.
    /// </summary>
    public static unsafe long InvokeCastToPageState(long instance, long* args)
    {
      return GCHandledObjects.ObjectToGCHandle(PageStateBridge.CastToPageState(GCHandledObjects.GCHandleToObject(*args)));
    }
  }
}
