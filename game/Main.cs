/*
 * Stores the game's settings and progress in PlayerPrefs, sets up the runtime before the first
 * scene loads, and posts results to the platform's social leaderboards. The four integer
 * properties share one pattern: the setter writes the value plus a companion "-check" key holding
 * Animator.StringToHash of its decimal text, then saves. The getter falls back to the default
 * whenever that pair does not match. The bootstrap method creates the persistent Main object,
 * whose Awake signs in the local user so the report methods can post.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.Events;

public class Main : MonoBehaviour
{

    public static Main _Instance;

    /// <summary>
    /// Lazily creates a GameObject named Main carrying this component on first access; later reads
    /// return that same object while it exists.
    /// </summary>
    public static Main Instance
    {
        get
        {
            if (_Instance == null)
                _Instance = new GameObject("Main").AddComponent<Main>();

            return _Instance;
        }
    }

    public static int skin
    {
        get
        {
            int @default = 0;
            int i = PlayerPrefs.GetInt("skin", @default);
            // A stored value equal to the default is returned without consulting the check key, so
            // an absent skin and skin 0 both read as 0.
            if (i == @default)
                return i;

            // Example: skin 3 is kept only if "skin-check" holds Animator.StringToHash("3"); any
            // mismatch, including a missing check key, yields 0.
            if (PlayerPrefs.GetInt("skin-check", 0) == Animator.StringToHash(i + ""))
                return i;
            else
                return @default;
        }
        set
        {
            PlayerPrefs.SetInt("skin", value);
            PlayerPrefs.SetInt("skin-check", Animator.StringToHash(value + ""));
            PlayerPrefs.Save();
        }
    }

    public static int level
    {
        get
        {
            // Level starts at 1, so a missing key or a failed check puts the player back on level
            // 1.
            int @default = 1;
            int i = PlayerPrefs.GetInt("level", @default);
            if ( i == @default) 
                return i;

            if (PlayerPrefs.GetInt("level-check", 0) == Animator.StringToHash(i + ""))
                return i;
            else
                return @default;
        }
        set
        {
            PlayerPrefs.SetInt("level", value);
            PlayerPrefs.SetInt("level-check", Animator.StringToHash(value + ""));
            PlayerPrefs.Save();
        }
    }

    public static int scoreBest
    {
        get
        {
            int @default = 0;
            int i = PlayerPrefs.GetInt("scoreBest", @default);
            if (i == @default)
                return i;

            if (PlayerPrefs.GetInt("scoreBest-check", 0) == Animator.StringToHash(i + ""))
                return i;
            else
                return @default;
        }
        set
        {
            PlayerPrefs.SetInt("scoreBest", value);
            PlayerPrefs.SetInt("scoreBest-check", Animator.StringToHash(value + ""));
            PlayerPrefs.Save();
        }
    }

    public static int diamonds
    {
        get
        {
            int @default = 0;
            int i = PlayerPrefs.GetInt("diamonds", @default);
            if (i == @default)
                return i;

            if (PlayerPrefs.GetInt("diamonds-check", 0) == Animator.StringToHash(i + ""))
                return i;
            else
                return @default;
        }
        set
        {
            // Value and check are written together; if only one of them changes, the getter
            // returns 0.
            PlayerPrefs.SetInt("diamonds", value);
            PlayerPrefs.SetInt("diamonds-check", Animator.StringToHash(value + ""));
            PlayerPrefs.Save();
        }
    }

    public static bool vibrate
    {
        // Vibration is on unless 0 was stored; this flag keeps no check key.
        get { return PlayerPrefs.GetInt("vibrate", 1) == 1; }
        set
        {
            PlayerPrefs.SetInt("vibrate", value ? 1 : 0);
            PlayerPrefs.Save();
        }
    }

    /// <summary>
    /// Runs once before the first scene loads; reading Instance here creates the Main object, and
    /// adding its component runs Awake, which starts sign-in.
    /// </summary>
    [RuntimeInitializeOnLoadMethod(RuntimeInitializeLoadType.BeforeSceneLoad)]
    private static void OnBeforeSceneLoadRuntimeMethod()
    {
        // Keeps the object alive across scene loads.
        DontDestroyOnLoad(Instance.gameObject);
        Input.multiTouchEnabled = false;
        Application.targetFrameRate = 60;
        DG.Tweening.DOTween.Init();
        Module.InitAndroidCustomAPI();
    }

    void Awake()
    {
        AuthenticateSocial();
    }

    void OnApplicationPause(bool pauseStatus)
    {
        if (pauseStatus)
        {
        }
        else
        {
        }
    }

    public static void AuthenticateSocial()
    {
        // Authentication is asynchronous, so the callback can run after this method has returned.
        Social.localUser.Authenticate(success => {
            if (success)
            {
                Debug.Log("Authenticated");
                Social.LoadScores("sk.lanvemex.skeeball.level", null);
            }
        });
    }

    public static void ReportScore()
    {
        // Reports are skipped while the user is not signed in; nothing is kept for a later
        // attempt.
        if (Social.localUser.authenticated)
        {
            Social.ReportScore(GameStats.score, "sk.lanvemex.skeeball.score", null);
        }
    }

    public static void ReportLevel()
    {
        if (Social.localUser.authenticated)
        {
            // The level is posted through ReportScore to the level leaderboard, the same one
            // loaded after sign-in.
            Social.ReportScore(level, "sk.lanvemex.skeeball.level", null);
        }
    }
}
