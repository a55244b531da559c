/*
 * Each method of this base only writes a log line through DalmevanLog, prefixed with the mediation
 * name and ad unit given to the constructor. Real behaviour comes from subclass overrides, and
 * from subclasses calling the protected callbacks.
 */
namespace Dalmevan.Sauce.Internal.Ads
{
    /// <summary>
    /// Base for banners: the mediation subclass shows, hides and destroys the native banner and
    /// maps its events onto these callbacks.
    /// </summary>
    public class BannerAd
    {
        private const string TAG = "BannerAd";

        protected string _adUnit;

        private string _mediation;

        public BannerAd(string mediation, string adUnit)
        {
            this._mediation = mediation;
            this._adUnit = adUnit;
        }

        public virtual void Show()
        {
            DebugLog("Show");
        }

        public virtual void Hide()
        {
            DebugLog("Hide");
        }

        /// <summary>
        /// Calls UnregisterEvents through virtual dispatch, so an override's detaching runs when
        /// the banner is destroyed even if the subclass keeps this Destroy.
        /// </summary>
        public virtual void Destroy()
        {
            DebugLog("Destroy");
            UnregisterEvents();
        }

        /// <summary>
        /// Nothing in this class calls RegisterEvents; a subclass has to call it itself.
        /// </summary>
        protected virtual void RegisterEvents()
        {
            DebugLog("RegisterEvents");
        }

        protected virtual void UnregisterEvents()
        {
            DebugLog("UnregisterEvents");
        }

        protected void OnAdLoadedCallback(float height)
        {
            DebugLog("OnAdLoadedCallback, height: " + height);
        }

        protected void OnAdFailedCallback(string errorMsg)
        {
            DebugLog("OnAdFailedCallback, error: " + errorMsg);
        }

        protected void OnAdClickedCallback()
        {
            DebugLog("OnAdClickedCallback");
        }

        private void DebugLog(string message)
        {
            DalmevanLog.Log(TAG, string.Format("BannerAd - Mediation: {0} - AdUnit: {1} - {2}", _mediation, _adUnit, message));
        }
    }
}
