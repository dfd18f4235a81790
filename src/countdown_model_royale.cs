/*
 * Shows a countdown object for 0.8 seconds per enable: still for 0.2, then shrinking and spinning,
 * then deactivated; paused time freezes it.
 */
using UnityEngine;

public class countdown_model_royale : MonoBehaviour {

	float lifeTimer;

	public bool dir = false;

	// Update is called once per frame
	void Update () {

		if (Time.timeScale == 0)
			return;

		if (lifeTimer > 0)
			lifeTimer -= Time.deltaTime;
	
		if ((lifeTimer < .6f && lifeTimer > 0) && transform.localScale.x > 0) {
			
			// At 1.75 a second over the last 0.6 seconds, scale falls from 1 to about -0.05, so it
			// passes zero about when the timer runs out.
			transform.localScale -= 1.75f * new Vector3(Time.deltaTime, Time.deltaTime, Time.deltaTime);

			if (dir) {
				
				transform.Rotate (new Vector3 (0f, -100 * Time.deltaTime, 800 * Time.deltaTime), Space.Self);
			} else {
				
				transform.Rotate (new Vector3 (0f, 100 * Time.deltaTime, -800 * Time.deltaTime), Space.Self);
			}
			
		} else {
			
			if (lifeTimer < 0 || transform.localScale.x < 0) {
				gameObject.SetActive (false);
			}
		}
	}

	void OnEnable () {
		
		transform.localRotation = Quaternion.Euler(new Vector3(90f, 180f, 0f));
		transform.localScale = Vector3.one;
		lifeTimer = 0.8f;
	}
}
