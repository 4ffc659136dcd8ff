/*
 * Moves the stage back a level-based number of times by setting stagePrev and calling PrevStage in
 * a loop.
 */
using UnityEngine;
using System;

/// <summary>
/// ステージ移動数などを制御
/// </summary>
public class SkillStageControl : Skill {

    public float moveNum = 1;
    public int cooldown = 600;

    public SkillStageControl() {
    }

    public override int GetCoolDownTime() {
        return cooldown;
    }

    private float CalcNum(int skillLevel) {
        // With moveNum at 1 the value is 0.1 per level, and the loop runs while j is below it. It
        // runs once at levels 1 to 9 (0.1 to 0.9), twice at level 15 (1.5), and not at all at
        // level 0.
        return (moveNum - 1 + (skillLevel * 0.1f));
    }

    public override int UseSkill(int i) {
        int skillLevel = GameControl.memberSoukoControl.soukoList.Find(x => x.soukoIndex == GameControl.memberSoukoControl.membersIndex[i]).skillLevel;

        for (int j = 0; j < CalcNum(skillLevel); j++) {
            // stagePrev is set again before every PrevStage call.
            GameControl.stageControl.stagePrev = true;
            GameControl.stageControl.PrevStage();
        }

        return cooldown;
    }

    public override string GetSkillDescription(int index) {
        int skillLevel = 1;
        if (index >= 0) {
            skillLevel = GameControl.memberSoukoControl.soukoList.Find(x => x.soukoIndex == index).skillLevel;
        }
        // The text shows the floored value plus 1: 1 stage at level 1 and 2 at level 15.
        return "ステージを " + Math.Floor(CalcNum(skillLevel) + 1) + " つ戻す";
    }
}
