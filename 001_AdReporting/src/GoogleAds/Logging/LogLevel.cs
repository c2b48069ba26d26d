namespace GoogleAds.Logging
{
	/// <summary>
	/// Defines available log levels.
	/// </summary>
	public enum LogLevel
	{
		/// <summary>
		/// Trace log level.
		/// </summary>
		Trace, 

		/// <summary>
		/// Debug log level.
		/// </summary>
		Debug, 

		/// <summary>
		/// Info log level.
		/// </summary>
		Info, 

		/// <summary>
		/// Warn log level.
		/// </summary>
		Warn, 

		/// <summary>
		/// Error log level.
		/// </summary>
		Error, 

		/// <summary>
		/// Fatal log level.
		/// </summary>
		Fatal
	}
}
