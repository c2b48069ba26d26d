/*
 * Holds one EventHandler<NavigatingEventArgs> in a static field shared by all callers; it is null
 * until assigned.
 */
using Microsoft.Phone.Controls;
using System;

namespace AdReporting
{
  internal sealed class NavigatingHandlerHolder
  {
    internal static EventHandler<NavigatingEventArgs> NavigatingHandler;

    internal NavigatingHandlerHolder(nuint dummy)
    {
    }
  }
}
