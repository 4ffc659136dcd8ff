/*
 * Saves and then closes the application. Application.Quit does nothing in the Unity editor, so
 * there only the save happens.
 */
using UnityEngine;

public class SkillGameQuit : Skill {

    public int cooldown = 10;

    public override int GetCoolDownTime() {
        return cooldown;
    }

    public SkillGameQuit() {
    }

    public override int UseSkill(int i) {
        GameControl.saveControl.Save();

        Application.Quit();

        return cooldown;
    }

    public override string GetSkillDescription(int index) {
        return "ゲームをセーブして終了します";
    }
}
