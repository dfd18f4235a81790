/*
 * Each enable restores full scale, yaw -180 and a 0.8-second life. Frames are skipped while time
 * is paused; the model then shrinks, spins in the direction set by dir, and deactivates.
 */
using UnityEngine;

public class countdown_model : MonoBehaviour {
	float lifeTimer;
	public bool dir;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		if(Time.timeScale == 0) { return; }
		if (lifeTimer > 0)
		{
			lifeTimer -= Time.deltaTime;
		}
		// Shrinking at 1.75 per second empties a scale of 1 in about 0.57 s, usually before the
		// 0.6 s window ends, and the frame after the scale drops below zero disables the model.
		if(lifeTimer < 0.6f && lifeTimer > 0)
		{
			if (transform.localScale.x > 0)
			{
				transform.localScale -= new Vector3(1.75f * Time.deltaTime, 1.75f * Time.deltaTime, 1.75f * Time.deltaTime);
				if (dir)
					transform.Rotate(new Vector3(0, -100.0f * Time.deltaTime, 800.0f * Time.deltaTime), Space.Self);
				else
					transform.Rotate(new Vector3(0, 100.0f * Time.deltaTime, -800.0f * Time.deltaTime), Space.Self);
				return;
			}
		}
		if (lifeTimer < 0 || transform.localScale.x < 0)
		{
			gameObject.SetActive(false);
		}
	}
	void OnEnable()
	{
		transform.localRotation = Quaternion.Euler(0,-180.0f,0);
		transform.localScale = Vector3.one;
		lifeTimer = 0.8f;
	}
}
