/*
 * Sets base level back to 1 for this member, or for all six party slots when allFlg is set, then
 * refreshes the party info.
 */
using UnityEngine;

/// <summary>
/// レベルを1にリセット
/// </summary>
public class SkillLevelReset : Skill {

    public bool allFlg;
    public int cooldown = 600;

    public override int GetCoolDownTime() {
        return cooldown;
    }

    public override int UseSkill(int i) {
        MemberSoukoControl msc = GameControl.memberSoukoControl;
        if (allFlg) {
            for (int j = 0; j < 6; j++) {
                // Slots with no matching storage entry are skipped by the Exists check.
                if (msc.soukoList.Exists(x => x.soukoIndex == msc.membersIndex[j])) {
                    msc.soukoList.Find(x => x.soukoIndex == msc.membersIndex[j]).baseLevel = 1;
                }
            }
        }
        else {
            // Only baseLevel changes; the skill level and the species stay as they are.
            msc.soukoList.Find(x => x.soukoIndex == msc.membersIndex[i]).baseLevel = 1;
        }

        msc.SetMemberInfo();

        return cooldown;
    }

    public override string GetSkillDescription(int index) {
        return (allFlg ? "味方全員のレベルを" : "自身のレベルを ") + "1 に戻す";
    }
}
