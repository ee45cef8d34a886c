using System;
using GoogleMobileAds.Api;

namespace GoogleMobileAds.Common
{
    /// The IBannerClient interface defines a banner view that loads an ad.
    internal interface IBannerClient
    {
        /// Called when an ad request has successfully loaded.
        event EventHandler<EventArgs> OnAdLoaded;

        /// Called when an ad request failed to load.
        event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;

        /// Called when a banner obscures the application as a result of
        /// being tapped.
        event EventHandler<EventArgs> OnAdOpening;

        /// Called when the banner is again visible after the user would
        /// return from an action from tapping the banner, such as a video app
        /// store or maps.
        event EventHandler<EventArgs> OnAdClosed;

        /// Called when a user taps the banner and will leave the application.
        event EventHandler<EventArgs> OnAdLeavingApplication;

        /// Creates a banner view.
        void CreateBannerView(
            string adUnitId, AdSize adSize, AdPosition position);

        /// Loads a banner ad.
        void LoadAd(AdRequest request);

        /// Shows the banner view on the screen.
        void ShowBannerView();

        /// Hides the banner view from the screen.
        void HideBannerView();

        /// Destroys the banner view.
        void DestroyBannerView();
    }
}
