/*
 * Opens and closes panels on the main screen and loads the additive scenes for gatya, get, gousei,
 * evolution and the tutorial, charging diamonds where an action costs them.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class SceneControl : MonoBehaviour {
    //ガチャパネル
    public GameObject GatyaPanel;
    public GameObject offlineDialog;
    //捕獲パネル
    public GameObject GetPanel;
    public Text addBoxText;
    public GameObject optionPanel;

    public bool firstGet;
    public int fromNo, toNo;

    public GameObject tapGuard;

    public GameObject bossGetDialog;

    //ガチャパネルの表示or非表示を切り替える
    public void EnableGatyaPanel(bool tf) {
        GatyaPanel.SetActive(tf);
    }
    //捕獲パネルの表示or非表示を切り替える
    public void EnableGetPanel(bool tf) {
        GetPanel.SetActive(tf);
    }
    //オプションパネルの表示or非表示を切り替える
    public void EnableOptionPanel(bool tf) {
        // While the option panel is open, the tap guard is shown and damage is turned off; closing
        // the panel reverses both.
        GameControl.sceneControl.tapGuard.SetActive(tf);
        GameControl.damageControl.SetDamageEnabled(!tf);
        optionPanel.SetActive(tf);
    }

    //捕獲を実行する
    public void Get() {
        // Enemy index 6 shows the boss dialog and returns before any diamonds are spent.
        if(GameControl.enemyControl.GetEnemyIndex() == 6) {
            bossGetDialog.SetActive(true);
            return;
        }
        // AddDiamond receives the negated cost, and its result gates the capture. The Get scene
        // load is requested before the enemy is taken and replaced.
        if (GameControl.diamondControl.AddDiamond(-1 * Index.getDiamond)) {
            GetScene();
            GameControl.monsterGetControl.GetEnemy(true);
            GameControl.enemyControl.ChangeEnemy(true);
        }
        else {
            Debug.Log("ダイヤ不足：モンスター捕獲");
        }
    }

    //チュートリアル遷移
    public void TutorialScene(){
        SceneManager.LoadScene("TutorialPartner", LoadSceneMode.Additive);
    }

    //ガチャ画面に遷移する
    public void GatyaScene() {
        // Three checks run in order: network reachability, SoukoMaxCheck, then payment. A false
        // SoukoMaxCheck does nothing here; only the offline case shows a dialog.
        if(Application.internetReachability != NetworkReachability.NotReachable) {
            if (GameControl.memberSoukoControl.SoukoMaxCheck()) {
                if (GameControl.diamondControl.AddDiamond(-1 * Index.gatyaDiamond)) {
                    GameControl.diamondControl.AddDiamondGatya(Index.gatyaDiamond);
                    SceneManager.LoadScene("Gatya", LoadSceneMode.Additive);
                }
                else {
                    Debug.Log("ダイヤが足りない");
                }
            }
        }
        else {
            offlineDialog.SetActive(true);
        }
    }

    //とりあえずダイアログ排除できずにアプリの動緑がおかしくなるので臨時対応
    public void ReloadMainScene() {
        // Without a mode, LoadScene uses single mode, which also unloads every additive scene.
        SceneManager.LoadScene("Main");
    }

    //強制合成画面に遷移する
    public void GouseiScene(){
        SceneManager.LoadScene("Gousei", LoadSceneMode.Additive);
        // LoadScene completes on the next frame, so GouseiExecute runs before the Gousei scene is
        // loaded.
        GameControl.gouseiControl.GouseiExecute();
    }

    public void GetScene() {
        SceneManager.LoadScene("Get", LoadSceneMode.Additive);
    }

    public void EvolutionScene(int fromNo,int toNo) {
        // The numbers are stored in public fields before the load is requested.
        this.fromNo = fromNo;
        this.toNo = toNo;
        SceneManager.LoadScene("Evolution", LoadSceneMode.Additive);
    }
}
