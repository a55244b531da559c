/*
 * Exercises the sauce layer's ads, SDK start-up, cohorts and analytics through callbacks, wrapper
 * queries, the native call log and the Android analytics sent list. An ad is ready from launch, so
 * a first show completes at once; later shows rely on a refetch, which offline waits about a
 * second to retry.
 */
using System.Collections.Generic;
using Dalmevan.Sauce;
using Dalmevan.Sauce.Internal.Ads;
using Dalmevan.Sauce.Internal.Ads.MopubMediation;
using UnityEngine;
using Xunit;

public class SauceTests : GameTest
{
    [Fact]
    public void TheBannerShowsUnlessPremiumAndEachUnitsPluginsLoadOnce()
    {
        // Initializing again requests the banner unit a second time, so the wrapper warns it is
        // already loaded, and no plugin load is logged.
        DalmevanSauce.Initialize(new DalmevanSauceSettings());
        Assert.True(MoPubAndroid.IsBannerShown("banner-unit"));
        Assert.Contains("[warning] [MoPubWrapper] Ad unit for banner banner-unit has already been loaded.", output.ToString());
        Assert.DoesNotContain("[ads] banner plugins loaded", output.ToString());
        DalmevanSauce.HideBanner();
        Assert.False(MoPubAndroid.IsBannerShown("banner-unit"));

        // After premium is enabled, initializing leaves the banner hidden.
        DalmevanSauce.EnablePremium();
        DalmevanSauce.Initialize(new DalmevanSauceSettings());
        Assert.False(MoPubAndroid.IsBannerShown("banner-unit"));
    }

    [Fact]
    public void AnInterstitialCompletesOnceAndIsFetchedAgain()
    {
        int done = 0;
        DalmevanSauce.ShowInterstitial(() => done++);
        Assert.Equal(1, done);
        // Waiting past 5 s must not fire the callback a second time.
        scene.Wait(5.1f);
        Assert.Equal(1, done);
        // The second show completing shows that the interstitial was fetched again.
        DalmevanSauce.ShowInterstitial(() => done++);
        Assert.Equal(2, done);
        Assert.Equal(2, Count("[ads] interstitial shown"));
    }

    [Fact]
    public void ARewardedVideoCompletesOnceWithItsRewardAndIsFetchedAgain()
    {
        List<bool> results = new List<bool>();
        DalmevanSauce.ShowRewardedVideo(results.Add);
        Assert.Equal(new[] { true }, results);
        Assert.True(MoPubAndroid.HasRewardedVideo("rewarded-video-unit"));

        // Built with false, the unit loads only when Fetch is called.
        MopubRewardedVideo manual = new MopubRewardedVideo("manual-unit", false);
        Assert.False(manual.IsLoaded());
        manual.Fetch();
        Assert.True(manual.IsLoaded());
        manual.Destroy();
    }

    [Fact]
    public void OfflineAdsAreFetchedASecondLaterAndOtherUnitsAreIgnored()
    {
        // Offline, the preloaded video pays true, but the next request finds none and reports
        // false.
        Application.internetReachability = NetworkReachability.NotReachable;
        List<bool> results = new List<bool>();
        DalmevanSauce.ShowRewardedVideo(results.Add);
        DalmevanSauce.ShowInterstitial(() => { });
        DalmevanSauce.ShowRewardedVideo(results.Add);
        Assert.Equal(new[] { true, false }, results);

        Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
        // Another unit's request does not count, so only one interstitial has been shown so far.
        MoPubAndroid.RequestInterstitialAd("other-unit", string.Empty, string.Empty);
        DalmevanSauce.ShowInterstitial(() => { });
        Assert.Equal(1, Count("[ads] interstitial shown"));
        // Waiting 1.1 s online lets the delayed fetch reload both ad types.
        scene.Wait(1.1f);
        Assert.True(MoPubAndroid.HasRewardedVideo("rewarded-video-unit"));
        DalmevanSauce.ShowInterstitial(() => { });
        Assert.Equal(2, Count("[ads] interstitial shown"));
    }

    [Fact]
    public void TheSauceStartsTheSdksFromItsSettings()
    {
        DalmevanSauceSettings settings = new DalmevanSauceSettings();
        // Empty and null ids both count as missing, and one non-empty id is enough to make the set
        // non-empty.
        settings.AdUnits = new AdUnits("", null, "");
        settings.TenjinSharedSecret = "secret";
        Assert.True(settings.AdUnits.IsEmpty());
        Assert.False(new AdUnits("", "unit", null).IsEmpty());
        AndroidJavaObject.calls.Clear();
        try
        {
            // With no units, native init gets null, Tenjin is initialized with the secret before
            // connecting, a video reports false, and the interstitial callback still runs with
            // nothing logged.
            DalmevanSauce.Initialize(settings);
            Assert.Contains("adzoneinit.dalmevan.io.adzoneinit.AdZoneInit.Initialize(null, true)", AndroidJavaObject.calls);
            Assert.Equal(new[] { "init tenjin-api-key with secret", "connect" }, ((AndroidTenjin)Tenjin.getInstance("tenjin-api-key", "secret")).sent);
            List<bool> results = new List<bool>();
            DalmevanSauce.ShowRewardedVideo(results.Add);
            bool done = false;
            DalmevanSauce.ShowInterstitial(() => done = true);
            Assert.Equal(new[] { false }, results);
            Assert.True(done);
            Assert.DoesNotContain("[ads]", output.ToString());
        }
        finally
        {
            // The default settings are restored in finally even if an assert above throws.
            DalmevanSauce.Initialize(new DalmevanSauceSettings());
        }
    }

    [Fact]
    public void ThePlayersCohortIsDrawnOnceAndKept()
    {
        // A fresh prefs path has no cohort, so one is drawn from the settings list, and it must
        // read back unchanged.
        PlayerPrefs.path = PlayerPrefs.path + ".new";
        string cohort = DalmevanSauce.GetPlayerCohort();
        Assert.Contains(cohort, new DalmevanSauceSettings().Cohorts);
        PlayerPrefs.path = PlayerPrefs.path;
        Assert.Equal(cohort, DalmevanSauce.GetPlayerCohort());
    }

    [Fact]
    public void GameStartAndFinishReachAnalytics()
    {
        AndroidTenjin tenjin = (AndroidTenjin)Tenjin.getInstance("tenjin-api-key");
        // One gem at the default level 1 scores 2, the figure the lost event carries.
        tenjin.sent.Clear();
        Play();
        Contact("Sphere1", "Gem");
        Lose();
        Assert.Equal(new[] { "event game_started", "event game_lost 2" }, tenjin.sent);
    }
}
