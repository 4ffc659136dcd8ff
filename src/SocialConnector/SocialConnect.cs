/*
 * Shares a fixed promo text and store link through SocialConnector, optionally with a screenshot.
 * When an image is wanted, it captures the screen at end of frame, waits one second, shares, and
 * then sets GameControl.jissekiControl.socialFlg.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using SocialConnector; 

namespace SocialConnector {
public class SocialConnect : MonoBehaviour {

	string text;
	string URL;

	string imagePath {
		get {
			return Application.persistentDataPath + "/image.png";
		}
	}

	public void Share(bool imageFlg){
		StartCoroutine (ShareCoroutine(imageFlg));
	}

	public IEnumerator ShareCoroutine(bool imageFlg){
		if (imageFlg) {
			// Capturing after WaitForEndOfFrame takes the frame once it is fully rendered.
			yield return new WaitForEndOfFrame ();
			Application.CaptureScreenshot ("image.png");
		}

		// On any other platform, text and URL are not assigned here and keep whatever they held
		// before.
		if (Application.platform == RuntimePlatform.Android) {
			text = "インフレが超気持ち良いクリッカーゲーム！\r\n" + "総勢500体を超えるキャラクターを無課金で集めまくろう！\r\nTapFantasyをプレイ中 #TapFantasy\r\n";
			URL = "https://store.example/android/tapfantasy";
		} else if (Application.platform == RuntimePlatform.IPhonePlayer) {
			text = "インフレが超気持ち良いクリッカーゲーム！\r\n" + "総勢500体を超えるキャラクターを無課金で集めまくろう！\r\nTapFantasyをプレイ中 #TapFantasy\r\n";
			URL = "https://store.example/ios/tapfantasy";
		}
		// The one-second wait gives the screenshot time to be written to imagePath before it is
		// passed to Share.
		yield return new WaitForSeconds (1.0f);
		if (imageFlg) {
			SocialConnector.Share (text, URL, imagePath);
		} else {
			SocialConnector.Share (text, URL);
		}
		GameControl.jissekiControl.socialFlg = true;
	}
}
}
