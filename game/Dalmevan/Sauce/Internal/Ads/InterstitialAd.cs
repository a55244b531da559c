using System;
using UnityEngine;

namespace Dalmevan.Sauce.Internal.Ads
{
    /// <summary>
    /// Base for interstitials: tracks whether an ad is loaded, reports each show's end once
    /// through OnComplete, and refetches when autofetch is on.
    /// </summary>
    public class InterstitialAd
    {
        private const string TAG = "InterstitialAd";

        /// <summary>
        /// Called when the shown ad ends; cleared after each call, so set it again before every Show.
        /// </summary>
        public Action OnComplete;

        protected string _adUnit;

        private string _mediation;
        private bool _loaded;
        private bool _autofetch;

        public InterstitialAd(string mediation, string adUnit, bool autofetch)
        {
            UnityEngine.Debug.Log("Creating an interstitial for ad unit " + adUnit);

            this._mediation = mediation;
            this._adUnit = adUnit;
            this._autofetch = autofetch;
        }

        protected virtual void Fetch()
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

        public virtual void Show()
        {
            DebugLog("Show");
            _loaded = false;
        }

        protected void Complete()
        {
            _loaded = false;

            if (OnComplete != null)
            {
                OnComplete();
            }

            // One-shot: a later Complete for the same show (the timeout) no longer reaches it.
            OnComplete = null;

            AutoFetch();
        }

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
            OnComplete = null;
        }

        protected void OnAdLoadedCallback()
        {
            DebugLog("OnAdLoadedCallback");
            _loaded = true;
        }

        protected void OnAdFailedCallback()
        {
            DebugLog("OnAdFailedCallback");

            // Retries at once unless the device has no network, then waits 1 second.
            if (_autofetch)
            {
                if (Application.internetReachability == NetworkReachability.NotReachable)
                {
                    Debug.Log("Network is not available, waiting 1 second before fetching another interstitial ...");
                    DalmevanSauceBehaviour.InvokeAfter(Fetch, 1);
                }
                else
                {
                    Fetch();
                }
            }
        }

        protected void OnAdClickedCallback()
        {
            DebugLog("OnAdClickedCallback");
        }

        protected void OnAdClosedCallback()
        {
            DebugLog("OnAdClosedCallback");
            Complete();
        }

        protected void OnAdExpiredCallback()
        {
            DebugLog("OnAdExpiredCallback");
            AutoFetch();
        }

        protected void DebugLog(string message)
        {
            DalmevanLog.Log(TAG, string.Format("InterstitialAd - Mediation: {0} - AdUnit: {1} - {2}", _mediation, _adUnit, message));
        }
    }
}
