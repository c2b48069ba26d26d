using System;

namespace AdReporting
{
  /// <summary>
  /// The handle returned is UISyncContext's.
  /// </summary>
  internal sealed class ReferencedTypeNineHandle
  {
    internal static RuntimeTypeHandle GetTypeHandle()
    {
      return typeof (UISyncContext).TypeHandle;
    }

    internal ReferencedTypeNineHandle(nuint dummy)
    {
    }
  }
}
