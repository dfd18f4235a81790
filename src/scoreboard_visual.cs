/*
 * Slides the animator object up into place and plays sounds for the scoreboard. PosReset drops it
 * to y -700 and plays roundSnd; Update then raises it 1200 units per second until y reaches 0,
 * which takes about 0.58 seconds.
 */
using UnityEngine;

public class scoreboard_visual : MonoBehaviour {
	public AudioClip roundSnd;
	public AudioClip itemSnd;
	public GameObject animator;

	// Use this for initialization
	void Start () {
		// Scales the inspector volume once by the sfx and master settings.
		GetComponent<AudioSource>().volume = GetComponent<AudioSource>().volume * options_manager.sfxVolume * options_manager.masterVolume;
	}
	
	// Update is called once per frame
	void Update () {
	
		if(animator.transform.localPosition.y < 0){
			// Clamping at 0 stops the slide exactly in place without overshoot.
			float yMove = Mathf.Clamp(animator.transform.localPosition.y+1200*Time.deltaTime,float.NegativeInfinity, 0);
			animator.transform.localPosition = new Vector3(animator.transform.localPosition.x, yMove, animator.transform.localPosition.z);
		}
	
	}
	
	public void PosReset(){
		animator.transform.localPosition = new Vector3(0, -700, 0);
		GetComponent<AudioSource>().clip = roundSnd;
		GetComponent<AudioSource>().Play();
	}
}
