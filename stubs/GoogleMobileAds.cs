// Stand-in for the Google Mobile Ads (AdMob) plugin, an ad service: ads load at once, their
// showing is only printed, and a rewarded video counts as watched to the end. Members the
// project's ad classes call, nothing more.
using System;

namespace GoogleMobileAds.Api
{
    public enum AdSize { Banner }
    public enum AdPosition { Bottom }

    public class BannerView
    {
        readonly string adUnitId;
        public BannerView(string adUnitId, AdSize size, AdPosition position) { this.adUnitId = adUnitId; }
        public void LoadAd(AdRequest request) { UnityEngine.Debug.Log("Banner ad shown (" + adUnitId + ")"); }
        public void Hide() { UnityEngine.Debug.Log("Banner ad hidden (" + adUnitId + ")"); }
    }

    public class Reward
    {
        public string Type;
        public double Amount;
    }

    public class RewardBasedVideoAd
    {
        static readonly RewardBasedVideoAd instance = new RewardBasedVideoAd();
        bool loaded;
        public static RewardBasedVideoAd Instance { get { return instance; } }
        public event EventHandler<Reward> OnAdRewarded;
        public void LoadAd(AdRequest request, string adUnitId) { loaded = true; }
        public bool IsLoaded() { return loaded; }

        /// <summary>Plays a loaded video; the viewer always watches it to the end.</summary>
        public void Show()
        {
            if (!loaded) return;
            loaded = false;
            UnityEngine.Debug.Log("Rewarded video ad shown");
            if (OnAdRewarded != null) OnAdRewarded(this, new Reward { Type = "diamond", Amount = 1 });
        }
    }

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
