/*
 * Deals fixed damage that does not depend on tap damage.
 */
using UnityEngine;
using System;

/// <summary>
/// 固定値ダメージ
/// スキルレベルごとに2倍
/// </summary>
public class SkillKoteiAttack : Skill {

    public int baseNum = 2;
    public int cooldown = 600;

    public SkillKoteiAttack() {
    }

    /// <summary>
    /// Damage is baseNum to the power of the level minus 1, computed as a double by Math.Pow. With
    /// baseNum 2 it doubles each level: 1 at level 1 and 16 at level 5.
    /// </summary>
    private double CalcDamage(int skillLevel) {
        return (Math.Pow(baseNum, skillLevel - 1));
    }

    public override int GetCoolDownTime() {
        return cooldown;
    }

    public override int UseSkill(int i) {

        int skillLevel = GameControl.memberSoukoControl.soukoList.Find(x => x.soukoIndex == GameControl.memberSoukoControl.membersIndex[i]).skillLevel;

        DamageControl damageCon = GameControl.damageControl;
        // Skill level 0 deals the level 1 amount.
        GameControl.damageControl.Damage(skillLevel == 0 ? CalcDamage(1) : CalcDamage(skillLevel), true);

        return cooldown;
    }

    public override string GetSkillDescription(int index) {
        int skillLevel = 1;
        if (index >= 0) {
            skillLevel = GameControl.memberSoukoControl.soukoList.Find(x => x.soukoIndex == index).skillLevel;
        }
        return UnitConversion.ManConversion(skillLevel == 0 ? CalcDamage(1) : CalcDamage(skillLevel)) + " の固定ダメージ";
    }
}
