// Stand-in for the game's native Direct3D component: the interface its engine calls back through.
namespace PhoneDirect3DXamlAppComponent
{
    public interface IWP8Callback
    {
        void hideBanner();
        void resetBannerPosition(int position);
        void showBanner();
        void showInterstitial();
        void showMore();
        void startBanner();
        void openUrl(string pageUrl);
        void rateThisApp();
    }
}
