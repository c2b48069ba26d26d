/*
 * Joins two strings passed as native UTF-16 pointers.
 */
using System;
using System.Runtime.InteropServices;
using WinRTBridge;

namespace AdReporting
{
  internal sealed class StringConcatenator
  {
    internal static string ConcatStrings(string first, string second)
    {
      return first + second;
    }

    internal StringConcatenator(nuint dummy)
    {
    }

    /// <summary>
    /// args[0] and args[1] are read as pointers; PtrToStringUni turns a zero pointer into null, and
    /// concatenation treats null as empty, so "ab" and a zero pointer give "ab".
    /// </summary>
    public static unsafe long InvokeConcatStrings(long instance, long* args)
    {
      return GCHandledObjects.ObjectToGCHandle(StringConcatenator.ConcatStrings(Marshal.PtrToStringUni((IntPtr) (*args)), Marshal.PtrToStringUni(*(IntPtr*) (args + 1))));
    }
  }
}
