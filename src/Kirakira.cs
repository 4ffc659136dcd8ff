/*
 * Removes its GameObject 1.5 seconds after Start.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Kirakira : MonoBehaviour {

    // Use this for initialization
    void Start () {
        // Started by name, which resolves to this class's Destroy coroutine; inside it, Destroy
        // with a GameObject argument calls Object.Destroy.
        StartCoroutine ("Destroy");
    }

    IEnumerator Destroy () {
        yield return new WaitForSeconds (1.5f);
        Destroy (this.gameObject);
    }
}
