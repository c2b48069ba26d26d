/*
 * Casts an object to AdView for a caller that passes object handles.
 */
using GoogleAds;
using WinRTBridge;

namespace AdReporting
{
  internal sealed class AdViewBridge
  {
    internal static AdView CastToAdView(object value)
    {
      return (AdView) value;
    }

    internal AdViewBridge(nuint dummy)
    {
    }

    /// <summary>
    /// Unwraps the handle in the first args slot, casts it and wraps the result; a non-AdView
    /// throws InvalidCastException, and null stays null.
    /// </summary>
    public static unsafe long InvokeCastToAdView(long instance, long* args)
    {
      return GCHandledObjects.ObjectToGCHandle(AdViewBridge.CastToAdView(GCHandledObjects.GCHandleToObject(*args)));
    }
  }
}
