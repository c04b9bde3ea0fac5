/*
 * Contract for setting up the platform ad SDK: initializing with an app ID and setting the app's
 * audio volume and mute state.
 */
namespace GoogleMobileAds.Common
{
    // Interface for the MobileAdsClient.
    public interface IMobileAdsClient
    {
        void Initialize(string appId);
        void SetApplicationVolume(float volume);
        void SetApplicationMuted(bool muted);
    }
}
