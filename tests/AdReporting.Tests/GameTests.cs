/*
 * Drives the game's page the way its native engine does: after navigating to MainPage, a
 * WP8CallbackImpl's callbacks are called one by one and each effect is awaited, from the banner's
 * ad request, visibility and alignment to the interstitial's page and the phone tasks that are
 * shown. Tasks go into the shared PhoneTasks.Shown list, so the test reads only the entries added
 * after its own count.
 */
using System;
using System.Linq;
using System.Windows;
using GoogleAds;
using Microsoft.Phone.Tasks;
using PhoneDirect3DXamlAppInterop;
using Xunit;

namespace AdReporting.Tests
{
    public class GameTests
    {
        [Fact]
        public void EngineCallsReachTheGamesPageAndDoWhatTheySay()
        {
            // The game's page, as its app start opens it (App itself would replace the tests' log target).
            Phone.Start();
            Phone.Frame.Navigate(new Uri("/PhoneDirect3DXamlAppInterop;component/MainPage.xaml", UriKind.Relative));
            // The page must be both the frame's content and the one held in MainPage.me, which the
            // engine callbacks work through.
            Phone.WaitFor(() => Phone.Frame.Content is MainPage && MainPage.me == Phone.Frame.Content, "the game's page");
            var page = MainPage.me;
            var engine = new WP8CallbackImpl();

            engine.startBanner();
            Phone.WaitFor(() => Phone.Hits("/creative").Any(h => h.Contains("ad_unit=game-banner")), "the banner's ad");
            // The page must hold exactly one AdView, the one startBanner made.
            var banner = Phone.UI(() => Phone.Descendants(page).OfType<AdView>().Single());
            Assert.Equal("game-banner", Phone.UI(() => banner.AdUnitID));
            engine.hideBanner();
            Phone.WaitFor(() => banner.Visibility == Visibility.Collapsed, "the banner hidden");
            engine.showBanner();
            Phone.WaitFor(() => banner.Visibility == Visibility.Visible, "the banner shown");
            // Position 2 moves the banner to the bottom.
            engine.resetBannerPosition(2);
            Phone.WaitFor(() => banner.VerticalAlignment == VerticalAlignment.Bottom, "the banner at the bottom");

            engine.showInterstitial();
            Phone.WaitFor(() => Phone.Frame.Content is DebugPage, "the interstitial shown");
            Assert.Contains(Phone.Hits("/creative"), h => h.Contains("ad_unit=game-interstitial"));
            // The back key on the ad page returns to the game's page.
            Phone.UI(() => Phone.Frame.RaiseBackKeyPress());
            Phone.WaitFor(() => Phone.Frame.Content == page, "the game's page again");

            // Tasks shown by earlier tests stay in the list, so only entries past this count are
            // compared.
            int before = Shown().Length;
            engine.showMore();
            engine.openUrl("http://www.example.com/game");
            engine.rateThisApp();
            Phone.WaitFor(() => Shown().Length == before + 3, "three phone tasks");
            Assert.Equal(new[]
            {
                "MarketplaceSearchTask Applications Direct3D Game Studio",
                "WebBrowserTask http://www.example.com/game",
                "MarketplaceReviewTask"
            }, Shown().Skip(before));
        }

        /// <summary>
        /// Locks the shared list while copying it and returns a snapshot that can be read without
        /// the lock.
        /// </summary>
        private static string[] Shown()
        {
            lock (PhoneTasks.Shown)
            {
                return PhoneTasks.Shown.ToArray();
            }
        }
    }
}
