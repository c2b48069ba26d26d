/*
 * Creates, under the given name, a target that writes events to debug output.
 */
using AdReporting;

namespace GoogleAds.Logging.Targets
{
    public static class Targets
    {
        public static ITarget DebugTarget(string name)
        {
            return new DebugLogTarget { Name = name };
        }
    }
}
