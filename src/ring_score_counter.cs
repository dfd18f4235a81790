using UnityEngine;

public class ring_score_counter : MonoBehaviour {
	
	public int display_player;
	Vector3 orig_pos;
	//reference to the round manager
	round_manager_ring manager;
	
	bool anim_state = true;
	
	// Use this for initialization
	void Start () {
		//check and set the reference to the round_manager
		GameObject manager_obj = GameObject.Find("round_manager_ring");
		manager = manager_obj ? manager_obj.GetComponent<round_manager_ring>() : null;
		if (!manager) {
			gameObject.SetActive(false);
			return;
		}
		
		//hide this counter if it's not part of the game
		if (display_player > manager.players) {
			gameObject.SetActive(false);
			return;
		}
		
		// With two players, the second counter is moved to x 400.
		if (manager.players == 2 && display_player == 2) {
			transform.localPosition = new Vector3(400, transform.localPosition.y, transform.localPosition.z);
			
		}
		
		//set the color of the text -- need the gradient text
		Color c = options_manager.playerColors[display_player]; //grab the player color from options
		GetComponent<Gradient>().topColor = c;
		GetComponent<Gradient>().bottomColor = c;
		if (c == Color.black) {
			GetComponent<UnityEngine.UI.Outline>().effectColor = Color.white;
		}
		
		orig_pos = transform.localPosition;
		// Starts 150 units above its resting place and slides down at 250 per second, taking about
		// 0.6 seconds.
		transform.localPosition = new Vector3(transform.localPosition.x, transform.localPosition.y + 150, transform.localPosition.z);
		
	}
	
	// Update is called once per frame
	void Update () {
		//grab the player score from the round_manager
		if (manager.playerObjects[display_player]) {
			float score = manager.playerObjects[display_player].GetComponent<arena_crate_controller>().Health;
			// Pads single digits to two, so a health of 5 shows as "05".
			if (score > 9) {
				GetComponent<UnityEngine.UI.Text>().text = "" + score;
			}
			else {
				GetComponent<UnityEngine.UI.Text>().text = "0" + score;
			}
		}
		else {
			// Shows "00" once the player's object is gone.
			GetComponent<UnityEngine.UI.Text>().text = "00";
		}
		
		if (anim_state) {
			transform.localPosition = Vector3.MoveTowards(transform.localPosition, orig_pos, 250f * Time.deltaTime);
			if (transform.localPosition == orig_pos) {
				anim_state = false;
			}
		}
	}
}
