/*
 * Makes sure each ad unit string reaches the native MoPub plugin loader at most once, whatever its
 * format. The three Load methods share one static list and skip, with a warning, any unit already
 * in it. InitializeMoPubManager forces MoPubManager's static initialization to run.
 */
using System.Collections.Generic;

using UnityEngine;

namespace Dalmevan.Sauce.Internal.Ads
{
    public static class MoPubWrapper
    {
        private const string TAG = "MoPubWrapper";
        /// <summary>
        /// This list is shared by all formats, so a string first loaded as a banner is refused if
        /// it is later passed as an interstitial or rewarded unit.
        /// </summary>
        private static List<string> _loadedAdUnits = new List<string>();

        public static void LoadBannerPluginsForAdUnits(string adUnit)
        {
            if (ContainsAdUnit(adUnit))
            {
                DalmevanLog.LogW(TAG, string.Format("Ad unit for banner {0} has already been loaded.", adUnit));
                return;
            }

            // The unit is recorded only after the native call returns. If that call throws, the
            // unit is not added and a later call tries again.
            MoPubAndroid.LoadBannerPluginsForAdUnits(new string[] { adUnit });

            _loadedAdUnits.Add(adUnit);
        }

        public static void LoadInterstitialPluginsForAdUnits(string adUnit)
        {
            if (ContainsAdUnit(adUnit))
            {
                DalmevanLog.LogW(TAG, string.Format("Ad unit for interstitial {0} has already been loaded.", adUnit));
                return;
            }

            MoPubAndroid.LoadInterstitialPluginsForAdUnits(new string[] { adUnit });

            _loadedAdUnits.Add(adUnit);
        }

        public static void LoadRewardedVideoPluginsForAdUnits(string adUnit)
        {
            if (ContainsAdUnit(adUnit))
            {
                DalmevanLog.LogW(TAG, string.Format("Ad unit for rewarded video {0} has already been loaded.", adUnit));
                return;
            }

            MoPubAndroid.LoadRewardedVideoPluginsForAdUnits(new string[] { adUnit });

            _loadedAdUnits.Add(adUnit);
        }

        /// <summary>
        /// Make sure the unity object exists in the scene
        /// </summary>
        public static void InitializeMoPubManager()
        {
            // Runs MoPubManager's static constructor now, even if none of its members has been
            // used yet. If the constructor has already run, it is not run again.
            System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(MoPubManager).TypeHandle);
        }

        private static bool ContainsAdUnit(string adUnit)
        {
            return _loadedAdUnits.Contains(adUnit);
        }
    }
}
