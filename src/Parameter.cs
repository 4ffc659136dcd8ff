/*
 * Holds one character's data on a prefab loaded from Resources under "Character/": name, sprite,
 * damage, rarity, level-cost factors, and skill and trait names. Each method that needs behavior
 * looks up the Skill or Tokusei component on the same GameObject and forwards to it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Parameter : MonoBehaviour {

	public string characterName;
	public Sprite image;
	public float tapDamage;
	public float dpsDamage;
    public int rarity;
    public float expSkillLvExp;
    public float reqSkillLvExp;
    public float multiTokuseiLvExp;
    public float expTokuseiLvExp;
    public string skillName;
    public string tokuseiName;

    private Skill skill;
    private Tokusei tokusei;

    public int UseSkill (int i) {
        skill = GetComponent (typeof (Skill)) as Skill;
        // The skill fires 0.5 s later on a separate GlobalCoroutine object named after i, while
        // the cooldown is returned at once.
        GlobalCoroutine.Go (SkillDelayCoroutine (skill, i), "SkillDelayCoroutine" + i);
        return skill.GetCoolDownTime ();

    }

    IEnumerator SkillDelayCoroutine (Skill skill, int i) {

        yield return new WaitForSeconds (0.5f);

        skill.UseSkill (i);
    }

    public void EnableTokusei (int i) {
        // Each call reads the component again into the field instead of reusing an earlier lookup.
        tokusei = GetComponent (typeof (Tokusei)) as Tokusei;
        tokusei.EnableTokusei (i);
    }

    public void DisableTokusei (int i) {
        tokusei = GetComponent (typeof (Tokusei)) as Tokusei;
        tokusei.DisableTokusei (i);
    }

    public string GetSkillName () {
        return skillName;
    }

    public string GetSkillDescription (int index) {
        skill = GetComponent (typeof (Skill)) as Skill;
        return skill.GetSkillDescription (index);
    }

    public string GetTokuseiName () {
        return tokuseiName;
    }

    public string GetTokuseiDescription (int index) {
        tokusei = GetComponent (typeof (Tokusei)) as Tokusei;
        return tokusei.GetTokuseiDescription (index);
    }

    public int GetSkillCooldown () {
        skill = GetComponent (typeof (Skill)) as Skill;
        return skill.GetCoolDownTime ();
    }

}
