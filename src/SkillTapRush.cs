/*
 * Enables tap rush in SkillControl with a level-based factor for seconds, then a coroutine resets
 * the factor to 0 and turns tap rush off.
 */
using UnityEngine;
using System.Collections;
using System;

public class SkillTapRush : Skill {

    public float seconds = 30;
    public float times = 1;
    public int cooldown = 600;

    public override int GetCoolDownTime() {
        return cooldown;
    }

    public SkillTapRush() {
    }

    private float CalcTimes(int skillLevel) {
        // The factor is times minus 1 plus 0.2 per level: with times at 1, level 1 gives 0.2 and
        // level 3 gives 0.6.
        return (times - 1 + (skillLevel * 0.2f));
    }

    public override int UseSkill(int i) {
        int skillLevel = GameControl.memberSoukoControl.soukoList.Find(x => x.soukoIndex == GameControl.memberSoukoControl.membersIndex[i]).skillLevel;

        GameControl.skillControl.tapRushKeisuu = skillLevel == 0 ? CalcTimes(1) : CalcTimes(skillLevel);
        GameControl.skillControl.tapRushEnabled = true;
        // Any object named SkillTapRush is destroyed before the coroutine is started under that
        // same name.
        GameObject.Destroy(GameObject.Find("SkillTapRush"));

        GlobalCoroutine.Go(TapRushCoroutine(skillLevel), "SkillTapRush");

        return cooldown;
    }

    private IEnumerator TapRushCoroutine(int skillLevel) {

        yield return new WaitForSeconds(seconds);

        GameControl.skillControl.tapRushKeisuu = 0;
        GameControl.skillControl.tapRushEnabled = false;
    }

    public override string GetSkillDescription(int index) {
        int skillLevel = 1;
        if (index >= 0) {
            skillLevel = GameControl.memberSoukoControl.soukoList.Find(x => x.soukoIndex == index).skillLevel;
        }
        // The text shows the factor plus 1, rounded up, so 0.2 + 1 = 1.2 shows as 2 times at level
        // 1.
        return seconds + " 秒間、タップ回数が\n" + Math.Ceiling((skillLevel == 0 ? CalcTimes(1) : CalcTimes(skillLevel)) + 1) + " 倍";
    }
}
