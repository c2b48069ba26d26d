using System.Collections.Generic;

namespace AdReporting
{
    /// <summary>
    /// Shared dictionary of values.
    /// </summary>
    internal class SharedDictionary : Dictionary<string, object>
    {
        /// <summary>
        /// Dictionary key for the dataId.
        /// </summary>
        public const string DataIdKey = "dataId";

        /// <summary>
        /// The static constructor creates the single shared instance before first use of the type.
        /// </summary>
        static SharedDictionary ()
        {
            // A plain Dictionary is not thread-safe, so concurrent users of Instance must
            // coordinate themselves.
            Instance = new SharedDictionary ();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="AdReporting.SharedDictionary"/> class.
        /// </summary>
        public SharedDictionary ()
        {
        }

        /// <summary>
        /// Gets the shared instance.
        /// </summary>
        public static SharedDictionary Instance { get; private set; }
    }
}
