using System;

namespace AdReporting
{
  /// <summary>
  /// Shared static slot holding one handler for all callers.
  /// </summary>
  internal sealed class ProgressEventHandlerSlot
  {
    internal static EventHandler<CancellableUriEventArgs> Handler;

    internal ProgressEventHandlerSlot(nuint dummy)
    {
    }
  }
}
