/*
 * Bounces a shoe by ping-ponging its y scale between 0.6 and 1.15 at 2 units a second, about 0.28
 * seconds per stroke.
 */
using UnityEngine;

public class effect_spring_shoes : MonoBehaviour {

	bool mode;
	
	Vector3 target1 = new Vector3(1f, 1.15f, 1f);
	Vector3 target2 = new Vector3(1f, .6f, 1f);

	void Update () {
		
		if (!mode) {
			
			if (transform.localScale.y < 1.15f) {
				// MoveTowards lands exactly on the target, so the next frame fails the test and
				// flips mode.
				transform.localScale = Vector3.MoveTowards (transform.localScale, target1, 2f * Time.deltaTime);
			} else {
				mode = true;
			}
		} else {
			
			if (transform.localScale.y > .6f) {
				transform.localScale = Vector3.MoveTowards (transform.localScale, target2, 2f * Time.deltaTime);
			} else {
				mode = false;
			}
		}
	}
}
