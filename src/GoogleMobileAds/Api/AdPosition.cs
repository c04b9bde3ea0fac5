namespace GoogleMobileAds.Api
{
    /// <summary>
    /// Represents the ad positions across this plugin.
    /// </summary>
    public enum AdPosition
    {
        Top,
        Bottom,
        TopLeft,
        TopRight,
        BottomLeft,
        BottomRight,
        Center
    }
}
