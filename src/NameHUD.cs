/*
 * Labels a player slot "PLAYER n" in the same per-slot colours HealthHUD uses. It hides the label
 * in local games or when the slot is above the player count.
 */
using UnityEngine;

public class NameHUD : MonoBehaviour {

    public int playerDisplay;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
        GameObject gm_man = GameObject.Find("game_manager");
        if (gm_man.GetComponent<round_behaviour>().players < playerDisplay || gm_man.GetComponent<round_behaviour>().isLocal) {
            // No return follows, so the rest of this frame still runs; the isLocal check below
            // stops a local game from writing any text.
            gameObject.SetActive(false);
        }
        if (!gm_man.GetComponent<round_behaviour>().isLocal) {
            GetComponent<GUIText>().text = "PLAYER " + playerDisplay;
            if (playerDisplay == 1) {
                GetComponent<GUIText>().color = Color.red;
            }
            else if (playerDisplay == 2) {
                GetComponent<GUIText>().color = Color.blue;
            }
            else if (playerDisplay == 3) {
                GetComponent<GUIText>().color = Color.yellow;
            }
            else if (playerDisplay == 4) {
                GetComponent<GUIText>().color = Color.green;
            }
        }
    }
}
