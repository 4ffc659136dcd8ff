/*
 * Evolves one party member's stored monster from species fromNo into toNo. It records the new
 * species in the collection, opens the evolution scene, then rewrites that member's storage entry
 * in place and refreshes the party display. The entry is found by matching soukoIndex to
 * membersIndex[i], and it is looked up again for each change.
 */
using UnityEngine;

public class SkillEvolution : Skill {

    public int fromNo;
    public int toNo;

    public int cooldown = 60;

    public override int GetCoolDownTime() {
        return cooldown;
    }

    public SkillEvolution() {
    }

    public override int UseSkill(int i) {
        MemberSoukoControl memberSoukoCon = GameControl.memberSoukoControl;

        // AddZukan's return value is stored in sceneControl.firstGet before the evolution scene
        // starts, and the detail dialog is pointed at this member's storage index.
        GameControl.sceneControl.firstGet = GameControl.zukanControl.AddZukan(toNo.ToString());
        GameControl.detailDialogControl.soukoIndex = GameControl.memberSoukoControl.membersIndex[i];
        GameControl.sceneControl.EvolutionScene(fromNo, toNo);

        // DisableTokusei runs while the old parameter set is still attached, and EnableTokusei
        // runs only after SetParameterManagement swaps in the new one. Reordering them would act
        // on the wrong species.
        GameControl.memberSoukoControl.soukoList.Find(x => x.soukoIndex == GameControl.memberSoukoControl.membersIndex[i]).GetParameterManagement().DisableTokusei(GameControl.memberSoukoControl.membersIndex[i]);
        GameControl.memberSoukoControl.soukoList.Find(x => x.soukoIndex == GameControl.memberSoukoControl.membersIndex[i]).baseLevel = 1;
        // Skill level 0 is the unlevelled state, which most skill formulas here read as level 1.
        GameControl.memberSoukoControl.soukoList.Find(x => x.soukoIndex == GameControl.memberSoukoControl.membersIndex[i]).skillLevel = 0;
        GameControl.memberSoukoControl.soukoList.Find(x => x.soukoIndex == GameControl.memberSoukoControl.membersIndex[i]).paramManIndex = toNo;
        // The new parameters come from the prefab at the Resources path Character/<toNo>, the same
        // number stored in paramManIndex just above.
        GameControl.memberSoukoControl.soukoList.Find(x => x.soukoIndex == GameControl.memberSoukoControl.membersIndex[i]).SetParameterManagement(Resources.Load<GameObject>("Character/" + toNo).GetComponent<Parameter>());
        GameControl.memberSoukoControl.soukoList.Find(x => x.soukoIndex == GameControl.memberSoukoControl.membersIndex[i]).GetParameterManagement().EnableTokusei(GameControl.memberSoukoControl.membersIndex[i]);

        GameControl.memberSoukoControl.SetMemberInfo();

        return cooldown;
    }

    public override string GetSkillDescription(int index) {
        return "スキル使用時に\nモンスターが進化します";
    }
}
