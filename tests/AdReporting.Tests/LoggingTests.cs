/*
 * Checks the SDK's logging: a log message from an ad page, passed to WebAppMessageHandler, must
 * reach the test log target at Info with a user stack frame. That frame is the first one below the
 * leading SDK frames, even when SDK frames also stand below it, and a stack from a dynamic method,
 * whose frame has no declaring type, gives frame 0. A DebugTarget writes each event as one
 * pipe-separated line to Trace, caught by a temporary listener.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection.Emit;
using GoogleAds.Logging;
using GoogleAds.Logging.Targets;
using Xunit;

namespace AdReporting.Tests
{
    public class LoggingTests
    {
        [Fact]
        public void SdkLoggersWriteToTheTargetFromTheMinimumLevelWithTheCallersFrame()
        {
            // The handler gets null, as only its message dispatch is used here.
            var handler = new WebAppMessageHandler<RefreshingAdInformation>(null);

            // A log message from an ad page: the handler traces the message (below Info) and logs its text at Info.
            handler.DispatchMessage(null, new TextEventArgs { Value = "gmsg://ads/log?string=logging%20works" });

            var events = TestLog.Target.Events.Where(e => e.Name.StartsWith("WebAppMessageHandler")).ToList();
            var logged = Assert.Single(events, e => e.Message == "logging works");
            Assert.Equal(LogLevel.Info, logged.Level);
            // The handler's trace is below Info, so none of its events may appear, showing the
            // minimum level applies.
            Assert.DoesNotContain(events, e => e.Level < LogLevel.Info);
            Assert.True(logged.HasStackTrace);
            // The frame handed to the user is the test method, not an SDK frame.
            Assert.Equal(nameof(SdkLoggersWriteToTheTargetFromTheMinimumLevelWithTheCallersFrame), logged.UserStackFrame.GetMethod().Name);
        }

        [Fact]
        public void UserFrameIsTheFrameBelowTheLeadingSdkFramesWhateverFramesFollowOrLackATypeAbove()
        {
            var handler = new WebAppMessageHandler<RefreshingAdInformation>(null);

            // Called back by the SDK: its frames stand below the caller's frame too.
            EnumerableExtensions.ForEach(new[] { "gmsg://ads/log?string=called%20back" },
                                         message => handler.DispatchMessage(null, new TextEventArgs { Value = message }));

            var logged = Assert.Single(TestLog.Target.Events, e => e.Message == "called back");
            // The user frame is the lambda's method, so its name only has to contain the test's
            // name.
            Assert.Contains(nameof(UserFrameIsTheFrameBelowTheLeadingSdkFramesWhateverFramesFollowOrLackATypeAbove), logged.UserStackFrame.GetMethod().Name);

            // A trace taken in a dynamic method, whose frame has no declaring type.
            var method = new DynamicMethod("trace", typeof(StackTrace), Type.EmptyTypes, typeof(LoggingTests).Module);
            var il = method.GetILGenerator();
            il.Emit(OpCodes.Newobj, typeof(StackTrace).GetConstructor(Type.EmptyTypes));
            il.Emit(OpCodes.Ret);
            var logEvent = new LogEventInfo(LogLevel.Info, "dynamic", "traced", null);
            logEvent.SetStackTrace((StackTrace)method.Invoke(null, null));
            // With that frame at the top, frame 0 is taken as the user frame.
            Assert.Equal(0, logEvent.UserStackFrameNumber);
        }

        [Fact]
        public void DebugTargetWritesOneReadableLinePerEvent()
        {
            var output = new StringWriter();
            var listener = new TextWriterTraceListener(output);
            Trace.Listeners.Add(listener);
            try
            {
                var target = Targets.DebugTarget("ads");
                target.Write(new LogEventInfo(LogLevel.Warn, "AdView", "no fill", new InvalidOperationException("boom")));
                listener.Flush();
            }
            finally
            {
                Trace.Listeners.Remove(listener);
            }

            var line = output.ToString().Trim();
            // The line starts with the time as hh:mm:ss, then the level, logger name and message,
            // and ends with the exception's message.
            Assert.Matches(@"^\d\d:\d\d:\d\d\|Warn\|AdView\|no fill \| Exception: boom$", line);
        }
    }
}
