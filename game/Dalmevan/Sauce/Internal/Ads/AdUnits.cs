/*
 * Holds one ad unit identifier for each of the three ad formats in a serializable object, so the
 * values can be set in the Unity inspector or through the constructor. IsEmpty reports whether no
 * format was given an identifier.
 */
using System;
using UnityEngine;

namespace Dalmevan.Sauce.Internal.Ads
{
	[Serializable]
	public class AdUnits
	{
		[Tooltip("Leave blank if you don't want banner ads in your game")]
		public string BannerAdUnit = string.Empty;

		[Tooltip("Leave blank if you don't want interstitial ads in your game")]
		public string InterstitialAdUnit = string.Empty;

		[Tooltip("Leave blank if you don't want rewarded video ads in your game")]
		public string RewardedVideoAdUnit = string.Empty;

        public AdUnits(string bannerAdUnit, string interstitialAdUnit, string rewardedVideoAdUnit)
        {
            this.BannerAdUnit = bannerAdUnit;
            this.InterstitialAdUnit = interstitialAdUnit;
            this.RewardedVideoAdUnit = rewardedVideoAdUnit;
        }

        public bool IsEmpty()
		{
			// True only when all three are null or empty. A single non-empty unit, such as a
			// banner alone, makes it false.
			return string.IsNullOrEmpty(BannerAdUnit) && string.IsNullOrEmpty(InterstitialAdUnit) && string.IsNullOrEmpty(RewardedVideoAdUnit);
		}
	}
}
