/*
 * Switches the Exp rush state in the shared SkillControl on for seconds and stores a level-based
 * rate there; a coroutine switches it off again. This class only sets and clears expRushKeisuu and
 * expRushEnabled.
 */
using UnityEngine;
using System.Collections;
using System;

/// <summary>
/// 30秒間、タップごとにExp％
/// </summary>
public class SkillExpRush : Skill {

    public float seconds = 30;
    public float chance = 0.15f;
    public int cooldown = 1200;

    public override int GetCoolDownTime() {
        return cooldown;
    }

    public SkillExpRush() {
    }

    /// <summary>
    /// The rate is chance plus 0.05 per level above 1: 0.15 (shown as 15 %) at level 1 and 0.25 at
    /// level 3.
    /// </summary>
    private float CalcExp(int skillLevel) {
        return(chance + ((skillLevel - 1) * 0.05f));
    }

    public override int UseSkill(int i) {

        int skillLevel = GameControl.memberSoukoControl.soukoList.Find(x => x.soukoIndex == GameControl.memberSoukoControl.membersIndex[i]).skillLevel;

        GameControl.skillControl.expRushKeisuu = skillLevel == 0 ? CalcExp(1) : CalcExp(skillLevel);
        GameControl.skillControl.expRushEnabled = true;
        // Any object named SkillExpRush is destroyed before a new coroutine is started under that
        // same name.
        GameObject.Destroy(GameObject.Find("SkillExpRush"));

        GlobalCoroutine.Go(ExpRushCoroutine(skillLevel), "SkillExpRush");

        return cooldown;
    }

    private IEnumerator ExpRushCoroutine(int skillLevel) {

        yield return new WaitForSeconds(seconds);

        // After the wait both fields are cleared together, and the rate goes back to 0.
        GameControl.skillControl.expRushKeisuu = 0;
        GameControl.skillControl.expRushEnabled = false;
    }

    public override string GetSkillDescription(int index) {
        int skillLevel = 1;
        if (index >= 0) {
            skillLevel = GameControl.memberSoukoControl.soukoList.Find(x => x.soukoIndex == index).skillLevel;
        }
        return seconds + " 秒間、タップごとに\n" + Math.Floor((skillLevel == 0 ? CalcExp(1) : CalcExp(skillLevel)) * 100) + " %のExpを獲得";
    }
}
