/*
 * An ad format that builds its Format text from a computed request size. Format passes the stored
 * DisplaySize through RequestSizeFunc, truncates width and height to ints, and formats them with
 * Postfix using a resource format string. Creators such as AdFormatRegistry must set
 * RequestSizeFunc before Format is read. The Native methods get and set each member through GC
 * handles and raw argument slots, and the setters return -1.
 */
namespace AdReporting
{
    using System;
    
    
    internal class SizedAdFormat : GoogleAds.IAdFormat
    {
        private string postfix;
        
        private System.Func<System.Windows.Size, System.Windows.Size> requestSizeFunc;
        
        private System.Func<System.Windows.Size, System.Windows.Size> displaySizeFunc;
        
        private System.Windows.Size displaySize;
        
        /// <summary>
        /// The default postfix is the same resource string that AdFormatRegistry assigns, so a
        /// format built here already carries it.
        /// </summary>
        public SizedAdFormat()
        {
            this.postfix = ResourceStrings.ReadString(1);
        }
        
        public string Postfix
        {
            get
            {
                return this.postfix;
            }
            set
            {
                this.postfix = value;
            }
        }
        
        public System.Func<System.Windows.Size, System.Windows.Size> RequestSizeFunc
        {
            get
            {
                return this.requestSizeFunc;
            }
            set
            {
                this.requestSizeFunc = value;
            }
        }
        
        public System.Func<System.Windows.Size, System.Windows.Size> DisplaySizeFunc
        {
            get
            {
                return this.displaySizeFunc;
            }
            set
            {
                this.displaySizeFunc = value;
            }
        }
        
        public System.Windows.Size DisplaySize
        {
            get
            {
                return this.displaySize;
            }
            set
            {
                this.displaySize = value;
            }
        }
        
        public string Format
        {
            get
            {
                // Only DisplaySize and RequestSizeFunc shape the text. A null RequestSizeFunc
                // throws NullReferenceException here.
                System.Windows.Size requestSize = this.RequestSizeFunc.Invoke(this.DisplaySize);
                string formatText = ResourceStrings.ReadString(6);
                // The array length and all three slot indexes are stored values, so which
                // placeholder each value fills depends on them and on the format string.
                object[] formatArgs = ObjectArrayBridge2.CreateObjectArray(ResourceData.ReadInt32(144));
                // The int cast truncates toward zero, so a width of 213.9 becomes 213.
                formatArgs[ResourceData.ReadInt32(148)] = ((int)(requestSize.Width));
                formatArgs[ResourceData.ReadInt32(152)] = ((int)(requestSize.Height));
                formatArgs[ResourceData.ReadInt32(156)] = this.Postfix;
                return StringExtensions.FormatWith(formatText, formatArgs);
            }
        }
        
        /// <summary>
        /// Leaves every field at its default, so Postfix and both functions stay null until
        /// something sets them.
        /// </summary>
        protected internal SizedAdFormat(System.UIntPtr dummy)
        {
        }
        
        /// <summary>
        /// Each getter recovers the SizedAdFormat from the instance handle and returns the member
        /// wrapped in a new GC handle; a handle to another type throws InvalidCastException.
        /// </summary>
        public static unsafe long GetDisplaySizeNative(long instance, long* args)
        {
            return WinRTBridge.GCHandledObjects.ObjectToGCHandle(((SizedAdFormat)(WinRTBridge.GCHandledObjects.GCHandleToObject(instance))).DisplaySize);
        }
        
        public static unsafe long GetDisplaySizeFuncNative(long instance, long* args)
        {
            return WinRTBridge.GCHandledObjects.ObjectToGCHandle(((SizedAdFormat)(WinRTBridge.GCHandledObjects.GCHandleToObject(instance))).DisplaySizeFunc);
        }
        
        public static unsafe long GetFormatTextNative(long instance, long* args)
        {
            return WinRTBridge.GCHandledObjects.ObjectToGCHandle(((SizedAdFormat)(WinRTBridge.GCHandledObjects.GCHandleToObject(instance))).Format);
        }
        
        public static unsafe long GetPostfixNative(long instance, long* args)
        {
            return WinRTBridge.GCHandledObjects.ObjectToGCHandle(((SizedAdFormat)(WinRTBridge.GCHandledObjects.GCHandleToObject(instance))).Postfix);
        }
        
        public static unsafe long GetRequestSizeFuncNative(long instance, long* args)
        {
            return WinRTBridge.GCHandledObjects.ObjectToGCHandle(((SizedAdFormat)(WinRTBridge.GCHandledObjects.GCHandleToObject(instance))).RequestSizeFunc);
        }
        
        /// <summary>
        /// Dereferences the first slot as a pointer to a Size and stores a copy of that struct.
        /// </summary>
        public static unsafe long SetDisplaySizeNative(long instance, long* args)
        {
            ((SizedAdFormat)(WinRTBridge.GCHandledObjects.GCHandleToObject(instance))).DisplaySize = (*((System.Windows.Size*)(*((nint*)args))));
            return -1;
        }
        
        public static unsafe long SetDisplaySizeFuncNative(long instance, long* args)
        {
            ((SizedAdFormat)(WinRTBridge.GCHandledObjects.GCHandleToObject(instance))).DisplaySizeFunc = ((System.Func<System.Windows.Size, System.Windows.Size>)(WinRTBridge.GCHandledObjects.GCHandleToObject(*args)));
            return -1;
        }
        
        /// <summary>
        /// The first slot holds a pointer to a UTF-16 string, which is copied into a managed
        /// string; a zero pointer gives null.
        /// </summary>
        public static unsafe long SetPostfixNative(long instance, long* args)
        {
            ((SizedAdFormat)(WinRTBridge.GCHandledObjects.GCHandleToObject(instance))).Postfix = System.Runtime.InteropServices.Marshal.PtrToStringUni(*((nint*)args));
            return -1;
        }
        
        /// <summary>
        /// The slot holds a GC handle to a delegate; an object of any other type throws
        /// InvalidCastException at the cast.
        /// </summary>
        public static unsafe long SetRequestSizeFuncNative(long instance, long* args)
        {
            ((SizedAdFormat)(WinRTBridge.GCHandledObjects.GCHandleToObject(instance))).RequestSizeFunc = ((System.Func<System.Windows.Size, System.Windows.Size>)(WinRTBridge.GCHandledObjects.GCHandleToObject(*args)));
            return -1;
        }
    }
}
