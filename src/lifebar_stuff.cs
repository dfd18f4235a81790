/*
 * Draws one player's lifebar as a GUITexture. OnGUI places and sizes it from the current screen
 * size for slots 1 to 4. Start hides it when the slot exceeds game_manager's player count and
 * tints type-0 bars by slot. For hudType 2, Update shrinks the width to the player's health
 * fraction.
 */
using UnityEngine;

public class lifebar_stuff : MonoBehaviour {
	public int playerDisplay;
	public int hudType;
	
	void OnGUI () {
		if(playerDisplay == 1) {
			// Integer division is used throughout. At 1920x1080 the bar is 128 wide and 25 high at
			// y 918; its x is 192, 512, 1280 or 1600 for slots 1 to 4.
			GetComponent<GUITexture>().pixelInset = new Rect(((Screen.width / 6)-(Screen.width/15)),(Screen.height-(Screen.height/8)-(Screen.height / 40)),(Screen.width/15),(Screen.width/75));
		}
		else if(playerDisplay == 2) {
			GetComponent<GUITexture>().pixelInset = new Rect(((Screen.width / 6)-(Screen.width/15))+(Screen.width / 6),(Screen.height-(Screen.height/8)-(Screen.height / 40)),(Screen.width/15),(Screen.width/75));
		}
		else if(playerDisplay == 3) {
			GetComponent<GUITexture>().pixelInset = new Rect((Screen.width)-((Screen.width / 6)+(Screen.width / 6)),(Screen.height-(Screen.height/8)-(Screen.height / 40)),(Screen.width/15),(Screen.width/75));
		}
		else if(playerDisplay == 4) {
			GetComponent<GUITexture>().pixelInset = new Rect((Screen.width)-(Screen.width / 6),(Screen.height-(Screen.height/8)-(Screen.height / 40)),(Screen.width/15),(Screen.width/75));
		}
	}
	
	void Start () {
		GameObject man = GameObject.Find("game_manager");
		// Slots beyond the round's player count are deactivated before any tinting.
		if(man.GetComponent<round_behaviour>().players < playerDisplay) {
			gameObject.SetActive(false);
			return;
		}
		
		if(hudType == 0) {
			// Only hudType 0 is tinted: red, blue, green and yellow for slots 1 to 4.
			if(playerDisplay == 1) {
				GetComponent<GUITexture>().color = new Color(0.75f,0.0f,0.0f);
			}
			else if(playerDisplay == 2) {
				GetComponent<GUITexture>().color = new Color(0.0f,0.0f,0.75f);
			}
			else if(playerDisplay == 3) {
				GetComponent<GUITexture>().color = new Color(0.0f,0.75f,0.0f);
			}
			else if(playerDisplay == 4) {
				GetComponent<GUITexture>().color = new Color(0.75f,0.75f,0.0f);
			}
		}
	}
	
	void Update () {
		if(hudType == 2) {
			GameObject man = GameObject.Find("game_manager");
			GameObject char_obj = man.GetComponent<round_behaviour>().playerObjects[playerDisplay];
			Rect pin = new Rect(GetComponent<GUITexture>().pixelInset);
			// With no player object, the width becomes 0 while x, y and height are kept.
			if(!char_obj) {
				GetComponent<GUITexture>().pixelInset = new Rect(pin.x,pin.y,0,pin.height);
				return;
			}
			
			float hp = char_obj.GetComponent<arena_crate_controller>().Health;
			// Health is clamped to between 0 and maxHealth before dividing; for example, 30 of 100
			// at 1920 wide gives 128 × 0.3 = 38.4.
			if(hp < 0f) { hp = 0f; }
			float hp_max = char_obj.GetComponent<arena_crate_controller>().maxHealth;
			if(hp > hp_max) {
				hp = hp_max;
			}
			float size_full = (Screen.width/15);
			float size_now = size_full * (hp / hp_max);
			GetComponent<GUITexture>().pixelInset = new Rect(pin.x,pin.y,size_now,pin.height);
		}
	}
}
