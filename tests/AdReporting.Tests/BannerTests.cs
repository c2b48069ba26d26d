/*
 * Shows AdViews on a page and checks what each reports and requests: Banner.Show builds the view
 * on the UI thread, records its events as strings in arrival order and sizes it last, which starts
 * the first load. The tests then wait on those strings, on the ScriptBrowser children of the
 * view's AdGrid and on the requests the ad service has seen through Phone.Hits. Tests that need
 * another service point the default web proxy at it and, in a finally block, put Phone.Service
 * back, so later tests reach the shared service again. The size test also swaps the default thread
 * culture and resets it to null afterwards.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Net;
using System.Windows.Controls;
using AdServiceStandIn;
using GoogleAds;
using GoogleAds.Logging;
using Microsoft.Phone.Controls;
using Microsoft.Phone.Shell;
using Windows.System;
using Xunit;

namespace AdReporting.Tests
{
    /// <summary>An AdView on a page as an app puts it there; its events in the order they came.</summary>
    internal sealed class Banner
    {
        public AdView View;
        public readonly List<string> Events = new List<string>();

        /// <summary>
        /// With format left null, View.Format is never set and the requested size follows the
        /// view's own size: the size test expects 480 by 120 to ask for format=320x80.
        /// </summary>
        public static Banner Show(string unit, AdFormats? format = null, double width = 480, double height = 80)
        {
            // The grid is fetched outside the UI lambda and captured by it, so the view is added
            // to the page that ShowPage put up.
            var grid = Phone.ShowPage();
            return Phone.UI(() =>
            {
                var banner = new Banner { View = new AdView { AdUnitID = unit } };
                if (format != null)
                    banner.View.Format = format;
                // Every handler is attached before the view joins the grid and gets its size, so
                // events from the first load cannot be missed.
                banner.View.ReceivedAd += (s, e) => banner.Events.Add("ReceivedAd");
                // The error code is kept in the string, so tests can tell a NoFill failure from a
                // NetworkError.
                banner.View.FailedToReceiveAd += (s, e) => banner.Events.Add("FailedToReceiveAd " + e.ErrorCode);
                banner.View.LeavingApplication += (s, e) => banner.Events.Add("LeavingApplication");
                banner.View.DismissingOverlay += (s, e) => banner.Events.Add("DismissingOverlay");
                // The view is in the visual tree before its size is set, so the load started by
                // the size change runs with the view already on the page.
                grid.Children.Add(banner.View);
                // The first size change starts the first load.
                banner.View.Width = width;
                banner.View.Height = height;
                return banner;
            });
        }

        /// <summary>
        /// Each read takes a fresh list on the UI thread, so it reflects the grid at that moment,
        /// for instance after a refresh's cross-fade.
        /// </summary>
        public List<ScriptBrowser> AdViews
        {
            get { return Phone.UI(() => View.AdGrid.Children.OfType<ScriptBrowser>().ToList()); }
        }

        /// <summary>
        /// Counts matching entries, so a count of 2 waits for the second occurrence of the same
        /// event, as the refresh test needs.
        /// </summary>
        public void WaitFor(string ev, int count = 1)
        {
            Phone.WaitFor(() => Events.Count(e => e == ev) >= count, ev);
        }
    }

    public class BannerTests
    {
        [Fact]
        public void BannerLoadsShowsItsAdAndPingsItsImpressions()
        {
            var banner = Banner.Show("banner-unit", AdFormats.Banner);

            banner.WaitFor("ReceivedAd");
            // One child at full opacity means the ad is fully shown, not still fading in.
            Phone.WaitFor(() => banner.View.AdGrid.Children.Count == 1 && banner.View.AdGrid.Children[0].Opacity == 1, "the ad in the grid");
            var ad = Assert.Single(banner.AdViews);
            Assert.Contains("unit banner-unit", Phone.UI(() => ad.SourceCode));
            // Exactly two impression pings are required; the EndsWith match keeps pings for other
            // units out of the count.
            Phone.WaitFor(() => Phone.Hits("/ping?event=impression").Count(h => h.EndsWith("unit=banner-unit")) == 2, "impression pings");
            // A Banner format asks for 320x50 whatever the view's size.
            Assert.Contains(Phone.Hits("/creative"), h => h.Contains("ad_unit=banner-unit") && h.Contains("format=320x50"));
            // Settling first lets any late event arrive, so the list assertion proves ReceivedAd
            // was the only one.
            Phone.Settle();
            Assert.Equal(new[] { "ReceivedAd" }, banner.Events);
        }

        [Fact]
        public void TapInTheAdPingsClicksOpensTheLauncherAndTheReturnIsReported()
        {
            var banner = Banner.Show("click-unit", AdFormats.Banner);
            banner.WaitFor("ReceivedAd");
            Phone.WaitFor(() => banner.AdViews.Count == 1, "the ad in the grid");

            // The link the tap followed must be the URI handed to the launcher.
            var link = Phone.UI(() => banner.AdViews[0].browser.FollowFirstLink());

            banner.WaitFor("LeavingApplication");
            Assert.Contains(link, Launcher.LaunchedUris);
            Phone.WaitFor(() => Phone.Hits("/ping?event=click&unit=click-unit").Count == 1, "click ping");
            // The click goes out as a ping only; no /click request is made for this unit.
            Assert.Empty(Phone.Hits("/click?unit=click-unit"));
            // Raising Activated plays the return to the app, which the view reports as
            // DismissingOverlay.
            Phone.UI(() => PhoneApplicationService.Current.RaiseActivated());
            banner.WaitFor("DismissingOverlay");
            Assert.Equal(new[] { "ReceivedAd", "LeavingApplication", "DismissingOverlay" }, banner.Events);
        }

        [Fact]
        public void NoFillIsReportedOnceAndPingsTheNoFillUrlsWithTheMacrosExpanded()
        {
            var banner = Banner.Show(Phone.NoFillUnit, AdFormats.Banner);

            banner.WaitFor("FailedToReceiveAd NoFill");
            Phone.WaitFor(() => Phone.Hits("/ping?event=nofill").Any(h => h.Contains("unit=" + Phone.NoFillUnit)), "no-fill ping");
            var ping = Phone.Hits("/ping?event=nofill").Last();
            // No macro is left unexpanded anywhere in the ping.
            Assert.DoesNotContain("%%", ping);
            // The regex pins the ping's tail: a 32-digit lowercase hex session, a numeric seq, an
            // uppercase hex udid and empty x and ts values at the very end.
            Assert.Matches("sdk=afma-sdk-w-v6\\.3\\.0&session=[0-9a-f]{32}&seq=[0-9]+&udid=[0-9A-F]+&x=&ts=$", ping);
            Phone.Settle();
            Assert.Equal(new[] { "FailedToReceiveAd NoFill" }, banner.Events);
            // No fill puts no ScriptBrowser in the grid.
            Assert.Empty(banner.AdViews);
        }

        [Fact]
        public void UnreachableAdServiceIsANetworkError()
        {
            // The service is started and stopped at once, so its ProxyUri names an endpoint where
            // nothing answers.
            var closed = new AdService(log: System.IO.TextWriter.Null);
            closed.Start(0);
            closed.Stop();
            // The URL-builder page still loads; the ad request itself finds nobody there.
            WebRequest.DefaultWebProxy = new WebProxy(closed.ProxyUri);
            try
            {
                var banner = Banner.Show("unreachable-unit", AdFormats.Banner);
                banner.WaitFor("FailedToReceiveAd NetworkError");
                Phone.Settle();
                Assert.Equal(new[] { "FailedToReceiveAd NetworkError" }, banner.Events);
            }
            finally
            {
                Phone.UseProxy(Phone.Service.ProxyUri);
            }
        }

        [Fact]
        public void PingsThatGetNoAnswerOrHaveAMalformedUrlAreLoggedAsFailures()
        {
            // Phone.Start is called here because this test shows no banner.
            Phone.Start();
            var closed = new AdService(log: System.IO.TextWriter.Null);
            closed.Start(0);
            closed.Stop();
            WebRequest.DefaultWebProxy = new WebProxy(closed.ProxyUri);
            try
            {
                // One URL gets no answer and the other string is not a URL; each should give one
                // Fatal event from the WebFetcher logger.
                Phone.UI(() => WebFetcher.FetchAll(new[] { "http://ads.adservice.example/ping?event=unanswered", "no url" }));

                Phone.WaitFor(() => TestLog.Target.Events.Count(e => e.Name == "WebFetcher" && e.Level == LogLevel.Fatal
                                                                     && (e.Message.Contains("event=unanswered") || e.Message.Contains("'no url'"))) == 2,
                              "both failures logged");
            }
            finally
            {
                Phone.UseProxy(Phone.Service.ProxyUri);
            }
        }

        [Fact]
        public void RefreshRateHeaderReloadsTheAdAfterThatManySeconds()
        {
            // This service's refreshRate of 1 asks the banner to reload after one second.
            var refreshing = new AdService(refreshRate: 1, log: System.IO.TextWriter.Null);
            refreshing.Start(0);
            Phone.UseProxy(refreshing.ProxyUri);
            try
            {
                var banner = Banner.Show("refresh-unit", AdFormats.Banner);
                // Waiting for the second ReceivedAd proves a reload happened.
                banner.WaitFor("ReceivedAd", 2);
                Assert.True(refreshing.Hits.Count(h => h.PathAndQuery.StartsWith("/creative")) >= 2);
                // After the cross-fade the old ad is removed, leaving one ScriptBrowser.
                Phone.WaitFor(() => banner.AdViews.Count == 1, "one ad in the grid after the cross-fade");
            }
            finally
            {
                // The proxy goes back to the shared service before this one stops, so nothing else
                // is sent to a stopped service.
                Phone.UseProxy(Phone.Service.ProxyUri);
                refreshing.Stop();
            }
        }

        [Fact]
        public void BannerSmartBannerAndSizedBannerRequestTheSizesTheirFormatsCompute()
        {
            Banner.Show("size-banner", AdFormats.Banner, 400, 100).WaitFor("ReceivedAd");
            Banner.Show("size-smart", AdFormats.SmartBanner, 480, 100).WaitFor("ReceivedAd");
            Banner.Show("size-given", null, 480, 120).WaitFor("ReceivedAd");

            // Banner and SmartBanner both ask for 320x50 at these sizes, while the unformatted 480
            // by 120 view asks for 320x80.
            Assert.Contains(Phone.Hits("/creative"), h => h.Contains("ad_unit=size-banner") && h.Contains("format=320x50"));
            Assert.Contains(Phone.Hits("/creative"), h => h.Contains("ad_unit=size-smart") && h.Contains("format=320x50"));
            Assert.Contains(Phone.Hits("/creative"), h => h.Contains("ad_unit=size-given") && h.Contains("format=320x80"));

            // A device whose culture writes a decimal comma: the narrower ad is scaled up by 1.25 all the same.
            var comma = (CultureInfo)CultureInfo.InvariantCulture.Clone();
            comma.NumberFormat.NumberDecimalSeparator = ",";
            CultureInfo.DefaultThreadCurrentCulture = comma;
            try
            {
                var narrow = Banner.Show("size-narrow", null, 450, 120);
                narrow.WaitFor("ReceivedAd");
                // The scale must still be written with a dot, whatever the culture.
                Assert.Contains("initial-scale=1.25, maximum-scale=1.25", Phone.UI(() => narrow.AdViews[0].SourceCode));
            }
            finally
            {
                // Resetting to null restores the default culture for the tests that follow.
                CultureInfo.DefaultThreadCurrentCulture = null;
            }
        }
    }
}
