/*
 * A skill that swaps the current stage's background sprite for the background of a randomly chosen
 * stage prefab, then returns its fixed cooldown.
 */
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
        // ランダムなステージの背景画像に変更
        Sprite sprite = Resources.Load<GameObject>("StageEnemy/Stage" + Random.Range(1, Index.stageNum + 1)).transform.FindChild("BackGround").GetComponent<SpriteRenderer>().sprite;
        // The source prefab is one of Stage1 to Stage{stageNum} inclusive, and both it and the
        // live stage need a child named BackGround with a SpriteRenderer.
        GameControl.stageControl.usingStageObject.transform.FindChild("BackGround").GetComponent<SpriteRenderer>().sprite = sprite;
        return cooldown;
    }

    public override string GetSkillDescription(int index)
    {
        return "背景画像をランダムに変更します";
    }
}
