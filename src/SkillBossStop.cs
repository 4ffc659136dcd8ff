/*
 * A boss-timer skill that uses the level of the member in slot i. With stopFlg set, it freezes the
 * boss timer for CalcSeconds seconds through a named global coroutine. Otherwise it adds those
 * seconds to the remaining boss time.
 */
using UnityEngine;
using System;
using System.Collections;

public class SkillBossStop : Skill
{
    public bool stopFlg = false;
    public float seconds = 5f;
    public int cooldown = 600;

    private float CalcSeconds(int skillLevel)
    {
        // Each level past 1 adds a second: with seconds 5, level 1 gives 5 and level 4 gives 8.
        return seconds + (skillLevel - 1);
    }

    public override int GetCoolDownTime()
    {
        return cooldown;
    }

    public override int UseSkill(int i)
    {
        int useSkillLevel = GameControl.memberSoukoControl.soukoList.Find(x => x.soukoIndex == GameControl.memberSoukoControl.membersIndex[i]).skillLevel;
        // Level 0 acts as level 1, as the description shows.
        if (useSkillLevel == 0) useSkillLevel = 1;
        if (stopFlg)
        {
            GameControl.stageControl.bossStopFlg = true;
            // The object with the same name as the new coroutine is destroyed first, so a recast
            // replaces the earlier freeze instead of letting its timer clear the flag early.
            Destroy(GameObject.Find("SkillBossStop"));
            GlobalCoroutine.Go(BossStopCoroutine(useSkillLevel), "SkillBossStop");
        }
        else {
            GameControl.stageControl.bossTime += CalcSeconds(useSkillLevel);
        }

        return cooldown;
    }

    private IEnumerator BossStopCoroutine(int skillLevel)
    {
        yield return new WaitForSeconds(CalcSeconds(skillLevel));
        GameControl.stageControl.bossStopFlg = false;
    }


    public override String GetSkillDescription(int index)
    {
        var skillLevel = 1;
        if (index >= 0)
        {
            skillLevel = GameControl.memberSoukoControl.soukoList.Find(x => x.soukoIndex == index).skillLevel;
        }
        // Level 0 is shown as level 1, and Math.Floor drops fractions, so 5.5 seconds would show
        // as 5.
        return "ボス戦の残り時間を\n" + Math.Floor(skillLevel == 0 ? CalcSeconds(1) : CalcSeconds(skillLevel)) + (stopFlg ? " 秒間停止する" : " 秒増やす");
    }

}
