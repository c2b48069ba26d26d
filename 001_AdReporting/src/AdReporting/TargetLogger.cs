/*
 * Turns each call into a LogEventInfo carrying this logger's name and, when enabled, a stack trace
 * taken at the call, then passes it to one target if its level is high enough. The six level-named
 * methods all feed Log(level, message, exception), which builds the event and hands it to the
 * protected Log(LogEventInfo), where the level filter applies. The target, minimum level and
 * stack-trace setting are fixed at construction, and only Name can change afterwards.
 */
using GoogleAds.Logging;
using GoogleAds.Logging.Targets;
using System;
using System.Diagnostics;
using System.IO.IsolatedStorage;
using System.Windows;

namespace AdReporting {
	class TargetLogger : ILogger {
		readonly ITarget target;
		readonly LogLevel minimumLevel;
		readonly bool isStackTraceEnabled;
		string name;

		public TargetLogger (string name, ITarget target, LogLevel minimumLevel, bool isStackTraceEnabled)
		{
			this.target = target;
			this.minimumLevel = minimumLevel;
			this.isStackTraceEnabled = isStackTraceEnabled;
			Name = name;
		}

		protected internal TargetLogger (nuint dummy)
		{
		}

		public string Name { get { return name; } set { name = value; }}

		public void LogTrace (string message, Exception exception = null)
		{
			Log (LogLevel.Trace, message, exception);
		}

		public void LogDebug (string message, Exception exception = null)
		{
			Log (LogLevel.Debug, message, exception);
		}

		public void LogInfo (string message, Exception exception = null)
		{
			Log (LogLevel.Info, message, exception);
		}

		public void LogWarn (string message, Exception exception = null)
		{
			Log (LogLevel.Warn, message, exception);
		}

		public void LogError (string message, Exception exception = null)
		{
			Log (LogLevel.Error, message, exception);
		}

		public void LogFatal (string message, Exception exception = null)
		{
			Log (LogLevel.Fatal, message, exception);
		}

		public void Log (LogLevel level, string message, Exception exception = null)
		{
			var logEvent = new LogEventInfo (level, Name, message, exception);
			// The trace is captured here, ahead of the level check in Log(LogEventInfo), so its
			// first frames are inside this logger.
			if (isStackTraceEnabled) {
				logEvent.SetStackTrace (new StackTrace ());
			}
			Log (logEvent);
		}

		protected void Log (LogEventInfo logEvent)
		{
			// Events whose level compares below minimumLevel are dropped, and events at exactly
			// that level pass.
			if (minimumLevel <= logEvent.Level) {
				target.Write(logEvent);
			}
		}
	}
}
