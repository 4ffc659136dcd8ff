/*
 * Raises the enemy's maximum HP by a level-based fraction through SetHPMax.
 */
using UnityEngine;
using System;

/// <summary>
/// 敵の最大HPをX倍
/// </summary>
public class SkillHpUp : Skill {

    public float per = 0.1f;
    public int cooldown = 600;

    public override int GetCoolDownTime() {
        return cooldown;
    }

    public SkillHpUp() {
    }

    /// <summary>
    /// The fraction is per times the level: 0.1 at level 1 and 0.3 at level 3.
    /// </summary>
    private float CalcPer(int skillLevel) {
        return (per * skillLevel);
    }

    public override int UseSkill(int i) {
        int skillLevel = GameControl.memberSoukoControl.soukoList.Find(x => x.soukoIndex == GameControl.memberSoukoControl.membersIndex[i]).skillLevel;

        // Max HP is multiplied by one plus the fraction, for example 1.1 at level 1, and skill
        // level 0 counts as 1. Only SetHPMax is called; current HP is not set here.
        GameControl.hpControl.SetHPMax(GameControl.hpControl.GetHPMax() * (1 + (skillLevel == 0 ? CalcPer(1) : CalcPer(skillLevel))));

        return cooldown;
    }

    public override string GetSkillDescription(int index) {
        int skillLevel = 1;
        if (index >= 0) {
            skillLevel = GameControl.memberSoukoControl.soukoList.Find(x => x.soukoIndex == index).skillLevel;
        }
        return "敵のHP上限を\n" + Math.Floor((skillLevel == 0 ? CalcPer(1) : CalcPer(skillLevel)) * 100) + " %増やす";
    }
}
