using Microsoft.Phone.Controls;
using System;

namespace AdReporting
{
  /// <summary>
  /// Shared static slot holding one handler for all callers.
  /// </summary>
  internal sealed class NotifyEventHandlerSlot
  {
    internal static EventHandler<NotifyEventArgs> Handler;

    internal NotifyEventHandlerSlot(nuint dummy)
    {
    }
  }
}
