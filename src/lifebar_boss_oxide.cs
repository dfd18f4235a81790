/*
 * Drives one HUD bar in the oxide boss fight: playerDisplay 1 or 2 follows that player slot, and 3
 * follows the boss. Start hides bars that don't apply, tints player bars and moves the second bar
 * when there are two players. It also raises the bar 150 units above its place, and Update slides
 * it back at 250 units per second, taking about 0.6 seconds.
 */
using UnityEngine;
using UnityEngine.UI;



public class lifebar_boss_oxide : MonoBehaviour {

	public int playerDisplay;
	public int hudType = 0;
	
	bool anim_state = true;
	Vector3 orig_pos;
	float orig_x;
	float orig_y;
	
	game_manager_boss_oxide manager;
	gamemodes gm_man;
	
	void Start () {
		manager = GameObject.Find("game_manager_boss_oxide").GetComponent<game_manager_boss_oxide>();
		gm_man = GameObject.Find("gamemode_manager").GetComponent<gamemodes>();
		
		// With advItemType 3, only player bars remain; the slot 2 bar also needs a team battle.
		if (gm_man.advItemType == 3 && playerDisplay != 1 && playerDisplay != 2) {
			gameObject.SetActive(false);
			return;
		}
		if (playerDisplay == 2 && !gm_man.isTeamBattle) {
			gameObject.SetActive(false);
			return;
		}
		
		// The tint applies only to type 0 player bars.
		if (hudType == 0 && playerDisplay < 3) {
			GetComponent<SpriteRenderer>().color = options_manager.playerColors[playerDisplay];
		}
		
		if (manager.players == 2 && playerDisplay == 2) {
			if (hudType == 2)
				transform.localPosition = new Vector3(355, transform.localPosition.y, transform.localPosition.z);
			else
				transform.localPosition = new Vector3(400, transform.localPosition.y, transform.localPosition.z);
		}
		
		// Full width is remembered so health can scale it.
		orig_x = GetComponent<RectTransform>().localScale.x;
		orig_y = GetComponent<RectTransform>().localScale.y;
		
		orig_pos = transform.localPosition;
		transform.localPosition = new Vector3(transform.localPosition.x, (transform.localPosition.y + 150), transform.localPosition.z);
	}
	
	void Update(){
		// Only bar type 2 tracks health: width is orig_x times health over maxHealth, with health
		// clamped to 0..maxHealth, so 6 of 8 health gives 0.75 of full width; a missing object
		// collapses it to zero.
		if (hudType == 2) {
			
			//for only one ball
			if(playerDisplay != 3){
				GameObject p = manager.playerObjects[playerDisplay];
				if(!p){
					GetComponent<RectTransform>().localScale = new Vector3(0, orig_y, 1);
					return;
				}
			
				float health = p.GetComponent<arena_balls_controller>().Health;
				if (health < 0)
					health = 0;
				
				float maxHealth = p.GetComponent<arena_balls_controller>().maxHealth;
				
				if (health > maxHealth)
					health = maxHealth;
				
				float final_x = orig_x * (health / maxHealth);
				
				GetComponent<RectTransform>().localScale = new Vector3(final_x,GetComponent<RectTransform>().localScale.y,GetComponent<RectTransform>().localScale.z);
			}else{
				GameObject p = manager.bossObject;
				if(!p){
					GetComponent<RectTransform>().localScale = new Vector3(0, orig_y, 1);
					return;
				}
			
				float health = p.GetComponent<arena_balls_controller>().Health;
				if (health < 0)
					health = 0;
				
				float maxHealth = p.GetComponent<arena_balls_controller>().maxHealth;
				
				if (health > maxHealth)
					health = maxHealth;
				
				float final_x = orig_x * (health / maxHealth);
				
				GetComponent<RectTransform>().localScale = new Vector3(final_x,GetComponent<RectTransform>().localScale.y,GetComponent<RectTransform>().localScale.z);
			}
		}
		
		if (anim_state) {
			transform.localPosition = Vector3.MoveTowards(transform.localPosition, orig_pos, 250 * Time.deltaTime);
			
			if (transform.localPosition == orig_pos) {
				anim_state = false;
			}
		}
	}
	
}
