using System;

namespace AdReporting
{
  /// <summary>
  /// The handle returned is AdReportClient's.
  /// </summary>
  internal sealed class ReferencedTypeFiveHandle
  {
    internal static RuntimeTypeHandle GetTypeHandle()
    {
      return typeof (AdReportClient).TypeHandle;
    }

    internal ReferencedTypeFiveHandle(nuint dummy)
    {
    }
  }
}
