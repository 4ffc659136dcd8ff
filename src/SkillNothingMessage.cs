/*
 * Its only action is calling SkillControl.NothingStart, and its description says that nothing
 * happens.
 */
using UnityEngine;

public class SkillNothingMessage : Skill
{

    public int cooldown = 60;

    public override int GetCoolDownTime()
    {
        return cooldown;
    }

    public override int UseSkill(int i)
    {
        GameControl.skillControl.NothingStart();

        return cooldown;
    }

    public override string GetSkillDescription(int index)
    {
        return "何も起こらない";
    }
}
