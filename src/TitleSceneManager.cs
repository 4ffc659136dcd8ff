/*
 * Runs the title screen. It starts the BGM and shows the start and restore buttons, and applies
 * saved volumes and the payHistory flag from etcData. Touching the screen or confirming a restore
 * hides the title UI, shows the loading animation and calls ObbLoader.ChangeScene. Only
 * TouchTitile may show an interstitial ad, and only when payHistory is false.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.Audio;

public class TitleSceneManager : MonoBehaviour {

	public ObbLoader ol;
	public Animator titleAnim;
	public Animator loadingAnim;
	public GameObject touchStart;
	public GameObject restoreButton;
	public GameObject restoreDialog;
	public GameObject logoImage;
	public AudioMixer mixer;
	public AdMobTop adTop;
	public GameObject blackObi;

	bool payHistory;

	void Start () {
		StartCoroutine (WaitForTouchCoroutine ());
		if (ES2.Exists ("etcData")) {
			List<int> e = ES2.LoadList<int> ("etcData");
			if (e.Count > 5) {
				// Volumes are saved as percentages (SaveEtcData), so they are scaled back to 0..1.
				SetMixer ("BGM", (float)e [4] / 100f);
				SetMixer ("SE", (float)e [5] / 100f);
				// An entry 10 equal to 1 sets payHistory, which stops TouchTitile from showing the
				// interstitial ad.
				if (e[10] == 1) {
					payHistory = true;
				}
			}
		}
	}

	//go to MainScene
	public void TouchTitile(){
		ol.ChangeScene ();
		titleAnim.SetTrigger ("hide");
		touchStart.SetActive (false);
		restoreButton.SetActive (false);
		loadingAnim.SetTrigger ("appear");
		if(!payHistory){
			adTop.showInter ();
		}
		blackObi.SetActive (false);
	}

	public void RestoreDialog(bool tf){
		if (tf) {
			restoreDialog.SetActive (true);
		} else {
			restoreDialog.GetComponent<DialogControl> ().CloseDialog ();
		}
	}

	public void RestoreExecute(){
		restoreDialog.GetComponent<DialogControl> ().CloseDialog ();
		// The restore path sets GameControl.restoreData before ChangeScene, shows no ad and leaves
		// blackObi active.
		GameControl.restoreData = true;
		ol.ChangeScene ();
		titleAnim.SetTrigger ("hide");
		touchStart.SetActive (false);
		restoreButton.SetActive (false);
		loadingAnim.SetTrigger ("appear");
	}

	IEnumerator WaitForTouchCoroutine(){
		BgmManager.Instance.Play ("rpg_19_loop");
		// A zero-second wait still yields, so the buttons appear on a later frame, after the BGM
		// has started.
		yield return new WaitForSeconds (0);
		touchStart.SetActive (true);
		restoreButton.SetActive (true);
	}

	void SetMixer(string mix, float val){
		float minLevel = 0.0001f;	// -80	dB
		float maxLevel = 1.0f;		//	0 	dB
		// Clamping to 0.0001 avoids Log10(0). For example, val 0.5 gives 20 × log10(0.5) ≈ -6.0
		// dB, and val 0 gives -80 dB.
		float target = Mathf.Clamp (val, minLevel, maxLevel);	//Regular range (min, max, value)
		float setValue = 20.0f * Mathf.Log10 (target);	//value = 20log10(target)	volume currenty value -> decibel value
		mixer.SetFloat (mix, Mathf.Clamp (setValue, -80.0f, 0.0f));	//Regular range (min, max, value)
	}
}
