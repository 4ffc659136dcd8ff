/*
 * Replaces the current enemy's sprite with the ramu image from Resources and renames the enemy,
 * then shows the new name in the HP label.
 */
using UnityEngine;

public class SkillRamu : Skill
{

    public int cooldown = 600;

    public override int GetCoolDownTime()
    {
        return cooldown;
    }

    public override int UseSkill(int i)
    {
        EnemyControl enemyCon = GameControl.enemyControl;

        Sprite sprite = Resources.Load<Sprite>("ramu");
        enemyCon.instantiateEnemys[enemyCon.GetEnemyIndex()].GetComponent<SpriteRenderer>().sprite = sprite;
        // The name is set on the enemy's Parameter first because the label below is copied from
        // that field. HP is not touched.
        enemyCon.instantiateEnemys[enemyCon.GetEnemyIndex()].GetComponent<Parameter>().characterName = "ジンギスカン";

        GameControl.hpControl.enemyText.text = enemyCon.instantiateEnemys[enemyCon.GetEnemyIndex()].GetComponent<Parameter>().characterName;


        return cooldown;
    }

    public override string GetSkillDescription(int index)
    {
        return "現在の敵をジンギスカンに変更します";
    }
}
