/*
 * Tries to view an object as ScriptBrowser without throwing, unlike the hard cast in
 * ContentHostBridge.
 */
using WinRTBridge;

namespace AdReporting
{
  internal sealed class TryContentHostBridge
  {
    internal static ScriptBrowser TryCastToContentHost(object value)
    {
      return value as ScriptBrowser;
    }

    internal TryContentHostBridge(nuint dummy)
    {
    }

    /// <summary>
    /// Unwraps args[0]; null or any object that is not a ScriptBrowser gives null as the value
    /// passed to ObjectToGCHandle.
    /// </summary>
    public static unsafe long InvokeTryCastToContentHost(long instance, long* args)
    {
      return GCHandledObjects.ObjectToGCHandle(TryContentHostBridge.TryCastToContentHost(GCHandledObjects.GCHandleToObject(*args)));
    }
  }
}
