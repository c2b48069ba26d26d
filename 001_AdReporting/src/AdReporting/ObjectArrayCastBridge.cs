/*
 * Tries to view an object as object[] without throwing.
 */
using WinRTBridge;

namespace AdReporting
{
  internal sealed class ObjectArrayCastBridge
  {
    internal static object[] TryCastToObjectArray(object value)
    {
      return value as object[];
    }

    internal ObjectArrayCastBridge(nuint dummy)
    {
    }

    /// <summary>
    /// Unwraps args[0]; null or a non-array yields null, while array covariance lets a string[]
    /// pass as object[].
    /// </summary>
    public static unsafe long InvokeTryCastToObjectArray(long instance, long* args)
    {
      return GCHandledObjects.ObjectToGCHandle(ObjectArrayCastBridge.TryCastToObjectArray(GCHandledObjects.GCHandleToObject(*args)));
    }
  }
}
