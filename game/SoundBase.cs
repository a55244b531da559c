/*
 * Plays one-shot sound effects through one persistent AudioSource, reached from static methods.
 * The instance is created on first use from a prefab in Resources. Awake reads the sound-enabled
 * flag from PlayerPrefs, and the setter writes it back on each change. Every play method returns
 * at once when sound is off. The time-lock variants also refuse to replay the same clip, or any
 * clip from the same array, until a coroutine releases its key after the given number of seconds.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[RequireComponent(typeof(AudioSource))]
public class SoundBase : MonoBehaviour
{
    public static SoundBase _Instance;

    public static SoundBase Instance
    {
        get
        {
            // Instantiates the prefab at Resources path Prefabs/SoundBase; its Awake marks it
            // DontDestroyOnLoad, so the instance survives scene changes.
            if (_Instance == null)
                _Instance = (Instantiate(Resources.Load("Prefabs/SoundBase"), Vector3.zero, Quaternion.identity) as GameObject).GetComponent<SoundBase>();

            return _Instance;
        }
    }

    [SerializeField]
    public AudioSource audioSource;
    bool _hasSound;
    public bool hasSound
    {
        get { return _hasSound; }
        set
        {
            _hasSound = value;
            PlayerPrefs.SetInt("Sound", value ? 1 : 0);
            PlayerPrefs.Save();
        }
    }

    [SerializeField]
    public AudioClip springFlip;
    [SerializeField]
    public AudioClip[] combo;
    [SerializeField]
    public AudioClip[] stairDestroy;
    [SerializeField]
    public AudioClip click, gameLose, gameWin, diamond, unlock, error, spike, colorChange, diamondsWin;
    public AudioClip hitObstacle, hitRingIn, missRing, whoosh, hitSpikes;
    public AudioClip collect;
    public AudioClip missionWin, missionClaim;

    /// <summary>
    /// Hash codes of clips or arrays currently locked by PlayOneShotTimeLock.
    /// </summary>
    HashSet<int> timeLock = new HashSet<int>();

    void Awake()
    {
        // Sound defaults to enabled when no preference was saved.
        _hasSound = PlayerPrefs.GetInt("Sound", 1) == 1;
        DontDestroyOnLoad(this.gameObject);
    }

    public static bool IsSoundEnabled()
    {
        return Instance.hasSound;
    }

    public static void PlayOneShotTimeLock(AudioClip ac, float time)
    {
        if (!IsSoundEnabled()) return;
        // Example: with time 0.1, a second call with the same clip within 0.1 seconds is dropped.
        int code = ac.GetHashCode();
        if (!Instance.timeLock.Contains(code))
        {
            Instance.audioSource.PlayOneShot(ac);
            // StartCoroutine runs TimeUnlock up to its first yield immediately, so the key is
            // already in timeLock when this call returns.
            Instance.StartCoroutine(Instance.TimeUnlock(time, code));
        }
    }

    public static void PlayOneShotTimeLock(AudioClip[] array, float time)
    {
        if (!IsSoundEnabled()) return;
        // The key is the array itself, so all of its clips share one lock.
        int code = array.GetHashCode();
        if (!Instance.timeLock.Contains(code))
        {
            // Integer Random.Range excludes its upper bound, giving an index from 0 to Length-1;
            // the array must not be empty.
            Instance.audioSource.PlayOneShot(array[Random.Range(0, array.Length)]);
            Instance.StartCoroutine(Instance.TimeUnlock(time, code));
        }
    }

    public static void PlayOneShotTimeLock(AudioClip ac, float time, float volume)
    {
        if (!IsSoundEnabled()) return;
        int code = ac.GetHashCode();
        if (!Instance.timeLock.Contains(code))
        {
            Instance.audioSource.PlayOneShot(ac, volume);
            Instance.StartCoroutine(Instance.TimeUnlock(time, code));
        }
    }

    public IEnumerator TimeUnlock(float time, int item)
    {
        timeLock.Add(item);

        yield return new WaitForSeconds(time);

        timeLock.Remove(item);
    }

    public static void PlayOneShot(AudioClip ac, float volume)
    {
        if (!IsSoundEnabled()) return;
        Instance.audioSource.PlayOneShot(ac, volume);
    }
    public static void PlayOneShot(AudioClip[] array, float volume)
    {
        if (!IsSoundEnabled()) return;
        Instance.audioSource.PlayOneShot(array[Random.Range(0, array.Length)], volume);
    }
    public static void PlayOneShot(AudioClip ac)
    {
        if (!IsSoundEnabled()) return;
        Instance.audioSource.PlayOneShot(ac);
    }
    public static void PlayOneShot(AudioClip[] array)
    {
        if (!IsSoundEnabled()) return;
        Instance.audioSource.PlayOneShot(array[Random.Range(0, array.Length)]);
    }

}
