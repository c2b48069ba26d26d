namespace AdReporting
{
  /// <summary>
  /// A null operand is treated as empty.
  /// </summary>
  internal sealed class StringConcatBridge
  {
    internal static string Concat(string first, string second, string third)
    {
      return first + second + third;
    }

    internal StringConcatBridge(nuint dummy)
    {
    }
  }
}
