/*
 * Plays the fusion result. Start loads the two source characters and the result from Resources,
 * sets their images and starts ResultCoroutine with the result's rarity. The coroutine plays timed
 * sounds, swaps the two sources for the result and plays a rarity jingle. It shows a duplicate
 * overlay when GouseiControl flags one, then unloads the "Gousei" scene.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class GouseiAnimation : MonoBehaviour {

    public GameObject character1;
    public GameObject character2;
    public GameObject character3;
    public GameObject duplicate;
    public AudioSource audioSource;
    public AudioClip jump;
    public AudioClip shower;
    public AudioClip showerdown;
    public AudioClip[] rare;

    // Use this for initialization
    void Start () {
        Parameter param1 = (Resources.Load ("Character/" + GouseiControl.paramIndex1, typeof (GameObject)) as GameObject).GetComponent<Parameter> ();
        Parameter param2 = (Resources.Load ("Character/" + GouseiControl.paramIndex2, typeof (GameObject)) as GameObject).GetComponent<Parameter> ();
        Parameter param3 = (Resources.Load ("Character/" + GouseiControl.resultIndex, typeof (GameObject)) as GameObject).GetComponent<Parameter> ();
        character1.GetComponent<Image> ().sprite = param1.image;
        character2.GetComponent<Image> ().sprite = param2.image;
        character3.GetComponent<Image> ().sprite = param3.image;
        duplicate.GetComponent<Image> ().sprite = param3.image;
        StartCoroutine (ResultCoroutine (param3.rarity));
    }

    IEnumerator ResultCoroutine (int rarity) {
        yield return new WaitForSeconds (1f);
        audioSource.PlayOneShot (jump);
        yield return new WaitForSeconds (0.5f);
        audioSource.PlayOneShot (shower);
        yield return new WaitForSeconds (3f);
        audioSource.PlayOneShot (showerdown);
        character1.SetActive (false);
        character2.SetActive (false);
        character3.SetActive (true);
        yield return new WaitForSeconds (0.3f);
        // rare starts at rarity 3, so rarity 4 plays rare[1] and lower rarities play nothing.
        if (rarity >= 3) {
            audioSource.PlayOneShot (rare[rarity - 3]);
        }
        yield return new WaitForSeconds (1.7f);
        if (GouseiControl.duplicateFlg) {
            duplicate.SetActive (true);
            yield return new WaitForSeconds (2f);
            duplicate.SetActive (false);
        }
        // Without a duplicate the whole sequence takes 8.5 s; the overlay adds 2 s.
        yield return new WaitForSeconds (2f);
        SceneManager.UnloadSceneAsync ("Gousei");
        // Runs after the unload request and opens the detail panel only when firstFlg is set.
        if (GouseiControl.firstFlg) {
            GameControl.detailDialogControl.EnableDetailPanel ();
        }
    }

}
