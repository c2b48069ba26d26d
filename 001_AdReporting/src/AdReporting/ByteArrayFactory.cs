namespace AdReporting
{
  internal sealed class ByteArrayFactory
  {
    /// <summary>
    /// A negative length throws OverflowException.
    /// </summary>
    internal static byte[] CreateByteArray(int value)
    {
      return new byte[value];
    }

    internal ByteArrayFactory(nuint dummy)
    {
    }
  }
}
