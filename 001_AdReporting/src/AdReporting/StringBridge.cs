namespace AdReporting
{
  /// <summary>
  /// Throws InvalidCastException for a non-string; null passes through.
  /// </summary>
  internal sealed class StringBridge
  {
    internal static string CastToString(object value)
    {
      return (string) value;
    }

    internal StringBridge(nuint dummy)
    {
    }
  }
}
