/*
 * Casts an object to EventHandler<TextEventArgs>.
 */
using WinRTBridge;
using System;

namespace AdReporting
{
  internal sealed class ProgressEventHandlerBridge2
  {
    internal static EventHandler<TextEventArgs> CastToProgressEventHandler(object value)
    {
      return (EventHandler<TextEventArgs>) value;
    }

    internal ProgressEventHandlerBridge2(nuint dummy)
    {
    }

    /// <summary>
    /// Takes the object behind the handle in args[0] and wraps the cast result; null passes
    /// through, and a delegate of another type throws InvalidCastException.
    /// </summary>
    public static unsafe long InvokeCastToProgressEventHandler(long instance, long* args)
    {
      return GCHandledObjects.ObjectToGCHandle(ProgressEventHandlerBridge2.CastToProgressEventHandler(GCHandledObjects.GCHandleToObject(*args)));
    }
  }
}
