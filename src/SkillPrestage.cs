/*
 * Opens the prestage dialog with skillBonusFlg already set to true before PrestageDialog runs. The
 * cooldown has no initializer, so it is 0 unless set elsewhere.
 */
using UnityEngine;

public class SkillPrestage : Skill {

    public int cooldown;

    public override int GetCoolDownTime() {
        return cooldown;
    }

    public override int UseSkill(int i) {

        GameControl.prestageControl.skillBonusFlg = true;
        GameControl.prestageControl.PrestageDialog(true);

        return cooldown;
    }

    public override string GetSkillDescription(int index) {
        return "強くてニューゲーム\n (ボーナスチケット)";
    }
}
