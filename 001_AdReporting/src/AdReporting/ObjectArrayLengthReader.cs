/*
 * Returns the length of an object array as nuint; a null array throws NullReferenceException.
 */
namespace AdReporting
{
  internal sealed class ObjectArrayLengthReader
  {
    internal static nuint GetLength(object[] value)
    {
      return (nuint) value.Length;
    }

    internal ObjectArrayLengthReader(nuint dummy)
    {
    }
  }
}
