using Dalmevan.Sauce.Internal.Ads;

namespace Dalmevan.Sauce
{
    /// <summary>
    /// What the sauce starts from: the ad units (blank: no such format), the Tenjin key and the A/B cohorts.
    /// </summary>
    public class DalmevanSauceSettings
    {
        public AdUnits AdUnits = new AdUnits("banner-unit", "interstitial-unit", "rewarded-video-unit");

        public string TenjinApiKey = "tenjin-api-key";

        /// <summary>
        /// Leave blank to start the Tenjin client with the API key alone.
        /// </summary>
        public string TenjinSharedSecret = string.Empty;

        /// <summary>
        /// "" is the control group.
        /// </summary>
        public string[] Cohorts = { "", "Pause", "Double snake closer", "Level 5 funnel" };
    }
}
