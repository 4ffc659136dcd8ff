/*
 * Rolls to capture a defeated enemy and, on success, adds it to storage, shows a rarity animation
 * and saves. CheckAndGet uses a one-shot skill chance when one is set, otherwise the regular
 * chance, and GetEnemy does the capture.
 */
using UnityEngine;
using UnityEngine.UI;

public class MonsterGetControl : MonoBehaviour
{
    public float chanceValue;
    public GameObject monsterGet;
    public Sprite[] rarityImage;
    public bool skillChanceFlg = false;
    public float skillChanceValue = 0;

    public void CheckAndGet()
    {
        if (skillChanceFlg)
        {
            // The skill chance is used for a single roll and is then cleared, whether the roll
            // succeeds or not.
            if (Random.value < skillChanceValue)
            {
                GetEnemy(false);
            }
            skillChanceFlg = false;
            skillChanceValue = 0;
        }
        else
        {
            // Example: a chance of 0.05 with a multiplier of 2 gives a 10% roll. The capacity
            // check runs only after a winning roll, so the full-storage alert appears only then.
            if (Random.value < chanceValue * GameControl.tokuseiControl.enemyGetMulti && GameControl.memberSoukoControl.SoukoMaxCheck())
            {
                GetEnemy(false);
            }
        }
    }

    public void GetEnemy(bool detailFlg)
    {
        GameObject getEnemy;
        getEnemy = GameControl.enemyControl.enemys[GameControl.enemyControl.GetEnemyIndex()];
        // The enemy object's name is parsed as the character index. firstGet is worked out before
        // the add, so it is true when no stored monster has that character.
        GameControl.sceneControl.firstGet = !GameControl.memberSoukoControl.soukoList.Exists(x => x.paramManIndex == int.Parse(getEnemy.name));
        // Increments first, so the new monster's soukoIndex is the updated soukoMaxNo that
        // AddSoukoList uses to choose a slot.
        GameControl.memberSoukoControl.soukoMaxNo++;
        SoukoLevelManagement slm = new SoukoLevelManagement(GameControl.memberSoukoControl.soukoMaxNo, int.Parse(getEnemy.name), 1, 0, 1, 0, false);
        GameControl.memberSoukoControl.AddSoukoList(slm);
        // A monster that lands in a party or quick slot brings its trait with it.
        if (GameControl.memberSoukoControl.CheckMember(slm.soukoIndex) || GameControl.memberSoukoControl.CheckQuick(slm.soukoIndex)) slm.GetParameterManagement().EnableTokusei(slm.soukoIndex);
        // Rarity picks its sprite counted from one, so rarity 1 uses rarityImage[0].
        monsterGet.GetComponent<Image>().sprite = rarityImage[((GameObject)Resources.Load("Character/" + getEnemy.name)).GetComponent<Parameter>().rarity - 1];
        monsterGet.GetComponent<Animator>().SetTrigger("get");
        GameControl.saveControl.Save();
        GameControl.googlePlayControl.Save();
    }

}
