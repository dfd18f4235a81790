/*
 * Sizes a HUD life bar for one player slot, or for the boss in slot 3, and slides the bar down
 * into place when the scene starts. Start hides slots the game mode doesn't use, tints the bar,
 * and moves slot 2 in two-player games. It then records the original scale and position before
 * lifting the bar 150 units. When hudType is 2, Update shrinks the bar's x scale to the health
 * fraction, and on every frame it eases the bar back toward its recorded position.
 */
using UnityEngine;

public class lifebar_player_boss : MonoBehaviour {

	public int playerDisplay = 0;
	public int hudType = 0;

	float orig_x;
	float orig_y;

	Vector3 orig_pos;

	bool anim_state = true;

	game_manager_boss manager;
	RectTransform rect;

	void Start() {

		rect = gameObject.GetComponent<RectTransform>();

		manager = GameObject.Find("game_manager_boss").GetComponent<game_manager_boss>();

		GameObject gm = GameObject.Find ("gamemode_manager");
		// Slot 2 is hidden outside team battles and slot 3 is hidden when advItemType is 3;
		// without a gamemode_manager, neither slot is hidden here.
		if(playerDisplay == 2 && gm && !gm.GetComponent<gamemodes>().isTeamBattle) {
			gameObject.SetActive(false);
			return;
		}

		if(playerDisplay == 3 && gm && gm.GetComponent<gamemodes>().advItemType == 3) {
			gameObject.SetActive(false);
			return;
		}

		if(hudType == 0) {
			// Without a gamemode manager, fixed red and blue are used for slots 1 and 2.
			if(!gm) {
				if(playerDisplay == 1)
					GetComponent<SpriteRenderer>().color = new Color(1f,0f,0f);
				else if(playerDisplay == 2)
					GetComponent<SpriteRenderer>().color = new Color(0f,0f,1f);
			} else {
				if(playerDisplay < 3) {
					GetComponent<SpriteRenderer>().color = options_manager.playerColors[playerDisplay];
				}
			}
		}

		if(manager.players == 2 && playerDisplay == 2) {
			if(hudType == 2) {
				transform.localPosition = new Vector3(355, transform.localPosition.y, transform.localPosition.z);
			} else {
				transform.localPosition = new Vector3(400, transform.localPosition.y, transform.localPosition.z);
			}
		}

		// The scale is recorded before any health scaling, so orig_x stays the full-health width.
		orig_x = rect.localScale.x;
		orig_y = rect.localScale.y;

		orig_pos = transform.localPosition;
		transform.localPosition = new Vector3(transform.localPosition.x, transform.localPosition.y + 150, transform.localPosition.z);
	}

	void Update() {

		if(hudType == 2) {
			if(playerDisplay != 3) {
				GameObject player = manager.playerObjects[playerDisplay];
				
				if(!player) {
					rect.localScale = new Vector3(0f, orig_y, 1f);
					return;
				}
				
				float hp = player.GetComponent<arena_crate_controller>().Health;
				if(hp < 0)
					hp = 0;
				
				float hp_max = player.GetComponent<arena_crate_controller>().maxHealth;
				if(hp > hp_max)
					hp = hp_max;
				
				// Health is clamped to 0..max first; for example, orig_x 2 with hp 30 of 120 gives
				// an x scale of 0.5.
				float mod_x_size = orig_x * (hp / hp_max);
				
				rect.localScale = new Vector3(mod_x_size, rect.localScale.y, rect.localScale.z);
			} else {
				
				// get boss object
				boss_papu_object player = manager.bossObject;
				
				// if object not found empty the bar and exit
				if(!player) {
					rect.localScale = new Vector3(0f, orig_y, 1f);
					return;
				}
				
				// boss HP / Max
				float hp = player.Health;
				if(hp < 0)
					hp = 0;
				
				float hp_max = player.maxHealth;
				if(hp > hp_max)
					hp = hp_max;
				
				// set X size
				float mod_x_size = orig_x * (hp / hp_max);
				
				rect.localScale = new Vector3(mod_x_size, rect.localScale.y, rect.localScale.z);
				
			}
		}

		// Slides at 250 units per second until it reaches orig_pos, after which the flag stops
		// further movement.
		if(anim_state) {
			transform.localPosition = Vector3.MoveTowards(transform.localPosition, orig_pos, 250 * Time.deltaTime);
			if(transform.localPosition == orig_pos)
				anim_state = false;
		}

	}

}
