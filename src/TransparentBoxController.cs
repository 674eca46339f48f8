/*
 * Retags this object Destroyed when it collides with anything tagged Pen, and logs every
 * collision.
 */
using UnityEngine;

public class TransparentBoxController : MonoBehaviour {
    void Start() {

    }

    void Update() {

    }

    private void OnCollisionEnter(Collision collision) {
        print("shuttttttter");
        if (collision.gameObject.CompareTag("Pen")) {
            gameObject.tag = "Destroyed";
        }
    }
}
