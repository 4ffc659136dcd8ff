/*
 * A skill that casts the skill of the member in the next slot, at that member's level, and returns
 * that skill's cooldown. It returns 0 if that member has no storage entry or is at level 0.
 */
using UnityEngine;
using System;

public class SkillCopyUse : Skill
{

    public override int UseSkill(int i)
    {
        var msc = GameControl.memberSoukoControl;
        var temp = 0;
        // Slot 5 wraps to slot 0, so slot 2 copies slot 3 and the last slot copies the first.
        if (i != 5)
        {
        temp = i + 1;		
        }
        if(msc.soukoList.Exists(x => x.soukoIndex == msc.membersIndex[temp]))
        {
            var soukoData = msc.soukoList.Find(x => x.soukoIndex == msc.membersIndex[temp]);
            if(soukoData.skillLevel > 0) {
                return soukoData.UseSkill(temp);
            }
        }
        return 0;
    }

    public override int GetCoolDownTime()
    {
        return 0;
    }

    public override String GetSkillDescription(int index)
    {
        return "右のキャラのスキルを代わりに使用\n※レベル・効果は対象キャラに依存";
    }
}
