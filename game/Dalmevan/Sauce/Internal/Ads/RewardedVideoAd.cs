using System;
using UnityEngine;

using Dalmevan.Sauce.Internal.Analytics;

namespace Dalmevan.Sauce.Internal.Ads
{
    /// <summary>
    /// Base for rewarded videos: tracks whether an ad is loaded, reports each show's outcome once
    /// through OnComplete, and refetches when autofetch is on.
    /// </summary>
    public class RewardedVideoAd
    {
        private const string TAG = "RewardedVideoAd";

        /// <summary>
        /// Called with true if a reward was received, false if the ad closed or failed to play;
        /// cleared after each call, so set it again before every Show.
        /// </summary>
        public Action<bool> OnComplete;
        public Action OnAdLoaded;
        public Action OnAdFailed;

        protected string _adUnit;

        private string _mediation;
        /// <summary>
        /// Cleared by Fetch, Show and Complete; set only when an ad loads.
        /// </summary>
        private bool _loaded;
        private bool _autofetch;

        public RewardedVideoAd(string mediation, string adUnit, bool autofetch)
        {
            UnityEngine.Debug.Log("Creating an rewarded video for ad unit " + adUnit);

            this._mediation = mediation;
            this._adUnit = adUnit;
            this._autofetch = autofetch;
        }

        /// <summary>
        /// If your don't want to autofetch rewarded video at the end of the previous rewarded video ad,
        /// make sure to call Fetch() yourself after you get your reward to fetch the next ad of your rewarded video ads.
        /// Call 'Fetch' while no ad is loaded.
        /// Load a new rewarded video ad that will be available after it gets fetched.
        /// </summary>
        public virtual void Fetch()
        {
            DebugLog("Fetch");
            _loaded = false;
        }

        protected void AutoFetch()
        {
            if (_autofetch)
            {
                this.Fetch();
            }
            else
            {
                DebugLog("AUTOFETCH IS DISABLED. IF THIS IS FOR TEST PURPOSES, IGNORE THIS MESSAGE");
            }
        }

        /// <summary>
        /// Call Show when IsLoaded returns true.
        /// Display the loaded rewarded video to the player and fetch a new one if AutoFetch is enabled.
        /// </summary>
        public virtual void Show()
        {
            DebugLog("Show");
            _loaded = false;
        }

        protected void Complete(bool complete)
        {
            _loaded = false;

            if (OnComplete != null)
            {
                OnComplete(complete);
            }

            // One-shot: later Complete calls for the same show no longer reach this handler.
            OnComplete = null;

            // After every completion the next ad is fetched when autofetch is on.
            AutoFetch();
        }

        /// <summary>
        /// Returns true if any of the loaded ad is valid (and not yet expired)
        /// You can check for yourself if there's one valid rewarded video to display.
        /// </summary>
        public virtual bool IsLoaded()
        {
            return _loaded;
        }

        public void Destroy()
        {
            DebugLog("Destroy");
            UnregisterEvents();
        }

        protected virtual void RegisterEvents()
        {
            DebugLog("RegisterEvents");
        }

        protected virtual void UnregisterEvents()
        {
            DebugLog("UnregisterEvents");
            // Handlers are dropped too, so after Destroy the owner gets no more callbacks.
            OnComplete = null;
            OnAdLoaded = null;
            OnAdFailed = null;
        }

        protected void OnAdLoadedCallback()
        {
            DebugLog("OnAdLoadedCallback");
            _loaded = true;
            if (OnAdLoaded != null)
            {
                OnAdLoaded();
            }
        }

        protected void OnAdFailedCallback(string errorMsg)
        {
            DebugLog("OnAdFailedCallback, error: " + errorMsg);

            // Retries at once unless the device has no network, then waits 1 second; while offline
            // each failure schedules another retry a second later.
            if (_autofetch)
            {
                if (Application.internetReachability == NetworkReachability.NotReachable)
                {
                    Debug.Log("Network is not available, waiting 1 second before fetching another rewarded video ...");
                    DalmevanSauceBehaviour.InvokeAfter(Fetch, 1);
                }
                else
                {
                    Fetch();
                }
            }

            // Subscribers are told after the retry has been started.
            if (OnAdFailed != null)
            {
                OnAdFailed();
            }
        }

        protected void OnAdFailedToPlayCallback(string errorMsg)
        {
            DebugLog("OnAdFailedToPlayCallback, error: " + errorMsg);
            Complete(false);
        }

        protected void OnAdExpiredCallback()
        {
            DebugLog("OnAdExpiredCallback");
            // Expiry does not call Complete; it only refetches when autofetch is on.
            AutoFetch();
        }

        protected void OnAdClosedCallback()
        {
            DebugLog("OnAdClosedCallback");
            Complete(false);
        }

        protected void OnAdReceivedRewardCallback()
        {
            DebugLog("OnAdReceivedRewardCallback");
            Complete(true);
        }

        protected void DebugLog(string message)
        {
            DalmevanLog.Log(TAG, string.Format("RewardedVideoAd - Mediation: {0} - AdUnit: {1} - {2}", _mediation, _adUnit, message));
        }
    }
}
