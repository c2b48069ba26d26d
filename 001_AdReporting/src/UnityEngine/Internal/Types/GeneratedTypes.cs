/*
 * Supplies the per-type glue that lets the engine's interop layer create and call into
 * ad-reporting and GoogleAds objects. Factory classes override CreateInstance to build one
 * concrete type by passing zero to its constructor, while the Empty factories only declare a
 * constructor. Proxy classes expose interface members as static functions of one fixed shape: a
 * long handle for the target, a pointer to packed arguments, and a long result. Handles become
 * objects through GCHandleToObject and results become handles through ObjectToGCHandle, so both
 * sides rely on that shared handle table. Warning 108, a member hiding an inherited one, is
 * silenced for the file and restored at its end.
 */
#pragma warning disable 108
namespace UnityEngine {
    namespace Internal.Types
    {
        /// <summary>
        /// A factory of this shape returns a new object on every call and caches nothing, so two
        /// calls give two distinct objects.
        /// </summary>
        public sealed class OpaqueHandleFactory : UnityEngine.Internal.InstanceFactoryBase
        {
            public override object CreateInstance()
            {
                // The zero is cast to System.UIntPtr, which selects the constructor taking a
                // pointer-sized value.
                return new AdReporting.CacheBypassHandler((System.UIntPtr)0);
            }
        }
        public sealed class ReadOnlyHandleFactory : UnityEngine.Internal.InstanceFactoryBase
        {
            public override object CreateInstance()
            {
                // Here the zero is a plain int literal, so a constructor accepting an int is the
                // one called, unlike the UIntPtr factories.
                return new AdReporting.ProgressEventHandlerBridge2(0);
            }
        }
        public sealed class CounterHandleFactory : UnityEngine.Internal.InstanceFactoryBase
        {
            public override object CreateInstance()
            {
                return new AdReporting.StringEqualityComparer(0);
            }
        }
        public sealed class StateHandleFactory : UnityEngine.Internal.InstanceFactoryBase
        {
            public override object CreateInstance()
            {
                return new AdReporting.AdRequestTypeBridge(0);
            }
        }
        public sealed class FlagHandleFactory : UnityEngine.Internal.InstanceFactoryBase
        {
            public override object CreateInstance()
            {
                return new AdReporting.ObjectArrayCastBridge(0);
            }
        }
        public sealed class SizedBufferFactory : UnityEngine.Internal.InstanceFactoryBase
        {
            public override object CreateInstance()
            {
                return new AdReporting.LocationEncryptor((System.UIntPtr)0);
            }
        }
        public sealed class IndexHandleFactory : UnityEngine.Internal.InstanceFactoryBase
        {
            public override object CreateInstance()
            {
                return new AdReporting.IntUnboxer(0);
            }
        }
        public sealed class ValueHandleFactory : UnityEngine.Internal.InstanceFactoryBase
        {
            public override object CreateInstance()
            {
                return new AdReporting.BoolUnboxer(0);
            }
        }
        /// <summary>
        /// Declares only a public parameterless constructor and overrides no member, so
        /// CreateInstance keeps whatever the base class defines.
        /// </summary>
        public sealed class EmptyHandleFactory : UnityEngine.Internal.InstanceFactoryBase
        {
            public EmptyHandleFactory()
            {
            }
        }
        public sealed class AdErrorEventArgsFactory : UnityEngine.Internal.InstanceFactoryBase
        {
            public override object CreateInstance()
            {
                return new GoogleAds.AdErrorEventArgs((System.UIntPtr)0);
            }
        }
        /// <summary>
        /// Declares an explicit empty constructor in addition to the CreateInstance override;
        /// building the factory itself does no work.
        /// </summary>
        public sealed class AdEventArgsFactory : UnityEngine.Internal.InstanceFactoryBase
        {
            public AdEventArgsFactory()
            {
            }
            public override object CreateInstance()
            {
                return new GoogleAds.AdEventArgs((System.UIntPtr)0);
            }
        }
        public sealed class EmptyAdFactory : UnityEngine.Internal.InstanceFactoryBase
        {
            public EmptyAdFactory()
            {
            }
        }
        public sealed class AdRequestFactory : UnityEngine.Internal.InstanceFactoryBase
        {
            public override object CreateInstance()
            {
                return new GoogleAds.AdRequest((System.UIntPtr)0);
            }
        }
        public sealed class AdViewFactory : UnityEngine.Internal.InstanceFactoryBase
        {
            public override object CreateInstance()
            {
                return new GoogleAds.AdView((System.UIntPtr)0);
            }
        }
        /// <summary>
        /// GetFormat resolves the instance handle, casts it to GoogleAds.IAdFormat and returns the
        /// Format value wrapped in a new handle; args is never read. A handle that resolves to an
        /// object not implementing that interface makes the cast throw InvalidCastException.
        /// </summary>
        public sealed class AdFormatProxy : UnityEngine.Internal.InstanceFactoryBase
        {
            public static unsafe long GetFormat(long instance, long* args)
            {
                return WinRTBridge.GCHandledObjects.ObjectToGCHandle(((global::GoogleAds.IAdFormat) WinRTBridge.GCHandledObjects.GCHandleToObject(instance)).Format);
            }
        }
        /// <summary>
        /// Each Add or Remove method resolves the target as GoogleAds.IAdNotifier and reads exactly
        /// one argument, args[0], as a handle to a delegate that is cast to the event's handler
        /// type. None of them produces a value, so each returns the fixed -1L.
        /// </summary>
        public sealed class AdNotifierProxy : UnityEngine.Internal.InstanceFactoryBase
        {
            public static unsafe long AddDismissingOverlayHandler(long instance, long* args)
            {
                ((global::GoogleAds.IAdNotifier) WinRTBridge.GCHandledObjects.GCHandleToObject(instance)).DismissingOverlay += (System.EventHandler<global::GoogleAds.AdEventArgs>) WinRTBridge.GCHandledObjects.GCHandleToObject(*args);
                return -1L;
            }
            /// <summary>
            /// FailedToReceiveAd is the only event here whose handler type is
            /// EventHandler&lt;AdErrorEventArgs&gt;; a handle to an EventHandler&lt;AdEventArgs&gt;
            /// makes the cast throw before anything is subscribed.
            /// </summary>
            public static unsafe long AddFailedToReceiveAdHandler(long instance, long* args)
            {
                ((global::GoogleAds.IAdNotifier) WinRTBridge.GCHandledObjects.GCHandleToObject(instance)).FailedToReceiveAd += (System.EventHandler<global::GoogleAds.AdErrorEventArgs>) WinRTBridge.GCHandledObjects.GCHandleToObject(*args);
                return -1L;
            }
            public static unsafe long AddLeavingApplicationHandler(long instance, long* args)
            {
                ((global::GoogleAds.IAdNotifier) WinRTBridge.GCHandledObjects.GCHandleToObject(instance)).LeavingApplication += (System.EventHandler<global::GoogleAds.AdEventArgs>) WinRTBridge.GCHandledObjects.GCHandleToObject(*args);
                return -1L;
            }
            public static unsafe long AddReceivedAdHandler(long instance, long* args)
            {
                ((global::GoogleAds.IAdNotifier) WinRTBridge.GCHandledObjects.GCHandleToObject(instance)).ReceivedAd += (System.EventHandler<global::GoogleAds.AdEventArgs>) WinRTBridge.GCHandledObjects.GCHandleToObject(*args);
                return -1L;
            }
            public static unsafe long AddShowingOverlayHandler(long instance, long* args)
            {
                ((global::GoogleAds.IAdNotifier) WinRTBridge.GCHandledObjects.GCHandleToObject(instance)).ShowingOverlay += (System.EventHandler<global::GoogleAds.AdEventArgs>) WinRTBridge.GCHandledObjects.GCHandleToObject(*args);
                return -1L;
            }
            /// <summary>
            /// Removal is given a handle rather than the delegate itself, so args[0] should resolve
            /// to the same delegate that the matching Add call attached.
            /// </summary>
            public static unsafe long RemoveDismissingOverlayHandler(long instance, long* args)
            {
                ((global::GoogleAds.IAdNotifier) WinRTBridge.GCHandledObjects.GCHandleToObject(instance)).DismissingOverlay -= (System.EventHandler<global::GoogleAds.AdEventArgs>) WinRTBridge.GCHandledObjects.GCHandleToObject(*args);
                return -1L;
            }
            /// <summary>
            /// As with its Add counterpart, the argument must resolve to
            /// EventHandler&lt;AdErrorEventArgs&gt; or the cast throws.
            /// </summary>
            public static unsafe long RemoveFailedToReceiveAdHandler(long instance, long* args)
            {
                ((global::GoogleAds.IAdNotifier) WinRTBridge.GCHandledObjects.GCHandleToObject(instance)).FailedToReceiveAd -= (System.EventHandler<global::GoogleAds.AdErrorEventArgs>) WinRTBridge.GCHandledObjects.GCHandleToObject(*args);
                return -1L;
            }
            public static unsafe long RemoveLeavingApplicationHandler(long instance, long* args)
            {
                ((global::GoogleAds.IAdNotifier) WinRTBridge.GCHandledObjects.GCHandleToObject(instance)).LeavingApplication -= (System.EventHandler<global::GoogleAds.AdEventArgs>) WinRTBridge.GCHandledObjects.GCHandleToObject(*args);
                return -1L;
            }
            public static unsafe long RemoveReceivedAdHandler(long instance, long* args)
            {
                ((global::GoogleAds.IAdNotifier) WinRTBridge.GCHandledObjects.GCHandleToObject(instance)).ReceivedAd -= (System.EventHandler<global::GoogleAds.AdEventArgs>) WinRTBridge.GCHandledObjects.GCHandleToObject(*args);
                return -1L;
            }
            public static unsafe long RemoveShowingOverlayHandler(long instance, long* args)
            {
                ((global::GoogleAds.IAdNotifier) WinRTBridge.GCHandledObjects.GCHandleToObject(instance)).ShowingOverlay -= (System.EventHandler<global::GoogleAds.AdEventArgs>) WinRTBridge.GCHandledObjects.GCHandleToObject(*args);
                return -1L;
            }
        }
        public sealed class InterstitialAdFactory : UnityEngine.Internal.InstanceFactoryBase
        {
            public override object CreateInstance()
            {
                return new GoogleAds.InterstitialAd((System.UIntPtr)0);
            }
        }
        public sealed class EmptyInterstitialFactory : UnityEngine.Internal.InstanceFactoryBase
        {
            public EmptyInterstitialFactory()
            {
            }
        }
        public sealed class MediationResponseFactory : UnityEngine.Internal.InstanceFactoryBase
        {
            public override object CreateInstance()
            {
                return new GoogleAds.Core.MediationResponse((System.UIntPtr)0);
            }
        }
        public sealed class MediationSettingFactory : UnityEngine.Internal.InstanceFactoryBase
        {
            public override object CreateInstance()
            {
                return new GoogleAds.Core.MediationSetting((System.UIntPtr)0);
            }
        }
        public sealed class DebugPanelFactory : UnityEngine.Internal.InstanceFactoryBase
        {
            public override object CreateInstance()
            {
                return new GoogleAds.Debugging.DebugPanel((System.UIntPtr)0);
            }
        }
        public sealed class LogEventInfoFactory : UnityEngine.Internal.InstanceFactoryBase
        {
            public override object CreateInstance()
            {
                return new GoogleAds.Logging.LogEventInfo((System.UIntPtr)0);
            }
        }
        public sealed class EmptyLogManagerFactory : UnityEngine.Internal.InstanceFactoryBase
        {
            public EmptyLogManagerFactory()
            {
            }
        }
        public sealed class LogManagerFactory : UnityEngine.Internal.InstanceFactoryBase
        {
            public override object CreateInstance()
            {
                return new GoogleAds.Logging.LogManager((System.UIntPtr)0);
            }
        }
        /// <summary>
        /// Wraps GoogleAds.Logging.Targets.ITarget; every method resolves the instance handle
        /// afresh on each call, so the proxy keeps no state between calls.
        /// </summary>
        public sealed class LogTargetProxy : UnityEngine.Internal.InstanceFactoryBase
        {
            /// <summary>
            /// Finish and Initialize take no arguments and return -1L; the proxy does not consult
            /// IsInitialized, so any ordering between them is left to the caller.
            /// </summary>
            public static unsafe long InvokeFinish(long instance, long* args)
            {
                ((global::GoogleAds.Logging.Targets.ITarget) WinRTBridge.GCHandledObjects.GCHandleToObject(instance)).Finish();
                return -1L;
            }
            /// <summary>
            /// The bool result is returned as a handle to an object rather than as 0 or 1, so the
            /// caller must resolve it through the handle table to read the value.
            /// </summary>
            public static unsafe long GetIsInitialized(long instance, long* args)
            {
                return WinRTBridge.GCHandledObjects.ObjectToGCHandle(((global::GoogleAds.Logging.Targets.ITarget) WinRTBridge.GCHandledObjects.GCHandleToObject(instance)).IsInitialized);
            }
            /// <summary>
            /// Name comes back as a handle to the managed string, in contrast to SetName, which
            /// takes a raw character pointer.
            /// </summary>
            public static unsafe long GetName(long instance, long* args)
            {
                return WinRTBridge.GCHandledObjects.ObjectToGCHandle(((global::GoogleAds.Logging.Targets.ITarget) WinRTBridge.GCHandledObjects.GCHandleToObject(instance)).Name);
            }
            public static unsafe long InvokeInitialize(long instance, long* args)
            {
                ((global::GoogleAds.Logging.Targets.ITarget) WinRTBridge.GCHandledObjects.GCHandleToObject(instance)).Initialize();
                return -1L;
            }
            /// <summary>
            /// args[0] is reinterpreted as an IntPtr to a null-terminated UTF-16 string and copied
            /// into a managed string by Marshal.PtrToStringUni; a zero pointer yields a null Name.
            /// This is the one argument in the file read as a raw pointer instead of a handle.
            /// </summary>
            public static unsafe long SetName(long instance, long* args)
            {
                ((global::GoogleAds.Logging.Targets.ITarget) WinRTBridge.GCHandledObjects.GCHandleToObject(instance)).Name = System.Runtime.InteropServices.Marshal.PtrToStringUni(*((global::System.IntPtr*) args));
                return -1L;
            }
            /// <summary>
            /// The single argument is a handle to a LogEventInfo, such as one LogEventInfoFactory
            /// creates; the cast throws if the handle resolves to another type.
            /// </summary>
            public static unsafe long InvokeWrite(long instance, long* args)
            {
                ((global::GoogleAds.Logging.Targets.ITarget) WinRTBridge.GCHandledObjects.GCHandleToObject(instance)).Write((global::GoogleAds.Logging.LogEventInfo) WinRTBridge.GCHandledObjects.GCHandleToObject(*args));
                return -1L;
            }
        }
    }
}
#pragma warning restore 108
