// Stand-in for the Google Mobile Ads (AdMob) plugin, an ad service: an interstitial loads at once
// and its showing is only printed. Members the project's ad classes call, nothing more.
namespace GoogleMobileAds.Api
{
    public class AdRequest
    {
        public class Builder
        {
            public AdRequest Build() { return new AdRequest(); }
        }
    }

    public class InterstitialAd
    {
        readonly string adUnitId;
        bool loaded;

        public InterstitialAd(string adUnitId) { this.adUnitId = adUnitId; }
        public void LoadAd(AdRequest request) { loaded = true; }
        public bool IsLoaded() { return loaded; }

        /// <summary>Shows a loaded ad once; it must be loaded again for the next.</summary>
        public void Show()
        {
            if (!loaded) return;
            loaded = false;
            UnityEngine.Debug.Log("Interstitial ad shown (" + adUnitId + ")");
        }
    }
}
