/*
 * Compares two strings passed as native UTF-16 pointers by value.
 */
using System.Runtime.InteropServices;
using WinRTBridge;

namespace AdReporting
{
  internal sealed class StringEqualityComparer
  {
    internal static bool StringsEqual(string first, string second)
    {
      return first == second;
    }

    internal StringEqualityComparer(nuint dummy)
    {
    }

    /// <summary>
    /// Both args slots are read as string pointers; == compares ordinally and case-sensitively, so
    /// "a" and "A" differ, while two zero pointers give two nulls, which compare equal.
    /// </summary>
    public static unsafe long InvokeStringsEqual(long instance, long* args)
    {
      return GCHandledObjects.ObjectToGCHandle(StringEqualityComparer.StringsEqual(Marshal.PtrToStringUni((System.IntPtr) (*args)), Marshal.PtrToStringUni(*(System.IntPtr*) (args + 1))));
    }
  }
}
