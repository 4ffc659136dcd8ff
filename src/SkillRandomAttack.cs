/*
 * Deals a random multiple of this member's tap damage, with a range that scales with skill level.
 */
using UnityEngine;
using System;

/// <summary>
/// ランダムな攻撃
/// タップダメージのA倍～B倍
/// </summary>
public class SkillRandomAttack : Skill {

    public float times1 = 10;
    public float times2 = 100;
    public int cooldown = 600;

    public override int GetCoolDownTime() {
        return cooldown;
    }

    public SkillRandomAttack() {
    }

    private float CalcTimes(int skillLevel) {
        // UnityEngine.Random.Range with float bounds picks a value from times1 to times2
        // inclusive, which is then scaled by the level: 10 to 100 at level 1 and 20 to 200 at
        // level 2.
        return (UnityEngine.Random.Range(times1, times2) * skillLevel);
    }

    public override int UseSkill(int i) {
        int skillLevel = GameControl.memberSoukoControl.soukoList.Find(x => x.soukoIndex == GameControl.memberSoukoControl.membersIndex[i]).skillLevel;

        DamageControl damageCon = GameControl.damageControl;
        // Skill level 0 is passed as 1.
        GameControl.damageControl.Damage(damageCon.GetTapDamage(i) * CalcTimes(skillLevel == 0 ? 1 : skillLevel), true);

        return cooldown;
    }

    public override string GetSkillDescription(int index) {
        int skillLevel = 1;
        if (index >= 0) {
            skillLevel = GameControl.memberSoukoControl.soukoList.Find(x => x.soukoIndex == index).skillLevel;
        }
        // The text shows the floored ends of the range, not a rolled value.
        return "タップダメージの " + Math.Floor(times1 * (skillLevel == 0 ? 1 : skillLevel)) + " 倍から\n" + Math.Floor(times2 * (skillLevel == 0 ? 1 : skillLevel)) + " 倍のランダムダメージ";
    }
}
