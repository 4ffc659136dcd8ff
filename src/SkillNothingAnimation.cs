/*
 * Each time the object is enabled, it waits 1.5 s and then types a fixed message one character
 * every 0.05 s, with a sound per character. It then waits another 1.5 s, clears the text and
 * deactivates itself.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class SkillNothingAnimation : MonoBehaviour {

	public Text windowText;
	public AudioSource textAudio;

	bool ready = false;
	bool finish = false;
	bool audioFlg = false;

	int coroutineIndex = 0;
	string texts = "しかし　なにも　おこらなかった！";

	void OnEnable () {
		StartCoroutine (AwakeCoroutine ());
	}

	IEnumerator AwakeCoroutine (){
		yield return new WaitForSeconds (1.5f);
		ChangeText (texts);
	}

	void ChangeText(string text){
		StartCoroutine (ChangeTextCoroutine (text));
	}
	
	IEnumerator ChangeTextCoroutine (string text){
		// Every new run bumps the counter, so an older loop sees a mismatch and stops typing, but
		// it still clears the text and deactivates after its wait.
		int temp = ++coroutineIndex ;
		for (int i = 0; i < text.Length; i++) {
			yield return new WaitForSeconds (0.05f);
			if(temp != coroutineIndex){
				break;
			}
			windowText.text = text.Substring (0, i + 1);
			textAudio.PlayOneShot(textAudio.clip);
		}
		yield return new WaitForSeconds (1.5f);
		windowText.text = string.Empty;
		this.gameObject.SetActive (false);
	}
}
