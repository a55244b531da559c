/*
 * Writes Unity console lines as "[tag] message", at info level through Log and at warning level
 * through LogW.
 */
using UnityEngine;

namespace Dalmevan.Sauce.Internal
{
    public static class DalmevanLog
    {
        public static void Log(string tag, string message)
        {
            Debug.Log(string.Format("[{0}] {1}", tag, message));
        }

        public static void LogW(string tag, string message)
        {
            Debug.LogWarning(string.Format("[{0}] {1}", tag, message));
        }
    }
}
