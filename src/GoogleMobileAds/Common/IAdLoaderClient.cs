using System;
using GoogleMobileAds.Api;

namespace GoogleMobileAds.Common
{
    // Provides functionality to inspect and load different native ad formats.
    public interface IAdLoaderClient
    {
        // Called when a native custom template ad loads.
        event EventHandler<CustomNativeEventArgs> OnCustomNativeTemplateAdLoaded;

        // Called when an ad request failed.
        event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;

        /// <summary>
        /// The outcome is reported through the events above rather than by a return value.
        /// </summary>
        void LoadAd(AdRequest request);
    }
}
