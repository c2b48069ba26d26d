/*
 * Returns the runtime type handle of GoogleAds.Debugging.DebugPanel, the type that
 * DebugPanelBridge casts to; the Invoke form ignores its parameters and returns the handle wrapped
 * by GCHandledObjects.
 */
using GoogleAds.Debugging;
using System;
using WinRTBridge;

namespace AdReporting
{
  internal sealed class DebugPanelTypeBridge
  {
    internal static RuntimeTypeHandle GetDebugPanelTypeHandle()
    {
      return typeof (DebugPanel).TypeHandle;
    }

    internal DebugPanelTypeBridge(nuint dummy)
    {
    }

    public static unsafe long InvokeGetDebugPanelTypeHandle(long instance, long* args)
    {
      return GCHandledObjects.ObjectToGCHandle(DebugPanelTypeBridge.GetDebugPanelTypeHandle());
    }
  }
}
