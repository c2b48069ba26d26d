using System;

namespace AdReporting
{
  /// <summary>
  /// Only EventHandler&lt;CancellableUriEventArgs&gt; is accepted; other delegates throw
  /// InvalidCastException.
  /// </summary>
  internal sealed class ProgressEventHandlerBridge
  {
    internal static EventHandler<CancellableUriEventArgs> CastToProgressEventHandler(object value)
    {
      return (EventHandler<CancellableUriEventArgs>) value;
    }

    internal ProgressEventHandlerBridge(nuint dummy)
    {
    }
  }
}
