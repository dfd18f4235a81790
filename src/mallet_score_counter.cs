/*
 * Shows one player's health from their arena_crate_controller as a two-digit label tinted in that
 * player's colour, sliding into place after start. Start finds the round manager by object name
 * and hides the label if there is no manager or the slot is beyond the player count; Update then
 * rewrites the text each frame.
 */
using UnityEngine;
using UnityEngine.UI;

public class mallet_score_counter : MonoBehaviour
{
	public int display_player;
	Vector3 orig_pos;
	round_manager_mallet manager;
	bool anim_state = true;

	// Use this for initialization
	void Start ()
	{
		GameObject manager_obj = GameObject.Find ("round_manager_mallet");
		manager = manager_obj ? manager_obj.GetComponent<round_manager_mallet> () : null;
		if (!manager)
		{
			gameObject.SetActive (false);
			return;
		}
		// A slot above the player count is hidden, e.g. slot 3 when players is 2.
		if (manager.players < display_player)
		{
			gameObject.SetActive (false);

			return;
		}
		else
		{
			if (manager.players == 2 && display_player == 2)
			{
				transform.localPosition = new Vector3 (400, transform.localPosition.y, transform.localPosition.z);
			}

			Color c = options_manager.playerColors[display_player];
			GetComponent<Gradient> ().topColor = c;
			GetComponent<Gradient> ().bottomColor = c;
			// A black player colour gets a white outline so the text stays readable.
			if (c == Color.black)
			{
				GetComponent<Outline> ().effectColor = Color.white;
			}
			// The resting position is saved after the two-player shift, and the label starts 150
			// units above it. Update moves it down at 250 units per second, which takes about 0.6
			// seconds.
			orig_pos = transform.localPosition;
			transform.localPosition = new Vector3 (transform.localPosition.x, transform.localPosition.y + 150, transform.localPosition.z);
		}
	}
	
	// Update is called once per frame
	void Update ()
	{
		if (manager.playerObjects[display_player])
		{
			float tempScore = manager.playerObjects[display_player].GetComponent<arena_crate_controller> ().Health;
			if (tempScore > 9)
			{
				GetComponent<Text> ().text = tempScore.ToString ();
			}
			else
			{
				// Values of 9 or less get a leading zero, so 7 becomes "07".
				GetComponent<Text> ().text = '0' + tempScore.ToString ();
			}
		}
		else
		{
			GetComponent<Text> ().text = "00";
		}


		if (anim_state)
		{
			transform.localPosition = Vector3.MoveTowards (transform.localPosition, orig_pos, 250 * Time.deltaTime);

			if (transform.localPosition == orig_pos)
			{
				anim_state = false;
			}
		}
	}
}
