using UnityEngine;

/// <summary>
/// The Gatya scene's draw, made when the scene starts and read by GatyaOpenAnimation. A monster
/// already in storage raises that entry's rebirth level instead (duplicate, tenseiLv its new
/// level); otherwise it becomes a new storage entry that the detail panel shows afterwards.
/// </summary>
public class GatyaControl : MonoBehaviour {

    // 引いたキャラクター番号
    public static int randomNo;
    // 持っているモンスターだったか
    public static bool duplicate;
    // 重複時の転生レベル
    public static int tenseiLv;

    // 排出されるキャラクター番号（空なら 1～252）
    public int[] gatyaPool;

    void Start() {
        GameControl.soundControl.PauseBgm();
        Draw();
    }

    private void Draw() {
        if (gatyaPool != null && gatyaPool.Length > 0) {
            randomNo = gatyaPool[Random.Range(0, gatyaPool.Length)];
        } else {
            randomNo = Random.Range(1, 253);
        }

        MemberSoukoControl msc = GameControl.memberSoukoControl;
        SoukoLevelManagement same = msc.soukoList.Find(x => x.paramManIndex == randomNo);
        if (same != null) {
            // 重複：転生レベルを上げる
            duplicate = true;
            same.tenseiLevel++;
            tenseiLv = same.tenseiLevel;
            msc.SetMemberInfo();
        } else {
            duplicate = false;
            tenseiLv = 0;
            msc.soukoMaxNo++;
            SoukoLevelManagement slm = new SoukoLevelManagement(msc.soukoMaxNo, randomNo, 1, 0, 1, 0, false);
            msc.AddSoukoList(slm);
            // パーティ・クイック枠に入ったら特性を付ける
            if (msc.CheckMember(slm.soukoIndex) || msc.CheckQuick(slm.soukoIndex)) {
                slm.GetParameterManagement().EnableTokusei(slm.soukoIndex);
            }
            GameControl.detailDialogControl.soukoIndex = msc.soukoMaxNo;
        }
        GameControl.jissekiControl.gatyaNum++;
        GameControl.saveControl.Save();
        GameControl.googlePlayControl.Save();
    }
}
