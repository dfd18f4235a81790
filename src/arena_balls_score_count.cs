/*
 * Shows one player's health as a two-digit UI number in that player's colour and slides it down
 * into place. Start hides the label when there is no ball round manager or the round has fewer
 * players than display_player, moves player 2 to x = 400 in a two-player round, then stores the
 * home position and lifts the label 150 units. Update reads the player's Health every frame and
 * eases the label back home.
 */
using UnityEngine;
using UnityEngine.UI;

public class arena_balls_score_count : MonoBehaviour
{
	public int display_player;
	private Vector3 orig_pos;
	private bool anim_state = true;
	
	void Start ()
	{
		GameObject round_manager = GameObject.Find("round_manager_balls");
		if(!round_manager){gameObject.SetActive(false);return;}
		if(round_manager.GetComponent<round_manager_balls>().players < display_player){gameObject.SetActive(false);return;}
		if(round_manager.GetComponent<round_manager_balls>().players == 2 && display_player == 2)
		{
			transform.localPosition = new Vector3(400f,transform.localPosition.y,transform.localPosition.z);
		}
		
		// display_player is used directly as the index into the player colour table and into
		// playerObjects.
		Color playerColor = options_manager.playerColors[display_player];
		GetComponent<Gradient>().topColor = playerColor;
		GetComponent<Gradient>().bottomColor = playerColor;
		
		// A white outline keeps black text readable.
		if(playerColor == Color.black){GetComponent<Outline>().effectColor = Color.white;}
		
		orig_pos = transform.localPosition;
		transform.localPosition = new Vector3(transform.localPosition.x,transform.localPosition.y+150f,transform.localPosition.z);
	}
	
	void Update ()
	{
		GameObject round_manager = GameObject.Find("round_manager_balls");
		if(round_manager.GetComponent<round_manager_balls>().playerObjects[display_player])
		{
			float num = round_manager.GetComponent<round_manager_balls>().playerObjects[display_player].GetComponent<arena_balls_controller>().Health;
			
			// Values up to 9 get a leading zero, so 7 shows as "07" and 12 as "12".
			if(num > 9){GetComponent<Text>().text = num.ToString();}
			else{GetComponent<Text>().text = "0"+num.ToString();}
		}
		else
		{
			GetComponent<Text>().text = "00";
		}
		
		if(anim_state)
		{
			transform.localPosition = Vector3.MoveTowards(transform.localPosition,orig_pos,(250 * Time.deltaTime));
			// MoveTowards lands exactly on the target once it is within one step, so this equality
			// check does end the slide; at 250 units per second the 150-unit lift takes about 0.6
			// s.
			if(transform.localPosition == orig_pos){anim_state = false;}
		}
	}
}
