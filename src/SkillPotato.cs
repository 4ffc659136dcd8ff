/*
 * Replaces the current enemy's sprite with the potato image from Resources and renames the enemy,
 * then shows the new name in the HP label.
 */
using UnityEngine;

public class SkillPotato : Skill
{

    public int cooldown = 600;

    public override int GetCoolDownTime()
    {
        return cooldown;
    }

    public override int UseSkill(int i)
    {
        EnemyControl enemyCon = GameControl.enemyControl;

        Sprite sprite = Resources.Load<Sprite>("potato");
        enemyCon.instantiateEnemys[enemyCon.GetEnemyIndex()].GetComponent<SpriteRenderer>().sprite = sprite;
        // The name is set on the enemy's Parameter first because the label in the next step is
        // copied from that field. HP is not touched.
        enemyCon.instantiateEnemys[enemyCon.GetEnemyIndex()].GetComponent<Parameter>().characterName = "じゃがいも";

        GameControl.hpControl.enemyText.text = enemyCon.instantiateEnemys[enemyCon.GetEnemyIndex()].GetComponent<Parameter>().characterName;

        return cooldown;
    }

    public override string GetSkillDescription(int index)
    {
        return "現在の敵をじゃがいもに変更します";
    }
}
