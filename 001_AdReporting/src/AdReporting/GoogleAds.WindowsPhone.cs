/*
 * Supplies a version string for the ad SDK and an ad response record, and lets a caller outside
 * managed code reach both through exported static methods. `SdkInfo` works out its version once
 * when the type is first used, and callers can read or overwrite it later. `AdResponse` holds the
 * request, URL lists, content and ping flags of one ad response. Each exported method takes the
 * target object as a `GCHandledObjects` handle in `instance` and its argument through `args`.
 * Getters return a new handle to the value, and setters return -1.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.InteropServices;
using GoogleAds;
using WinRTBridge;

namespace AdReporting {
internal static class SdkInfo {
    private const string SdkVersion = "6.3.0";
    internal const string VersionPrefix = "afma-sdk-w-v";
    internal const string UserAgent = "Mozilla/5.0 (compatible; MSIE 10.0; Windows Phone 8.0; Trident/6.0; IEMobile/10.0; ARM; Touch; Admob;)";
    /// <summary>
    /// Backing field for `Version`; the static constructor fills it from `GetVersion`, and `mf` can
    /// replace it at any time.
    /// </summary>
    private static string currentVersion;

    /// <summary>
    /// Runs once before the first use of `SdkInfo`, so `Version` is set before any caller reads it.
    /// </summary>
    static SdkInfo() {
        Version = GetVersion();
    }

    internal static string Version {
        get { return currentVersion; }
        private set { currentVersion = value; }
    }

    /// <summary>
    /// Reads the file version attribute of the assembly that defines the type behind the
    /// `AppStateTypeBridge` handle. If that attribute is missing, it returns a fixed stored string
    /// instead.
    /// </summary>
    private static string GetVersion() {
        var assembly = Type.GetTypeFromHandle(AppStateTypeBridge.GetAppStateTypeHandle()).GetTypeInfo().Assembly;
        var fvAttr = assembly.GetCustomAttribute<AssemblyFileVersionAttribute>();
        if (fvAttr != null) {
            var assemblyVersion = fvAttr.Version;
            // Builds the split character array from stored integers: one gives its length, one
            // gives a slot index, and one gives the character code written into that slot.
            var separators = CharArrayFactory.CreateCharArray(ResourceData.ReadInt32(296));
            separators[ResourceData.ReadInt32(300)] = (char)ResourceData.ReadInt32(304);
            var versionParts = assemblyVersion.Split(separators);
            // Three parts of the split version, chosen by stored indexes, fill a stored format
            // string. If the split yields fewer parts than an index needs, the indexing throws.
            return string.Format(ResourceStrings.ReadString(301),
                versionParts[ResourceData.ReadInt32(308)],
                versionParts[ResourceData.ReadInt32(312)],
                versionParts[ResourceData.ReadInt32(316)]);
        }

        // Fallback string, used when the assembly has no file version attribute.
        return ResourceStrings.ReadString(324);
    }

    /// <summary>
    /// Recomputes the version on every call and neither reads nor updates the cached `Version`, so
    /// it ignores any value written by `mf`.
    /// </summary>
    public static unsafe long md(long instance, long* args) {
        return GCHandledObjects.ObjectToGCHandle(
            SdkInfo.GetVersion());
    }

    public static unsafe long me(long instance, long* args) {
        return GCHandledObjects.ObjectToGCHandle(SdkInfo.Version);
    }

    /// <summary>
    /// The first argument slot is read as a pointer to a null-terminated UTF-16 string, which
    /// replaces `Version` for all later reads. That includes `me`.
    /// </summary>
    public static unsafe long mf(long instance, long* args) {
        SdkInfo.Version = Marshal.PtrToStringUni(*(IntPtr*)args);
        return -1;
    }
}

/// <summary>
/// Mutable record of one ad response; every member is reached only through its properties and the
/// exported accessors below.
/// </summary>
internal class AdResponse {
    private AdRequest request;
    private IList<string> trackingUrls;
    private IList<string> impressionUrls;
    private IList<string> noFillUrls;
    private string url;
    private IList<string> urlRedirectChain;
    private string content;
    private bool pingedTrackings;
    private bool pingedImpressions;
    private string debugInfo;

    /// <summary>
    /// Starts all four URL lists empty and ready to use, so callers can add to them without null
    /// checks.
    /// </summary>
    protected AdResponse() {
        ImpressionUrls = new List<string>();
        NoFillUrls = new List<string>();
        TrackingUrls = new List<string>();
        UrlRedirectChain = new List<string>();
    }

    public AdRequest Request {
        get { return request; }
        set { request = value; }
    }

    public IList<string> TrackingUrls {
        get { return trackingUrls; }
        private set { trackingUrls = value; }
    }

    public IList<string> ImpressionUrls {
        get { return impressionUrls; }
        private set { impressionUrls = value; }
    }

    public IList<string> NoFillUrls {
        get { return noFillUrls; }
        set { noFillUrls = value; }
    }

    public string Url {
        get { return url; }
        set { url = value; }
    }

    public IList<string> UrlRedirectChain {
        get { return urlRedirectChain; }
        set { urlRedirectChain = value; }
    }

    public string Content {
        get { return content; }
        set { content = value; }
    }

    public bool PingedTrackings {
        get { return pingedTrackings; }
        set { pingedTrackings = value; }
    }

    public bool PingedImpressions {
        get { return pingedImpressions; }
        set { pingedImpressions = value; }
    }

    public string DebugInfo {
        get { return debugInfo; }
        set { debugInfo = value; }
    }

    /// <summary>
    /// Leaves every field at its default, so all four lists stay null until a setter assigns them.
    /// </summary>
    protected internal AdResponse(UIntPtr dummy) {
    }

    /// <summary>
    /// Getters from here to `mp` resolve `instance` back to an `AdResponse`. They then return a
    /// fresh handle to the property value, and the receiver must resolve it through
    /// `GCHandledObjects`.
    /// </summary>
    public static unsafe long mg(long instance, long* args) {
        return GCHandledObjects.ObjectToGCHandle(
            ((AdResponse)GCHandledObjects.GCHandleToObject(
                instance)).Content);
    }

    public static unsafe long mh(long instance, long* args) {
        return GCHandledObjects.ObjectToGCHandle(
            ((AdResponse)GCHandledObjects.GCHandleToObject(
                instance)).DebugInfo);
    }

    public static unsafe long mi(long instance, long* args) {
        return GCHandledObjects.ObjectToGCHandle(
            ((AdResponse)GCHandledObjects.GCHandleToObject(
                instance)).ImpressionUrls);
    }

    public static unsafe long mj(long instance, long* args) {
        return GCHandledObjects.ObjectToGCHandle(
            ((AdResponse)GCHandledObjects.GCHandleToObject(
                instance)).NoFillUrls);
    }

    /// <summary>
    /// The bool is boxed when passed to `ObjectToGCHandle`, so the handle refers to a boxed copy,
    /// not to the field itself.
    /// </summary>
    public static unsafe long mk(long instance, long* args) {
        return GCHandledObjects.ObjectToGCHandle(
            ((AdResponse)GCHandledObjects.GCHandleToObject(
                instance)).PingedImpressions);
    }

    public static unsafe long ml(long instance, long* args) {
        return GCHandledObjects.ObjectToGCHandle(
            ((AdResponse)GCHandledObjects.GCHandleToObject(
                instance)).PingedTrackings);
    }

    public static unsafe long mm(long instance, long* args) {
        return GCHandledObjects.ObjectToGCHandle(
            ((AdResponse)GCHandledObjects.GCHandleToObject(
                instance)).Request);
    }

    public static unsafe long mn(long instance, long* args) {
        return GCHandledObjects.ObjectToGCHandle(
            ((AdResponse)GCHandledObjects.GCHandleToObject(
                instance)).TrackingUrls);
    }

    public static unsafe long mo(long instance, long* args) {
        return GCHandledObjects.ObjectToGCHandle(
            ((AdResponse)GCHandledObjects.GCHandleToObject(
                instance)).Url);
    }

    public static unsafe long mp(long instance, long* args) {
        return GCHandledObjects.ObjectToGCHandle(
            ((AdResponse)GCHandledObjects.GCHandleToObject(
                instance)).UrlRedirectChain);
    }

    /// <summary>
    /// Reads the pointer in the first argument slot as a UTF-16 string. `mr` and `my` handle their
    /// strings the same way.
    /// </summary>
    public static unsafe long mq(long instance, long* args) {
        ((AdResponse)GCHandledObjects.GCHandleToObject(instance)).Content =
            Marshal.PtrToStringUni(*(IntPtr*)args);
        return -1;
    }

    public static unsafe long mr(long instance, long* args) {
        ((AdResponse)GCHandledObjects.GCHandleToObject(instance)).DebugInfo =
            Marshal.PtrToStringUni(*(IntPtr*)args);
        return -1;
    }

    /// <summary>
    /// Replaces the whole list with the object behind the handle in the first slot. Any list the
    /// caller held before is no longer the one the response uses.
    /// </summary>
    public static unsafe long ms(long instance, long* args) {
        ((AdResponse)GCHandledObjects.GCHandleToObject(instance)).
            ImpressionUrls =
            (IList<string>)GCHandledObjects.GCHandleToObject(*args);
        return -1;
    }

    public static unsafe long mt(long instance, long* args) {
        ((AdResponse)GCHandledObjects.GCHandleToObject(instance)).
            NoFillUrls =
            (IList<string>)GCHandledObjects.GCHandleToObject(*args);
        return -1;
    }

    /// <summary>
    /// Only the first byte of the argument slot is tested. Any nonzero value becomes true, for
    /// example 1 or 255, and 0 becomes false.
    /// </summary>
    public static unsafe long mu(long instance, long* args) {
        ((AdResponse)GCHandledObjects.GCHandleToObject(instance)).
            PingedImpressions =
            *(sbyte*)args != 0;
        return -1;
    }

    public static unsafe long mv(long instance, long* args) {
        ((AdResponse)GCHandledObjects.GCHandleToObject(instance)).
            PingedTrackings =
            *(sbyte*)args != 0;
        return -1;
    }

    /// <summary>
    /// The cast to `AdRequest` throws if the handle resolves to an object of any other type.
    /// </summary>
    public static unsafe long mw(long instance, long* args) {
        ((AdResponse)GCHandledObjects.GCHandleToObject(instance)).
            Request =
            (AdRequest)GCHandledObjects.GCHandleToObject(*args);
        return -1;
    }

    public static unsafe long mx(long instance, long* args) {
        ((AdResponse)GCHandledObjects.GCHandleToObject(instance)).
            TrackingUrls =
            (IList<string>)GCHandledObjects.GCHandleToObject(*args);
        return -1;
    }

    public static unsafe long my(long instance, long* args) {
        ((AdResponse)GCHandledObjects.GCHandleToObject(instance)).Url =
            Marshal.PtrToStringUni(*(IntPtr*)args);
        return -1;
    }

    public static unsafe long mz(long instance, long* args) {
        ((AdResponse)GCHandledObjects.GCHandleToObject(instance)).
            UrlRedirectChain =
            (IList<string>)GCHandledObjects.GCHandleToObject(*args);
        return -1;
    }
}
}
