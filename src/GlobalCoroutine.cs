/*
 * Runs a coroutine on a newly created GameObject that destroys itself when the coroutine ends, so
 * the work does not depend on the caller's object.
 */
using System.Collections;
using UnityEngine;

public class GlobalCoroutine : MonoBehaviour {

    public static void Go (IEnumerator coroutine, string objName) {

        GameObject o = new GameObject ();
        o.name = objName;
        var instance = o.AddComponent<GlobalCoroutine> ();
        if (instance != null) {
            instance.StartCoroutine (instance.Do (coroutine));
        }
    }

    IEnumerator Do (IEnumerator src) {
        // Forwards each yielded value so Unity applies its waits.
        while (src.MoveNext ()) {
            yield return src.Current;
        }
        Object.Destroy (this.gameObject);
    }

}
