namespace GoogleMobileAds.Api
{
    /// <summary>
    /// Demographic gender of mediation participant/ player.
    /// </summary>
    public enum Gender
    {
        /// <summary>
        /// Unknown is the first member, so it is the default value.
        /// </summary>
        Unknown,
        Male,
        Female
    }
}
