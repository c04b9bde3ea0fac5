/*
 * Static front for one ManagerAdMob that gates ads behind the no-ads purchase. Init must run
 * first: it records the component, subscribes to purchase results and builds the manager with
 * full-screen preloading, which also attaches the reward handlers. Banner and interstitial calls
 * return early once the no-ads item is owned, and buying that item destroys both. Rewarded videos
 * are not gated by that purchase.
 */
using System;
using Ads;
using UnityEngine;
using Purchasing;

public class AdsManager : MonoBehaviour
{
    static System.Random rand = new System.Random();

    /// <summary>
    /// rand.Next(0, 100) yields 0 to 99, so the test passes for 81 to 99, about 19 calls in 100.
    /// </summary>
    private static bool showAdmob {
        get {
            return rand.Next(0, 100) > 80;
        }
    }
    static AdsManager Instance = null;

    /// <summary>
    /// False when the purchasing plugin has no item with this id.
    /// </summary>
    public static bool NoAdsPurchased {
        get {
            TradingItem tradingItem = UnityPluginsPurchase.Instance.GetTradingItem("item.noads");
            return tradingItem != null ? tradingItem.Purchased : false;
        }
    }

    static ManagerAdMob _managerAdMob = null;

    public static bool RewardedVideoLoaded {
        get {
            return _managerAdMob != null ? _managerAdMob.IsRewardVideoLoaded() : false;
        }
    }

    public void Init()
    {
        Instance = this;
        UnityPluginsPurchase.OnProcessPurchase += OnProductPurhased;
        _managerAdMob = new ManagerAdMob(Constants.ADMOB_BANNER_AD_UNIT_ID, Constants.ADMOB_FULLSCREEN_AD_UNIT_ID, Constants.ADMOB_REWARDEDVIDEO_AD_UNIT_ID, true);
    }

    void OnDestroy()
    {
        UnityPluginsPurchase.OnProcessPurchase -= OnProductPurhased;
    }

    public static void ShowBanner()
    {
        if (NoAdsPurchased)
        {
            return;
        }
        _managerAdMob.ShowBanner();
    }

    /// <summary>
    /// Instance is set only by Init, so this needs Init to have run.
    /// </summary>
    public static void HideBanner()
    {
        Instance.StopAllCoroutines();
        if (_managerAdMob != null)
            _managerAdMob.HideBanner();
    }

    public static void DestroyAds()
    {
        Instance.StopAllCoroutines();
        HideBanner();
        if (_managerAdMob != null)
        {
            _managerAdMob.DestroyAd();
            _managerAdMob.DestroyInterstitial();
        }
    }

    public static void RequestFullscreen()
    {
        if (NoAdsPurchased || _managerAdMob == null)
            return;
        _managerAdMob.RequestInterstitial();
    }

    public static void RequestRewardedVideo()
    {
        if (_managerAdMob == null)
            return;
        _managerAdMob.PreloadRewardVideo();
    }

    public static bool ShowFullScreen(Action callbackToExecute = null)
    {
        if (NoAdsPurchased || _managerAdMob == null)
            return false;

        bool isFullscreenLoaded = _managerAdMob.IsFullScreenLoaded();
        if (isFullscreenLoaded)
        {
            _managerAdMob.ShowInterstitial(callbackToExecute);
        }
        return isFullscreenLoaded;
    }

    /// <param name="callbackToExecute">Callback to execute when the reward is earned (true) or the video is closed (false)</param>
    public static bool ShowRewardedVideo(Action<bool> callbackToExecute = null)
    {
        bool rewardedIsLoaded = _managerAdMob.IsRewardVideoLoaded();
        if (rewardedIsLoaded)
        {
            _managerAdMob.ShowRewardVideo(callbackToExecute);
        }
        return rewardedIsLoaded;
    }

    // Purchasing events
    private void OnProductPurhased(string productId, bool purchased)
    {
        // Only a completed purchase of the no-ads item tears down the banner and the interstitial.
        if (productId.Equals("item.noads") && purchased)
        {
            DestroyAds();
        }
    }
}
