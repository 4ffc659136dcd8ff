/*
 * A skill that heals the enemy by sending a negative amount to Damage: the slot's tap damage times
 * -times × (level + 2).
 */
using UnityEngine;
using System;
using UnityEngine.UI;

public class SkillDoubleHeal : Skill
{
    public float times = 70f;
    public int cooldown = 600;

    private float CalcTimes(int skillLevel)
    {
        // The minus sign makes the damage a heal: times 70 at level 1 gives -210, so the enemy
        // regains 210 times the tap damage; level 0 gives -140.
        return -times * (skillLevel + 2);
    }

    public override int GetCoolDownTime()
    {
        return cooldown;
    }

    public override int UseSkill(int i)
    {
        int useSkillLevel = GameControl.memberSoukoControl.soukoList.Find(x => x.soukoIndex == GameControl.memberSoukoControl.membersIndex[i]).skillLevel;
        var damageControl = GameControl.damageControl;
        GameControl.damageControl.Damage(damageControl.GetTapDamage(i) * CalcTimes(useSkillLevel), true, false);
        return cooldown;        
    }

    public override String GetSkillDescription(int index)
    {
        var skillLevel = 1;
        if (index >= 0)
        {
            skillLevel = GameControl.memberSoukoControl.soukoList.Find(x => x.soukoIndex == index).skillLevel;
        }

        return "敵を回復します";
    }
}
