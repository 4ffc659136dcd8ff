/*
 * Grants Exp as if a number of enemies had been defeated, by dropping Exp once every 0.1 s from a
 * coroutine until a level-based count is reached.
 */
using UnityEngine;
using System.Collections;
using System;

public class SkillExpGet : Skill {

    public float expNum = 30;
    public int cooldown = 600;

    public override int GetCoolDownTime() {
        return cooldown;
    }

    public SkillExpGet() {
    }

    /// <summary>
    /// The count is expNum plus 15 per level above 1: 30 at level 1 and 60 at level 3.
    /// </summary>
    private float CalcExp(int skillLevel) {
        return (expNum + ((skillLevel - 1) * 15));
    }

    public override int UseSkill(int i) {

        int skillLevel = GameControl.memberSoukoControl.soukoList.Find(x => x.soukoIndex == GameControl.memberSoukoControl.membersIndex[i]).skillLevel;

        // Skill level 0 is passed on as 1.
        GlobalCoroutine.Go(DropExpCoroutine(skillLevel == 0 ? 1 : skillLevel), "DropExp");

        return cooldown;
    }

    private IEnumerator DropExpCoroutine(int skillLevel) {
        // Each pass waits 0.1 s before it drops, so 30 drops take about 3 s. Each drop reads the
        // max HP and stage index plus one at that moment.
        for (int j = 0; j < CalcExp(skillLevel); j++) {
            yield return new WaitForSeconds(0.1f);
            GameControl.expControl.DropExp(false,false,GameControl.hpControl.GetHPMax(), GameControl.stageControl.GetStageIndex() + 1);
        }
    }

    public override string GetSkillDescription(int index) {
        int skillLevel = 1;
        if (index >= 0) {
            skillLevel = GameControl.memberSoukoControl.soukoList.Find(x => x.soukoIndex == index).skillLevel;
        }
        return "敵 " + Math.Floor(skillLevel == 0 ? CalcExp(1) : CalcExp(skillLevel)) + " 体分のExpを獲得";
    }
}
