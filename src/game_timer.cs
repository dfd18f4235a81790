/*
 * Counts a round down once per second and shows the time left as a zero-padded minutes:seconds
 * string on the attached GUIText, tinting it green, yellow or red and playing warning sounds near
 * the end. Awake schedules TimerUpdate, and Start resets RoundTime from RoundLength. The countdown
 * pauses while the game_manager object's round_behaviour reports a start delay or a finished
 * round.
 */
using UnityEngine;

public class game_timer : MonoBehaviour {

	public int RoundLength = 90;
	public int RoundTime = 0;

	public AudioClip nagSound;
	public AudioClip EndSound;

	int timeleft; 
	
	void Awake() {
		// The first tick comes one second after Awake, and ticks then repeat every second.
		InvokeRepeating("TimerUpdate", 1.0f, 1.0f);
	}

	public void Start() {
		RoundTime = RoundLength;
		GetComponent<GUIText>().material.color = Color.green;
		
		// For example, a RoundLength of 90 gives mins 1 and secs 30, which shows as "01:30".
		int mins = ((int)Mathf.Floor(RoundTime / 60));
		int secs = RoundTime - (mins * 60);
		
		string timeString;
		if(secs > 9) 
			timeString = "0" + mins + ":" + secs;
		else
			timeString = "0" + mins + ":0" + secs;
		
		GetComponent<GUIText>().text = timeString;
	}
	
	public void TimerUpdate() {

		GameObject gm = GameObject.Find("game_manager");
		if(RoundTime == 0 || gm.GetComponent<round_behaviour>().roundStartTimer > 0 || gm.GetComponent<round_behaviour>().round_end)
			return;

		RoundTime--;
	
		int mins = ((int)Mathf.Floor(RoundTime / 60));
		int secs = RoundTime - (mins * 60);

		string timeString;
		if(secs > 9) 
			timeString = "0" + mins + ":" + secs;
		else
			timeString = "0" + mins + ":0" + secs;

		GetComponent<GUIText>().text = timeString;
		
		if(secs < 30 && mins < 1) {
			GetComponent<GUIText>().material.color = Color.yellow;
		}
		
		if(secs < 10 && mins < 1) {
			GetComponent<GUIText>().material.color = Color.red;
		}
		
		// The nag sound plays on each of the last five seconds, and the end sound plays instead at
		// zero.
		if(secs < 6 && secs > 0 && mins < 1) {
			AudioSource audio = gameObject.GetComponent<AudioSource>();
			audio.clip = nagSound;
			audio.volume = 0.5f;
			GetComponent<AudioSource>().Play();
		}
		
		if(secs == 0 && mins < 1) {
			AudioSource audio = gameObject.GetComponent<AudioSource>();
			audio.clip = EndSound;
			audio.volume = 0.5f;
			GetComponent<AudioSource>().Play();
		}
		
		if(secs > 30 || (secs < 30 && mins > 0)) {
			GetComponent<GUIText>().material.color = Color.green;
		}
	}
}
