/*
 * Adds a level-based amount of levels to this member, or to all six party slots when allFlg is
 * set, then refreshes the party info.
 */
using UnityEngine;

/// <summary>
/// レベルを１上昇
/// </summary>
public class SkillLevelUp : Skill {

    public bool allFlg;
    public int upNum = 1;
    public int cooldown = 600;

    public override int GetCoolDownTime() {
        return cooldown;
    }

    public SkillLevelUp() {
    }

    private int CalcUp(int skillLevel) {
        // The amount is upNum plus 0.1 per level above 1, floored. With upNum at 1, low levels
        // give 1, and level 12 gives floor(2.1) = 2.
        return (int)Mathf.Floor((upNum) + ((skillLevel - 1) * 0.1f));
    }

    public override int UseSkill(int i) {
        int skillLevel = GameControl.memberSoukoControl.soukoList.Find(x => x.soukoIndex == GameControl.memberSoukoControl.membersIndex[i]).skillLevel;
        // Level 0 acts as level 1, as the description shows.
        if (skillLevel == 0) skillLevel = 1;

        MemberSoukoControl msc = GameControl.memberSoukoControl;

        if (allFlg) {
            // Slots without a storage entry are skipped. The amount is worked out from the user's
            // skill level, not from each target's own level.
            for (int j = 0; j < 6; j++) {
                if (msc.soukoList.Exists(x => x.soukoIndex == msc.membersIndex[j])) {
                    msc.soukoList.Find(x => x.soukoIndex == msc.membersIndex[j]).baseLevel += CalcUp(skillLevel);
                }
            }
        }
        else {
            msc.soukoList.Find(x => x.soukoIndex == msc.membersIndex[i]).baseLevel += CalcUp(skillLevel);
        }

        // SetMemberInfo runs once, after all the level changes.
        msc.SetMemberInfo();

        return cooldown;
    }

    public override string GetSkillDescription(int index) {
        int skillLevel = 1;
        if (index >= 0) {
            skillLevel = GameControl.memberSoukoControl.soukoList.Find(x => x.soukoIndex == index).skillLevel;
        }
        return (allFlg ? "味方全員のレベルを" : "自身のレベルを\n") + (skillLevel == 0 ? CalcUp(1) : CalcUp(skillLevel)) + " 上昇させる";
    }
}
