// The example host: starts the ad service stand-in and the game app on the phone stand-in, then plays
// the phone's user and the game's native engine, one command a line from standard input.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;
using GoogleAds.Debugging;
using Microsoft.Phone.Controls;
using Microsoft.Phone.Shell;
using PhoneDirect3DXamlAppInterop;

namespace GameHost
{
    /// <summary>
    /// Reads commands until quit or the end of input. Engine calls come from this reading thread,
    /// while tap, swipe, dialog buttons, back and return run on the UI dispatcher because they
    /// touch page elements directly.
    /// </summary>
    public static class Program
    {
        /// <summary>
        /// Shown at start and after any unknown command, so it has to stay in step with the switch
        /// in Main.
        /// </summary>
        private const string Commands = "startBanner, showBanner, hideBanner, resetBannerPosition N, showInterstitial, showMore, " +
                                        "openUrl URL, rateThisApp, tap, swipe, copy, report, close, back, return, bridge, quit";

        public static int Main(string[] args)
        {
            var service = new AdServiceStandIn.AdService(refreshRate: 10);
            service.Start(0);
            // The SDK's own addresses reach the stand-in through the proxy setting.
            HttpClient.DefaultProxy = new WebProxy(service.ProxyUri);
            Console.WriteLine("host: ad service stand-in at " + service.ProxyUri);
            // The app's debug output (the SDK's log target and the page's event lines) goes to the console.
            Trace.Listeners.Add(new TextWriterTraceListener(Console.Out));
            Trace.AutoFlush = true;

            var ui = Deployment.Current.Dispatcher;
            // The app is made on the UI thread because its constructor builds the frame and starts
            // navigation.
            ui.Invoke(() => new App());
            // The page sets MainPage.me in its constructor, so this waits until navigation has
            // built it, for at most about ten seconds.
            WaitFor(() => MainPage.me != null);
            Console.WriteLine("host: game started; commands: " + Commands);

            // Plays the native engine; its calls reach the page from this thread, not the UI
            // thread.
            var engine = new WP8CallbackImpl();
            string line;
            while ((line = Console.ReadLine()) != null)
            {
                // Split into at most two parts, so "openUrl a b" keeps "a b" as the argument; a
                // blank line gives no words and is skipped.
                var words = line.Trim().Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
                if (words.Length == 0)
                    continue;
                // Commands without an argument get null; resetBannerPosition with no number then
                // fails in int.Parse and is reported by the catch below.
                string argument = words.Length > 1 ? words[1] : null;
                try
                {
                    switch (words[0])
                    {
                        case "startBanner": engine.startBanner(); break;
                        case "showBanner": engine.showBanner(); break;
                        case "hideBanner": engine.hideBanner(); break;
                        case "resetBannerPosition": engine.resetBannerPosition(int.Parse(argument)); break;
                        case "showInterstitial": engine.showInterstitial(); break;
                        case "showMore": engine.showMore(); break;
                        case "openUrl": engine.openUrl(argument); break;
                        case "rateThisApp": engine.rateThisApp(); break;
                        case "tap": ui.Invoke(() => Tap()); break;
                        case "swipe": ui.Invoke(() => Swipe()); break;
                        // The command word plus "Button" gives the dialog's field name, so copy
                        // becomes copyButton.
                        case "copy": case "report": case "close": ui.Invoke(() => PressDialogButton(words[0] + "Button")); break;
                        case "back": ui.Invoke(() => App.RootFrame.RaiseBackKeyPress()); break;
                        case "return": ui.Invoke(() => PhoneApplicationService.Current.RaiseActivated()); break;
                        // Runs on this reading thread, not the UI thread.
                        case "bridge": NativeBridge.RoundTrip(); break;
                        // Stops the service and exits with 0; reaching the end of input after the
                        // loop does the same.
                        case "quit": service.Stop(); return 0;
                        default: Console.WriteLine("host: unknown command; commands: " + Commands); break;
                    }
                }
                catch (Exception e)
                {
                    // Only synchronous failures land here; work the page queued on the dispatcher
                    // fails later, outside this try.
                    Console.WriteLine("host: " + words[0] + " failed: " + e.Message);
                }
                // Lets the app's answer show before the next command is read.
                Thread.Sleep(1500);
                // State reads the visual tree, so it runs on the UI thread.
                ui.Invoke(() => Console.WriteLine("host: " + State()));
            }
            service.Stop();
            return 0;
        }

        /// <summary>What the phone shows: the page, the banner on it, an open dialog.</summary>
        private static string State()
        {
            // A null Content prints "page " with no type name and makes Descendants yield nothing.
            var page = (DependencyObject)App.RootFrame.Content;
            string state = "page " + page?.GetType().Name;
            // Only the first banner in depth-first order is reported.
            var banner = Descendants(page).OfType<GoogleAds.AdView>().FirstOrDefault();
            if (banner != null)
                state += ", banner " + banner.Visibility + " " + banner.VerticalAlignment;
            return state + (OpenDialog() != null ? ", report dialog open" : "");
        }

        /// <summary>The user's tap on the link of the ad shown on the current page.</summary>
        private static void Tap()
        {
            // When several web browsers are in the tree, the last one in depth-first order is
            // taken.
            var browser = Descendants((DependencyObject)App.RootFrame.Content).OfType<WebBrowser>().LastOrDefault();
            if (browser == null)
            {
                Console.WriteLine("host: no ad shown");
                return;
            }
            Console.WriteLine("host: tap on " + browser.FollowFirstLink());
        }

        /// <summary>A deliberate horizontal swipe over the ad's debug panel: right, back left, right again.</summary>
        private static void Swipe()
        {
            var panel = Descendants((DependencyObject)App.RootFrame.Content).OfType<DebugPanel>().FirstOrDefault();
            if (panel == null)
            {
                Console.WriteLine("host: no ad panel shown");
                return;
            }
            var origin = new Point(100, 40);
            // The origin is a fixed point on the panel; only horizontal translation is reported
            // after it.
            panel.RaiseManipulationStarted(new ManipulationStartedEventArgs { ManipulationOrigin = origin });
            double x = 0;
            // Steps of 10 from 0 to 150, back to 0, then to 150 again give 15 + 15 + 15 = 45 delta
            // events. Each carries the running total in CumulativeManipulation and the 10-pixel
            // step in DeltaManipulation.
            foreach (var target in new[] { 150.0, 0.0, 150.0 })
            {
                while (x != target)
                {
                    // Every target is a multiple of 10 reached from 0, so x hits each one exactly
                    // and the inequality ends the loop.
                    double step = Math.Sign(target - x) * 10;
                    x += step;
                    panel.RaiseManipulationDelta(new ManipulationDeltaEventArgs
                    {
                        CumulativeManipulation = new ManipulationDelta { Translation = new Point(x, 0) },
                        DeltaManipulation = new ManipulationDelta { Translation = new Point(step, 0) }
                    });
                }
            }
            panel.RaiseManipulationCompleted(new ManipulationCompletedEventArgs());
            // Checked right after completion, so the line shows whether the gesture opened the
            // report dialog.
            Console.WriteLine("host: swiped over the ad panel; dialog " + (OpenDialog() != null ? "open" : "closed"));
        }

        private static void PressDialogButton(string name)
        {
            var dialog = OpenDialog();
            if (dialog == null)
            {
                Console.WriteLine("host: no dialog open");
                return;
            }
            ((Button)dialog.FindName(name)).RaiseClick();
            // The clipboard is read after the click to show what the copy button put there.
            if (name == "copyButton")
                Console.WriteLine("host: clipboard: " + Clipboard.GetText());
        }

        private static FrameworkElement OpenDialog()
        {
            // The first open popup whose child is a FrameworkElement counts as the dialog; with no
            // popups the result is null.
            return VisualTreeHelper.GetOpenPopups().Select(p => p.Child).OfType<FrameworkElement>().FirstOrDefault();
        }

        private static IEnumerable<DependencyObject> Descendants(DependencyObject element)
        {
            // A null root yields nothing, which State, Tap and Swipe rely on when no page is
            // shown.
            if (element == null)
                yield break;
            yield return element;
            // Children are probed by index until GetChild throws ArgumentOutOfRangeException,
            // which ends the loop; the order is depth-first, each parent before its children.
            for (int i = 0; ; i++)
            {
                DependencyObject child;
                try
                {
                    child = VisualTreeHelper.GetChild(element, i);
                }
                catch (ArgumentOutOfRangeException)
                {
                    break;
                }
                // One nested iterator per tree level carries each descendant up to the caller.
                foreach (var descendant in Descendants(child))
                    yield return descendant;
            }
        }

        internal static void WaitFor(Func<bool> condition)
        {
            var watch = Stopwatch.StartNew();
            // Polls every 20 ms and gives up after about 10 s, without telling the caller which of
            // the two happened.
            while (!condition() && watch.Elapsed < TimeSpan.FromSeconds(10))
                Thread.Sleep(20);
        }
    }
}
