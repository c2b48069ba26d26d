/*
 * Hands out loggers from a static cache and holds the process-wide target, minimum level and
 * stack-trace flag used to build them. Each new logger copies the current settings, so later
 * changes to them reach only loggers created afterwards.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using AdReporting;
using GoogleAds.Logging.Targets;

namespace GoogleAds.Logging {
	public sealed class LogManager {

		static readonly Dictionary<NamedType, ILogger> loggers = new Dictionary<NamedType, ILogger>();
		static ITarget target;
		static LogLevel minimumLogLevel;
		static bool isStackTraceEnabled;

		static LogManager ()
		{
			// Starts with a NullTarget so Target is non-null before anything is configured.
			Target = new NullTarget ();
		}

		internal LogManager (nuint dummy)
		{
		}

		public static ITarget Target { get { return target; } set { target = value; }}
		public static LogLevel MinimumLogLevel { get { return minimumLogLevel; } set { minimumLogLevel = value; }}
		public static bool IsStackTraceEnabled { get { return isStackTraceEnabled; } set { isStackTraceEnabled = value; }}

		internal static ILogger GetLogger (string loggerName)
		{
			// Loggers requested by name alone all share typeof(LogManager) as the type part of
			// their key.
			return GetLogger (loggerName, typeof (LogManager));
		}

		internal static ILogger GetLogger (Type type)
		{
			return GetLogger (GetTypeName(type), type);
		}

		internal static string GetTypeName (Type type)
		{
			string loggerName = type.Name;
			if (type.GenericTypeArguments.Length > 0) {
				// For List<int>, Type.Name is "List`1" and the argument gives "Int32", so the name
				// becomes "List`1<Int32>".
				loggerName = loggerName + "<" + string.Join (",", from t in type.GenericTypeArguments select GetTypeName (t)) + ">";
			}
			return loggerName;
		}
		private static ILogger GetLogger (string name, Type type)
		{
			var namedType = new NamedType ();
			namedType.Name = name;
			namedType.Type = type;
			ILogger logger;
			var found = loggers.TryGetValue (namedType, out logger);
			if (found) {
				return logger;
			}
			logger = new TargetLogger (name, Target, MinimumLogLevel, IsStackTraceEnabled);
			loggers [namedType] = logger;
			return logger;
		}
		internal static void Shutdown ()
		{
			Target.Finish ();
		}
	}
}
