/*
 * Shows the boss's health as two-digit text that slides down into place once. Start hides the
 * object when no boss manager is found or advItemType is not 3. Otherwise it stores the resting
 * position and lifts the text 100 units, and Update moves it back while refreshing the number.
 */
using UnityEngine;
using UnityEngine.UI;

public class oxide_score_count : MonoBehaviour {

    Vector3 orig_pos;
    bool anim_state = true;

    game_manager_boss_oxide gm_manager;

	// Use this for initialization
	void Start () {
        GameObject gmo = GameObject.Find("game_manager_boss_oxide");
        gm_manager = gmo ? gmo.GetComponent<game_manager_boss_oxide>() : null;
        if (!gm_manager) {
            gameObject.SetActive(false);
        }
        GameObject gma = GameObject.Find("gamemode_manager");
        if (gma.GetComponent<gamemodes>().advItemType != 3) {
            gameObject.SetActive(false);
            return;
        }
        orig_pos = transform.localPosition;
        transform.localPosition = new Vector3(transform.localPosition.x, transform.localPosition.y + 100f, transform.localPosition.z);
    }
	
	// Update is called once per frame
	void Update () {
        if (gm_manager.bossObject) {
            int tmphp = (int)gm_manager.bossObject.GetComponent<arena_balls_controller>().Health;
            // A value below 10 gets a leading zero, so health 7 shows as 07. With no boss object
            // the text reads 00.
            if (tmphp > 9) {
                GetComponent<Text>().text = tmphp.ToString();
            } else {
                GetComponent<Text>().text = "0" + tmphp.ToString();
            }
        } else {
            GetComponent<Text>().text = "00";
        }
        if (anim_state) {
            transform.localPosition = Vector3.MoveTowards(transform.localPosition, orig_pos, 4f);
            // Exact equality is reached because MoveTowards returns the target itself once it is
            // within the 4-unit step.
            if (transform.localPosition == orig_pos) {
                anim_state = false;
            }
        }
	}
}
