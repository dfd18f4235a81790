/*
 * Shows a waiting message in non-local games, replaced by a ready-up prompt while this player's
 * entry in player_ready is false; in local games it deactivates its own object at start.
 */
using UnityEngine;

public class player_sync : MonoBehaviour {

	// Use this for initialization
	void Start () {
		
		GameObject game = GameObject.Find ("game_manager");

		if (game.GetComponent<round_behaviour> ().isLocal) {

			gameObject.SetActive(false);
		}

		GetComponent<GUIText>().text = "Waiting for players...";
	}

	// Update is called once per frame
	void Update () {

		GetComponent<GUIText>().text = "Waiting for players...";

		GameObject game = GameObject.Find ("game_manager");

		int id = game.GetComponent<round_behaviour> ().thisPlayer;

		if (!game.GetComponent<round_behaviour> ().player_ready [id]) {

			GetComponent<GUIText>().text = "Press X to ready up!";
		}
	}

}
