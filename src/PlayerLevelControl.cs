/*
 * When testMode is set, adds one monster of character testNum to storage a second after start and
 * shows its details. plv is the player level that PrestageControl raises.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
//テストの時動かす
public class PlayerLevelControl : MonoBehaviour
{
    public int plv;
    public bool testMode;
    public int testNum;

    void Start()
    {
        if (testMode)
        {
            StartCoroutine(AddSoukoTest());
        }
    }

    private IEnumerator AddSoukoTest()
    {
        yield return new WaitForSeconds(1f);
        // Numbered the same way as GetEnemy: increment first, then use the new value as the
        // soukoIndex.
        GameControl.memberSoukoControl.soukoMaxNo++;
        SoukoLevelManagement slm = new SoukoLevelManagement(GameControl.memberSoukoControl.soukoMaxNo, testNum, 1, 0, 1, 0, false);
        GameControl.memberSoukoControl.AddSoukoList(slm);
        GameControl.memberSoukoControl.ReloadCharacterInfo(GameControl.memberSoukoControl.soukoList.Find(x => x.soukoIndex == GameControl.memberSoukoControl.soukoMaxNo));
    }
}
