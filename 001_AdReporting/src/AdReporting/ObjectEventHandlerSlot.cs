using System;

namespace AdReporting
{
  /// <summary>
  /// Shared static slot holding one handler for all callers.
  /// </summary>
  internal sealed class ObjectEventHandlerSlot
  {
    internal static EventHandler<TargetUriEventArgs> Handler;

    internal ObjectEventHandlerSlot(nuint dummy)
    {
    }
  }
}
