using System;
using GoogleMobileAds.Api;

namespace GoogleMobileAds.Common
{
    // An interface providing the base functionality for a GoogleAdMobAdLoader.
    internal interface IAdLoaderClient
    {
        // Native ad event fired when a native custom template ad is loaded.
        event EventHandler<CustomNativeEventArgs> OnCustomNativeTemplateAdLoaded;

        // Native ad event fired when a native ad fails to load.
        event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;

        // Loads a native ad.
        void LoadAd(AdRequest request);
    }
}
