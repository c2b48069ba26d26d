/*
 * Shared base for log targets: Initialize marks the target initialized and Finish does nothing, so
 * subclasses supply only Write.
 */
using GoogleAds.Logging;
using GoogleAds.Logging.Targets;

namespace AdReporting
{
    internal abstract class TargetBase : ITarget
    {
        public string Name { get; set; }

        public bool IsInitialized { get; private set; }

        public virtual void Initialize()
        {
            IsInitialized = true;
        }

        public virtual void Finish()
        {
        }

        public abstract void Write(LogEventInfo logEvent);
    }
}
