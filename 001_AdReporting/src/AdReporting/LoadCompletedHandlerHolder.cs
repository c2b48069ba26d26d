/*
 * Keeps one LoadCompletedEventHandler in a static field shared by all callers; it is null until
 * assigned.
 */
using System.Windows.Navigation;

namespace AdReporting
{
  internal sealed class LoadCompletedHandlerHolder
  {
    internal static LoadCompletedEventHandler LoadCompletedHandler;

    internal LoadCompletedHandlerHolder(nuint dummy)
    {
    }
  }
}
