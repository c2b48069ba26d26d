// Stand-in for Unity's WinRT bridge (WinRTBridge.GCHandledObjects): the native player passes managed
// objects as GC handles in 64-bit slots. A handle is a real System.Runtime.InteropServices.GCHandle.
using System;
using System.Runtime.InteropServices;

namespace WinRTBridge
{
    public static class GCHandledObjects
    {
        /// <summary>Allocates a handle for the object and returns it as a long; a null object gives 0.</summary>
        public static long ObjectToGCHandle(object value)
        {
            if (value == null) return 0;
            return GCHandle.ToIntPtr(GCHandle.Alloc(value)).ToInt64();
        }

        /// <summary>Resolves a handle made by ObjectToGCHandle (or by the native side); 0 gives null.</summary>
        public static object GCHandleToObject(long handle)
        {
            if (handle == 0) return null;
            return GCHandle.FromIntPtr(new IntPtr(handle)).Target;
        }

        public static T GCHandleToObject<T>(long handle)
        {
            return (T)GCHandleToObject(handle);
        }

        /// <summary>
        /// Arrays come as pinned handles where their elements allow it; arrays of references cannot be
        /// pinned and come as plain handles. Either way the handle resolves to the array.
        /// </summary>
        public static object GCHandleToPinnedArrayObject(long handle)
        {
            return GCHandleToObject(handle);
        }
    }
}
