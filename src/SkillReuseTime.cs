/*
 * Shows the time left on one skill's cooldown. StartCalcTime writes it at once, plays the appear
 * trigger and refreshes it every 0.5 s for eight ticks, about four seconds in all.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System;

public class SkillReuseTime : MonoBehaviour {

	public int index;
	public Text time;

	public void StartCalcTime(){
		// For a positive span under a day, Substring(0, 8) keeps only the hh:mm:ss part of the
		// TimeSpan text.
		time.text = (GameControl.skillControl.skillUsableTime [index] - DateTime.Now).ToString ().Substring (0, 8);
		GetComponent<Animator> ().SetTrigger ("appear");
		StartCoroutine (TimeUpdateCoroutine ());
	}

	IEnumerator TimeUpdateCoroutine(){
		for(int i = 0; i < 8; i++){
			yield return new WaitForSeconds (0.5f);
			// Once the cooldown is over the text stops at 00:00:00.
			if (GameControl.skillControl.skillUsableTime [index] < DateTime.Now) {
				time.text = TimeSpan.Zero.ToString ();
				break;
			}
			time.text = (GameControl.skillControl.skillUsableTime [index] - DateTime.Now).ToString ().Substring (0, 8);
		}
	}
}
