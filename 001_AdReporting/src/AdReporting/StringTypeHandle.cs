namespace AdReporting
{
  /// <summary>
  /// Named only by a native factory; nothing else of it is used.
  /// </summary>
  internal sealed class StringTypeHandle
  {
    internal StringTypeHandle(nuint dummy)
    {
    }
  }
}
