/*
 * Keeps one EventHandler<UriEventArgs> in a static field shared by all callers; it is null until
 * assigned.
 */
using System;

namespace AdReporting
{
  internal sealed class ErrorHandlerHolder
  {
    internal static EventHandler<UriEventArgs> ErrorHandler;

    internal ErrorHandlerHolder(nuint dummy)
    {
    }
  }
}
