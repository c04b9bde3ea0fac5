namespace GoogleMobileAds.Api
{
    /// <summary>
    ///   Gender values for targeting.
    /// </summary>
    public enum Gender
    {
        /// <summary>
        ///   Value for an unknown gender.
        /// </summary>
        Unknown,

        /// <summary>
        ///   Value for a male gender.
        /// </summary>
        Male,

        /// <summary>
        ///   Value for a female gender.
        /// </summary>
        Female
    }
}
