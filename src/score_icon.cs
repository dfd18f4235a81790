/*
 * Shows the character icon for one player slot on the score display. Start finds which round
 * manager is present and hides the object if that manager has fewer players than playerDisplay. It
 * then reads the slot's character from the manager's Character array and gets the sprite from
 * char_info.GetIcon. The costume comes from gamemodes when "gamemode_manager" exists and is 0
 * otherwise. All of this happens once in Start.
 */
using UnityEngine;

public class score_icon : MonoBehaviour {

	/// <summary>
	/// Compared against the manager's player count and used directly as the index into Character
	/// and playerCostumes.
	/// </summary>
	public int playerDisplay;
	public Sprite[] icons;


	// Use this for initialization
	void Start () {

		//Retrieve number of and characters chosen from Game Manager
		GameObject gameManager = GameObject.Find("game_manager");
		// Records which manager matched, numbered 0 to 8 in search order; the character lookup
		// below repeats that numbering to pick the component type.
		int gMode = 0;


		// Example: with players at 2, the icon for slot 3 is hidden while slots 1 and 2 stay.
		if(gameManager){//Normal
			if (gameManager.GetComponent<round_behaviour>().players < playerDisplay){
					gameObject.SetActive(false);
				return;
			}
		}else{
			gameManager = GameObject.Find("round_manager_balls");
			if(gameManager){
				gMode = 1;
				if (gameManager.GetComponent<round_manager_balls>().players < playerDisplay){
					gameObject.SetActive(false);
				return;
				}
			}else{
				gameManager = GameObject.Find("round_manager_ring");
				if(gameManager){
					gMode = 2;
					if (gameManager.GetComponent<round_manager_ring>().players < playerDisplay){
					gameObject.SetActive(false);
				return;
				}
				}else{
					gameManager = GameObject.Find("round_manager_mallet");
					if(gameManager){
						gMode = 3;
						if (gameManager.GetComponent<round_manager_mallet>().players < playerDisplay){
							gameObject.SetActive(false);
							return;
						}
					}else{
						gameManager = GameObject.Find("game_manager_boss_oxide");
						if(gameManager){
							gMode = 4;
							if (gameManager.GetComponent<game_manager_boss_oxide>().players < playerDisplay){
								gameObject.SetActive(false);
							return;
							}
						}else{
							gameManager = GameObject.Find("round_manager_polar");
							if(gameManager){
								gMode = 5;
								if (gameManager.GetComponent<round_manager_polar>().players < playerDisplay){
									gameObject.SetActive(false);
								return;
								}
							}else{
								gameManager = GameObject.Find("round_manager_pogo");
								if(gameManager){
									gMode = 6;
									if (gameManager.GetComponent<round_manager_pogo>().players < playerDisplay){
										gameObject.SetActive(false);
									return;
									}
								}else{
									gameManager = GameObject.Find("round_manager_rave");
									if(gameManager){
										gMode = 7;
										if (gameManager.GetComponent<round_manager_rave>().players < playerDisplay){
											gameObject.SetActive(false);
										return;
										}
									}else{
										// If this last name is also missing, gameManager ends up
										// null.
										gameManager = GameObject.Find("round_manager_dragon");
										if(gameManager){
											gMode = 8;
										if (gameManager.GetComponent<round_manager_dragon>().players < playerDisplay){
											gameObject.SetActive(false);
										return;
										}
										}
									}
								}
							}
						}
					}
				}
			}
		}
		
		// When none of the searched managers exists, the sprite is left unchanged and the object
		// stays active.
		if(!gameManager){
			return;
		}
		//Get character
		int selectedCharacter = 0;
		// Every gMode from 0 to 8 has a branch, so selectedCharacter is always set once a manager
		// was found.
		if(gMode == 0){
			selectedCharacter = gameManager.GetComponent<round_behaviour>().Character[playerDisplay];
		}else if(gMode == 1){
			selectedCharacter = gameManager.GetComponent<round_manager_balls>().Character[playerDisplay];
		}else if(gMode == 2){
			selectedCharacter = gameManager.GetComponent<round_manager_ring>().Character[playerDisplay];
		}else if(gMode == 3){
			selectedCharacter = gameManager.GetComponent<round_manager_mallet>().Character[playerDisplay];
		}else if(gMode == 4){
			selectedCharacter = gameManager.GetComponent<game_manager_boss_oxide>().Character[playerDisplay];
		}else if(gMode == 5){
			selectedCharacter = gameManager.GetComponent<round_manager_polar>().Character[playerDisplay];
		}else if(gMode == 6){
			selectedCharacter = gameManager.GetComponent<round_manager_pogo>().Character[playerDisplay];
		}else if(gMode == 7){
			selectedCharacter = gameManager.GetComponent<round_manager_rave>().Character[playerDisplay];
		}else if(gMode == 8){
			selectedCharacter = gameManager.GetComponent<round_manager_dragon>().Character[playerDisplay];
		}
		
		//Retrieve the correct costume
		if(GameObject.Find("gamemode_manager")){
			gamemodes gm = GameObject.Find("gamemode_manager").GetComponent<gamemodes>();
			// The character number is passed minus one, so character 1 maps to icon index 0.
			GetComponent<SpriteRenderer>().sprite = char_info.GetIcon(selectedCharacter-1, gm.playerCostumes[playerDisplay]);
		}else{
			GetComponent<SpriteRenderer>().sprite = char_info.GetIcon(selectedCharacter-1, 0);
		}
		
	}
	
	// Update is called once per frame
	void Update () {
	}
}
