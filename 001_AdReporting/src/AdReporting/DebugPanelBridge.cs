/*
 * Casts an object to the DebugPanel type from GoogleAds.Debugging.
 */
using GoogleAds.Debugging;
using WinRTBridge;

namespace AdReporting
{
  internal sealed class DebugPanelBridge
  {
    internal static DebugPanel CastToDebugPanel(object value)
    {
      return (DebugPanel) value;
    }

    internal DebugPanelBridge(nuint dummy)
    {
    }

    /// <summary>
    /// Unwraps the handle in args[0], casts it and wraps the result; null passes through, and other
    /// types throw InvalidCastException.
    /// </summary>
    public static unsafe long InvokeCastToDebugPanel(long instance, long* args)
    {
      return GCHandledObjects.ObjectToGCHandle(DebugPanelBridge.CastToDebugPanel(GCHandledObjects.GCHandleToObject(*args)));
    }
  }
}
