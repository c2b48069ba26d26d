namespace GoogleAds.Logging.Targets
{
    /// <summary>
    /// Defines the interface a target must implement
    /// </summary>
    public interface ITarget
    {
        /// <summary>
        /// Gets or sets the name of the target.
        /// </summary>
        string Name { get; set; }

        /// <summary>
        /// Lets callers know whether Initialize has already run on this target, so it can be run
        /// once before writing.
        /// </summary>
        bool IsInitialized { get; }

        /// <summary>
        /// Initializes the target.
        /// </summary>
        void Initialize();

        /// <summary>
        /// Closes the target and releases any unmanaged resources.
        /// </summary>
        void Finish();

        /// <summary>
        /// Sends the event to the target
        /// </summary>
        void Write(LogEventInfo logEvent);
    }
}
