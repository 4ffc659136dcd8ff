/*
 * A timed skill that sets stageControl.chesterUp to per percent per level for seconds seconds. A
 * named global coroutine then resets it to zero.
 */
using UnityEngine;
using System;
using System.Collections;

public class SkillChesterUp : Skill
{
    public float seconds = 30f;
    public float per = 10f;
    public int cooldown = 600;

    private float CalcPer(int skillLevel)
    {
        // With per 10, level 1 gives 10 and level 3 gives 30; callers map level 0 to level 1.
        return per * skillLevel;
    }

    public override int GetCoolDownTime()
    {
        return cooldown;
    }

    public override int UseSkill(int i)
    {
        int useSkillLevel = GameControl.memberSoukoControl.soukoList.Find(x => x.soukoIndex == GameControl.memberSoukoControl.membersIndex[i]).skillLevel;
        GameControl.stageControl.chesterUp = useSkillLevel == 0 ? CalcPer(1) : CalcPer(useSkillLevel);
        // Removing any earlier SkillChester object before starting the new coroutine keeps an
        // older reset from cutting a recast short.
        Destroy(GameObject.Find("SkillChester"));
        GlobalCoroutine.Go(RestoreChester(), "SkillChester");

        return cooldown;
    }

    private IEnumerator RestoreChester()
    {
        yield return new WaitForSeconds(seconds);
        GameControl.stageControl.chesterUp = 0f;
    }


    public override String GetSkillDescription(int index)
    {
        var skillLevel = 1;
        if (index >= 0)
        {
            skillLevel = GameControl.memberSoukoControl.soukoList.Find(x => x.soukoIndex == index).skillLevel;
        }
        // The "#0.0" format always shows one decimal, so 30 reads as 30.0.
        return "巨大種発生確率を " + Math.Floor(seconds) + " 秒間\n" + (skillLevel == 0 ? CalcPer(1) : CalcPer(skillLevel)).ToString("#0.0") + " %上昇させる";
    }

}
