/*
 * Overwrites a TaskAwaiter<string> through its ref with the default value, which drops its
 * reference to the awaited task.
 */
using System.Runtime.CompilerServices;

namespace AdReporting
{
  internal sealed class StringAwaiterResetter
  {
    internal static void ResetStringAwaiter(ref TaskAwaiter<string> value)
    {
      value = default (TaskAwaiter<string>);
    }

    internal StringAwaiterResetter(nuint dummy)
    {
    }
  }
}
