namespace GoogleMobileAds.Api
{
    /// <summary>
    /// State of an AdNetwork Adapter at Mobile Ads SDK initialization.
    /// </summary>
    public enum AdapterState
    {
        /// <summary>
        /// Adapter is not ready.
        /// </summary>
        NotReady = 0,

        /// <summary>
        /// Adapter is ready.
        /// </summary>
        Ready = 1,
    }
}
