/*
 * Runs an action after a delay by starting a coroutine on one host object, which is made on first
 * use and kept across scene loads.
 */
using System;
using System.Collections;
using UnityEngine;

namespace Dalmevan.Sauce.Internal
{
    /// <summary>
    /// Runs the sauce's timers; creates its own GameObject on first use, as Main does.
    /// </summary>
    public class DalmevanSauceBehaviour : MonoBehaviour
    {
        private static DalmevanSauceBehaviour _instance;

        private static DalmevanSauceBehaviour Instance
        {
            get
            {
                // Unity's == null also holds once the host object has been destroyed, so a fresh
                // one is made then.
                if (_instance == null)
                {
                    _instance = new GameObject("DalmevanSauceBehaviour").AddComponent<DalmevanSauceBehaviour>();
                    DontDestroyOnLoad(_instance.gameObject);
                }
                return _instance;
            }
        }

        public static void InvokeAfter(Action action, float seconds)
        {
            Instance.StartCoroutine(InvokeAfterRoutine(action, seconds));
        }

        private static IEnumerator InvokeAfterRoutine(Action action, float seconds)
        {
            // This is scaled time, so with Time.timeScale at 0 the action keeps waiting.
            yield return new WaitForSeconds(seconds);
            action();
        }
    }
}
