/*
 * Maps numbered type-handle classes to objects of AdReporting types, for a bridge layer that
 * passes objects around as handles instead of direct references. Most classes override
 * CreateInstance to build one new AdReporting object, passing a zero argument typed either as uint
 * or as nuint to match that type's constructor. Three classes instead expose static unsafe
 * methods. Each takes an instance handle and a pointer to argument slots, turns the handles back
 * into objects with GCHandledObjects, and calls one interface method. Where that method has a
 * result, it is wrapped in a handle again. No class has fields, so the factories share no state
 * and can be called in any order, as long as the handles and pointers passed in are valid.
 */
using System;
using System.Runtime.InteropServices;
using WinRTBridge;

namespace UnityEngine.Internal.Types
{
    /// <summary>
    /// Sealed like every factory here, so this handle number always resolves to this exact class,
    /// and no subclass can override CreateInstance again to build something else.
    /// </summary>
    public sealed class UnityTypeHandle1128 : InstanceFactoryBase
    {
        /// <summary>
        /// Returns object, so code that knows only InstanceFactoryBase can create instances without
        /// referencing AdReporting types. It must cast the result to reach type-specific members.
        /// </summary>
        public override object CreateInstance()
        {
            // Casting to nuint gives a native-sized unsigned zero, which holds the same value in
            // 32-bit and 64-bit processes. Factories in this file use either this form or 0u,
            // following the parameter type of the constructor they call.
            return new AdReporting.CancellableUriEventArgs((nuint) 0);
        }
    }

    public sealed class UnityTypeHandle1130 : InstanceFactoryBase
    {
        public override object CreateInstance()
        {
            // 0u is a uint zero. No conversion happens here, unlike the (nuint) casts used by
            // other factories.
            return new AdReporting.BorderBridge(0u);
        }
    }

    public sealed class UnityTypeHandle1131 : InstanceFactoryBase
    {
        /// <summary>
        /// The body is empty, so this behaves exactly like the parameterless constructor a class
        /// gets when it declares none. CreateInstance does not depend on it.
        /// </summary>
        public UnityTypeHandle1131()
        {
        }

        public override object CreateInstance()
        {
            return new AdReporting.TaskAwaiterReset(0u);
        }
    }

    public sealed class UnityTypeHandle1132 : InstanceFactoryBase
    {
        public UnityTypeHandle1132()
        {
        }

        public override object CreateInstance()
        {
            return new AdReporting.StreamAwaiterReset(0u);
        }
    }

    public sealed class UnityTypeHandle1133 : InstanceFactoryBase
    {
        public override object CreateInstance()
        {
            return new AdReporting.StringConcat4Bridge(0u);
        }
    }

    public sealed class UnityTypeHandle1134 : InstanceFactoryBase
    {
        public UnityTypeHandle1134()
        {
        }

        public override object CreateInstance()
        {
            return new AdReporting.PropertyArrayLength(0u);
        }
    }

    public sealed class UnityTypeHandle1135 : InstanceFactoryBase
    {
        public override object CreateInstance()
        {
            return new AdReporting.AdErrorHandlerBridge(0u);
        }
    }

    public sealed class UnityTypeHandle1136 : InstanceFactoryBase
    {
        public override object CreateInstance()
        {
            return new AdReporting.SubjectTypeHandleBridge(0u);
        }
    }

    public sealed class UnityTypeHandle1137 : InstanceFactoryBase
    {
        public override object CreateInstance()
        {
            // Every call runs new, so each call returns a distinct enricher. A caller that needs
            // one shared instance must keep the first result itself, since the factory stores
            // nothing.
            return new AdReporting.CompositeRequestEnricher((nuint) 0);
        }
    }

    public sealed class UnityTypeHandle1139 : InstanceFactoryBase
    {
        public UnityTypeHandle1139()
        {
        }

        public override object CreateInstance()
        {
            return new AdReporting.NavigatedHandlerHolder(0u);
        }
    }

    public sealed class UnityTypeHandle1140 : InstanceFactoryBase
    {
        public UnityTypeHandle1140()
        {
        }

        public override object CreateInstance()
        {
            return new AdReporting.CustomEventHandlerHolder(0u);
        }
    }

    public sealed class UnityTypeHandle1141 : InstanceFactoryBase
    {
        public override object CreateInstance()
        {
            return new AdReporting.ResourceData((nuint) 0);
        }
    }

    public sealed class UnityTypeHandle1143 : InstanceFactoryBase
    {
        public UnityTypeHandle1143()
        {
        }

        public override object CreateInstance()
        {
            return new AdReporting.ResultAwaiterReset(0u);
        }
    }

    public sealed class UnityTypeHandle1144 : InstanceFactoryBase
    {
        public override object CreateInstance()
        {
            return new AdReporting.ReportDialog((nuint) 0);
        }
    }

    public sealed class UnityTypeHandle1145 : InstanceFactoryBase
    {
        public override object CreateInstance()
        {
            return new AdReporting.ObjectConcatBridge(0u);
        }
    }

    public sealed class UnityTypeHandle1146 : InstanceFactoryBase
    {
        public override object CreateInstance()
        {
            return new AdReporting.SourceUriEventArgs((nuint) 0);
        }
    }

    public sealed class UnityTypeHandle1147 : InstanceFactoryBase
    {
        public UnityTypeHandle1147()
        {
        }

        public override object CreateInstance()
        {
            return new AdReporting.TaskResultAwaiterReset(0u);
        }
    }

    public sealed class UnityTypeHandle1148 : InstanceFactoryBase
    {
        public UnityTypeHandle1148()
        {
        }

        public override object CreateInstance()
        {
            return new AdReporting.CharArrayFactory(0u);
        }
    }

    /// <summary>
    /// Does not override CreateInstance. Its use in this file is the static ForwardCall entry
    /// point, which takes handles and returns a handle.
    /// </summary>
    public sealed class UnityTypeHandle1149 : InstanceFactoryBase
    {
        /// <summary>
        /// instance must be a handle to an object implementing IAsyncRequestHandler. args points to
        /// argument slots, and only the first is read, as a handle to an HttpRequest. HandleAsync's
        /// result is wrapped with ObjectToGCHandle, so the caller gets back a handle, not the
        /// object. If either handle resolves to an object of another type, the cast throws
        /// InvalidCastException. If the instance resolves to null, the call throws
        /// NullReferenceException.
        /// </summary>
        public static unsafe long ForwardCall(long instance, long* args)
        {
            // C# evaluates the receiver before the arguments. So the instance handle is resolved
            // and cast before *args is read, and a bad instance fails before the argument slot is
            // touched.
            return GCHandledObjects.ObjectToGCHandle(((AdReporting.IAsyncRequestHandler) GCHandledObjects.GCHandleToObject(instance)).
                                                     HandleAsync((AdReporting.HttpRequest)
                                                                 GCHandledObjects.GCHandleToObject(*args)));
        }
    }

    public sealed class UnityTypeHandle1151 : InstanceFactoryBase
    {
        public override object CreateInstance()
        {
            return new AdReporting.HttpWebResponseBridge(0u);
        }
    }

    public sealed class UnityTypeHandle1152 : InstanceFactoryBase
    {
        public override object CreateInstance()
        {
            return new AdReporting.VersionEnricher((nuint) 0);
        }
    }

    public sealed class UnityTypeHandle1154 : InstanceFactoryBase
    {
        public override object CreateInstance()
        {
            return new AdReporting.ServiceTypeHandleBridge(0u);
        }
    }

    public sealed class UnityTypeHandle1155 : InstanceFactoryBase
    {
        public override object CreateInstance()
        {
            return new AdReporting.MemberExpressionBridge(0u);
        }
    }

    public sealed class UnityTypeHandle1156 : InstanceFactoryBase
    {
        public override object CreateInstance()
        {
            return new AdReporting.AdTypeBridge(0u);
        }
    }

    public sealed class UnityTypeHandle1157 : InstanceFactoryBase
    {
        public override object CreateInstance()
        {
            return new AdReporting.ListenerTypeHandleBridge(0u);
        }
    }

    public sealed class UnityTypeHandle1158 : InstanceFactoryBase
    {
        public UnityTypeHandle1158()
        {
        }

        public override object CreateInstance()
        {
            return new AdReporting.UIContextHolder(0u);
        }
    }

    public sealed class UnityTypeHandle1159 : InstanceFactoryBase
    {
        public override object CreateInstance()
        {
            return new AdReporting.ObjectArrayBridge(0u);
        }
    }

    public sealed class UnityTypeHandle1160 : InstanceFactoryBase
    {
        public UnityTypeHandle1160()
        {
        }

        public override object CreateInstance()
        {
            return new AdReporting.RequestKeys((nuint) 0);
        }
    }

    public sealed class UnityTypeHandle1161 : InstanceFactoryBase
    {
        public override object CreateInstance()
        {
            return new AdReporting.NullTarget((nuint) 0);
        }
    }

    public sealed class UnityTypeHandle1162 : InstanceFactoryBase
    {
        public override object CreateInstance()
        {
            return new AdReporting.RefreshingAdView((nuint) 0);
        }
    }

    public sealed class UnityTypeHandle1163 : InstanceFactoryBase
    {
        public override object CreateInstance()
        {
            return new AdReporting.AdRequestBridge(0u);
        }
    }

    public sealed class UnityTypeHandle1164 : InstanceFactoryBase
    {
        public override object CreateInstance()
        {
            return new AdReporting.WebBrowserBridge(0u);
        }
    }

    public sealed class UnityTypeHandle1165 : InstanceFactoryBase
    {
        /// <summary>
        /// An explicit empty constructor. Giving it parameters would remove the parameterless form,
        /// which any code writing new UnityTypeHandle1165() depends on.
        /// </summary>
        public UnityTypeHandle1165()
        {
        }

        public override object CreateInstance()
        {
            return new AdReporting.ActionHolder(0u);
        }
    }

    public sealed class UnityTypeHandle1166 : InstanceFactoryBase
    {
        public UnityTypeHandle1166()
        {
        }

        public override object CreateInstance()
        {
            return new AdReporting.StringContent((nuint) 0);
        }
    }

    public sealed class UnityTypeHandle1167 : InstanceFactoryBase
    {
        public override object CreateInstance()
        {
            return new AdReporting.ObjectTypeHandleBridge(0u);
        }
    }

    public sealed class UnityTypeHandle1168 : InstanceFactoryBase
    {
        public UnityTypeHandle1168()
        {
        }

        public override object CreateInstance()
        {
            return new AdReporting.TypeArrayLength(0u);
        }
    }

    public sealed class UnityTypeHandle1170 : InstanceFactoryBase
    {
        public override object CreateInstance()
        {
            return new AdReporting.DebugPage((nuint) 0);
        }
    }

    public sealed class UnityTypeHandle1171 : InstanceFactoryBase
    {
        public override object CreateInstance()
        {
            return new AdReporting.ButtonBridge(0u);
        }
    }

    public sealed class UnityTypeHandle1172 : InstanceFactoryBase
    {
        public override object CreateInstance()
        {
            return new AdReporting.InterstitialTimeoutLoader((nuint) 0);
        }
    }

    public sealed class UnityTypeHandle1173 : InstanceFactoryBase
    {
        public override object CreateInstance()
        {
            return new AdReporting.PhoneFrameHandleBridge(0u);
        }
    }

    public sealed class UnityTypeHandle1174 : InstanceFactoryBase
    {
        public override object CreateInstance()
        {
            return new AdReporting.ObjectModelBridge(0u);
        }
    }

    public sealed class UnityTypeHandle1175 : InstanceFactoryBase
    {
        public override object CreateInstance()
        {
            return new AdReporting.ParameterActionCommand((nuint) 0);
        }
    }

    public sealed class UnityTypeHandle1176 : InstanceFactoryBase
    {
        public override object CreateInstance()
        {
            return new AdReporting.HttpResponse((nuint) 0);
        }
    }

    public sealed class UnityTypeHandle1177 : InstanceFactoryBase
    {
        public override object CreateInstance()
        {
            return new AdReporting.ProviderTypeHandleBridge(0u);
        }
    }

    public sealed class UnityTypeHandle1178 : InstanceFactoryBase
    {
        public override object CreateInstance()
        {
            return new AdReporting.UriEventArgs((nuint) 0);
        }
    }

    public sealed class UnityTypeHandle1179 : InstanceFactoryBase
    {
        public override object CreateInstance()
        {
            return new AdReporting.PhoneFrameHandleRelay(0u);
        }
    }

    public sealed class UnityTypeHandle1180 : InstanceFactoryBase
    {
        public override object CreateInstance()
        {
            return new AdReporting.ContextualAdEnricher((nuint) 0);
        }
    }

    public sealed class UnityTypeHandle1181 : InstanceFactoryBase
    {
        public override object CreateInstance()
        {
            return new AdReporting.PhoneApplicationFrameBridge(0u);
        }
    }

    public sealed class UnityTypeHandle1182 : InstanceFactoryBase
    {
        public override object CreateInstance()
        {
            return new AdReporting.DesignMode((nuint) 0);
        }
    }

    public sealed class UnityTypeHandle1185 : InstanceFactoryBase
    {
        public override object CreateInstance()
        {
            return new AdReporting.UriEqualityBridge(0u);
        }
    }

    public sealed class UnityTypeHandle1186 : InstanceFactoryBase
    {
        public override object CreateInstance()
        {
            return new AdReporting.OrientationEnricher((nuint) 0);
        }
    }

    public sealed class UnityTypeHandle1187 : InstanceFactoryBase
    {
        public UnityTypeHandle1187()
        {
        }

        public override object CreateInstance()
        {
            return new AdReporting.ResourceLoader((nuint) 0);
        }
    }

    public sealed class UnityTypeHandle1188 : InstanceFactoryBase
    {
        public UnityTypeHandle1188()
        {
        }

        public override object CreateInstance()
        {
            return new AdReporting.PropertyChangedHolder(0u);
        }
    }

    public sealed class UnityTypeHandle1189 : InstanceFactoryBase
    {
        /// <summary>
        /// Follows the same pattern as ForwardCall. instance resolves to an
        /// IGeocoordinateFormatter, and the first slot of args resolves to a
        /// Windows.Devices.Geolocation Geocoordinate. The formatter's result is then returned as a
        /// new handle.
        /// </summary>
        public static unsafe long ProcessGeocoordinate(long instance, long* args)
        {
            // The coordinate goes into FormatCoordinate unchanged. A handle that resolves to null
            // reaches the formatter as a null Geocoordinate, because casting null to a reference
            // type succeeds.
            return GCHandledObjects.ObjectToGCHandle(((AdReporting.IGeocoordinateFormatter) GCHandledObjects.GCHandleToObject(instance)).
                                                     FormatCoordinate((Windows.Devices.Geolocation.Geocoordinate)GCHandledObjects.
                                                                      GCHandleToObject(*args)));
        }
    }

    public sealed class UnityTypeHandle1191 : InstanceFactoryBase
    {
        public override object CreateInstance()
        {
            return new AdReporting.StreamContent((nuint) 0);
        }
    }

    public sealed class UnityTypeHandle1193 : InstanceFactoryBase
    {
        public override object CreateInstance()
        {
            return new AdReporting.TextEventArgs((nuint) 0);
        }
    }

    public sealed class UnityTypeHandle1194 : InstanceFactoryBase
    {
        public override object CreateInstance()
        {
            return new AdReporting.AdResponse((nuint) 0);
        }
    }

    public sealed class UnityTypeHandle1195 : InstanceFactoryBase
    {
        public override object CreateInstance()
        {
            return new AdReporting.HttpHeaderCollection((nuint) 0);
        }
    }

    public sealed class UnityTypeHandle1196 : InstanceFactoryBase
    {
        public UnityTypeHandle1196()
        {
        }

        public override object CreateInstance()
        {
            return new AdReporting.NestedArrayLength(0u);
        }
    }

    public sealed class UnityTypeHandle1197 : InstanceFactoryBase
    {
        public override object CreateInstance()
        {
            return new AdReporting.NullableAdFormatsBridge(0u);
        }
    }

    public sealed class UnityTypeHandle1198 : InstanceFactoryBase
    {

        public override object CreateInstance()
        {
            return new AdReporting.AdFormatBridge(0u);
        }
    }

    public sealed class UnityTypeHandle1199 : InstanceFactoryBase
    {
        public override object CreateInstance()
        {
            return new AdReporting.ObservableBase((nuint) 0);
        }
    }

    public sealed class UnityTypeHandle1200 : InstanceFactoryBase
    {
        public override object CreateInstance()
        {
            return new AdReporting.StringBridge(0u);
        }
    }

    public sealed class UnityTypeHandle1201 : InstanceFactoryBase
    {
        public UnityTypeHandle1201()
        {
        }

        public override object CreateInstance()
        {
            return new AdReporting.ByteTaskAwaiterReset(0u);
        }
    }

    public sealed class UnityTypeHandle1202 : InstanceFactoryBase
    {
        public override object CreateInstance()
        {
            return new AdReporting.MediationResponseBridge(0u);
        }
    }

    public sealed class UnityTypeHandle1203 : InstanceFactoryBase
    {
        public override object CreateInstance()
        {
            return new AdReporting.FrameworkElementBridge(0u);
        }
    }

    public sealed class UnityTypeHandle1204 : InstanceFactoryBase
    {
        public UnityTypeHandle1204()
        {
        }

        public override object CreateInstance()
        {
            return new AdReporting.ByteArrayLength(0u);
        }
    }

    public sealed class UnityTypeHandle1205 : InstanceFactoryBase
    {
        public override object CreateInstance()
        {
            return new AdReporting.UriParts((nuint) 0);
        }
    }

    public sealed class UnityTypeHandle1206 : InstanceFactoryBase
    {
        public UnityTypeHandle1206()
        {
        }

        public override object CreateInstance()
        {
            return new AdReporting.ObjectArrayLengthReader(0u);
        }
    }

    public sealed class UnityTypeHandle1207 : InstanceFactoryBase
    {
        public override object CreateInstance()
        {
            return new AdReporting.OptionalStringBridge(0u);
        }
    }

    public sealed class UnityTypeHandle1208 : InstanceFactoryBase
    {
        public override object CreateInstance()
        {
            return new AdReporting.TargetUriEventArgs((nuint) 0);
        }
    }

    public sealed class UnityTypeHandle1209 : InstanceFactoryBase
    {
        public UnityTypeHandle1209()
        {
        }

        public override object CreateInstance()
        {
            return new AdReporting.EventHandlerSlot(0u);
        }
    }

    public sealed class UnityTypeHandle1210 : InstanceFactoryBase
    {
        public override object CreateInstance()
        {
            return new AdReporting.LanguageEnricher((nuint) 0);
        }
    }

    public sealed class UnityTypeHandle1211 : InstanceFactoryBase
    {
        public override object CreateInstance()
        {
            return new AdReporting.GridBridge(0u);
        }
    }

    public sealed class UnityTypeHandle1212 : InstanceFactoryBase
    {
        public override object CreateInstance()
        {
            return new AdReporting.AdReportClient((nuint) 0);
        }
    }

    public sealed class UnityTypeHandle1213 : InstanceFactoryBase
    {
        public override object CreateInstance()
        {
            return new AdReporting.ReferencedTypeOneHandle(0u);
        }
    }

    public sealed class UnityTypeHandle1214 : InstanceFactoryBase
    {
        public override object CreateInstance()
        {
            return new AdReporting.StringTypeHandle(0u);
        }
    }

    public sealed class UnityTypeHandle1215 : InstanceFactoryBase
    {
        public override object CreateInstance()
        {
            // This HttpRequest is the type ForwardCall unpacks from its first argument slot. A
            // request built here can reach a handler once the caller has turned it into a handle.
            return new AdReporting.HttpRequest((nuint) 0);
        }
    }

    public sealed class UnityTypeHandle1216 : InstanceFactoryBase
    {
        public override object CreateInstance()
        {
            return new AdReporting.XNameBridge(0u);
        }
    }

    public sealed class UnityTypeHandle1217 : InstanceFactoryBase
    {
        public UnityTypeHandle1217()
        {
        }

        public override object CreateInstance()
        {
            return new AdReporting.FrameworkElementSlot(0u);
        }
    }

    public sealed class UnityTypeHandle1218 : InstanceFactoryBase
    {
        public override object CreateInstance()
        {
            return new AdReporting.InterstitialFormat((nuint) 0);
        }
    }

    public sealed class UnityTypeHandle1219 : InstanceFactoryBase
    {
        public UnityTypeHandle1219()
        {
        }

        public override object CreateInstance()
        {
            return new AdReporting.NotifyEventHandlerSlot(0u);
        }
    }

    public sealed class UnityTypeHandle1220 : InstanceFactoryBase
    {
        public override object CreateInstance()
        {
            return new AdReporting.ReferencedTypeTwoBridge(0u);
        }
    }

    public sealed class UnityTypeHandle1221 : InstanceFactoryBase
    {
        public override object CreateInstance()
        {
            return new AdReporting.EventHandlerBridge(0u);
        }
    }

    public sealed class UnityTypeHandle1222 : InstanceFactoryBase
    {
        public override object CreateInstance()
        {
            return new AdReporting.ElementArrayFactory(0u);
        }
    }

    public sealed class UnityTypeHandle1223 : InstanceFactoryBase
    {
        public override object CreateInstance()
        {
            return new AdReporting.ReferencedTypeThreeHandle(0u);
        }
    }

    public sealed class UnityTypeHandle1224 : InstanceFactoryBase
    {
        public override object CreateInstance()
        {
            return new AdReporting.ActionCommand((nuint) 0);
        }
    }

    /// <summary>
    /// Holds six static entry points. Each reads the same two argument slots and calls one ILogger
    /// method. The number in each name does not follow severity: One calls Debug, Two Error, Three
    /// Fatal, Four Trace, Five Warn and Six Info. Check the body before relying on a name.
    /// </summary>
    public sealed class UnityTypeHandle1225 : InstanceFactoryBase
    {
        /// <summary>
        /// The first slot is read as an IntPtr, not as a handle, so the caller must place a raw
        /// pointer to a null-terminated UTF-16 string there. Marshal.PtrToStringUni copies it into
        /// a managed string and returns null for a zero pointer. The second slot is a handle to an
        /// Exception. If it resolves to null, a null exception is passed on. If it resolves to
        /// another type, the cast throws.
        /// </summary>
        public static unsafe long NotifyFaultOne(long instance, long* args)
        {
            ((AdReporting.ILogger) GCHandledObjects.GCHandleToObject(instance)).
            LogDebug(Marshal.PtrToStringUni(*(IntPtr*) args),
                     (Exception) GCHandledObjects.GCHandleToObject(args[1]));
            // The logger call gives no result, so a fixed -1 is returned. All six methods return
            // the same value, so the caller cannot tell from it which level ran.
            return -1L;
        }

        /// <summary>
        /// Same layout as NotifyFaultOne, with the message pointer in slot zero and the exception
        /// handle in slot one. It routes to LogError.
        /// </summary>
        public static unsafe long NotifyFaultTwo(long instance, long* args)
        {
            ((AdReporting.ILogger) GCHandledObjects.GCHandleToObject(instance)).
            LogError(Marshal.PtrToStringUni(*(IntPtr*) args),
                     (Exception) GCHandledObjects.GCHandleToObject(args[1]));
            return -1L;
        }

        /// <summary>
        /// Routes to LogFatal. The string is still read before the exception handle, so a bad
        /// pointer in slot zero fails before slot one is resolved.
        /// </summary>
        public static unsafe long NotifyFaultThree(long instance, long* args)
        {
            ((AdReporting.ILogger) GCHandledObjects.GCHandleToObject(instance)).
            LogFatal(Marshal.PtrToStringUni(*(IntPtr*) args),
                     (Exception) GCHandledObjects.GCHandleToObject(args[1]));
            return -1L;
        }

        /// <summary>
        /// Routes to LogTrace. Note that the fourth entry point is Trace, even though Debug comes
        /// first.
        /// </summary>
        public static unsafe long NotifyFaultFour(long instance, long* args)
        {
            ((AdReporting.ILogger) GCHandledObjects.GCHandleToObject(instance)).
            LogTrace(Marshal.PtrToStringUni(*(IntPtr*) args),
                     (Exception) GCHandledObjects.GCHandleToObject(args[1]));
            return -1L;
        }

        /// <summary>
        /// Routes to LogWarn with the same two-slot layout and the same fixed -1 return.
        /// </summary>
        public static unsafe long NotifyFaultFive(long instance, long* args)
        {
            ((AdReporting.ILogger) GCHandledObjects.GCHandleToObject(instance)).
            LogWarn(Marshal.PtrToStringUni(*(IntPtr*) args),
                    (Exception) GCHandledObjects.GCHandleToObject(args[1]));
            return -1L;
        }

        /// <summary>
        /// Routes to LogInfo, the last of the six. Adding a seventh level means a new static method
        /// with the same slot layout and a caller that knows its name.
        /// </summary>
        public static unsafe long NotifyFaultSix(long instance, long* args)
        {
            ((AdReporting.ILogger) GCHandledObjects.GCHandleToObject(instance)).
            LogInfo(Marshal.PtrToStringUni(*(IntPtr*) args),
                    (Exception) GCHandledObjects.GCHandleToObject(args[1]));
            return -1L;
        }
    }

    public sealed class UnityTypeHandle1226 : InstanceFactoryBase
    {

        public override object CreateInstance()
        {
            return new AdReporting.EventArgsHandlerBridge2(0u);
        }
    }

    public sealed class UnityTypeHandle1227 : InstanceFactoryBase
    {
        public override object CreateInstance()
        {
            return new AdReporting.TargetLogger((nuint) 0);
        }
    }

    public sealed class UnityTypeHandle1228 : InstanceFactoryBase
    {

        public override object CreateInstance()
        {
            return new AdReporting.DictionaryBridge(0u);
        }
    }

    public sealed class UnityTypeHandle1229 : InstanceFactoryBase
    {
        public override object CreateInstance()
        {
            return new AdReporting.SizedAdFormat((nuint) 0);
        }
    }

    public sealed class UnityTypeHandle1230 : InstanceFactoryBase
    {
        public override object CreateInstance()
        {
            return new AdReporting.AdViewBridge(0u);
        }
    }

    public sealed class UnityTypeHandle1231 : InstanceFactoryBase
    {
        public override object CreateInstance()
        {
            // Like every factory above, it builds a new object per call and keeps no reference to
            // it. The caller owns the returned ScriptBrowser from then on.
            return new AdReporting.ScriptBrowser((nuint) 0);
        }
    }
}
