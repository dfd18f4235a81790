/*
 * Shows the health of the object named "cortex(Clone)" by tinting the GUIText material red, yellow
 * or green at the 4 and 6 thresholds, and shows "Cortex: Dead" when no such object is found.
 */
using UnityEngine;

public class HealthHUD1 : MonoBehaviour {

	// Use this for initialization
	void Start () {
        // Without a GUIText every Update would fail, so the component turns itself off.
        if (!GetComponent<GUIText>()) {
            print("HP HUD not attached to a GuiText!");
            enabled = false;
            return;
        }
	}
	
	// Update is called once per frame
	void Update () {
        GameObject player = GameObject.Find("cortex(Clone)");
        if (!player) { 
            GetComponent<GUIText>().text = "Cortex: Dead";
            GetComponent<GUIText>().material.color = Color.red;
            return;
        }
        float playerHealth = player.GetComponent<arena_crate_controller>().Health;

        GetComponent<GUIText>().text = "Cortex: "+ Mathf.Floor(playerHealth) + " HP";

        if (playerHealth < 4f) {
            GetComponent<GUIText>().material.color = Color.red;
        }
        else if (playerHealth < 6f) {
            GetComponent<GUIText>().material.color = Color.yellow;
        }
        else {
            GetComponent<GUIText>().material.color = Color.green;
        }
    }
}
