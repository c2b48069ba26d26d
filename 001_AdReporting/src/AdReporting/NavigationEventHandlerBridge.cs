/*
 * Casts an object to EventHandler<TargetUriEventArgs>.
 */
using System;
using WinRTBridge;

namespace AdReporting
{
  internal sealed class NavigationEventHandlerBridge
  {
    internal static EventHandler<TargetUriEventArgs> CastToNavigationEventHandler(object value)
    {
      return (EventHandler<TargetUriEventArgs>) value;
    }

    internal NavigationEventHandlerBridge(nuint dummy)
    {
    }

    /// <summary>
    /// Unwraps the handle in args[0]; null passes through, and a delegate of any other type throws
    /// InvalidCastException even when its parameters look the same.
    /// </summary>
    public static unsafe long InvokeCastToNavigationEventHandler(long instance, long* args)
    {
      return GCHandledObjects.ObjectToGCHandle(NavigationEventHandlerBridge.CastToNavigationEventHandler(GCHandledObjects.GCHandleToObject(*args)));
    }
  }
}
