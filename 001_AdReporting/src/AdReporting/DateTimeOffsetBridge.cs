/*
 * Converts a DateTime to DateTimeOffset through the implicit conversion: a Utc value gets a zero
 * offset, and a Local or Unspecified value takes the local time zone offset.
 */
using System;
using WinRTBridge;

namespace AdReporting
{
  internal sealed class DateTimeOffsetBridge
  {
    internal static DateTimeOffset ToDateTimeOffset(DateTime value)
    {
      return value;
    }

    internal DateTimeOffsetBridge(nuint dummy)
    {
    }

    /// <summary>
    /// The first args slot holds a pointer to the DateTime, which is dereferenced rather than read
    /// as an object handle.
    /// </summary>
    public static unsafe long InvokeToDateTimeOffset(long instance, long* args)
    {
      return GCHandledObjects.ObjectToGCHandle(DateTimeOffsetBridge.ToDateTimeOffset(*(DateTime*) *(nint*) args));
    }
  }
}
