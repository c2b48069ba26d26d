/*
 * Loads InterstitialAds over an app's page and follows them through showing, dismissal and misuse.
 * Interstitial.Load builds the ad and starts its load in one UI-thread call, then waits off the UI
 * thread for ReceivedAd; Show opens the ad page. Events are recorded under a lock, and any that
 * arrive off the UI thread are tagged, so the exact-list assertions also check the thread. The
 * last test navigates straight to the ad page with an unknown key and records the navigations of a
 * page of its own.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Navigation;
using GoogleAds;
using Microsoft.Phone.Controls;
using Xunit;

namespace AdReporting.Tests
{
    /// <summary>
    /// An InterstitialAd made and loaded on the UI thread over an app's page, as an app does it; its
    /// events in the order they came, each marked if it came off the UI thread.
    /// </summary>
    internal sealed class Interstitial
    {
        public InterstitialAd Ad;
        public PhoneApplicationPage Page;
        public readonly List<string> Events = new List<string>();

        public static Interstitial Load(string unit)
        {
            // The app's page must be up before the ad is made, so Page below can record where a
            // dismissal should return.
            Phone.ShowPage();
            var interstitial = new Interstitial();
            Phone.UI(() =>
            {
                interstitial.Page = (PhoneApplicationPage)Phone.Frame.Content;
                interstitial.Ad = new InterstitialAd(unit);
                interstitial.Ad.ReceivedAd += (s, e) => interstitial.Add("ReceivedAd");
                interstitial.Ad.FailedToReceiveAd += (s, e) => interstitial.Add("FailedToReceiveAd " + e.ErrorCode);
                interstitial.Ad.ShowingOverlay += (s, e) => interstitial.Add("ShowingOverlay");
                interstitial.Ad.DismissingOverlay += (s, e) => interstitial.Add("DismissingOverlay");
                // The wait for ReceivedAd happens outside the UI lambda, leaving the UI thread
                // free to deliver the event.
                interstitial.Ad.LoadAd(new AdRequest());
            });
            Phone.WaitFor(() => interstitial.Events.Contains("ReceivedAd"), "ReceivedAd");
            return interstitial;
        }

        /// <summary>Shows the ad and waits for its page.</summary>
        public DebugPage Show()
        {
            Phone.UI(() => Ad.ShowAd());
            // The ad page is read on the UI thread once the frame shows it.
            Phone.WaitFor(() => Phone.Frame.Content is DebugPage, "the ad page");
            return Phone.UI(() => (DebugPage)Phone.Frame.Content);
        }

        private void Add(string ev)
        {
            // Events can arrive from any thread, so the list is locked; an event off the UI thread
            // gets a suffix and makes the expected list fail.
            lock (Events)
                Events.Add(Deployment.Current.Dispatcher.CheckAccess() ? ev : ev + " (off the UI thread)");
        }
    }

    public class InterstitialTests
    {
        [Fact]
        public void ShownInterstitialOpensTheAdPageAndTheBackKeyDismissesIt()
        {
            var interstitial = Interstitial.Load("interstitial-unit");
            // An interstitial requests the interstitial_mb format.
            Assert.Contains(Phone.Hits("/creative"), h => h.Contains("ad_unit=interstitial-unit") && h.Contains("format=interstitial_mb"));

            var page = interstitial.Show();

            // The ad is a ScriptBrowser held in the ad page's debugPanel.
            var ad = Assert.IsType<ScriptBrowser>(Phone.UI(() => page.debugPanel.Content));
            Assert.Contains("unit interstitial-unit", Phone.UI(() => ad.SourceCode));
            Phone.WaitFor(() => Phone.Hits("/ping?event=impression").Count(h => h.EndsWith("unit=interstitial-unit")) == 2, "impression pings");
            Phone.UI(() => Phone.Frame.RaiseBackKeyPress());
            Phone.WaitFor(() => Phone.Frame.Content == interstitial.Page, "the app's page again");
            Phone.Settle();
            Assert.Equal(new[] { "ReceivedAd", "ShowingOverlay", "DismissingOverlay" }, interstitial.Events);
            // After settling, still two impression pings: dismissing sends no further one.
            Assert.Equal(2, Phone.Hits("/ping?event=impression").Count(h => h.EndsWith("unit=interstitial-unit")));
        }

        [Fact]
        public void SecondShowIsAStaleInterstitialAndOpensNoSecondPage()
        {
            var interstitial = Interstitial.Load("stale-unit");
            interstitial.Show();

            // A second show of the same ad is reported as StaleInterstitial and opens no page.
            Phone.UI(() => interstitial.Ad.ShowAd());

            Phone.Settle();
            Assert.Equal(new[] { "ReceivedAd", "ShowingOverlay", "FailedToReceiveAd StaleInterstitial" }, interstitial.Events);
            // One back key returns to the app's page: only one ad page was opened.
            Phone.UI(() => Phone.Frame.RaiseBackKeyPress());
            Phone.WaitFor(() => Phone.Frame.Content == interstitial.Page, "the app's page again");
        }

        [Fact]
        public void AdPageOpenedWithAnUnknownKeyGoesBackAtOnce()
        {
            Phone.Start();
            var page = new RecordingPage();
            Phone.UI(() => Phone.Frame.Content = page);

            // An unknown key makes DebugPage go back at once.
            Phone.UI(() => Phone.Frame.Navigate(new Uri("/DebugPage.xaml?debugConsoleStateIndex=nokey", UriKind.Relative)));

            Phone.Settle();
            Assert.Same(page, Phone.UI(() => Phone.Frame.Content));
            // The page is left for DebugPage and navigated to again, with the same page instance
            // back in the frame.
            Assert.Equal(new[] { "from DebugPage", "to" }, page.Navigations);
        }

        private sealed class RecordingPage : PhoneApplicationPage
        {
            public readonly List<string> Navigations = new List<string>();

            protected override void OnNavigatedFrom(NavigationEventArgs e)
            {
                // In OnNavigatedFrom, e.Content is the page being navigated to, so its type name
                // shows where the frame went.
                Navigations.Add("from " + e.Content.GetType().Name);
            }

            protected override void OnNavigatedTo(NavigationEventArgs e)
            {
                Navigations.Add("to");
            }
        }
    }
}
