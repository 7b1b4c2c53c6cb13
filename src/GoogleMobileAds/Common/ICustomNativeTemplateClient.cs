using System.Collections.Generic;

namespace GoogleMobileAds.Common
{
    // Represents a native custom template client.
    //
    // A native custom template is a native ad that uses an assortment of images and text to display ad
    // assets in a format determined by the ad network. You can find available native custom templates for
    // an ad network on its user interface, or using its API.
    //
    // Use this class to interact with native custom template ads using their ID.
    public interface ICustomNativeTemplateClient
    {
        // Retrieves the ID identifying the custom template ad type.
        string GetTemplateId();

        // Returns the byte array value for an image identified by key. If key does not exist then returns
        // null.
        //
        // Provides the image in the image asset's highest resolution to help ensure optimal display on
        // high-res devices. Use this method to retrieve images that are consistent in all instances where
        // they appear in your template.
        //
        // When caching this image for use in your app, match its size and density to how you intend to
        // display it. To limit memory consumption, mitigate the impact of screen size and density.
        byte[] GetImageByteArray(string key);

        // Returns the available asset names of all the assets in the native custom template ad.
        List<string> GetAvailableAssetNames();

        // Returns the string value of an asset identified by key.
        string GetText(string key);

        // Notifies the native SDK that an image or text of the native ad is clicked by the user.
        void PerformClick(string assetName);

        // Records an impression.
        void RecordImpression();
    }
}
