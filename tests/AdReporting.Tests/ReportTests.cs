/*
 * Drives an ad's debug panel with simulated horizontal swipes and checks when the report dialog
 * opens and what its buttons do. Each test loads an ad under a unit of its own, finds the panel,
 * swipes, then looks for the dialog among the open popups. Swipes, lookups and button presses all
 * run on the UI thread through Phone.UI. The results are read from the service's recorded hits,
 * the shared test log and the clipboard.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using GoogleAds;
using GoogleAds.Debugging;
using GoogleAds.Logging;
using Xunit;

namespace AdReporting.Tests
{
    public class ReportTests
    {
        /// <summary>The user's finger over the panel: right and left through the given offsets in 10 px steps.</summary>
        private static void Swipe(DebugPanel panel, params double[] targets)
        {
            // All events are raised inside one UI-thread call, so the gesture arrives whole. x
            // stops only on a target it lands on exactly, so each target must be a multiple of 10
            // away from 0 or the loop never ends. For example, 150, 0, 150 gives 15 deltas out, 15
            // back and 15 out again, 45 in all.
            Phone.UI(() =>
            {
                panel.RaiseManipulationStarted(new ManipulationStartedEventArgs { ManipulationOrigin = new Point(100, 40) });
                double x = 0;
                foreach (var target in targets)
                {
                    while (x != target)
                    {
                        double step = Math.Sign(target - x) * 10;
                        x += step;
                        // The cumulative translation carries x, the total offset from the start,
                        // while the delta carries only this step's ±10.
                        panel.RaiseManipulationDelta(new ManipulationDeltaEventArgs
                        {
                            CumulativeManipulation = new ManipulationDelta { Translation = new Point(x, 0) },
                            DeltaManipulation = new ManipulationDelta { Translation = new Point(step, 0) }
                        });
                    }
                }
                panel.RaiseManipulationCompleted(new ManipulationCompletedEventArgs());
            });
        }

        private static ReportDialog OpenDialog()
        {
            // SingleOrDefault gives null when no dialog is open and throws if two are.
            return Phone.UI(() => VisualTreeHelper.GetOpenPopups().Select(p => p.Child).OfType<ReportDialog>().SingleOrDefault());
        }

        private static void Press(ReportDialog dialog, string button)
        {
            Phone.UI(() => ((Button)dialog.FindName(button)).RaiseClick());
        }

        private static DebugPanel PanelOf(Banner banner)
        {
            return Phone.UI(() => Phone.Descendants(banner.View).OfType<DebugPanel>().Single());
        }

        [Fact]
        public void DeliberateSwipeOpensTheDialogWhoseReportIsPostedAndItsAnswerLogged()
        {
            var banner = Banner.Show("report-unit", AdFormats.Banner);
            banner.WaitFor("ReceivedAd");

            // Out, back to the start and out again; the short and hesitant cases in the next test
            // stop before the last leg or the last two and keep the dialog closed.
            Swipe(PanelOf(banner), 150, 0, 150);

            var dialog = OpenDialog();
            Assert.NotNull(dialog);
            string text = Phone.UI(() => dialog.ViewModel.AdInformation.DebugInfo);
            Assert.Contains("unit report-unit", text);
            Press(dialog, "reportButton");
            // Matching the whole debug text in the message means the wait passes only once the
            // reply to this very report is logged.
            Phone.WaitFor(() => TestLog.Target.Events.Any(e => e.Name.StartsWith("AdReportClient") && e.Level == LogLevel.Info
                                                               && e.Message.Contains("report received: " + text)), "the logged answer");
            // Single also fails if the report was posted twice.
            var report = Assert.Single(Phone.Service.Hits, h => h.PathAndQuery == "/report");
            Assert.Equal("POST", report.Method);
            Assert.Equal("{\"debugHeader\":\"" + text + "\"}", report.Body);
            Press(dialog, "closeButton");
            Assert.Empty(Phone.UI(() => VisualTreeHelper.GetOpenPopups()));
        }

        [Fact]
        public void ShortOrHesitantSwipeLeavesTheDialogClosed()
        {
            var banner = Banner.Show("short-swipe-unit", AdFormats.Banner);
            banner.WaitFor("ReceivedAd");
            var panel = PanelOf(banner);

            Swipe(panel, 150);
            Assert.Null(OpenDialog());
            Swipe(panel, 150, 0);
            Assert.Null(OpenDialog());
        }

        [Fact]
        public void FirstSwipeThatGoesBackPastItsStartAndOnAgainOpensTheDialog()
        {
            var banner = Banner.Show("first-swipe-unit", AdFormats.Banner);
            banner.WaitFor("ReceivedAd");

            // Going back to -10 crosses the starting point by one step before going out again to
            // 110.
            Swipe(PanelOf(banner), 110, -10, 110);

            var dialog = OpenDialog();
            Assert.NotNull(dialog);
            Press(dialog, "closeButton");
        }

        [Fact]
        public void CopyPutsTheDebugTextOnTheClipboardAndTheBackKeyClosesTheDialogNotThePage()
        {
            var interstitial = Interstitial.Load("copy-unit");
            var page = interstitial.Show();
            Swipe(Phone.UI(() => page.debugPanel), 150, 0, 150);
            var dialog = OpenDialog();

            Press(dialog, "copyButton");

            Assert.Contains("unit copy-unit", Phone.UI(() => Clipboard.GetText()));
            Phone.UI(() => Phone.Frame.RaiseBackKeyPress());
            // Settle gives a back key handled twice time to show up as a second navigation before
            // the page is checked.
            Phone.Settle();
            Assert.Same(page, Phone.UI(() => Phone.Frame.Content));
            Assert.Null(OpenDialog());
            // The dialog gone, the next back key leaves the ad page.
            Phone.UI(() => Phone.Frame.RaiseBackKeyPress());
            Phone.WaitFor(() => Phone.Frame.Content == interstitial.Page, "the app's page again");
        }
    }
}
