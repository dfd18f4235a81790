/*
 * Pulses a flame by ping-ponging its z scale between 0.6 and 1.25 at 10 units a second, with x and
 * y pulled to 0.6.
 */
using UnityEngine;

public class effect_jetpack_flame : MonoBehaviour {

	bool mode;

	Vector3 target1 = new Vector3(.6f, .6f, 1.25f);
	Vector3 target2 = new Vector3(.6f, .6f, .6f);

	void Update () {

		if (!mode) {
		
			if (transform.localScale.z < 1.25f) {
				transform.localScale = Vector3.MoveTowards (transform.localScale, target1, 10f * Time.deltaTime);
			} else {
				mode = true;
			}
		} else {

			if (transform.localScale.z > .6f) {
				transform.localScale = Vector3.MoveTowards (transform.localScale, target2, 10f * Time.deltaTime);
			} else {
				mode = false;
			}
		}
	}
}
