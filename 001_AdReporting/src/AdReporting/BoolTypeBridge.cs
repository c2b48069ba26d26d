/*
 * Returns the runtime type handle of bool; the Invoke form reads no arguments and returns that
 * handle wrapped by GCHandledObjects.ObjectToGCHandle.
 */
using System;
using WinRTBridge;

namespace AdReporting
{
  internal sealed class BoolTypeBridge
  {
    internal static RuntimeTypeHandle GetBoolTypeHandle()
    {
      return typeof (bool).TypeHandle;
    }

    internal BoolTypeBridge(nuint dummy)
    {
    }

    public static unsafe long InvokeGetBoolTypeHandle(long instance, long* args)
    {
      return GCHandledObjects.ObjectToGCHandle(BoolTypeBridge.GetBoolTypeHandle());
    }
  }
}
