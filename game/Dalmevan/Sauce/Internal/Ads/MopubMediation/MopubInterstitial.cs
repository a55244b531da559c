/*
 * Adapts InterstitialAd to MoPub on Android. The constructor loads the plugin, subscribes to
 * MoPubManager's interstitial events and calls AutoFetch. Fetch sends a native request, and Show
 * displays the ad and starts a five-second timer. A matching shown event sets a flag. If the timer
 * fires and the flag is still false, the ad is completed anyway, so callers are not left waiting.
 * Each handler ignores other units and forwards the rest to the base callbacks.
 */
using Dalmevan.Sauce.Internal.Ads;

namespace Dalmevan.Sauce.Internal.Ads.MopubMediation
{
    public class MopubInterstitial : InterstitialAd
    {
        /// <summary>
        /// Cleared at the start of each Show and set by this unit's shown event; ShowTimeout reads
        /// it.
        /// </summary>
        private bool _shown;

        public MopubInterstitial(string adUnit, bool autofetch) : base("Mopub", adUnit, autofetch)
        {
            MoPubWrapper.LoadInterstitialPluginsForAdUnits(adUnit);

            RegisterEvents();

            AutoFetch();
        }

        protected override void Fetch()
        {
            base.Fetch();

            MoPubAndroid.RequestInterstitialAd(_adUnit, string.Empty, string.Empty);
        }

        public override void Show()
        {
            // The flag is reset before the native show, so a shown event from an earlier Show
            // cannot cancel this timeout.
            _shown = false;

            base.Show();

            MoPubAndroid.ShowInterstitialAd(_adUnit);
            // Example: Show runs at time t and no shown event for this unit arrives by t plus five
            // seconds, so ShowTimeout calls Complete.
            DalmevanSauceBehaviour.InvokeAfter(ShowTimeout, 5f);
        }

        private void ShowTimeout()
        {
            DebugLog("Interstitial show timeout: " + !_shown);
            if (!_shown)
            {
                DebugLog("Interstitial forced to complete after timeout");
                this.Complete();
            }
        }

        protected override void RegisterEvents()
        {
            MoPubManager.OnInterstitialShownEvent += OnMoPubShownEvent;
            MoPubManager.OnInterstitialLoadedEvent += OnMoPubLoadedEvent;
            MoPubManager.OnInterstitialClickedEvent += OnMoPubClickedEvent;
            MoPubManager.OnInterstitialDismissedEvent += OnMoPubClosedEvent;
            MoPubManager.OnInterstitialExpiredEvent += OnMoPubExpiredEvent;
            MoPubManager.OnInterstitialFailedEvent += OnMoPubFailedEvent;
        }

        protected override void UnregisterEvents()
        {
            base.UnregisterEvents();

            MoPubManager.OnInterstitialShownEvent -= OnMoPubShownEvent;
            MoPubManager.OnInterstitialLoadedEvent -= OnMoPubLoadedEvent;
            MoPubManager.OnInterstitialClickedEvent -= OnMoPubClickedEvent;
            MoPubManager.OnInterstitialDismissedEvent -= OnMoPubClosedEvent;
            MoPubManager.OnInterstitialExpiredEvent -= OnMoPubExpiredEvent;
            MoPubManager.OnInterstitialFailedEvent -= OnMoPubFailedEvent;
        }

        private void OnMoPubShownEvent(string adUnit)
        {
            if (adUnit != _adUnit) return;
            // Once set, the pending timeout does nothing when it fires.
            _shown = true;
            DebugLog("OnMoPubShownEvent");
        }

        private void OnMoPubLoadedEvent(string adUnit)
        {
            if (adUnit != _adUnit) return;
            OnAdLoadedCallback();
        }

        private void OnMoPubClickedEvent(string adUnit)
        {
            if (adUnit != _adUnit) return;
            OnAdClickedCallback();
        }

        private void OnMoPubClosedEvent(string adUnit)
        {
            if (adUnit != _adUnit) return;
            OnAdClosedCallback();
        }

        private void OnMoPubExpiredEvent(string adUnit)
        {
            if (adUnit != _adUnit) return;
            OnAdExpiredCallback();
        }

        private void OnMoPubFailedEvent(string adUnit, string errorMsg)
        {
            if (adUnit != _adUnit) return;
            OnAdFailedCallback();
        }
    }
}
