using UnityEngine;
using UnityEngine.UI;

// this script sets the health of a particular skull to display it onscreen.

public class arena_pogo_score_count : MonoBehaviour {
	public int display_player; // the player in question
	private Vector3 orig_pos;
	private bool anim_state = true; // true if still animating, false otherwise.

	// Use this for initialization
	void Start () {
		GameObject manager = GameObject.Find ("round_manager_pogo");
		if (!manager) {
			gameObject.SetActive(false);
			return;
		}
		// Counters numbered above the round's player count are hidden, so display_player must be
		// no greater than players.
		if (manager.GetComponent<round_manager_pogo> ().players < display_player) {
			gameObject.SetActive (false);
			return;
		}
		// With two players the second counter moves to x 400, so the two shown skulls sit at the
		// first and last slots.
		if (manager.GetComponent<round_manager_pogo> ().players == 2 && display_player == 2) { // show only 1st and last skulls in 2 player mode.
			transform.localPosition = new Vector3 (400f, transform.localPosition.y, transform.localPosition.z);
		}
		
		Color this_color = options_manager.playerColors [display_player];
		GetComponent<Gradient> ().topColor = this_color;
		GetComponent<Gradient> ().bottomColor = this_color;
		if (this_color == Color.black) {
			GetComponent<Outline>().effectColor = Color.white;
		}
		// The final position is saved before the 150 unit upward offset, so the counter slides
		// down into place.
		orig_pos = transform.localPosition;
		transform.localPosition = new Vector3 (transform.localPosition.x, transform.localPosition.y+150f, transform.localPosition.z);

	}
	
	// Update is called once per frame
	void Update () {
		GameObject manager = GameObject.Find ("round_manager_pogo");
		if (manager.GetComponent<round_manager_pogo>().playerObjects[display_player]) {
			float current_health = (float)manager.GetComponent<round_manager_pogo> ().playerObjects [display_player].GetComponent<arena_pogo_controller> ().Health;
			// Single digit health gets a leading zero, so 7 shows as "07" and the width stays two
			// digits.
			if (current_health > 9) {
				GetComponent<Text> ().text = current_health.ToString();
			} else {
				GetComponent<Text> ().text = "0" + current_health.ToString();
			}
		} else {
			// A missing player object shows "00".
			GetComponent<Text>().text = "00";
		}
		
		if (anim_state) {
			// At 250 units per second the 150 unit offset closes in about 0.6 seconds; the exact
			// equality check then ends the slide.
			transform.localPosition = Vector3.MoveTowards(transform.localPosition, orig_pos, 250f*Time.deltaTime);
			if (transform.localPosition == orig_pos) {
				anim_state = false;
			}
		}
	}
}
