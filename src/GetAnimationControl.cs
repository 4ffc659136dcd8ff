/*
 * Runs the capture scene for the current enemy. Start fills in the enemy sprite, coin, name,
 * background and HP bar and starts AwakeCoroutine, which types the first message and sets ready.
 * The first press types the second message and starts CoinAppear, which hides the enemy, shows the
 * coin, types the last message and sets finish. A press after finish restores music and damage and
 * unloads the "Get" scene. Each ChangeText starts a typewriter coroutine, and a newer call stops
 * an older one at its next character.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class GetAnimationControl : MonoBehaviour {

    public Image background;

    public GameObject hpSlider;
    public Text windowText;
    public GameObject magic;
    public GameObject coin;
    public GameObject enemy;
    public Text enemyName;
    public AudioSource textAudio;
    public AudioSource finishAudio;

    int tapNum;
    bool ready;
    bool finish;
    bool audioFlg;
    /// <summary>
    /// Entries 0 to 2 are shown in order; Start replaces "X" in entries 0 and 2 with the enemy's
    /// name.
    /// </summary>
    string[] texts = {"あ！\u3000やせいの\nXが\nとびだしてきた！",
        "ナビィは\nコインかまほうをつかった！",
        "やったー！\nXを\nつかまえたぞ！"
    };

    // Use this for initialization
    void Start () {
        // Damage stays off for the whole scene and is switched back on only when Update closes it.
        GameControl.damageControl.SetDamageEnabled (false);
        GameControl.soundControl.PauseBgm ();
        StartCoroutine (AwakeCoroutine ());
        Parameter param = (Resources.Load ("Character/" + GameControl.enemyControl.enemys[GameControl.enemyControl.GetEnemyIndex ()].name, typeof (GameObject)) as GameObject).GetComponent<Parameter> ();
        background.sprite = GameControl.stageControl.usingStageObject.transform.FindChild ("BackGround").GetComponent<SpriteRenderer> ().sprite;
        coin.GetComponent<Image> ().sprite = GameControl.monsterGetControl.rarityImage[param.rarity - 1];
        enemy.GetComponent<Image> ().sprite = param.image;
        texts[0] = texts[0].Replace ("X", param.characterName);
        texts[2] = texts[2].Replace ("X", param.characterName);
        enemyName.text = param.characterName;
        // Copies the main HP bar's value so this scene shows the enemy's current HP.
        hpSlider.GetComponent<Slider>().value = GameControl.hpControl.hpSlider.value;

    }
    
    // Update is called once per frame
    void Update () {
        // GetMouseButton stays true on every frame the button is held, so ready is cleared in the
        // same frame to run this block once; tapNum goes from 0 to 1.
        if (ready && Input.GetMouseButton (0)) {
            tapNum += 1;
            ChangeText (texts[tapNum]);
            magic.SetActive (true);
            StartCoroutine (CoinAppear ());
            ready = false;
        }
        
        if (finish && Input.GetMouseButton (0)) {
            // Cleared first so a held button does not run the close steps again on later frames.
            finish = false;
            GameControl.soundControl.ResumeBgm ();
            GameControl.damageControl.SetDamageEnabled (true);
            SceneManager.UnloadSceneAsync ("Get");

            if (GameControl.sceneControl.firstGet) {
                // soukoMaxNo is passed as the storage index for the detail panel.
                GameControl.detailDialogControl.soukoIndex = GameControl.memberSoukoControl.soukoMaxNo;
                GameControl.detailDialogControl.EnableDetailPanel ();
            }
        }

    }

    IEnumerator AwakeCoroutine () {
        yield return new WaitForSeconds (1.5f);
        hpSlider.SetActive (true);
        ChangeText (texts[tapNum]);
        ready = true;
    }

    IEnumerator CoinAppear () {
        yield return new WaitForSeconds (0.8f);
        enemy.GetComponent<Animator> ().SetTrigger ("Disappear");
        yield return new WaitForSeconds (1.3f);
        coin.SetActive (true);
        yield return new WaitForSeconds (1f);
        ChangeText (texts[2]);
        // Set after the last ChangeText call, so the finish jingle follows the final message.
        audioFlg = true;
        yield return new WaitForSeconds (2f);
        finish = true;
    }

    int coroutineIndex = 0;
    void ChangeText (string text) {
        StartCoroutine (ChangeTextCoroutine (text));
    }

    IEnumerator ChangeTextCoroutine (string text) {
        // Each call takes a new number. An older coroutine sees that coroutineIndex has moved on
        // and stops typing.
        int temp = ++coroutineIndex;

        for (int i = 0; i < text.Length; i++) {
            yield return new WaitForSeconds (0.05f);
            if (temp != coroutineIndex) {
                break;
            }
            // Adds one character every 0.05 s, so a 20-character message takes about 1 s.
            windowText.text = text.Substring (0, i + 1);
            textAudio.PlayOneShot (textAudio.clip);
        }
        if (audioFlg) {
            // Pauses this object's AudioSource while finishAudio plays for 6 s, then resumes it.
            GetComponent<AudioSource> ().Pause ();
            finishAudio.Play ();
            yield return new WaitForSeconds (6f);
            GetComponent<AudioSource> ().Play ();
        }
    }


}
