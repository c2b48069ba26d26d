namespace GoogleAds.Logging.Targets
{
	/// <summary>
	/// Defines a destination that log events are written to.
	/// </summary>
	public interface ITarget
	{
		/// <summary>
		/// Gets or sets the target name.
		/// </summary>
		string Name
		{
			// The name is settable, so a target can be renamed after it is created.
			get;
			set;
		}

		/// <summary>
		/// Gets a value indicating whether the target is initialized.
		/// </summary>
		bool IsInitialized
		{
			// Read-only here; only the implementation decides when this becomes true.
			get;
		}

		/// <summary>
		/// Initializes the target.
		/// </summary>
		void Initialize();

		/// <summary>
		/// Writes a log event to the target.
		/// </summary>
		void Write(LogEventInfo logEvent);

		/// <summary>
		/// Finishes the target.
		/// </summary>
		void Finish();
	}
}
