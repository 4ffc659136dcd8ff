/*
 * A timed skill that sets the skill critical chance from the member's level for seconds seconds. A
 * named global coroutine then resets it to 0.
 */
using UnityEngine;
using System;
using System.Collections;

public class SkillCriticalRush : Skill
{

    public float seconds = 30f;
    public float up = 3f;

    public int cooldown = 600;

    private float CalcUp(int skillLevel)
    {
        // The result is a fraction: with up 3, level 1 gives 0.03 + 0.14 = 0.17, shown as 17 %.
        // Level 0 is not mapped to 1 here and gives the 0.14 base.
        return up * skillLevel * 0.01f + 0.14f;
    }

    public override int UseSkill(int i)
    {
        int useSkillLevel = GameControl.memberSoukoControl.soukoList.Find(x => x.soukoIndex == GameControl.memberSoukoControl.membersIndex[i]).skillLevel;
        GameControl.skillControl.skillCriticalChance = CalcUp(useSkillLevel);
        // Removing the earlier SkillCriticalRush object first leaves only the newest reset timer
        // running.
        Destroy(GameObject.Find("SkillCriticalRush"));
        GlobalCoroutine.Go(RestoreCritical(), "SkillCriticalRush");
        
        return cooldown;
    }

    public override int GetCoolDownTime()
    {
        return cooldown;
    }

    private IEnumerator RestoreCritical()
    {
        yield return new WaitForSeconds(seconds);
        GameControl.skillControl.skillCriticalChance = 0f;
    }

    public override String GetSkillDescription(int index)
    {
        var skillLevel = 1;
        if (index >= 0)
        {
            skillLevel = GameControl.memberSoukoControl.soukoList.Find(x => x.soukoIndex == index).skillLevel;
        }
        return seconds + "秒間、クリティカル率が\n" + Math.Floor(CalcUp(skillLevel) * 100f) + " %アップ";
    }
}
