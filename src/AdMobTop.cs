using UnityEngine;

/// <summary>
/// The title screen's interstitial ad (AdMob). TitleSceneManager shows it when the game starts,
/// unless the player has paid.
/// </summary>
public class AdMobTop : MonoBehaviour {

	// インタースティシャル広告を表示
	public void showInter () {
		// 広告SDK: 読み込み済みのインタースティシャルを表示する（InterstitialAd.Show()）
	}
}
