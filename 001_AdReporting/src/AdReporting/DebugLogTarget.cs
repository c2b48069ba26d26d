using System;
using System.Diagnostics;
using GoogleAds.Logging;

namespace AdReporting
{
    /// <summary>
    /// Defines a log target which will route messages to the debug output.
    /// </summary>
    internal class DebugLogTarget : TargetBase
    {
        /// <summary>
        /// Renders and writes the log event.
        /// </summary>
        /// <param name="logEvent">Log event.</param>
        public override void Write(LogEventInfo logEvent)
        {
            var layout = "{0:HH:mm:ss}|{1}|{2}|{3}";
            
            string message = String.Format(layout, logEvent.TimeStamp, logEvent.Level, logEvent.Name, logEvent.Message);

            // The exception message and stack trace are appended only when present, so plain
            // events stay on one line.
            if (logEvent.Exception != null)
            {
                message += string.Format(" | Exception: {0}", logEvent.Exception.Message);
            }
            if (logEvent.HasStackTrace)
            {
                message += logEvent.StackTrace.ToString();
            }

            // Debug.WriteLine output is seen only when a debugger is attached.
            Debug.WriteLine(message);
        }
    }
}
