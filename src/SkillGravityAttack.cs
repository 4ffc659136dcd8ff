/*
 * Cuts the enemy's current HP by a level-based fraction.
 */
using UnityEngine;
using System;

/// <summary>
/// 敵のHPをX%減らす
/// </summary>
public class SkillGravityAttack : Skill {

    public float per = 0.1f;
    public int cooldown = 600;

    public override int GetCoolDownTime() {
        return cooldown;
    }

    public SkillGravityAttack() {
    }

    /// <summary>
    /// The fraction is per plus 0.002 per level above 1: 0.1 at level 1 and 0.118 at level 10.
    /// </summary>
    private float CalcPer(int skillLevel) {
        return (per + ((skillLevel - 1) * 0.002f));
    }

    public override int UseSkill(int i) {
        int skillLevel = GameControl.memberSoukoControl.soukoList.Find(x => x.soukoIndex == GameControl.memberSoukoControl.membersIndex[i]).skillLevel;

        // HP is multiplied by one minus the fraction, so level 1 leaves 90 % of current HP. The
        // cut is relative to the HP that is left, not to max HP.
        GameControl.hpControl.SetHP(GameControl.hpControl.GetHP() * (1 - (skillLevel == 0 ? CalcPer(1) : CalcPer(skillLevel))));

        return cooldown;
    }

    public override string GetSkillDescription(int index) {
        int skillLevel = 1;
        if (index >= 0) {
            skillLevel = GameControl.memberSoukoControl.soukoList.Find(x => x.soukoIndex == index).skillLevel;
        }
        return "敵のHPを\n" + Math.Floor((skillLevel == 0 ? CalcPer(1) : CalcPer(skillLevel)) * 100) + " %減らす";
    }
}
