// The engine's part of the game: builds the scene in code (blank placeholder art) and plays it from
// taps, touches and physics contacts, as the Unity editor's scene and event system would.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Text;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Holds the built components for the host and for Describe, a name-to-action table of tappable
/// buttons, and the state of a single simulated finger.
/// </summary>
public class GameScene
{
    /// <summary>
    /// Public fields give the host direct access to the built components, as Program reads camera,
    /// canvasScaler and progressBar.
    /// </summary>
    public GamePlay gamePlay;
    public Camera camera;
    public CameraFix cameraFix;
    public UI ui;
    public CanvasScaler canvasScaler;
    public MenuUI menu;
    public SettingsBar settings;
    public EndGameUI endGame;
    public ReviveButton revive;
    public SkinsUI skins;
    public DailyRewards dailyRewards;
    public ProgressBar progressBar;
    public BossBar bossBar;

    /// <summary>
    /// Keyed by object name, so two buttons with the same name would leave only the later one
    /// tappable; the stored action runs when Tap accepts a press.
    /// </summary>
    readonly Dictionary<string, KeyValuePair<GameObject, Action>> buttons = new Dictionary<string, KeyValuePair<GameObject, Action>>();
    /// <summary>
    /// touching and touchAt remember whether a finger is down and where, so Touch can tell a drag
    /// from a new press.
    /// </summary>
    bool touching;
    Vector2 touchAt;

    /// Names of the on-screen buttons Tap knows.
    public IEnumerable<string> ButtonNames
    {
        get { return buttons.Keys; }
    }

    /// Builds the scene (the host's loadScene); all Awakes run before any Start, as in a loaded scene.
    public static GameScene Load(int width = 1080, int height = 1920)
    {
        // Screen is set before Build, so everything created there sees the requested size.
        Screen.width = width;
        Screen.height = height;
        GameScene scene = new GameScene();
        scene.Build();
        return scene;
    }

    /// <summary>
    /// SetParent with worldPositionStays false keeps the local position, rotation and scale as set,
    /// instead of adjusting them for the parent.
    /// </summary>
    static GameObject Make(string name, GameObject parent, int layer = 0)
    {
        GameObject go = new GameObject(name);
        go.layer = layer;
        if (parent != null)
        {
            go.transform.SetParent(parent.transform, false);
        }
        return go;
    }

    /// <summary>
    /// The position is local to the parent, and the object is returned so calls can nest, as in
    /// Coll(At(Make(...))).
    /// </summary>
    static GameObject At(GameObject go, float x, float y, float z)
    {
        go.transform.localPosition = new Vector3(x, y, z);
        return go;
    }

    static Collider Coll(GameObject go, bool trigger)
    {
        Collider c = go.AddComponent<Collider>();
        c.isTrigger = trigger;
        return c;
    }

    static ParticleSystem Particles(string name, GameObject parent)
    {
        return Make(name, parent).AddComponent<ParticleSystem>();
    }

    static Material Mat(string name, Color color)
    {
        Material m = new Material();
        m.name = name;
        m.color = color;
        return m;
    }

    static MeshRenderer Mesh(GameObject go, Material material)
    {
        MeshRenderer r = go.AddComponent<MeshRenderer>();
        r.material = material;
        return r;
    }

    static TextMeshProUGUI Label(string name, GameObject parent)
    {
        return Make(name, parent).AddComponent<TextMeshProUGUI>();
    }

    static GameObject Label3D(string name, GameObject parent, string text)
    {
        GameObject go = Make(name, parent);
        go.AddComponent<TextMeshPro>().text = text;
        return go;
    }

    /// <summary>
    /// Adds an Image and records the action under the name; only objects made through here can be
    /// pressed with Tap.
    /// </summary>
    GameObject Button(string name, GameObject parent, Action action)
    {
        GameObject go = Make(name, parent);
        go.AddComponent<Image>();
        buttons[name] = new KeyValuePair<GameObject, Action>(go, action);
        return go;
    }

    /// <summary>
    /// The trigger collider sits on the root and the visual on a child Mesh; the label and particle
    /// prefabs are stored on the gem.
    /// </summary>
    GameObject Gem(string name, GameObject parent, GameObject plusGem, GameObject collectParticles)
    {
        GameObject go = Make(name, parent);
        Gem gem = go.AddComponent<Gem>();
        gem.coll = Coll(go, true);
        gem.mesh = Mesh(Make("Mesh", go), Mat("gem", new Color(0.3f, 0.9f, 1f)));
        gem.plusGem_prefab = plusGem;
        gem.collectParticles_prefab = collectParticles;
        return go;
    }

    /// <summary>
    /// Builds the hierarchy shared by Rings and its subclasses: the root, then Rotator, then Ring,
    /// which holds the Hole mesh, HoleCenter, the RingTrigger and Attractor triggers, the Gems
    /// container and one Gem at (1, 1.9, 0); InParticles hangs off the root instead.
    /// </summary>
    T Ring<T>(string name, int index, GameObject prefabs, GameObject gemPrefab, GameObject plusRing, GameObject plusGem, GameObject collect) where T : Rings
    {
        // The ring root sits at (0, 2.7, 47) tilted -45 deg; the ring transform is at its origin.
        GameObject go = Make(name, prefabs);
        T r = go.AddComponent<T>();
        r.index = index;
        r.rotator = Make("Rotator", go).transform;
        GameObject ring = Make("Ring", r.rotator.gameObject);
        r.ring = ring.transform;
        r.hole = Mesh(Make("Hole", ring), Mat("hole", Color.white));
        r.holeCenter = Make("HoleCenter", ring).transform;
        GameObject trigger = Make("RingTrigger", ring);
        r.checker = Coll(trigger, true);
        // ringBase points back at the ring being built.
        trigger.AddComponent<RingCollider>().ringBase = r;
        GameObject attractor = Make("Attractor", ring);
        Coll(attractor, true);
        r.attractor = attractor.AddComponent<GravityAttractor>();
        // Attraction strength 20 for every ring made here, boss and funnel included.
        r.attractor.strengthOfAttraction = 20f;
        r.inParticles = Particles("InParticles", go);
        r.gems = Make("Gems", ring);
        r.gem_prefab = gemPrefab;
        r.hitRing_label = plusRing;
        At(Gem("Gem", ring, plusGem, collect), 1f, 1.9f, 0f);
        return r;
    }

    /// <summary>
    /// Everything is made under two inactive roots: Prefabs is never activated, so its objects stay
    /// templates, and Scene is switched on only at the very end, after every reference is wired.
    /// </summary>
    void Build()
    {
        GameObject prefabs = new GameObject("Prefabs");
        prefabs.SetActive(false);
        GameObject root = new GameObject("Scene");
        root.SetActive(false);

        // Sound: loaded by SoundBase.Instance from Resources.
        GameObject soundGo = Make("SoundBase", prefabs);
        SoundBase sound = soundGo.AddComponent<SoundBase>();
        sound.audioSource = soundGo.GetComponent<AudioSource>();
        // Each public AudioClip field of SoundBase gets a blank clip named after the field, so new
        // single-clip fields need no change here; the array fields are not of type AudioClip and
        // are filled just below.
        foreach (FieldInfo f in typeof(SoundBase).GetFields(BindingFlags.Public | BindingFlags.Instance))
        {
            if (f.FieldType == typeof(AudioClip))
            {
                f.SetValue(sound, Clip(f.Name));
            }
        }
        sound.combo = new[] { Clip("combo1"), Clip("combo2"), Clip("combo3"), Clip("combo4"), Clip("combo5") };
        sound.stairDestroy = new[] { Clip("stairDestroy1"), Clip("stairDestroy2") };
        // Resources returns this object for that path.
        Resources.Put("Prefabs/SoundBase", soundGo);

        // Labels and particles.
        GameObject plusSphere = Label3D("PlusSphere", prefabs, "+1");
        GameObject plusFever = Label3D("PlusFever", prefabs, "FEVER!");
        GameObject plusRing = Label3D("PlusRing", prefabs, "+1");
        GameObject plusGem = Label3D("PlusGem", prefabs, "+2");
        GameObject collect = Make("CollectParticles", prefabs);
        collect.AddComponent<ParticleSystem>();

        // Materials.
        Material[] skinMats =
        {
            Mat("skin0", new Color(1f, 0.8f, 0.2f)), Mat("skin1", new Color(0.9f, 0.3f, 0.5f)),
            Mat("skin2", new Color(0.3f, 0.8f, 0.4f)), Mat("skin3", new Color(0.6f, 0.4f, 1f))
        };
        // The four skin materials feed the sphere, the pickups and the default colors through
        // index 0, and match the four skin buttons built later.
        Material obstacleMat = Mat("obstacle", new Color(0.9f, 0.2f, 0.2f));

        // Sphere: the visual is a child "Mesh", so Snake's DOLocalMove(...).From() moves only it.
        GameObject sphereGo = Make("Sphere", prefabs, 11);
        Sphere sphere = sphereGo.AddComponent<Sphere>();
        sphere.rigid = sphereGo.AddComponent<Rigidbody>();
        sphere.rigid.useGravity = false;
        sphere.coll = Coll(sphereGo, false);
        sphere.trail = sphereGo.AddComponent<TrailRenderer>();
        sphere.mesh = Mesh(Make("Mesh", sphereGo), skinMats[0]);
        GameObject explode = Make("ExplodeParticles", sphereGo);
        sphere.explodeParticles = explode.AddComponent<ParticleSystem>();
        sphere.explodeParticlesRenderer = explode.AddComponent<ParticleSystemRenderer>();
        sphere.feverParticles = Particles("FeverParticles", sphereGo);
        sphere.TESTING_feverParticles = Particles("TestingFeverParticles", sphereGo);
        sphere.TESTING_trackingPoint = Make("TrackingPoint", sphereGo).AddComponent<SpriteRenderer>();

        GameObject snakeGo = Make("Snake", prefabs);
        Snake snake = snakeGo.AddComponent<Snake>();
        snake.sphere_prefab = sphereGo;
        snake.plusSphere_prefab = plusSphere;
        snake.countLabel = Make("CountLabel", snakeGo).AddComponent<TextMeshPro>();

        GameObject playerGo = Make("Player", prefabs);
        playerGo.AddComponent<Player>().snake_prefab = snakeGo;

        // Platform: 48 long; pickups, an obstacle, the ramp at z 32 and its end 4 up at z 36.
        GameObject platformGo = Make("Platform", prefabs);
        Platform platform = platformGo.AddComponent<Platform>();
        platform.winParticles = Particles("WinParticles", platformGo);
        platform.sphereToCollects = new SphereToCollect[3];
        for (int i = 0; i < 3; i++)
        {
            // Pickups step one unit right and four forward: Pickup1 at (-1, 0, 8), Pickup2 at (0,
            // 0, 12), Pickup3 at (1, 0, 16), each with index i counted from 0.
            GameObject p = At(Make("Pickup" + (i + 1), platformGo, 9), i - 1f, 0f, 8f + 4f * i);
            Coll(p, true);
            SphereToCollect s = p.AddComponent<SphereToCollect>();
            s.mesh = Mesh(p, skinMats[0]);
            s.index = i;
            platform.sphereToCollects[i] = s;
        }
        GameObject obstacle = At(Make("Obstacle1", platformGo, 9), -1f, 0f, 24f);
        Coll(obstacle, false);
        obstacle.AddComponent<Obstacle>();
        Mesh(obstacle, obstacleMat);
        // Jump is a solid collider and JumpEnd a trigger, which decides which message Contact
        // sends for each.
        Coll(At(Make("Jump", platformGo, 8), 0f, 0f, 32f), false);
        Coll(At(Make("JumpEnd", platformGo, 8), 0f, 4f, 36f), true);

        // Rings.
        GameObject gemPrefab = Gem("Gem", prefabs, plusGem, collect);
        // Six ring prefabs with indices 0 to 5; the same array also serves as ringBig_prefabs.
        GameObject[] ringPrefabs = new GameObject[6];
        for (int i = 0; i < 6; i++)
        {
            ringPrefabs[i] = Ring<Rings>("Ring" + i, i, prefabs, gemPrefab, plusRing, plusGem, collect).gameObject;
        }
        RingsBoss boss = Ring<RingsBoss>("RingBoss", 0, prefabs, gemPrefab, plusRing, plusGem, collect);
        // Two openers, each with two lids 0.52 wide centered at x -0.26 and 0.26, so one lid spans
        // -0.52 to 0 and the other 0 to 0.52, meeting at the middle.
        boss.openers = new HoleOpener[2];
        for (int i = 0; i < 2; i++)
        {
            HoleOpener opener = Make("HoleOpener" + (i + 1), boss.ring.gameObject).AddComponent<HoleOpener>();
            opener.lid1 = At(Make("Lid1", opener.gameObject), -0.26f, 0f, 0f).transform;
            opener.lid2 = At(Make("Lid2", opener.gameObject), 0.26f, 0f, 0f).transform;
            opener.lid1.localScale = opener.lid2.localScale = new Vector3(0.52f, 1f, 1f);
            boss.openers[i] = opener;
        }
        // The funnel, like the boss, gets index 0.
        RingsFunnel funnel = Ring<RingsFunnel>("RingFunnel", 0, prefabs, gemPrefab, plusRing, plusGem, collect);

        // Camera.
        GameObject camGo = Make("Main Camera", root);
        camera = camGo.AddComponent<Camera>();
        // The camera starts 2.5 up and 5.5 behind the origin, pitched 25 degrees down.
        camGo.transform.position = new Vector3(0f, 2.5f, -5.5f);
        camGo.transform.rotation = Quaternion.Euler(25f, 0f, 0f);
        cameraFix = camGo.AddComponent<CameraFix>();
        cameraFix.main = camera;

        // GamePlay.
        GameObject gpGo = Make("GamePlay", root);
        gamePlay = gpGo.AddComponent<GamePlay>();
        gamePlay.plusFever_prefab = plusFever;
        gamePlay.platform_prefab = platformGo;
        gamePlay.player_prefab = playerGo;
        gamePlay.ring_prefabs = ringPrefabs;
        gamePlay.ringBig_prefabs = ringPrefabs;
        gamePlay.ringBoss_prefab = boss.gameObject;
        gamePlay.ringBossFunnel_prefab = funnel.gameObject;
        gamePlay.mainCamera = camera;
        gamePlay.speedParticles = Particles("SpeedParticles", camGo);
        gamePlay.speedFeverParticles = Particles("SpeedFeverParticles", camGo);
        gamePlay.skins = skinMats;
        gamePlay.feverColorTexture = new Texture();
        gamePlay.feverColorTexture.name = "feverColor";
        // A separate material built from the first skin, while normalColor and obstacleNormalColor
        // are read back from the materials so the starting colors agree with them.
        gamePlay.sphereColorMaterial = new Material(skinMats[0]);
        gamePlay.obstacleMaterial = obstacleMat;
        gamePlay.normalColor = skinMats[0].color;
        gamePlay.feverColor = new Color(0.2f, 0.8f, 1f);
        gamePlay.obstacleNormalColor = obstacleMat.color;
        gamePlay.obstaclefeverColor = new Color(0.5f, 0.5f, 0.5f);

        // UI canvas.
        GameObject canvas = Make("Canvas", root);
        // Tap finds this canvas raycaster for buttons outside the menu; the menu gets its own
        // raycaster below, so menu buttons depend on that one instead.
        GraphicRaycaster raycaster = canvas.AddComponent<GraphicRaycaster>();
        canvasScaler = canvas.AddComponent<CanvasScaler>();
        cameraFix.canvasScaler = canvasScaler;
        ui = canvas.AddComponent<UI>();
        ui.raycaster = raycaster;

        GameObject menuGo = Make("Menu", canvas);
        menu = menuGo.AddComponent<MenuUI>();
        menu.raycaster = menuGo.AddComponent<GraphicRaycaster>();
        menu.scoreBestLabel = Label("BestScore", menuGo);
        // Actions are lambdas that read fields such as ui, menu and settings when the button is
        // pressed, not when it is made.
        menu.playButton = Button("Play", menuGo, () => ui.Play());
        menu.leaderboardsButton = Button("Leaderboards", menuGo, () => menu.Leaderboards());
        Button("Skins", menuGo, () => menu.Skins());
        menu.swipeToStart = Make("SwipeToStart", menuGo);
        menu.levelComplete = Make("LevelComplete", menuGo);
        ui.menu = menuGo;

        GameObject bar = Make("SettingsBar", menuGo);
        settings = bar.AddComponent<SettingsBar>();
        Button("Settings", bar, () => settings.Toggle());
        GameObject panel = Make("SettingsPanel", bar);
        settings.canvasGroup = panel.AddComponent<CanvasGroup>();
        settings.soundButton = Button("Sound", panel, () => settings.ToggleSound());
        settings.soundImage = settings.soundButton.GetComponent<Image>();
        settings.vibrateImage = Button("Vibrate", panel, () => settings.ToggleVibrate()).GetComponent<Image>();
        Button("NoAds", panel, () => settings.BuyNoAds());
        settings.restorePurchaseButton = Button("Restore", panel, () => settings.RestorePurchase());
        settings.GDPRButton = Button("GDPR", panel, () => settings.ShowGDPR());
        settings.soundOn = Sprite("soundOn");
        settings.soundOff = Sprite("soundOff");
        settings.vibrateOn = Sprite("vibrateOn");
        settings.vibrateOff = Sprite("vibrateOff");
        panel.SetActive(false);

        GameObject endGo = Make("EndGame", canvas);
        endGame = endGo.AddComponent<EndGameUI>();
        endGame.scoreBestLabel = Label("BestScore", endGo);
        // The lambda reads the revive field, which is assigned on the next line, so it is set
        // before any press can happen.
        GameObject reviveGo = Button("Revive", endGo, () => revive.Revive());
        revive = reviveGo.AddComponent<ReviveButton>();
        revive.parent = endGame;
        revive.radial = Make("Radial", reviveGo).AddComponent<Image>();
        endGame.reviveButton = revive;
        endGame.retryButton = Button("Retry", endGo, () => endGame.Retry());
        endGo.SetActive(false);
        ui.endGame = endGo;

        GameObject skinsGo = Make("SkinsPanel", canvas);
        skins = skinsGo.AddComponent<SkinsUI>();
        // Skin0 to Skin3 unlock at levels 1, 2, 4 and 6.
        int[] unlockAt = { 1, 2, 4, 6 };
        skins.buttons = new SkinsButton[4];
        for (int i = 0; i < 4; i++)
        {
            // b is declared inside the loop and captured by the lambda before it is assigned, so
            // each Skin button passes its own SkinsButton, set just after, to skins.Set.
            SkinsButton b = null;
            GameObject bGo = Button("Skin" + i, skinsGo, () => skins.Set(b));
            b = bGo.AddComponent<SkinsButton>();
            b.index = i;
            b.levelUnlocked = unlockAt[i];
            b.lockImage = Make("Lock", bGo);
            b.selectedImage = Make("Selected", bGo);
            skins.buttons[i] = b;
        }
        Button("Back", skinsGo, () => skins.Back());
        skinsGo.SetActive(false);
        ui.skins = skinsGo;

        GameObject drGo = Make("DailyRewards", canvas);
        dailyRewards = drGo.AddComponent<DailyRewards>();
        dailyRewards.currentColor = new Color(1f, 0.85f, 0.2f);
        // Seven days; index 0 is Day1.
        dailyRewards.daysBg = new Image[7];
        dailyRewards.daysCanvasGroup = new CanvasGroup[7];
        for (int i = 0; i < 7; i++)
        {
            GameObject day = Make("Day" + (i + 1), drGo);
            dailyRewards.daysBg[i] = day.AddComponent<Image>();
            dailyRewards.daysCanvasGroup[i] = day.AddComponent<CanvasGroup>();
        }
        Button("Claim", drGo, () => dailyRewards.Claim());
        ui.dailyRewards = dailyRewards;

        GameObject pbGo = Make("ProgressBar", canvas);
        progressBar = pbGo.AddComponent<ProgressBar>();
        progressBar.canvasGroup = pbGo.AddComponent<CanvasGroup>();
        progressBar.scoreLabel = Label("Score", pbGo);
        progressBar.levelFromLabel = Label("LevelFrom", pbGo);
        progressBar.levelToLabel = Label("LevelTo", pbGo);
        progressBar.fill = Make("Fill", pbGo).AddComponent<Image>();
        progressBar.deadFlag = Make("DeadFlag", pbGo).GetComponent<RectTransform>();
        progressBar.separators = new RectTransform[6];
        for (int i = 0; i < 6; i++)
        {
            progressBar.separators[i] = Make("Separator" + (i + 1), pbGo).GetComponent<RectTransform>();
        }
        progressBar.gradient = new Gradient();
        progressBar.gradient.colorKeys = new[]
        {
            new GradientColorKey(new Color(1f, 0.8f, 0.2f), 0f), new GradientColorKey(new Color(0.3f, 0.9f, 0.4f), 1f)
        };

        GameObject bbGo = Make("BossBar", canvas);
        bossBar = bbGo.AddComponent<BossBar>();
        bossBar.canvasGroup = bbGo.AddComponent<CanvasGroup>();
        bossBar.fill = Make("Fill", bbGo).AddComponent<Image>();

        // Tutorial and Pause start hidden, while Banner is left active.
        GameObject tutorialGo = Make("Tutorial", canvas);
        gamePlay.tutorial = tutorialGo.AddComponent<Tutorial>();
        tutorialGo.SetActive(false);
        gamePlay.pause = Make("Pause", canvas);
        gamePlay.pause.SetActive(false);
        ui.banner = Make("Banner", canvas);

        root.SetActive(true);
    }

    /// <summary>
    /// Clips and sprites are bare named objects; only their names tell them apart.
    /// </summary>
    static AudioClip Clip(string name)
    {
        AudioClip c = new AudioClip();
        c.name = name;
        return c;
    }

    static Sprite Sprite(string name)
    {
        Sprite s = new Sprite();
        s.name = name;
        return s;
    }

    /// Presses an on-screen button as the event system would; null when pressed, else why not.
    public string Tap(string name)
    {
        // An unknown name answers with the list of registered buttons, so the caller can see what
        // is pressable.
        KeyValuePair<GameObject, Action> b;
        if (!buttons.TryGetValue(name, out b))
        {
            return "no button " + name + "; buttons: " + string.Join(" ", buttons.Keys);
        }
        // A null key covers a destroyed button; an inactive self or parent means it is not on
        // screen.
        if (b.Key == null || !b.Key.activeInHierarchy)
        {
            return name + " is not shown";
        }
        // Walks up from the button to the nearest GraphicRaycaster and stops there, so a disabled
        // canvas raycaster above an enabled menu raycaster does not block menu buttons, and with
        // no raycaster on the path the press goes through. Example: Play is under Menu, so only
        // the menu's raycaster counts for it.
        for (Transform t = b.Key.transform; t != null; t = t.parent)
        {
            GraphicRaycaster r = t.GetComponent<GraphicRaycaster>();
            if (r != null)
            {
                if (!r.enabled)
                {
                    return name + " takes no input now (its canvas raycaster is off)";
                }
                break;
            }
        }
        // The action runs synchronously; no frame is stepped here.
        b.Value();
        return null;
    }

    /// A finger at pixel x, y; moving a held finger over the menu starts the game (the menu's drag).
    public string Touch(float x, float y)
    {
        Vector2 p = new Vector2(x, y);
        // A drag needs a finger already down at a different point: touch 500 900 followed by touch
        // 500 1000 counts, while a first touch after Release, or the same point twice, does not.
        bool moved = touching && (p.x != touchAt.x || p.y != touchAt.y);
        touching = true;
        touchAt = p;
        // The input position is updated on every touch, drag or not.
        Input.SetTouch(p);
        // The swipe starts play only while the menu is shown and its raycaster is on.
        if (moved && menu.gameObject.activeInHierarchy && menu.raycaster.enabled)
        {
            ui.PlaySwipe();
            return "swipe on the menu: play";
        }
        return null;
    }

    public void Release()
    {
        // The next Touch is then a fresh press, never a drag.
        touching = false;
        Input.ReleaseTouch();
    }

    public void Wait(float seconds)
    {
        // Time advances by the full amount, and the host steps no extra frame afterward.
        Engine.Run(seconds);
    }

    /// Live spheres of the run (GamePlay.allSpheres without destroyed or repeated entries).
    public List<Sphere> Spheres()
    {
        // Order follows gamePlay.allSpheres, with repeats dropped at their later position, so
        // SphereN shifts down when an earlier sphere is destroyed.
        List<Sphere> list = new List<Sphere>();
        if (gamePlay != null && gamePlay.allSpheres != null)
        {
            foreach (Sphere s in gamePlay.allSpheres)
            {
                if (s != null && !list.Contains(s))
                {
                    list.Add(s);
                }
            }
        }
        return list;
    }

    /// A live object by name (also without "(Clone)"), the current platform, ring and player first;
    /// "SphereN" is the N-th live sphere.
    public GameObject Find(string name)
    {
        int n;
        // Only "Sphere" followed by a parsable number takes this path; "Sphere0" or a number past
        // the count gives null, while "Sphere" alone or "SphereToCollect" fails the parse and is
        // searched by name.
        if (name.StartsWith("Sphere") && int.TryParse(name.Substring(6), out n))
        {
            List<Sphere> spheres = Spheres();
            return n >= 1 && n <= spheres.Count ? spheres[n - 1].gameObject : null;
        }
        if (gamePlay != null)
        {
            // The current platform, rings and player are searched in that order, active objects
            // only, before the global lookup.
            Component[] current = { gamePlay.platform, gamePlay.rings, gamePlay.player };
            foreach (Component c in current)
            {
                Transform t = c != null ? Search(c.transform, name) : null;
                if (t != null)
                {
                    return t.gameObject;
                }
            }
        }
        // The global lookup tries the exact name first, then the name with "(Clone)" appended.
        return GameObject.Find(name) ?? GameObject.Find(name + "(Clone)");
    }

    /// <summary>
    /// Depth-first in child order; an inactive object hides its whole subtree, and the first match,
    /// exact or with "(Clone)", wins.
    /// </summary>
    static Transform Search(Transform t, string name)
    {
        if (!t.gameObject.activeInHierarchy)
        {
            return null;
        }
        if (t.name == name || t.name == name + "(Clone)")
        {
            return t;
        }
        for (int i = 0; i < t.childCount; i++)
        {
            Transform found = Search(t.GetChild(i), name);
            if (found != null)
            {
                return found;
            }
        }
        return null;
    }

    /// The physics engine reports a touching b; null when reported, else why there is no contact.
    public string Contact(string a, string b)
    {
        GameObject ga = Find(a);
        GameObject gb = Find(b);
        // The first name is checked first, so when both fail only the first reason is returned.
        string why = NoContact(a, ga) ?? NoContact(b, gb);
        if (why != null)
        {
            return why;
        }
        // GetComponent returns the same first collider that NoContact checked.
        Collider ca = ga.GetComponent<Collider>();
        Collider cb = gb.GetComponent<Collider>();
        // One trigger is enough for trigger messages: Sphere1 against a pickup sends
        // OnTriggerEnter to both with the other's collider, while Sphere1 against Obstacle1 sends
        // OnCollisionEnter to both, a first and then b.
        if (ca.isTrigger || cb.isTrigger)
        {
            ga.SendMessage("OnTriggerEnter", cb);
            gb.SendMessage("OnTriggerEnter", ca);
        }
        else
        {
            ga.SendMessage("OnCollisionEnter", new Collision(gb));
            gb.SendMessage("OnCollisionEnter", new Collision(ga));
        }
        return null;
    }

    /// <summary>
    /// Returns why an object cannot take part in a contact, or null when it can: it must exist, be
    /// active in the hierarchy and have an enabled collider.
    /// </summary>
    static string NoContact(string name, GameObject go)
    {
        if (go == null)
        {
            return "no contact: no live object " + name;
        }
        if (!go.activeInHierarchy)
        {
            return "no contact: " + name + " is not active";
        }
        Collider c = go.GetComponent<Collider>();
        if (c == null || !c.enabled)
        {
            return "no contact: " + name + " has no enabled collider";
        }
        return null;
    }

    /// <summary>
    /// One decimal in the invariant culture, so the separator is always a point whatever the
    /// machine's locale.
    /// </summary>
    static string F(float v)
    {
        return v.ToString("0.0", CultureInfo.InvariantCulture);
    }

    /// <summary>
    /// Same as F with two decimals, used for fill amounts.
    /// </summary>
    static string F2(float v)
    {
        return v.ToString("0.00", CultureInfo.InvariantCulture);
    }

    /// The screen as text: shown screens, labels, game state and the spheres.
    public string Describe()
    {
        // Panels count as shown only when active in the hierarchy, so a panel under an inactive
        // parent is left out.
        List<string> shown = new List<string>();
        if (menu.gameObject.activeInHierarchy)
        {
            string m = "menu";
            if (menu.levelComplete.activeInHierarchy)
            {
                m += " + level complete";
            }
            if (!menu.playButton.activeInHierarchy)
            {
                m += " (no Play)";
            }
            shown.Add(m);
        }
        if (settings.canvasGroup.gameObject.activeInHierarchy)
        {
            shown.Add("settings panel" + (settings.GDPRButton.activeInHierarchy ? " with GDPR" : ""));
        }
        if (endGame.gameObject.activeInHierarchy)
        {
            string e = "end screen (best " + endGame.scoreBestLabel.text + ")";
            if (revive.gameObject.activeInHierarchy)
            {
                e += " + revive offer " + F2(revive.radial.fillAmount);
            }
            shown.Add(e);
        }
        if (skins.gameObject.activeInHierarchy)
        {
            List<string> s = new List<string>();
            foreach (SkinsButton b in skins.buttons)
            {
                // Lock wins over selected, and both read activeSelf, the flag on the child itself.
                s.Add(b.name + (b.lockImage.activeSelf ? " locked" : b.selectedImage.activeSelf ? " selected" : ""));
            }
            shown.Add("skins (" + string.Join(", ", s) + ")");
        }
        if (dailyRewards.gameObject.activeInHierarchy)
        {
            shown.Add("daily rewards day " + dailyRewards.day);
        }
        if (gamePlay.pause.activeInHierarchy)
        {
            shown.Add("pause");
        }
        if (gamePlay.tutorial.gameObject.activeInHierarchy)
        {
            shown.Add("tutorial");
        }
        // The banner state is asked for the banner unit of freshly built default settings.
        if (MoPubAndroid.IsBannerShown(new Dalmevan.Sauce.DalmevanSauceSettings().AdUnits.BannerAdUnit))
        {
            shown.Add("banner");
        }
        if (CrossPromo.shown)
        {
            shown.Add("cross-promo");
        }
        StringBuilder sb = new StringBuilder();
        sb.AppendLine("screen: " + string.Join(", ", shown));
        // The boss bar reads as shown whenever its canvas group alpha is above zero.
        sb.AppendLine("labels: best " + menu.scoreBestLabel.text + " | score " + progressBar.scoreLabel.text + " | level "
            + progressBar.levelFromLabel.text + " -> " + progressBar.levelToLabel.text + " | progress " + F2(progressBar.fill.fillAmount)
            + " | boss bar " + F2(bossBar.fill.fillAmount) + (bossBar.canvasGroup.alpha > 0f ? " shown" : " hidden"));
        // Reads the key GetPlayerCohort stores, with a null default, so describing never draws a
        // cohort; before one is drawn it prints "not drawn".
        string cohort = PlayerPrefs.GetString("DalmevanSauce-cohort", null);
        Player player = gamePlay.player;
        sb.AppendLine("game: " + GameStats.state + " score " + GameStats.score + " spheres " + GameStats.spheresCount
            + " platform " + GameStats.spawnCounter + " fever " + GameStats.feverCounter + (GameStats.isFever ? " ON" : "")
            + " | level " + Main.level + " diamonds " + Main.diamonds + " skin " + Main.skin
            + " | cohort " + (cohort == null ? "not drawn" : "\"" + cohort + "\"")
            + " | player z " + (player != null ? F(player.transform.position.z) : "-"));
        List<string> spheres = new List<string>();
        List<Sphere> live = Spheres();
        for (int i = 0; i < live.Count; i++)
        {
            Sphere s = live[i];
            Vector3 p = s.transform.position;
            // Only the first matching flag is shown, in the order gone, exploded, released,
            // onJump.
            string flags = !s.gameObject.activeInHierarchy ? " gone" : s.exploded ? " exploded" : s.isReleased ? " released" : s.isOnJump ? " onJump" : "";
            spheres.Add("Sphere" + (i + 1) + " (" + F(p.x) + ", " + F(p.y) + ", " + F(p.z) + ")" + flags);
        }
        sb.Append("spheres: " + (spheres.Count == 0 ? "none" : string.Join("; ", spheres)));
        return sb.ToString();
    }
}
