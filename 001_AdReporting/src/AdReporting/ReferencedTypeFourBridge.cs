namespace AdReporting
{
  /// <summary>
  /// Named only by a native factory; nothing else of it is used.
  /// </summary>
  internal sealed class ReferencedTypeFourBridge
  {
    internal ReferencedTypeFourBridge(nuint dummy)
    {
    }
  }
}
