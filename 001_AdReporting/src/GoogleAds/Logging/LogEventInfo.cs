/*
 * Holds one log record whose values cannot change from outside: the level, logger name, message,
 * optional exception, a UTC timestamp taken at construction, and optionally a stack trace.
 * SetStackTrace stores the trace and at once works out which frame is the caller's by skipping the
 * leading frames declared in this assembly, and UserStackFrame reads that frame back.
 */
using System;
using System.Diagnostics;
using System.Reflection;

namespace GoogleAds.Logging {
	public sealed class LogEventInfo {
		string name;
		string message;
		Exception exception;
		DateTimeOffset timeStamp;
		LogLevel level;
		StackTrace stackTrace;
		int userStackFrameNumber;

		public LogEventInfo (LogLevel logLevel, string loggerName, string message, Exception ex)
		{
			Level = logLevel;
			Name = loggerName;
			Message = message;
			Exception = ex;
			TimeStamp = DateTimeOffset.UtcNow;
		}

		internal LogEventInfo (nuint dummy)
		{
		}

		public string Name { get { return name; } private set { name = value; } }
		public string Message { get { return message; } private set { message = value; } }
		public Exception Exception { get { return exception; } private set { exception = value; } }
		public DateTimeOffset TimeStamp { get { return timeStamp; } private set { timeStamp = value; } }

		public LogLevel Level { get { return level; } private set { level = value; } }
		public bool HasStackTrace { get { return StackTrace != null; } }
		public StackTrace StackTrace { get { return stackTrace; } private set { stackTrace = value; } }

		/// <summary>
		/// Null when no trace was set; when every frame belongs to this assembly the index equals
		/// FrameCount and GetFrame returns null for it.
		/// </summary>
		public StackFrame UserStackFrame {
			get {
				if (StackTrace == null) {
					return null;
				}
				return StackTrace.GetFrame (UserStackFrameNumber);
			}
		}

		public int UserStackFrameNumber { get { return userStackFrameNumber; } private set { userStackFrameNumber = value; } }

		public void SetStackTrace (StackTrace stackTrace)
		{
			StackTrace = stackTrace;
			// Must run after the assignment above, because the count reads its frames through the
			// StackTrace property.
			UserStackFrameNumber = CalculateUserStackFrameNumber (stackTrace);
		}

		/// <summary>
		/// Counts the leading frames whose declaring type lies in this assembly. If the first three
		/// frames are logging frames, the result is 3, which is the index of the first frame after them.
		/// </summary>
		int CalculateUserStackFrameNumber (StackTrace trace)
		{
			int count = 0;
			for(int i = 0; i < trace.FrameCount; i++) {
				var frame = StackTrace.GetFrame (i);
				var method = frame.GetMethod ();
				// Frames with no declaring type give a null assembly, which never equals this one,
				// so counting stops at such a frame.
				var assembly = method.DeclaringType != null ? method.DeclaringType.Assembly : null;
				if (!IsLoggingAssembly (assembly)) {
					break;
				}
				++count;
			}
			return count;
		}

		bool IsLoggingAssembly (Assembly assembly)
		{
			return typeof (LogEventInfo).Assembly.Equals(assembly);
		}
	}
}
