/*
 * Stores one Exception in a static field shared by all callers; each assignment replaces the
 * previous one.
 */
using System;

namespace AdReporting
{
  internal sealed class ExceptionHolder
  {
    internal static Exception LastException;

    internal ExceptionHolder(nuint dummy)
    {
    }
  }
}
