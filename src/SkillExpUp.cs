/*
 * Raises an Exp multiplier in SkillControl for a fixed time, for all enemies, big enemies or
 * bosses depending on which flag is set. A coroutine then sets that multiplier back to 1.
 */
using UnityEngine;
using System.Collections;
using System;

/// <summary>
/// 一定時間、敵の経験値アップ
/// </summary>
public class SkillExpUp : Skill {

    /// <summary>
    /// Each use affects one target only. The flags are checked in the order allFlg, chesterFlg,
    /// bossFlg, and the first true one wins, both in UseSkill and in the reset.
    /// </summary>
    public bool allFlg;
    public bool chesterFlg;
    public bool bossFlg;
    public float seconds = 30;
    public float up = 0.3f;
    public int cooldown = 600;

    public override int GetCoolDownTime() {
        return cooldown;
    }

    public SkillExpUp() {
    }

    /// <summary>
    /// The multiplier is 1.4 plus up times the level: with up at 0.3, level 1 gives 1.7 and level 2
    /// gives 2.0.
    /// </summary>
    private float CalcUp(int skillLevel) {
        return (1.4f + (up * skillLevel));
    }

    public override int UseSkill(int i) {
        int skillLevel = GameControl.memberSoukoControl.soukoList.Find(x => x.soukoIndex == GameControl.memberSoukoControl.membersIndex[i]).skillLevel;
        // Level 0 acts as level 1, as the description shows.
        if (skillLevel == 0) skillLevel = 1;
        SkillControl skillCon = GameControl.skillControl;

        string objName = string.Empty;

        if (allFlg) {
            skillCon.allUp = CalcUp(skillLevel);
            objName = "SkillExpUp_all";
        }
        else if (chesterFlg) {
            skillCon.chesterUp = CalcUp(skillLevel);
            objName = "SkillExpUp_chester";
        }
        else if (bossFlg) {
            skillCon.bossUp = CalcUp(skillLevel);
            objName = "SkillExpUp_boss";
        }
        // The object named for the chosen target is destroyed before the coroutine is started
        // under that same name.
        GameObject.Destroy(GameObject.Find(objName));

        GlobalCoroutine.Go(ExpUpCoroutine(skillLevel), objName);

        return cooldown;
    }

    private IEnumerator ExpUpCoroutine(int skillLevel) {
        SkillControl skillCon = GameControl.skillControl;

        // After seconds the chosen multiplier returns to 1, the neutral value, not to 0.
        yield return new WaitForSeconds(seconds);

        if (allFlg) {
            skillCon.allUp = 1;
        }
        else if (chesterFlg) {
            skillCon.chesterUp = 1;
        }
        else if (bossFlg) {
            skillCon.bossUp = 1;
        }
    }

    public override string GetSkillDescription(int index) {
        int skillLevel = 1;
        if (index >= 0) {
            skillLevel = GameControl.memberSoukoControl.soukoList.Find(x => x.soukoIndex == index).skillLevel;
        }
        // The shown percentage is the multiplier minus 100 %, so 1.7 at level 1 reads as 70 %.
        // Every true flag adds its label to the text.
        return seconds + " 秒間、" + (allFlg ? "すべての敵" : string.Empty) + (chesterFlg ? "ビッグエネミー" : string.Empty) + (bossFlg ? "ボス" : string.Empty) + "が落とす\n経験値が " + Math.Floor((skillLevel == 0 ? CalcUp(1) : CalcUp(skillLevel)) * 100 - 100) + " %上昇する";
    }
}
