/*
 * Returns the runtime type handle of the open generic WebAdLoader<> definition, not of any
 * constructed WebAdLoader<T>; the Invoke form ignores its parameters and wraps the handle.
 */
using System;
using WinRTBridge;

namespace AdReporting
{
  internal sealed class ProxyBoxTypeBridge
  {
    internal static RuntimeTypeHandle GetProxyBoxTypeHandle()
    {
      return typeof (WebAdLoader<>).TypeHandle;
    }

    internal ProxyBoxTypeBridge(nuint dummy)
    {
    }

    public static unsafe long InvokeGetProxyBoxTypeHandle(long instance, long* args)
    {
      return GCHandledObjects.ObjectToGCHandle(ProxyBoxTypeBridge.GetProxyBoxTypeHandle());
    }
  }
}
