/*
 * Adapts RewardedVideoAd to MoPub on Android. Construction loads the unit's plugin, subscribes to
 * MoPubManager's rewarded video events and fetches at once if autofetch is on. Events for this
 * unit drive the base class state. A loaded event marks the ad ready, failures go through the base
 * retry path, a reward completes with true, and a close or a failure to play completes with false.
 * Shown, clicked and leaving-application events are only logged.
 */
using System;
using UnityEngine;

namespace Dalmevan.Sauce.Internal.Ads.MopubMediation
{
    public class MopubRewardedVideo : RewardedVideoAd
    {
        public MopubRewardedVideo(string adUnit, bool autofetch) : base("Mopub", adUnit, autofetch)
        {
            // Done before RegisterEvents and AutoFetch, so the unit's plugin is loaded before any
            // request can go out.
            MoPubWrapper.LoadRewardedVideoPluginsForAdUnits(adUnit);

            RegisterEvents();

            AutoFetch();
        }

        public override void Fetch()
        {
            // The base call clears the loaded flag before the native request is sent.
            base.Fetch();

            MoPubAndroid.RequestRewardedVideo(_adUnit, null, null, null, 99999d, 99999d, null);
        }

        public override void Show()
        {
            base.Show();

            MoPubAndroid.ShowRewardedVideo(_adUnit, null);
        }

        public override bool IsLoaded()
        {
            try
            {
                // The native answer takes priority. If the query throws, the exception is
                // swallowed and the base flag is returned instead; that flag is set by the loaded
                // event and cleared by Fetch, Show and Complete.
                return MoPubAndroid.HasRewardedVideo(_adUnit);
            }
            catch (Exception)
            {
            }

            return base.IsLoaded();
        }

        protected override void RegisterEvents()
        {
            base.RegisterEvents();

            MoPubManager.OnRewardedVideoLoadedEvent += OnMoPubLoadedEvent;
            MoPubManager.OnRewardedVideoFailedEvent += OnMoPubFailedEvent;
            MoPubManager.OnRewardedVideoFailedToPlayEvent += OnMoPubFailedToPlayEvent;
            MoPubManager.OnRewardedVideoExpiredEvent += OnMoPubExpiredEvent;
            MoPubManager.OnRewardedVideoShownEvent += OnMoPubShownEvent;
            MoPubManager.OnRewardedVideoClickedEvent += OnMoPubClickedEvent;
            MoPubManager.OnRewardedVideoClosedEvent += OnMoPubClosedEvent;
            MoPubManager.OnRewardedVideoLeavingApplicationEvent += OnMoPubLeavingApplicationEvent;
            MoPubManager.OnRewardedVideoReceivedRewardEvent += OnMoPubReceivedRewardEvent;
        }

        protected override void UnregisterEvents()
        {
            base.UnregisterEvents();

            MoPubManager.OnRewardedVideoLoadedEvent -= OnMoPubLoadedEvent;
            MoPubManager.OnRewardedVideoFailedEvent -= OnMoPubFailedEvent;
            MoPubManager.OnRewardedVideoFailedToPlayEvent -= OnMoPubFailedToPlayEvent;
            MoPubManager.OnRewardedVideoExpiredEvent -= OnMoPubExpiredEvent;
            MoPubManager.OnRewardedVideoShownEvent -= OnMoPubShownEvent;
            MoPubManager.OnRewardedVideoClickedEvent -= OnMoPubClickedEvent;
            MoPubManager.OnRewardedVideoClosedEvent -= OnMoPubClosedEvent;
            MoPubManager.OnRewardedVideoLeavingApplicationEvent -= OnMoPubLeavingApplicationEvent;
            MoPubManager.OnRewardedVideoReceivedRewardEvent -= OnMoPubReceivedRewardEvent;
        }

        private void OnMoPubLoadedEvent(string adUnit)
        {
            if (adUnit != _adUnit) return;
            OnAdLoadedCallback();
        }

        private void OnMoPubFailedEvent(string adUnit, string errorMsg)
        {
            if (adUnit != _adUnit) return;
            OnAdFailedCallback(errorMsg);
        }

        private void OnMoPubFailedToPlayEvent(string adUnit, string errorMsg)
        {
            if (adUnit != _adUnit) return;
            OnAdFailedToPlayCallback(errorMsg);
        }

        private void OnMoPubExpiredEvent(string adUnit)
        {
            if (adUnit != _adUnit) return;
            OnAdExpiredCallback();
        }

        private void OnMoPubReceivedRewardEvent(string adUnit, string reward, float amount)
        {
            if (adUnit != _adUnit) return;
            // The reward name and amount are not passed on. The base completes with true, clears
            // OnComplete and may fetch again.
            OnAdReceivedRewardCallback();
        }

        private void OnMoPubClosedEvent(string adUnit)
        {
            if (adUnit != _adUnit) return;
            // Whichever of reward and close reaches the base first decides the value OnComplete
            // receives, because Complete clears the callback after calling it.
            OnAdClosedCallback();
        }

        private void OnMoPubShownEvent(string adUnit)
        {
            if (adUnit != _adUnit) return;
            DebugLog("OnMoPubShownEvent");
        }

        private void OnMoPubClickedEvent(string adUnit)
        {
            if (adUnit != _adUnit) return;
            DebugLog("OnMoPubClickedEvent");
        }

        private void OnMoPubLeavingApplicationEvent(string adUnit)
        {
            if (adUnit != _adUnit) return;
            DebugLog("OnMoPubLeavingApplicationEvent");
        }
    }
}
