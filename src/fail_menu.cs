/*
 * Runs the two-item menu shown after a failed round. Vertical input toggles between restarting (0)
 * and exiting (1), and the jump button acts on the current choice. Restart looks up round manager
 * objects by name and calls RestartRound on the first one found. Exit asks the gamemode_manager
 * object to leave through FailExit. Either way the menu then deactivates itself, so OnEnable
 * clears the selection and cooldown the next time it is shown.
 */
using UnityEngine;

public class fail_menu: MonoBehaviour {
	
	/// <summary>
	/// Index of the highlighted item; each fail_menu_text compares its menuItem against it.
	/// </summary>
	public int selection;
	
	/// <summary>
	/// Frames left before input is read again; Update subtracts one per frame, so it counts frames,
	/// not seconds.
	/// </summary>
	public float cooldown;
	
	public AudioClip menuScrollSound;
	
	void Start () {
		selection = 0;
		
		// Start runs once per component, so the volume is scaled by both option levels only once,
		// however often the menu is re-enabled.
		gameObject.GetComponent<AudioSource>().volume *= options_manager.sfxVolume * options_manager.masterVolume;
	}
    void OnEnable() {
        selection = 0;
        cooldown = 0;
    }
	
	void Update () {
		if (cooldown > 0) {
			cooldown--;
			return;
		}
		
		// Any nonzero reading on either axis flips the selection, whatever its direction, because
		// there are only two items. Holding the stick flips it again every 15 frames.
		if (Input.GetAxisRaw("Vertical1") != 0 || Input.GetAxisRaw("Vertical_dpad1")!=0) {
			if (selection == 0) {
				selection = 1;
			}
			else {
				selection = 0;
			}
			cooldown = 15;
			GetComponent<AudioSource>().clip = menuScrollSound;
			GetComponent<AudioSource>().Play ();
		}
		else if (Input.GetButtonDown ("Jump1")) {
			if (selection == 0) {
                // The first name found in this chain wins, so if a scene holds several of them,
                // only the earliest listed is restarted.
                GameObject gm_manager = GameObject.Find("game_manager");
                if (gm_manager) {
				    gm_manager.GetComponent<round_behaviour>().RestartRound();
                }
                else if (GameObject.Find ("round_manager_balls")) {
                    GameObject.Find ("round_manager_balls").GetComponent<round_manager_balls>().RestartRound();
                }
                else if (GameObject.Find ("game_manager_boss")) {
                    GameObject.Find ("game_manager_boss").GetComponent<game_manager_boss>().RestartRound();
                }
                else if (GameObject.Find ("game_manager_boss_oxide")) {
                    GameObject.Find ("game_manager_boss_oxide").GetComponent<game_manager_boss_oxide>().RestartRound();
                }
                else if (GameObject.Find ("round_manager_ring")) {
                    GameObject.Find ("round_manager_ring").GetComponent<round_manager_ring>().RestartRound();
                }
                else if (GameObject.Find ("round_manager_mallet")) {
                    GameObject.Find ("round_manager_mallet").GetComponent<round_manager_mallet>().RestartRound();
                }
                else if (GameObject.Find ("round_manager_polar")) {
                    GameObject.Find ("round_manager_polar").GetComponent<round_manager_polar>().RestartRound();
                }
                else if (GameObject.Find ("round_manager_boss_bearminator")) {
                    GameObject.Find ("round_manager_boss_bearminator").GetComponent<round_manager_boss_bearminator>().RestartRound();
                }
                else if (GameObject.Find ("round_manager_pogo")) {
                    GameObject.Find ("round_manager_pogo").GetComponent<round_manager_pogo>().RestartRound();
                }
                else if (GameObject.Find ("round_manager_rave")) {
                    GameObject.Find ("round_manager_rave").GetComponent<round_manager_rave>().RestartRound();
                }
                else if (GameObject.Find ("round_manager_dragon")) {
                    GameObject.Find ("round_manager_dragon").GetComponent<round_manager_dragon>().RestartRound();
                }
                else if (GameObject.Find ("round_manager_royale")) {
                    GameObject.Find ("round_manager_royale").GetComponent<round_manager_royale>().RestartRound();
                }
                else {
                    Debug.LogError ("ADD MANAGER TO FAIL MENU!");
                }
                GameObject manager = GameObject.Find("gamemode_manager");
                if (manager) {
                    manager.GetComponent<gamemodes>().Remote_MenuSound();
                }
			}
			else {
				GameObject manager = GameObject.Find("gamemode_manager");
				if (manager) {
					manager.GetComponent<gamemodes>().Remote_MenuSound();
					manager.GetComponent<gamemodes>().FailExit();
				}
			}
			// Both branches reach this line, so the menu closes whichever item was confirmed.
			gameObject.SetActive(false);
		}
	}
}
