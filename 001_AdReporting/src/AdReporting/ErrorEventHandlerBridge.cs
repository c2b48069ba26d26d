/*
 * Casts an object to EventHandler<UriEventArgs>, the type stored in
 * ErrorHandlerHolder.ErrorHandler.
 */
using System;
using WinRTBridge;

namespace AdReporting
{
  internal sealed class ErrorEventHandlerBridge
  {
    internal static EventHandler<UriEventArgs> CastToErrorEventHandler(object value)
    {
      return (EventHandler<UriEventArgs>) value;
    }

    internal ErrorEventHandlerBridge(nuint dummy)
    {
    }

    /// <summary>
    /// Unwraps args[0]; a delegate of any other type throws InvalidCastException, even one with the
    /// same signature, and null stays null.
    /// </summary>
    public static unsafe long InvokeCastToErrorEventHandler(long instance, long* args)
    {
      return GCHandledObjects.ObjectToGCHandle(ErrorEventHandlerBridge.CastToErrorEventHandler(GCHandledObjects.GCHandleToObject(*args)));
    }
  }
}
