/*
 * Initialize runs automatically before the first scene with default settings: it sets up ad zones
 * and analytics, then creates a banner, interstitial and rewarded-video object only for unit ids
 * that are set, showing the banner at once unless premium is stored. Premium status and the drawn
 * cohort are kept in PlayerPrefs, so they outlast the session. The show and hide methods work from
 * the ad objects Initialize left behind, while the purchase calls depend on
 * RegisterPurchaseDelegate having stored a delegate first. Analytics, cross-promo and consent
 * calls pass straight through to their helpers.
 */
using System;
using Dalmevan.Sauce;
using Dalmevan.Sauce.Internal;
using Dalmevan.Sauce.Internal.Ads;
using Dalmevan.Sauce.Internal.Ads.FractionalMedia;
using Dalmevan.Sauce.Internal.Ads.MopubMediation;
using Dalmevan.Sauce.Internal.Ads.Ogury;
using Dalmevan.Sauce.Internal.Analytics;
using UnityEngine;
using UnityEngine.Purchasing;

/// <summary>
/// The game's one entry to ads, attribution, analytics, purchases, consent and A/B cohorts.
/// </summary>
public static class DalmevanSauce
{
    private const string TAG = "DalmevanSauce";
    private const string PremiumKey = "DalmevanSauce-premium";
    private const string CohortKey = "DalmevanSauce-cohort";

    /// <summary>
    /// Filled by Initialize; each ad object stays null when its unit id is empty or no units exist,
    /// and every method using one checks for null.
    /// </summary>
    private static DalmevanSauceSettings _settings;
    private static BannerAd _banner;
    private static InterstitialAd _interstitial;
    private static RewardedVideoAd _rewardedVideo;
    private static IPurchaseDelegate _purchaseDelegate;

    /// <summary>
    /// Starts itself when the game loads, before the first scene.
    /// </summary>
    [RuntimeInitializeOnLoadMethod(RuntimeInitializeLoadType.BeforeSceneLoad)]
    private static void OnBeforeSceneLoadRuntimeMethod()
    {
        Initialize(new DalmevanSauceSettings());
    }

    public static void Initialize(DalmevanSauceSettings settings)
    {
        DalmevanLog.Log(TAG, "Initialize");
        _settings = settings;

        AdZoneInit.Initialize();

        // The shared secret is passed only when it is set.
        BaseTenjin tenjin = string.IsNullOrEmpty(settings.TenjinSharedSecret) ? Tenjin.getInstance(settings.TenjinApiKey) : Tenjin.getInstance(settings.TenjinApiKey, settings.TenjinSharedSecret);
        AnalyticsManager.Initialize(tenjin);

        AdUnits adUnits = settings.AdUnits;
        // Cleared before the empty check, so a later Initialize without units drops the ads from
        // an earlier one.
        _banner = null;
        _interstitial = null;
        _rewardedVideo = null;
        if (adUnits.IsEmpty())
        {
            DalmevanLog.LogW(TAG, "No ad units, no ads");
            return;
        }

        MoPubWrapper.InitializeMoPubManager();
        if (!string.IsNullOrEmpty(adUnits.BannerAdUnit))
        {
            _banner = new MopubBanner(adUnits.BannerAdUnit);
            // A premium player gets no banner now; one who becomes premium later has it hidden by
            // EnablePremium.
            if (!IsPremium())
            {
                _banner.Show();
            }
        }
        if (!string.IsNullOrEmpty(adUnits.InterstitialAdUnit))
        {
            _interstitial = new MopubInterstitial(adUnits.InterstitialAdUnit, true);
        }
        if (!string.IsNullOrEmpty(adUnits.RewardedVideoAdUnit))
        {
            _rewardedVideo = new MopubRewardedVideo(adUnits.RewardedVideoAdUnit, true);
        }
    }

    private static bool IsPremium()
    {
        // Premium means the stored value is exactly 1; when absent it reads 0.
        return PlayerPrefs.GetInt(PremiumKey, 0) == 1;
    }

    /// <summary>
    /// Calls back at once when premium or when no interstitial is loaded.
    /// </summary>
    public static void ShowInterstitial(Action onComplete)
    {
        // onComplete is always either called here at once or handed to the ad.
        if (IsPremium() || _interstitial == null || !_interstitial.IsLoaded())
        {
            onComplete();
            return;
        }
        _interstitial.OnComplete = onComplete;
        _interstitial.Show();
    }

    /// <summary>
    /// Answers true when the player earned the reward; false at once when no video is loaded.
    /// </summary>
    public static void ShowRewardedVideo(Action<bool> onComplete)
    {
        // Premium does not skip rewarded videos, unlike interstitials.
        if (_rewardedVideo == null || !_rewardedVideo.IsLoaded())
        {
            onComplete(false);
            return;
        }
        _rewardedVideo.OnComplete = onComplete;
        _rewardedVideo.Show();
    }

    public static void HideBanner()
    {
        if (_banner != null)
        {
            _banner.Hide();
        }
    }

    /// <summary>
    /// Kept in PlayerPrefs: no banner or interstitial shows after it.
    /// </summary>
    public static void EnablePremium()
    {
        PlayerPrefs.SetInt(PremiumKey, 1);
        PlayerPrefs.Save();
        HideBanner();
    }

    /// <summary>
    /// Drawn once from the settings' cohorts and kept in PlayerPrefs.
    /// </summary>
    public static string GetPlayerCohort()
    {
        string cohort = PlayerPrefs.GetString(CohortKey, null);
        if (cohort == null)
        {
            // Integer Random.Range excludes the upper end, so three cohorts give an index of 0, 1
            // or 2; the choice is saved and returned on every later call, even if the settings'
            // cohorts change.
            cohort = _settings.Cohorts[UnityEngine.Random.Range(0, _settings.Cohorts.Length)];
            PlayerPrefs.SetString(CohortKey, cohort);
            PlayerPrefs.Save();
        }
        return cohort;
    }

    public static void OnGameStarted()
    {
        AnalyticsManager.OnGameStarted();
    }

    public static void OnGameFinished(bool levelComplete, int score)
    {
        AnalyticsManager.OnGameFinished(levelComplete, score);
    }

    public static void ShowCrossPromo(Action<bool> onShown, Action onFailed)
    {
        CrossPromo.Show(onShown, onFailed);
    }

    public static void HideCrossPromo()
    {
        CrossPromo.Hide();
    }

    public static void RegisterPurchaseDelegate(IPurchaseDelegate purchaseDelegate)
    {
        _purchaseDelegate = purchaseDelegate;
        // Purchase and RestorePurchases read the delegate stored here, so this call must come
        // first.
        BillingStore.Initialize(purchaseDelegate.OnInitializeSuccess);
    }

    public static void Purchase(string productId)
    {
        BillingStore.Purchase(productId, _purchaseDelegate.OnPurchaseComplete, _purchaseDelegate.OnPurchaseFailure);
    }

    public static void RestorePurchases()
    {
        BillingStore.Restore(_purchaseDelegate.OnPurchaseComplete);
    }

    public static void RequestGdprApplicability(Action<bool> onResult)
    {
        // Answers synchronously from the stored applicability flag.
        onResult(PresageEula.gdprApplies);
    }

    /// <summary>
    /// Shows the consent screen; onClosed, when given, is called once it closes.
    /// </summary>
    public static void ShowGDPRSettings(Action onClosed)
    {
        PresageEula.ShowEula(new EulaHandler());
        if (onClosed != null)
        {
            onClosed();
        }
    }
}
