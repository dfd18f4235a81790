/*
 * Sprite version of the lifebar. It scales the sprite's x to a fraction read each frame from one
 * of four managers, chosen by hudType. Start finds the first manager present among game_manager,
 * round_manager_polar, round_manager_safe and round_manager_royale, hiding slots beyond that
 * round's player count. It then tints type-0 bars and applies the two-player x shift. Next it
 * records the full scale and resting position and offsets the bar 150 units up or down. Update
 * fills the bar and slides it back toward its resting position.
 */
using UnityEngine;

public class lifebar_stuff_sprites : MonoBehaviour {
	public int playerDisplay;
	public int hudType;
	/// <summary>
	/// Scale at full value; orig_x times the fraction gives the current width.
	/// </summary>
	float orig_x; float orig_y;
	Vector3 orig_pos;
	GameObject manager;
	public bool flip_anim;
	bool anim_state = true;
	public bool Animate = true;
	
	void Start () {
		manager = GameObject.Find("game_manager");
		// Each later name is tried only if the earlier one was missing; round_manager_safe gets no
		// player-count check.
		if(manager && manager.GetComponent<round_behaviour>().players < playerDisplay) {
			gameObject.SetActive(false);
			return;
		}
		
		if(!manager) {
			manager = GameObject.Find("round_manager_polar");
			if(manager && manager.GetComponent<round_manager_polar>().players < playerDisplay) {
				gameObject.SetActive(false);
				return;
			}
			
			if(!manager) {
				manager = GameObject.Find("round_manager_safe");
				if(!manager) {
					manager = GameObject.Find("round_manager_royale");
					// Royale reads its player count from gamemodes rather than from the manager.
					if(manager && GameObject.Find("gamemode_manager").GetComponent<gamemodes>().playerCount < playerDisplay) {
						gameObject.SetActive(false);
						return;
					}
				}
			}
		}
		
		if(hudType == 0) {
			GameObject gman = GameObject.Find("gamemode_manager");
			// Without gamemode_manager, type-0 bars use fixed red, blue, green and yellow for
			// slots 1 to 4; otherwise the colour comes from options_manager.playerColors, indexed
			// by slot.
			if(!gman) {
				if(playerDisplay == 1) {
					GetComponent<SpriteRenderer>().color = new Color(1.0f,0.0f,0.0f);
				}
				else if(playerDisplay == 2) {
					GetComponent<SpriteRenderer>().color = new Color(0.0f,0.0f,1.0f);
				}
				else if(playerDisplay == 3) {
					GetComponent<SpriteRenderer>().color = new Color(0.0f,1.0f,0.0f);
				}
				else if(playerDisplay == 4) {
					GetComponent<SpriteRenderer>().color = new Color(1.0f,1.0f,0.0f);
				}
			}
			else {
				GetComponent<SpriteRenderer>().color = options_manager.playerColors[playerDisplay];
			}
		}
		
		// With two players, slot 2 moves to x 355 if it is the bar type for that manager (2 for
		// round_behaviour, 3 for polar), or to x 400 otherwise.
		if(manager.GetComponent<round_behaviour>() && manager.GetComponent<round_behaviour>().players == 2 && playerDisplay == 2) {
			if(hudType == 2) {
				transform.localPosition = new Vector3(355,transform.localPosition.y,transform.localPosition.z);
			}
			else {
				transform.localPosition = new Vector3(400,transform.localPosition.y,transform.localPosition.z);
			}
		}
		else if(manager.GetComponent<round_manager_polar>() && manager.GetComponent<round_manager_polar>().players == 2 && playerDisplay == 2) {
			if(hudType == 3) {
				transform.localPosition = new Vector3(355,transform.localPosition.y,transform.localPosition.z);
			}
			else {
				transform.localPosition = new Vector3(400,transform.localPosition.y,transform.localPosition.z);
			}
		}
		
		// Recorded after the two-player shift, so the slide returns to the shifted position.
		orig_x = transform.localScale.x;
		orig_y = transform.localScale.y;
		orig_pos = transform.localPosition;
		if(Animate) {
			// flip_anim makes the bar start 150 below its slot instead of above it.
			if(!flip_anim) {
				transform.localPosition = new Vector3(transform.localPosition.x,transform.localPosition.y + 150, transform.localPosition.z);
			}
			else {
				transform.localPosition = new Vector3(transform.localPosition.x,transform.localPosition.y - 150, transform.localPosition.z);
			}
		}
		else {
			// Without animation, the slide in Update never runs.
			anim_state = false;
		}
	}
	
	void Update () {
		if(hudType == 2) {
			GameObject char_obj = manager.GetComponent<round_behaviour>().playerObjects[playerDisplay];
			if(!char_obj) {
				// Collapses the bar to zero width and z scale 1; the return also skips this
				// frame's slide step.
				transform.localScale = new Vector3(0f,orig_y,1f);
				return;
			}
			
			float hp = char_obj.GetComponent<arena_crate_controller>().Health;
			if(hp < 0f) { hp = 0f; }
			float hp_max = char_obj.GetComponent<arena_crate_controller>().maxHealth;
			if(hp > hp_max) {
				hp = hp_max;
			}
			// The fraction is clamped to between 0 and 1 first; for example, 45 of 60 health with
			// orig_x 2 gives a width of 1.5.
			float size_now = orig_x * (hp / hp_max);
			transform.localScale = new Vector3(size_now,transform.localScale.y,transform.localScale.z);
		}
		if(hudType == 3) {
			// hudType 3 shows the polar player's charge against maxCharge instead of health.
			GameObject bat_obj = manager.GetComponent<round_manager_polar>().playerObjects[playerDisplay];
			if(!bat_obj) {
				transform.localScale = new Vector3(0f,orig_y,1f);
				return;
			}
			
			float chrg = bat_obj.GetComponent<arena_polar_controller>().charge;
			if(chrg < 0f) { chrg = 0f; }
			float chrg_mx = bat_obj.GetComponent<arena_polar_controller>().maxCharge;
			if(chrg > chrg_mx) {
				chrg = chrg_mx;
			}
			float size_now = orig_x * (chrg / chrg_mx);
			transform.localScale = new Vector3(size_now,transform.localScale.y,transform.localScale.z);
		}
		if(hudType == 4) {
			float hp = manager.GetComponent<round_manager_safe>().Character_Health[playerDisplay];
			// Zero or negative health empties the bar and returns early.
			if(hp <= 0f) {
				transform.localScale = new Vector3(0f,orig_y,1f);
				return;
			}
			
			if(hp < 0f) { hp = 0f; }
			float hp_max = manager.GetComponent<round_manager_safe>().Character_MaxHealth;
			if(hp > hp_max) {
				hp = hp_max;
			}
			float size_now = orig_x * (hp / hp_max);
			transform.localScale = new Vector3(size_now,transform.localScale.y,transform.localScale.z);
		}
		
		if(hudType == 5) {
			// The royale playerObjects array is read zero-based, so slot 1 reads index 0; the
			// other managers are indexed by the slot directly.
			GameObject char_obj = manager.GetComponent<round_manager_royale>().playerObjects[playerDisplay-1];
			if(!char_obj) {
				transform.localScale = new Vector3(0f,orig_y,1f);
				return;
			}
			
			float hp = char_obj.GetComponent<arena_crate_controller>().Health;
			if(hp < 0f) { hp = 0f; }
			float hp_max = char_obj.GetComponent<arena_crate_controller>().maxHealth;
			if(hp > hp_max) {
				hp = hp_max;
			}
			float size_now = orig_x * (hp / hp_max);
			transform.localScale = new Vector3(size_now,transform.localScale.y,transform.localScale.z);
		}
		
		if(anim_state) {
			// Slides at 250 units per second, so the 150 offset closes in 0.6 s.
			transform.localPosition = Vector3.MoveTowards(transform.localPosition, orig_pos, 250 * Time.deltaTime);
			if(transform.localPosition == orig_pos) {
				anim_state = false;
			}
		}
	}
}
