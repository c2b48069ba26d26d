/*
 * Casts an object to EventHandler<EventArgs>.
 */
using System;
using WinRTBridge;

namespace AdReporting
{
  internal sealed class EventArgsHandlerBridge2
  {
    internal static EventHandler<EventArgs> CastToEventArgsHandler(object value)
    {
      return (EventHandler<EventArgs>) value;
    }

    internal EventArgsHandlerBridge2(nuint dummy)
    {
    }

    /// <summary>
    /// Takes the object behind the handle in args[0] and wraps the cast result; a delegate of any
    /// other type throws InvalidCastException, and null stays null.
    /// </summary>
    public static unsafe long InvokeCastToEventArgsHandler(long instance, long* args)
    {
      return GCHandledObjects.ObjectToGCHandle(EventArgsHandlerBridge2.CastToEventArgsHandler(GCHandledObjects.GCHandleToObject(*args)));
    }
  }
}
