/*
 * Casts an object to ContentControl; subclasses such as Button also pass the cast.
 */
using System.Windows.Controls;
using WinRTBridge;

namespace AdReporting
{
  internal sealed class ContentControlBridge
  {
    internal static ContentControl CastToContentControl(object value)
    {
      return (ContentControl) value;
    }

    internal ContentControlBridge(nuint dummy)
    {
    }

    /// <summary>
    /// Takes the object from the handle in args[0]; anything that does not derive from
    /// ContentControl throws InvalidCastException, and null comes back as null.
    /// </summary>
    public static unsafe long InvokeCastToContentControl(long instance, long* args)
    {
      return GCHandledObjects.ObjectToGCHandle(ContentControlBridge.CastToContentControl(GCHandledObjects.GCHandleToObject(*args)));
    }
  }
}
