/*
 * Returns the runtime type handle of SdkInfo; the Invoke form ignores instance and args and
 * returns the handle wrapped by GCHandledObjects.ObjectToGCHandle.
 */
using System;
using WinRTBridge;

namespace AdReporting
{
  internal sealed class AppStateTypeBridge
  {
    internal static RuntimeTypeHandle GetAppStateTypeHandle()
    {
      return typeof (SdkInfo).TypeHandle;
    }

    internal AppStateTypeBridge(nuint dummy)
    {
    }

    public static unsafe long InvokeGetAppStateTypeHandle(long instance, long* args)
    {
      return GCHandledObjects.ObjectToGCHandle(AppStateTypeBridge.GetAppStateTypeHandle());
    }
  }
}
