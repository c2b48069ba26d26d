/*
 * Casts an object to ScriptBrowser with a hard cast, so a wrong type throws InvalidCastException;
 * TryContentHostBridge does the same cast but yields null instead.
 */
using WinRTBridge;

namespace AdReporting
{
  internal sealed class ContentHostBridge
  {
    internal static ScriptBrowser CastToContentHost(object value)
    {
      return (ScriptBrowser) value;
    }

    internal ContentHostBridge(nuint dummy)
    {
    }

    public static unsafe long InvokeCastToContentHost(long instance, long* args)
    {
      return GCHandledObjects.ObjectToGCHandle(ContentHostBridge.CastToContentHost(GCHandledObjects.GCHandleToObject(*args)));
    }
  }
}
