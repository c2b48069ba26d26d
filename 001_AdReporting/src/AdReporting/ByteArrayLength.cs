/*
 * Returns a byte array's length as a native-sized unsigned integer.
 */
namespace AdReporting
{
  internal sealed class ByteArrayLength
  {
    internal static nuint GetLength(byte[] value)
    {
      return (nuint) value.Length;
    }

    internal ByteArrayLength(nuint dummy)
    {
    }
  }
}
