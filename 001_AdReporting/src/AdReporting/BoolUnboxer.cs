/*
 * Unboxes an object to bool.
 */
using WinRTBridge;

namespace AdReporting
{
  internal sealed class BoolUnboxer
  {
    internal static bool UnboxToBool(object value)
    {
      return (bool) value;
    }

    internal BoolUnboxer(nuint dummy)
    {
    }

    /// <summary>
    /// Reads the object behind the handle in args[0]; a null object throws NullReferenceException,
    /// and any box that is not a bool throws InvalidCastException.
    /// </summary>
    public static unsafe long InvokeUnboxToBool(long instance, long* args)
    {
      return GCHandledObjects.ObjectToGCHandle(BoolUnboxer.UnboxToBool(GCHandledObjects.GCHandleToObject(*args)));
    }
  }
}
