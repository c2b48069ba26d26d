/*
 * Returns the runtime type handle of Nullable<AdFormats>, which differs from the handle of
 * AdFormats itself; the Invoke form ignores its parameters and returns the handle wrapped by
 * GCHandledObjects.
 */
using GoogleAds;
using System;
using WinRTBridge;

namespace AdReporting
{
  internal sealed class NullableAdFormatsBridge2
  {
    internal static RuntimeTypeHandle GetNullableAdFormatsTypeHandle()
    {
      return typeof (Nullable<AdFormats>).TypeHandle;
    }

    internal NullableAdFormatsBridge2(nuint dummy)
    {
    }

    public static unsafe long InvokeGetNullableAdFormatsTypeHandle(long instance, long* args)
    {
      return GCHandledObjects.ObjectToGCHandle(NullableAdFormatsBridge2.GetNullableAdFormatsTypeHandle());
    }
  }
}
