/*
 * Wraps the Google Mobile Ads SDK for three formats: a bottom banner, an interstitial and a
 * rewarded video. The constructor stores the three ad unit ids. When preloadFullScreen is true, it
 * also loads an interstitial and subscribes to the rewarded-video events; when it is false, those
 * events are never handled. The full-screen show calls keep the caller's callback in a field, and
 * the SDK event handlers invoke it and then clear or reset it, so each callback serves one
 * showing. The banner is built lazily on first show and rebuilt after DestroyAd, and Dispose
 * unsubscribes the interstitial and rewarded-video handlers.
 */
using UnityEngine;
using GoogleMobileAds.Api;
using System;

namespace Ads
{
    public class ManagerAdMob
    {
        /// <summary>
        /// Starts as an empty delegate rather than null, so the reward handlers can invoke it
        /// before any ShowRewardVideo call.
        /// </summary>
        Action<bool> OnAdRewarded = new Action<bool>(delegate(bool success){});

        Action OnFullScreenClosed = new Action(delegate() {});

        /// <summary>
        /// Set by ShowBanner once a banner exists, cleared by HideBanner when a banner exists, and
        /// always cleared by DestroyAd.
        /// </summary>
        bool active = false;

        InterstitialAd interstitial;

        BannerView bannerView;

        String InterstitialAdUnitId = "YOUR_INTERSTITIAL_AD_UNIT_ID";

        String BannerAdUnitId = "YOUR_BANNER_AD_UNIT_ID";

        string RewardVideoAdUnitId = "YOUR_REWARDED_VIDEO_AD_UNIT_ID";

        RewardBasedVideoAd rewardBasedVideo = RewardBasedVideoAd.Instance;


        public ManagerAdMob(String BannerAdUnitId, String InterstitialAdUnitId, string  RewardedVideoAdUnit, bool preloadFullScreen = false){

            this.BannerAdUnitId = BannerAdUnitId;
            this.InterstitialAdUnitId = InterstitialAdUnitId;
            this.RewardVideoAdUnitId = RewardedVideoAdUnit;
            if (preloadFullScreen)
            {
                // Reward handlers are attached only on this path, so an instance built with
                // preloadFullScreen false never reports a reward or a close to its callback.
                RequestInterstitial();

                rewardBasedVideo.OnAdRewarded += HandleRewardBasedVideoRewarded;
                rewardBasedVideo.OnAdOpening += HandleRewardBasedVideoOpened;
                rewardBasedVideo.OnAdClosed += HandleRewardBasedVideoClosed;
            }
        }

        private void DisposeInterstitialActions(){
            if (interstitial != null)
            {
                interstitial.OnAdOpening -= HandleVideoOpened;
                interstitial.OnAdClosed -= HandleFullScreenClosed;

                interstitial.OnAdFailedToLoad -= HandleOnAdFailedToLoad;
                interstitial.OnAdLoaded -= HandleOnAdLoaded;
            }
        }

        public void Dispose()
        {
            DisposeInterstitialActions();

            rewardBasedVideo.OnAdRewarded -= HandleRewardBasedVideoRewarded;
            rewardBasedVideo.OnAdOpening -= HandleRewardBasedVideoOpened;
            rewardBasedVideo.OnAdClosed -= HandleRewardBasedVideoClosed;
        }

        public bool IsRewardVideoLoaded() {
            return rewardBasedVideo.IsLoaded();
        }

        /// <summary>
        /// Reports success, then swaps in an empty callback. If the rewarded event comes before the
        /// closed event, the close then invokes the empty delegate, so the caller hears true once
        /// and never a later false.
        /// </summary>
        void HandleRewardBasedVideoRewarded(object sender, Reward args)
        {
            if (OnAdRewarded != null)
            {
                OnAdRewarded(true);
            }
            ResetRewardVideoCallback();
        }

        /// <param name="OnAdRewarded">Callback to inform whether video is finished or not</param>
        public void ShowRewardVideo(Action<bool> OnAdRewarded) {
            // The callback is stored only when a video is loaded; it then gets true on reward or
            // false on a close with no reward.
            if (rewardBasedVideo.IsLoaded())
            {
                this.OnAdRewarded = OnAdRewarded;
                rewardBasedVideo.Show();
            } else {
                OnAdRewarded = new Action<bool>(delegate(bool success) {});
            }
        }

        void HandleRewardBasedVideoOpened(object sender, EventArgs args)
        { 

        }

        /// <summary>
        /// A close with no earlier reward still holds the caller's callback, so that callback
        /// receives false.
        /// </summary>
        void HandleRewardBasedVideoClosed(object sender, EventArgs args)
        {
            if (OnAdRewarded != null)
            {
                OnAdRewarded(false);
            }
            ResetRewardVideoCallback();
        }

        public void PreloadRewardVideo()
        {
            AdRequest request = new AdRequest.Builder().Build();

            rewardBasedVideo.LoadAd(request, RewardVideoAdUnitId);
        }

        public void ResetRewardVideoCallback() {
            OnAdRewarded = new Action<bool>(delegate { });
        }

        public bool IsFullScreenLoaded()
        {
            return interstitial.IsLoaded();
        }

        /// <summary>
        /// Each new InterstitialAd gets its own handler set, and DisposeInterstitialActions must
        /// remove them before the field is replaced.
        /// </summary>
        private void InitInterstitial(){
            interstitial = new InterstitialAd(InterstitialAdUnitId);
            interstitial.OnAdFailedToLoad += HandleOnAdFailedToLoad;
            interstitial.OnAdLoaded += HandleOnAdLoaded;
            interstitial.OnAdOpening += HandleVideoOpened;
            interstitial.OnAdClosed += HandleFullScreenClosed;
        }

        public void RequestInterstitial() {
            // The previous interstitial is detached and destroyed before it is replaced, so its
            // events stop reaching this object and it is released.
            DisposeInterstitialActions();
            DestroyInterstitial();
            InitInterstitial();
            AdRequest request = new AdRequest.Builder().Build();
            interstitial.LoadAd(request);
        }

        /// <summary>
        /// This handler and HandleOnAdFailedToLoad are attached to both the banner and the
        /// interstitial, so their log lines alone do not tell which ad raised them.
        /// </summary>
        void HandleOnAdLoaded(object sender, EventArgs args)
        {
            Debug.Log("Admob OnAdLoaded event received.");
        }

        void HandleOnAdFailedToLoad(object sender, AdFailedToLoadEventArgs args)
        {
            Debug.Log("Admob Banner Failed to load: " + args.Message);
        }

        void HandleVideoOpened(object sender, EventArgs args)
        {
            Debug.Log("ADMOB VIDEO OPENED");
        }

        void HandleVideoClosed(object sender, EventArgs args)
        {
        }

        /// <summary>
        /// Runs the stored callback once and clears it, so a later close without a new
        /// ShowInterstitial runs nothing.
        /// </summary>
        void HandleFullScreenClosed(object sender, EventArgs args) {
            Debug.Log("ADMOB FulScreen CLOSED");
            if (OnFullScreenClosed != null) {
                OnFullScreenClosed();
            }
            OnFullScreenClosed = null;
        }

        /// <summary>
        /// When nothing is loaded, the callback is neither stored nor run.
        /// </summary>
        public void ShowInterstitial(Action OnFullScreenClosed){
            if(interstitial != null && interstitial.IsLoaded()){
                this.OnFullScreenClosed = OnFullScreenClosed;
                interstitial.Show();
            }
        }

        /// <summary>
        /// Destroys the SDK object but keeps the field and its handlers; RequestInterstitial
        /// detaches them before building the next one.
        /// </summary>
        public void DestroyInterstitial(){
            if (interstitial != null)
            {
                interstitial.Destroy();
            }
        }

        /// <summary>
        /// Builds a banner only when none exists, so repeated shows reuse one view; after
        /// _DestroyBanner nulls the field, the next show builds and loads a fresh one.
        /// </summary>
        private void RequestBanner()  
        {
            if (bannerView == null)
            {
                bannerView = new BannerView(BannerAdUnitId, AdSize.Banner, AdPosition.Bottom);
                AdRequest request = new AdRequest.Builder().Build();
                bannerView.LoadAd(request);
                bannerView.OnAdLoaded += HandleOnAdLoaded;
                bannerView.OnAdFailedToLoad += HandleOnAdFailedToLoad;
            }
        }

        private void _ShowBanner()
        {
            RequestBanner();
            if (bannerView != null)
            {
                active = true;
                bannerView.Show();
            }
        }

        private void _DestroyBanner()
        {
            if (bannerView != null)
            {
                bannerView.OnAdLoaded -= HandleOnAdLoaded;
                bannerView.OnAdFailedToLoad -= HandleOnAdFailedToLoad;
                bannerView.Destroy();
                bannerView = null;
            }
        }

        private void _Hide()
        {
            if (bannerView != null)
            {
                active = false;
                bannerView.Hide();
            }
        }

        public void ShowBanner() {
            _ShowBanner();
        }

        public void HideBanner() {
            _Hide ();
        }

        public void DestroyAd()
        {
            active = false;
            _DestroyBanner();
        }

        public bool isActive()
        {
            return active;
        }

    }
}
