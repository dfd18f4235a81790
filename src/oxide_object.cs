/*
 * Plays a random clip from one of three arrays through the voice source on the same object's
 * arena_balls_controller. A start clip plays once in Start; fail and lose clips play when other
 * code calls FailSound or LoseSound.
 */
using UnityEngine;

public class oxide_object : MonoBehaviour {

    public bool isFlying = false;

    public AudioClip[] startSounds;
    public AudioClip[] failSounds;
    public AudioClip[] loseSounds;

	// Use this for initialization
	void Start () {
        // Random.Range with int bounds excludes the upper bound, so every index drawn is inside
        // the array.
        GetComponent<arena_balls_controller>().voice.clip = startSounds[Random.Range(0, startSounds.Length)];
        GetComponent<arena_balls_controller>().voice.Play();
	}

    public void FailSound() {
        GetComponent<arena_balls_controller>().voice.clip = failSounds[Random.Range(0, failSounds.Length)];
        GetComponent<arena_balls_controller>().voice.Play();
    }

    public void LoseSound() {
        GetComponent<arena_balls_controller>().voice.clip = loseSounds[Random.Range(0, loseSounds.Length)];
        GetComponent<arena_balls_controller>().voice.Play();
    }
	
	// Update is called once per frame
	void Update () {
	
	}
}
