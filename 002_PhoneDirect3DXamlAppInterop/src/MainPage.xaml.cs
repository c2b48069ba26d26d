/*
 * Runs the game's banner and interstitial ads, the store search and review and the browser link.
 * Each CPP_ method only queues its work on the dispatcher and returns at once. Its effect
 * therefore comes later, and an exception inside the queued work surfaces on the UI thread, not at
 * the caller. The banner is made once and kept in a field that the show, hide and position calls
 * then use. Each interstitial call makes a new ad.
 */
using System;
using System.Diagnostics;
using System.Windows;
using System.Windows.Controls;
using GoogleAds;
using Microsoft.Phone.Controls;
using Microsoft.Phone.Tasks;

namespace PhoneDirect3DXamlAppInterop
{
    /// <summary>
    /// The game's page. The native engine reaches it through WP8CallbackImpl, on the engine's own
    /// thread, so each call goes on to the UI thread before it touches the page.
    /// </summary>
    public partial class MainPage : PhoneApplicationPage
    {
        /// <summary>
        /// Set by the constructor, so static callers reach the most recently built page; null until
        /// one is built.
        /// </summary>
        public static MainPage me;

        private const string BannerAdUnitId = "game-banner";
        private const string InterstitialAdUnitId = "game-interstitial";
        private const string PublisherName = "Direct3D Game Studio";

        private AdView bannerAd;
        private InterstitialAd interstitialAd;

        public MainPage()
        {
            InitializeComponent();
            me = this;
        }

        public void CPP_startBanner()
        {
            Deployment.Current.Dispatcher.BeginInvoke(() =>
            {
                // A second start is ignored, so the banner is added to the grid only once.
                if (bannerAd != null)
                    return;
                bannerAd = new AdView { AdUnitID = BannerAdUnitId, Format = AdFormats.Banner };
                bannerAd.ReceivedAd += (s, e) => Debug.WriteLine("banner: ReceivedAd");
                bannerAd.FailedToReceiveAd += (s, e) => Debug.WriteLine("banner: FailedToReceiveAd " + e.ErrorCode);
                bannerAd.LeavingApplication += (s, e) => Debug.WriteLine("banner: LeavingApplication");
                bannerAd.DismissingOverlay += (s, e) => Debug.WriteLine("banner: DismissingOverlay");
                LayoutRoot.Children.Add(bannerAd);
                // The first size the banner gets starts its first load.
                bannerAd.Width = Application.Current.Host.Content.ActualWidth;
                // Fixed height of 80; the width is read once here from the content's current
                // width.
                bannerAd.Height = 80;
            });
        }

        public void CPP_showBanner()
        {
            Deployment.Current.Dispatcher.BeginInvoke(() => bannerAd.Visibility = Visibility.Visible);
        }

        public void CPP_hideBanner()
        {
            // Collapsed takes the banner out of layout, but the ad object and its handlers stay in
            // the grid.
            Deployment.Current.Dispatcher.BeginInvoke(() => bannerAd.Visibility = Visibility.Collapsed);
        }

        /// <summary>
        /// The position is the banner's vertical alignment on the page (0 top, 1 center, 2 bottom).
        /// </summary>
        public void CPP_resetBannerPosition(int position)
        {
            // Values outside the list are cast as well: 3 gives Stretch.
            Deployment.Current.Dispatcher.BeginInvoke(() => bannerAd.VerticalAlignment = (VerticalAlignment)position);
        }

        public void CPP_showInterstitial()
        {
            Deployment.Current.Dispatcher.BeginInvoke(() =>
            {
                // Each call replaces the field with a fresh ad and a fresh request; an earlier ad
                // keeps its own handlers.
                interstitialAd = new InterstitialAd(InterstitialAdUnitId);
                // The local keeps each handler tied to its own ad even after a later call
                // reassigns the field.
                var ad = interstitialAd;
                ad.ReceivedAd += (s, e) =>
                {
                    Debug.WriteLine("interstitial: ReceivedAd");
                    // Shown as soon as it loads; if loading fails, nothing is shown and only the
                    // error code is logged.
                    ad.ShowAd();
                };
                ad.FailedToReceiveAd += (s, e) => Debug.WriteLine("interstitial: FailedToReceiveAd " + e.ErrorCode);
                ad.ShowingOverlay += (s, e) => Debug.WriteLine("interstitial: ShowingOverlay");
                ad.DismissingOverlay += (s, e) => Debug.WriteLine("interstitial: DismissingOverlay");
                ad.LeavingApplication += (s, e) => Debug.WriteLine("interstitial: LeavingApplication");
                ad.LoadAd(new AdRequest());
            });
        }

        public void CPP_showMore()
        {
            // Opens the store's app search with the publisher name as the search terms.
            Deployment.Current.Dispatcher.BeginInvoke(() =>
                new MarketplaceSearchTask { ContentType = MarketplaceContentType.Applications, SearchTerms = PublisherName }.Show());
        }

        public void CPP_openUrl(string url)
        {
            // A malformed or relative url throws from the Uri constructor on the UI thread, not in
            // the caller.
            Deployment.Current.Dispatcher.BeginInvoke(() => new WebBrowserTask { Uri = new Uri(url) }.Show());
        }

        public void CPP_rateThisApp()
        {
            Deployment.Current.Dispatcher.BeginInvoke(() => new MarketplaceReviewTask().Show());
        }
    }
}
