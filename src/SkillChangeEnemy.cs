/*
 * A skill that asks the enemy controller to change the current enemy and returns a cooldown of 10
 * by default.
 */
using UnityEngine;
using System;

public class SkillChangeEnemy : Skill
{
    public int cooldown = 10;

    public override int UseSkill(int i)
    {
        int useSkillLevel = GameControl.memberSoukoControl.soukoList.Find(x => x.soukoIndex == GameControl.memberSoukoControl.membersIndex[i]).skillLevel;
        GameControl.enemyControl.ChangeEnemy(true);

        return cooldown;
    }

    public override int GetCoolDownTime()
    {
        return cooldown;
    }

    public override String GetSkillDescription(int index)
    {
        return "敵を変更する";
    }
}
