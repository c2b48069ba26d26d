// The game's native side, once, as its engine would use the SDK through Unity's bridge: objects made by
// the generated factories and passed as GC handles, strings as UTF-16 pointers, values in 64-bit slots.
using System;
using System.Runtime.InteropServices;
using GoogleAds;
using GoogleAds.Logging;
using GoogleAds.Logging.Targets;
using UnityEngine.Internal.Types;
using WinRTBridge;

namespace GameHost
{
    /// <summary>
    /// Drives the SDK as native code would: every object crosses as a GC handle, calls pass handles
    /// and 64-bit slots, and results are turned back into objects through Result.
    /// </summary>
    internal static unsafe class NativeBridge
    {
        internal static void RoundTrip()
        {
            // This one request handle is configured below and later passed to LoadAd.
            long request = GCHandledObjects.ObjectToGCHandle(new AdRequestFactory().CreateInstance());
            Call(AdRequest.SetAdUnitIdAbi, request, "bridge-unit");
            // An array crosses as a handle to the managed array; its getter hands one back that is
            // cast to string[].
            Call(AdRequest.SetKeywordsAbi, request, GCHandledObjects.ObjectToGCHandle(new[] { "space", "racing" }));
            Call(AdRequest.SetGenderAbi, request, (long)UserGender.Female);
            // Getters take no arguments, so their argument pointer is null and what they return is
            // a handle.
            Console.WriteLine("bridge: ad unit " + Result(AdRequest.GetAdUnitIdAbi(request, null)));
            Console.WriteLine("bridge: keywords " + string.Join(",", (string[])Result(AdRequest.GetKeywordsAbi(request, null))));
            Console.WriteLine("bridge: gender " + Result(AdRequest.GetGenderAbi(request, null)));

            long interstitial = GCHandledObjects.ObjectToGCHandle(new InterstitialAd("bridge-unit"));
            EventHandler<AdEventArgs> received = (s, e) => Console.WriteLine("bridge: interstitial ReceivedAd");
            // The handler delegate crosses as a handle, like any other object.
            Call(InterstitialAd.SubscribeReceivedAd, interstitial, GCHandledObjects.ObjectToGCHandle(received));
            Call(InterstitialAd.InvokeLoadAd, interstitial, request);

            long target = GCHandledObjects.ObjectToGCHandle(Targets.DebugTarget("native"));
            Call(LogTargetProxy.SetName, target, "native-log");
            Call(LogTargetProxy.InvokeInitialize, target, 0);
            Call(LogTargetProxy.InvokeWrite, target, GCHandledObjects.ObjectToGCHandle(new LogEventInfo(LogLevel.Info, "bridge", "written through the bridge", null)));
            Console.WriteLine("bridge: log target " + Result(LogTargetProxy.GetName(target, null)) +
                              ", initialized " + Result(LogTargetProxy.GetIsInitialized(target, null)));
        }

        /// <summary>
        /// Takes the instance handle and a pointer to the argument slots; for getters the returned
        /// long is the result's handle.
        /// </summary>
        private delegate long Thunk(long instance, long* args);

        private static void Call(Thunk thunk, long instance, long argument)
        {
            // The argument lives in this stack frame, so its pointer is valid only during the
            // thunk call; the thunk's return value is dropped.
            thunk(instance, &argument);
        }

        private static void Call(Thunk thunk, long instance, string argument)
        {
            // fixed pins the string while the thunk reads it, and a null string gives a null
            // pointer; the text must be copied before the thunk returns.
            fixed (char* text = argument)
            {
                Call(thunk, instance, (long)text);
            }
        }

        private static object Result(long handle)
        {
            return GCHandledObjects.GCHandleToObject(handle);
        }
    }
}
