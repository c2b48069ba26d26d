using System;

namespace AdReporting
{
  /// <summary>
  /// The handle returned is AdResponse's.
  /// </summary>
  internal sealed class ReferencedTypeEightHandle
  {
    internal static RuntimeTypeHandle GetTypeHandle()
    {
      return typeof (AdResponse).TypeHandle;
    }

    internal ReferencedTypeEightHandle(nuint dummy)
    {
    }
  }
}
