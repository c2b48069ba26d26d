/*
 * Implements IWP8Callback by forwarding each call, and its argument, to the matching CPP_-prefixed
 * method on the static MainPage.me instance. MainPage.me must be set before any call arrives, or
 * the call throws a NullReferenceException.
 */
using PhoneDirect3DXamlAppComponent;

namespace PhoneDirect3DXamlAppInterop
{
    public class WP8CallbackImpl : IWP8Callback
    {
        public void hideBanner()
        {
            MainPage.me.CPP_hideBanner();
        }

        /// <summary>
        /// The position value is passed through unchanged, with no range check here.
        /// </summary>
        public void resetBannerPosition(int position)
        {
            MainPage.me.CPP_resetBannerPosition(position);
        }

        public void showBanner()
        {
            MainPage.me.CPP_showBanner();
        }

        public void showInterstitial()
        {
            MainPage.me.CPP_showInterstitial();
        }

        public void showMore()
        {
            MainPage.me.CPP_showMore();
        }

        public void startBanner()
        {
            MainPage.me.CPP_startBanner();
        }

        /// <summary>
        /// pageUrl is forwarded as given, including null or empty values, with no validation here.
        /// </summary>
        public void openUrl(string pageUrl)
        {
            MainPage.me.CPP_openUrl(pageUrl);
        }

        public void rateThisApp()
        {
            MainPage.me.CPP_rateThisApp();
        }
    }
}
