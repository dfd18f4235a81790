/*
 * Plays an intro clip, then switches once to the loop clip when a timer set to the intro's length
 * runs out; with full_track set, it instead jumps playback back to loop_point whenever it passes
 * end_point.
 */
using UnityEngine;

public class music_looper : MonoBehaviour {

	public AudioClip start_track;
	public AudioClip loop_track;
	public float startTimer;

	public bool starting = true;

	public bool full_track;
	public float end_point = 300f;
	public float loop_point;

	private AudioSource aud;

	// Use this for initialization
	void Start () {
		
		aud = GetComponent<AudioSource> ();
		aud.clip = start_track;
		aud.Play ();
		startTimer = start_track.length;
	}
	
	// Update is called once per frame
	void Update () {

		if (full_track) {

			if (aud.time >= end_point) {
				// For example, with end_point 300 and loop_point 20, reaching 300 seconds seeks
				// back to 20.
				aud.time = loop_point;
			}

			return;
		}

		if (starting && startTimer > 0) {
			startTimer -= Time.deltaTime;
			if (startTimer < 0) {
				Loop();
				starting = false;
			}
		}
	}

	void Loop() {

		aud.clip = loop_track;
		aud.Play ();
	}

	public void Pause() {

		CancelInvoke ("Loop");
	}

	public void UnPause() {

	}
}
