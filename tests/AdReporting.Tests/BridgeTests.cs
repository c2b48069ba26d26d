/*
 * Calls SDK objects the way the game's native side does: objects travel as GCHandledObjects
 * handles, strings as pointers to pinned UTF-16 text, and each argument sits in a 64-bit slot
 * whose address is passed to a thunk. Setter and invoke thunks must return -1, which Call asserts;
 * getter thunks are called with a null argument pointer and return a handle that Result resolves.
 * The first test builds a request, loads an interstitial through a subscribed handler and writes a
 * log event through a target, with a trace listener catching the output; the second checks how
 * thunks read null strings, one-byte flags and enums.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using GoogleAds;
using GoogleAds.Logging;
using GoogleAds.Logging.Targets;
using UnityEngine.Internal.Types;
using WinRTBridge;
using Xunit;

namespace AdReporting.Tests
{
    /// <summary>The game's native side: objects as GC handles, strings as UTF-16 pointers, values in 64-bit slots.</summary>
    public unsafe class BridgeTests
    {
        /// <summary>
        /// The first parameter is the instance's handle and the second points at the argument
        /// slots; the return is -1 or a result handle.
        /// </summary>
        private delegate long Thunk(long instance, long* args);

        [Fact]
        public void NativeSideMakesAndCallsSdkObjectsThroughFactoriesAndThunks()
        {
            Phone.Start();
            // The factory's CreateInstance makes the request, and only its handle is used from
            // here on.
            long request = GCHandledObjects.ObjectToGCHandle(new AdRequestFactory().CreateInstance());
            Call(AdRequest.SetAdUnitIdAbi, request, "bridge-request");
            // An array argument is passed as a handle to the array itself.
            Call(AdRequest.SetKeywordsAbi, request, GCHandledObjects.ObjectToGCHandle(new[] { "space", "racing" }));
            // An enum travels as its numeric value in the slot.
            Call(AdRequest.SetGenderAbi, request, (long)UserGender.Female);
            Assert.Equal("bridge-request", Result(AdRequest.GetAdUnitIdAbi(request, null)));
            Assert.Equal(new[] { "space", "racing" }, Result(AdRequest.GetKeywordsAbi(request, null)));
            Assert.Equal(UserGender.Female, Result(AdRequest.GetGenderAbi(request, null)));

            // The interstitial is built on the UI thread, as an app builds it, before it is handed
            // out as a handle.
            long interstitial = GCHandledObjects.ObjectToGCHandle(Phone.UI(() => new InterstitialAd("bridge-interstitial")));
            int received = 0;
            // Interlocked keeps the count exact whichever thread raises the event.
            EventHandler<AdEventArgs> handler = (s, e) => Interlocked.Increment(ref received);
            // The handler delegate is itself passed as a handle, so native code can subscribe
            // without a managed reference.
            Call(InterstitialAd.SubscribeReceivedAd, interstitial, GCHandledObjects.ObjectToGCHandle(handler));
            // The load thunk takes the request's handle as its one argument.
            Call(InterstitialAd.InvokeLoadAd, interstitial, request);
            Phone.WaitFor(() => received == 1, "ReceivedAd through the subscribed handle");
            Assert.Contains(Phone.Hits("/creative"), h => h.Contains("ad_unit=bridge-interstitial"));

            var output = new StringWriter();
            var listener = new TextWriterTraceListener(output);
            // DebugTarget output reaches Trace, so a listener on a StringWriter captures it; the
            // finally block removes it so later tests do not write into it.
            Trace.Listeners.Add(listener);
            try
            {
                long target = GCHandledObjects.ObjectToGCHandle(Targets.DebugTarget("native"));
                Call(LogTargetProxy.SetName, target, "native-log");
                // Initialize takes no value, but its slot still holds 0.
                Call(LogTargetProxy.InvokeInitialize, target, 0);
                Call(LogTargetProxy.InvokeWrite, target, GCHandledObjects.ObjectToGCHandle(new LogEventInfo(LogLevel.Info, "bridge", "written through the bridge", null)));
                Assert.Equal("native-log", Result(LogTargetProxy.GetName(target, null)));
                Assert.Equal(true, Result(LogTargetProxy.GetIsInitialized(target, null)));
                // Flushing before the listener is removed makes sure the written line is in the
                // StringWriter.
                listener.Flush();
            }
            finally
            {
                Trace.Listeners.Remove(listener);
            }
            // The level, logger name and message must appear pipe-separated.
            Assert.Contains("|Info|bridge|written through the bridge", output.ToString());
        }

        [Fact]
        public void ThunksReadNullStringPointersOneByteFlagsAndEnumsFromTheLow32Bits()
        {
            var request = new AdRequest { AdUnitId = "set before" };
            long handle = GCHandledObjects.ObjectToGCHandle(request);
            // A zero pointer sets AdUnitId to null, overwriting the earlier value.
            Call(AdRequest.SetAdUnitIdAbi, handle, 0L);
            Assert.Null(request.AdUnitId);

            // Only the low byte is read: 0x0100 has a zero low byte and gives false, while 0x01
            // gives true.
            Call(AdRequest.SetForceTestingAbi, handle, 0x0100L);
            Assert.False(request.ForceTesting);
            Call(AdRequest.SetForceTestingAbi, handle, 0x01L);
            Assert.True(request.ForceTesting);

            // A view model made by its factory, raising a change before anyone listens.
            long observable = GCHandledObjects.ObjectToGCHandle(new UnityTypeHandle1199().CreateInstance());
            // Raising a change before any handler is attached must still return -1.
            Call(ObservableBase.ProxyRaisePropertyChanged, observable, "AdInformation");

            long args = GCHandledObjects.ObjectToGCHandle(new AdErrorEventArgs());
            // The high 32 bits are filled with 0x7FFFFFFF and the low 32 hold NoFill; reading back
            // NoFill shows only the low half is used.
            Call(AdErrorEventArgs.SetErrorCodeAbi, args, (0x7FFFFFFFL << 32) | (long)AdErrorCode.NoFill);
            Assert.Equal(AdErrorCode.NoFill, Result(AdErrorEventArgs.GetErrorCodeAbi(args, null)));
        }

        /// <summary>
        /// The local argument's address serves as a one-slot argument array; the thunk must return
        /// -1.
        /// </summary>
        private static void Call(Thunk thunk, long instance, long argument)
        {
            Assert.Equal(-1L, thunk(instance, &argument));
        }

        private static void Call(Thunk thunk, long instance, string argument)
        {
            // The string stays pinned only inside this block, so the pointer is valid just for the
            // thunk call.
            fixed (char* text = argument)
            {
                Call(thunk, instance, (long)text);
            }
        }

        /// <summary>
        /// Turns a result handle back into its object; a handle of 0 gives null.
        /// </summary>
        private static object Result(long handle)
        {
            return GCHandledObjects.GCHandleToObject(handle);
        }
    }
}
