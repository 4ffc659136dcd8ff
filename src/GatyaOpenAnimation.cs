/*
 * Plays the gacha reveal. Open loads the drawn character's Parameter from Resources and fills in
 * the sprites, name, coin and rarity labels, then AppearCoin waits for the Animator-driven image
 * to reach a given sprite before it shows the coin. Tapping the coin (TapCoin) plays the rarity
 * jingle and starts AppearMonster. AppearMonster fades a white overlay in and out, swaps the coin
 * for the character, starts the endless sparkle spawner and, for a duplicate, shows the name with
 * its tensei level. startFlg, coinFlg and finishFlg gate each stage in order, and a tap after
 * finishFlg unloads the "Gatya" scene.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class GatyaOpenAnimation : MonoBehaviour {

    public GameObject character;
    public GameObject charaName;
    public GameObject nameObject;
    public GameObject character2;
    public GameObject charaName2;
    public GameObject coin;
    public GameObject white;
    public GameObject RareText;
    public Image openImage;
    public AudioClip[] clips;
    public GameObject FlashText;

    public GameObject KiraPrefab;
    public GameObject KiraParent;
    /// <summary>
    /// When true, each sparkle gets a random hue; when false, every sparkle uses hue c2.
    /// </summary>
    public bool random;
    /// <summary>
    /// Seconds between sparkle spawns in KirakiraAppear. At 0.02 this asks for up to 50 per second,
    /// but a WaitForSeconds cannot resume more than once per frame.
    /// </summary>
    public float t = 0.02f;

    /// <summary>
    /// x1..x2 and y1..y2 bound the random point each sparkle is placed from, s1..s2 bound its
    /// uniform scale, c is the top saturation and c2 is the fixed hue used when random is false.
    /// </summary>
    public float x1 = 15f;
    public float x2 = 400f;
    public float y1 = 380f;
    public float y2 = 520f;
    public float s1 = 0.5f;
    public float s2 = 1.3f;
    public float c = 0.9f;
    public float c2 = 0.1f;
    Parameter resultParam;

    bool finishFlg;
    bool startFlg;
    bool coinFlg;

    void Update () {
        // finishFlg is set only at the end of AppearMonster. The detail panel opens only for a
        // character that is not a duplicate.
        if (finishFlg && Input.GetMouseButtonDown (0)) {
            SceneManager.UnloadSceneAsync ("Gatya");
            GameControl.soundControl.ResumeBgm ();
            if (!GatyaControl.duplicate) {
                GameControl.detailDialogControl.EnableDetailPanel ();
            }
        }
    }

    public void Open () {
        // Guards against a second call restarting the reveal.
        if (startFlg) {
            return;
        }
        startFlg = true;
        resultParam = (Resources.Load ("Character/" + GatyaControl.randomNo, typeof (GameObject)) as GameObject).GetComponent<Parameter> ();
        character.GetComponent<Image> ().sprite = resultParam.image;
        character2.GetComponent<Image> ().sprite = resultParam.image;
        charaName.GetComponent<Text> ().text = resultParam.characterName;
        // rarityImage is indexed from rarity 1, so rarity 3 uses element 2.
        coin.GetComponent<Image> ().sprite = GameControl.monsterGetControl.rarityImage[resultParam.rarity - 1];
        // Only rarities 3 to 6 set a label; any other value leaves both texts as they were.
        switch (resultParam.rarity) {
            case 3:
                RareText.GetComponent<Text> ().text = "レア!";
                FlashText.GetComponent<Text> ().text = "レア!";
                break;
            case 4:
                RareText.GetComponent<Text> ().text = "激レア!!";
                FlashText.GetComponent<Text> ().text = "激レア!!";
                break;
            case 5:
                RareText.GetComponent<Text> ().text = "超激レア!!!";
                FlashText.GetComponent<Text> ().text = "超激レア!!!";
                break;
            case 6:
                RareText.GetComponent<Text> ().text = "超絶激レア!!!!";
                FlashText.GetComponent<Text> ().text = "超絶激レア!!!!";
                break;
        }
        StartCoroutine (AppearCoin ());
        GetComponent<Animator> ().SetTrigger ("Open");
    }

    IEnumerator AppearCoin () {
        // Polls every 0.1 s until the animated image shows the named sprite, so the coin appears
        // at a set point in the opening animation.
        while (openImage.sprite.name != "item_46") {
            yield return new WaitForSeconds (0.1f);
        }
        coin.SetActive (true);
        // The extra second keeps TapCoin ignored until the coin has been visible for a while.
        yield return new WaitForSeconds (1f);
        coinFlg = true;
    }

    public void TapCoin () {
        if (coinFlg) {
            // clips starts at rarity 3; lower rarities play no jingle.
            if (resultParam.rarity >= 3) {
                // Example: rarity 5 plays clips[2].
                GetComponent<AudioSource> ().PlayOneShot (clips[resultParam.rarity - 3]);
            }
            StartCoroutine (AppearMonster ());
        }
    }

    IEnumerator AppearMonster () {
        // Cleared before the first yield, so taps during the reveal start nothing new.
        coinFlg = false;
        Image whiteImage = white.GetComponent<Image> ();
        Color changedColor = whiteImage.color;
        white.SetActive (true);
        // Raises alpha by 0.05 per step from the overlay's current color. Starting from 0, it
        // takes about 20 steps of at least 0.01 s each to reach full white.
        while (changedColor.a < 1f) {
            changedColor.a += 0.05f;
            yield return new WaitForSeconds (0.01f);
            whiteImage.color = changedColor;
        }
        // The swap happens while the screen is fully white, which hides the change from coin to
        // character.
        coin.SetActive (false);
        character.SetActive (true);
        RareText.SetActive (true);
        StartCoroutine (KirakiraAppear ());
        while (changedColor.a > 0f) {
            changedColor.a -= 0.05f;
            yield return new WaitForSeconds (0.01f);
            whiteImage.color = changedColor;
        }
        white.SetActive (false);
        nameObject.SetActive (true);
        yield return new WaitForSeconds (1f);
        FlashText.SetActive (true);
        if (GatyaControl.duplicate) {
            character2.SetActive (true);
            yield return new WaitForSeconds (2f);
            charaName.SetActive (false);
            // Example: with tenseiLv 2, "Name" becomes "Name +2".
            charaName2.GetComponent<Text> ().text = charaName.GetComponent<Text> ().text + " +" + GatyaControl.tenseiLv;
            charaName2.SetActive (true);
            yield return new WaitForSeconds (1f);
        }
        finishFlg = true;
    }

    IEnumerator KirakiraAppear () {
        // Has no exit; Unity stops it only when this component's object is disabled or destroyed.
        while (true) {
            yield return new WaitForSeconds (t);
            GameObject kira = Instantiate (KiraPrefab) as GameObject;
            kira.transform.SetParent (KiraParent.transform);
            // The random point goes through the main camera's WorldToViewportPoint, and the result
            // is used as the local position under KiraParent.
            kira.transform.localPosition = Camera.main.WorldToViewportPoint (new Vector3 (Random.Range (x1, x2), Random.Range (y1, y2), 0));
            float size = Random.Range (s1, s2);
            // Scales x and y alike and sets z to 0.
            kira.transform.localScale = new Vector3 (size, size, 0);
            if (random) {
                // Saturation is random up to c and value is fixed at 1, so colors range from white
                // to a tint no stronger than c.
                kira.transform.FindChild ("KirakiraImage").GetComponent<Image> ().color = Color.HSVToRGB (Random.Range (0f, 1f), Random.Range (0f, c), 1f);
            } else {
                kira.transform.FindChild ("KirakiraImage").GetComponent<Image> ().color = Color.HSVToRGB (c2, Random.Range (0f, c), 1f);
            }
        }
    }

}
