/*
 * Brings other skills' ready times forward by subtracting a level-based number of seconds from
 * SkillControl.skillUsableTime, for all six slots or for the slot to the right or left of the
 * user.
 */
using UnityEngine;
using System;

public class SkillReduceCooldown : Skill {

    public bool all;
    public bool right;
    public bool left;

    public int reduceSeconds = 60;

    /// <summary>
    /// This reports 0; UseSkill returns a seconds value instead of a fixed cooldown.
    /// </summary>
    public override int GetCoolDownTime() {
        return 0;
    }

    public SkillReduceCooldown() {
    }

    private float CalcSeconds(int skillLevel) {
        if (all) {
            // This uses integer math: reduceSeconds plus 30 per level above 1, divided by 6 with
            // truncation in all mode. Level 1 gives 60 (10 in all mode), and level 2 gives 90
            // (15).
            return ((reduceSeconds + ((skillLevel - 1) * 30)) / 6);
        }
        return (reduceSeconds + ((skillLevel - 1) * 30));
    }

    public override int UseSkill(int i) {
        int skillLevel = GameControl.memberSoukoControl.soukoList.Find(x => x.soukoIndex == GameControl.memberSoukoControl.membersIndex[i]).skillLevel;
        // Level 0 acts as level 1, as the description shows.
        if (skillLevel == 0) skillLevel = 1;

        SkillControl skillCon = GameControl.skillControl;

        // all wins over right, and right wins over left. The edge checks keep i + 1 and i - 1
        // within slots 0 to 5.
        if (all) {
            for (int j = 0; j < 6; j++)
                skillCon.skillUsableTime[j] = skillCon.skillUsableTime[j] - TimeSpan.FromSeconds(CalcSeconds(skillLevel));
        }
        else if (right) {
            if (i != 5) {
                skillCon.skillUsableTime[i + 1] = skillCon.skillUsableTime[i + 1] - TimeSpan.FromSeconds(CalcSeconds(skillLevel));
            }
        }
        else if (left) {
            if (i != 0)
                skillCon.skillUsableTime[i - 1] = skillCon.skillUsableTime[i - 1] - TimeSpan.FromSeconds(CalcSeconds(skillLevel));
        }

        if (all) {
            // The return value equals the total seconds taken off; in all mode that is 10 × 6 = 60
            // at level 1.
            return (int)CalcSeconds(skillLevel) * 6;
        }
        return (int)CalcSeconds(skillLevel);
    }

    public override string GetSkillDescription(int index) {
        int skillLevel = 1;
        if (index >= 0) {
            skillLevel = GameControl.memberSoukoControl.soukoList.Find(x => x.soukoIndex == index).skillLevel;
        }
        // Each true flag adds its label to the text. In all mode the shown seconds are the amount
        // per slot.
        return (all ? "PT全員" : string.Empty) + (right ? "PT右の味方" : string.Empty) + (left ? "PT左の味方" : string.Empty) + "のスキル再使用可能\nまでの時間を " + Math.Floor(skillLevel == 0 ? CalcSeconds(1) : CalcSeconds(skillLevel)) + " 秒短縮";
    }
}
