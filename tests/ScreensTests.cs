/*
 * Drives the menu, end, revive, skins, settings, purchase and daily-reward screens by taps and
 * Android messages, then checks panel visibility, prefs, static Main values and the log. Wait
 * steps let fades and timed offers finish, and the reachability and store answers set here decide
 * what ads do.
 */
using System;
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;

public class ScreensTests : GameTest
{
    [Fact]
    public void TheMenuShowsTheBestScoreAndAfterAWinSlidesInLevelComplete()
    {
        Main.scoreBest = 1500;
        // Opening skins shows no cross promo, but returning to the menu does.
        Tap("Skins");
        Assert.False(CrossPromo.shown);
        Tap("Back");
        Assert.Equal("1.50k", scene.menu.scoreBestLabel.text);
        Assert.True(CrossPromo.shown);

        Play();
        // Forcing Won and then calling ShowWin slides in level complete, hides Play until about
        // 1.6 s and shows an interstitial.
        GameStats.state = State.Won;
        scene.ui.ShowWin();
        Assert.True(scene.menu.levelComplete.activeSelf);
        Assert.False(scene.menu.playButton.activeSelf);
        scene.Wait(1.6f);
        Assert.True(scene.menu.playButton.activeSelf);
        Assert.Contains("[ads] interstitial shown", output.ToString());
    }

    [Fact]
    public void ARewardedVideoRevivesOnTheSamePlatformWithFeverOnceARun()
    {
        Play();
        // A release followed by a miss in fever brings up the revive offer within 4.5 s.
        scene.Release();
        GameStats.isFever = true;
        Miss(1);
        scene.Wait(4.5f);
        Assert.True(scene.revive.gameObject.activeSelf);
        Tap("Revive");
        Assert.Contains("[ads] rewarded video shown", output.ToString());
        Assert.False(scene.endGame.gameObject.activeSelf);
        // Reviving restarts on platform 1 and keeps fever.
        Assert.Equal(State.Starting, GameStats.state);
        Assert.Equal(1, GameStats.spawnCounter);
        Assert.True(GameStats.isFever);

        scene.Wait(1f);
        // A second miss goes straight to the end screen, because revive is offered only once per
        // run.
        Miss(1);
        scene.Wait(0.3f);
        Assert.True(scene.endGame.gameObject.activeSelf);
        Assert.False(scene.revive.gameObject.activeSelf);
    }

    [Fact]
    public void WithoutARewardTheEndScreenStaysAndTheOfferRunsOut()
    {
        Application.internetReachability = NetworkReachability.NotReachable;
        // Spending the preloaded video while offline leaves none, so tapping Revive changes
        // nothing.
        DalmevanSauce.ShowRewardedVideo(reward => { });
        Play();
        Lose();
        Engine.Frame(1f / 60f);
        Tap("Revive");
        Assert.True(scene.endGame.gameObject.activeSelf);
        Assert.Equal(State.Ended, GameStats.state);

        scene.endGame.gameObject.SetActive(false);
        // When shown again, the offer is visible at 4.9 s and gone by 5.1 s.
        scene.ui.ShowEnd();
        scene.Wait(4.9f);
        Assert.True(scene.revive.gameObject.activeSelf);
        scene.Wait(0.2f);
        Assert.False(scene.revive.gameObject.activeSelf);
        Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
        scene.Wait(1.1f);
    }

    [Fact]
    public void TheAndroidReviveMessageRevives()
    {
        Play();
        Lose();
        Engine.Frame(1f / 60f);
        // The Android Revive message acts like the Revive button.
        Module.isAdShow("Revive");
        Assert.False(scene.endGame.gameObject.activeSelf);
        Assert.Equal(State.Starting, GameStats.state);
    }

    [Fact]
    public void RetryShowsAnInterstitialThenAFreshRun()
    {
        Play();
        Contact("Sphere1", "Gem");
        Lose();
        Engine.Frame(1f / 60f);
        Tap("Retry");
        Assert.Contains("[ads] interstitial shown", output.ToString());
        Assert.True(scene.menu.gameObject.activeSelf);
        Assert.False(scene.endGame.gameObject.activeSelf);
        // Retry restores the counters that a fresh launch has.
        Assert.Equal(0, GameStats.score);
        Assert.Equal(1, GameStats.spawnCounter);
        Assert.Equal(State.Initial, GameStats.state);
        Assert.Equal(1, GameStats.spheresCount);
    }

    [Fact]
    public void OnlyUnlockedSkinsAreChosenAndBackRecolours()
    {
        Tap("Skins");
        SkinsButton skin1 = scene.skins.buttons[1];
        Assert.True(skin1.lockImage.activeSelf);
        // At the default level skin 1 is locked, so skin 0 stays chosen; level 3 unlocks it.
        Tap("Skin1");
        Assert.Equal(0, Main.skin);
        Assert.True(scene.skins.buttons[0].selectedImage.activeSelf);
        Tap("Back");

        Main.level = 3;
        Tap("Skins");
        Assert.False(skin1.lockImage.activeSelf);
        Tap("Skin1");
        Assert.Equal(1, Main.skin);
        Assert.True(skin1.selectedImage.activeSelf);
        Assert.False(scene.skins.buttons[0].selectedImage.activeSelf);
        Tap("Back");
        Assert.True(scene.menu.gameObject.activeSelf);
        // Back puts the chosen skin's colour into one material that all the spheres share.
        Assert.Equal(GamePlay.Instance.skins[1].color, GamePlay.Instance.sphereColorMaterial.color);
        Assert.Same(GamePlay.Instance.sphereColorMaterial, scene.Spheres()[0].mesh.material);
    }

    [Fact]
    public void SettingsToggleThePanelSoundVibrationAndConsent()
    {
        Tap("Settings");
        scene.Wait(0.3f);
        Assert.Equal(1f, scene.settings.canvasGroup.alpha);
        Assert.True(scene.settings.GDPRButton.activeSelf);
        // The consent button logs the EULA opening and then closing.
        Tap("GDPR");
        Assert.Contains("Presage Ogury Eula found", output.ToString());
        Assert.Contains("Presage Ogury Eula closed", output.ToString());

        Tap("Vibrate");
        Assert.False(Main.vibrate);
        int clicks = Count("[sound] click");
        // Turning sound off stores 0, and only one of the two toggles adds a click.
        Tap("Sound");
        Assert.Equal(0, PlayerPrefs.GetInt("Sound", 1));
        Tap("Sound");
        Assert.True(SoundBase.Instance.hasSound);
        Assert.Equal(clicks + 1, Count("[sound] click"));

        Tap("Settings");
        scene.Wait(0.3f);
        Assert.False(scene.settings.canvasGroup.gameObject.activeSelf);
        // With GDPR not applying, reopening the panel hides the consent button.
        PresageEula.gdprApplies = false;
        Tap("Settings");
        Assert.False(scene.settings.GDPRButton.activeSelf);
    }

    [Fact]
    public void NoAdsIsUnpaidUnlessTheStoreSaysPaid()
    {
        Tap("Settings");
        Tap("NoAds");
        // Assert.Null fails only when Tap returns null, so a non-null result is required.
        Assert.Null(scene.Tap("Restore") == null ? "the game hides Restore" : null);
        // Without a paid store answer, neither restoring nor buying sets premium.
        scene.settings.RestorePurchase();
        Assert.Equal(0, PlayerPrefs.GetInt("DalmevanSauce-premium", 0));

        // Once the store answers paid, buying stores premium, hides the banner and skips
        // interstitials while still running their callback.
        BillingStore.answersPaid = true;
        Tap("NoAds");
        Assert.Equal(1, PlayerPrefs.GetInt("DalmevanSauce-premium", 0));
        Assert.False(MoPubAndroid.IsBannerShown("banner-unit"));
        bool done = false;
        DalmevanSauce.ShowInterstitial(() => done = true);
        Assert.True(done);
        Assert.DoesNotContain("[ads] interstitial shown", output.ToString());
    }

    [Fact]
    public void TheAndroidPaySuccessMessageEnablesPremium()
    {
        Module.isAdShow("Pay_success");
        Assert.Equal(1, PlayerPrefs.GetInt("DalmevanSauce-premium", 0));
    }

    [Fact]
    public void DailyRewardsPayOncePerDayForSevenDays()
    {
        DailyRewards rewards = scene.dailyRewards;
        Assert.True(rewards.gameObject.activeSelf);
        // The first claim pays 50 and moves to day 2, and a check on the same day keeps the panel
        // hidden.
        Tap("Claim");
        Assert.Equal(50, Main.diamonds);
        Assert.Equal(2, rewards.day);
        Assert.False(rewards.gameObject.activeSelf);
        rewards.Check();
        Assert.False(rewards.gameObject.activeSelf);

        // A timestamp one day back makes the panel due again; day 2 pays 100, for a total of 150.
        rewards.timestamp = DateTime.Now.AddDays(-1);
        rewards.Check();
        Tap("Claim");
        Assert.Equal(150, Main.diamonds);

        // Values written raw past the component read as defaults, MinValue and day 1.
        PlayerPrefs.SetString("DailyRewards-timestamp", DateTime.Now.ToBinary().ToString());
        Assert.Equal(DateTime.MinValue, rewards.timestamp);
        PlayerPrefs.SetInt("DailyRewards-day", 5);
        Assert.Equal(1, rewards.day);
        // Day 8 is past the seventh day, so nothing shows even with the timestamp reset.
        rewards.day = 8;
        rewards.Check();
        Assert.False(rewards.gameObject.activeSelf);
    }
}
