/*
 * Holds one Assembly in a static field shared by all callers; it is null until assigned.
 */
using System.Reflection;

namespace AdReporting
{
  internal sealed class AssemblyHolder
  {
    internal static Assembly LoadedAssembly;

    internal AssemblyHolder(nuint dummy)
    {
    }
  }
}
