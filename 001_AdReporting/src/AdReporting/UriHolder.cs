/*
 * Keeps one Uri in a static field shared by all callers; it is null until assigned.
 */
using System;

namespace AdReporting
{
  internal sealed class UriHolder
  {
    internal static Uri TargetUri;

    internal UriHolder(nuint dummy)
    {
    }
  }
}
