/*
 * Returns the runtime type handle of DebugPage; the Invoke form takes nothing from instance or
 * args and returns the handle wrapped by GCHandledObjects.ObjectToGCHandle.
 */
using System;
using WinRTBridge;

namespace AdReporting
{
  internal sealed class ImageDataTypeBridge
  {
    internal static RuntimeTypeHandle GetImageDataTypeHandle()
    {
      return typeof (DebugPage).TypeHandle;
    }

    internal ImageDataTypeBridge(nuint dummy)
    {
    }

    public static unsafe long InvokeGetImageDataTypeHandle(long instance, long* args)
    {
      return GCHandledObjects.ObjectToGCHandle(ImageDataTypeBridge.GetImageDataTypeHandle());
    }
  }
}
