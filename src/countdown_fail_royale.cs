/*
 * Pops a countdown object in from zero scale and rocks it about its local z axis.
 */
using UnityEngine;

public class countdown_fail_royale : MonoBehaviour {

	public bool dir = false;
	
	// Update is called once per frame
	void Update () {
	
		if (transform.localScale.x < 1.2f) {
			
			// Grows uniformly at 2 units a second, clamped at 1.2, so it reaches full size 0.6
			// seconds after OnEnable.
			transform.localScale = Vector3.one * Mathf.Clamp (transform.localScale.x + 2 * Time.deltaTime, 0, 1.2f);
		}

		if (!dir) { // negative

			transform.Rotate (new Vector3 (0f, 0f, -10 * Time.deltaTime), Space.Self);
			// Angles wrap at 360, so each turn limit is tested as a window: 180-340 below zero,
			// 20-120 above it.
			if (transform.eulerAngles.z <= 340) {
			
				if (transform.eulerAngles.z > 180) {
				
					dir = true;
				}
			}
		} else {

			transform.Rotate (new Vector3 (0f, 0f, 10 * Time.deltaTime), Space.Self);
			if (transform.eulerAngles.z >= 20) {
				
				if (transform.eulerAngles.z < 120) {
					
					dir = false;
				}
			}
		}
	}

	void OnEnable () {

		transform.localRotation = Quaternion.Euler(new Vector3(90f, 180f, 0f));
		transform.localScale = Vector3.zero;
	}
}
