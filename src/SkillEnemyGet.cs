/*
 * A skill that raises the capture chance of the current enemy. It sets monsterGetControl's skill
 * flag and sets the skill chance to the base chanceValue times a level multiplier, capped at level
 * 5.
 */
using UnityEngine;
using System;

public class SkillEnemyGet : Skill
{
    public float times = 10f;
    public int cooldown = 600;

    public override int GetCoolDownTime()
    {
        return cooldown;
    }

    private float CalcTimes(int skillLevel)
    {
        // With times 10, level 3 gives 30, and any level above 5 is capped at 50.
        if (skillLevel > 5)
        {
            return times * 5;
        }
        else
        {
            return times * skillLevel;
        }

    }

    public override int UseSkill(int i)
    {
        int useSkillLevel = GameControl.memberSoukoControl.soukoList.Find(x => x.soukoIndex == GameControl.memberSoukoControl.membersIndex[i]).skillLevel;
        var monsterGetControl = GameControl.monsterGetControl;
        monsterGetControl.skillChanceFlg = true;
        // Level 0 is treated as level 1, so a chanceValue of 0.02 becomes 0.2.
        monsterGetControl.skillChanceValue = monsterGetControl.chanceValue * (useSkillLevel == 0 ? CalcTimes(1) : CalcTimes(useSkillLevel));
        return cooldown;
    }

    public override String GetSkillDescription(int index)
    {
        var skillLevel = 1;
        if (index >= 0)
        {
            skillLevel = GameControl.memberSoukoControl.soukoList.Find(x => x.soukoIndex == index).skillLevel;
        }
        // The percent assumes chanceValue is a fraction: 0.02 × 30 = 0.6, shown as 60 %.
        return "現在の敵の捕獲率が\n" + Math.Floor(skillLevel == 0 ? CalcTimes(1) : CalcTimes(skillLevel)) + "倍 (" + Math.Floor(GameControl.monsterGetControl.chanceValue * (skillLevel == 0 ? CalcTimes(1) : CalcTimes(skillLevel)) * 100f) + " %) にアップ";
    }
}
