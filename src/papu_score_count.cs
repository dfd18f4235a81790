using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Boss score counter, shown only when advItemType is 3.
/// </summary>
public class papu_score_count : MonoBehaviour {

	Vector3 orig_pos;

	game_manager_boss gm_manager;
	gamemodes gm;
	
	bool anim_state = true;

	void Start() {

		// get game manager
		GameObject gmo = GameObject.Find("game_manager_boss");
		gm_manager = gmo ? gmo.GetComponent<game_manager_boss>() : null;
		if(!gm_manager) {
			gameObject.SetActive(false);
		}
		
		
		// disable for wrong mode
		gm = GameObject.Find("gamemode_manager").GetComponent<gamemodes>();
		if(gm.advItemType != 3) {
			gameObject.SetActive(false);
			return;
		}

		orig_pos = transform.localPosition;
		// Starts 100 units higher and slides back to its resting place.
		transform.localPosition = new Vector3(transform.localPosition.x, transform.localPosition.y + 100, transform.localPosition.z);
		
	}
	
	void Update () {
	
		// if boss object exists
		if(gm_manager.bossObject) {
		
			// get score
			int score = gm.playerScore[1];
		
			// modify score string and add '0' in case it is 1 digit
			if(score > 9)
				GetComponent<Text>().text = score.ToString();
			else
				GetComponent<Text>().text = "0" + score.ToString();
			
		} else { // otherwise show 00
	
			GetComponent<Text>().text = "00";
			
		}
		
		if(anim_state) {
			// Moves 4 units per frame, so the slide speed depends on frame rate.
			transform.localPosition = Vector3.MoveTowards(transform.localPosition, orig_pos, 4);
			if(transform.localPosition == orig_pos)
				anim_state = false;
		}
		
	}
}
