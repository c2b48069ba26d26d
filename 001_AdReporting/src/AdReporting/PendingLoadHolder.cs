/*
 * Holds one IAsyncRequestHandler in a static field shared by all callers; it is null until
 * assigned.
 */
namespace AdReporting
{
  internal sealed class PendingLoadHolder
  {
    internal static IAsyncRequestHandler PendingLoad;

    internal PendingLoadHolder(nuint dummy)
    {
    }
  }
}
