using UnityEngine;
using UnityEngine.UI;

public class SkillBackgroundChange : Skill
{
    public int cooldown = 600;


    public override int GetCoolDownTime()
    {
        return cooldown;
    }

    public override int UseSkill(int i)
    {
        return cooldown;
    }

    public override string GetSkillDescription(int index)
    {
        return "背景画像をランダムに変更します";
    }
}
