/*
 * Runs a level as a chain of segments spaced 48 units apart along z, each with its own platform,
 * player and ring obstacle. CreateBulk builds the next segment from the shared static GameStats
 * counters. When spheresCount reaches zero, CheckEnd decides to lose, advance through
 * MoveToNextPlatform, or win after the boss segment. Reset and Revive tear the scene down with
 * DestroyAll before rebuilding, and Update moves the camera and steers the player from touch each
 * frame. Progress lives only in GameStats, so the order in which spawnCounter is incremented and
 * spheresIn is cleared matters.
 */
using UnityEngine;
using DG.Tweening;
using TMPro;
using UnityEngine.UI;
using System.Collections.Generic;
using System;

/// <summary>
/// Update ignores input in Ended and Won, and Initial blocks steering until Play sets Starting. The
/// first touch while Starting switches to Playing.
/// </summary>
public enum State
{
    Initial,
    Starting,
    Playing,
    Ended,
    Won
}

/// <summary>
/// Static run state shared across scripts; it outlives scene objects, which is how score and
/// spawnDead can carry across a Reset.
/// </summary>
public static class GameStats
{
    public static State state;
    public static int spheresToCollectCount;
    public static int spheresCount;
    public static int spheresIn;
    public static Color color;
    public static int spawnCounter;
    public static int spawnDead;
    /// <summary>
    /// Regular segments per level: CreateBulk treats segment spawnCounterMax + 1 as the boss, so
    /// with 5 the sixth segment is the boss.
    /// </summary>
    public static int spawnCounterMax = 5;
    public static int level;
    public static int score;
    public static int combo;
    public static int diamonds;
    public static int feverCounter;
    public static bool revived;
    public static bool isFinish;
    public static bool ringMissed;
    public static bool isFever;

    /// <summary>
    /// Clears per-segment counters for a revive but leaves spawnCounter, score, spawnDead, isFever
    /// and isFinish alone, so the run resumes in the same segment.
    /// </summary>
    public static void ResetRevive()
    {
        spheresToCollectCount = 0;
        feverCounter = 0;
        revived = true;

        state = State.Ended;
        spheresIn = 0;
        level = Main.level;
        combo = 1;
        diamonds = 0;
    }

    /// <summary>
    /// Prepares a fresh attempt. Score survives only a win, so it accumulates across won levels,
    /// while spawnDead survives only a loss.
    /// </summary>
    public static void Reset(bool isWin)
    {
        spawnCounterMax = 5;
        state = State.Ended;
        spheresToCollectCount = 0;
        spawnCounter = 0;
        feverCounter = 0;
        spheresIn = 0;
        score = isWin ? score : 0;
        spawnDead = isWin ? 0 : spawnDead;
        level = Main.level;
        combo = 1;
        diamonds = 0;

        revived = false;
        isFever = false;
        isFinish = false;
    }
}

public class GamePlay : MonoBehaviour
{

    public static GamePlay Instance;
    public GameObject plusFever_prefab;
    public GameObject platform_prefab;
    public GameObject player_prefab;
    public GameObject[] ring_prefabs;
    public GameObject[] ringBig_prefabs;
    public GameObject ringBoss_prefab;
    public GameObject ringBossFunnel_prefab;

    public Tutorial tutorial;

    public Camera mainCamera;
    public ParticleSystem speedParticles;
    public ParticleSystem speedFeverParticles;
    public GameObject pause;

    public Material[] skins;
    public Texture feverColorTexture;
    public Material sphereColorMaterial;
    public Material obstacleMaterial;
    public Color normalColor;
    public Color feverColor;
    public Color obstacleNormalColor;
    public Color obstaclefeverColor;

    private Color feverColorOrigin;
    private Color normalColorOrigin;

    public Platform platform;
    public Player player;
    public Rings rings;

    /// <summary>
    /// Spheres currently in play; DestroyAll despawns them, and CreateBulk clears the list before
    /// the player creates new ones.
    /// </summary>
    public List<Sphere> allSpheres;

    public float followSpeed = 40f;

    Vector3 touchPosition;
    /// <summary>
    /// Captured on the first frame of a touch, so steering moves the player by the finger's offset
    /// rather than jumping to the finger.
    /// </summary>
    Vector3 touchPositionOrigin;
    Vector3 playerPositionOrigin;

    bool isTouchDown;

    // Use this for initialization

    void Awake()
    {
        Instance = this;
    }

    void Start()
    {
        UpdateSkin();
        Reset();
    }

    /// <summary>
    /// Replaces the sphere material with a new copy of the chosen skin, destroying the previous
    /// copy first. It then reassigns the copy to every collectable and live sphere, because they
    /// still reference the destroyed one.
    /// </summary>
    public void UpdateSkin()
    {
        if (sphereColorMaterial != null)
        {
            Destroy(sphereColorMaterial);
        }
        sphereColorMaterial = new Material(skins[Main.skin]);
        normalColor = sphereColorMaterial.color;
        normalColorOrigin = normalColor;
        feverColorOrigin = feverColor;

        if (platform != null && platform.sphereToCollects != null)
        {
            foreach (SphereToCollect item in platform.sphereToCollects)
            {
                if (item != null)
                {
                    item.mesh.material = sphereColorMaterial;
                }
            }
        }

        if (allSpheres != null)
        {
            foreach (Sphere item in allSpheres)
            {
                if (item != null)
                {
                    item.mesh.material = sphereColorMaterial;
                }
            }
        }

    }

    /// <summary>
    /// Uses a fixed TESTING color when this index exists in both TESTING lists and its randomColors
    /// flag is false. Otherwise it draws a hue seeded by level + spawnCounter, so a given segment
    /// of a given level always gets the same color. For example, level 3 segment 2 seeds Random(5),
    /// giving a hue between 0.2 and 0.7 at saturation 0.65 and value 0.85.
    /// </summary>
    public void GetColor()
    {
        if (TESTING.Instance != null && GameStats.spawnCounter < TESTING.Instance.platformColors.Count && GameStats.spawnCounter < TESTING.Instance.randomColors.Length && !TESTING.Instance.randomColors[GameStats.spawnCounter])
        {
            GameStats.color = TESTING.Instance.platformColors[GameStats.spawnCounter];
        }
        else
        {
            System.Random r = new System.Random(Main.level + GameStats.spawnCounter);
            GameStats.color = Color.HSVToRGB(0.2f + (float)r.NextDouble() * 0.5f, 0.65f, 0.85f);
        }

    }
    public void UpdateABTest()
    {
    }

    /// <summary>
    /// Iterates allSpheres without a null check, so the list must already exist.
    /// </summary>
    public void DestroyAll()
    {
        if (platform != null)
        {
            Destroy(platform.gameObject);
        }
        if (player != null)
        {
            Destroy(player.gameObject);
        }
        if (rings != null)
        {
            Destroy(rings.gameObject);
        }
        foreach (Sphere item in allSpheres)
        {
            if (item != null)
            {
                item.Despawn();
            }

        }
        allSpheres.Clear();
    }

    public void Reset()
    {
        DestroyAll();
        GetColor();
        sphereColorMaterial.color = normalColor;
        obstacleMaterial.DOKill();
        obstacleMaterial.color = obstacleNormalColor;
        mainCamera.transform.position = new Vector3(0, 2.5f, -5.5f);
        // Reads the Won state before it is overwritten with Initial below; a win therefore keeps
        // the score.
        GameStats.Reset(GameStats.state == State.Won);
        ProgressBar.Instance.Reset();
        BossBar.Instance.Reset();
        GameStats.state = State.Initial;
        // GameStats.Reset has zeroed spawnCounter, so the new level is built at the origin as
        // segment 1.
        CreateBulk();
    }

    /// <summary>
    /// A won level is reset first, so Play starts the next level. After a Reset spawnCounter is 1,
    /// so the tutorial only shows on the first segment of level 1.
    /// </summary>
    public void Play()
    {
        if (GameStats.state == State.Won)
        {
            Reset();
        }
        if (GameStats.spawnCounter == 1 && Main.level == 1)
        {
            tutorial.Show();
            player.StartMoving(true);
        }
        else
        {
            player.StartMovingImmidiately();
            player.isMoving = true;
        }
        GameStats.state = State.Starting;
        DalmevanSauce.OnGameStarted();
    }

    public void Revive()
    {
        // Read before the rebuild and reapplied afterwards, because SetFever needs the new player.
        bool isFever = GameStats.isFever;

        DestroyAll();

        // Decremented because CreateBulk increments it again, so the same segment is rebuilt in
        // place. For example, index 2 puts the camera at z = -5.5 + 96 = 90.5.
        GameStats.spawnCounter--;
        mainCamera.transform.position = new Vector3(0, 2.5f, -5.5f + GameStats.spawnCounter * 48f);
        GameStats.ResetRevive();
        ProgressBar.Instance.Reset();
        // Shows completed segments, e.g. 2 of 5 gives 0.4.
        ProgressBar.Instance.UpdateProgress((float)GameStats.spawnCounter / GameStats.spawnCounterMax, false);
        CreateBulk();

        if (isFever)
        {
            SetFever();
        }
        player.StartMoving(true);
        GameStats.state = State.Starting;

        DalmevanSauce.OnGameStarted();
    }

    /// <summary>
    /// Called 1.5 s after MoveToNextPlatform to restart movement and the speed particles.
    /// </summary>
    public void ShowFSAd()
    {
        player.StartMovingImmidiately();
        speedParticles.Play();
    }

    public void CreateBulk()
    {
        GetColor();
        isTouchDown = false;

        // Uses the counter before its increment, so segment index 2 sits at z 96, matching the
        // camera math in Revive.
        Vector3 spawnOffset = Vector3.forward * (GameStats.spawnCounter * 48);
        Quaternion ringSpawnRotation = Quaternion.Euler(-45, 0, 0);
        platform = Instantiate(platform_prefab, Vector3.zero + spawnOffset, Quaternion.identity).GetComponent<Platform>();
        player = Instantiate(player_prefab, new Vector3(0, 0, 0.5f) + spawnOffset, Quaternion.identity).GetComponent<Player>();

        allSpheres.Clear();
        // The spheres carried over from the last segment become the player's starting spheres;
        // zero means a fresh start with one sphere.
        if (GameStats.spheresIn == 0)
        {
            //First
            player.CreateSpheres(1, true);
        }
        else
        {
            player.CreateSpheres(GameStats.spheresIn, false);
        }
        GameStats.spawnCounter++;
        // Random.Range with ints excludes the maximum, so rings come from [min, max). More carried
        // spheres raises the minimum, e.g. 25 spheres on level 2 gives min 2.
        int ringIndexMin = 0;
        int ringIndexMax = ring_prefabs.Length;
        if (Main.level == 1)
        {
            if (GameStats.spawnCounter == 1) //Tutorial
            {
                // Range(0, 0) returns 0, so the tutorial segment always uses the first ring
                // prefab.
                ringIndexMax = 0;
            }
            //First Encounter with roller
            else if (GameStats.spheresIn > 25 && GameStats.spheresIn <= 35)
            {
                ringIndexMin = 1;
                ringIndexMax = ring_prefabs.Length - 2;
            }
            else if (GameStats.spheresIn > 35)
            {
                ringIndexMin = 3;
                ringIndexMax = ring_prefabs.Length;
            }
        }
        else if (GameStats.spheresIn > 10 && GameStats.spheresIn <= 20)
        {
            ringIndexMin = 1;
        }
        else if (GameStats.spheresIn > 20 && GameStats.spheresIn <= 30)
        {
            ringIndexMin = 2;
        }
        else if (GameStats.spheresIn > 30)
        {
            ringIndexMin = 3;
        }
        // Cleared after it has chosen difficulty, so the new segment counts collected spheres from
        // zero.
        GameStats.spheresIn = 0;

        if (GameStats.spawnCounter == GameStats.spawnCounterMax + 1) //Boss level
        {
            GameStats.isFinish = true;
            ProgressBar.Instance.Hide();
            BossBar.Instance.Show();
            rings = Instantiate(ringBoss_prefab, new Vector3(0, 2.7f, 47) + spawnOffset, ringSpawnRotation).GetComponent<Rings>();
        }
        else if (GameStats.spawnCounter == GameStats.spawnCounterMax && DalmevanSauce.GetPlayerCohort() == "Level 5 funnel") //Funnel Boss level
        {
            rings = Instantiate(ringBossFunnel_prefab, new Vector3(0, 2.7f, 47) + spawnOffset, ringSpawnRotation).GetComponent<Rings>();
        }
        else
        {
            rings = Instantiate(ring_prefabs[UnityEngine.Random.Range(ringIndexMin, ringIndexMax)], new Vector3(0, 2.7f, 47) + spawnOffset, ringSpawnRotation).GetComponent<Rings>();
        }
    }

    /// <summary>
    /// Each segment cleared without a miss increments feverCounter, and any positive count turns
    /// fever on 0.5 s later. ringMissed and isFever are cleared before CreateBulk so the new
    /// segment starts clean. The camera tilt and lift play out and back over 1.5 s while it moves
    /// 9.45 units forward.
    /// </summary>
    public void MoveToNextPlatform()
    {
        speedParticles.Stop();
        if (rings is RingsFunnel)
        {
            GameStats.ringMissed = true;
            GameStats.feverCounter = 0;
        }
        platform.Explode();
        player.Explode();
        rings.MoveOnNext();
        mainCamera.transform.DORotate(new Vector3(32.5f, 0.0f, 0.0f), 0.75f).SetLoops(2, LoopType.Yoyo);
        mainCamera.transform.DOBlendableMoveBy(Vector3.up * 3.25f, 0.75f).SetLoops(2, LoopType.Yoyo);
        mainCamera.transform.DOBlendableMoveBy(Vector3.forward * 9.45f, 1.5f);
        SoundBase.PlayOneShot(SoundBase.Instance.whoosh);

        if (!GameStats.ringMissed)
        {
            GameStats.feverCounter++;
        }
        else
        {
            GameStats.feverCounter = 0;
        }
        GameStats.spheresToCollectCount = 0;
        GameStats.ringMissed = false;
        GameStats.isFever = false;
        CreateBulk();

        if (GameStats.feverCounter > 0)
        {
            if (!TESTING.removeFever)
            {
                TextMeshPro t = Instantiate(plusFever_prefab, mainCamera.transform.position + Vector3.forward * 5.5f + Vector3.up, Quaternion.identity).GetComponent<TextMeshPro>();
                t.transform.localScale = Vector3.zero;
                t.transform.DOScale(new Vector3(1.5f, 1.5f, 1.5f), 0.15f).SetEase(Ease.OutBack);
                t.transform.DOBlendableMoveBy(new Vector3(0, 1f, 5f), 1f);
                t.DOFade(0, 0.3f).SetDelay(0.5f);
                t.text = Lean.Localization.LeanLocalization.GetTranslationText("FEVER!");
                // Destroyed after 1 s, when its scale, move and fade tweens have finished.
                Destroy(t.gameObject, 1);
            }
            DOVirtual.DelayedCall(0.5f, SetFever);
        }
        else
        {
            UnsetFever();
        }
        DOVirtual.DelayedCall(1.5f, ShowFSAd);
    }

    /// <summary>
    /// Needs a live player, so it must run after CreateBulk.
    /// </summary>
    public void SetFever()
    {
        GameStats.isFever = true;
        player.SetFever();
        ProgressBar.Instance.ShowFever();
        sphereColorMaterial.DOColor(feverColor, 0.25f);

    }

    public void UnsetFever()
    {
        obstacleMaterial.DOKill();
        obstacleMaterial.color = obstacleNormalColor;
        // The color fade waits 0.5 s, matching the delay before SetFever in MoveToNextPlatform.
        sphereColorMaterial.DOColor(normalColor, 0.25f).SetDelay(0.5f);
        ProgressBar.Instance.HideFever();
    }

    /// <summary>
    /// Nothing happens while spheresCount is nonzero. After that, collecting nothing loses, and
    /// regular segments left means advance. Past the last regular segment, the game wins only if
    /// isFinish is set and the boss bar is done; otherwise it loses. With max 5, spawnCounter 5
    /// still advances into the boss segment.
    /// </summary>
    public void CheckEnd()
    {
        if (GameStats.spheresCount == 0)
        {
            if (GameStats.spheresIn == 0)
            {
                // EndGame is invoked by name, so renaming it breaks this delay.
                Invoke("EndGame", 0.25f);
            }
            else if (GameStats.spawnCounter <= GameStats.spawnCounterMax)
            {
                ProgressBar.Instance.UpdateProgress((float)GameStats.spawnCounter / GameStats.spawnCounterMax);
                MoveToNextPlatform();
            }
            else if (GameStats.isFinish && BossBar.Instance.isDone)
            {
                WinGame();
            }
            else
            {
                Invoke("EndGame", 0.25f);
            }
        }
    }

    public void WinGame()
    {
        // Guards against repeat wins, since CheckEnd may call again after the state has changed.
        if (GameStats.state == State.Won)
        {
            return;
        }
        DalmevanSauce.OnGameFinished(true, GameStats.score);
        // Incremented here so the Reset in the next Play builds the new level.
        Main.level++;
        if (GameStats.score > Main.scoreBest)
        {
            Main.scoreBest = GameStats.score;
        }
        for (int i = 0; i < allSpheres.Count; i++)
        {
            if (allSpheres[i] != null)
            {
                // Explosions are staggered 0.025 s apart, so 40 spheres finish in about 1 s.
                allSpheres[i].Invoke("Explode", i * .025f);
            }
        }
        rings.MoveDown(true);
        platform.winParticles.Play();
        GameStats.state = State.Won;
        UI.Instance.ShowWin();
        ProgressBar.Instance.Win();
        Main.ReportScore();
        Main.ReportLevel();
        SoundBase.PlayOneShot(SoundBase.Instance.gameWin);
    }

    public void EndGame()
    {
        DalmevanSauce.OnGameFinished(false, GameStats.score);
        if (GameStats.score > Main.scoreBest)
        {
            Main.scoreBest = GameStats.score;
        }
        GameStats.state = State.Ended;
        UI.Instance.ShowEnd();
        // The rings' drop depends on whether the camera was still following the player.
        rings.MoveDown(!player.followCam);
        ProgressBar.Instance.PlaceDeadFlag();
        Main.ReportScore();

        mainCamera.DOShakePosition(0.25f, 0.25f, 25, 90f, true);
        if (Main.vibrate)
        {
            Handheld.Vibrate();
        }

        SoundBase.PlayOneShot(SoundBase.Instance.gameLose);
    }

    // Update is called once per frame
    void Update()
    {
        // Skipped when there is no player or the game is over, which also stops camera follow.
        if (player == null || GameStats.state == State.Ended || GameStats.state == State.Won)
        {
            return;
        }

        if (player.followCam == true)
        {
            Vector3 followTarget = new Vector3(0, 2.5f, 0);
            // The camera aims 6 units behind the player at height 2.5 and moves at most
            // followSpeed units per second.
            followTarget.z = -6f + player.transform.position.z;
            mainCamera.transform.position = Vector3.MoveTowards(mainCamera.transform.position, followTarget, followSpeed * Time.smoothDeltaTime);
        }


        touchPosition = Vector3.one;
        bool touch = Input.touchCount > 0;
        if (touch)
        {

            Touch t = Input.GetTouch(0);
            touchPosition = t.position;

        }

        // The player moves every frame, even without a touch.
        player.Move();

        if (!touch)
        {
            // In the Pause cohort, releasing the finger during play freezes time and shows the
            // pause panel; the next new touch resumes.
            if (GameStats.state == State.Playing && isTouchDown && player.followCam && DalmevanSauce.GetPlayerCohort() == "Pause")
            {
                Time.timeScale = 0;
                pause.SetActive(true);
            }
            isTouchDown = false;
            return;
        }
        else if (!isTouchDown)
        {
            if (DalmevanSauce.GetPlayerCohort() == "Pause")
            {
                Time.timeScale = 1;
                pause.SetActive(false);
            }
        }

        touchPosition.z = 5.5f;
        // Projects the touch to depth 5.5 in front of the camera; x is scaled by 1.5 to amplify
        // the drag.
        Vector3 v = mainCamera.ScreenToWorldPoint(touchPosition);
        v.x *= 1.5f;

        if (!isTouchDown)
        {
            isTouchDown = true;
            touchPositionOrigin = v;
            playerPositionOrigin = player.transform.position;
        }

        // The drag origin is recorded first, so a touch held from Initial into Starting still has
        // a reference point.
        if (GameStats.state == State.Initial)
        {
            return;
        }
        else if (GameStats.state == State.Starting)
        {
            tutorial.Hide();
            GameStats.state = State.Playing;
        }


        float target = 0;
        //Double snake closer
        if (player.snake2 != null)
        {
            if (DalmevanSauce.GetPlayerCohort() == "Double snake closer")
            {
                target = Mathf.Clamp(playerPositionOrigin.x + (v.x - touchPositionOrigin.x), -1.45f, 1.45f);
            }
            else
            {
                target = Mathf.Clamp(playerPositionOrigin.x + (v.x - touchPositionOrigin.x), -1.25f, 1.25f);
            }
        }
        else
        {
            target = Mathf.Clamp(playerPositionOrigin.x + (v.x - touchPositionOrigin.x), -1.75f, 1.75f);
        }

        Vector3 pos = player.transform.position;
        // At 60 fps the factor is about 0.75, so the player covers roughly three quarters of the
        // remaining gap each frame.
        pos.x = Mathf.Lerp(pos.x, target, 45.0f * Time.smoothDeltaTime);
        player.transform.position = pos;
    }
}
