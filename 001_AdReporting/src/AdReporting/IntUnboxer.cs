/*
 * Unboxes an object to int.
 */
using WinRTBridge;

namespace AdReporting
{
  internal sealed class IntUnboxer
  {
    internal static int UnboxToInt(object value)
    {
      return (int) value;
    }

    internal IntUnboxer(nuint dummy)
    {
    }

    /// <summary>
    /// Reads the object from args[0]; null throws NullReferenceException, and a boxed long or short
    /// throws InvalidCastException rather than being converted.
    /// </summary>
    public static unsafe long InvokeUnboxToInt(long instance, long* args)
    {
      return GCHandledObjects.ObjectToGCHandle(IntUnboxer.UnboxToInt(GCHandledObjects.GCHandleToObject(*args)));
    }
  }
}
