namespace AdReporting
{
  /// <summary>
  /// Named only by a native factory; nothing else of it is used.
  /// </summary>
  internal sealed class ReferencedTypeTwoBridge
  {
    internal ReferencedTypeTwoBridge(nuint dummy)
    {
    }
  }
}
