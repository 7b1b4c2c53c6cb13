namespace GoogleMobileAds.Api
{
    /// <summary>
    /// Supported native ad types.
    /// </summary>
    public enum NativeAdType
    {
        /// <summary>
        /// Template native ad type.
        /// </summary>
        CustomTemplate,
    }
}
