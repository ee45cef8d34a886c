using System;
using System.Collections.Generic;
using GoogleMobileAds.Api;

namespace GoogleMobileAds.Common
{
    // This interface provides a mechanism to access template ad assets and behaviors handled by a
    // publisher's NativeTemplateAd object.
    internal interface ICustomNativeTemplateClient
    {
        // Gets the template ID.
        String GetTemplateId();

        // Gets an image for a template asset.
        byte[] GetImageByteArray(String key);

        // Gets a list of available asset names.
        List<String> GetAvailableAssetNames();

        // Gets a text for a template asset.
        String GetText(String key);

        // Performs a click action based on an asset ID.
        void PerformClick(String assetName);

        // Records an impression.
        void RecordImpression();
    }
}
