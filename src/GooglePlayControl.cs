using UnityEngine;

/// <summary>
/// Google Play Games: sign-in, achievements and the cloud save. The cloud save is one line, the
/// one JissekiControl.SaveCheck builds: gems, tickets, player level, purchase flag, the
/// achievement tiers, then paramManIndex, tokuseiLevel and tenseiLevel per storage entry.
/// </summary>
public class GooglePlayControl : MonoBehaviour {

    // プレイヤーが接続を許可したか（セーブされ、次回起動時に自動で接続する）
    public bool connectAllow;

    // サインイン済みか
    private bool authenticated;

    // サインイン
    public void ConnectGooglePlay() {
        // Play Games SDK: PlayGamesPlatform.Activate(); Social.localUser.Authenticate(OnAuthenticated);
    }

    /// <summary>
    /// The sign-in result; a success marks the Play Games achievement.
    /// </summary>
    private void OnAuthenticated(bool success) {
        authenticated = success;
        if (success) {
            connectAllow = true;
            GameControl.jissekiControl.googlePlayFlg = true;
        }
    }

    // 実績解除
    public void Jisseki(string id) {
        if (!authenticated) {
            return;
        }
        // Play Games SDK: Social.ReportProgress(id, 100.0, success => {});
    }

    // クラウドにセーブ
    public void Save() {
        if (!authenticated) {
            return;
        }
        string saveLine = MakeSaveLine();
        // Play Games SDK: SavedGame "save" に saveLine を書き込む
    }

    /// <summary>
    /// Called by GameControl when the title asked for a restore. Reading the cloud save is the
    /// SDK's; what cannot be read (no SDK, no save) ends the restore and reloads Main for a normal
    /// start.
    /// </summary>
    public void RestoreData() {
        // Play Games SDK: サインイン後、SavedGame "save" を読み込み、OnLoadData(読み込んだ文字列) を呼ぶ
        OnLoadData(null);
    }

    private void OnLoadData(string data) {
        if (!string.IsNullOrEmpty(data)) {
            ApplySaveLine(data);
            GameControl.saveControl.Save();
        }
        GameControl.restoreData = false;
        GameControl.sceneControl.ReloadMainScene();
    }

    // JissekiControl.SaveCheck と同じ形式
    private string MakeSaveLine() {
        string str = ",";
        string line =
            GameControl.diamondControl.GetDiamond().ToString() + str +
            GameControl.ticketControl.GetTicket().ToString() + str +
            GameControl.playerLevelControl.plv + str +
            (GameControl.adControl.payHistory ? "1" : "0");
        foreach (int i in GameControl.jissekiControl.indexes) {
            line += str + i.ToString();
        }
        foreach (SoukoLevelManagement slm in GameControl.memberSoukoControl.soukoList) {
            line += str + slm.paramManIndex + str + slm.tokuseiLevel + str + slm.tenseiLevel;
        }
        return line;
    }

    /// <summary>
    /// Reads the line as JissekiControl.LoadCheck does and applies it; each storage triple becomes
    /// a new entry at level 1, numbered from the current soukoMaxNo.
    /// </summary>
    private void ApplySaveLine(string data) {
        string[] strs = data.Split(',');
        int diamond = int.Parse(strs[0]);
        GameControl.diamondControl.SetBeforeDiamond(diamond);
        GameControl.diamondControl.SetDiamond(diamond);
        GameControl.ticketControl.SetTicket(int.Parse(strs[1]));
        GameControl.playerLevelControl.plv = int.Parse(strs[2]);
        if (int.Parse(strs[3]) == 1) {
            GameControl.adControl.payHistory = true;
            GameControl.adControl.HideBanner();
        }

        int[] indexes = GameControl.jissekiControl.indexes;
        for (int k = 0; k < indexes.Length && 4 + k < strs.Length; k++) {
            indexes[k] = int.Parse(strs[4 + k]);
        }

        MemberSoukoControl msc = GameControl.memberSoukoControl;
        bool firstFlg = msc.soukoList.Count == 0;
        for (int i = 4 + indexes.Length; i + 2 < strs.Length; i += 3) {
            // 最初の一体は倉庫番号 soukoMaxNo のまま、以降は番号を進めて追加
            if (!firstFlg) {
                msc.soukoMaxNo++;
            }
            firstFlg = false;
            SoukoLevelManagement slm = new SoukoLevelManagement(msc.soukoMaxNo, int.Parse(strs[i]), 1, 0, int.Parse(strs[i + 1]), int.Parse(strs[i + 2]), false);
            msc.AddSoukoList(slm);
        }
    }
}
