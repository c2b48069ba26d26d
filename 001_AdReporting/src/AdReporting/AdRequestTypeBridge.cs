/*
 * Returns the runtime type handle of AdRequest to a caller that passes raw arguments;
 * InvokeGetAdRequestTypeHandle ignores both of its parameters and returns the handle wrapped by
 * GCHandledObjects.ObjectToGCHandle.
 */
using GoogleAds;
using System;
using WinRTBridge;

namespace AdReporting
{
  internal sealed class AdRequestTypeBridge
  {
    internal static RuntimeTypeHandle GetAdRequestTypeHandle()
    {
      return typeof (AdRequest).TypeHandle;
    }

    internal AdRequestTypeBridge(nuint dummy)
    {
    }

    public static unsafe long InvokeGetAdRequestTypeHandle(long instance, long* args)
    {
      return GCHandledObjects.ObjectToGCHandle(AdRequestTypeBridge.GetAdRequestTypeHandle());
    }
  }
}
