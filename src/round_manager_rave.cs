/*
 * Runs one round of a grid-based rhythm battle and restarts it until the match ends. Awake sizes
 * the chain buffers from the arena type and any arcade modifiers, then reads the player setup from
 * the gamemode manager. Start places, configures and freezes each player, then schedules
 * Time_RoundStart, which counts down and hands over control. Each call to Beat grows chains of lit
 * tiles and moves idle players one grid step; the player controllers report back through
 * Check_Tile, Tile_Movement_Target, Stepped_On_Tile and Player_Dance. Update spawns powerups and
 * crates and, once roundStartTimer is -1, polls DecideWin. End_Round stores the result in won and
 * schedules Time_RoundEnd, which either advances the arcade run, quits the arena, or cleans up and
 * calls Start again.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class round_manager_rave : MonoBehaviour
{
	/// <summary>
	/// Countdown stepped once per Time_RoundStart tick. The value -1 means the round is running,
	/// and it is the only state in which Update calls DecideWin. Start sets it back to 5 each
	/// round.
	/// </summary>
	public int roundStartTimer = 5;
	public Rave_Tile[] tiles;
	public Transform[] spawns;
	/// <summary>
	/// Grid position of each player, indexed by player number, with x holding the column and y the
	/// row. Tile_Movement_Target updates it as soon as a move is accepted.
	/// </summary>
	public Vector2[] playerTile;
	public GameObject scorePopPrefab;
	public GameObject[] powerupPrefabs;
	public GameObject cratePrefab;
	public GameObject[] arrowPrefabs;
	public GameObject padlockPrefab;
	public Material evilArrowMaterial;
	public rave_music raveMusic;
	public GameObject boss_healthbar_1;
	
	private Color[] playerColors;
	public AudioClip sfx_fail;
	public AudioClip[] score_sound;
	
	private GameObject[] crates;
	/// <summary>
	/// Ticks left in the end sequence, decremented once per second by Time_RoundEnd. Specific
	/// values (6, 5, 4, 1, 0) trigger scoreboard, sound and restart steps.
	/// </summary>
	public int endtimer;
	public bool round_end;
	/// <summary>
	/// Round result code: 0 while undecided, 1–4 the winning player (team battles use 1 or 3), 5 a
	/// tie, 6 a failure.
	/// </summary>
	public int won;
	private Vector3[] spawnList;
	public bool roundStarting;
	public bool roundEnding;
	
	public GameObject[] Character_prefab;
	public GameObject[] countdown_objects;
	public bool[] charAI;
	private Collider[] hitColliders;
	public int players;
	public int[] Character;
	public int thisPlayer;
	public bool isLocal;
	private bool setUp;
	private float powerupTimer;
	private float crateTimer;
	/// <summary>
	/// Indexed by player number 1–4. Slots for players who were skipped or destroyed stay null, and
	/// every loop over it checks for that.
	/// </summary>
	public GameObject[] playerObjects;
	public bool[] player_ready;
	private int last_spawn;
	public bool passedRound;
	public bool gameEnding;
	public bool isTeamBattle;
	private bool AdvActive;
	private bool instaFail;
	private bool hideCPU;
	private bool timerOff;
	public bool medalMode;
	
	public bool ArcActive;
	/// <summary>
	/// Six modifier names copied from the gamemode manager. CheckMod compares them to exact
	/// strings, so unset (null) slots never match.
	/// </summary>
	public string[] Arc_Mods = new string[6];
	
	private GameObject options;
	
	public bool TT_mode;
	public bool GemMode;
	public bool CrystalMode;
	public bool BossMode;
	
	public bool delayStart = true;
	
	/// <summary>
	/// Index into maxChain and maxActive (0–5). It also selects start health, the crystal-mode
	/// powerup rules and the early return in CrateCheck.
	/// </summary>
	public int arenaType;
	
	public float arrowTimer;
	public float padlockTimer;
	public float blackoutTimer;
	
	public Material tile_Nitro_mat;
	public Material tile_TNT_norm_mat;
	public Material tile_TNT_3_mat;
	public Material tile_TNT_2_mat;
	public Material tile_TNT_1_mat;
	public Material tile_norm_mat;
	
	public GameObject explosion_red_prefab;
	public GameObject explosion_green_prefab;
	
	/// <summary>
	/// beat_chain[slot, step] holds the tile index lit at each step of a chain. beat_pos[slot] is
	/// the next step to fill, where 0 means start a new chain. chain_type[slot] is the tile type
	/// used for every tile in that chain.
	/// </summary>
	private int[,] beat_chain;
	private int[] beat_pos;
	private int[] chain_type;
	
	public bool longBeat;
	
	/// <summary>
	/// Per-arena limits on chain length and on concurrent chains. For example, arena 2 runs 2
	/// chains of up to 5 tiles, and arena 0 runs 3 chains of up to 5.
	/// </summary>
	private int[] maxChain = new int[]{5,4,5,4,3,3};
	private int[] maxActive = new int[]{3,3,2,2,2,2};
	public bool diagonalsAllowed = true;
	
	public AudioClip[] visc_intro;
	public AudioClip[] visc_win;
	public AudioClip[] visc_fail;
	public AudioSource visc_ann;
	public GameObject visc_icon_p2;
	/// <summary>
	/// Per-player flag used only by the COMBO ONLY modifier in Stepped_On_Tile.
	/// </summary>
	public bool[] steppedLast = new bool[5];
	
	public gamemodes gm_manager;

	/// <summary>
	/// Modifier adjustments to maxActive and maxChain must happen before the allocation below,
	/// because the array sizes are fixed from them. For example, arena 0 with MORE CHAINS and LONG
	/// CHAINS allocates 5 chain slots of 7 steps each.
	/// </summary>
	private void Awake()
	{
		gm_manager = GameObject.Find("gamemode_manager").GetComponent<gamemodes>();
		if(BossMode && gm_manager.advActive && gm_manager.advItemType == 1)
		{
			// 1 crate at a time in boss mode with gem crates (more chains will overload, less chains feels too easy)
			maxActive[arenaType] = 1;
		}
		if(BossMode && gm_manager.arcActive)
		{
			ArcActive = true;
			for (int i = 0; i < 6; i++)
			{
				Arc_Mods[i] = gm_manager.modifiers[i];
			}
			if(CheckMod("MORE CHAINS"))
			{
				maxActive[arenaType] += 2;
			}
			if(CheckMod("LONG CHAINS"))
			{
				maxChain[arenaType] += 2;
			}
		}
		
		// All three chain arrays share the first dimension, so beat_pos and chain_type always have
		// one entry per chain slot that Beat walks.
		beat_chain = new int[maxActive[arenaType],maxChain[arenaType]];
		beat_pos = new int[maxActive[arenaType]];
		chain_type = new int[maxActive[arenaType]];
		
		for(int i = 0; i < tiles.Length; i ++)
		{
			tiles[i].renderer.material = new Material(tiles[i].renderer.material); // creates new instance, so other tiles don't change
			if(BossMode)
			{
				// stops tiles from being seen when pulsing
				tiles[i].renderer.material.color = Color.black;
			}
		}
		
		// Size 5 so that player numbers 1–4 can index directly. Start and the grid checks never
		// use slot 0 for a real player.
		playerTile = new Vector2[5];
		isLocal = true;
		
		if(visc_ann)
		{
			visc_ann.volume = 0.9f * options_manager.voiceVolume * options_manager.masterVolume;
			// Random.Range with int arguments excludes the upper bound, so Length-1 never picks
			// the last intro clip. That last clip is the one used for arcade runs just below.
			visc_ann.clip = visc_intro[UnityEngine.Random.Range(0,visc_intro.Length-1)];
			if(gm_manager.arcActive)
			{
				visc_ann.clip = visc_intro[visc_intro.Length-1];
			}
			visc_ann.PlayDelayed(0.5f);
		}

		if(!gm_manager) // Make sure we have a gamemode manager
		{
			players = 0;
			Debug.Log("Gamemode manager not found - can't start game!");
			return;
		}

		// Local play fills the per-player arrays here, so they exist before Start instantiates
		// anyone.
		Local_Starter(); //run this if we are not running a network game
	}
	
	/// <summary>
	/// Linear scan over all six modifier slots with an ordinal string match. It returns false when
	/// no modifiers were copied in.
	/// </summary>
	public bool CheckMod(string mod)
	{
		for (int i = 0; i < 6; i++)
		{
			if(Arc_Mods[i] == mod)
			{
				return true;
			}
		}
		return false;
	}
	
	/// <summary>
	/// Allocates the five-slot per-player arrays and copies character index, prefab and AI flag for
	/// players 1..players, marking each one ready. playerCount must not exceed 4, or the copy runs
	/// past the arrays.
	/// </summary>
	private void Local_Starter()
	{
		GameObject gmm = GameObject.Find("gamemode_manager");
		if(!gmm) // Make sure we have a gamemode manager
		{
			Debug.Log("Gamemode manager not found - can't start game!");
			return;
		}
		players = gmm.GetComponent<gamemodes>().playerCount;
		playerColors = options_manager.playerColors;
		Character_prefab = new GameObject[5];
		Character = new int[5];
		playerObjects = new GameObject[5];
		player_ready = new bool[5];
		charAI = new bool[5];
		thisPlayer = 1;
		for(int i = 1;i < players+1; i++)
		{
			Character[i] = gmm.GetComponent<gamemodes>().playerChars[i];
			Character_prefab[i] = gmm.GetComponent<gamemodes>().playerPrefabs[i];
			charAI[i] = gmm.GetComponent<gamemodes>().playerAI[i];
			player_ready[i] = true;
		}
		
		// Local games skip the ready phase, because Update only checks readiness when isLocal is
		// false, so the ready GUI object is removed.
		GameObject r = GameObject.Find("gui_ready");
		Destroy(r);
		
		// Multiplies the current volume rather than setting it, so this must run only once per
		// scene load. Awake is its only caller.
		GetComponent<AudioSource>().volume = GetComponent<AudioSource>().volume * options_manager.announcerVolume * options_manager.masterVolume;
	}
	
	
	/// <summary>
	/// Rebuilds playerObjects from every Player-tagged object, using each controller's playerUsing
	/// as the slot index.
	/// </summary>
	private void SyncPlayerObjects()
	{
		GameObject[] crs = GameObject.FindGameObjectsWithTag("Player");
		{
			int pid;
			
			for( int i = 0; i < crs.Length; i++)
			{
				pid = crs[i].GetComponent<arena_rave_controller>().playerUsing;
				playerObjects[pid] = crs[i];
			}
		}
	}
	
	/// <summary>
	/// Runs at the start of every round, including restarts through Start. Leftover owner, type and
	/// TNT counters from the previous round are wiped.
	/// </summary>
	private void ClearTiles() // only used on start
	{
		for(int i = 0; i < tiles.Length; i ++)
		{
			tiles[i].owner = 0;
			tiles[i].type = 0;
			tiles[i].counter = 0;
		}
	}
	
	private void Paint_Tile(int row, int col, int player, bool didMove)
	{
	}
	
	/// <summary>
	/// In random mode, collects every inactive tile and triggers one, so at least one inactive tile
	/// must exist. In fixed mode, Find_Tile locates the tile, and -1 is returned without triggering
	/// when no tile sits at that row and column. Both modes return the tile index that Beat stores
	/// in beat_chain.
	/// </summary>
	public int Activate_Tile(int typ = 0, bool isRandom = true, int row = 0, int col = 0)
	{
		if(isRandom) // pick a random empty tile
		{
			List<int> empty_tile_list = new List<int>();
			for(int i = 0; i < tiles.Length; i ++)
			{
				if(!tiles[i].active)
				{
					empty_tile_list.Add(i);
				}
			}
			int rand = UnityEngine.Random.Range(0,empty_tile_list.Count);
			tiles[empty_tile_list[rand]].dyn.TriggerTile(typ);
			return empty_tile_list[rand];
		}
		else // pick a defined empty tile
		{
			int tile_pick = Find_Tile(row, col);
			if(tile_pick >= 0)
			{
				tiles[tile_pick].dyn.TriggerTile(typ);
			}
			return tile_pick;
		}
	}
	
	/// <summary>
	/// Scores the tile under the player only if it is active. The value passed to Heal_Player is
	/// minus the tile's dyn.state, or plus it in medal mode, so a state of 3 passes -3 normally and
	/// +3 in medal mode. Returns whether an active tile was found.
	/// </summary>
	public bool Player_Dance(arena_rave_controller player, int player_id)
	{
		int tile = Find_Tile((int)playerTile[player_id].y,(int)playerTile[player_id].x);
		if(tile >= 0 && tiles[tile].active)
		{
			int score_value = -tiles[tile].dyn.state;
			if(medalMode)
			{
				score_value = tiles[tile].dyn.state;
			}
			player.Heal_Player(score_value);
			if(score_value != 0)
			{
				GameObject pop = Instantiate(scorePopPrefab, player.gameObject.transform.position + Vector3.up * 5.0f, Quaternion.identity) as GameObject;
				// The popup shows the absolute value, so the same number appears whichever sign
				// was applied.
				pop.GetComponent<score_pop>().Set_Text(Mathf.Abs(score_value).ToString(),options_manager.playerColors[player_id]);
			}
			return true;
		}
		return false;
	}
	
	/// <summary>
	/// Applies to every accessible, unlocked tile at that row and column. Types 2 (TNT) and 3
	/// (nitro) swap in the shared trigger material and start the dynamic tile's timer. Any other
	/// type gets a fresh copy of the normal material, so later colour changes stay local to that
	/// tile. The type field is written last, after the visuals.
	/// </summary>
	private void Change_Tile(int row, int col, int type)
	{
		for(int i = 0; i < tiles.Length; i ++)
		{
			if(tiles[i].row == row && tiles[i].col == col && tiles[i].accessible && !tiles[i].locked)
			{
				tiles[i].owner = 0;
				tiles[i].renderer.material.color = Color.white;
				
				if(type == 2) // become d.TNT trigger
				{
					tiles[i].renderer.material = tile_TNT_norm_mat;
					tiles[i].obj.GetComponent<rave_dynamic_tile>().StartTimer(type,row,col);
				}
				else if(type == 3) // become nitro trigger
				{
					tiles[i].renderer.material = tile_Nitro_mat;
					tiles[i].obj.GetComponent<rave_dynamic_tile>().StartTimer(type,row,col);
				}
				else
				{
					tiles[i].renderer.material = new Material(tile_norm_mat);
				}
				tiles[i].type = type;
			}
		}
	}
	
	/// <summary>
	/// Direction codes run clockwise from 0, and rows count down as direction 0 moves: 0 = row-1, 1
	/// = row-1 col+1, 2 = col+1, 3 = row+1 col+1, 4 = row+1, 5 = row+1 col-1, 6 = col-1, 7 = row-1
	/// col-1. For example, a player at column 1, row 8 moving in direction 0 targets row 7. This
	/// table must stay identical to the one in Tile_Movement_Target, because Beat calls both
	/// methods with the same direction.
	/// </summary>
	public bool Check_Tile(int player, int dir) // check the spot the player moves on is accessible, not occupied and not a plain or unplayable tile
	{
		int target_row;
		int target_col;
		bool blockerOn = false;
			
		target_row = (int)playerTile[player].y;
		target_col = (int)playerTile[player].x;
		if(dir == 0)
		{
			target_row--;
		}
		else if(dir == 1)
		{
			target_row--;
			target_col++;
		}
		else if(dir == 2)
		{
			target_col++;
		}
		else if(dir == 3)
		{
			target_col++;
			target_row++;
		}
		else if(dir == 4)
		{
			target_row++;
		}
		else if(dir == 5)
		{
			target_col--;
			target_row++;
		}
		else if(dir == 6)
		{
			target_col--;
		}
		else if(dir == 7)
		{
			target_col--;
			target_row--;
		}
		
		// If no tile has the target coordinates, the loop finishes and the method returns false,
		// so moves off the grid are refused.
		for(int i = 0; i < tiles.Length; i ++)
		{
			if(tiles[i].row == target_row && tiles[i].col == target_col)
			{
				if(!tiles[i].accessible)
				{
					// Player 0 may enter inaccessible tiles. For players 1+, an inaccessible tile
					// refuses the move before the occupancy check.
					if(player != 0) // if it's a p2+ player - unmoveable, block them
					{
						return false;
					}
					else // no checking for debug obj
					{
						return true;
					}
				}
				// Refuses the move if any of players 1–4 currently holds the target cell. Because
				// Tile_Movement_Target claims a destination at once, two players cannot be sent to
				// the same tile in one beat.
				for (int p = 1; p < 5; p++)
				{
					if(playerTile[p].x == target_col && playerTile[p].y == target_row)
					{
						return false;
					}
				}
				if(!blockerOn)
				{
					return true;
				}
			}
		}
		return false;
	}
	
	/// <summary>
	/// Uses the same direction table as Check_Tile. It writes the new cell into playerTile before
	/// the jump animation runs, so later checks treat the player as already there. If no tile
	/// matches, playerTile is left unchanged and Vector3.zero is returned. Beat only calls this
	/// after Check_Tile has passed.
	/// </summary>
	public Vector3 Tile_Movement_Target(int player, int dir) // move on the tiles grid and return position of target tile
	{
		int target_row = (int)playerTile[player].y;
		int target_col = (int)playerTile[player].x;
		if(dir == 0)
		{
			target_row--;
		}
		else if(dir == 1)
		{
			target_row--;
			target_col++;
		}
		else if(dir == 2)
		{
			target_col++;
		}
		else if(dir == 3)
		{
			target_col++;
			target_row++;
		}
		else if(dir == 4)
		{
			target_row++;
		}
		else if(dir == 5)
		{
			target_col--;
			target_row++;
		}
		else if(dir == 6)
		{
			target_col--;
		}
		else if(dir == 7)
		{
			target_col--;
			target_row--;
		}
		
		for(int i = 0; i < tiles.Length; i ++)
		{
			if(tiles[i].row == target_row && tiles[i].col == target_col)
			{
				playerTile[player] = new Vector2(target_col,target_row);
				return tiles[i].transform.position;
			}
		}
		return Vector3.zero;
	}
	
	/// <summary>
	/// Finds the tile either by an explicit index (tile_set) or by the player's grid cell, and
	/// stops after the first match. Locked tiles are ignored entirely. Only a tile whose dyn.state
	/// is above 0 scores. TNT and nitro handling runs only for a real step, when tile_set is -1.
	/// </summary>
	public void Stepped_On_Tile(int player, bool didMove, int tile_set = -1)
	{
		int tile_on = 0;
		List<int> tile_row = new List<int>();
		
		for( int i = 0; i < tiles.Length; i ++)
		{
			if((tile_set != -1 && i == tile_set) || (tile_set == -1 && playerTile[player].x == tiles[i].col && playerTile[player].y == tiles[i].row))
			{
				if(!tiles[i].locked)
				{
					if(tiles[i].dyn.state > 0)
					{
						int score_value = tiles[i].dyn.state;
						
						// With COMBO ONLY set, the player's first scoring step only sets
						// steppedLast and returns without scoring. Once the flag is set, later
						// steps fall through and score.
						if(CheckMod("COMBO ONLY")) // combo only mode
						{
							if(score_value > 0) 
							{
								if(!steppedLast[player])
								{
									steppedLast[player] = true;
									return;
								}
							}
							else if(steppedLast[player])
							{
								steppedLast[player] = false;
							}
							if(!steppedLast[player])
							{
								return;
							}
						}
						
						// Inverts the tile value against 6, or 8 under LONG BEAT. For example,
						// state 1 scores 5 (or 7) and state 5 scores 1 (or 3).
						if(CheckMod("REVERSE CHAINS"))
						{
							if(!longBeat)
							{
								score_value = 6 - score_value;
							}
							else
							{
								score_value = 8 - score_value;
							}
						}
						
						// Outside medal mode the tile value is passed to Heal_Player as a negative
						// amount. DecideWin treats a player whose Health reaches 0 as the winner,
						// and at time-out the lowest Health wins. In non-boss medal mode the value
						// is positive, and the highest total wins.
						int damage = -score_value;
						if(medalMode && !BossMode)
						{
							damage = score_value;
						}
						// Boss mode shifts the value between playerObjects[1] and playerObjects[3]
						// in opposite directions. The direction depends on whether the scorer is
						// AI or human, not on which slot scored.
						if(BossMode) // handle boss
						{
							if(!playerObjects[player].GetComponent<arena_rave_controller>().isAI) // boss is attacked by p1
							{
								if(medalMode) // increase boss hp when scoring
								{
									// Health is only shifted while player 1 is above MaxHealth.
									// The score always accumulates in gm_manager.playerScore[1].
									// Here damage is minus the tile value (the medal branch above
									// is skipped in boss mode), so a state 4 tile adds 4 to
									// playerScore[1].
									if(playerObjects[1].GetComponent<arena_rave_controller>().Health > playerObjects[1].GetComponent<arena_rave_controller>().MaxHealth)
									{
										playerObjects[1].GetComponent<arena_rave_controller>().Heal_Player(damage);
										playerObjects[3].GetComponent<arena_rave_controller>().Heal_Player(-damage);
									}
									gm_manager.playerScore[1] = gm_manager.playerScore[1] - damage;
								}
								else // decrease boss hp when scoring
								{
									playerObjects[1].GetComponent<arena_rave_controller>().Heal_Player(damage);
									playerObjects[3].GetComponent<arena_rave_controller>().Heal_Player(-damage);
								}
							}
							else // boss attack player back
							{
								playerObjects[1].GetComponent<arena_rave_controller>().Heal_Player(-damage);
								playerObjects[3].GetComponent<arena_rave_controller>().Heal_Player(damage);
							}
						}
						else
						{
							playerObjects[player].GetComponent<arena_rave_controller>().Heal_Player(damage);
						}
						
						if(tiles[i].dyn.type == 4 && TT_mode && !charAI[player]) // relic tile, freezes time in firebelt - p1 only
						{
							GameObject arc_time = GameObject.Find("gui_arcade_timer");
							arc_time.GetComponent<arc_timer>().FreezeTimer(tiles[i].dyn.state);
						}
						
						if(tiles[i].dyn.type == 1) // shock tile, shock and freeze player
						{
							playerObjects[player].GetComponent<arena_rave_controller>().DamagePlayer(0,tiles[i].transform.position,false);
						}
						
						// The dancing flag and score sound fire for every positive-state tile,
						// even when REVERSE CHAINS turns the value to 0 and no popup is shown.
						playerObjects[player].GetComponent<arena_rave_controller>().dancing = true;
						playerObjects[player].GetComponent<arena_rave_controller>().ScoreSound();
						
						if(damage != 0)
						{
							GameObject pop = Instantiate(scorePopPrefab, playerObjects[player].transform.position + Vector3.up * 5.0f, Quaternion.identity) as GameObject;
							if(BossMode && gm_manager.playerChars[player] >= 11) // visc case, does medal immediate check
							{
								pop.GetComponent<score_pop>().Set_Text(Mathf.Abs(damage).ToString(),new Color(178.0f/255.0f,0.0f,220.0f/255.0f));
							}
							else 
							{
								pop.GetComponent<score_pop>().Set_Text(Mathf.Abs(damage).ToString(),options_manager.playerColors[player]);
							}
						}
					}
					else
					{
						// Tiles at state 0 or below stop the dance animation but still fall
						// through to the TNT and nitro checks.
						playerObjects[player].GetComponent<arena_rave_controller>().dancing = false;
					}
					// Only a real step sets off TNT or nitro. Calls that pass tile_set skip this
					// block.
					if(tiles[i].type != 0 && tile_set == -1) // check for standard dynamic tile
					{
						if(tiles[i].type == 2) // delayed TNT - make tile normal, trigger timer and explode near player
						{
							GameObject exp = Instantiate(explosion_red_prefab,tiles[i].transform.position + Vector3.up*2.0f,Quaternion.identity) as GameObject; // explosion actual spawn
							playerObjects[player].GetComponent<arena_rave_controller>().DamagePlayer(1,tiles[i].transform.position,false);
							Change_Tile(tiles[i].row,tiles[i].col,0);
						}
						else if(tiles[i].type == 3) // Nitro - make tile normal and explode regardless if anyone is on it + tile spring enabled
						{
							GameObject exp = Instantiate(explosion_green_prefab,tiles[i].transform.position + Vector3.up*2.0f,Quaternion.identity) as GameObject; // explosion actual spawn
							playerObjects[player].GetComponent<arena_rave_controller>().DamagePlayer(1,tiles[i].transform.position,false);
							// A human stepping on nitro in crystal mode ends the round as a fail
							// (won 6). The tile is reset before the early return, so the rest of
							// this method is skipped.
							if(!round_end && CrystalMode && !playerObjects[player].GetComponent<arena_rave_controller>().isAI) // start timeout game to fail player in crystal mode
							{
								won = 6;
								End_Round(won,false);
								UnityEngine.Debug.Log("FAIL - NITRO");
								Change_Tile(tiles[i].row,tiles[i].col,0);
								return;
							}
							Change_Tile(tiles[i].row,tiles[i].col,0);
						}
					}
				}
				break;
			}
		}
	}
	
	/// <summary>
	/// Handles one tick of a trap tile's timer. A TNT tile with a counter above 0 counts down and
	/// darkens its material; once the counter is 0, the next tick explodes it. For a counter of 3,
	/// the ticks show TNT_3, TNT_2 and TNT_1 in turn, and the fourth tick explodes. A nitro tile
	/// explodes on its first tick.
	/// </summary>
	public void Trigger_Tile(int row, int col)
	{
		int pick = Find_Tile(row,col);
		if(pick >= 0)
		{
			if(tiles[pick].type == 2) // delayed TNT - if counter > 0, decerase, else explode radius (unaffected by t_spring), set tile back to normal
			{
				if(tiles[pick].counter > 0)
				{
					tiles[pick].counter--;
					if(tiles[pick].counter == 2) // visual indication of timer count, gets more red until explosion
					{
						tiles[pick].renderer.material = tile_TNT_3_mat;
					}
					else if(tiles[pick].counter == 1)
					{
						tiles[pick].renderer.material = tile_TNT_2_mat;
					}
					else if(tiles[pick].counter == 0)
					{
						tiles[pick].renderer.material = tile_TNT_1_mat;
					}
				}
				else
				{
					GameObject exp = Instantiate(explosion_red_prefab,tiles[pick].transform.position + Vector3.up*2.0f,Quaternion.identity) as GameObject; // explosion actual spawn
					// Every Player-tagged collider within radius 9 of the tile takes the hit, not
					// only the player standing on it.
					Collider[] hitColliders = Physics.OverlapSphere(tiles[pick].transform.position, 9);
					for(int i = 0; i < hitColliders.Length; i ++)
					{
						if(hitColliders[i].tag == "Player")
						{
							hitColliders[i].gameObject.GetComponent<arena_rave_controller>().DamagePlayer(1,tiles[pick].transform.position,false);
						}
					}
					// The dynamic tile is reset before Change_Tile reverts the material and type,
					// so the tile returns to normal with no running timer.
					tiles[pick].obj.GetComponent<rave_dynamic_tile>().Reset();
					Change_Tile(row,col,0);
				}
			}
			else if(tiles[pick].type == 3) // Nitro - boom and no counter, unaffected by t_spring
			{
				GameObject exp = Instantiate(explosion_green_prefab,tiles[pick].transform.position + Vector3.up*2.0f,Quaternion.identity) as GameObject; // explosion actual spawn
				Collider[] hitColliders = Physics.OverlapSphere(tiles[pick].transform.position, 9);
				for(int i = 0; i < hitColliders.Length; i ++)
				{
					if(hitColliders[i].tag == "Player")
					{
						hitColliders[i].gameObject.GetComponent<arena_rave_controller>().DamagePlayer(1,tiles[pick].transform.position,false);
						// As in Stepped_On_Tile, a human caught in a nitro blast in crystal mode
						// fails the round at once. The tile is reset before returning, and any
						// remaining colliders are left unprocessed.
						if(!round_end && CrystalMode && !hitColliders[i].gameObject.GetComponent<arena_rave_controller>().isAI) // start timeout game to fail player in crystal mode
						{
							won = 6;
							End_Round(won,false);
							UnityEngine.Debug.Log("FAIL - NITRO");
							Change_Tile(row,col,0);
							return;
						}
					}
				}
				tiles[pick].obj.GetComponent<rave_dynamic_tile>().Reset();
				Change_Tile(row,col,0);
			}
		}
	}
	
	/// <summary>
	/// True whenever the tile's owner is anyone other than the given player, including an unowned
	/// tile (owner 0) when the player is not 0.
	/// </summary>
	private bool Is_NonPlayer_Tile(int tile, int player)
	{
		if(tiles[tile].owner != player)
		{
			return true;
		}
		return false;
	}

	/// <summary>
	/// Probes a sphere of radius 3 centred 1.5 units above the tile. Any collider not tagged Floor
	/// (player, crate, powerup or other) marks the tile as occupied. Passing -1 returns false, so a
	/// Find_Tile miss can be passed straight in.
	/// </summary>
	public bool Is_Empty_Tile(int tile) // checks for powerup, crates, players, blockers on a tile
	{
		if(tile == -1) // if this returns, that means the target tile doesn't exist (-1)
		{
			return false;
		}
		
		Collider[] hitColliders = Physics.OverlapSphere(tiles[tile].transform.position + Vector3.up * 1.5f, 3);
		List<int> length_col = new List<int>();

		for(int i = 0; i < hitColliders.Length; i ++)
		{
			if(hitColliders[i].tag != "Floor")
			{
				length_col.Add(i);
			}
		}
		
		if(length_col.Count < 1)
		{
			return true;
		}
		
		return false;
	}
	
	/// <summary>
	/// Linear search that returns the first tile at the given coordinates, or -1. Beat and the
	/// tile-trigger paths call it many times per beat, so its cost scales with the tile count.
	/// </summary>
	public int Find_Tile(int row, int col) // find tile by row and col
	{
		for(int i = 0; i < tiles.Length; i ++)
		{
			if(tiles[i].col == col && tiles[i].row == row)
			{
				return i;
			}
		}
		return -1;
	}
	
	/// <summary>
	/// Runs both on scene start and from Time_RoundEnd for every new round. It therefore has to
	/// rebuild everything: it clears tiles, re-reads mode flags, reseeds spawn timers,
	/// re-instantiates players and reschedules the countdown.
	/// </summary>
	private void Start()
	{
		ClearTiles();
		
		if(arenaType == 0) // don't run trial and error warning system, not used
		{
			CancelInvoke("BorderStep");
			CancelInvoke("BorderAlarm");
		}
		
		
		// In boss medal mode the running score lives in playerScore[1], so it starts each round
		// from 0.
		if(BossMode && medalMode)
		{
			gm_manager.playerScore[1] = 0;
		}
		
		GameObject arc_time = GameObject.Find("gui_arcade_timer");
		if(arc_time)
		{
			arc_time.GetComponent<arc_timer>().Reset_Timer();
		}

		GameObject tmr = GameObject.Find("gui_time");
		gamemodes gamemanager = GameObject.Find("gamemode_manager").GetComponent<gamemodes>();
		timerOff = gamemanager.timerOff;
		// advItemType selects the adventure sub-mode: 1 gem, 2 crystal, 3 medal, 4 and above TT.
		// These flags are only ever set to true here, so they persist across restarts within the
		// scene.
		if(gamemanager && gamemanager.advActive)
		{
			if(tmr && !timerOff)
			{
				int time = gamemanager.time_limit;
				tmr.GetComponent<game_timer_new>().RoundLength = time;
			}
			if(gamemanager.advItemType == 1) // gem mode
			{
				GemMode = true;	
			}
			else if(gamemanager.advItemType == 2) // crystal mode
			{
				CrystalMode = true;
			}
			else if(gamemanager.advItemType == 3) // medal mode
			{
				medalMode = true;
			}
			else if(gamemanager.advItemType >= 4) // tt mode
			{
				if(tmr)
				{
					tmr.SetActive(false);
				}
				TT_mode = true;
			}
			AdvActive = gamemanager.advActive;
			instaFail = gamemanager.instaFail;
			hideCPU = gamemanager.hideCPU;
		}
		
		// Arcade runs always use the manager's time limit and instaFail. They also carry the
		// elapsed arcade time over into this arena's timer.
		if(gamemanager && gamemanager.arcActive) // arcade mode setup
		{
			int time = gamemanager.time_limit;
			tmr.GetComponent<game_timer_new>().RoundLength = time;
			ArcActive = true;
			instaFail = true;
			for (int i = 0; i < 6; i++)
			{
				Arc_Mods[i] = gamemanager.modifiers[i];
			}
			
			GameObject arc_timer = GameObject.Find("gui_arcade_timer");
			if(arc_timer) // send elapsed time from previous arenas
			{
				arc_timer.GetComponent<global::arc_timer>().game_time = gamemanager.arc_timer;
			}
		}
		
		if(gamemanager && gamemanager.isModBattle)
		{
			for (int i = 0; i < 6; i++)
			{
				Arc_Mods[i] = gamemanager.modifiers[i];
			}
		}
		
		if(BossMode && !gamemanager.arcActive)
		{
			timerOff = true; // turns off timer in story boss stages
		}
		
		if(gamemanager)
		{
			isTeamBattle = gamemanager.isTeamBattle;
		}
		
		if(tmr && timerOff)
		{
			tmr.SetActive(false);
		}
		
		if(CheckMod("LONG BEAT"))
		{
			longBeat = true;
		}
		if(BossMode && isTeamBattle)
		{
			visc_icon_p2.SetActive(true);
		}
		
		// Also stops the end-of-round ticks when Start is re-entered from Time_RoundEnd.
		CancelInvoke("Time_RoundEnd");
		roundEnding = false;
		roundStarting = true;
		// Random.Range with ints excludes the maximum. Powerup, crate and arrow timers start at
		// 1–4 seconds, padlock at 1–2 and blackout at 3–6.
		powerupTimer = UnityEngine.Random.Range(1,5);
		crateTimer = UnityEngine.Random.Range(1,5);
		padlockTimer = UnityEngine.Random.Range(1,3);
		arrowTimer = UnityEngine.Random.Range(1,5);
		blackoutTimer = UnityEngine.Random.Range(3,7);
		
		// Fallback spawn tile, used if no tile matches a player's start coordinates.
		GameObject this_tile = tiles[0].obj; // for testing purposes
		
		if(players > 0)
		{
			// first create player objects
			for(int i = 1; i < players+1; i ++) // for all active players or battlers
			{
				// skip team 2 in boss mode, and p4, since they don't exist in boss mode
				if(BossMode && ((i == 2 && !gamemanager.isTeamBattle) || (i == 4)))
				{
					continue;
				}
				
				// identify the player's tile
				if(!BossMode) // player tile default positions
				{
					// Vector2 is (column, row). Player 1 starts at column 1, row 8; players 2–4
					// take the other three corners of an 8x8 playable area.
					if(i == 1) // player 1
					{
						playerTile[i] = new Vector2(1,8);
					}
					else if(i == 2) // player 2
					{
						playerTile[i] = new Vector2(8,1);
					}
					else if(i == 3) // player 3
					{
						playerTile[i] = new Vector2(1,1);
					}
					else if(i == 4) // player 4
					{
						playerTile[i] = new Vector2(8,8);
					}
				}
				else // boss tile default positions
				{
					if(i == 1) // player 1
					{
						if(!gamemanager.isTeamBattle)
						{
							playerTile[i] = new Vector2(3,4);
						}
						else
						{
							playerTile[i] = new Vector2(3,3);
						}
					}
					else if(i == 2) // boss
					{
						playerTile[i] = new Vector2(3,5);
					}
					else if(i == 3) // player 3
					{
						playerTile[i] = new Vector2(6,4);
					}
					else if(i == 4) // player 4
					{
						playerTile[i] = new Vector2(8,8);
					}
				}

				// Scans all tiles without breaking, so if several tiles share the coordinates, the
				// last one is used.
				for(int t = 0; t < tiles.Length; t ++) // find identified tile
				{
					if(tiles[t].row == playerTile[i].y && tiles[t].col == playerTile[i].x)
					{
						this_tile = tiles[t].obj;
					}
				}
				
				Quaternion startrot;
				// Outside boss mode, players 1 and 4 face forward and players 2 and 3 face the
				// opposite way. In boss mode, players 1 and 2 face +90 degrees and the rest face
				// -90 degrees.
				if(!BossMode) // spawn rotation setup
				{
					if(i == 1 || i == 4)
					{
						startrot = Quaternion.Euler(0,0,0);
					}
					else
					{
						startrot = Quaternion.Euler(0,180,0);
					}
				}
				else
				{
					if(i == 1 || i == 2)
					{
						startrot = Quaternion.Euler(0,90,0);
					}
					else
					{
						startrot = Quaternion.Euler(0,-90,0);
					}
				}
				
				playerObjects[i] =  Instantiate(Character_prefab[i],this_tile.transform.position + Vector3.up * 0.75f,startrot) as GameObject;
				arena_rave_controller arc = playerObjects[i].GetComponent<arena_rave_controller>();
				arc.isLocal = isLocal;
				arc.isAI = charAI[i];
				arc.ignoreDeath = true; // ignore death until game starts
				arc.raveManager = gameObject.GetComponent<round_manager_rave>();
				arc.raveMusic = raveMusic;
				arc.scoreSound = score_sound[i];
				arc.bossMode = BossMode;
				playerObjects[i].GetComponent<arena_rave_ai>().raveManager = gameObject.GetComponent<round_manager_rave>();
				
				// Start health by mode. Arcade uses 50, except arena 5, which uses 30 solo or 60
				// in teams (30 for player 3). Regular battles use 80, except arena 5 teams, which
				// use 160 (80 for player 3). Non-boss medal mode starts at 0. An arenaType outside
				// 0–5 keeps the prefab's own Health.
				if(gamemanager.arcActive) // set health depending on the arena
				{
					if(arenaType == 0)
					{
						arc.Health = 50.0f;
					}
					else if(arenaType == 1)
					{
						arc.Health = 50.0f;
					}
					else if(arenaType == 2)
					{
						arc.Health = 50.0f;
					}
					else if(arenaType == 3)
					{
						arc.Health = 50.0f;
					}
					else if(arenaType == 4)
					{
						arc.Health = 50.0f;
					}
					else if(arenaType == 5)
					{
						if(!gamemanager.isTeamBattle)
						{
							arc.Health = 30.0f;
						}
						else
						{
							if(i != 3)
							{
								arc.Health = 60.0f;
							}
							else
							{
								arc.Health = 30.0f;
							}
						}
					}
				}
				else if(!medalMode) // set health depending on the arena (regular rave battle)
				{
					if(TT_mode)
					{
						arc.relicMode = true;
					}

					if(arenaType == 0)
					{
						arc.Health = 80.0f;
					}
					else if(arenaType == 1)
					{
						arc.Health = 80.0f;
					}
					else if(arenaType == 2)
					{
						arc.Health = 80.0f;
					}
					else if(arenaType == 3)
					{
						arc.Health = 80.0f;
					}
					else if(arenaType == 4)
					{
						arc.Health = 80.0f;
					}
					else if(arenaType == 5)
					{
						if(!gamemanager.isTeamBattle)
						{
							arc.Health = 80.0f;
						}
						else
						{
							if(i != 3)
							{
								arc.Health = 160.0f;
							}
							else
							{
								arc.Health = 80.0f;
							}
						}
					}
				}
				else // according to arena (medal mode boss) - score defeat amount times arena mulitplier (not stated)
				{
					if(!BossMode)
					{
						arc.Health = 0;
					}
					else
					{
						if(!gamemanager.isTeamBattle)
						{
							arc.Health = 30.0f;
						}
						else 
						{
							if(i != 3)
							{
								arc.Health = 60.0f;
							}
							else
							{
								arc.Health = 30.0f;
							}
						}
					}
				}
				// MaxHealth is captured before the advantage scaling below, so a handicapped
				// player starts under MaxHealth.
				arc.MaxHealth = arc.Health;
				arc.SetPlayer(i);
				// Players stay frozen and their AI disabled until Time_RoundStart reaches 0.
				arc.isControllable = false;
				playerObjects[i].GetComponent<arena_rave_ai>().enabled = false;
				
				// A smaller starting Health is closer to the 0 that wins, which is how this gives
				// an advantage. For example, 80 becomes 60 (player 4 gets half, 40), and floor
				// rounding keeps whole numbers.
				if(gamemanager.playerAdvantage[i] && !BossMode)
				{
					if(i == 4)
					{
						arc.Health *= 0.50f;
						arc.Health = Mathf.Floor(arc.Health);
					}
					else
					{
						arc.Health *= 0.75f;
						arc.Health = Mathf.Floor(arc.Health);
					}
				}
			}
		}
		roundStartTimer = 5;
		
		// In boss mode the first countdown tick waits 10 seconds, or 3 in arcade. Time_RoundStart
		// clears delayStart, so rounds restarted later use the 1-second delay.
		if(BossMode && delayStart)
		{
			// set start timer depending if arcade or not
			if(!ArcActive)
			{
				InvokeRepeating("Time_RoundStart", 10.0f, 1.0f);
			}
			else
			{
				InvokeRepeating("Time_RoundStart", 3.0f, 1.0f);
			}
		}
		else
		{
			InvokeRepeating("Time_RoundStart", 1.0f, 1.0f);
		}
		
		if(players > 0)
		{
			for(int i = 1; i < players+1; i ++)
			{
				if(playerObjects[i])
				{
					playerObjects[i].SetActive(true);
					// Resets the pose to the controller's stored spawn and spawnrot, overriding
					// the pose given at instantiation.
					playerObjects[i].transform.position = playerObjects[i].GetComponent<arena_rave_controller>().spawn;
					playerObjects[i].transform.rotation = playerObjects[i].GetComponent<arena_rave_controller>().spawnrot;
					// MINI SIZE and BIG SIZE are exclusive, and MINI wins if both are set. Pitch
					// moves against scale, so small players sound higher.
					if(CheckMod("MINI SIZE"))
					{
						// Reduce player size by 50%.
						Vector3 tempScale = new Vector3(playerObjects[i].transform.localScale.x * 0.5f, playerObjects[i].transform.localScale.y * 0.5f, playerObjects[i].transform.localScale.z * 0.5f);
						playerObjects[i].transform.localScale = tempScale;
						playerObjects[i].GetComponent<AudioSource>().pitch *= 1.5f;
						playerObjects[i].GetComponent<arena_rave_controller>().voice.pitch *= 1.5f;
					}
					else if(CheckMod("BIG SIZE"))
					{
						// Increase player size by 50%.
						Vector3 tempScale = new Vector3(playerObjects[i].transform.localScale.x * 1.5f, playerObjects[i].transform.localScale.y * 1.5f, playerObjects[i].transform.localScale.z * 1.5f);
						playerObjects[i].transform.localScale = tempScale;
						playerObjects[i].GetComponent<AudioSource>().pitch *= 0.75f;
						playerObjects[i].GetComponent<arena_rave_controller>().voice.pitch *= 0.75f;
					}
					if(CheckMod("SCORE STEAL"))
					{
						playerObjects[i].GetComponent<arena_rave_controller>().scoreSteal = true;
					}
					if(CheckMod("SUPER FAST"))
					{
						playerObjects[i].GetComponent<arena_rave_controller>().superFast = true;
					}
					if(CheckMod("SUPER SLOW"))
					{
						playerObjects[i].GetComponent<arena_rave_controller>().superSlow = true;
					}
					if(CheckMod("LONG STUN"))
					{
						playerObjects[i].GetComponent<arena_rave_controller>().longStun = true;
					}
					// In crystal mode the AI component is set to jump constantly.
					if(CrystalMode)
					{
						playerObjects[i].GetComponent<arena_rave_ai>().constJump = true;
					}
				}
			}
		}

		if(tmr) // start clock
		{
			tmr.GetComponent<game_timer_new>().Start();
			tmr.GetComponent<game_timer_new>().TimerUpdate(); // fix for the display
		}
	}

	/// <summary>
	/// Networked (non-local) games wait until every player is ready. Only the local game or the
	/// server runs win checks and item spawning. DecideWin runs only while the round is live
	/// (countdown at -1) and no result is set.
	/// </summary>
	private void Update()
	{
		if(!isLocal)
		{
			if(!player_ready[thisPlayer])
			{
				if( Input.GetButtonDown("Jump1"))
				{
					int readycount = 0;
					for(int p = 1; p < players+1; p ++)
					{
						if(player_ready[p])
						{
							readycount ++;
						}
					}
					if(readycount == players)
					{
						return; // dangerous, might lock the local game
					}
				}
			}
		}
		if(!isLocal)
		{
			for (int i = 1; i < players+1; i ++)
			{
				if(!player_ready[i])
				{
					return;
				}
			}
		}
		
		// Win checks start only after the countdown is done. PowerupCheck and CrateCheck run every
		// frame regardless.
		if(isLocal || Network.isServer)
		{
			if(players > 0 && roundStartTimer == -1)
			{
				if(!round_end && won == 0)
				{
					DecideWin();
				}
			}
			PowerupCheck();
			CrateCheck();
		}
	}
	
	/// <summary>
	/// Counts down by frame time; when the timer expires, tries to drop a powerup. The count check
	/// uses greater-than, so with max_pu 2 a third wumpa can still spawn when two exist, and only
	/// four or more pause spawning.
	/// </summary>
	private void PowerupCheck()
	{
		if(powerupTimer > 0.0f) // count down for spawn
		{
			powerupTimer -= Time.deltaTime;
		}
		else 
		{
			GameObject[] wumpa_list = GameObject.FindGameObjectsWithTag("wumpa");
			int max_pu = 2;
			if(arenaType == 3 && CrystalMode) // allow 8 wumpas at once in crystal mode
			{
				max_pu = 8;
			}
			if(wumpa_list.Length > max_pu) // if there are already a specified amount of wumpas, add a second later
			{
				powerupTimer = UnityEngine.Random.Range(1,5);
				return;
			}
			
			// Candidates are accessible tiles that pass the physics emptiness probe, so tiles
			// holding players, crates or powerups are skipped.
			List<int> empty_tile_list = new List<int>();
			for(int i = 0; i < tiles.Length; i ++) // find every empty tile
			{
				if(tiles[i].accessible)
				{
					if(Is_Empty_Tile(i))
					{
						empty_tile_list.Add(i);
					}
				}
			}
			
			if(empty_tile_list.Count > 0)
			{
				int pu_pick = UnityEngine.Random.Range(0,powerupPrefabs.Length); // pick a random wumpa
				
				// The ONLY modifiers override the random pick, with the later checks winning: RING
				// over SHOES over ROCKETS. The fixed indices 0–2 require powerupPrefabs to hold at
				// least three entries.
				if(CheckMod("ROCKETS ONLY"))
				{
					pu_pick = 1;
				}
				if(CheckMod("SHOES ONLY"))
				{
					pu_pick = 0;
				}
				if(CheckMod("RING ONLY"))
				{
					pu_pick = 2;
				}
				
				GameObject powerup;
				
				int rand = UnityEngine.Random.Range(0,empty_tile_list.Count);
				powerup = Instantiate(powerupPrefabs[pu_pick], tiles[empty_tile_list[rand]].transform.position + Vector3.up * 10.0f, powerupPrefabs[pu_pick].transform.rotation) as GameObject; // create the wumpa at a random tile
				powerup.GetComponent<powerup_pickup>().isForever = true; // all wumpas are permanent on arcade
				// Stored as (row, column), the reverse of playerTile's (column, row) order.
				powerup.GetComponent<powerup_pickup>().powerupTile = new Vector2(tiles[empty_tile_list[rand]].row, tiles[empty_tile_list[rand]].col);
				// Removing the used tile ensures the optional second powerup lands on a different
				// tile.
				empty_tile_list.RemoveAt(rand);

				if(CheckMod("2x POWERUPS") && empty_tile_list.Count > 0)
				{
					pu_pick = UnityEngine.Random.Range(0,powerupPrefabs.Length);
					if(CheckMod("ROCKETS ONLY"))
					{
						pu_pick = 1;
					}
					if(CheckMod("SHOES ONLY"))
					{
						pu_pick = 0;
					}
					if(CheckMod("RING ONLY"))
					{
						pu_pick = 2;
					}
					rand = UnityEngine.Random.Range(0,empty_tile_list.Count);
					powerup = Instantiate(powerupPrefabs[pu_pick], tiles[empty_tile_list[rand]].transform.position + Vector3.up * 10.0f, powerupPrefabs[pu_pick].transform.rotation) as GameObject; // create the wumpa at a random tile
					powerup.GetComponent<powerup_pickup>().isForever = true; // all wumpas are permanent on arcade
					powerup.GetComponent<powerup_pickup>().powerupTile = new Vector2(tiles[empty_tile_list[rand]].row, tiles[empty_tile_list[rand]].col);
				}
			}
			if(arenaType == 3 && CrystalMode) // crystal mode - wumpas spawn on average every 2 seconds
			{
				powerupTimer = 0.5f;
			}
			else
			{
				powerupTimer = UnityEngine.Random.Range(1,5); // reset timer for another wumpa a while later
			}
		}
	}
	
	/// <summary>
	/// In TT mode, TT crates (tagged trigger2) are topped up to six before the normal crate logic.
	/// In arena 0 the method returns after that step without reseeding crateTimer, so the TT check
	/// repeats every frame while the timer stays expired.
	/// </summary>
	private void CrateCheck()
	{
		if(arenaType == 3 && CrystalMode) // no crates used in crystal mode
		{
			return;
		}
		if(crateTimer > 0.0f) // count down for spawn
		{
			crateTimer -= Time.deltaTime;
		}
		else
		{
			if(TT_mode) // spawn TT crates
			{
				GameObject[] powerup_list = GameObject.FindGameObjectsWithTag("trigger2");
				if(powerup_list.Length > 5) // if there are already a specified amount of crates, find again later
				{
					crateTimer = UnityEngine.Random.Range(1,5);
				}
				else
				{
					SpawnBox(true);
				}
			}

			if(arenaType == 0)
			{
				return;
			}
			
			GameObject[] crate_list = GameObject.FindGameObjectsWithTag("crate");
			// The greater-than check means up to three normal crates can exist before spawning
			// pauses.
			if(crate_list.Length > 2) // if there are already a specified amount of crates, find again later
			{
				crateTimer = UnityEngine.Random.Range(1,5);
				return;
			}
			
			SpawnBox();
			
			if(CheckMod("2x CRATES")) // spawn two crates
			{
				SpawnBox();
			}
			
			crateTimer = UnityEngine.Random.Range(1,5); // reset timer for another crate a while later
		}
	}
	
	/// <summary>
	/// Drops a score crate two units above a random empty accessible tile and does nothing if none
	/// is free. TT crates get a random TT value of 1–3 and are retagged trigger2, so CrateCheck
	/// counts them apart from normal crates.
	/// </summary>
	private void SpawnBox(bool isTT = false)
	{
		List<int> empty_tile_list = new List<int>();
		for(int i = 0; i < tiles.Length; i ++) // find every empty tile
		{
			if(tiles[i].accessible)
			{
				if(Is_Empty_Tile(i))
				{
					empty_tile_list.Add(i);
				}
			}
		}
		
		if(empty_tile_list.Count > 0)
		{
			int rand = UnityEngine.Random.Range(0,empty_tile_list.Count);
			
			GameObject crate;
			Vector3 pos = tiles[empty_tile_list[rand]].transform.position;
			crate = Instantiate(cratePrefab, pos + Vector3.up * 2.0f, Quaternion.identity) as GameObject; // create the crate at a random tile
			crate.GetComponent<crate_powerup>().reference = false;
			crate.GetComponent<crate_powerup>().isScore = true;
			if(isTT)
			{
				crate.GetComponent<crate_powerup>().Set_TT(UnityEngine.Random.Range(1,4));
				crate.tag = "trigger2";
			}
			crate.GetComponent<AudioSource>().volume = crate.GetComponent<AudioSource>().volume * options_manager.sfxVolume * options_manager.masterVolume;
		}
	}
	
	/// <summary>
	/// Does two things per call: for each chain slot it starts or extends a chain of lit tiles,
	/// then it moves every idle player one tile based on input held at that moment. Players can
	/// therefore only step on beats.
	/// </summary>
	public void Beat() // generate chains of dynamic tiles on beat hit, move players
	{
		int tempTile = 0;
		int tempPlayer = 0;
		List<int> dir_list = new List<int>(); // for tiles, only use canon directions
		int picked_dir = 0;
		int tileNext = -1;
		bool dir_picked = false;
		
		int preferred_type = 0;
		
		for (int chain_num = 0; chain_num < beat_chain.GetLength(0); chain_num++) // go through all active chain slots
		{
			// preferred_type is not reset between slots, so once rolled it carries into later
			// slots in the same call. The crystal-boss roll comes second and overrides a TT roll.
			if(TT_mode && UnityEngine.Random.Range(0,2) == 0) // tt mode gives a change to spawn evil arrows
			{
				preferred_type = 4;
			}
			if(CrystalMode && BossMode && UnityEngine.Random.Range(0,2) == 0) // crystal & boss modes give a change to spawn dynamic TNT
			{
				preferred_type = 1;
			}
			if(beat_pos[chain_num] == 0) // spawn new chain
			{
				chain_type[chain_num] = preferred_type;
				if (roundStartTimer >0)
				{
					beat_chain[chain_num,0] = Activate_Tile(preferred_type,true);
				}
				else
				{
					beat_chain[chain_num,0] = Activate_Tile(preferred_type,true);
				}
			}
			else // continue chain
			{
				// Extends from the chain's previous tile in the four orthogonal directions. Each
				// failed direction is removed and a new one is drawn at random. This numbering
				// differs from Check_Tile's: here 0 means row+1, 1 col+1, 2 row-1 and 3 col-1.
				dir_list.Add(0);
				dir_list.Add(1);
				dir_list.Add(2);
				dir_list.Add(3);
				
				while(!dir_picked)
				{
					if(dir_list.Count > 0)
					{
						picked_dir = dir_list[UnityEngine.Random.Range(0,dir_list.Count)];
						
						if(picked_dir == 0) // up
						{
							tileNext = Find_Tile(tiles[beat_chain[chain_num,beat_pos[chain_num]-1]].row+1,tiles[beat_chain[chain_num,beat_pos[chain_num]-1]].col);
						}
						else if(picked_dir == 1) // right
						{
							tileNext = Find_Tile(tiles[beat_chain[chain_num,beat_pos[chain_num]-1]].row,tiles[beat_chain[chain_num,beat_pos[chain_num]-1]].col+1);
						}
						else if(picked_dir == 2) // down
						{
							tileNext = Find_Tile(tiles[beat_chain[chain_num,beat_pos[chain_num]-1]].row-1,tiles[beat_chain[chain_num,beat_pos[chain_num]-1]].col);
						}
						else if(picked_dir == 3) // left
						{
							tileNext = Find_Tile(tiles[beat_chain[chain_num,beat_pos[chain_num]-1]].row,tiles[beat_chain[chain_num,beat_pos[chain_num]-1]].col-1);
						}
						
						if(tileNext >= 0)
						{
							if(!tiles[tileNext].active) // if the next tile in line is chained to the last tile of that chain and not active, activate it
							{
								// The tile is checked as inactive just above, so the fixed-mode
								// Activate_Tile call always finds a valid tile here.
								beat_chain[chain_num,beat_pos[chain_num]] = Activate_Tile(chain_type[chain_num],false,tiles[tileNext].row,tiles[tileNext].col);
								dir_picked = true;
							}
							else // or if it is already active, look for a different direction
							{
								dir_list.Remove(picked_dir);
							}
						}
						else
						{
							dir_list.Remove(picked_dir); // dir not valid
						}
					}
					else
					{
						// On a dead end, beat_pos is set to 0 and then incremented to 1 below. The
						// slot therefore resumes at step 1, growing again from the chain's first
						// tile on the next beat.
						beat_pos[chain_num] = 0; // no valid empty tile found
						dir_picked = true;
					}
				}
				
				dir_picked = false; // reset value
				dir_list.Clear();
			}
			
			// A chain with maxChain 5 fills steps 0–4 over five beats. The step after 4 wraps to
			// 0, so the next beat starts a fresh chain in that slot.
			beat_pos[chain_num]++;
			if(beat_pos[chain_num] >= beat_chain.GetLength(1)) // clear chain if end of chain reached
			{
				beat_pos[chain_num] = 0;
			}
		}
		
		// player movement
		
		float plv, plh;
		int picked_pos = -1;
		Vector3 directionVector = Vector3.zero;
		arena_rave_controller playercontrol;
		// Flattens the camera's forward vector onto the ground. camvertVector is that vector
		// turned 90 degrees, so stick input can be turned into a facing direction relative to the
		// camera.
		Transform camXtest = Camera.main.transform;
		Vector3 camhorizVector = camXtest.TransformDirection(Vector3.forward);
		camhorizVector.y = 0.0f;
		camhorizVector = camhorizVector.normalized;
		Vector3 camvertVector = new Vector3(camhorizVector.z, 0, -camhorizVector.x);
		
		for(int i = 1; i < players+1; i ++)
		{
			if(playerObjects[i])
			{
				playercontrol = playerObjects[i].GetComponent<arena_rave_controller>();
				if(!playercontrol.isMoving)
				{
					plv = 0;
					plh = 0;
					if(!playercontrol.isAI)
					{
						// The d-pad wins whenever it reads non-zero; otherwise the analog stick is
						// used. Axis names end with the player's input number.
						if(Input.GetAxisRaw("Vertical_dpad"+playercontrol.playerUsing) == 0.0f)
						{
							plv = Input.GetAxisRaw("Vertical"+playercontrol.playerUsing);
						}
						else
						{
							plv = Input.GetAxisRaw("Vertical_dpad"+playercontrol.playerUsing);
						}
						if(Input.GetAxisRaw("Horizontal_dpad"+playercontrol.playerUsing) == 0.0f)
						{
							plh = Input.GetAxisRaw("Horizontal"+playercontrol.playerUsing);
						}
						else
						{
							plh = Input.GetAxisRaw("Horizontal_dpad"+playercontrol.playerUsing);
						}
					}
					else
					{
						// AI players feed the same thresholds through their signal values, so they
						// move under the same rules as humans.
						plv = playercontrol.signal_vertical;
						plh = playercontrol.signal_horizontal;
					}
					
					picked_pos = -1;
					
					// Input is ignored while the player is uncontrollable and its idle timer is
					// running.
					if(!playercontrol.isControllable && playercontrol.idle_timer > 0.0f) // ignore movement until controllable
					{
						plv = 0.0f;
						plh = 0.0f;
					}
					
					// Each axis is split at ±0.5 into three bands, giving eight directions plus
					// neutral. For example, vertical 0.8 with horizontal -0.7 picks 7 (up-left).
					// Up maps to direction 0, which Check_Tile applies as row-1.
					if(plv > 0.5f) // axis up
					{
						if(plh < -0.5f)
						{
							picked_pos = 7;  // diag up-left
						}
						else if(plh >= -0.5f && plh < 0.5f)
						{
							picked_pos = 0;  // up
						}
						else if(plh >= 0.5f)
						{
							picked_pos = 1;  // diag up-right
						}
					}
					else if(plv <= 0.5f && plv > -0.5f)
					{
						if(plh < -0.5f)
						{
							picked_pos = 6;  // left
						}
						else if(plh >= -0.5f && plh < 0.5f)
						{
							plv = 0.0f;
							plh = 0.0f;  // null
						}
						else
						{
							picked_pos = 2;  // right
						}
					}
					else
					{
						if(plh < -0.5f)
						{
							picked_pos = 5;  // diag down-left
						}
						else if(plh >= -0.5f && plh < 0.5f)
						{
							picked_pos = 4;  // down
						}
						else
						{
							picked_pos = 3;  // diag down-right
						}
					}
					
					// With NO DIAGONALS, the odd direction codes are dropped, so that beat
					// produces no move instead of a step along the nearest axis.
					if(CheckMod("NO DIAGONALS"))
					{
						if(picked_pos == 1 || picked_pos == 3 || picked_pos == 5 || picked_pos == 7)
						{
							picked_pos = -1;
							plv = 0.0f;
							plh = 0.0f;
						}
					}
					
					// The order matters: Check_Tile validates the step, then Tile_Movement_Target
					// claims the new cell, so a later player in this loop sees it as occupied.
					if(picked_pos >= 0 && playercontrol.isControllable && Check_Tile(playercontrol.playerUsing,picked_pos))
					{
						playercontrol.isMoving = true;
						// Snaps to spawn height first so every jump starts from the same level.
						playerObjects[i].transform.position = new Vector3(playerObjects[i].transform.position.x,playercontrol.spawn.y,playerObjects[i].transform.position.z); // set the right height before jump
						playercontrol.movementTarget = Tile_Movement_Target(playercontrol.playerUsing,picked_pos);
						directionVector = plh * camvertVector + plv * camhorizVector; // vector in move direction relative to cam
						playerObjects[i].transform.rotation = Quaternion.LookRotation(directionVector.normalized); // face arrow direction relative to cam
					}
				}
			}
		}
	}
	
	/// <summary>
	/// Checks for a time-out first and then for a player reaching 0 Health. The time-out path sets
	/// round_end, which skips the death check in the same call.
	/// </summary>
	private void DecideWin()
	{
		GameObject tmr = GameObject.Find("gui_time");
		
		// Check for timeout result
		if(!timerOff && tmr.GetComponent<game_timer_new>().RoundTime <= 0)
		{
			GameObject gamemanager = GameObject.Find("gamemode_manager");
			// In adventure item modes other than medal, running out of time is always a fail.
			if(gamemanager && AdvActive && !medalMode && gamemanager.GetComponent<gamemodes>().advItemType != 0)
			{
				won = 6;
				GetComponent<AudioSource>().clip = char_info.ann_time_out[UnityEngine.Random.Range(0,char_info.ann_time_out.Length)];
				GetComponent<AudioSource>().PlayDelayed(1.0f);
				End_Round(won,false);
				return;
			}
			
			// if it's not an adventure mode battle, time-out is based on score - who has the highest (p2 included if it's active)
			List<float> player_tally = new List<float>();
			// first collect score data
			for(int i = 1; i < 5; i ++)
			{
				if(playerObjects[i]) // check for players, use 999 to be out of range
				{
					player_tally.Add(playerObjects[i].GetComponent<arena_rave_controller>().Health);
				}
				else // in case there are less than 4 players, need to simulate other teams
				{
					if(medalMode)
					{
						player_tally.Add(0.0f);
					}
					else
					{
						player_tally.Add(999.0f);
					}
				}
			}
			
			if(!isTeamBattle) // simple solo battles - highest plain score wins
			{
				// After an ascending sort, normal mode compares the two lowest values and medal
				// mode the two highest. For example, 12, 30, 999, 999 is not a tie, and the player
				// with Health 12 wins.
				player_tally.Sort(); // sorted by worst score - lowest (1) to highest (4)
				if((!medalMode && player_tally[0] == player_tally[1]) || (medalMode && player_tally[2] == player_tally[3])) // tie
				{
					won = 5;
					if(AdvActive || ArcActive)
					{
						won = 6; // in adventure mode, ties are a fail, and don't restart in arcade
						End_Round(won,false);
						Debug.Log("TIMEOUT - FAIL");
						return;
					}
	
				}
				else // get result
				{
					int wonscore = 0;
					if(medalMode)
					{
						wonscore = 3;
					}
					for(int i = 1; i < 5; i ++)
					{
						// The winner is found by matching Health to the sorted value. If several
						// players match, the highest player number is kept.
						if(playerObjects[i] && playerObjects[i].GetComponent<arena_rave_controller>().Health == player_tally[wonscore])
						{
							won = i;
						}
					}
					
					if(ArcActive && won != 1) // fail if lose in arcade with timezup
					{
						won = 6;
						End_Round(won,false);
						Debug.Log("TIMEOUT - FAIL");
						return;
					}
				}
			}
			else // team battles complicate things a little - add score (medalmode - rings, puzzlemode - paint) from both players losing one player is not enough
			{
				if(medalMode)
				{
					// Team totals are compared. In medal mode the higher sum wins and a tie is a
					// fail. In regular battles the lower sum wins, so 20+35=55 against 40+50=90
					// gives won 1.
					if((player_tally[0]+player_tally[1]) > (player_tally[2]+player_tally[3]))
					{
						won = 1; // p1 and p2 win
					}
					else if((player_tally[0]+player_tally[1]) < (player_tally[2]+player_tally[3]))
					{
						won = 3; // p3 and p4 win
					}
					else // tie
					{
						won = 6;
						End_Round(won,false);
						Debug.Log("TIMEOUT - FAIL");
						return;
					}
				}
				else // regular team battle
				{
					if((player_tally[0]+player_tally[1]) < (player_tally[2]+player_tally[3]))
					{
						won = 1; // p1 and p2 win
					}
					else if((player_tally[0]+player_tally[1]) > (player_tally[2]+player_tally[3]))
					{
						won = 3; // p3 and p4 win
					}
					else // tie
					{
						won = 5;
						if(AdvActive || ArcActive)
						{
							won = 6; // in adventure mode, ties are a fail, and don't restart in arcade
							End_Round(won,false);
							Debug.Log("TIMEOUT - FAIL");
							return;
						}
					}
				}

				// Folds player numbers into team results. In arcade runs, or in adventure item
				// modes, a team 2 time-out victory turns into a fail.
				if(isTeamBattle) // sir, yes sir! inject team battle info
				{
					// get winner back into 2 team results
					if(won == 2)
					{
						won = 1;
					}
					else if(won == 4)
					{
						won = 3;
					}
					if(won == 3)
					{
						if(ArcActive || (AdvActive && gm_manager.advItemType != 0))
						{
							won = 6;
							End_Round(won,false);
							Debug.Log("TIMEOUT - FAIL");
							return;
						}
					}
				}
			}
			round_end = true;
			Debug.Log("TIMEOUT - WON: "+won);
			End_Round(won, true);
		}
		if(!round_end)
		{
			// Death checks are skipped in non-boss medal mode, where Health only climbs.
			if(!medalMode || BossMode)
			{
				float[] playerhealth = new float[5];
				bool[] died = new bool[5];
				int victory = 0;
				// Absent players count as 999 so they never trigger. Any player at 0 or below is
				// recorded, and if several are, won holds the highest number.
				for(int i = 1; i < 5; i++) // failsafe - check for null
				{
					if(!playerObjects[i])
					{
						playerhealth[i] = 999.0f;
					}
					else
					{
						playerhealth[i] = playerObjects[i].GetComponent<arena_rave_controller>().Health;
					}
					
					if(playerhealth[i] <= 0.0f)
					{
						died[i] = true;
						won = i;
						victory ++;
					}
				}
				
				if(ArcActive || AdvActive) // check if opponent 1 (p2/p3) died, if so give the game to the player (adventure mode)
				{
					// In arcade and adventure, an opponent reaching 0 means the human side lost.
					// Arcade always fails; adventure fails only with an item mode or in boss mode.
					if((isTeamBattle && (died[3] || died[4])) || (!isTeamBattle && (died[2] || died[3] || died[4])))
					{
						if(AdvActive)
						{
							if(gm_manager.advItemType != 0 || BossMode)
							{
								won = 6;
								End_Round(won,false);
								return;
							}
						}
						else
						{
							won = 6;
							End_Round(won,false);
							return;									
						}
					}
				}
				
				// Two or more players reaching 0 in the same check counts as a tie.
				if(victory >= 2) // tie - z invalid
				{
					Debug.Log("TIE!");
					won = 5; // 5 z invalid 
					End_Round(won,false);
				}
				else if(victory == 1) // some player dies
				{
					if(isTeamBattle)
					{
						// get winner back into 2 team results
						if(won == 2)
						{
							won = 1;
						}
						else if(won == 4)
						{
							won = 3;
						}
					}
					End_Round(won,false);

				}
			}
		}
	}
	
	private void ReadyUp(int play)
	{
		player_ready[play]= true;
	}
	
	/// <summary>
	/// Finalises the result and sets up announcements, medal checks and end animations. Unless the
	/// round failed outside arcade, it also schedules Time_RoundEnd. Later steps can still change
	/// won (for example medal goals), so the checks further down read the updated value.
	/// </summary>
	private void End_Round(int result, bool timeout)
	{
		won = result;
		// In plain adventure battles, a win by anyone but player 1 becomes a fail once that
		// player's score plus this win reaches 2.
		if(AdvActive && won != 1 && won != 5 && won != 6 && gm_manager.advItemType == 0 && gm_manager.playerScore[result]+1 >= 2)
		{
			won = 6;
		}
		if(won == 6 && !BossMode)
		{
			gm_manager.ResetScore();
		}
		round_end = true;

		// Ties get a 4-tick end sequence and everything else 7. Because ticks decrement before
		// checking, a tie never hits the endtimer==4 steps in Time_RoundEnd.
		if(won == 5)
		{
			endtimer = 4; // shorter end for ties
		}
		else
		{
			endtimer = 7;
		}
		
		if(won < 5 && !ArcActive) // announce winner
		{
			// Character numbers are 1-based, while the announcer clip table is 0-based by roster
			// and indexed by costume.
			int rosterval = Character[won]-1;
			if(!isTeamBattle) 
			{
				GetComponent<AudioSource>().clip = char_info.ann_character[rosterval,gm_manager.playerCostumes[won]];
			}
			else // team battle
			{
				if(won == 1 || won == 2)
				{
					GetComponent<AudioSource>().clip = char_info.ann_team[0];
				}
				else
				{
					GetComponent<AudioSource>().clip = char_info.ann_team[1];
				}
			}
			GetComponent<AudioSource>().PlayDelayed(1.0f);
		}
		else if(won == 5) // announce tie
		{
			GetComponent<AudioSource>().clip = char_info.ann_tie;
			GetComponent<AudioSource>().PlayDelayed(1.0f);
		}
		else if(won == 6) // announce fail
		{
			GameObject tmr = GameObject.Find("gui_time");
			
			// Several branches below assign a fail clip to the same AudioSource. A later
			// assignment replaces the earlier clip before playback.
			if(!AdvActive || (AdvActive && !timerOff && tmr.GetComponent<game_timer_new>().RoundTime > 0))
			{
				GetComponent<AudioSource>().clip = char_info.ann_fail[UnityEngine.Random.Range(0,char_info.ann_fail.Length)];
				GetComponent<AudioSource>().PlayDelayed(0.5f);
			}

			if(AdvActive && timerOff)
			{
				GetComponent<AudioSource>().clip = char_info.ann_fail[UnityEngine.Random.Range(0,char_info.ann_fail.Length)];
				GetComponent<AudioSource>().PlayDelayed(0.5f);
			}
			// A boss medal round that reaches the arena's first medal goal turns the fail into a
			// win (won 1). Otherwise it opens the fail menu.
			if(medalMode && BossMode) // check if the player completed the story mission - otherwise, fail
			{
				int pscore = gm_manager.playerScore[1]; 
				if(pscore >= arena_info.medal_goals[gm_manager.arena,0])
				{
					gm_manager.playerScore[1] = pscore;
					won = 1; // if visc time
				}
				else
				{
					GetComponent<AudioSource>().clip = char_info.ann_fail[UnityEngine.Random.Range(0,char_info.ann_fail.Length)];
					GetComponent<AudioSource>().PlayDelayed(0.5f);
					countdown_objects[4].SetActive(true);
					gm_manager.FailMenu_Starter();
				}
			}
			else
			{
				if(AdvActive && timerOff)
				{
					GetComponent<AudioSource>().clip = char_info.ann_fail[UnityEngine.Random.Range(0,char_info.ann_fail.Length)];
					GetComponent<AudioSource>().PlayDelayed(0.5f);
				}
				countdown_objects[4].SetActive(true);
				if(!ArcActive)
				{
					gm_manager.FailMenu_Starter();
				}
			}
			// The fail line plays only when player 1, and in team battles also player 2, uses a
			// character index below 11. It then silences the main announcer.
			if(BossMode && gm_manager.playerChars[1] < 11)
			{
				if(!isTeamBattle || gm_manager.playerChars[2] < 11)
				{
					Visc_FailLine();
					GetComponent<AudioSource>().clip = null;
					GetComponent<AudioSource>().Stop();
				}
			}
		}
		
		if(won == 1 && BossMode && gm_manager.playerChars[1] < 11)
		{
			if(!isTeamBattle || gm_manager.playerChars[2] < 11)
			{
				Visc_WinLine();
			}
		}
		
		if(ArcActive && won == 1) // announce arcade win
		{
			GetComponent<AudioSource>().clip = char_info.ann_win_one[UnityEngine.Random.Range(0,char_info.ann_win_one.Length)];
			if(!BossMode)
			{
				GetComponent<AudioSource>().PlayDelayed(1.0f);
			}
			else
			{
				GetComponent<AudioSource>().PlayDelayed(2.0f);
			}
		}
		if(AdvActive && won == 1)
		{
			// Check medals
			if(gm_manager.advItemType > 0 || BossMode)
			{
				GetComponent<AudioSource>().clip = char_info.ann_win_one[UnityEngine.Random.Range(0,char_info.ann_win_one.Length)];
				if(!BossMode)
				{
					GetComponent<AudioSource>().PlayDelayed(1.0f);
				}
				else
				{
					GetComponent<AudioSource>().PlayDelayed(2.0f);
				}
			}
			// Medal score is player 1's Health, plus player 2's in teams, or playerScore[1] in
			// boss mode. Falling short of the arena's first goal turns the win into a fail and
			// resets scores.
			if(medalMode)
			{
				int medalScore = 1; // p1
				int pscore = (int)playerObjects[medalScore].GetComponent<arena_rave_controller>().Health;
				if(isTeamBattle) // add score for p2
				{
					medalScore = 2;
					pscore += (int)playerObjects[medalScore].GetComponent<arena_rave_controller>().Health;
				}
				if(BossMode)
				{
					pscore = gm_manager.playerScore[1];
				}
				if(pscore >= arena_info.medal_goals[gm_manager.arena,0])
				{
					gm_manager.playerScore[1] = pscore;
					won = 1; // if visc time
				}
				else
				{
					GetComponent<AudioSource>().clip = char_info.ann_fail[UnityEngine.Random.Range(0,char_info.ann_fail.Length)];
					GetComponent<AudioSource>().PlayDelayed(0.5f);
					countdown_objects[4].SetActive(true);
					gm_manager.FailMenu_Starter();
					won = 6;
					gm_manager.ResetScore();
				}
			}
		}

		// This block only runs on a time-out or a fail. Every player who did not win is frozen and
		// set dying. On a fail, players other than 1 are also flagged as winning.
		if(!isTeamBattle) // ending animations (p1 win and p2 lose only for team battles)
		{
			for(int i = 1; i < players+1; i ++)
			{
				if(timeout || won == 6)
				{
					if(playerObjects[i] && i != won)
					{
						playerObjects[i].GetComponent<arena_rave_controller>().isControllable = false;
						playerObjects[i].GetComponent<arena_rave_controller>().Reset();
						if (won != 6)
						{
							playerObjects[i].GetComponent<arena_rave_controller>().death_timer = 20;
							playerObjects[i].GetComponent<arena_rave_controller>().dying = true;
						}
						else
						{
							playerObjects[i].GetComponent<arena_rave_controller>().death_timer = 20;
							playerObjects[i].GetComponent<arena_rave_controller>().dying = true;
							if(i != 1)
							{
								playerObjects[i].GetComponent<arena_rave_controller>().winning = true;
							}
						}
					}
				}
			}
		}
		else // team battle mode
		{
			for(int i = 1; i < players+1; i ++)
			{
				if(timeout || won == 6)
				{
					if(playerObjects[i])
					{
						playerObjects[i].GetComponent<arena_rave_controller>().isControllable = false;
						playerObjects[i].GetComponent<arena_rave_controller>().Reset();
						if(won == 5) // tie
						{
							playerObjects[i].GetComponent<arena_rave_controller>().death_timer = 20;
							playerObjects[i].GetComponent<arena_rave_controller>().dying = true;
						}
						else if(won == 6) // time out
						{
							// On a team fail, players 1 and 2 die and players 3 and 4 celebrate.
							if(i == 1 || i == 2)
							{
								playerObjects[i].GetComponent<arena_rave_controller>().death_timer = 20;
								playerObjects[i].GetComponent<arena_rave_controller>().dying = true;
							}
							else
							{
								playerObjects[i].GetComponent<arena_rave_controller>().winning = true;
							}
						}
						else
						{
							playerObjects[i].GetComponent<arena_rave_controller>().death_timer = 20;
							playerObjects[i].GetComponent<arena_rave_controller>().dying = true;
							if(won == 1)
							{
								if(i == 1 || i == 2)
								{
									playerObjects[i].GetComponent<arena_rave_controller>().winning = true;
								}
							}
							else if(won == 3)
							{
								if(i == 3 || i == 4)
								{
									playerObjects[i].GetComponent<arena_rave_controller>().winning = true;
								}
							}
						}
					}
				}
			}
		}
		
		// For a real winner, the winning side celebrates and the others die. ignoreDeath is set on
		// everyone so no late death changes the result.
		if(won != 5 && won != 6 ) // startup win animations and prevent deaths from occurring until new round
		{
			if(!isTeamBattle)
			{
				if(playerObjects[won])
				{
					playerObjects[won].GetComponent<arena_rave_controller>().isControllable = false;
					playerObjects[won].GetComponent<arena_rave_controller>().Reset();
					playerObjects[won].GetComponent<arena_rave_controller>().winning = true;
					playerObjects[won].GetComponent<arena_rave_controller>().ignoreDeath = true;
				}
				for(int i = 1; i < 5; i ++)
				{
					if(playerObjects[i] && i != won)
					{
						playerObjects[i].GetComponent<arena_rave_controller>().isControllable = false;
						playerObjects[i].GetComponent<arena_rave_controller>().dying = true;
						playerObjects[i].GetComponent<arena_rave_controller>().death_timer = 20;
						playerObjects[i].GetComponent<arena_rave_controller>().ignoreDeath = true;
					}
				}
			}
			else // team battle
			{
				if(won == 1) // team 1 win
				{
					for(int i = 1; i < 3; i ++)
					{
						if(playerObjects[i])
						{
							playerObjects[i].GetComponent<arena_rave_controller>().isControllable = false;
							playerObjects[i].GetComponent<arena_rave_controller>().Reset();
							playerObjects[i].GetComponent<arena_rave_controller>().winning = true;
							playerObjects[i].GetComponent<arena_rave_controller>().ignoreDeath = true;
						}
					}
					for(int i = 3; i < 5; i ++)
					{
						if(playerObjects[i])
						{
							playerObjects[i].GetComponent<arena_rave_controller>().isControllable = false;
							playerObjects[i].GetComponent<arena_rave_controller>().dying = true;
							playerObjects[i].GetComponent<arena_rave_controller>().death_timer = 20;
							playerObjects[i].GetComponent<arena_rave_controller>().ignoreDeath = true;
						}
					}
				}
				else // team 2 win
				{
					for(int i = 3; i < 5; i ++)
					{
						if(playerObjects[i])
						{
							playerObjects[i].GetComponent<arena_rave_controller>().isControllable = false;
							playerObjects[i].GetComponent<arena_rave_controller>().Reset();
							playerObjects[i].GetComponent<arena_rave_controller>().winning = true;
							playerObjects[i].GetComponent<arena_rave_controller>().ignoreDeath = true;
						}
					}
					for(int i = 1; i < 3; i ++)
					{
						if(playerObjects[i])
						{
							playerObjects[i].GetComponent<arena_rave_controller>().isControllable = false;
							playerObjects[i].GetComponent<arena_rave_controller>().dying = true;
							playerObjects[i].GetComponent<arena_rave_controller>().death_timer = 20;
							playerObjects[i].GetComponent<arena_rave_controller>().ignoreDeath = true;
						}
					}
				}
			}
		}
		
		if(won == 6)
		{
			gm_manager.fail_count ++;
		}
		
		// A fail outside arcade schedules no end ticks, so the round stays ended until the fail
		// menu or RestartRound acts.
		if(won != 6 || (ArcActive && won == 6)) // won't restart for adventure mode battles at fail or invalid
		{
			InvokeRepeating("Time_RoundEnd", 1.0f, 1.0f);
		}
	}
	
	/// <summary>
	/// Starting from 5, the first tick reaches 4 silently. Ticks at 3, 2 and 1 show countdown
	/// objects 0–2 with their clips, and the tick at 0 releases the players. Boss mode forces 0 on
	/// the first tick, skipping the countdown and showing the boss bar.
	/// </summary>
	private void Time_RoundStart() // manage start timer, unfreeze players
	{
		roundStartTimer -= 1;
		if(BossMode)
		{
			roundStartTimer = 0;
			delayStart = false;
			boss_healthbar_1.SetActive(true); // only activate the boss bar when transitioning
		}
		AudioSource aud = gameObject.GetComponent<AudioSource>();
		if(roundStartTimer == 3)
		{
			aud.clip = char_info.ann_3;
			countdown_objects[0].SetActive(true);
			GetComponent<AudioSource>().Play();
		}
		else if(roundStartTimer == 2)
		{
			aud.clip = char_info.ann_2;
			countdown_objects[1].SetActive(true);
			GetComponent<AudioSource>().Play();
		}
		else if(roundStartTimer == 1)
		{
			aud.clip = char_info.ann_1;
			countdown_objects[2].SetActive(true);
			GetComponent<AudioSource>().Play();
		}
		else if(roundStartTimer == 0) // run start
		{
			// Setting -1 is the signal Update waits for before it starts checking for a winner.
			roundStartTimer = -1;
			for(int i = 1; i < players+1; i ++)
			{
				if(playerObjects[i])
				{
					playerObjects[i].GetComponent<arena_rave_controller>().isControllable = true;
					playerObjects[i].GetComponent<arena_rave_ai>().enabled = true;
				}
			}
			Debug.Log("Round Start");
			
			aud.clip = char_info.ann_go;
			GetComponent<AudioSource>().Play();
			countdown_objects[3].SetActive(true);
			roundStarting = false;
			CancelInvoke("Time_RoundStart");
		}
	}
	
	/// <summary>
	/// One tick per second while the round is over. Different endtimer values trigger fail sounds,
	/// win sounds, the scoreboard and its end, the restart flag and, at 0, the arcade handoff, quit
	/// or full round reset.
	/// </summary>
	private void Time_RoundEnd()
	{
		gamemodes gamemanager = GameObject.Find("gamemode_manager").GetComponent<gamemodes>();
		
		endtimer --;
		AudioSource aud = gameObject.GetComponent<AudioSource>();
		// In arcade runs, a real result sets gameEnding on the second tick (7 to 5). That skips
		// the scoreboard at 4 and leads to Arcade_Progress at 0.
		if(endtimer == 5 && won != 5 && won != 6 && !gameEnding && ArcActive) // start points for arcade mode
		{
			gameEnding = true;
		}
		if(endtimer == 4 && won == 6 && !gameEnding)
		{
			aud.clip = sfx_fail;
			GetComponent<AudioSource>().Play();
			if(ArcActive)
			{
				gameEnding = true;
			}
		}
		if(endtimer == 4 && ArcActive && won == 1)
		{
			if(!isTeamBattle)
			{
				playerObjects[won].GetComponent<arena_rave_controller>().Win_Sound();
			}
			else
			{
				if(playerObjects[1])
				{
					playerObjects[1].GetComponent<arena_rave_controller>().Win_Sound();
				}
				else if(playerObjects[2])
				{
					playerObjects[2].GetComponent<arena_rave_controller>().Win_Sound();
				}
			}
		}
		if(endtimer == 4 && won != 5 && won != 6 && !gameEnding)
		{
			bool activate = false;
			if(!isTeamBattle)
			{
				if(playerObjects[won])
				{
					playerObjects[won].GetComponent<arena_rave_controller>().Win_Sound();
				}
			}
			else
			{
				if(won == 1)
				{
					if(playerObjects[1])
					{
						playerObjects[1].GetComponent<arena_rave_controller>().Win_Sound();
					}
					else if(playerObjects[2])
					{
						playerObjects[2].GetComponent<arena_rave_controller>().Win_Sound();
					}
				}
				else if(won == 3)
				{
					if(playerObjects[3])
					{
						playerObjects[3].GetComponent<arena_rave_controller>().Win_Sound();
					}
					else if(playerObjects[4])
					{
						playerObjects[4].GetComponent<arena_rave_controller>().Win_Sound();
					}
				}
			}
			
			// If the scoreboard opens, the countdown restarts at 10, passing 6 (Scoreboard_End)
			// before reaching 0 and quitting. The 5 used for item or boss modes never passes 6, so
			// Scoreboard_End is not called on that path.
			activate = gamemanager.DisplayScoreboard(won); // display scoreboard if end arena conditions are met, end game if involved
			
			if(activate)
			{
				endtimer = 10; // switch to longer timeframe for the scoreboard, game ends on arcade mode
				if(gamemanager.advItemType > 0 || BossMode)
				{
					endtimer = 5;
				}
				gameEnding = true;
			}
		}
		if(endtimer == 6 && gameEnding) // end scoreboard results
		{
			gamemanager.Scoreboard_End();
		}
		if(endtimer == 1) // can restart round
		{
			roundEnding = true;
		}
		if(endtimer == 0) // do ending animations and reset stuff
		{
			// Arcade runs hand off to the manager here and skip the cleanup below.
			if(ArcActive) // arcade progress
			{
				if(won == 1) // won
				{
					gamemanager.Arcade_Progress(true);
				}
				else // lost
				{
					gamemanager.Arcade_Progress(false);
				}

				return; // skip everything else for arcade mode
			}
			countdown_objects[4].SetActive(false); // if true, messes with ending animation
			if(gameEnding)
			{
				gamemanager.QuitArena(); // unload
			}
			else
			{
				// Clears the result, removes crates, players, powerups, explosions and trigger
				// objects, resets the gimmick manager and calls Start. Start cancels this
				// repeating invoke and schedules the new countdown.
				gamemanager.RoundTransition(); // transition screen
				won = 0;
				round_end = false;

				if(isLocal || Network.isServer) // clear stuff
				{
					gamemanager.FlushScoreboard(); // flush scoreboard cache
					// clear ingredients - more variety
					crates = GameObject.FindGameObjectsWithTag("crate");
					foreach(GameObject c in crates)
					{
						Destroy(c);
					}
				}
				
				for(int i = 1; i < players+1; i++) // reset players
				{
					if(playerObjects[i])
					{
						playerObjects[i].GetComponent<arena_rave_controller>().Reset();
						if(isLocal)
						{
							// Local games destroy players directly; networked games destroy them
							// through their network view.
							Destroy(playerObjects[i]);
						}
						else
						{
							Network.Destroy(playerObjects[i].GetComponent<NetworkView>().viewID);
						}
						playerObjects[i] = null;
					}
				}
				// Sweeps up any Player-tagged objects not held in playerObjects.
				crates = GameObject.FindGameObjectsWithTag("Player");
				foreach(GameObject c in crates)
				{
					Destroy(c);
				}
				crates = GameObject.FindGameObjectsWithTag("wumpa");
				foreach(GameObject c in crates)
				{
					Destroy(c);
				}
				crates = GameObject.FindGameObjectsWithTag("explosion");
				foreach(GameObject c in crates)
				{
					Destroy(c);
				}
				crates = GameObject.FindGameObjectsWithTag("trigger1");
				foreach(GameObject c in crates)
				{
					Destroy(c);
				}
				crates = GameObject.FindGameObjectsWithTag("trigger2");
				foreach(GameObject c in crates)
				{
					Destroy(c);
				}
				
				GameObject gim_manager = GameObject.Find("gimmick_manager");
				if(gim_manager)
				{
					gim_manager.GetComponent<gimmick_manager>().Reset();
				}
				
				Debug.Log("Round ended.");
				passedRound = true;
				round_end = false;
				Start(); // restart round
			}
		}
	}
	
	/// <summary>
	/// Forces a fail result with one tick left. The first Time_RoundEnd tick reaches 0 and runs the
	/// restart path, or Arcade_Progress(false) in arcade. Any pending start countdown is cancelled.
	/// </summary>
	public void RestartRound()
	{
		GameObject gamemanager = GameObject.Find("gamemode_manager");
		gamemanager.GetComponent<gamemodes>().ResetScore();
		won = 6;
		endtimer = 1;
		roundEnding = true;
		InvokeRepeating("Time_RoundEnd", 1.0f, 1.0f);
		CancelInvoke("Time_RoundStart");
	}

	/// <summary>
	/// Returns the raw modifier slot, which may be null. The type must be 0–5.
	/// </summary>
	public string Call_Mod(int type)
	{
		
		return Arc_Mods[type];
	}

	/// <summary>
	/// Plays a random clip from visc_fail on visc_ann, replacing any clip already playing there.
	/// </summary>
	private void Visc_FailLine()
	{
		visc_ann.clip = visc_fail[UnityEngine.Random.Range(0,visc_fail.Length)];
		visc_ann.Play();
	}
	/// <summary>
	/// Plays a random clip from visc_win on visc_ann. End_Round calls it only for a boss-mode win
	/// by player 1.
	/// </summary>
	private void Visc_WinLine()
	{
		visc_ann.clip = visc_win[UnityEngine.Random.Range(0,visc_win.Length)];
		visc_ann.Play();
	}
}
