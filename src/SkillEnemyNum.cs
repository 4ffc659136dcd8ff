/*
 * A skill that adds a level-based amount to stageControl's destroyed-enemy count. It then
 * refreshes the count's text in full-width digits through UnitConversion.HanToZenNum.
 */
using UnityEngine;
using System;
using UnityEngine.UI;

public class SkillEnemyNum : Skill
{
    public int num = 1;
    public int cooldown = 600;

    public override int GetCoolDownTime()
    {
        return cooldown;
    }

    private int CalcNum(int skillLevel)
    {
        // One extra enemy per ten levels past 1: with num 1, levels 1 to 10 give 1, level 11 gives
        // 2 and level 21 gives 3. Callers map level 0 to level 1.
        return num + (int)Math.Floor((skillLevel - 1) * 0.1f);
    }

    public override int UseSkill(int i)
    {
        int useSkillLevel = GameControl.memberSoukoControl.soukoList.Find(x => x.soukoIndex == GameControl.memberSoukoControl.membersIndex[i]).skillLevel;
        var stageControl = GameControl.stageControl;
        stageControl.destroyEnemyNum += useSkillLevel == 0 ? CalcNum(1) : CalcNum(useSkillLevel);
        stageControl.destroyEnemyNumText.text = UnitConversion.HanToZenNum(stageControl.destroyEnemyNum.ToString());
        return cooldown;
    }

    public override String GetSkillDescription(int index)
    {
        var skillLevel = 1;
        if (index >= 0)
        {
            skillLevel = GameControl.memberSoukoControl.soukoList.Find(x => x.soukoIndex == index).skillLevel;
        }
        // The "#0" format shows the count as a whole number.
        return "敵の撃破数を\n" + (skillLevel == 0 ? CalcNum(1) : CalcNum(skillLevel)).ToString("#0") + " 体増やす";
    }
}
