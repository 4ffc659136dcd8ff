/*
 * Drives the six skill-slot icons, with one coroutine per slot that runs once a second. While a
 * slot's skill is cooling down, its icon fills as a progress bar from the shared last-used and
 * usable times. When the cooldown is over and the member has a skill level above 0, the icon is
 * full and flashing. Otherwise the icon is empty and still.
 */
using UnityEngine;
using System.Collections;
using System;
using UnityEngine.UI;

public class SkillFlashAnimation : MonoBehaviour {
	public GameObject[] skillFlash;

	void Start () {
		// Slots 0 to 5 are fixed here, so skillFlash and the cooldown arrays need at least six
		// entries.
		for(int i = 0; i < 6; i++){
			StartCoroutine(MemberSkillReuse(i));
		}
	}

	IEnumerator MemberSkillReuse(int index){
		while(true){
			yield return new WaitForSeconds(1.0f);

			//Skill cannot be used。fill skill icon .
			if (DateTime.Now < GameControl.skillControl.skillUsableTime[index]) {
				skillFlash[index].GetComponent<Animator>().SetBool("flash", false);
				// The fill is elapsed time over total cooldown. For example, a skill used 30 s ago
				// with a 120 s cooldown gives 30 / 120 = 0.25.
				skillFlash[index].GetComponent<Image> ().fillAmount = (float)((DateTime.Now - GameControl.skillControl.lastSkillUsedTime [index]).TotalSeconds / (GameControl.skillControl.skillUsableTime [index] - GameControl.skillControl.lastSkillUsedTime [index]).TotalSeconds);
			} else if (GameControl.memberSoukoControl.soukoList.Exists (x => x.soukoIndex == GameControl.memberSoukoControl.membersIndex [index]) &&
			           GameControl.memberSoukoControl.soukoList.Find (x => x.soukoIndex == GameControl.memberSoukoControl.membersIndex [index]).skillLevel > 0) {
				skillFlash[index].GetComponent<Image>().fillAmount = 1;
				skillFlash[index].GetComponent<Animator> ().SetBool ("flash", true);
			} else {
				skillFlash[index].GetComponent<Animator>().SetBool("flash", false);
				skillFlash[index].GetComponent<Image>().fillAmount = 0;
			}
		}
	
	}
}
