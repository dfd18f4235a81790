/*
 * Sets the scene-wide Physics.gravity to targetGrav on the y axis, both on Awake and whenever
 * ChangeGrav is called.
 */
using UnityEngine;

public class gravity_setter : MonoBehaviour {
    public float targetGrav;

	// Use this for initialization
	void Awake () {
        Physics.gravity = new Vector3(0, targetGrav, 0);
    }
    public void ChangeGrav(float target) {
        targetGrav = target;
        Physics.gravity = new Vector3(0, targetGrav, 0);
    }
}
