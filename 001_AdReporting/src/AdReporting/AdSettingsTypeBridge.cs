/*
 * Supplies the runtime type handle of AdFormatRegistry; InvokeGetAdSettingsTypeHandle takes no
 * values from instance or args and returns the handle wrapped by
 * GCHandledObjects.ObjectToGCHandle.
 */
using System;
using WinRTBridge;

namespace AdReporting
{
  internal sealed class AdSettingsTypeBridge
  {
    internal static RuntimeTypeHandle GetAdSettingsTypeHandle()
    {
      return typeof (AdFormatRegistry).TypeHandle;
    }

    internal AdSettingsTypeBridge(nuint dummy)
    {
    }

    public static unsafe long InvokeGetAdSettingsTypeHandle(long instance, long* args)
    {
      return GCHandledObjects.ObjectToGCHandle(AdSettingsTypeBridge.GetAdSettingsTypeHandle());
    }
  }
}
