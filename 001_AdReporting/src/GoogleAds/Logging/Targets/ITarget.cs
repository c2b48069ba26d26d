namespace GoogleAds.Logging.Targets
{
    /// <summary>
    /// Defines the interface a target must implement
    /// </summary>
    /// <remarks>Defines a destination that log events are written to.</remarks>
    public interface ITarget
    {
        /// <summary>
        /// Gets or sets the name of the target.
        /// </summary>
        /// <remarks>Gets or sets the target name.</remarks>
        // The name is settable, so a target can be renamed after it is created.
        string Name { get; set; }

        /// <summary>
        /// Lets callers know whether Initialize has already run on this target, so it can be run
        /// once before writing.
        /// </summary>
        /// <remarks>Gets a value indicating whether the target is initialized.</remarks>
        // Read-only here; only the implementation decides when this becomes true.
        bool IsInitialized { get; }

        /// <summary>
        /// Initializes the target.
        /// </summary>
        void Initialize();

        /// <summary>
        /// Closes the target and releases any unmanaged resources.
        /// </summary>
        /// <remarks>Finishes the target.</remarks>
        void Finish();

        /// <summary>
        /// Sends the event to the target
        /// </summary>
        /// <remarks>Writes a log event to the target.</remarks>
        void Write(LogEventInfo logEvent);
    }
}
