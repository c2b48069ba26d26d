/*
 * Exposes an IWebView object and four AdReporting types to native callers through static entry
 * points that share one shape. Each entry point takes an Int64 GC handle naming the target object
 * and a pointer to an array of Int64 argument slots. Every call first resolves the instance handle
 * through GCHandledObjects.GCHandleToObject and casts it to IWebView, then reads its arguments
 * from the slots, either as further handles or as raw values. Methods with no result return -1L,
 * and those with a result hand it back as a new handle from ObjectToGCHandle.
 */
namespace UnityEngine.Internal.Types
{
/// <summary>
/// Holds the IWebView thunks for its events, methods and properties. Each Add or Remove thunk
/// resolves the delegate behind the handle in the first slot and casts it to the exact
/// EventHandler&lt;T&gt; type of that event, so a handle holding another delegate type throws
/// InvalidCastException before the event is touched.
/// </summary>
public sealed class UnityTypeHandle1232 : global::UnityEngine.Internal.InstanceFactoryBase
{public static unsafe global::System.Int64 AddLoadCompletedHandler(global::System.Int64 instance, global::System.Int64* args)
{((global::AdReporting.IWebView)global::WinRTBridge.GCHandledObjects.GCHandleToObject(instance)).@LoadCompleted += ((global::System.EventHandler<global::AdReporting.SourceUriEventArgs>)global::WinRTBridge.GCHandledObjects.GCHandleToObject(*args));
// -1L is the fixed result of every thunk that has nothing to return. AddNavigatedHandler reads its
// handler handle from *args, which is the same slot as args[0].
return -1L;}public static unsafe global::System.Int64 AddNavigatedHandler(global::System.Int64 instance, global::System.Int64* args)
{((global::AdReporting.IWebView)global::WinRTBridge.GCHandledObjects.GCHandleToObject(instance)).@Navigated += ((global::System.EventHandler<global::AdReporting.UriEventArgs>)global::WinRTBridge.GCHandledObjects.GCHandleToObject(*args));
// Navigating handlers are cast to EventHandler<CancellableUriEventArgs>, so the delegate passed in
// must have been created for exactly that argument type.
return -1L;}public static unsafe global::System.Int64 AddNavigatingHandler(global::System.Int64 instance, global::System.Int64* args)
{((global::AdReporting.IWebView)global::WinRTBridge.GCHandledObjects.GCHandleToObject(instance)).@Navigating += ((global::System.EventHandler<global::AdReporting.CancellableUriEventArgs>)global::WinRTBridge.GCHandledObjects.GCHandleToObject(*args));
return -1L;}public static unsafe global::System.Int64 AddNavigationFailedHandler(global::System.Int64 instance, global::System.Int64* args)
{((global::AdReporting.IWebView)global::WinRTBridge.GCHandledObjects.GCHandleToObject(instance)).@NavigationFailed += ((global::System.EventHandler<global::AdReporting.TargetUriEventArgs>)global::WinRTBridge.GCHandledObjects.GCHandleToObject(*args));
// ScriptNotify handlers take TextEventArgs.
return -1L;}public static unsafe global::System.Int64 AddScriptNotifyHandler(global::System.Int64 instance, global::System.Int64* args)
{((global::AdReporting.IWebView)global::WinRTBridge.GCHandledObjects.GCHandleToObject(instance)).@ScriptNotify += ((global::System.EventHandler<global::AdReporting.TextEventArgs>)global::WinRTBridge.GCHandledObjects.GCHandleToObject(*args));
// The first slot holds a raw pointer, not a GC handle. It is reinterpreted as IntPtr and read by
// Marshal.PtrToStringUni as a null-terminated UTF-16 string before being passed to LoadHtml, and a
// zero pointer yields a null string.
return -1L;}public static unsafe global::System.Int64 NavigateToString(global::System.Int64 instance, global::System.Int64* args)
{((global::AdReporting.IWebView)global::WinRTBridge.GCHandledObjects.GCHandleToObject(instance)).LoadHtml(global::System.Runtime.InteropServices.Marshal.PtrToStringUni(*(global::System.IntPtr*)args));
// Unlike NavigateToString, the target arrives as a handle in the first slot and is cast straight
// to Uri.
return -1L;}public static unsafe global::System.Int64 NavigateToUri(global::System.Int64 instance, global::System.Int64* args)
{((global::AdReporting.IWebView)global::WinRTBridge.GCHandledObjects.GCHandleToObject(instance)).Navigate((global::System.Uri)global::WinRTBridge.GCHandledObjects.GCHandleToObject(*args));
// InvokeScript uses two slots. Slot 0 is a UTF-16 string pointer read like the one in
// NavigateToString, and slot 1 is a handle resolved with GCHandleToPinnedArrayObject to the
// string[] of script arguments. The script's result is returned as a new handle, and the property
// getters after it do the same, so the bool IsScrollDisabled comes back boxed inside a handle.
return -1L;}public static unsafe global::System.Int64 InvokeScript(global::System.Int64 instance, global::System.Int64* args)
{return global::WinRTBridge.GCHandledObjects.ObjectToGCHandle(((global::AdReporting.IWebView)global::WinRTBridge.GCHandledObjects.GCHandleToObject(instance)).InvokeScript(global::System.Runtime.InteropServices.Marshal.PtrToStringUni(*(global::System.IntPtr*)args), (string[])global::WinRTBridge.GCHandledObjects.GCHandleToPinnedArrayObject(args[1])));}public static unsafe global::System.Int64 GetAllowedScriptNotifyUris(global::System.Int64 instance, global::System.Int64* args)
{return global::WinRTBridge.GCHandledObjects.ObjectToGCHandle(((global::AdReporting.IWebView)global::WinRTBridge.GCHandledObjects.GCHandleToObject(instance)).@AllowedScriptNotifyUris);}public static unsafe global::System.Int64 GetIsScrollDisabled(global::System.Int64 instance, global::System.Int64* args)
{return global::WinRTBridge.GCHandledObjects.ObjectToGCHandle(((global::AdReporting.IWebView)global::WinRTBridge.GCHandledObjects.GCHandleToObject(instance)).@IsScrollDisabled);}public static unsafe global::System.Int64 GetSourceCode(global::System.Int64 instance, global::System.Int64* args)
{return global::WinRTBridge.GCHandledObjects.ObjectToGCHandle(((global::AdReporting.IWebView)global::WinRTBridge.GCHandledObjects.GCHandleToObject(instance)).@SourceCode);}public static unsafe global::System.Int64 GetSourceUri(global::System.Int64 instance, global::System.Int64* args)
{return global::WinRTBridge.GCHandledObjects.ObjectToGCHandle(((global::AdReporting.IWebView)global::WinRTBridge.GCHandledObjects.GCHandleToObject(instance)).@SourceUri);}public static unsafe global::System.Int64 RemoveLoadCompletedHandler(global::System.Int64 instance, global::System.Int64* args)
{((global::AdReporting.IWebView)global::WinRTBridge.GCHandledObjects.GCHandleToObject(instance)).@LoadCompleted -= ((global::System.EventHandler<global::AdReporting.SourceUriEventArgs>)global::WinRTBridge.GCHandledObjects.GCHandleToObject(*args));
// The Remove thunks mirror the Add thunks slot for slot and use -= with the same delegate cast.
return -1L;}public static unsafe global::System.Int64 RemoveNavigatedHandler(global::System.Int64 instance, global::System.Int64* args)
{((global::AdReporting.IWebView)global::WinRTBridge.GCHandledObjects.GCHandleToObject(instance)).@Navigated -= ((global::System.EventHandler<global::AdReporting.UriEventArgs>)global::WinRTBridge.GCHandledObjects.GCHandleToObject(*args));
return -1L;}public static unsafe global::System.Int64 RemoveNavigatingHandler(global::System.Int64 instance, global::System.Int64* args)
{((global::AdReporting.IWebView)global::WinRTBridge.GCHandledObjects.GCHandleToObject(instance)).@Navigating -= ((global::System.EventHandler<global::AdReporting.CancellableUriEventArgs>)global::WinRTBridge.GCHandledObjects.GCHandleToObject(*args));
return -1L;}public static unsafe global::System.Int64 RemoveNavigationFailedHandler(global::System.Int64 instance, global::System.Int64* args)
{((global::AdReporting.IWebView)global::WinRTBridge.GCHandledObjects.GCHandleToObject(instance)).@NavigationFailed -= ((global::System.EventHandler<global::AdReporting.TargetUriEventArgs>)global::WinRTBridge.GCHandledObjects.GCHandleToObject(*args));
return -1L;}public static unsafe global::System.Int64 RemoveScriptNotifyHandler(global::System.Int64 instance, global::System.Int64* args)
{((global::AdReporting.IWebView)global::WinRTBridge.GCHandledObjects.GCHandleToObject(instance)).@ScriptNotify -= ((global::System.EventHandler<global::AdReporting.TextEventArgs>)global::WinRTBridge.GCHandledObjects.GCHandleToObject(*args));
// The URI list arrives as an IList<Uri> handle and replaces the property value as a whole.
return -1L;}public static unsafe global::System.Int64 SetAllowedScriptNotifyUris(global::System.Int64 instance, global::System.Int64* args)
{((global::AdReporting.IWebView)global::WinRTBridge.GCHandledObjects.GCHandleToObject(instance)).@AllowedScriptNotifyUris = ((global::System.Collections.Generic.IList<global::System.Uri>)global::WinRTBridge.GCHandledObjects.GCHandleToObject(*args));
// The flag is passed by value rather than by handle. Only the first byte at args is read as an
// SByte, and any nonzero value means true, so 1 and 0xFF (-1) both disable scrolling while 0
// enables it.
return -1L;}public static unsafe global::System.Int64 SetIsScrollDisabled(global::System.Int64 instance, global::System.Int64* args)
{((global::AdReporting.IWebView)global::WinRTBridge.GCHandledObjects.GCHandleToObject(instance)).@IsScrollDisabled = (*(global::System.SByte*)args)!=(global::System.SByte)0;
// SetSourceUri assigns the Uri behind the handle in slot 0.
return -1L;}public static unsafe global::System.Int64 SetSourceUri(global::System.Int64 instance, global::System.Int64* args)
{((global::AdReporting.IWebView)global::WinRTBridge.GCHandledObjects.GCHandleToObject(instance)).@SourceUri = ((global::System.Uri)global::WinRTBridge.GCHandledObjects.GCHandleToObject(*args));
return -1L;}}
/// <summary>
/// Its CreateInstance builds a new ReferencedTypeFourBridge from the uint value 0 on each call.
/// </summary>
public sealed class UnityTypeHandle1233 : global::UnityEngine.Internal.InstanceFactoryBase
{public override global::System.Object CreateInstance()
{return new global::AdReporting.ReferencedTypeFourBridge(0u);}}
/// <summary>
/// Its CreateInstance builds a new ResourceStrings from a zero UIntPtr.
/// </summary>
public sealed class UnityTypeHandle1234 : global::UnityEngine.Internal.InstanceFactoryBase
{public override global::System.Object CreateInstance()
{return new global::AdReporting.ResourceStrings((global::System.UIntPtr)(0u));}}
/// <summary>
/// Its CreateInstance builds a new AdRequestEnricher from a zero UIntPtr.
/// </summary>
public sealed class UnityTypeHandle1235 : global::UnityEngine.Internal.InstanceFactoryBase
{public override global::System.Object CreateInstance()
{return new global::AdReporting.AdRequestEnricher((global::System.UIntPtr)(0u));}}
/// <summary>
/// Its CreateInstance builds a new ProgressEventHandlerBridge from the uint value 0.
/// </summary>
public sealed class UnityTypeHandle1236 : global::UnityEngine.Internal.InstanceFactoryBase
{public override global::System.Object CreateInstance()
{return new global::AdReporting.ProgressEventHandlerBridge(0u);}}
}
