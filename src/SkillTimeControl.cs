/*
 * A skill that sets Time.timeScale from the member's skill level. It restores the scale to 1 after
 * a wait run through GlobalCoroutine, returns a fixed cooldown, and builds a tooltip showing the
 * scale.
 */
using UnityEngine;
using System.Collections;

public class SkillTimeControl : Skill {

	public float seconds = 60.0f;
	public float scale = 0.5f;
	public int cooldown = 600;	//cooldown time

	public override int GetCoolDownTime(){
		return cooldown;
	}

	private float CalcScale(int skillLevel){
		// Level 1 gives scale, and each extra level adds 1. With scale 0.5, level 3 gives 0.5 + 2
		// = 2.5.
		return scale + (skillLevel-1);
	}

	public override int UseSkill(int i){
		//------get SkillLevel & Set TimeScale-----------
		int skillLevel = GameControl.memberSoukoControl.soukoList.Find(x => x.soukoIndex == GameControl.memberSoukoControl.membersIndex[i]).skillLevel;
		// Level 0 is treated as level 1, so the skill never sets a scale below the base value.
		Time.timeScale = skillLevel == 0? CalcScale(1) : CalcScale (skillLevel);
		// Removes any object named SkillTimeControl before starting the new restore under that
		// same name.
		GameObject.Destroy (GameObject.Find ("SkillTimeControl")); //restart coroutine
		GlobalCoroutine.Go(RestoreTime(), "SkillTimeControl");
		return (cooldown);
	}

	IEnumerator RestoreTime(){
		// WaitForSeconds counts scaled time, so at scale 0.5 the 60 s wait lasts about 120 real
		// seconds.
		yield return new WaitForSeconds (seconds);
		Time.timeScale = 1.0f;
	}

	//Tooltip description
	public override string GetSkillDescription(int index){
		int skillLevel = 1;
		// A negative index shows the level-1 text, for example 0.5 gives "0.5".
		if (index >= 0){//get skilllevel normally
			skillLevel = GameControl.memberSoukoControl.soukoList.Find(x => x.soukoIndex == index).skillLevel;
		}

		return 
			"このゲームの時間速度を\n" + 
			(skillLevel == 0? CalcScale(1) : CalcScale(skillLevel)).ToString("#0.0") + " 倍にします";
	}
		
}
