/*
 * Rotates this object about dir on every unpaused frame, raising speed toward speed_cap, while
 * Switch_Dir negates both dir and speed and plays the attached sound.
 */
using UnityEngine;

public class ring_spinner : MonoBehaviour {
	
	
	public Vector3 dir = new Vector3(0, 1, 0);
	public float speed = 10f;
	public float speed_cap = 30f;
	public float speed_gain = 15f;
	
	// Use this for initialization
	void Start () {
		// Resets speed to 10 at start, replacing any inspector value.
		speed = 10;
		GetComponent<AudioSource>().volume = options_manager.masterVolume * options_manager.sfxVolume * .75f;
	}
	
	// Update is called once per frame
	void Update () {
		
		if (speed < speed_cap && Time.timeScale != 0) {
			speed += speed_gain * Time.deltaTime;
		}
		
		transform.Rotate(dir, speed * Time.deltaTime);
		
	}
	
	public void Switch_Dir() {
		dir = -dir;
		speed = -speed;
		GetComponent<AudioSource>().Play();
	}
}
