using System;
using System.Threading.Tasks;
using GoogleAds.Logging;

namespace AdReporting
{
    /// <summary>
    /// Web view based user-agent retriever.
    /// </summary>
    internal static class UserAgentProvider
    {
        /// <summary>
        /// The logger instance for this class.
        /// </summary>
        static ILogger logger = LogManager.GetLogger(typeof(UserAgentProvider));

        /// <summary>
        /// A null web view html to speed up loading.
        /// </summary>
        const string NULL_HTML = "<!DOCTYPE html><html><body></body></html>";

        /// <summary>
        /// The java script to use for accessing the system user-agent.
        /// </summary>
        const string FETCH_UA_JAVASCRIPT = "(function() {\r\n                 return navigator.userAgent;\r\n               })();";

        /// <summary>
        /// Object for lock statements.
        /// </summary>
        static object lockObj = new object();

        /// <summary>
        /// The user-agent value.
        /// </summary>
        static Task<string> userAgentTask;

        /// <summary>
        /// Gets the user-agent task.
        /// </summary>
        public static Task<string> GetUserAgentAsync()
        {
            // The lock ensures only one load starts even when several threads ask at once.
            lock (lockObj) {
                if (userAgentTask == null) {
                    userAgentTask = StartUserAgentLoad();
                }
            }
            // All callers share the same task, so the page is loaded once and its result reused.
            return userAgentTask;
        }

        /// <summary>
        /// Creates a new user-agent task and sets the userAgentTask instance.
        /// </summary>
        static Task<string> StartUserAgentLoad()
        {
            var tcs = new TaskCompletionSource<string>();
            // Also assigned by the caller under the lock; this assignment happens inside that
            // lock.
            userAgentTask = tcs.Task;
            // The browser control must be created on the UI thread, so the work is posted there.
            UISyncContext.Post(() => {
                try {
                    ScriptBrowser webView = new ScriptBrowser();
                    // The handler is attached before loading so the completion event cannot be
                    // missed.
                    webView.LoadCompleted += delegate {
                        string userAgent;
                        try {
                            userAgent = webView.EvaluateScript(FETCH_UA_JAVASCRIPT);
                        }  catch (Exception e) {
                            logger.LogFatal("Unable to retrieve userAgent, continuing without it.", e);
                            userAgent = ResourceStrings.ReadString(6453);
                        }
                        // Both paths complete the task, so awaiting callers never hang on a script
                        // failure.
                        tcs.SetResult(userAgent);
                    };
                    webView.LoadHtml(NULL_HTML);
                } catch (Exception e) {
                    logger.LogFatal("Unable to retrieve userAgent, continuing without it.", e);
                    // Construction or load failures complete the task with the same fallback
                    // string.
                    tcs.SetResult(ResourceStrings.ReadString(6453));
                }
            });
            return tcs.Task;
        }

        /// <summary>
        /// Override the userAgent.
        /// </summary>
        public static void SetUserAgent(string userAgent)
        {
            lock (lockObj) {
                // Replaces any pending or finished load; later callers get this value, while
                // earlier awaiters keep the original task.
                userAgentTask = Task.FromResult(userAgent);
            }
        }
    }
}
