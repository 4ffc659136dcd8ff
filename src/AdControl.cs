using UnityEngine;

/// <summary>
/// The Main scene's ads: a banner hidden once the player has paid, an interstitial that becomes
/// ready every Index.adSpanInter seconds, and a rewarded video whose button shows after
/// adSpanRange1…adSpanRange2 seconds (two minutes sooner with the ad-short trait). The video's
/// reward, adDiamondRange1…adDiamondRange2 gems, is shown by the roulette.
/// </summary>
public class AdControl : MonoBehaviour {

    // 課金履歴（あればバナーとインタースティシャルを出さない）
    public bool payHistory;
    // インタースティシャル表示可能
    public bool adInterReady;

    // 動画広告ボタン
    public GameObject adButton;
    // 報酬ダイヤ数を見せるルーレット
    public RouletteAnimation rouletteAnimation;

    private bool bannerShown;
    private float interTime;
    private float rewardTime;
    private float rewardWaitTime;

    void Start() {
        if (!payHistory) {
            ShowBanner();
        }
        adButton.SetActive(false);
        ResetRewardTime();
    }

    void Update() {
        // 課金したらバナーを消す
        if (payHistory && bannerShown) {
            HideBanner();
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
            float waitTime = rewardWaitTime - (GameControl.skillControl.adShortFlg ? 120f : 0f);
            if (rewardTime >= waitTime) {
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
        // 広告SDK: インタースティシャルを表示して次を読み込む（interstitial.Show()）
    }

    public void HideBanner() {
        bannerShown = false;
        // 広告SDK: バナーを隠す（bannerView.Hide()）
    }

    private void ShowBanner() {
        bannerShown = true;
        // 広告SDK: バナーを読み込んで表示する（bannerView.LoadAd()）
    }

    // 動画広告ボタン
    public void ShowRewardVideo() {
        if (!adButton.activeSelf) {
            return;
        }
        // 広告SDK: リワード動画を再生し、見終わったら OnRewarded() を呼ぶ（rewardBasedVideo.Show()）
    }

    /// <summary>
    /// The video was watched: the roulette shows the gem count, one more gem with the ad-bonus
    /// trait, and the button waits for the next span.
    /// </summary>
    private void OnRewarded() {
        int rewardNum = Random.Range(Index.adDiamondRange1, Index.adDiamondRange2 + 1);
        int diamond = rewardNum + (GameControl.tokuseiControl.adBonus ? 1 : 0);
        GameControl.diamondControl.AddDiamond(diamond);
        GameControl.jissekiControl.adPlayNum++;
        if (rouletteAnimation != null) {
            rouletteAnimation.rewardNum = rewardNum;
            rouletteAnimation.gameObject.SetActive(true);
        }
        adButton.SetActive(false);
        ResetRewardTime();
    }

    private void ResetRewardTime() {
        rewardTime = 0f;
        rewardWaitTime = Random.Range(Index.adSpanRange1, Index.adSpanRange2 + 1);
    }
}
