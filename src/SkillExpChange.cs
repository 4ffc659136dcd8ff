/*
 * Gambles the player's held Exp. With probability random the Exp is multiplied by a level-based
 * factor; otherwise it is set to 0. A save follows either outcome.
 */
using UnityEngine;
using System.Collections;
using System;

/// <summary>
/// 確率で所持経験値がNものになる(失敗したら0)
/// </summary>
public class SkillExpChange : Skill {

    public float per = 2f;
    public int cooldown = 600;
    public float random = 0.5f;

    public override int GetCoolDownTime() {
        return cooldown;
    }

    public SkillExpChange() {
    }

    /// <summary>
    /// The multiplier grows by 0.1 per level above 1: with per at 2, level 1 gives 2.0 (Exp
    /// doubled) and level 3 gives 2.2.
    /// </summary>
    private float CalcPer(int skillLevel) {
        return (per + ((skillLevel - 1) * 0.1f));
    }

    public override int UseSkill(int i) {
        int skillLevel = GameControl.memberSoukoControl.soukoList.Find(x => x.soukoIndex == GameControl.memberSoukoControl.membersIndex[i]).skillLevel;
        ExpControl expCon = GameControl.expControl;

        // UnityEngine.Random.value lies between 0 and 1, so with random at 0.5 about half of all
        // uses succeed.
        if (UnityEngine.Random.value < random) {
            expCon.SetExp(expCon.GetExp() * (skillLevel == 0 ? CalcPer(1) : CalcPer(skillLevel)));
        }
        else{
            expCon.SetExp(0);
        }
        // The save runs from a coroutine after a 0.1 s wait, so it happens after this method has
        // returned.
        GlobalCoroutine.Go(saveCoroutine(), "ExpChangeSave");
        return cooldown;
    }

    private IEnumerator saveCoroutine() {
        yield return new WaitForSeconds(0.1f);
        GameControl.saveControl.Save();
    }

    public override string GetSkillDescription(int index) {
        int skillLevel = 1;
        if (index >= 0) {
            skillLevel = GameControl.memberSoukoControl.soukoList.Find(x => x.soukoIndex == index).skillLevel;
        }
        // The probability text is left out when random is exactly 1. With the defaults it reads 50
        // % and 200 % at level 1.
        return (random != 1 ? Math.Floor(random * 100) + " %の確率で" : string.Empty) + "所持Expが" + Math.Floor((skillLevel == 0 ? CalcPer(1) : CalcPer(skillLevel)) * 100) + " %になるが\n失敗した場合は所持Expが 0 になる";
    }
}
