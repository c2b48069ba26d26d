/*
 * Returns the length of a string array as nuint; a null array throws NullReferenceException.
 */
namespace AdReporting
{
  internal sealed class StringArrayLengthBridge
  {
    internal static nuint GetLength(string[] value)
    {
      return (nuint) value.Length;
    }

    internal StringArrayLengthBridge(nuint dummy)
    {
    }
  }
}
