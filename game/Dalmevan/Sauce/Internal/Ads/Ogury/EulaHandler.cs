/*
 * Implements the Presage EULA handler interface by writing a Unity debug log line when the EULA is
 * found, not found or closed.
 */
using UnityEngine;

namespace Dalmevan.Sauce.Internal.Ads.Ogury
{
    public class EulaHandler : PresageEula.IEulaHandler
    {
        public EulaHandler() {}
        public void OnEulaFound()
        {
            UnityEngine.Debug.Log ("Presage Ogury Eula found");
        }

        public void OnEulaNotFound()
        {
            UnityEngine.Debug.Log ("Presage Ogury Eula not found");
        }

        public void OnEulaClosed()
        {
            UnityEngine.Debug.Log ("Presage Ogury Eula closed");
        }
    }
}
