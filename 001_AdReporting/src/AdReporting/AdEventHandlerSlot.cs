using System;

namespace AdReporting
{
  /// <summary>
  /// Shared static slot holding one handler for all callers.
  /// </summary>
  internal sealed class AdEventHandlerSlot
  {
    internal static EventHandler<SourceUriEventArgs> Handler;

    internal AdEventHandlerSlot(nuint dummy)
    {
    }
  }
}
