/*
 * Shows a running round clock for arc and adventure play, or a score in medal mode, sliding in
 * from 150 units to the left. Start uses the gamemodes object found by name to decide whether the
 * clock applies at all. It then finds which round manager exists and stores its index in mode, so
 * Update can read that manager's round flags. Update adds frame time only while the round is not
 * starting, ending or ended, and prints it as mm:ss,hh. FreezeTimer pauses all of Update for a
 * stacked duration with a sound and green-blue colours, and Reset_Timer clears that freeze.
 */
using UnityEngine;
using UnityEngine.UI;

public class arc_timer : MonoBehaviour
{
	public float game_time;
	int mode = -1;
	gamemodes gm_manager;
	Vector3 orig_pos;
	bool anim_state = true;
    bool medal_mode = false;
	bool frozen;
	float freeze_timer = 0;
	GameObject manager;
	Text txt;
	AudioSource aud;
	Gradient grad;
	// Use this for initialization
	void Start ()
	{
		txt = gameObject.GetComponent<Text> ();
		grad = gameObject.GetComponent<Gradient> ();
		aud = gameObject.GetComponent<AudioSource> ();
		// Volume is half the product of the two option volumes; for example, master 1 and sfx 0.8
		// give 0.4.
		aud.volume = options_manager.masterVolume * options_manager.sfxVolume * 0.5f;
		orig_pos = transform.localPosition;
		transform.localPosition = new Vector3 (transform.localPosition.x - 150, transform.localPosition.y, transform.localPosition.z);
		// Deactivating here, before gm_manager is set, keeps Update from running without it.
		if (!GameObject.Find ("gamemode_manager")) {
			gameObject.SetActive (false);
			return;
		}
		gm_manager = GameObject.Find ("gamemode_manager").GetComponent<gamemodes> ();
        
		// With advItemType 3, crate and polar show the player's score instead of time, except in
		// arenas 22, 11 and 12, where the clock is hidden. The other listed modes are hidden, and
		// rave keeps the clock only in arena 34.
		if (gm_manager.advItemType == 3) {
			if (gm_manager.gamemode == "crate" || gm_manager.gamemode == "polar")
            {
				if (gm_manager.arena == 22 || gm_manager.arena == 11 || gm_manager.arena == 12)
                {
					gameObject.SetActive (false);
					return;
				}
				medal_mode = true;
				return;
			} else {
				if (gm_manager.gamemode == "ring" || gm_manager.gamemode == "mallet" || gm_manager.gamemode == "balls" || gm_manager.gamemode == "pogo" || gm_manager.gamemode == "dragon" || (gm_manager.gamemode == "rave" && gm_manager.arena != 34)) {
					gameObject.SetActive(false);
					return;
				}
			}
		}
		// The clock is kept only for arc play or for adventure items of type 3 and above.
		if (!gm_manager.advActive && !gm_manager.arcActive)
			gameObject.SetActive (false);
        if (gm_manager.advActive && gm_manager.advItemType < 3)
            gameObject.SetActive(false);

		// Round managers are tried in a fixed order, and the first one found sets mode to a value
		// from 0 to 10. If none is found, the clock is hidden.
		manager = GameObject.Find ("game_manager");
		if (manager) {
			mode = 0;
		} else {
			manager = GameObject.Find ("round_manager_balls");
			if (manager) {
				mode = 1;
			} else {
				manager = GameObject.Find ("game_manager_boss");
				if (manager) {
					mode = 2;
				} else {
					manager = GameObject.Find ("game_manager_boss_oxide");
					if (manager) {
						mode = 3;
					} else {
						manager = GameObject.Find ("round_manager_ring");
						if (manager) {
							mode = 4;
						} else {
							manager = GameObject.Find ("round_manager_mallet");
							if (manager) {
								mode = 5;
							} else {
								manager = GameObject.Find ("round_manager_polar");
								if (manager) {
									mode = 6;
								} else {
									manager = GameObject.Find ("round_manager_boss_bearminator");
									if (manager) {
										mode = 7;
									} else {
										manager = GameObject.Find ("round_manager_pogo");
										if (manager) {
											mode = 8;
										} else {
											manager = GameObject.Find ("round_manager_rave");
											if (manager) {
												mode = 9;
                                                // A rave round in boss mode with advItemType 3,
                                                // outside arc play, shows the score instead of time.
                                                if (manager.GetComponent<round_manager_rave>().BossMode && !gm_manager.arcActive && gm_manager.advItemType == 3)
                                                {
                                                    medal_mode = true;
                                                }
											} else {
												manager = GameObject.Find ("round_manager_dragon");
												if (manager) {
													mode = 10;
												} else {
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
	}

	/// <summary>
	/// Outside arc play, game_time restarts at 0; in arc play it keeps counting across rounds. The
	/// freeze sound and colours are cleared either way.
	/// </summary>
	public void Reset_Timer(){
		freeze_timer = 0;
		frozen = false;
		GetComponent<AudioSource> ().Stop ();
		GetComponent<Gradient> ().topColor = Color.yellow;
		GetComponent<Gradient> ().bottomColor = Color.red;
		if (gm_manager && !gm_manager.arcActive)
			game_time = 0;
	}

	/// <summary>
	/// Freeze lengths stack, so two calls of 3 give 6 seconds. A negative value left over from an
	/// expired freeze is first raised to 0, so it cannot shorten the new one.
	/// </summary>
	public void FreezeTimer(float length)
	{
		aud.Play ();
		frozen = true;
		if (freeze_timer < 0)
			freeze_timer = 0;
		grad.enabled = false;
		grad.topColor = Color.green;
		grad.bottomColor = Color.blue;
		grad.enabled = true;
		freeze_timer = freeze_timer + length;
	}

	// Update is called once per frame
	void Update ()
	{

		// While frozen, Update returns after the countdown, so the slide-in, score display and
		// clock all pause. When the countdown reaches 0, the yellow-red colours return and the
		// sound stops.
		if (frozen)
		{
			freeze_timer -= Time.deltaTime;
			if (freeze_timer <= 0)
			{
				frozen = false;
				grad.topColor = Color.yellow;
				grad.bottomColor = Color.red;
				aud.Stop();
			}
			return;
		}

		if (anim_state) {
			transform.localPosition = Vector3.MoveTowards (transform.localPosition, orig_pos, 200f * Time.deltaTime);
			if (transform.localPosition == orig_pos)
				anim_state = false;
		}

        // Medal mode shows playerScore[1] and skips the clock, so game_time does not advance.
        if (medal_mode)
        {
            txt.text = "SCORE: " + gm_manager.playerScore[1];
            return;
        }

		// Each branch reads the same three flags from the manager type that matches mode, so time
		// accumulates only during live play.
		if (mode == 0) {
			if (!manager.GetComponent<round_behaviour> ().roundStarting && !manager.GetComponent<round_behaviour> ().roundEnding && !manager.GetComponent<round_behaviour> ().round_end) {
				game_time += Time.deltaTime;
			}
		} else if (mode == 1) {
			if (!manager.GetComponent<round_manager_balls> ().roundStarting && !manager.GetComponent<round_manager_balls> ().roundEnding && !manager.GetComponent<round_manager_balls> ().round_end) {
				game_time += Time.deltaTime;
			}
		} else if (mode == 2) {
			if (!manager.GetComponent<game_manager_boss> ().roundStarting && !manager.GetComponent<game_manager_boss> ().roundEnding && !manager.GetComponent<game_manager_boss> ().round_end) {
				game_time += Time.deltaTime;
			}
		} else if (mode == 3) {
			if (!manager.GetComponent<game_manager_boss_oxide> ().roundStarting && !manager.GetComponent<game_manager_boss_oxide> ().roundEnding && !manager.GetComponent<game_manager_boss_oxide> ().round_end) {
				game_time += Time.deltaTime;
			}
		} else if (mode == 4) {
			if (!manager.GetComponent<round_manager_ring> ().roundStarting && !manager.GetComponent<round_manager_ring> ().roundEnding && !manager.GetComponent<round_manager_ring> ().round_end) {
				game_time += Time.deltaTime;
			}
		} else if (mode == 5) {
			if (!manager.GetComponent<round_manager_mallet> ().roundStarting && !manager.GetComponent<round_manager_mallet> ().roundEnding && !manager.GetComponent<round_manager_mallet> ().round_end) {
				game_time += Time.deltaTime;
			}
		} else if (mode == 6) {
			if (!manager.GetComponent<round_manager_polar> ().roundStarting && !manager.GetComponent<round_manager_polar> ().roundEnding && !manager.GetComponent<round_manager_polar> ().round_end) {
				game_time += Time.deltaTime;
			}
		} else if (mode == 7) {
			if (!manager.GetComponent<round_manager_boss_bearminator> ().roundStarting && !manager.GetComponent<round_manager_boss_bearminator> ().roundEnding && !manager.GetComponent<round_manager_boss_bearminator> ().round_end) {
				game_time += Time.deltaTime;
			}
		} else if (mode == 8) {
            if (!manager.GetComponent<round_manager_pogo>().roundStarting && !manager.GetComponent<round_manager_pogo>().roundEnding && !manager.GetComponent<round_manager_pogo>().round_end)
            {
                game_time += Time.deltaTime;
            }
		} else if (mode == 9) {
            if (!manager.GetComponent<round_manager_rave>().roundStarting && !manager.GetComponent<round_manager_rave>().roundEnding && !manager.GetComponent<round_manager_rave>().round_end)
            {
                game_time += Time.deltaTime;
            }
		} else if (mode == 10)
        {
			if (!manager.GetComponent<round_manager_dragon>().roundStarting && !manager.GetComponent<round_manager_dragon>().roundEnding && !manager.GetComponent<round_manager_dragon>().round_end)
            {
				game_time += Time.deltaTime;
			}
		}

		// Formats the clock as mm:ss,hh, with hundredths in the last field: 65.5 seconds gives ms
		// 6550, m 1, s 5 and a remainder of 50, which prints as 01:05,50.
		float ms = game_time * 100;
		int m = (int)ms / 6000;
		int s = (int)Mathf.Floor(ms / 100f - (m * 60f));
		int tenths = (int)Mathf.Floor(ms - s * 100 - m *6000);
		string str_time;
		if (m > 9) { 
			if (s > 9) {
				if (tenths > 9) { 
					str_time = m + ":" + s + "," + tenths; 
				}
				else { 
					str_time = m + ":" + s + ",0" + tenths; }
			}
			else {
				if (tenths > 9) { 
					str_time = m + ":0" + s + "," + tenths; 
				}
				else { 
					str_time = m + ":0" + s + ",0" + tenths; }
			}
		} 
		else {
			if (s > 9) {
				if (tenths > 9) { 
					str_time = "0" + m + ":" + s + "," + tenths; 
				}
				else { 
					str_time = "0" + m + ":" + s + ",0" + tenths; }
			}
			else {
				if (tenths > 9) { 
					str_time = "0" + m + ":0" + s + "," + tenths; 
				}
				else { 
					str_time = "0" + m + ":0" + s + ",0" + tenths; }
			}
		}
		txt.text = str_time;
	}
}
