using System.Windows.Navigation;

namespace AdReporting
{
  /// <summary>
  /// Shared static slot holding one handler for all callers.
  /// </summary>
  internal sealed class NavigationFailedHandlerSlot
  {
    internal static NavigationFailedEventHandler Handler;

    internal NavigationFailedHandlerSlot(nuint dummy)
    {
    }
  }
}
