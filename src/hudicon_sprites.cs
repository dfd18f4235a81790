/*
 * Shows one player's character icon on the HUD. Start looks for a round or boss manager object by
 * name, in a fixed order, and the first one found decides three things: whether this slot is
 * hidden, whether it moves to the two-player position, and which component's Character array gives
 * the character. For royale rounds the character comes from gamemode_manager instead. The icon
 * sprite comes from char_info.GetIcon using a costume read from gamemode_manager. When animate is
 * set, Start moves the icon 150 units off its resting spot and Update slides it back.
 */
using UnityEngine;

public class hudicon_sprites : MonoBehaviour {
	/// <summary>
	/// Player slot shown by this icon; it is used directly as the index into the managers'
	/// Character arrays and into the gamemodes arrays. Slot 0 gets no sprite assigned.
	/// </summary>
	public int playerDisplay;
	/// <summary>
	/// Resting position, recorded in Start after any two-player shift; Update slides the icon back
	/// here.
	/// </summary>
	public Vector3 orig_pos;
	/// <summary>
	/// Stays true until the slide reaches orig_pos, then Update stops moving the icon.
	/// </summary>
	bool anim_state = true;
	public bool animate = true;
	
	void Start () {
		GameObject man; int which_man = 0;
		//used for team battle
		GameObject meh = GameObject.Find( "gamemode_manager" );
		man = GameObject.Find("game_manager");
		// Hides slots beyond the player count; with 3 players, slot 4 is deactivated.
		if(man && man.GetComponent<round_behaviour>().players < playerDisplay) {
			gameObject.SetActive(false);
			return;
		}
		// Each fallback below runs only when the previous name was not found. which_man records
		// which manager matched (0 to 12) so that the character lookup further down reads the
		// matching component type.
		if(!man) {
			man = GameObject.Find("round_manager_balls");
			if(man && man.GetComponent<round_manager_balls>().players < playerDisplay) {
				gameObject.SetActive(false);
				return;
			}
			
			if(man) {
				if(man.GetComponent<round_manager_balls>().players == 2 && playerDisplay == 2) {
					// With exactly two players, slot 2 moves to x 400 and keeps its y and z.
					transform.localPosition = new Vector3(400,transform.localPosition.y,transform.localPosition.z);
				}
				which_man = 1;
			}
			else if(!man) {
				which_man = 2;
				man = GameObject.Find("game_manager_boss");
				// Boss rounds make no player-count check here: slot 2 is hidden unless gamemodes
				// reports a team battle.
				if(man && playerDisplay == 2 && !meh.GetComponent<gamemodes>().isTeamBattle) {
					gameObject.SetActive(false);
					return;
				}
				
				if(!man) {
					which_man = 3;
					man = GameObject.Find("game_manager_boss_oxide");
					if(man && playerDisplay == 2 && !meh.GetComponent<gamemodes>().isTeamBattle) {
						gameObject.SetActive(false);
						return;
					}
					
					if(!man) {
						which_man = 4;
						man = GameObject.Find("round_manager_ring");
						if(man && man.GetComponent<round_manager_ring>().players < playerDisplay) {
							gameObject.SetActive(false);
							return;
						}
						
						if(man) {
							if(man.GetComponent<round_manager_ring>().players == 2 && playerDisplay == 2) {
								transform.localPosition = new Vector3(400,transform.localPosition.y,transform.localPosition.z);
							}
							which_man = 4;
						}
						else if(!man) {
							which_man = 5;
							man = GameObject.Find("round_manager_mallet");
							if(man && man.GetComponent<round_manager_mallet>().players < playerDisplay) {
								gameObject.SetActive(false);
								return;
							}
							
							if(man) {
								if(man.GetComponent<round_manager_mallet>().players == 2 && playerDisplay == 2) {
									transform.localPosition = new Vector3(400,transform.localPosition.y,transform.localPosition.z);
								}
								which_man = 5;
							}
							else if(!man) {
								which_man = 6;
								man = GameObject.Find("round_manager_polar");
								if(man && man.GetComponent<round_manager_polar>().players < playerDisplay) {
									gameObject.SetActive(false);
									return;
								}
								
								if(man) {
									if(man.GetComponent<round_manager_polar>().players == 2 && playerDisplay == 2) {
										transform.localPosition = new Vector3(400,transform.localPosition.y,transform.localPosition.z);
									}
									which_man = 6;
								}
								else if(!man) {
									which_man = 7;
									man = GameObject.Find("round_manager_boss_bearminator");
									if(man && playerDisplay == 2 && !meh.GetComponent<gamemodes>().isTeamBattle) {
										gameObject.SetActive(false);
										return;
									}
									
									if(!man) {
										which_man = 8;
										man = GameObject.Find("round_manager_pogo");
										if(man && man.GetComponent<round_manager_pogo>().players < playerDisplay) {
											gameObject.SetActive(false);
											return;
										}
										
										if(man) {
											if(man.GetComponent<round_manager_pogo>().players == 2 && playerDisplay == 2) {
												transform.localPosition = new Vector3(400,transform.localPosition.y,transform.localPosition.z);
											}
											which_man = 8;
										}
										else if(!man) {
											which_man = 9;
											man = GameObject.Find("round_manager_rave");
											if(man && man.GetComponent<round_manager_rave>().players < playerDisplay) {
												gameObject.SetActive(false);
												return;
											}
											
											if(man) {
												if(man.GetComponent<round_manager_rave>().players == 2 && playerDisplay == 2) {
													transform.localPosition = new Vector3(400,transform.localPosition.y,transform.localPosition.z);
												}
												which_man = 9;
											}
											else if(!man) {
												which_man = 10;
												man = GameObject.Find("round_manager_dragon");
												if(man && man.GetComponent<round_manager_dragon>().players < playerDisplay) {
													gameObject.SetActive(false);
													return;
												}
												
												if(man) {
													if(man.GetComponent<round_manager_dragon>().players == 2 && playerDisplay == 2) {
														transform.localPosition = new Vector3(400,transform.localPosition.y,transform.localPosition.z);
													}
													which_man = 10;
												}
												else if(!man) {
													which_man = 11;
													// round_manager_safe gets no player-count check and
													// no two-player shift.
													man = GameObject.Find("round_manager_safe");
													
													if(!man) {
														which_man = 12;
														man = GameObject.Find("round_manager_royale");
														// Royale takes the player count from
														// gamemodes.playerCount, not from a manager field.
														if(man && meh.GetComponent<gamemodes>().playerCount < playerDisplay) {
															gameObject.SetActive(false);
															return;
														}
														
														if(!man) {
															Debug.LogError("ADD NEW MANAGER TO HUD ICON SCRIPT!");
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
				}
			}
		}
		else {
			if(man.GetComponent<round_behaviour>().players == 2 && playerDisplay == 2) {
				transform.localPosition = new Vector3(400,transform.localPosition.y,transform.localPosition.z);
			}
		}
		// Reached with no manager when every name lookup failed, so the icon is hidden.
		if(!man) {
			gameObject.SetActive(false);
			return;
		}
		// Captured before the 150 upward offset, so the icon starts above its slot and drops into
		// place.
		orig_pos = transform.localPosition;
		if(animate) {
			transform.localPosition = new Vector3(transform.localPosition.x,transform.localPosition.y + 150, transform.localPosition.z);
		}
		
		// Slot 0 keeps the slide set up above but returns before any sprite is assigned.
		if(playerDisplay == 0) {
			return;
		}
		int _char = 0;
		if(which_man == 0) {
			_char = man.GetComponent<round_behaviour>().Character[playerDisplay];
		}
		else if(which_man == 1) {
			_char = man.GetComponent<round_manager_balls>().Character[playerDisplay];
		}
		else if(which_man == 2) {
			_char = man.GetComponent<game_manager_boss>().Character[playerDisplay];
		}
		else if(which_man == 3) {
			_char = man.GetComponent<game_manager_boss_oxide>().Character[playerDisplay];
		}
		else if(which_man == 4) {
			_char = man.GetComponent<round_manager_ring>().Character[playerDisplay];
		}
		else if(which_man == 5) {
			_char = man.GetComponent<round_manager_mallet>().Character[playerDisplay];
		}
		else if(which_man == 6) {
			_char = man.GetComponent<round_manager_polar>().Character[playerDisplay];
		}
		else if(which_man == 7) {
			_char = man.GetComponent<round_manager_boss_bearminator>().Character[playerDisplay];
		}
		else if(which_man == 8) {
			_char = man.GetComponent<round_manager_pogo>().Character[playerDisplay];
		}
		else if(which_man == 9) {
			_char = man.GetComponent<round_manager_rave>().Character[playerDisplay];
		}
		else if(which_man == 10) {
			_char = man.GetComponent<round_manager_dragon>().Character[playerDisplay];
		}
		else if(which_man == 11) {
			_char = man.GetComponent<round_manager_safe>().Character[playerDisplay];
		}
		else if(which_man == 12) {
			_char = meh.GetComponent<gamemodes>().playerChars[playerDisplay];
			// GetIcon receives _char-1, so values below 1 are raised to 1, which maps to icon
			// index 0.
			if(_char < 1) { _char = 1; }
			GetComponent<SpriteRenderer>().sprite = char_info.GetIcon(_char-1,meh.GetComponent<gamemodes>().playerCostumes[playerDisplay]);
			
			// Slots 3 and 4 in royale end up at orig_pos +150 -300, that is 150 below their slot,
			// so they slide up instead of down.
			if(animate && playerDisplay >= 3) {
				transform.localPosition = new Vector3(transform.localPosition.x,transform.localPosition.y - 300, transform.localPosition.z);
			}
			
			return;
		}
		// Icon index is one less than the character value; for example, character 3 maps to icon
		// 2, using that slot's costume.
		GetComponent<SpriteRenderer>().sprite = char_info.GetIcon(_char-1,meh.GetComponent<gamemodes>().playerCostumes[playerDisplay]);
	}
	
	void Update () {
		if(animate && anim_state) {
			// Moves at 250 units per second, so the 150-unit offset takes 0.6 s; the equality
			// check then ends the slide.
			transform.localPosition = Vector3.MoveTowards(transform.localPosition, orig_pos, 250 * Time.deltaTime);
			if(transform.localPosition == orig_pos) {
				anim_state = false;
			}
		}
	}
}
