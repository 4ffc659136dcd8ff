/*
 * A delayed attack: after a level-based wait, a coroutine deals a large multiple of this member's
 * tap damage.
 */
using UnityEngine;
using System.Collections;
using System;

public class SkillJisaAttack : Skill {

    public float seconds = 10;
    public float times = 100;
    public float random = 1;
    public int cooldown = 600;

    public override int GetCoolDownTime() {
        return cooldown;
    }

    public SkillJisaAttack() {
    }

    /// <summary>
    /// The multiplier is times multiplied by the level plus 2, so with times at 100 it is 300 at
    /// level 1 and 500 at level 3.
    /// </summary>
    private float CalcTimes(int skillLevel) {
        return (times * (skillLevel + 2));
    }
    /// <summary>
    /// The wait is seconds plus the level minus 1: 10 s at level 1 and 12 s at level 3.
    /// </summary>
    private float CalcSeconds(int skillLevel) {
        return (seconds + skillLevel -1);
    }

    public override int UseSkill(int i) {

        int skillLevel = GameControl.memberSoukoControl.soukoList.Find(x => x.soukoIndex == GameControl.memberSoukoControl.membersIndex[i]).skillLevel;

        // The coroutine name includes the slot index i, so each party slot gets its own name.
        // Skill level 0 is passed as 1.
        GlobalCoroutine.Go(DelayAttack(i, skillLevel == 0 ? 1 : skillLevel), "SkillJisaAttack" + i);
        
        return cooldown;
    }

    private IEnumerator DelayAttack(int i, int skillLevel) {
        
        yield return new WaitForSeconds(CalcSeconds(skillLevel));

        DamageControl damageCon = GameControl.damageControl;
        // Tap damage is read when the attack fires, not at the moment the skill was used.
        GameControl.damageControl.Damage(damageCon.GetTapDamage(i) * CalcTimes(skillLevel), true);
    }

    public override string GetSkillDescription(int index) {
        int skillLevel = 1;
        if (index >= 0) {
            skillLevel = GameControl.memberSoukoControl.soukoList.Find(x => x.soukoIndex == index).skillLevel;
        }
        // When random is 1 the probability prefix is left out of the text.
        if (random == 1) {
            return Math.Floor(skillLevel == 0 ? CalcSeconds(1) : CalcSeconds(skillLevel)) + " 秒後にタップダメージの\n" + Math.Floor(skillLevel == 0 ? CalcTimes(1) : CalcTimes(skillLevel)) + " 倍のダメージ";
        }
        else {
            return Math.Floor(random * 100) + " %の確率で " + Math.Floor(skillLevel == 0 ? CalcSeconds(1) : CalcSeconds(skillLevel)) + " 秒後にタップダメージの\n" + Math.Floor(skillLevel == 0 ? CalcTimes(1) : CalcTimes(skillLevel)) + " 倍のダメージ";
        }
    }
}
