/*
 * Returns the runtime type handle of ContextualAdEnricher; the Invoke form reads nothing from
 * instance or args and returns the handle wrapped by GCHandledObjects.ObjectToGCHandle.
 */
using System;
using WinRTBridge;

namespace AdReporting
{
  internal sealed class ViewModelTypeBridge
  {
    internal static RuntimeTypeHandle GetViewModelTypeHandle()
    {
      return typeof (ContextualAdEnricher).TypeHandle;
    }

    internal ViewModelTypeBridge(nuint dummy)
    {
    }

    public static unsafe long InvokeGetViewModelTypeHandle(long instance, long* args)
    {
      return GCHandledObjects.ObjectToGCHandle(ViewModelTypeBridge.GetViewModelTypeHandle());
    }
  }
}
