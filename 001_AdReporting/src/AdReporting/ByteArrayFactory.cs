/*
 * Allocates a zero-filled byte array of the given length; a negative length throws
 * OverflowException.
 */
namespace AdReporting
{
  internal sealed class ByteArrayFactory
  {
    internal static byte[] CreateByteArray(int length)
    {
      return new byte[length];
    }

    internal ByteArrayFactory(nuint dummy)
    {
    }
  }
}
