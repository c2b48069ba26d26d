using System;

namespace AdReporting
{
  /// <summary>
  /// Only EventHandler&lt;SourceUriEventArgs&gt; is accepted; other delegates throw
  /// InvalidCastException.
  /// </summary>
  internal sealed class AdEventHandlerBridge
  {
    internal static EventHandler<SourceUriEventArgs> CastToAdEventHandler(object value)
    {
      return (EventHandler<SourceUriEventArgs>) value;
    }

    internal AdEventHandlerBridge(nuint dummy)
    {
    }
  }
}
