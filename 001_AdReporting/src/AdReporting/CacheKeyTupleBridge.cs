/*
 * Casts an object to a Tuple of HttpHeaderCollection and string.
 */
using System;
using WinRTBridge;

namespace AdReporting
{
  internal sealed class CacheKeyTupleBridge
  {
    internal static Tuple<HttpHeaderCollection, string> CastToCacheKeyTuple(object value)
    {
      return (Tuple<HttpHeaderCollection, string>) value;
    }

    internal CacheKeyTupleBridge(nuint dummy)
    {
    }

    /// <summary>
    /// Unwraps args[0] and wraps the cast result; null passes through, while a tuple with other
    /// type arguments throws InvalidCastException, because generic type arguments must match
    /// exactly.
    /// </summary>
    public static unsafe long InvokeCastToCacheKeyTuple(long instance, long* args)
    {
      return GCHandledObjects.ObjectToGCHandle(CacheKeyTupleBridge.CastToCacheKeyTuple(GCHandledObjects.GCHandleToObject(*args)));
    }
  }
}
