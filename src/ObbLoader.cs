/*
 * Makes sure the Android expansion (OBB) file is present before loading the next scene. Start
 * waits for CheckAndDownLoadOBBCoroutine, which either finds both main and patch paths or asks
 * GooglePlayDownloader to fetch them and polls until the main file exists; isInit records success.
 * Start then loads nextSceneName in the background with activation held. Update mirrors the load
 * progress onto the fill image, and ChangeScene lets the scene activate.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class ObbLoader : MonoBehaviour {

    public string nextSceneName;
    public Image progress;
    private string expansionFilePath;
    private bool isInit;

    private AsyncOperation ao;

    private IEnumerator Start () {

        yield return StartCoroutine (CheckAndDownLoadOBBCoroutine ());

        if (isInit) {
            // 非同期でシーンを読み込む
            ao = SceneManager.LoadSceneAsync (nextSceneName);
            // With activation held, Unity stops progress at 0.9, so the bar stays at 90% until
            // ChangeScene is called.
            ao.allowSceneActivation = false;
        } else {
            Debug.LogError ("初期化失敗");
        }

        yield return 0;
    }

    private void Update () {
        if (ao != null) {
            progress.fillAmount = ao.progress;
        }
    }

    public void ChangeScene () {
        ao.allowSceneActivation = true;
    }

    private IEnumerator CheckAndDownLoadOBBCoroutine () {
        expansionFilePath = GooglePlayDownloader.GetExpansionFilePath ();

        if (expansionFilePath == null) {
            Debug.LogError ("External storage is not available!");
            yield break;
        }

        string mainPath = GooglePlayDownloader.GetMainOBBPath (expansionFilePath);
        string patchPath = GooglePlayDownloader.GetPatchOBBPath (expansionFilePath);

        // If either path is missing, a fetch starts and isInit is left for CheckDownloadCoroutine
        // to set.
        if (mainPath == null || patchPath == null) {
            GooglePlayDownloader.FetchOBB ();
            yield return StartCoroutine (CheckDownloadCoroutine ());
            yield break;
        } else {
            isInit = true;
        }
    }

    private IEnumerator CheckDownloadCoroutine () {
        string mainPath = null;
        do {
            // 0.5秒ごとにダウンロードしたかチェック
            mainPath = GooglePlayDownloader.GetMainOBBPath (expansionFilePath);
            // The path is read before each wait, so the loop exits one 0.5 s wait after the file
            // appears.
            yield return new WaitForSeconds (0.5f);
        }
        while (mainPath == null);
        // OBBファイルをキャッシュに読み込む
        WWW www = WWW.LoadFromCacheOrDownload ("file://" + mainPath, 0);
        yield return www;

        if (www.error != null) {
            Debug.LogError ("WWW error : " + www.error);
            www.Dispose ();
            yield break;
        } else {
            isInit = true;
        }
        www.Dispose ();
    }
}
