/*
 * Shows the phase-1 boss's Health as a two-digit score in a UI Text when gamemodes reports
 * advItemType 3. It disables itself when that type differs or the round manager is missing. Start
 * lifts the label 100 units and Update slides it back down.
 */
using UnityEngine;
using UnityEngine.UI;

public class bearm_score_count : MonoBehaviour
{
	Vector3 orig_pos;
	round_manager_boss_bearminator gm_manager;
	bool anim_state = true;
	
	void Start ()
	{
		// GameObject.Find returns null when nothing matches, so the component is only
		// fetched when the object exists.
		GameObject rm = GameObject.Find("round_manager_boss_bearminator");
		if (rm) {
			gm_manager = rm.GetComponent<round_manager_boss_bearminator>();
		}
		if (!gm_manager) {
			gameObject.SetActive(false);
		}
		
		GameObject gm = GameObject.Find("gamemode_manager");
		if (gm.GetComponent<gamemodes>().advItemType != 3) {
			gameObject.SetActive(false);
		} else {
			orig_pos = transform.localPosition;
			transform.localPosition = new Vector3(transform.localPosition.x, transform.localPosition.y + 100, transform.localPosition.z);
		}
	}

	void Update ()
	{
		if (gm_manager.boss) {
            int val = (int)gm_manager.boss.GetComponent<bearm_object>().Health;
			// Values under 10 are zero-padded, so 7 shows as 07; with no boss the label reads 00.
			if(val > 9)
				GetComponent<Text>().text = val.ToString();
			else
				GetComponent<Text>().text = "0" + val.ToString();
		} else {
			GetComponent<Text>().text = "00";
		}
		
		if (anim_state) {
			// The step is 4 units per frame rather than per second, so the 100-unit slide takes 25
			// frames.
			transform.localPosition = Vector3.MoveTowards(transform.localPosition, orig_pos, 4.0f);
			if (transform.localPosition == orig_pos) {
				anim_state = false;
			}
		}
	}
}
