/*
 * Casts an object to ReportViewModel.
 */
using WinRTBridge;

namespace AdReporting
{
  internal sealed class HostControlBridge
  {
    internal static ReportViewModel CastToHostControl(object value)
    {
      return (ReportViewModel) value;
    }

    internal HostControlBridge(nuint dummy)
    {
    }

    /// <summary>
    /// Unwraps the handle in args[0] and wraps the cast result; null passes through, and a
    /// non-ReportViewModel throws InvalidCastException.
    /// </summary>
    public static unsafe long InvokeCastToHostControl(long instance, long* args)
    {
      return GCHandledObjects.ObjectToGCHandle(HostControlBridge.CastToHostControl(GCHandledObjects.GCHandleToObject(*args)));
    }
  }
}
