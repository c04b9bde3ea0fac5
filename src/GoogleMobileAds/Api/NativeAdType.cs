namespace GoogleMobileAds.Api
{
    /// <summary>
    ///   An enum that represents all possible native ad types.
    /// </summary>
    public enum NativeAdType
    {
        /// <summary>
        ///   A fully customizable native ad template.
        /// </summary>
        CustomTemplate
    }
}
