/*
 * On Start, converts this object's position from screen space to world space with the main camera
 * and fixes z at 10.
 */
using UnityEngine;

public class ParticleUI : MonoBehaviour {

    // Use this for initialization
    void Start () {
        Vector3 temp = Camera.main.ScreenToWorldPoint(gameObject.transform.position);
        temp.z = 10f;

        transform.position = temp;

	}

}
