using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using GoogleAds.Logging;
using GoogleAds.Logging.Targets;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace AdReporting.Tests
{
    /// <summary>
    /// The log target of the whole test run. The SDK's loggers copy the target when they are made, so
    /// it is set before any of them is (the module initializer runs before any test code).
    /// </summary>
    public sealed class TestLog : ITarget
    {
        public static readonly TestLog Target = new TestLog();
        private readonly List<LogEventInfo> events = new List<LogEventInfo>();

        [ModuleInitializer]
        internal static void SetUp()
        {
            LogManager.Target = Target;
            LogManager.MinimumLogLevel = LogLevel.Info;
            LogManager.IsStackTraceEnabled = true;
        }

        public string Name { get; set; } = "tests";
        public bool IsInitialized { get; private set; }
        public void Initialize() { IsInitialized = true; }
        public void Finish() { }

        public void Write(LogEventInfo logEvent)
        {
            lock (events) events.Add(logEvent);
        }

        public List<LogEventInfo> Events
        {
            get { lock (events) return events.ToList(); }
        }
    }
}
