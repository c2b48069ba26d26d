using System.Windows.Controls;

namespace AdReporting
{
  /// <summary>
  /// Non-throwing cast: anything that is not a Grid yields null.
  /// </summary>
  internal sealed class GridBridge
  {
    internal static Grid TryCastToGrid(object value)
    {
      return value as Grid;
    }

    internal GridBridge(nuint dummy)
    {
    }
  }
}
