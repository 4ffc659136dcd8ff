using UnityEngine;
using GoogleMobileAds.Api;

/// <summary>
/// The Main scene's ads: a banner hidden once the player has paid, an interstitial that becomes
/// ready every Index.adSpanInter seconds, and a rewarded video whose button shows after
/// adSpanRange1…adSpanRange2 seconds (two minutes sooner with the ad-short trait). The video's
/// reward, adDiamondRange1…adDiamondRange2 gems, is shown by the roulette. No ad shows once a
/// purchase is on record.
/// </summary>
public class AdControl : MonoBehaviour {

    // 課金履歴（あれば広告を出さない）
    public bool payHistory;
    // インタースティシャル表示可能
    public bool adInterReady;

    // 動画広告ボタン
    public GameObject adButton;
    // 報酬ダイヤ数を見せるルーレット
    public RouletteAnimation rouletteAnimation;

    // 広告ユニットID
    public string bannerUnitId = "ca-app-pub-banner-main";
    public string interUnitId = "ca-app-pub-interstitial-main";
    public string videoUnitId = "ca-app-pub-video-main";

    private BannerView bannerView;
    private InterstitialAd interstitial;
    private RewardBasedVideoAd rewardVideo;
    private float interTime;
    private float rewardTime;
    private float rewardWaitTime;

    void Start() {
        if (!payHistory) {
            bannerView = new BannerView(bannerUnitId, AdSize.Banner, AdPosition.Bottom);
            bannerView.LoadAd(new AdRequest.Builder().Build());
        }
        interstitial = new InterstitialAd(interUnitId);
        interstitial.LoadAd(new AdRequest.Builder().Build());
        rewardVideo = RewardBasedVideoAd.Instance;
        rewardVideo.OnAdRewarded += HandleRewarded;
        rewardVideo.LoadAd(new AdRequest.Builder().Build(), videoUnitId);
        adButton.SetActive(false);
        ResetRewardTime();
    }

    void OnDestroy() {
        if (rewardVideo != null) {
            rewardVideo.OnAdRewarded -= HandleRewarded;
        }
    }

    void Update() {
        if (payHistory) {
            return;
        }
        if (!adInterReady) {
            interTime += Time.deltaTime;
            if (interTime >= Index.adSpanInter) {
                adInterReady = true;
            }
        }
        if (!adButton.activeSelf) {
            rewardTime += Time.deltaTime;
            // 特性「広告短縮」で2分早く出る
            if (rewardTime >= rewardWaitTime - (GameControl.skillControl.adShortFlg ? 120f : 0f)) {
                adButton.SetActive(true);
            }
        }
    }

    // インタースティシャル広告を表示し、次の間隔を待つ
    public void ShowInter() {
        if (payHistory || !adInterReady) {
            return;
        }
        adInterReady = false;
        interTime = 0f;
        interstitial.Show();
        interstitial.LoadAd(new AdRequest.Builder().Build());
    }

    // 課金したらバナーを消す
    public void HideBanner() {
        if (bannerView != null) {
            bannerView.Hide();
            bannerView = null;
        }
    }

    // 動画広告ボタン
    public void ShowRewardVideo() {
        if (payHistory || !rewardVideo.IsLoaded()) {
            return;
        }
        adButton.SetActive(false);
        rewardVideo.Show();
    }

    /// <summary>
    /// The video was watched: the roulette shows the gem count, one more gem with the ad-bonus
    /// trait, and the button waits for the next span.
    /// </summary>
    private void HandleRewarded(object sender, Reward args) {
        int rewardNum = Random.Range(Index.adDiamondRange1, Index.adDiamondRange2 + 1);
        GameControl.diamondControl.AddDiamond(rewardNum + (GameControl.tokuseiControl.adBonus ? 1 : 0));
        GameControl.jissekiControl.adPlayNum++;
        rouletteAnimation.rewardNum = rewardNum;
        rouletteAnimation.gameObject.SetActive(true);
        rewardVideo.LoadAd(new AdRequest.Builder().Build(), videoUnitId);
        ResetRewardTime();
    }

    private void ResetRewardTime() {
        rewardTime = 0f;
        rewardWaitTime = Random.Range(Index.adSpanRange1, Index.adSpanRange2 + 1);
    }
}
