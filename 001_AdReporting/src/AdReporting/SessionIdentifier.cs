namespace AdReporting
{
    using System;
    using System.Threading;

    /// <summary>
    /// The id of this run of the app and a sequence number that counts the requests made in it.
    /// </summary>
    internal static class SessionIdentifier
    {
        private static readonly string sessionId = Guid.NewGuid().ToString("N");

        private static int sequence;

        public static string GetSessionId()
        {
            return sessionId;
        }

        public static int NextSequence()
        {
            return Interlocked.Increment(ref sequence);
        }
    }
}
