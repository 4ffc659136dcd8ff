using UnityEngine;
using GoogleMobileAds.Api;

/// <summary>
/// The title screen's interstitial ad (AdMob). TitleSceneManager shows it when the game starts,
/// unless the player has paid.
/// </summary>
public class AdMobTop : MonoBehaviour {

	// インタースティシャル広告のユニットID
	public string interUnitId = "ca-app-pub-interstitial-top";

	private InterstitialAd interstitial;

	void Start () {
		// 起動時に読み込んでおく
		interstitial = new InterstitialAd (interUnitId);
		interstitial.LoadAd (new AdRequest.Builder ().Build ());
	}

	// インタースティシャル広告を表示
	public void showInter () {
		if (interstitial != null && interstitial.IsLoaded ()) {
			interstitial.Show ();
		}
	}
}
