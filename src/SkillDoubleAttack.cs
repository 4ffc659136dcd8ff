/*
 * A skill that deals one hit equal to the slot's tap damage times a level-based multiplier. The
 * description states the same multiplier.
 */
using UnityEngine;
using System;

public class SkillDoubleAttack : Skill
{
    public float times = 70f;
    public float random = 1f;
    public int cooldown = 180;

    private float CalcTimes(int skillLevel)
    {
        // With times 70, level 1 gives 70 × 2 = 140 and level 3 gives 280; callers treat level 0
        // as level 1.
        return times * (skillLevel + 1);
    }

    public override int UseSkill(int i)
    {
        int useSkillLevel = GameControl.memberSoukoControl.soukoList.Find(x => x.soukoIndex == GameControl.memberSoukoControl.membersIndex[i]).skillLevel;
        var damageControl = GameControl.damageControl;
        GameControl.damageControl.Damage(damageControl.GetTapDamage(i) * (useSkillLevel == 0 ? CalcTimes(1) : CalcTimes(useSkillLevel)), true, false);

        return cooldown;
    }

    public override int GetCoolDownTime()
    {
        return cooldown;
    }

    public override String GetSkillDescription(int index)
    {
        var skillLevel = 1;
        if (index >= 0)
        {
            skillLevel = GameControl.memberSoukoControl.soukoList.Find(x => x.soukoIndex == index).skillLevel;
        }

        // random only changes the description text: a value of 0.5 adds "50%" as a chance.
        // UseSkill does not read it.
        if (random == 1f)
        {
            return "タップダメージの\n" + Math.Floor(skillLevel == 0 ? CalcTimes(1) : CalcTimes(skillLevel)) + "倍のダメージ";
        }
        else {
            return Math.Floor(random * 100f) + "%の確率でタップダメージの\n" + Math.Floor(skillLevel == 0 ? CalcTimes(1) : CalcTimes(skillLevel)) + "倍のダメージ";
        }
    }
}
