/*
 * Has no effect and an empty description; using it only returns the 60 second cooldown.
 */
using UnityEngine;

public class SkillNothing : Skill {

    public int cooldown = 60;

    public override int GetCoolDownTime() {
        return cooldown;
    }

    public override int UseSkill(int i) {
        return cooldown;
    }

    public override string GetSkillDescription(int index) {
        return "";
    }
}
