/*
 * Starts a quiz through SkillControl.QuizStart and returns a 30 second cooldown.
 */
using UnityEngine;

public class SkillQuiz : Skill {

    public int cooldown = 30;

    public override int GetCoolDownTime() {
        return cooldown;
    }

    public override int UseSkill(int i) {
        GameControl.skillControl.QuizStart();

        return cooldown;
    }

    public override string GetSkillDescription(int index) {
        return "クイズ問題にチャレンジ！";
    }
}
