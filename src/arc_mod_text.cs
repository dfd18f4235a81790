/*
 * Fills one numbered line of a panel, picked by count_ID, and slides it in from 300 units to the
 * right, or from the left when flip_anim is set. Start reads the gamemodes object found by name
 * and picks one of three jobs. In the adventure case with advItemType 3 or more, it writes a fixed
 * medal or relic goal for the arena and sets medal_mode. In arc mode it hides lines the current
 * level has not unlocked. In a mod battle it hides lines whose modifier is empty or NONE. Update
 * then moves the line home and, unless medal_mode is set, copies the live modifier text from the
 * first round manager it finds.
 */
using UnityEngine;
using UnityEngine.UI;

public class arc_mod_text : MonoBehaviour
{
	gamemodes gm_manager;
	public int count_ID;
	Vector3 orig_pos;
	bool medal_mode;
	UnityEngine.UI.Text text;
	Gradient grad;
	public bool flip_anim;
	bool anim_state = true;
	// Use this for initialization
	void Start () {
		text = gameObject.GetComponent<UnityEngine.UI.Text>();
		grad = gameObject.GetComponent<Gradient>();
		orig_pos = transform.localPosition;
		if (!flip_anim)
			transform.localPosition = new Vector3 (transform.localPosition.x + 300, transform.localPosition.y, transform.localPosition.z);
		else
			transform.localPosition = new Vector3 (transform.localPosition.x - 300, transform.localPosition.y, transform.localPosition.z);
		// Deactivating here also stops Update, which would otherwise search for round managers
		// every frame.
		GameObject manager = GameObject.Find ("gamemode_manager");
		if (!manager) {
			gameObject.SetActive (false);
			return;
		}
		gm_manager = manager.GetComponent<gamemodes> ();
		if (gm_manager && !gm_manager.arcActive) {
			if (gm_manager.advActive && gm_manager.advItemType >= 3) {
				// Only lines below 5 show goals, and higher lines are hidden. Gold, silver and
				// bronze read columns 2, 1 and 0 of medal_goals for the arena, and any other line
				// shows the stored record.
				if (count_ID < 5)
				{
					medal_mode = true;
					if (gm_manager.advItemType == 3)
					{
						if (count_ID == 1) {
							grad.topColor = new Color (255f / 255f, 200f / 255f, 0f);
							grad.bottomColor = new Color (255f / 255f, 200f / 255f, 0f);
							text.text = "GOLD - " + arena_info.medal_goals [gm_manager.arena, 2];
						} else if (count_ID == 2) {
							grad.topColor = Color.grey;
							grad.bottomColor = Color.grey;
							text.text = "SILVER - " + arena_info.medal_goals [gm_manager.arena, 1];
						} else if (count_ID == 3) {
							grad.topColor = new Color (216f / 255f, 86f / 255f, 0f);
							grad.bottomColor = new Color (216f / 255f, 86f / 255f, 0f);
							text.text = "BRONZE - " + arena_info.medal_goals [gm_manager.arena, 0];
						} else {
							// A medal record of 0 is treated as no record, and the line is left
							// blank.
							if (gm_manager.medal_records [gm_manager.arena] != 0)
								text.text = "RECORD - " + gm_manager.medal_records [gm_manager.arena];
							else
								text.text = "";
						}
					}
					else
					{
							// An advItemType above 3 shows relic time goals instead: platinum,
							// gold and sapphire read columns 2, 1 and 0 of relic_goals, formatted
							// by TimeToString.
							if (count_ID == 1) {
								grad.topColor = Color.grey;
								grad.bottomColor = Color.grey;
								text.text = "PLATINUM " + TimeToString (arena_info.relic_goals [gm_manager.arena, 2]);
							} else if (count_ID == 2) {
								grad.topColor = new Color (255f / 255f, 200f / 255f, 0f);
								grad.bottomColor = new Color (255f / 255f, 200f / 255f, 0f);
								text.text = "GOLD " + TimeToString (arena_info.relic_goals [gm_manager.arena, 1]);
							} else if (count_ID == 3) {
								grad.topColor = new Color (106f / 255f, 106f / 255f, 1f);
								grad.bottomColor = new Color (106f / 255f, 106f / 255f, 1f);
								text.text = "SAPPHIRE " + TimeToString (arena_info.relic_goals [gm_manager.arena, 0]);
							} else {
								// Positive infinity is treated as no recorded time, so the line is
								// left empty.
								if (gm_manager.relic_records [gm_manager.arena] != float.PositiveInfinity)
									text.text = "RECORD " + TimeToString (gm_manager.relic_records [gm_manager.arena]);
								else
									text.text = "";
							}
					}
					// Returning here skips the arc and mod-battle checks below, and medal_mode
					// makes Update leave this goal text in place.
					return;
				} else {
					gameObject.SetActive (false);
				}
			} else if (!gm_manager || !gm_manager.isModBattle) {
				gameObject.SetActive (false);
			}
		}
		if (gm_manager && gm_manager.arcActive) {
			if (count_ID == 2 && gm_manager.arc_level_real < 11)
				gameObject.SetActive (false);
			if (count_ID == 3 && gm_manager.arc_level_real < 21)
				gameObject.SetActive (false);
			if (count_ID == 4 && gm_manager.arc_level_real < 31)
				gameObject.SetActive (false);
			if (count_ID == 5 && gm_manager.arc_level_real < 41)
				gameObject.SetActive (false);
			if (count_ID == 6 && gm_manager.arc_level_real < 51)
				gameObject.SetActive (false);
		}
		// Line count_ID checks modifiers[count_ID - 1], the same index Update later passes to
		// Call_Mod. An empty or NONE entry hides the line.
		if (gm_manager && gm_manager.isModBattle) {
			if (count_ID == 1) {
				if (gm_manager.modifiers [0] == string.Empty || gm_manager.modifiers [0] == "NONE")
					gameObject.SetActive (false);
			}
			if (count_ID == 2) {
				if (gm_manager.modifiers [1] == string.Empty || gm_manager.modifiers [1] == "NONE") {
					gameObject.SetActive (false);
				}
			}
			if (count_ID == 3) {
				if (gm_manager.modifiers [2] == string.Empty || gm_manager.modifiers [2] == "NONE") {
					gameObject.SetActive (false);
				}
			}
			if (count_ID == 4) {
				if (gm_manager.modifiers [3] == string.Empty || gm_manager.modifiers [3] == "NONE") {
					gameObject.SetActive (false);
				}
			}
			if (count_ID == 5) {
				if (gm_manager.modifiers [4] == string.Empty || gm_manager.modifiers [4] == "NONE") {
					gameObject.SetActive (false);
				}
			}
			if (count_ID == 6) {
				if (gm_manager.modifiers [5] == string.Empty || gm_manager.modifiers [5] == "NONE") {
					gameObject.SetActive (false);
				}
			}
		}
	}

	/// <summary>
	/// Formats seconds as mm:ss,hh, where the last field is the hundredths left over from time *
	/// 100, and each field under 10 gets a leading zero. For 65.5: ms is 6550, m is 1, s is
	/// floor(65.5 - 60) = 5, and the remainder is 6550 - 500 - 6000 = 50, giving 01:05,50. Minutes
	/// of 10 or more print unpadded, with as many digits as needed.
	/// </summary>
	string TimeToString(float time)
	{
		float ms = time * 100;
		string str_time;
		// The cast applies to ms before the division, so this is integer division and yields whole
		// minutes.
		int m = (int)ms / 6000;
		int s = (int)Mathf.Floor(ms / 100f - (m * 60f));
		int tenths = (int)Mathf.Floor(ms - (int)s * 100 - (int)m *6000);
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
		return str_time;
	}

	// Update is called once per frame
    void Update()
    {
		// Slides toward the position saved in Start at 300 units per second, so the 300-unit
		// offset closes in about one second. MoveTowards lands exactly on the target, which lets
		// the equality test end the animation.
		if (anim_state) {
			transform.localPosition = Vector3.MoveTowards (transform.localPosition, orig_pos, 300f * Time.deltaTime);
			if (transform.localPosition == orig_pos)
				anim_state = false;
		}

		// Goal lines keep the text Start wrote and skip the live lookup.
		if (medal_mode)
			return;
        GameObject manager = null;
        // Search order matters: the first name found in the scene wins, and its index picks which
        // component type supplies the text.
        string[] GM_LIST = new string[12] { "game_manager", "round_manager_balls", "game_manager_boss", "game_manager_boss_oxide", "round_manager_ring", "round_manager_mallet", "round_manager_polar", "round_manager_boss_bearminator", "round_manager_pogo", "round_manager_rave", "round_manager_dragon", "round_manager_royale" };
        for (int i = 0; i < GM_LIST.Length; i++)
        {
            manager = GameObject.Find(GM_LIST[i]);
            if (!manager)
                continue;

            // Lines are numbered from 1, while the index passed to Call_Mod starts at 0.
            if (i == 0)
                text.text = manager.GetComponent<round_behaviour>().Call_Mod(count_ID - 1);
            else if (i == 1)
                text.text = manager.GetComponent<round_manager_balls>().Call_Mod(count_ID - 1);
            else if (i == 2)
                text.text = manager.GetComponent<game_manager_boss>().Call_Mod(count_ID - 1);
            else if (i == 3)
                text.text = manager.GetComponent<game_manager_boss_oxide>().Call_Mod(count_ID - 1);
            else if (i == 4)
                text.text = manager.GetComponent<round_manager_ring>().Call_Mod(count_ID - 1);
            else if (i == 5)
                text.text = manager.GetComponent<round_manager_mallet>().Call_Mod(count_ID - 1);
            else if (i == 6)
                text.text = manager.GetComponent<round_manager_polar>().Call_Mod(count_ID - 1);
            else if (i == 7)
                text.text = manager.GetComponent<round_manager_boss_bearminator>().Call_Mod(count_ID - 1);
            else if (i == 8)
                text.text = manager.GetComponent<round_manager_pogo>().Call_Mod(count_ID - 1);
            else if (i == 9)
                text.text = manager.GetComponent<round_manager_rave>().Call_Mod(count_ID - 1);
            else if (i == 10)
                text.text = manager.GetComponent<round_manager_dragon>().Call_Mod(count_ID - 1);
            else if (i == 11)
                text.text = manager.GetComponent<round_manager_royale>().Call_Mod(count_ID - 1);
            break;
        }

        // The loop leaves manager null only when no name matched, because a match breaks out
        // first; in that case the line is hidden.
        if (!manager)
            gameObject.SetActive (false);
    }
}
