/*
 * A timed damage multiplier for tap or DPS damage, applied to one member slot or to the whole
 * party. The bonus percent comes from the member's level, and a named global coroutine resets the
 * multiplier to 1 after seconds seconds. The mode is chosen by configuration: tapTimes above 1
 * selects tap, otherwise dpsTimes above 1 selects DPS. allMemberFlg picks the party-wide fields
 * over the per-slot arrays.
 */
using UnityEngine;
using System;
using System.Collections;

public class SkillDoubleRush : Skill
{
    public bool allMemberFlg = false;
    public float seconds = 30f;
    public float tapTimes = 1f;
    public float dpsTimes = 1f;
    public int cooldown = 600;

    public override int GetCoolDownTime()
    {
        return cooldown;
    }

    private double CalcTapTimes(int skillLevel)
    {
        if (skillLevel == 0)
        {
            // A flat 40 is added to the tap bonus percent: with tapTimes 2, level 3 gives 46 and
            // level 0 gives 42.
            return tapTimes + 40f;
        }
        else
        {
            return tapTimes * skillLevel + 40f;
        }
    }
    private double CalcDpsTimes(int skillLevel)
    {
        if (skillLevel == 0)
        {
            // The DPS bonus has no flat part: with dpsTimes 5, level 4 gives 20 percent, and level
            // 0 counts as level 1.
            return dpsTimes;
        }
        else
        {
            return dpsTimes * skillLevel;
        }
    }

    public override int UseSkill(int i)
    {
        int useSkillLevel = GameControl.memberSoukoControl.soukoList.Find(x => x.soukoIndex == GameControl.memberSoukoControl.membersIndex[i]).skillLevel;
        var skillControl = GameControl.skillControl;
        var objectName = string.Empty;
        if (tapTimes > 1f)
        {
            if (allMemberFlg)
            {
                objectName = "SkillDoubleRush_tap_all";
                // The percent becomes a multiplier, so a 46 percent bonus becomes 1.46.
                skillControl.skillAllTapTimes = 1d + (CalcTapTimes(useSkillLevel) / 100d);
            }
            else
            {
                // Per-slot names include the slot index, so each member's bonus has its own timer.
                objectName = "SkillDoubleRush_tap_" + i;
                skillControl.skillTapTimes[i] = 1d + (CalcTapTimes(useSkillLevel) / 100d);
            }
        }
        else if (dpsTimes > 1f)
        {
            if (allMemberFlg)
            {
                objectName = "SkillDoubleRush_dps_all";
                skillControl.skillAllDpsTimes = 1d + (CalcDpsTimes(useSkillLevel) / 100d);
            }
            else
            {
                objectName = "SkillDoubleRush_dps_" + i;
                skillControl.skillDpsTimes[i] = 1d + (CalcDpsTimes(useSkillLevel) / 100d);
            }
        }

        // The same-named object is destroyed first, so an earlier run's reset cannot end the new
        // bonus early.
        Destroy(GameObject.Find(objectName));
        if (allMemberFlg)
        {
            GlobalCoroutine.Go(RestoreTimes(), objectName);
        }
        else
        {
            GlobalCoroutine.Go(RestoreTimes(i), objectName);
        }

        return cooldown;
    }

    private IEnumerator RestoreTimes(int i)
    {
        // Resets slot i to 1, not to an earlier value, and checks the same configuration fields as
        // UseSkill, so it clears the array that was raised.
        yield return new WaitForSeconds(seconds);
        if (tapTimes > 1f)
        {
            GameControl.skillControl.skillTapTimes[i] = 1d;
        }
        else if (dpsTimes > 1f)
        {
            GameControl.skillControl.skillDpsTimes[i] = 1d;
        }
    }

    //全体の効果の場合
    private IEnumerator RestoreTimes()
    {
        // The party-wide reset mirrors the per-slot one but writes the shared multipliers back to
        // 1.
        yield return new WaitForSeconds(seconds);
        if (tapTimes > 1f)
        {
            GameControl.skillControl.skillAllTapTimes = 1d;
        }
        else if (dpsTimes > 1f)
        {
            GameControl.skillControl.skillAllDpsTimes = 1d;
        }
    }

    /// <summary>
    /// The description shows the percent, not the multiplier, and is empty when neither mode is
    /// configured.
    /// </summary>
    public override String GetSkillDescription(int index)
    {
        var skillLevel = 1;
        if (index >= 0)
        {
            skillLevel = GameControl.memberSoukoControl.soukoList.Find(x => x.soukoIndex == index).skillLevel;
        }
        if (tapTimes > 1f)
        {
            if (allMemberFlg)
            {
                return seconds + " 秒間、味方全体のタップダメージが\n" + Math.Floor(CalcTapTimes(skillLevel)) + " %増加する";
            }
            else
            {
                return seconds + " 秒間、タップダメージが\n" + Math.Floor(CalcTapTimes(skillLevel)) + " %増加する";
            }
        }
        else if (dpsTimes > 1f)
        {
            if (allMemberFlg)
            {
                return seconds + " 秒間、味方全体のDPSダメージが\n" + Math.Floor(CalcDpsTimes(skillLevel)) + " %増加する";
            }
            else
            {
                return seconds + " 秒間、DPSダメージが\n" + Math.Floor(CalcDpsTimes(skillLevel)) + " %増加する";
            }
        }
        else
        {
            return string.Empty;
        }
    }
}
