/*
 * Makes a string array of the given length, every element null.
 */
namespace AdReporting
{
  internal sealed class StringArrayFactory
  {
    internal static string[] CreateArray(int length)
    {
      return new string[length];
    }

    internal StringArrayFactory(nuint dummy)
    {
    }
  }
}
