/*
 * Allocates an object array whose entries all start as null.
 */
using WinRTBridge;

namespace AdReporting
{
  internal sealed class ObjectArrayBridge2
  {
    internal static object[] CreateObjectArray(int value)
    {
      return new object[value];
    }

    internal ObjectArrayBridge2(nuint dummy)
    {
    }

    /// <summary>
    /// Reads the first args slot as an int length; zero gives an empty array, and a negative value
    /// throws OverflowException.
    /// </summary>
    public static unsafe long InvokeCreateObjectArray(long instance, long* args)
    {
      return GCHandledObjects.ObjectToGCHandle(ObjectArrayBridge2.CreateObjectArray(*(int*) args));
    }
  }
}
