/*
 * Turns on swipe damage in SkillControl, and a coroutine turns it off after a level-based time.
 */
using UnityEngine;
using System.Collections;
using System;

public class SkillSwipeRush : Skill {

    public float seconds = 10;
    public int cooldown = 600;

    public override int GetCoolDownTime() {
        return cooldown;
    }

    public SkillSwipeRush() {
    }

    private double CalcEnableTime(int skillLevel) {
        // Level 0 and level 1 both give seconds. Each level above 1 adds 0.1 s, so level 6 gives
        // 10.5 s.
        if (skillLevel == 0)
            return (seconds);
        return (seconds + ((skillLevel - 1) * 0.1));
    }

    public override int UseSkill(int i) {
        int skillLevel = GameControl.memberSoukoControl.soukoList.Find(x => x.soukoIndex == GameControl.memberSoukoControl.membersIndex[i]).skillLevel;


        GameControl.skillControl.swipeEnabled = true;
        // Any object named SkillSwipeRush is destroyed before a new coroutine starts under that
        // same name.
        GameObject.Destroy(GameObject.Find("SkillSwipeRush"));

        // skillLevel is passed on raw, because CalcEnableTime handles level 0 itself.
        GlobalCoroutine.Go(DisableSwipe(skillLevel), "SkillSwipeRush");

        return cooldown;
    }

    /// <summary>
    /// Ends the swipe after the level's time, the same timer shown in the description as a whole
    /// number.
    /// </summary>
    private IEnumerator DisableSwipe(int skillLevel) {
        yield return new WaitForSeconds((float)CalcEnableTime(skillLevel));
        GameControl.skillControl.swipeEnabled = false;
    }

    public override string GetSkillDescription(int index) {
        int skillLevel = 1;
        if (index >= 0) {
            skillLevel = GameControl.memberSoukoControl.soukoList.Find(x => x.soukoIndex == index).skillLevel;
        }
        return Math.Floor(CalcEnableTime(skillLevel)) + " 秒間スワイプで連続ダメージ";
    }
}
