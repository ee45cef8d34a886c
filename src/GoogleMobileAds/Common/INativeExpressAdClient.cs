using System;
using GoogleMobileAds.Api;

namespace GoogleMobileAds.Common
{
    // The INativeExpressAdViewClient interface defines a native express ad view that loads an ad.
    internal interface INativeExpressAdClient
    {
        // Called when an ad request has successfully loaded.
        event EventHandler<EventArgs> OnAdLoaded;

        // Called when an ad request failed to load.
        event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;

        // Called when a native express ad obscures the application as a result of
        // being tapped.
        event EventHandler<EventArgs> OnAdOpening;

        // Called when the native express ad is again visible after the user would
        // return from an action from tapping the native express ad, such as a video app
        // store or maps.
        event EventHandler<EventArgs> OnAdClosed;

        // Called when a user taps the native express ad and will leave the application.
        event EventHandler<EventArgs> OnAdLeavingApplication;

        // Creates a native express ad view.
        void CreateNativeExpressAdView(string adUnitId, AdSize adSize, AdPosition position);

        // Loads a native express ad.
        void LoadAd(AdRequest request);

        // Shows the native express ad view on the screen.
        void ShowNativeExpressAdView();

        // Hides the native express ad view from the screen.
        void HideNativeExpressAdView();

        // Destroys the native express ad view.
        void DestroyNativeExpressAdView();
    }
}
