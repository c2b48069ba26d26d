/*
 * Runs delegates on the UI thread through a SynchronizationContext that is either supplied or
 * created on first use from the deployment's dispatcher. Post queues work without waiting, and
 * SendFunc blocks until a result comes back. Send reuses SendFunc by wrapping its Action in a
 * function that returns null. Around this sit many small bridge types whose static entry points
 * take an instance value and a pointer to 64-bit argument slots. Each slot is turned into an
 * object through GCHandledObjects.GCHandleToObject, and any result is handed back through
 * GCHandledObjects.ObjectToGCHandle. Other members are static holder fields, array-length helpers
 * and awaiter resets.
 */
using GoogleAds;
using GoogleAds.Logging;
using Microsoft.Phone.Controls;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.WindowsRuntime;
using System.Text;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Navigation;
using System.Windows.Threading;
namespace AdReporting
{
    using WinRTBridge;
    
    
    /// <summary>
    /// Utilities for running code on the UI thread.
    /// </summary>
    internal static class UISyncContext
    {
        
        /// <summary>
        /// The logger's category type is looked up from the runtime type handle returned by
        /// ReferencedTypeNineHandle, not written as a typeof expression.
        /// </summary>
        private static ILogger log = LogManager.GetLogger(Type.GetTypeFromHandle(ReferencedTypeNineHandle.GetTypeHandle()));
        
        /// <summary>
        /// The UI thread SynchronizationContext.
        /// </summary>
        private static SynchronizationContext SynchronizationContext;
        
        /// <summary>
        /// Sets the UI thread SynchronizationContext. Must be called on the UI thread.
        /// </summary>
        /// <param name="context">The SynchronizationContext to use.</param>
        internal static void SetContext(SynchronizationContext context)
        {
            // Overwrites any context already stored, with no null check. Passing null makes the
            // next EnsureContext build a fresh dispatcher context.
            SynchronizationContext = context;
        }
        
        /// <summary>
        /// Sets the UI thread SynchronizationContext. Must be called on the UI thread.
        /// </summary>
        internal static void EnsureContext()
        {
            // Once a context is stored, later calls return here, so the dispatcher is only
            // consulted while the field is null.
            if ((SynchronizationContext != null))
            {
                return;
            }
            try
            {
                // Deployment.Current.Dispatcher is the dispatcher of the application's UI thread,
                // so work posted through this context runs there.
                SynchronizationContext = new DispatcherSynchronizationContext(Deployment.Current.Dispatcher);
            }
            catch (Exception)
            {
                // Any failure while building the context is replaced by an
                // InvalidOperationException carrying a resource message, and the original
                // exception is dropped. The field stays null, so a later call tries again.
                throw new InvalidOperationException(ResourceStrings.ReadString(5245));
            }
        }
        
        /// <summary>
        /// Runs the provided action on the UI thread. Post does not wait for the action to finish.
        /// </summary>
        /// <param name="uiCode">The code to be ran on the UI thread.</param>
        internal static void Post(Action uiCode)
        {
            // The closure holds the delegate so it can be passed as the SendOrPostCallback that
            // Post expects, which takes one object argument.
            PostClosure closure = new PostClosure();
            closure.callback = uiCode;
            // Must run before the field is read below, because the context may not exist yet on
            // the first call.
            EnsureContext();
            // Post returns without waiting. An exception thrown by uiCode is raised on the UI
            // thread, not here, and the state argument is ignored by InvokeCallback.
            SynchronizationContext.Post(closure.InvokeCallback, UIContextHolder.cachedValue);
        }
        
        /// <summary>
        /// Runs the provided method on the UI thread. Send waits for the method to finish.
        /// </summary>
        /// <param name="uiCode">The code to be ran on the UI thread.</param>
        internal static T SendFunc<T>(Func<T> uiCode)
        {
            // The closure carries both the function and the slot its result is written into,
            // because SendOrPostCallback cannot return a value.
            SendFuncClosure<T> closure = new SendFuncClosure<T>();
            closure.func = uiCode;
            EnsureContext();
            // Sets the slot to default before the call. If the callback never writes it, the
            // caller gets default(T), for example 0 for int or null for a reference type.
            closure.result = default(T);
            // Send returns only after InvokeCallback has run, so the result slot is filled before
            // the next line reads it.
            SynchronizationContext.Send(closure.InvokeCallback, UIContextHolder.cachedValue);
            // For example, SendFunc(() => 42) runs the lambda on the UI thread, stores 42 in
            // closure.result and returns 42 here.
            return closure.result;
        }
        
        /// <summary>
        /// Runs the provided action on the UI thread. Send waits for the action to finish.
        /// </summary>
        /// <param name="uiCode">Code to be ran on the UI thread.</param>
        internal static void Send(Action uiCode)
        {
            // The Action is wrapped so the single blocking path in SendFunc also serves calls that
            // have no return value.
            SendClosure closure = new SendClosure();
            closure.action = uiCode;
            // The null that InvokeAsObject returns is thrown away; only the wait for completion
            // matters here.
            SendFunc<object>(closure.InvokeAsObject);
        }
        
        /// <summary>
        /// Bridge entry point with no arguments: it ignores instance and args and reports -1 once
        /// EnsureContext has returned.
        /// </summary>
        public static unsafe long EnsureContextBridge(long instance, long* args)
        {
            EnsureContext();
            // -1 is returned whether or not the context already existed. A failure surfaces as the
            // exception from EnsureContext, not as a return value.
            return -1;
        }
        
        public static unsafe long SetContextBridge(long instance, long* args)
        {
            // Converts the first argument slot back to an object and casts it to
            // SynchronizationContext. A value of another type throws InvalidCastException before
            // SetContext runs.
            SetContext(((SynchronizationContext)(GCHandledObjects.GCHandleToObject(*args))));
            return -1;
        }
        
        /// <summary>
        /// Blocks the caller until the Action, taken from the first argument slot, has run on the
        /// UI thread, then returns -1.
        /// </summary>
        public static unsafe long SendBridge(long instance, long* args)
        {
            Send(((Action)(GCHandledObjects.GCHandleToObject(*args))));
            return -1;
        }

        /// <summary>
        /// Queues the Action from the first argument slot and returns -1 at once, before that
        /// Action runs.
        /// </summary>
        public static unsafe long PostBridge(long instance, long* args)
        {
            Post(((Action)(GCHandledObjects.GCHandleToObject(*args))));
            return -1;
        }
        
        /// <summary>
        /// Adapts an Action to the one-argument SendOrPostCallback shape that
        /// SynchronizationContext.Post requires.
        /// </summary>
        private sealed class PostClosure
        {
            
            public Action callback;
            
            public PostClosure()
            {
            }
            
            /// <summary>
            /// The state parameter is ignored, so the value passed as state in Post has no effect
            /// on the call.
            /// </summary>
            public void InvokeCallback(object _)
            {
                this.callback();
            }
        }
        
        /// <summary>
        /// It returns whatever is returned by the delegate.
        /// </summary>
        /// <typeparam name="T">It defines value which is reutrned from the delegate.</typeparam>
        private sealed class SendFuncClosure<T>
        {
            
            /// <summary>
            /// Written on the UI thread by InvokeCallback and read by SendFunc after Send returns.
            /// </summary>
            public T result;
            
            public Func<T> func;
            
            public SendFuncClosure()
            {
            }
            
            /// <summary>
            /// Runs on the UI thread through SynchronizationContext.Send and stores the function's
            /// return value for the waiting caller.
            /// </summary>
            public void InvokeCallback(object _)
            {
                this.result = this.func();
            }
        }
        
        /// <summary>
        /// Lets a plain Action travel through SendFunc&lt;object&gt;, which needs a function with a
        /// return value.
        /// </summary>
        private sealed class SendClosure
        {
            
            public Action action;
            
            public SendClosure()
            {
            }
            
            /// <summary>
            /// Runs the action and returns null, because SendFunc&lt;object&gt; needs a return
            /// value and the result is never used.
            /// </summary>
            public object InvokeAsObject()
            {
                this.action();
                return null;
            }
        }
    }
    
    /// <summary>
    /// Wraps one header value and gives the wrapper text, equality and hashing based only on that
    /// header.
    /// </summary>
    internal sealed class DebugHolder<THeader>
    {
        
        /// <summary>
        /// Hides the raw field from debugger variable windows, so the header is seen only through
        /// the debugHeader property.
        /// </summary>
        [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
        private readonly THeader header;
        
        /// <summary>
        /// DebuggerHidden keeps the debugger from stepping into this constructor and the other
        /// marked members.
        /// </summary>
        [System.Diagnostics.DebuggerHiddenAttribute()]
        public DebugHolder(THeader debugHeader)
        {
            this.header = debugHeader;
        }
        
        public THeader debugHeader
        {
            get
            {
                return this.header;
            }
        }
        
        [System.Diagnostics.DebuggerHiddenAttribute()]
        public override string ToString()
        {
            StringBuilder builder = new StringBuilder();
            builder.Append(ResourceStrings.ReadString(5913));
            // StringBuilder.Append(object) writes the header's ToString between two resource
            // strings. A null header adds nothing, leaving only the two resource strings.
            builder.Append(header);
            builder.Append(ResourceStrings.ReadString(5946));
            return builder.ToString();
        }
        
        [System.Diagnostics.DebuggerHiddenAttribute()]
        public override bool Equals(object value)
        {
            // Using 'as' gives null for a null argument and for any other type, including a
            // DebugHolder with a different THeader, and all of these take the fallback return
            // below.
            DebugHolder<THeader> other = (value as DebugHolder<THeader>);
            if ((other != null))
            {
                // Holders of the same type are equal exactly when their headers are equal under
                // the default comparer for THeader, which treats two null headers as equal.
                return EqualityComparer<THeader>.Default.Equals(header, other.header);
            }
            // For anything that is not a holder of the same type, the answer comes from a resource
            // integer being non-zero, not from a fixed false.
            return ResourceData.ReadInt32(1893) != 0;
        }
        
        [System.Diagnostics.DebuggerHiddenAttribute()]
        public override int GetHashCode()
        {
            // The hash combines a resource seed and a resource multiplier with the header's hash
            // as multiplier * seed + headerHash. The default comparer gives 0 for a null reference
            // header, so such holders all share one hash.
            int hash = ResourceData.ReadInt32(1897);
            hash = ((ResourceData.ReadInt32(1901) * hash) 
                        + EqualityComparer<THeader>.Default.GetHashCode(header));
            return hash;
        }
    }
    
    /// <summary>
    /// Has only a protected internal constructor that ignores its argument, so it can be created
    /// only from this assembly or from a derived class.
    /// </summary>
    internal class ReservedInterop
    {
        
        protected internal ReservedInterop(System.UIntPtr dummy)
        {
        }
    }
    
    internal sealed class BorderBridge
    {
        
        internal static Border AsBorder(object value)
        {
            return ((Border)(value));
        }

        internal BorderBridge(System.UIntPtr dummy)
        {
        }
        
        /// <summary>
        /// Converts the first argument slot to an object, casts it to Border and hands it back as a
        /// handle. A non-Border value throws InvalidCastException.
        /// </summary>
        public static unsafe long BorderToHandle(long instance, long* args)
        {
            return GCHandledObjects.ObjectToGCHandle(AsBorder(GCHandledObjects.GCHandleToObject(*args)));
        }
    }
    
    internal sealed class TaskAwaiterReset
    {

        /// <summary>
        /// Assigning default clears the awaiter the caller holds by reference, so it no longer
        /// refers to the task it was awaiting. The three other reset helpers below do the same for
        /// their awaiter types.
        /// </summary>
        internal static void ResetAwaiter(ref System.Runtime.CompilerServices.TaskAwaiter awaiter)
        {
            awaiter = default(System.Runtime.CompilerServices.TaskAwaiter);
        }

        internal TaskAwaiterReset(System.UIntPtr dummy)
        {
        }
    }
    
    internal sealed class StreamAwaiterReset
    {

        internal static void ResetAwaiter(ref System.Runtime.CompilerServices.TaskAwaiter<System.IO.Stream> awaiter)
        {
            awaiter = default(System.Runtime.CompilerServices.TaskAwaiter<System.IO.Stream>);
        }

        internal StreamAwaiterReset(System.UIntPtr dummy)
        {
        }
    }
    
    /// <summary>
    /// Joins four strings that arrive as native pointers and returns the joined string as a handle.
    /// </summary>
    internal sealed class StringConcat4Bridge
    {
        
        internal static string ConcatStrings(string first, string second, string third, string fourth)
        {
            return ((((first + second) 
                        + third) + fourth));
        }

        internal StringConcat4Bridge(System.UIntPtr dummy)
        {
        }

        public static unsafe long ConcatUnicodeToHandle(long instance, long* args)
        {
            // The four pointers are read from consecutive 8-byte slots at byte offsets 0, 8, 16
            // and 24, and each is read as a null-terminated UTF-16 string. A zero pointer yields
            // null, which joins as empty text, so "a", "b", null and "c" give "abc".
            return GCHandledObjects.ObjectToGCHandle(ConcatStrings(Marshal.PtrToStringUni(*((IntPtr*)(args))), Marshal.PtrToStringUni(*((IntPtr*)((byte*)(args) + 8))), Marshal.PtrToStringUni(*((IntPtr*)((byte*)(args) + 16))), Marshal.PtrToStringUni(*((IntPtr*)((byte*)(args) + 24)))));
        }
    }
    
    internal sealed class PropertyArrayLength
    {
        
        /// <summary>
        /// Converts the int length to nuint. A null array throws NullReferenceException, and an
        /// empty array gives 0. The other length helpers below follow the same pattern.
        /// </summary>
        internal static nuint GetLength(System.Reflection.PropertyInfo[] value)
        {
            return ((nuint)(value.Length));
        }

        internal PropertyArrayLength(System.UIntPtr dummy)
        {
        }
    }
    
    internal sealed class AdErrorHandlerBridge
    {
        
        internal static EventHandler<AdErrorEventArgs> AsAdErrorHandler(object value)
        {
            return ((EventHandler<AdErrorEventArgs>)(value));
        }

        internal AdErrorHandlerBridge(System.UIntPtr dummy)
        {
        }
        
        public static unsafe long AdErrorHandlerToHandle(long instance, long* args)
        {
            return GCHandledObjects.ObjectToGCHandle(AsAdErrorHandler(GCHandledObjects.GCHandleToObject(*args)));
        }
    }
    
    internal sealed class SubjectTypeHandleBridge
    {
        
        /// <summary>
        /// Returns the handle of AdOverlayView. The other TypeHandle bridges differ only in which
        /// type they name.
        /// </summary>
        internal static RuntimeTypeHandle GetTypeHandle()
        {
            return typeof(AdOverlayView).TypeHandle;
        }

        internal SubjectTypeHandleBridge(System.UIntPtr dummy)
        {
        }
        
        public static unsafe long TypeHandleToHandle(long instance, long* args)
        {
            return GCHandledObjects.ObjectToGCHandle(GetTypeHandle());
        }
    }
    
    internal sealed class NavigatedHandlerHolder
    {
        
        /// <summary>
        /// Static field shared by every caller in the process. Nothing in the code shown here
        /// assigns it.
        /// </summary>
        internal static EventHandler<NavigationEventArgs> handler;
        
        internal NavigatedHandlerHolder(System.UIntPtr dummy)
        {
        }
    }
    
    internal sealed class CustomEventHandlerHolder
    {
        
        internal static EventHandler<TextEventArgs> handler;

        internal CustomEventHandlerHolder(System.UIntPtr dummy)
        {
        }
    }
    
    internal sealed class ResultAwaiterReset
    {

        internal static void ResetAwaiter(ref System.Runtime.CompilerServices.TaskAwaiter<LoaderState> awaiter)
        {
            awaiter = default(System.Runtime.CompilerServices.TaskAwaiter<LoaderState>);
        }

        internal ResultAwaiterReset(System.UIntPtr dummy)
        {
        }
    }
    
    internal sealed class ObjectConcatBridge
    {
        
        internal static string ConcatObjects(object first, object second)
        {
            // string.Concat(object, object) calls ToString on each value and treats null as empty,
            // so passing 5 and null gives "5".
            return string.Concat(first, second);
        }

        internal ObjectConcatBridge(System.UIntPtr dummy)
        {
        }
        
        public static unsafe long ConcatObjectsToHandle(long instance, long* args)
        {
            // Reads argument slots 0 and 1 as objects, with no cast, so values of any type can be
            // joined.
            return GCHandledObjects.ObjectToGCHandle(ConcatObjects(GCHandledObjects.GCHandleToObject(*args), GCHandledObjects.GCHandleToObject(args[1])));
        }
    }
    
    internal sealed class TaskResultAwaiterReset
    {

        internal static void ResetAwaiter(ref System.Runtime.CompilerServices.TaskAwaiter<HttpResponse> awaiter)
        {
            awaiter = default(System.Runtime.CompilerServices.TaskAwaiter<HttpResponse>);
        }

        internal TaskResultAwaiterReset(System.UIntPtr dummy)
        {
        }
    }
    
    internal sealed class CharArrayFactory
    {
        
        internal static char[] CreateCharArray(int length)
        {
            // Zero gives an empty array; a negative length throws OverflowException instead of
            // returning an array.
            return new char[length];
        }

        internal CharArrayFactory(System.UIntPtr dummy)
        {
        }
    }
    
    internal sealed class HttpWebResponseBridge
    {
        
        internal static HttpWebResponse AsHttpWebResponse(object value)
        {
            return ((HttpWebResponse)(value));
        }

        internal HttpWebResponseBridge(System.UIntPtr dummy)
        {
        }
        
        public static unsafe long HttpWebResponseToHandle(long instance, long* args)
        {
            return GCHandledObjects.ObjectToGCHandle(AsHttpWebResponse(GCHandledObjects.GCHandleToObject(*args)));
        }
    }
    
    internal sealed class ServiceTypeHandleBridge
    {
        
        internal static RuntimeTypeHandle GetTypeHandle()
        {
            return typeof(CacheBypassHandler).TypeHandle;
        }

        internal ServiceTypeHandleBridge(System.UIntPtr dummy)
        {
        }
        
        public static unsafe long TypeHandleToHandle(long instance, long* args)
        {
            return GCHandledObjects.ObjectToGCHandle(GetTypeHandle());
        }
    }
    
    internal sealed class MemberExpressionBridge
    {
        
        internal static System.Linq.Expressions.MemberExpression AsMemberExpression(object value)
        {
            return ((System.Linq.Expressions.MemberExpression)(value));
        }

        internal MemberExpressionBridge(System.UIntPtr dummy)
        {
        }
        
        public static unsafe long MemberExpressionToHandle(long instance, long* args)
        {
            return GCHandledObjects.ObjectToGCHandle(AsMemberExpression(GCHandledObjects.GCHandleToObject(*args)));
        }
    }
    
    internal sealed class AdTypeBridge
    {
        
        internal static AdResponse AsAdType(object value)
        {
            return ((AdResponse)(value));
        }

        internal AdTypeBridge(System.UIntPtr dummy)
        {
        }
        
        public static unsafe long AdTypeToHandle(long instance, long* args)
        {
            return GCHandledObjects.ObjectToGCHandle(AsAdType(GCHandledObjects.GCHandleToObject(*args)));
        }
    }
    
    internal sealed class ListenerTypeHandleBridge
    {
        
        internal static RuntimeTypeHandle GetTypeHandle()
        {
            return typeof(AdvertisingIdentityProvider).TypeHandle;
        }

        internal ListenerTypeHandleBridge(System.UIntPtr dummy)
        {
        }
        
        public static unsafe long TypeHandleToHandle(long instance, long* args)
        {
            return GCHandledObjects.ObjectToGCHandle(GetTypeHandle());
        }
    }
    
    internal sealed class UIContextHolder
    {
        
        /// <summary>
        /// Passed as the state argument to both Post and Send in UISyncContext, but the closure
        /// callbacks ignore it.
        /// </summary>
        internal static object cachedValue;

        internal UIContextHolder(System.UIntPtr dummy)
        {
        }
    }
    
    internal sealed class ObjectArrayBridge
    {
        
        internal static object[] AsObjectArray(object value)
        {
            return ((object[])(value));
        }

        internal ObjectArrayBridge(System.UIntPtr dummy)
        {
        }
        
        public static unsafe long ObjectArrayToHandle(long instance, long* args)
        {
            return GCHandledObjects.ObjectToGCHandle(AsObjectArray(GCHandledObjects.GCHandleToObject(*args)));
        }
    }
    
    internal sealed class AdRequestBridge
    {
        
        internal static AdRequest AsAdRequest(object value)
        {
            return ((AdRequest)(value));
        }

        internal AdRequestBridge(System.UIntPtr dummy)
        {
        }
        
        public static unsafe long AdRequestToHandle(long instance, long* args)
        {
            return GCHandledObjects.ObjectToGCHandle(AsAdRequest(GCHandledObjects.GCHandleToObject(*args)));
        }
    }
    
    internal sealed class WebBrowserBridge
    {
        
        internal static Microsoft.Phone.Controls.WebBrowser AsWebBrowser(object value)
        {
            return ((Microsoft.Phone.Controls.WebBrowser)(value));
        }

        internal WebBrowserBridge(System.UIntPtr dummy)
        {
        }
        
        public static unsafe long WebBrowserToHandle(long instance, long* args)
        {
            return GCHandledObjects.ObjectToGCHandle(AsWebBrowser(GCHandledObjects.GCHandleToObject(*args)));
        }
    }
    
    internal sealed class ActionHolder
    {
        
        /// <summary>
        /// Shared static slot typed as ScriptBrowser. Any code in the assembly may read or replace
        /// it.
        /// </summary>
        internal static ScriptBrowser handler;

        internal ActionHolder(System.UIntPtr dummy)
        {
        }
    }
    
    internal sealed class ObjectTypeHandleBridge
    {
        
        internal static RuntimeTypeHandle GetTypeHandle()
        {
            return typeof(object).TypeHandle;
        }

        internal ObjectTypeHandleBridge(System.UIntPtr dummy)
        {
        }
        
        public static unsafe long TypeHandleToHandle(long instance, long* args)
        {
            return GCHandledObjects.ObjectToGCHandle(GetTypeHandle());
        }
    }
    
    internal sealed class TypeArrayLength
    {
        
        internal static nuint GetLength(Type[] value)
        {
            return ((nuint)(value.Length));
        }

        internal TypeArrayLength(System.UIntPtr dummy)
        {
        }
    }
    
    internal sealed class ButtonBridge
    {
        
        internal static Button AsButton(object value)
        {
            return ((Button)(value));
        }

        internal ButtonBridge(System.UIntPtr dummy)
        {
        }
        
        public static unsafe long ButtonToHandle(long instance, long* args)
        {
            return GCHandledObjects.ObjectToGCHandle(AsButton(GCHandledObjects.GCHandleToObject(*args)));
        }
    }
    
    internal sealed class PhoneFrameHandleBridge
    {

        internal PhoneFrameHandleBridge(System.UIntPtr dummy)
        {
        }
        
        public static unsafe long FrameToHandle(long instance, long* args)
        {
            // The cast is PhoneApplicationFrameBridge's.
            return GCHandledObjects.ObjectToGCHandle(PhoneApplicationFrameBridge.AsPhoneFrame(GCHandledObjects.GCHandleToObject(*args)));
        }
    }
    
    internal sealed class ObjectModelBridge
    {
        
        internal static SizedAdFormat AsObjectModel(object value)
        {
            return ((SizedAdFormat)(value));
        }

        internal ObjectModelBridge(System.UIntPtr dummy)
        {
        }
        
        public static unsafe long ObjectModelToHandle(long instance, long* args)
        {
            return GCHandledObjects.ObjectToGCHandle(AsObjectModel(GCHandledObjects.GCHandleToObject(*args)));
        }
    }
    
    internal sealed class ProviderTypeHandleBridge
    {
        
        internal static RuntimeTypeHandle GetTypeHandle()
        {
            return typeof(WebFetcher).TypeHandle;
        }

        internal ProviderTypeHandleBridge(System.UIntPtr dummy)
        {
        }
        
        public static unsafe long TypeHandleToHandle(long instance, long* args)
        {
            return GCHandledObjects.ObjectToGCHandle(GetTypeHandle());
        }
    }
    
    internal sealed class PhoneFrameHandleRelay
    {

        internal PhoneFrameHandleRelay(System.UIntPtr dummy)
        {
        }
        
        public static unsafe long FrameToHandleRelay(long instance, long* args)
        {
            // Same conversion as PhoneFrameHandleBridge.FrameToHandle: a value that is not a
            // PhoneApplicationFrame becomes null instead of throwing.
            return GCHandledObjects.ObjectToGCHandle(PhoneApplicationFrameBridge.AsPhoneFrame(GCHandledObjects.GCHandleToObject(*args)));
        }
    }
    
    /// <summary>
    /// Unlike the other bridges, which cast directly and throw on a wrong type, this one converts
    /// with 'as'.
    /// </summary>
    internal sealed class PhoneApplicationFrameBridge
    {
        
        internal static PhoneApplicationFrame AsPhoneFrame(object value)
        {
            // A wrong type or a null value yields null, which is then passed on to
            // ObjectToGCHandle by the handle methods.
            return value as PhoneApplicationFrame;
        }

        internal PhoneApplicationFrameBridge(System.UIntPtr dummy)
        {
        }
        
        public static unsafe long PhoneFrameToHandle(long instance, long* args)
        {
            return GCHandledObjects.ObjectToGCHandle(AsPhoneFrame(GCHandledObjects.GCHandleToObject(*args)));
        }
    }
    
    internal sealed class UriEqualityBridge
    {
        
        internal static bool UriEquals(Uri left, Uri right)
        {
            // The Uri equality operator compares by value, not by reference. Two nulls give true,
            // and one null against a Uri gives false.
            return ((left == right));
        }

        internal UriEqualityBridge(System.UIntPtr dummy)
        {
        }
        
        public static unsafe long UriEqualsToHandle(long instance, long* args)
        {
            // Reads two argument slots as Uri values. The bool result is passed to
            // ObjectToGCHandle, not returned as a raw number.
            return GCHandledObjects.ObjectToGCHandle(UriEquals(((Uri)(GCHandledObjects.GCHandleToObject(*args))), ((Uri)(GCHandledObjects.GCHandleToObject(*(args + 1))))));
        }
    }
    
    internal sealed class PropertyChangedHolder
    {
        
        /// <summary>
        /// Static callback slot shared process-wide. It is never set in the code shown here.
        /// </summary>
        internal static PropertyChangedCallback changedCallback;

        internal PropertyChangedHolder(System.UIntPtr dummy)
        {
        }
    }
    
    internal sealed class NestedArrayLength
    {
        
        internal static nuint GetLength(AdvertisingIdentityProvider.ListenerItem[] value)
        {
            return ((nuint)(value.Length));
        }

        internal NestedArrayLength(System.UIntPtr dummy)
        {
        }
    }
    
    internal sealed class NullableAdFormatsBridge
    {
        
        internal static Nullable<AdFormats> AsNullableAdFormats(object value)
        {
            // Unboxing handles three cases. A null object gives an empty Nullable, a boxed
            // AdFormats gives its value, and any other boxed type throws InvalidCastException.
            return ((Nullable<AdFormats>)(value));
        }

        internal NullableAdFormatsBridge(System.UIntPtr dummy)
        {
        }
    }
    
    internal sealed class AdFormatBridge
    {
        
        internal static IAdFormat AsAdFormat(object value)
        {
            return ((IAdFormat)(value));
        }

        internal AdFormatBridge(System.UIntPtr dummy)
        {
        }
        
        /// <summary>
        /// The cast to the IAdFormat interface succeeds for any object that implements it, whatever
        /// its concrete class.
        /// </summary>
        public static unsafe long AdFormatToHandle(long instance, long* args)
        {
            return GCHandledObjects.ObjectToGCHandle(AsAdFormat(GCHandledObjects.GCHandleToObject(*args)));
        }
    }
}
