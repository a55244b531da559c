/*
 * Drives whole runs through GameTest helpers such as Play, Contact, Land, Miss and Wait, then
 * checks the static GameStats values, player and sphere transforms and the captured log. The facts
 * cover steering, pickups, obstacles, jumps, ring scoring, gems, platform chaining into fever,
 * cohort variants set through a prefs key before Play, and the boss win and the loss.
 */
using UnityEngine;
using Xunit;

public class RunTests : GameTest
{
    [Fact]
    public void PlayRunsForwardAndATouchDragSteersWithinTheLane()
    {
        // Play leaves the run in Starting with the tutorial up, and the first touch plus one frame
        // moves it to Playing.
        Tap("Play");
        Assert.True(GamePlay.Instance.tutorial.gameObject.activeSelf);
        Assert.Equal(State.Starting, GameStats.state);
        scene.Touch(540, 960);
        Engine.Frame(1f / 60f);
        Assert.False(GamePlay.Instance.tutorial.gameObject.activeSelf);
        Assert.Equal(State.Playing, GameStats.state);

        Player player = GamePlay.Instance.player;
        scene.Wait(2f);
        Assert.True(player.transform.position.z > 1.5f);
        Assert.InRange(scene.camera.transform.position.z - player.transform.position.z, -6.5f, -5.5f);
        // Dragging from x 540 to 1080 steers right, but the lane keeps the player between 1 and
        // 1.75.
        scene.Touch(1080, 960);
        scene.Wait(0.5f);
        Assert.InRange(player.transform.position.x, 1f, 1.75f);
        Assert.Equal(player.transform.position.x, scene.Spheres()[0].transform.position.x, 3);
    }

    [Fact]
    public void ASwipeOnTheMenuStartsTheRun()
    {
        // A 160 pixel drag on the menu starts the run without a tap on Play.
        scene.Touch(540, 960);
        Assert.NotNull(scene.Touch(700, 960));
        Assert.False(scene.menu.gameObject.activeSelf);
        Assert.Equal(State.Starting, GameStats.state);
    }

    [Fact]
    public void PauseCohortPausesOnLiftAndResumesOnTouch()
    {
        // Set before Play, this cohort key selects the variant in which lifting the finger freezes
        // time and shows the pause panel.
        PlayerPrefs.SetString("DalmevanSauce-cohort", "Pause");
        Play();
        scene.Wait(1f);
        scene.Release();
        Engine.Frame(1f / 60f);
        Assert.Equal(0f, Time.timeScale);
        Assert.True(GamePlay.Instance.pause.activeSelf);
        scene.Touch(540, 960);
        Engine.Frame(1f / 60f);
        Assert.Equal(1f, Time.timeScale);
        Assert.False(GamePlay.Instance.pause.activeSelf);
    }

    [Fact]
    public void APickupAddsOneSphereOnce()
    {
        Play();
        // One pickup takes the spheres from 1 to 2 and the score to 1, and plays the combo2 sound.
        Contact("Sphere1", "Pickup1");
        Assert.Equal(2, GameStats.spheresCount);
        Assert.Equal(1, GameStats.score);
        Assert.Equal("1", scene.progressBar.scoreLabel.text);
        Assert.Contains("[sound] combo2", output.ToString());
        // A repeat contact of the same pair must return non-null and leave the count at 2, so a
        // pickup pays only once.
        Assert.NotNull(scene.Contact("Sphere1", "Pickup1"));
        Assert.Equal(2, GameStats.spheresCount);
    }

    [Fact]
    public void AnObstacleCostsASphereAndTheRunEndsAtNone()
    {
        Play();
        Contact("Sphere1", "Pickup1");
        // The pickup's second sphere absorbs the obstacle, so 2 drop to 1 and the run keeps
        // Playing.
        Contact("Sphere2", "Obstacle1");
        Assert.Equal(1, GameStats.spheresCount);
        Assert.Equal(State.Playing, GameStats.state);
        Lose();
        Assert.Equal(State.Ended, GameStats.state);
    }

    [Fact]
    public void InFeverObstaclesBreak()
    {
        Play();
        GameStats.isFever = true;
        // In fever the obstacle takes no sphere, and one frame after a further contact it is gone
        // from the scene.
        Contact("Sphere1", "Obstacle1");
        Assert.Equal(1, GameStats.spheresCount);
        Assert.NotNull(scene.Contact("Sphere1", "Obstacle1"));
        Engine.Frame(1f / 60f);
        Assert.Null(scene.Find("Obstacle1"));
    }

    [Fact]
    public void AFlyingSphereOnASpikeIsLost()
    {
        Play();
        // After Jump and JumpEnd, a spike takes the only sphere and marks the ring missed, and the
        // run ends within 0.3 s.
        Contact("Sphere1", "Jump");
        Contact("Sphere1", "JumpEnd");
        Contact("Sphere1", "Obstacle1");
        Assert.Equal(0, GameStats.spheresCount);
        Assert.True(GameStats.ringMissed);
        scene.Wait(0.3f);
        Assert.Equal(State.Ended, GameStats.state);
    }

    [Fact]
    public void TheJumpLaunchesASphereIntoTheRing()
    {
        Play();
        Contact("Sphere1", "Pickup1");
        // Jump stops the camera following and lifts the sphere more than 1 unit in 2 s; JumpEnd
        // then releases it at velocity (0, 7, 7).
        Contact("Sphere1", "Jump");
        Sphere sphere = scene.Spheres()[0];
        Assert.False(GamePlay.Instance.player.followCam);
        float y = sphere.transform.position.y;
        scene.Wait(2f);
        Assert.True(sphere.transform.position.y > y + 1f);
        Contact("Sphere1", "JumpEnd");
        Assert.True(sphere.isReleased);
        Assert.Equal(new Vector3(0f, 7f, 7f), sphere.rigid.velocity);
        // Moved onto the ring, the sphere adds 1 to the pickup's 1, giving 2.
        sphere.transform.position = GamePlay.Instance.rings.ring.position;
        Contact("Sphere1", "RingTrigger");
        Assert.Equal(2, GameStats.score);

        GameStats.isFever = true;
        Land(2);
        Assert.Equal(4, GameStats.score);
    }

    [Fact]
    public void ASphereOutsideTheRingMissesAndNoneInLoses()
    {
        Play();
        Miss(1);
        Assert.True(GameStats.ringMissed);
        Assert.Equal(0, GameStats.score);
        scene.Wait(0.3f);
        Assert.Equal(State.Ended, GameStats.state);
    }

    [Fact]
    public void AGemScoresOnePlusLevelAndDoubleInFever()
    {
        // At level 3, one gem gives 1 + 3 = 4.
        Main.level = 3;
        Play();
        Contact("Sphere1", "Gem");
        Assert.Equal(4, GameStats.score);
        Assert.NotNull(scene.Contact("Sphere1", "Gem"));
        // Reloading resets the score while level 3 persists, so the 8 after it is one gem doubled
        // by fever.
        Engine.UnloadScene();
        scene = GameScene.Load();
        Engine.Frame(1f / 60f);
        GameStats.isFever = true;
        Contact("Sphere1", "Gem");
        Assert.Equal(8, GameStats.score);
    }

    [Fact]
    public void ACleanPlatformBuildsTheNextOneAndStartsAFever()
    {
        Play();
        Contact("Sphere1", "Pickup1");
        // After LandAll the next platform sits at z 48, the spawn and fever counters read 2 and 1,
        // and a second snake exists.
        LandAll();
        Assert.Equal(2, GameStats.spawnCounter);
        Assert.Equal(1, GameStats.feverCounter);
        Assert.Equal(48f, GamePlay.Instance.platform.transform.position.z);
        Assert.Equal(2, GameStats.spheresCount);
        Assert.True(GamePlay.Instance.player.snake2 != null);
        // Fever switches on 0.6 s later, with the bar at 0.2, an x2 score suffix and a whoosh.
        scene.Wait(0.6f);
        Assert.True(GameStats.isFever);
        Assert.Equal(0.2f, scene.progressBar.fill.fillAmount, 3);
        Assert.EndsWith("x2", scene.progressBar.scoreLabel.text);
        Assert.Contains("[sound] whoosh", output.ToString());
        scene.Wait(1f);
        Assert.Equal(GamePlay.Instance.feverColor.b, GamePlay.Instance.sphereColorMaterial.color.b, 3);
        Assert.True(GamePlay.Instance.player.isMoving);
        LandAll();
        Assert.All(scene.Spheres(), sphere => Assert.False(sphere.rigid.useGravity));
    }

    [Fact]
    public void ManySpheresInBringTheHarderRings()
    {
        Main.level = 2;
        Play();
        // With 30 spheres in at level 2, each of ten draws, reset to spawn 1 first, must give a
        // rings index from 3 to 5.
        GameStats.spheresIn = 30;
        for (int i = 0; i < 10; i++)
        {
            GameStats.spawnCounter = 1;
            LandAll();
            Assert.InRange(GamePlay.Instance.rings.index, 3, 5);
        }
    }

    [Fact]
    public void TwoSnakesSteerInANarrowerLaneCloserInItsCohort()
    {
        // In this cohort snake1 sits at local x -0.3, and the same right drag stops at 1.45.
        PlayerPrefs.SetString("DalmevanSauce-cohort", "Double snake closer");
        Play();
        Contact("Sphere1", "Pickup1");
        LandAll();
        Player player = GamePlay.Instance.player;
        Assert.Equal(-0.3f, player.snake1.transform.localPosition.x, 3);
        scene.Wait(2f);
        scene.Touch(540, 960);
        Engine.Frame(1f / 60f);
        scene.Touch(1080, 960);
        scene.Wait(0.5f);
        Assert.Equal(1.45f, player.transform.position.x, 2);
    }

    [Fact]
    public void TheFunnelCohortGetsAFunnelRingOnPlatformFive()
    {
        PlayerPrefs.SetString("DalmevanSauce-cohort", "Level 5 funnel");
        Play();
        // Spawn counter 4 makes the next platform the fifth, which in this cohort carries a
        // funnel; landing on it starts no fever.
        GameStats.spawnCounter = 4;
        LandAll();
        Assert.IsType<RingsFunnel>(GamePlay.Instance.rings);
        LandAll();
        Assert.Equal(0, GameStats.feverCounter);
    }

    [Fact]
    public void FillingTheBossBarWinsTheLevel()
    {
        Play();
        Contact("Sphere1", "Pickup1");
        // Spawn counter 5 makes the sixth platform the boss, whose bar reaches full alpha by 1.6 s
        // with a maximum of 2.
        GameStats.spawnCounter = 5;
        LandAll();
        Assert.IsType<RingsBoss>(GamePlay.Instance.rings);
        Assert.True(GameStats.isFinish);
        scene.Wait(1.6f);
        Assert.Equal(1f, scene.bossBar.canvasGroup.alpha);
        Assert.Equal(2, scene.bossBar.maxAmount);
        // Landing fills the boss bar, so the run is Won, the level rises to 2, the best score
        // takes the run's score and the level leaderboard reads 2.
        LandAll();
        Assert.Equal(State.Won, GameStats.state);
        Assert.Equal(2, Main.level);
        Assert.Equal(GameStats.score, Main.scoreBest);
        Assert.Contains("event game_won " + GameStats.score, output.ToString());
        Assert.True(scene.menu.gameObject.activeSelf);
        Social.LoadScores("sk.lanvemex.skeeball.level", scores => Assert.Equal(2, scores[0].value));
        scene.Wait(0.6f);
        Assert.Equal(0f, scene.progressBar.fill.fillAmount);
        Assert.Equal("2", scene.progressBar.levelFromLabel.text);
    }

    [Fact]
    public void LosingShowsTheEndScreen()
    {
        Main.scoreBest = 1500;
        Play();
        Contact("Sphere1", "Pickup1");
        // One landed and one missed sphere start no fever, and the lost event later carries a
        // score of 2.
        Land(1);
        Miss(2);
        Assert.Equal(0, GameStats.feverCounter);
        scene.Wait(2f);
        Lose();
        Assert.Equal(State.Ended, GameStats.state);
        Engine.Frame(1f / 60f);
        Assert.True(scene.endGame.gameObject.activeSelf);
        Assert.Equal("1.50k", scene.endGame.scoreBestLabel.text);
        Assert.True(scene.progressBar.deadFlag.gameObject.activeSelf);
        Assert.Equal(-54f, scene.progressBar.deadFlag.anchoredPosition.x, 3);
        string printed = output.ToString();
        Assert.Contains("[vibrate]", printed);
        Assert.Contains("[sound] gameLose", printed);
        Assert.Contains("event game_lost 2", printed);
    }
}
