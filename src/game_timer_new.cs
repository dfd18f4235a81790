/*
 * Runs a round countdown shown as m:ss text, ticking once per second through InvokeRepeating.
 * Start resets RoundTime from RoundLength, raises the text 100 units so that Update can slide it
 * back down, and finds whichever round manager is in the scene, recording it in mode. TimerUpdate
 * checks that manager's roundStartTimer and round_end and skips the tick while the round is
 * starting or over. Otherwise it subtracts a second, refreshes the text, changes the outline
 * colour and plays warning and end sounds. If no known manager is found, the object deactivates
 * itself.
 */
using UnityEngine;
using UnityEngine.UI;

public class game_timer_new : MonoBehaviour {
	/// <summary>
	/// Seconds left in the round; a value of 0 stops the ticking.
	/// </summary>
	public int RoundTime;
	public AudioClip nagSound;
	public AudioClip EndSound;
	private int timeleft;
	private Vector3 orig_pos;
	bool anim_state = true;
	public int RoundLength = 90;

	bool started = false;

	Outline outline;

	GameObject manager;
	/// <summary>
	/// Stays -1 until Start matches a manager; 0 to 11 follow the search order, and TimerUpdate
	/// uses the same numbers to choose which component type to read.
	/// </summary>
	int mode = -1;

	void Awake () {
		// The first tick comes one second after Awake, and later ticks follow every second.
		InvokeRepeating("TimerUpdate", 1f, 1f);
	}

	public void Start () {
		outline = GetComponent<Outline>();
		GetComponent<AudioSource>().volume = 0.5f * options_manager.masterVolume * options_manager.sfxVolume;
		// A RoundLength of 0 makes RoundTime 0, so TimerUpdate never ticks.
		RoundTime = RoundLength;
		outline.effectColor = Color.black;

		//Updates the ui_timer
		int minutes = (int)Mathf.Floor(RoundTime / 60);
		int seconds = RoundTime - (minutes * 60);

		string disp_time;
		if (seconds > 9)
		{
			disp_time = "" + minutes + ":" + seconds;
		}
		else
		{
			disp_time = "" + minutes + ":0" + seconds;
		}

		GetComponent<Text>().text = disp_time;

		// started keeps a second call to this public Start from raising the text again and saving
		// the raised spot as orig_pos.
		if(started == false){
			started = true;
			orig_pos = transform.localPosition;
			transform.localPosition = new Vector3(transform.localPosition.x, transform.localPosition.y+100, transform.localPosition.z);
			}


		// The first name found wins, so the order of these lookups decides mode when several
		// managers exist.
		manager = GameObject.Find("game_manager");
		if(manager){
			mode = 0;
			}else{
				manager = GameObject.Find("round_manager_balls");
				if(manager){
					mode = 1;
					}else{
						manager = GameObject.Find("game_manager_boss");
						if(manager){
							mode = 2;
							}else{
								manager = GameObject.Find("game_manager_boss_oxide");
								if(manager){
									mode = 3;
								}else{
									manager = GameObject.Find("round_manager_ring");
									if(manager){
										mode = 4;
										}else{
											manager = GameObject.Find("round_manager_mallet");
											if(manager){
												mode = 5;
												}else{
													manager = GameObject.Find("round_manager_polar");
													if(manager){
														mode = 6;
														}else{
															manager = GameObject.Find("round_manager_boss_bearminator");
															if(manager){
																mode = 7;
																}else{
																	manager = GameObject.Find("round_manager_pogo");
																	if(manager){
																		mode = 8;
																		}else{
																			manager = GameObject.Find("round_manager_rave");
																			if(manager){
																				mode = 9;
																				}else{
																					manager = GameObject.Find("round_manager_dragon");
																					if(manager){
																						mode = 10;
																						}else{
																							manager = GameObject.Find("round_manager_royale");
																							if(manager){
																								mode = 11;
																								}else{
																									// mode stays -1 here, which also makes TimerUpdate
																									// return without ticking.
																									gameObject.SetActive(false);
																									}
																							}
																					}
																			}
																}
															}
											}
									}
								}
							}
					}
				
			}//end of mode fetching
	}
	void Update () {
		//Manage Timer In
		if(anim_state == true){
			// Moves up to 4 units per frame regardless of frame time, so the 100-unit offset takes
			// 25 frames.
			transform.localPosition = Vector3.MoveTowards(transform.localPosition, orig_pos, 4);
			// The exact comparison works because MoveTowards returns the target itself once it is
			// within reach.
			if (transform.localPosition == orig_pos) {
				anim_state = false;
			}
		}
		
	}
	
	public void TimerUpdate(){
		//Do not tick if time is infinite
		if(RoundTime == 0){
			return;
		}
		
		//Do not tick if game is paused or round is ending
		if(mode == 0){
			// Every branch reads the same two fields from a different manager type.
			if(manager.GetComponent<round_behaviour>().roundStartTimer > 0 || manager.GetComponent<round_behaviour>().round_end){return;}
		}else if(mode == 1){
			if(manager.GetComponent<round_manager_balls>().roundStartTimer > 0 || manager.GetComponent<round_manager_balls>().round_end){return;}
		}else if(mode == 2){
			if(manager.GetComponent<game_manager_boss>().roundStartTimer > 0 || manager.GetComponent<game_manager_boss>().round_end){return;}
		}else if(mode == 3){
			if(manager.GetComponent<game_manager_boss_oxide>().roundStartTimer > 0 || manager.GetComponent<game_manager_boss_oxide>().round_end){return;}
		}else if(mode == 4){
			if(manager.GetComponent<round_manager_ring>().roundStartTimer > 0 || manager.GetComponent<round_manager_ring>().round_end){return;}
		}else if(mode == 5){
			if(manager.GetComponent<round_manager_mallet>().roundStartTimer > 0 || manager.GetComponent<round_manager_mallet>().round_end){return;}
		}else if(mode == 6){
			if(manager.GetComponent<round_manager_polar>().roundStartTimer > 0 || manager.GetComponent<round_manager_polar>().round_end){return;}
		}else if(mode == 7){
			if(manager.GetComponent<round_manager_boss_bearminator>().roundStartTimer > 0 || manager.GetComponent<round_manager_boss_bearminator>().round_end){return;}
		}else if(mode == 8){
			if(manager.GetComponent<round_manager_pogo>().roundStartTimer > 0 || manager.GetComponent<round_manager_pogo>().round_end){return;}
		}else if(mode == 9){
			if(manager.GetComponent<round_manager_rave>().roundStartTimer > 0 || manager.GetComponent<round_manager_rave>().round_end){return;}
		}else if(mode == 10){
			if(manager.GetComponent<round_manager_dragon>().roundStartTimer > 0 || manager.GetComponent<round_manager_dragon>().round_end){return;}
		}else if(mode == 11){
			if(manager.GetComponent<round_manager_royale>().roundStartTimer > 0 || manager.GetComponent<round_manager_royale>().round_end){return;}
		}else{
			return;
		}
		
		
		//Tick the timer down
		RoundTime = RoundTime - 1;
		
		//Updates the ui_timer
		int minutes = (int)Mathf.Floor(RoundTime / 60);
		int seconds = RoundTime - (minutes * 60);
		
		string disp_time;
		if (seconds > 9)
		{
			disp_time = "" + minutes + ":" + seconds;
		}
		else
		{
			disp_time = "" + minutes + ":0" + seconds;
		}
		
		GetComponent<Text>().text = disp_time;

		//Showcase the nag and time color
		if ((seconds < 30)&&(minutes<1)) {
			outline.effectColor = Color.grey;
				
		}
		if ((seconds < 10)&&(minutes<1)) {
			outline.effectColor = Color.white;
		}
		// The nag sound plays on each tick from 5 down to 1 second left; at 0 the end sound plays
		// instead.
		if ((seconds < 6)&&(seconds > 0)&&(minutes<1)) {
			AudioSource audio = gameObject.GetComponent<AudioSource>();
			audio.clip = nagSound;
			GetComponent<AudioSource>().Play();
				
		}
		
		
		//Ending Sound
		if ((seconds ==0)&&(minutes<1)) {
			AudioSource audio = gameObject.GetComponent<AudioSource>();
			audio.clip = EndSound;
			GetComponent<AudioSource>().Play();
		}
		
		//Set Color Back
		if((seconds>30)||((seconds<30)&&(minutes>0))){
			outline.effectColor = Color.black;
		}
		
		
	}
}
