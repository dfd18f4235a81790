/*
 * Hides a per-player UI element when the round or boss manager on gm_manager reports fewer players
 * than the slot it shows. Otherwise it colours the element's text in that player's colour. Start
 * tests the manager component types in turn. The first one that is present and has players below
 * playerDisplay deactivates the object and ends Start.
 */
using UnityEngine;

public class player_checker : MonoBehaviour {
	
	public int playerDisplay;
	public GameObject gm_manager;

	// Use this for initialization
	void Start () {
		// A missing component makes the test false, so it is skipped. With playerDisplay 3 and
		// players 2, the object is hidden. A manager with enough players does not stop the later
		// checks.
		if(gm_manager.GetComponent<round_behaviour>() && gm_manager.GetComponent<round_behaviour>().players < playerDisplay)
		{
			gameObject.SetActive(false);
			return;
		}
		if(gm_manager.GetComponent<round_manager_balls>() && gm_manager.GetComponent<round_manager_balls>().players < playerDisplay)
		{
			gameObject.SetActive(false);
			return;
		}
		if(gm_manager.GetComponent<game_manager_boss>() && gm_manager.GetComponent<game_manager_boss>().players < playerDisplay)
		{
			gameObject.SetActive(false);
			return;
		}
		if(gm_manager.GetComponent<round_manager_ring>() && gm_manager.GetComponent<round_manager_ring>().players < playerDisplay)
		{
			gameObject.SetActive(false);
			return;
		}
		if(gm_manager.GetComponent<round_manager_mallet>() && gm_manager.GetComponent<round_manager_mallet>().players < playerDisplay)
		{
			gameObject.SetActive(false);
			return;
		}
		if(gm_manager.GetComponent<round_manager_polar>() && gm_manager.GetComponent<round_manager_polar>().players < playerDisplay)
		{
			gameObject.SetActive(false);
			return;
		}
		if(gm_manager.GetComponent<round_manager_pogo>() && gm_manager.GetComponent<round_manager_pogo>().players < playerDisplay)
		{
			gameObject.SetActive(false);
			return;
		}
		if(gm_manager.GetComponent<round_manager_rave>() && gm_manager.GetComponent<round_manager_rave>().players < playerDisplay)
		{
			gameObject.SetActive(false);
			return;
		}
		if(gm_manager.GetComponent<round_manager_dragon>() && gm_manager.GetComponent<round_manager_dragon>().players < playerDisplay)
		{
			gameObject.SetActive(false);
			return;
		}

		// This is reached only if no manager hid the object. playerDisplay is used as an index
		// into playerColors, so it must be in range.
		if(GetComponent<UnityEngine.UI.Text>())
		{
			Color playerColor = options_manager.playerColors[playerDisplay];
			// Black text gets a white outline. An Outline component must be on this object for
			// this line to work.
			if(playerColor == Color.black )
			{
				GetComponent<UnityEngine.UI.Outline>().effectColor = Color.white;
			}
			GetComponent<UnityEngine.UI.Text>().color = playerColor;
		}

	}
	
	// Update is called once per frame
	void Update () {
	
	}


}
