/*
 * Adapts BannerAd to MoPub on Android. The constructor loads the unit's plugin and subscribes to
 * MoPubManager's static ad events. Show, Hide and Destroy run the base logic first and then make
 * the matching native banner call. Because those events carry every unit's traffic, each handler
 * drops events whose unit differs from this banner's.
 */
using UnityEngine;

namespace Dalmevan.Sauce.Internal.Ads.MopubMediation
{
    public class MopubBanner : BannerAd
    {
        public MopubBanner(string adUnit) : base("Mopub", adUnit)
        {
            MoPubWrapper.LoadBannerPluginsForAdUnits(adUnit);

            RegisterEvents();
        }

        public override void Show()
        {
            base.Show();

            // A native banner is created on every Show, anchored at the bottom centre, and then
            // made visible.
            MoPubAndroid.CreateBanner(_adUnit, MoPubBase.AdPosition.BottomCenter);
            MoPubAndroid.ShowBanner(_adUnit, true);
        }

        public override void Hide()
        {
            base.Hide();

            // Hiding leaves the native banner in place; only Destroy removes it.
            MoPubAndroid.ShowBanner(_adUnit, false);
        }

        public override void Destroy()
        {
            base.Destroy();

            MoPubAndroid.DestroyBanner(_adUnit);
        }

        protected override void RegisterEvents()
        {
            base.RegisterEvents();

            MoPubManager.OnAdLoadedEvent += OnMoPubAdLoaded;
            MoPubManager.OnAdFailedEvent += OnMoPubAdFailed;
            MoPubManager.OnAdClickedEvent += OnMoPubAdClicked;
        }

        protected override void UnregisterEvents()
        {
            base.UnregisterEvents();

            // These removals must mirror the subscriptions in RegisterEvents, or the static events
            // keep this instance reachable and its handlers running.
            MoPubManager.OnAdLoadedEvent -= OnMoPubAdLoaded;
            MoPubManager.OnAdFailedEvent -= OnMoPubAdFailed;
            MoPubManager.OnAdClickedEvent -= OnMoPubAdClicked;
        }

        private void OnMoPubAdFailed(string adUnit, string errorMsg)
        {
            if (adUnit != _adUnit) return;
            OnAdFailedCallback(errorMsg);
        }

        private void OnMoPubAdLoaded(string adUnit, float height)
        {
            if (adUnit != _adUnit) return;
            OnAdLoadedCallback(height);
        }

        private void OnMoPubAdClicked(string adUnit)
        {
            if (adUnit != _adUnit) return;
            OnAdClickedCallback();
        }
    }
}
