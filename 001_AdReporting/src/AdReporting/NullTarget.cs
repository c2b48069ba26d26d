/*
 * Implements the log target interface with members that do nothing, so written events are
 * discarded; IsInitialized stays false because Initialize never sets it.
 */
using GoogleAds.Logging;
using GoogleAds.Logging.Targets;

namespace AdReporting
{
    /// <summary>
    /// Defines a log target which discards all messages.
    /// </summary>
    internal class NullTarget : ITarget
    {
        public string Name { get; set; }

        public bool IsInitialized { get; private set; }

        public void Initialize()
        {
        }

        public void Write(LogEventInfo logEvent)
        {
        }

        public void Finish()
        {
        }

        public NullTarget()
        {
        }

        protected internal NullTarget(nuint dummy)
        {
        }
    }
}
