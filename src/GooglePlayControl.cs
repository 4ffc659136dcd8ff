using UnityEngine;
using GooglePlayGames;

/// <summary>
/// Google Play Games: sign-in, achievements and the cloud save. The cloud save is one line, the
/// one JissekiControl.SaveLine builds: gems, tickets, player level, purchase flag, the
/// achievement tiers, then paramManIndex, tokuseiLevel and tenseiLevel per storage entry.
/// </summary>
public class GooglePlayControl : MonoBehaviour {

    // プレイヤーが接続を許可したか（セーブされ、次回起動時に自動で接続する）
    public bool connectAllow;

    // サインイン済みか
    private bool authenticated;

    // クラウドセーブの名前
    private const string saveName = "save";

    // サインイン
    public void ConnectGooglePlay() {
        PlayGamesPlatform.Instance.Authenticate(OnAuthenticated);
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
        PlayGamesPlatform.Instance.ReportProgress(id, 100.0, success => { });
    }

    // クラウドにセーブ
    public void Save() {
        if (!authenticated) {
            return;
        }
        byte[] data = System.Text.Encoding.UTF8.GetBytes(GameControl.jissekiControl.SaveLine());
        PlayGamesPlatform.Instance.SavedGame.Write(saveName, data, success => { });
    }

    /// <summary>
    /// Called by GameControl when the title asked for a restore: signs in, reads the cloud save
    /// and applies it; with nothing to read Main just starts again.
    /// </summary>
    public void RestoreData() {
        ConnectGooglePlay();
        PlayGamesPlatform.Instance.SavedGame.Read(saveName, (success, data) => {
            OnLoadData(success ? System.Text.Encoding.UTF8.GetString(data) : null);
        });
    }

    private void OnLoadData(string data) {
        if (!string.IsNullOrEmpty(data)) {
            ApplySaveLine(data);
            GameControl.saveControl.Save();
        }
        GameControl.restoreData = false;
        GameControl.sceneControl.ReloadMainScene();
    }

    /// <summary>
    /// Reads the line as JissekiControl.LoadCheck does and applies it; each storage triple becomes
    /// a new entry at level 1, numbered from soukoMaxNo as other new entries are.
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
        // 4〜22 は実績19個の段階
        for (int k = 4; k < 23; k++) {
            GameControl.jissekiControl.indexes[k - 4] = int.Parse(strs[k]);
        }
        // 残りは倉庫の3つ組（最初の一体は倉庫番号 soukoMaxNo、以降は番号を進めて追加）
        MemberSoukoControl msc = GameControl.memberSoukoControl;
        for (int i = 23; i < strs.Length; i += 3) {
            if (i > 23) {
                msc.soukoMaxNo++;
            }
            SoukoLevelManagement slm = new SoukoLevelManagement(msc.soukoMaxNo, int.Parse(strs[i]), 1, 0, int.Parse(strs[i + 1]), int.Parse(strs[i + 2]), false);
            msc.AddSoukoList(slm);
        }
    }
}
