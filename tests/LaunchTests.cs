/*
 * Checks launch state, saved values, screen-shape layout, the short number format and sound gating
 * against the scene and captured output that GameTest provides. Several asserts only hold after
 * the engine has run a frame or a set time.
 */
using System.IO;
using Dalmevan.Sauce;
using UnityEngine;
using Xunit;

public class LaunchTests : GameTest
{
    [Fact]
    public void LaunchStartsEverythingBehindTheMenu()
    {
        // Main survived the scene unload that each test begins with.
        Assert.True(Main._Instance != null);
        Assert.Equal(60, Application.targetFrameRate);
        Assert.False(Input.multiTouchEnabled);
        Assert.True(GameObject.Find("[DOTween]") != null);
        Assert.True(Social.localUser.authenticated);
        Assert.True(AndroidCustomAPI.instance != null);
        Assert.Equal("AndroidCustomAPI", AndroidCustomAPI.instance.name);
        // Default settings supply the key, and the Android instance's sent list must already hold
        // a connect call.
        Assert.Contains("connect", ((AndroidTenjin)Tenjin.getInstance(new DalmevanSauceSettings().TenjinApiKey)).sent);
        Assert.True(scene.menu.gameObject.activeInHierarchy);
        Assert.True(GamePlay.Instance.platform != null && GamePlay.Instance.player != null && GamePlay.Instance.rings != null);
        Assert.Equal(1, GameStats.spawnCounter);
        Assert.Equal(1, GameStats.spheresCount);
    }

    [Fact]
    public void SavedProgressSurvivesARestartAndATamperedNumberReadsAsDefault()
    {
        Main.level = 4;
        Main.diamonds = 120;
        Main.vibrate = false;
        // Assigning the path again runs its setter, and the three values must still read back
        // afterwards.
        PlayerPrefs.path = PlayerPrefs.path;
        Assert.Equal(4, Main.level);
        Assert.Equal(120, Main.diamonds);
        Assert.False(Main.vibrate);

        // Raw ints written past Main's setters read as the defaults 1 and 0, not 9 and 500.
        PlayerPrefs.SetInt("level", 9);
        PlayerPrefs.SetInt("scoreBest", 500);
        Assert.Equal(1, Main.level);
        Assert.Equal(0, Main.scoreBest);
    }

    [Fact]
    public void TallScreensWidenTheViewAndLowerTheScore()
    {
        Assert.Equal(60f, scene.camera.fieldOfView);
        // At 1080 by 2340, after one frame, the view widens from 60 to 69 degrees.
        Engine.UnloadScene();
        scene = GameScene.Load(1080, 2340);
        Engine.Frame(1f / 60f);
        Assert.Equal(69f, scene.camera.fieldOfView);
        Assert.Equal(0.9f, scene.canvasScaler.matchWidthOrHeight);
        Assert.Equal(-98f, scene.progressBar.scoreLabel.GetComponent<RectTransform>().anchoredPosition.y);
    }

    [Fact]
    public void NumberLabels()
    {
        // From 1000 up, values get two decimals and a k or m suffix, so 1500 gives 1.50k.
        Assert.Equal("999", 999.ToCurrency());
        Assert.Equal("1.50k", 1500.ToCurrency());
        Assert.Equal("1.23m", 1234567.ToCurrency());
    }

    [Fact]
    public void SoundPlaysOnlyWhenOnAndTimeLockedPlaysWaitForTheirCooldown()
    {
        AudioClip clip = SoundBase.Instance.whoosh;
        // The second call lands inside the 1 second lock and is dropped, so only the third call,
        // 1.1 s later, plays again.
        SoundBase.PlayOneShotTimeLock(clip, 1f);
        SoundBase.PlayOneShotTimeLock(clip, 1f);
        Assert.Equal(1, Count("[sound] whoosh"));
        Engine.Run(1.1f);
        SoundBase.PlayOneShotTimeLock(clip, 1f);
        Assert.Equal(2, Count("[sound] whoosh"));

        // With sound off, neither overload logs.
        SoundBase.Instance.hasSound = false;
        SoundBase.PlayOneShot(clip);
        SoundBase.PlayOneShot(SoundBase.Instance.combo, 0.5f);
        Assert.Equal(2, Count("[sound] whoosh"));
        Assert.Equal(0, Count("[sound] combo"));
    }
}
