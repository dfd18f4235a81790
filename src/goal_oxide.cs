/*
 * Handles a goal scored in the oxide boss arena: plays the goal sound, then damages both player
 * slots when owner_player is set, or otherwise the boss while won is still 0. When advItemType is
 * 3, a goal against the boss passes -1 instead of 1 to DamagePlayer.
 */
using UnityEngine;

public class goal_oxide : MonoBehaviour {

	public bool owner_player;
	
	void Start () {
		GetComponent<AudioSource>().volume = GetComponent<AudioSource>().volume * options_manager.sfxVolume * options_manager.masterVolume;
	}
	
	public void Snd_Goal () {
		GetComponent<AudioSource>().Play();
		
		game_manager_boss_oxide manager = GameObject.Find("game_manager_boss_oxide").GetComponent<game_manager_boss_oxide>();
		gamemodes gm_man = GameObject.Find("gamemode_manager").GetComponent<gamemodes>();
		int dir = 1;
		if (gm_man && gm_man.advItemType == 3 && !owner_player)
			dir = -1;
		
		if (owner_player) {
			if (manager && manager.players >= 1 && manager.playerObjects[1])
				manager.playerObjects[1].GetComponent<arena_balls_controller>().DamagePlayer(dir);
			
			if (manager && manager.players >= 1 && manager.playerObjects[2])
				manager.playerObjects[2].GetComponent<arena_balls_controller>().DamagePlayer(dir);
		} else {
			if (manager.bossObject && manager.won == 0)
				manager.bossObject.GetComponent<arena_balls_controller>().DamagePlayer(dir);
		}
	}
}
