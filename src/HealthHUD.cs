/*
 * Shows one player slot's health as text each frame. It reads the player count, player objects and
 * local flag from the round_behaviour on game_manager, and the health from that player's
 * arena_crate_controller. In non-local games the colour follows health; in local games each slot
 * has a fixed colour.
 */
using UnityEngine;

public class HealthHUD : MonoBehaviour {

    public int playerDisplay;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
        GameObject gm_man = GameObject.Find("game_manager");
        int pChar = 1;
        // A slot equal to the player count still shows; only higher slots hide, and once inactive
        // the object gets no further Update calls.
        if (gm_man.GetComponent<round_behaviour>().players < playerDisplay) {
            gameObject.SetActive(false);
            return;
        }
        GameObject playerObj = gm_man.GetComponent<round_behaviour>().playerObjects[playerDisplay];
        int playerSel = gm_man.GetComponent<round_behaviour>().Character[playerDisplay];

        // A destroyed or missing player object tests false here, so the slot reads "Dead".
        if (!playerObj) {
            GetComponent<GUIText>().text = "Dead";
            if (!gm_man.GetComponent<round_behaviour>().isLocal) {
                GetComponent<GUIText>().color = Color.red;
            }
            return;
        }

        pChar = playerObj.GetComponent<arena_crate_controller>().Char;
        float playerHealth = playerObj.GetComponent<arena_crate_controller>().Health;

        GetComponent<GUIText>().text = Mathf.Floor(playerHealth) + " HP";

        if (!gm_man.GetComponent<round_behaviour>().isLocal) {
            // Below 4 is red, 4 up to 6 is yellow, and 6 or more is green; health 5.7 shows "5 HP"
            // in yellow because the text is floored.
            if (playerHealth < 4f) {
                GetComponent<GUIText>().color = Color.red;
            }
            else if (playerHealth < 6f) {
                GetComponent<GUIText>().color = Color.yellow;
            }
            else {
                GetComponent<GUIText>().color = Color.green;
            }
        }
        else {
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
