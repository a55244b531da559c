// Stand-in for the MoPub ad service's Unity plugin: plain replacement written from the ad classes' calls.
using System;
using System.Collections.Generic;
using UnityEngine;

public class MoPubBase
{
    public enum AdPosition
    {
        BottomCenter
    }
}

public static class MoPubAndroid
{
    private static readonly Dictionary<string, bool> _bannerShown = new Dictionary<string, bool>();
    private static readonly HashSet<string> _loadedVideos = new HashSet<string>();

    /// <summary>Whether the banner of this unit is on screen (for tests).</summary>
    public static bool IsBannerShown(string adUnit)
    {
        bool shown;
        return _bannerShown.TryGetValue(adUnit, out shown) && shown;
    }

    public static void LoadBannerPluginsForAdUnits(string[] adUnitIds)
    {
        Print("banner plugins loaded", string.Join(", ", adUnitIds));
    }

    public static void LoadInterstitialPluginsForAdUnits(string[] adUnitIds)
    {
        Print("interstitial plugins loaded", string.Join(", ", adUnitIds));
    }

    public static void LoadRewardedVideoPluginsForAdUnits(string[] adUnitIds)
    {
        Print("rewarded video plugins loaded", string.Join(", ", adUnitIds));
    }

    public static void CreateBanner(string adUnitId, MoPubBase.AdPosition position)
    {
        Print("banner created at " + position, adUnitId);
        _bannerShown[adUnitId] = false;
        // The banner counts as loaded at once with a fixed height of 50, while the real SDK loads
        // it from the network and reports it later.
        MoPubManager.RaiseAdLoaded(adUnitId, 50f);
    }

    public static void ShowBanner(string adUnitId, bool shouldShow)
    {
        Print(shouldShow ? "banner shown" : "banner hidden", adUnitId);
        _bannerShown[adUnitId] = shouldShow;
    }

    public static void DestroyBanner(string adUnitId)
    {
        Print("banner destroyed", adUnitId);
        _bannerShown.Remove(adUnitId);
    }

    public static void RequestInterstitialAd(string adUnitId, string keywords, string userDataKeywords)
    {
        Print("interstitial requested", adUnitId);
        // Requests here fail only when there is no connection and otherwise load at once, whereas
        // the real service loads asynchronously and can fail for other reasons too.
        if (Offline())
        {
            Print("interstitial failed (no connection)", adUnitId);
            MoPubManager.RaiseInterstitialFailed(adUnitId, "no connection");
            return;
        }
        Print("interstitial loaded", adUnitId);
        MoPubManager.RaiseInterstitialLoaded(adUnitId);
    }

    public static void ShowInterstitialAd(string adUnitId)
    {
        // Shown and dismissed are raised together within this call, while a real interstitial
        // stays on screen until the player closes it.
        Print("interstitial shown", adUnitId);
        MoPubManager.RaiseInterstitialShown(adUnitId);
        Print("interstitial dismissed", adUnitId);
        MoPubManager.RaiseInterstitialDismissed(adUnitId);
    }

    public static void RequestRewardedVideo(string adUnitId, object mediationSettings, string keywords, string userDataKeywords, double latitude, double longitude, string customerId)
    {
        Print("rewarded video requested", adUnitId);
        if (Offline())
        {
            Print("rewarded video failed (no connection)", adUnitId);
            MoPubManager.RaiseRewardedVideoFailed(adUnitId, "no connection");
            return;
        }
        Print("rewarded video loaded", adUnitId);
        _loadedVideos.Add(adUnitId);
        MoPubManager.RaiseRewardedVideoLoaded(adUnitId);
    }

    public static void ShowRewardedVideo(string adUnitId, string customData)
    {
        _loadedVideos.Remove(adUnitId);
        Print("rewarded video shown", adUnitId);
        MoPubManager.RaiseRewardedVideoShown(adUnitId);
        // Every shown video here grants a reward named reward of amount 1 and closes at once,
        // without playing anything.
        Print("rewarded video reward (reward 1)", adUnitId);
        MoPubManager.RaiseRewardedVideoReceivedReward(adUnitId, "reward", 1f);
        Print("rewarded video closed", adUnitId);
        MoPubManager.RaiseRewardedVideoClosed(adUnitId);
    }

    public static bool HasRewardedVideo(string adUnitId)
    {
        return _loadedVideos.Contains(adUnitId);
    }

    private static bool Offline()
    {
        return Application.internetReachability == NetworkReachability.NotReachable;
    }

    private static void Print(string what, string adUnitId)
    {
        Console.WriteLine("[ads] " + what + ": " + adUnitId);
    }
}

public class MoPubManager : MonoBehaviour
{
    static MoPubManager()
    {
        GameObject go = new GameObject("MoPubManager");
        go.AddComponent<MoPubManager>();
        DontDestroyOnLoad(go);
    }

    public static event Action<string, float> OnAdLoadedEvent;
    public static event Action<string, string> OnInterstitialFailedEvent;
    public static event Action<string> OnInterstitialLoadedEvent;
    public static event Action<string> OnInterstitialShownEvent;
    public static event Action<string> OnInterstitialDismissedEvent;
    public static event Action<string> OnRewardedVideoLoadedEvent;
    public static event Action<string, string> OnRewardedVideoFailedEvent;
    public static event Action<string> OnRewardedVideoShownEvent;
    public static event Action<string, string, float> OnRewardedVideoReceivedRewardEvent;
    public static event Action<string> OnRewardedVideoClosedEvent;

// Subscribed by the ad classes; this stand-in never clicks, expires or fails to show or play an ad.
#pragma warning disable CS0067
    public static event Action<string, string> OnAdFailedEvent;
    public static event Action<string> OnAdClickedEvent;
    public static event Action<string> OnInterstitialClickedEvent;
    public static event Action<string> OnInterstitialExpiredEvent;
    public static event Action<string, string> OnRewardedVideoFailedToPlayEvent;
    public static event Action<string> OnRewardedVideoExpiredEvent;
    public static event Action<string> OnRewardedVideoClickedEvent;
    public static event Action<string> OnRewardedVideoLeavingApplicationEvent;
#pragma warning restore CS0067

    internal static void RaiseAdLoaded(string adUnit, float height)
    {
        if (OnAdLoadedEvent != null) OnAdLoadedEvent(adUnit, height);
    }

    internal static void RaiseInterstitialLoaded(string adUnit)
    {
        if (OnInterstitialLoadedEvent != null) OnInterstitialLoadedEvent(adUnit);
    }

    internal static void RaiseInterstitialFailed(string adUnit, string error)
    {
        if (OnInterstitialFailedEvent != null) OnInterstitialFailedEvent(adUnit, error);
    }

    internal static void RaiseInterstitialShown(string adUnit)
    {
        if (OnInterstitialShownEvent != null) OnInterstitialShownEvent(adUnit);
    }

    internal static void RaiseInterstitialDismissed(string adUnit)
    {
        if (OnInterstitialDismissedEvent != null) OnInterstitialDismissedEvent(adUnit);
    }

    internal static void RaiseRewardedVideoLoaded(string adUnit)
    {
        if (OnRewardedVideoLoadedEvent != null) OnRewardedVideoLoadedEvent(adUnit);
    }

    internal static void RaiseRewardedVideoFailed(string adUnit, string error)
    {
        if (OnRewardedVideoFailedEvent != null) OnRewardedVideoFailedEvent(adUnit, error);
    }

    internal static void RaiseRewardedVideoShown(string adUnit)
    {
        if (OnRewardedVideoShownEvent != null) OnRewardedVideoShownEvent(adUnit);
    }

    internal static void RaiseRewardedVideoReceivedReward(string adUnit, string reward, float amount)
    {
        if (OnRewardedVideoReceivedRewardEvent != null) OnRewardedVideoReceivedRewardEvent(adUnit, reward, amount);
    }

    internal static void RaiseRewardedVideoClosed(string adUnit)
    {
        if (OnRewardedVideoClosedEvent != null) OnRewardedVideoClosedEvent(adUnit);
    }
}
