// Stand-in for the ad service, run on its own:
//   dotnet run --project stubs/AdService -- [--port 8080] [--unfilled UNIT]... [--refresh-rate SECONDS] [--interstitial-timeout SECONDS]
// It prints its proxy address; point http_proxy at it so the SDK's addresses reach it. Ctrl+C (or SIGTERM) stops it.
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Threading;

namespace AdServiceStandIn
{
    internal static class Program
    {
        private static int Main(string[] args)
        {
            int port = 0;
            int refreshRate = 0;
            int interstitialTimeout = 60;
            var unfilled = new List<string>();
            for (int i = 0; i < args.Length; i++)
            {
                string value = i + 1 < args.Length ? args[i + 1] : null;
                bool known = value != null;
                switch (args[i])
                {
                    case "--port":
                        known = known && int.TryParse(value, out port);
                        break;
                    case "--unfilled":
                        if (known) unfilled.Add(value);
                        break;
                    case "--refresh-rate":
                        known = known && int.TryParse(value, out refreshRate);
                        break;
                    case "--interstitial-timeout":
                        known = known && int.TryParse(value, out interstitialTimeout);
                        break;
                    default:
                        known = false;
                        break;
                }
                if (!known)
                {
                    Console.Error.WriteLine("usage: AdService [--port N] [--unfilled UNIT]... [--refresh-rate SECONDS] [--interstitial-timeout SECONDS]");
                    return 2;
                }
                i++;
            }

            using (var service = new AdService(unfilled, refreshRate, interstitialTimeout))
            {
                service.Start(port);
                Console.WriteLine("ad service: listening on " + service.ProxyUri + " (use it as proxy: http_proxy=" + service.ProxyUri + ")");
                if (unfilled.Count > 0)
                {
                    Console.WriteLine("ad service: no fill for " + string.Join(", ", unfilled));
                }
                Console.WriteLine("ad service: press Ctrl+C to stop");
                var stop = new ManualResetEventSlim();
                Action<PosixSignalContext> onSignal = context => { context.Cancel = true; stop.Set(); };
                using (PosixSignalRegistration.Create(PosixSignal.SIGINT, onSignal))
                using (PosixSignalRegistration.Create(PosixSignal.SIGTERM, onSignal))
                {
                    stop.Wait();
                }
            }
            return 0;
        }
    }
}
