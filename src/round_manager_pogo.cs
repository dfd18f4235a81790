/*
 * Runs one tile-painting arena match in Unity. It owns the board of Pogo_Tile entries, spawns and
 * scores the players, runs the start countdown, drops pickups, crates, arrows, padlocks and
 * blackouts on timers, and ends each round with a winner, tie or fail. Check_Tile tests a move,
 * Tile_Movement_Target commits it and Stepped_On_Tile applies the landing. That path paints tiles,
 * fires special tiles and runs arena-specific clearing or enclosure scoring through
 * ClearPlayerTiles and Rectangle_Check. Scores live in each controller's Health, which DecideWin
 * reads once the countdown sets roundStartTimer to -1. Time_RoundEnd calls Start again to begin a
 * further round, so per-round state is reset there, while Flip_Tiles keeps animating flagged tiles
 * every 0.1 s.
 */
using UnityEngine;

/// <summary>
/// Expects an AudioSource on the same object for announcer clips, and a scene object named
/// gamemode_manager carrying gamemodes, which most steps read.
/// </summary>
public class round_manager_pogo : MonoBehaviour {
	public Pogo_Tile[] tiles;
	public Transform[] spawns;
	/// <summary>
	/// Indexed by player number 1–4 with slot 0 unused; x holds the column and y the row, the
	/// reverse of ripper_roo_tile's layout.
	/// </summary>
	public Vector2[] playerTile;
	public GameObject scorePopPrefab;
	public GameObject[] powerupPrefabs;
	public GameObject cratePrefab;
	public GameObject[] arrowPrefabs;
	public GameObject padlockPrefab;
	public Material evilArrowMaterial;
	public Material rainbowArrowMaterial;
	
	public GameObject level_base;
	public Transform[] level_boxspawn;
	public int roundStartTimer = 5;
	private Color[] playerColors;
	public AudioClip sfx_fail;
	public AudioClip sfx_scoring;
	public AudioClip[] sfx_jumping;
	public AudioClip sfx_bank_crate;
	public AudioClip sfx_padlock_badstep;
	public AudioClip sfx_evilarrow, sfx_rainbow_arrow, sfx_blackout;
	
	private GameObject[] crates;
	/// <summary>
	/// Seconds left in the end-of-round sequence, decremented once per second by Time_RoundEnd.
	/// </summary>
	public int endtimer = 0;
	public bool round_end = false;
	/// <summary>
	/// Round result as DecideWin and End_Round use it: 0 while undecided, 1–4 the winning player (1
	/// or 3 for the two teams), 5 a tie and 6 a fail.
	/// </summary>
	public int won = 0;
	private Vector3[] spawnList;
	public bool roundStarting, roundEnding;
	
	public GameObject[] Character_prefab;
	public GameObject[] countdown_objects;
	public bool[] charAI;
	
	private Collider[] hitColliders;
	public int players = 0;
	public int[] Character;
	public int thisPlayer;
	public bool isLocal;
	
	private bool setUp = false;
	
	/// <summary>
	/// Seconds until the next spawn attempt, counted down by Time.deltaTime in PowerupCheck and
	/// CrateCheck.
	/// </summary>
	private float powerupTimer, crateTimer;
	public GameObject[] playerObjects;
	public bool[] player_ready;
	
	private int last_spawn = 0;
	
	public bool passedRound;
	public bool gameEnding, isTeamBattle;
	private bool AdvActive, instaFail, hideCPU, timerOff;
	
	public bool medalMode;

	private GameObject options;
	private gamemodes gm_manager;
	
	//adv items
	public bool TT_mode, CrystalMode;
	
	//arena variations
	public int arenaType = 0;
	/// <summary>
	/// Indices into tiles in ring order; BorderStep shifts owners and colours one place along this
	/// ring.
	/// </summary>
	public int[] borderChain;
	public float borderTimer;
	private bool ArcActive;
	public bool borderClockwise;
	/// <summary>
	/// Remaining shifts in the current border rotation; BorderStep stops repeating when it reaches
	/// zero.
	/// </summary>
	public int borderStepsLeft = 0;
	public float arrowTimer, padlockTimer, blackoutTimer;
	public AudioClip borderSfx, borderAlarmSfx;
	public AudioSource borderSounds;
	public Texture[] tile_gogo_dir;
	public Material tile_Nitro_mat, tile_TNT_norm_mat, tile_TNT_3_mat, tile_TNT_2_mat, tile_TNT_1_mat, tile_4way_mat, tile_4way_evil_mat, tile_4way_rainbow_mat, tile_norm_mat;
	public GameObject explosion_red_prefab, explosion_green_prefab;
	
	//boss battle settings
	public GameObject ripper_roo;
	/// <summary>
	/// Here x is the row and y the column, so (0, 4) is row 0, column 4, the tile Start places
	/// Ripper Roo on.
	/// </summary>
	public Vector2 ripper_roo_tile = new Vector2(0, 4);
	
	//arcade mode
	public string[] Arc_Mods = new string[6];
	private AudioSource aud;
	/// <summary>
	/// White with zero alpha, used as the unpainted colour instead of Color.white whenever
	/// arenaType is 1.
	/// </summary>
	private Color blankWhite = new Color(1f, 1f, 1f, 0f);
	
	public AudioSource blackout_aud;
	
	void Awake () {
		
		// Cached for the isTeamBattle check in Stepped_On_Tile and the advItemType checks in
		// DecideWin.
		gm_manager = GameObject.Find("gamemode_manager").GetComponent<gamemodes>();
		
		//start flipping effect
		for (int i = 0; i < tiles.Length; i ++) {
			if (tiles[i].renderer) {
				// Reading renderer.material and assigning a new Material built from it gives every
				// tile its own copy, so later colour changes touch only that tile and not a shared
				// asset.
				tiles[i].renderer.material = new Material(tiles[i].renderer.material);
			}
		}
		
		// Five slots so player numbers 1–4 can index directly.
		playerTile = new Vector2[5];
		
		// Started in Awake rather than Start because Start runs again each round; a second
		// InvokeRepeating on the same method would make tiles flip twice as fast.
		InvokeRepeating("Flip_Tiles", 0.1f, 0.1f);
		
		aud = GetComponent<AudioSource>();
		
		// With isLocal true, Start never waits on player_ready and round cleanup uses Destroy
		// rather than Network.Destroy.
		isLocal = true;
		
		GameObject gm = GameObject.Find("gamemode_manager");
		if (!gm) {
			players = 0; Debug.Log("Gamemode manager not found - can't start game!");
			return;
		}
		
		Local_Starter();
	}
	
	/// <summary>
	/// Exact, case-sensitive comparison against each of the six Arc_Mods slots, returning true on
	/// the first match.
	/// </summary>
	public bool CheckMod (string mod) {
		for (int i = 0; i < 6; i ++) {
			if (Arc_Mods[i] == mod) {
				return true;
			}
		}
		return false;
	}
	
	private void Local_Starter () {
		
		GameObject gm = GameObject.Find("gamemode_manager");
		if (!gm) {
			Debug.Log("Gamemode manager not found - can't start game!");
			return;
		}
		
		// players drives every 1..players loop that follows, so a count of 0 means no player data
		// is copied and Start spawns no one.
		players = gm.GetComponent<gamemodes>().playerCount;
		playerColors = options_manager.playerColors;
		
		// All per-player arrays get five slots and are indexed by player number, leaving slot 0
		// empty.
		Character_prefab = new GameObject[5];
		Character = new int[5];
		playerObjects = new GameObject[5];
		player_ready = new bool[5];
		charAI = new bool[5];
		thisPlayer = 1;

		for (int i = 1; i < players+1; i ++) {
			Character[i] = gm.GetComponent<gamemodes>().playerChars[i];
			Character_prefab[i] = gm.GetComponent<gamemodes>().playerPrefabs[i];
			charAI[i] = gm.GetComponent<gamemodes>().playerAI[i];
			player_ready[i] = true;
		}
		
		GameObject obj = GameObject.Find("gui_ready");
		Destroy(obj);
		
		// The inspector volume is multiplied, not replaced, so each further call to this method
		// would scale it down again.
		aud.volume *= options_manager.announcerVolume * options_manager.masterVolume;
		
		if (blackout_aud) {
			blackout_aud.volume *= options_manager.sfxVolume * options_manager.masterVolume;
		}
	}
	
	/// <summary>
	/// Rebuilds playerObjects from every object tagged Player, keyed by its controller's
	/// playerUsing number; two objects with the same number leave the later one found.
	/// </summary>
	private void SyncPlayerObjects () {
		GameObject[] plyrs = GameObject.FindGameObjectsWithTag("Player");
		for (int i = 0; i < plyrs.Length; i ++) {
			int num = plyrs[i].GetComponent<arena_pogo_controller>().playerUsing;
			playerObjects[num] = plyrs[i];
		}
	}
	
	/// <summary>
	/// Returns every tile to unowned, unlocked, type 0 and not flipping, then applies per-arena
	/// setup; Start calls this at the top of each round.
	/// </summary>
	private void ClearTiles () {
		for (int i = 0; i < tiles.Length; i ++) {
			if (tiles[i].renderer) {
				if (arenaType == 1) {
					tiles[i].renderer.material.color = blankWhite;
				} else {
					tiles[i].renderer.material.color = Color.white;
				}
			}
			tiles[i].owner = 0;
			// Inaccessible tiles stay so, except when arenaType is 4, where this reopens tiles
			// closed by Tile_Blackout's solid blackouts.
			if (!tiles[i].accessible) {
				tiles[i].locked = false;
				//special accessible stuff
				if (arenaType == 4) {
					tiles[i].accessible = true;
				}
			} else {
				tiles[i].locked = false;
				
				//if gogo ball, set it to special diagonal tile
				if (arenaType == 0) {
					// tile_gogo_dir[0] is the texture Gogo_Connect_Tile picks for a tile with no
					// owner or no same-owner neighbour.
					tiles[i].renderer.material.mainTexture = tile_gogo_dir[0];
				}
			}
			tiles[i].type = 0;
			tiles[i].flipping = false;
			tiles[i].flips_left = 0;
			if (arenaType == 1) {
				tiles[i].flip_color = blankWhite;
			} else {
				tiles[i].flip_color = Color.white;
			}
			
			// Dynamic tiles reset their timers and take a fresh copy of the normal material,
			// undoing any TNT, Nitro or arrow material from Change_Tile.
			if (arenaType == 1 && tiles[i].obj.GetComponent<pogo_dynamic_tile>()) {
				tiles[i].obj.GetComponent<pogo_dynamic_tile>().Reset();
				tiles[i].renderer.material = new Material(tile_norm_mat);
			}
		}
		
		//setup colors if gogo mode
		if (arenaType == 0) {
			// Entries from index 64 upward start pre-owned by quadrant. Player 1 spawns at column
			// 1, row 8, which is row above 4 and column 4 or less, so it gets owner 1. Player 2 at
			// column 8, row 1 gets owner 2, player 3 at (1, 1) gets 3 and player 4 at (8, 8) gets
			// 4. Each pre-owned quadrant therefore matches the corner Start puts that player in.
			for (int i = 64; i < tiles.Length; i ++) {
				if (tiles[i].row <= 4 && tiles[i].col <= 4) {
					tiles[i].owner = 3;
					tiles[i].renderer.material.color = options_manager.playerColors[3];
				} else if (tiles[i].row <= 4 && tiles[i].col > 4) {
					tiles[i].owner = 2;
					tiles[i].renderer.material.color = options_manager.playerColors[2];
				} else if (tiles[i].row > 4 && tiles[i].col <= 4) {
					tiles[i].owner = 1;
					tiles[i].renderer.material.color = options_manager.playerColors[1];
				} else {
					tiles[i].owner = 4;
					tiles[i].renderer.material.color = options_manager.playerColors[4];
				}
			}
		}
	}

	/// <summary>
	/// Sets owner and colour of the tile at row and col. It also applies the arena-2 padlock lock,
	/// gogo texture reconnection and the arena-2 penalty for stepping on one's own tile. didMove
	/// separates real steps from indirect paints such as arrows and steals.
	/// </summary>
	private void Paint_Tile (int row, int col, int player, bool didMove) {
		
		bool isRandom = false;
		// Random.Range(0, 5) returns 0–4, so a real step has a 1 in 5 chance of painting for a
		// random player 1..players; isRandom is set only when that draw differs from the stepper,
		// and it spares the stepper the bad-step wipe below.
		if (player != 0 && CheckMod("RANDOM PAINT") && didMove) {
			if (Random.Range(0, 5) == 0) {
				int emosnaf = player;
				player = Random.Range(1, players+1);
				if (emosnaf != player) {
					isRandom = true;
				}
			}
		}
		
		// Every tile with matching coordinates is handled, so the scan does not stop at the first
		// hit.
		for (int i = 0; i < tiles.Length; i ++) {
			if (tiles[i].row == row && tiles[i].col == col) {
				
				//no painting on top of flash tiles
				if (tiles[i].type > 0) {
					return;
				}
				
				if (tiles[i].owner != player) {
					tiles[i].owner = player;
					
					if (player == 0) {
						if (arenaType == 1) {
							tiles[i].renderer.material.color = blankWhite;
						} else {
							tiles[i].renderer.material.color = Color.white;
						}
					} else {
						tiles[i].renderer.material.color = options_manager.playerColors[player];
					}
					
					//check if padlock
					if (arenaType == 2 && playerObjects[player].GetComponent<arena_pogo_controller>().powerup_active && playerObjects[player].GetComponent<arena_pogo_controller>().powerup_type == "padlock(Clone)") {

						tiles[i].locked = true;
						tiles[i].orig_color = options_manager.playerColors[player];
						tiles[i].renderer.material.color = new Color(options_manager.playerColors[player].r-0.5f, options_manager.playerColors[player].g-0.5f, options_manager.playerColors[player].b-0.5f, 1);
					}

					// One ownership change alters the textures of the tile and its four orthogonal
					// neighbours, so all five are reconnected. The neighbour lookups use
					// Find_Tile's result directly as an index, so a painted gogo tile must have
					// all four neighbours on the board.
					if (arenaType == 0) {
						//connect tiles if diagonal tiles
						if (tiles[i].accessible) {
							Gogo_Connect_Tile(row, col);
						}
						if (tiles[Find_Tile(row+1, col)].accessible) {
							Gogo_Connect_Tile(row+1, col);
						}
						if (tiles[Find_Tile(row-1, col)].accessible) {
							Gogo_Connect_Tile(row-1, col);
						}
						if (tiles[Find_Tile(row, col-1)].accessible) {
							Gogo_Connect_Tile(row, col-1);
						}
						if (tiles[Find_Tile(row, col+1)].accessible) {
							Gogo_Connect_Tile(row, col+1);
						}
					}
				
				} else {
					// Landing by a real, non-random step on a tile the player already owns, unless
					// it is locked, wipes all of that player's accessible tiles without scoring.
					if (arenaType == 2 && didMove && !tiles[i].locked && !isRandom) {
						WipePlayerTiles(player);
						playerObjects[player].GetComponent<arena_pogo_controller>().PlaySound(sfx_padlock_badstep);
					}
				}
			}
		}
	}

	/// <summary>
	/// Chooses the gogo texture for a tile from the four orthogonal neighbours that share its
	/// owner. With no owner it uses texture 0. Example: same-owner tiles only at row-1 (yao) and
	/// col+1 (rheas) give dir 10, and a tile with none of them matches no case and keeps dir 0.
	/// </summary>
	private void Gogo_Connect_Tile (int row, int col) {
		
		int player = 0;
		for (int t = 0; t < tiles.Length; t ++) {
			if (tiles[t].row == row && tiles[t].col == col) {
				player = tiles[t].owner;
			}
		}
		if (player == 0) {
			for (int t = 0; t < tiles.Length; t ++) {
				if (tiles[t].row == row && tiles[t].col == col) {
					tiles[t].renderer.material.mainTexture = tile_gogo_dir[0];
				}
			}
			return;
		}
		
		bool ku = false;
		bool yao = false;
		bool rheas = false;
		bool shang = false;
		// shang records a same-owner tile at col-1, rheas at col+1, yao at row-1 and ku at row+1.
		for (int t = 0; t < tiles.Length; t ++) {
			if (tiles[t].owner != 0) {
				if (tiles[t].owner == player) {
					if (tiles[t].row == row && tiles[t].col == col-1) {
						shang = true;
					}
					if (tiles[t].row == row && tiles[t].col == col+1) {
						rheas = true;
					}
					if (tiles[t].row == row-1 && tiles[t].col == col) {
						yao = true;
					}
					if (tiles[t].row == row+1 && tiles[t].col == col) {
						ku = true;
					}
				}
			}
		}
		
		// The fifteen listed combinations plus the all-false default cover all sixteen neighbour
		// patterns, so tile_gogo_dir needs at least sixteen textures.
		int dir = 0;
		if (ku && yao && rheas && shang) {
			dir = 1;
		} else if (!ku && yao && !rheas && !shang) {
			dir = 2;
		} else if (ku && !yao && !rheas && !shang) {
			dir = 3;
		} else if (!ku && !yao && rheas && !shang) {
			dir = 4;
		} else if (!ku && !yao && !rheas && shang) {
			dir = 5;
		} else if (ku && yao && !rheas && !shang) {
			dir = 6;
		} else if (!ku && !yao && rheas && shang) {
			dir = 7;
		} else if (ku && !yao && rheas && !shang) {
			dir = 8;
		} else if (ku && !yao && !rheas && shang) {
			dir = 9;
		} else if (!ku && yao && rheas && !shang) {
			dir = 10;
		} else if (!ku && yao && !rheas && shang) {
			dir = 11;
		} else if (!ku && yao && rheas && shang) {
			dir = 12;
		} else if (ku && !yao && rheas && shang) {
			dir = 13;
		} else if (ku && yao && rheas && !shang) {
			dir = 14;
		} else if (ku && yao && !rheas && shang) {
			dir = 15;
		}
		
		for (int t = 0; t < tiles.Length; t ++) {
			if (tiles[t].row == row && tiles[t].col == col) {
				tiles[t].renderer.material.mainTexture = tile_gogo_dir[dir];
			}
		}
	}

	/// <summary>
	/// Turns a tile into special type `type` or back to normal. Locked or inaccessible tiles are
	/// skipped, and ownership is cleared first so the special tile starts unpainted.
	/// </summary>
	private void Change_Tile (int row, int col, int type) {
		for (int i = 0; i < tiles.Length; i ++) {
			if (tiles[i].row == row && tiles[i].col == col && tiles[i].accessible && !tiles[i].locked) {
				
				tiles[i].owner = 0;
				if (arenaType == 1) {
					tiles[i].renderer.material.color = blankWhite;
				} else {
					tiles[i].renderer.material.color = Color.white;
				}
				if (type == 1) {
					tiles[i].renderer.material = tile_4way_mat;
				} else if (type == 2) {
					// TNT starts with flips_left 3 as its countdown for Trigger_Tile; TNT and
					// Nitro both need a pogo_dynamic_tile component on the tile object.
					tiles[i].renderer.material = tile_TNT_norm_mat;
					tiles[i].flips_left = 3;
					tiles[i].obj.GetComponent<pogo_dynamic_tile>().StartTimer(type, row, col);
				} else if (type == 3) {
					tiles[i].renderer.material = tile_Nitro_mat;
					tiles[i].obj.GetComponent<pogo_dynamic_tile>().StartTimer(type, row, col);
				} else if (type == 4) {
					tiles[i].renderer.material = tile_4way_evil_mat;
				} else if (type == 5) {
					tiles[i].renderer.material = tile_4way_rainbow_mat;
				} else {
					// The normal material is copied, not shared, so later per-tile colour changes
					// stay on this tile.
					tiles[i].renderer.material = new Material(tile_norm_mat);
				}
				tiles[i].type = type;
			}
		}
	}
	
	/// <summary>
	/// Reports whether a move in direction dir (0 forward, 1 right, 2 backwards, 3 left) can
	/// succeed without moving anything; player 0 means Ripper Roo.
	/// </summary>
	public bool Check_Tile (int player, int dir) {
		
		bool triggered = false;
		if (player == 0) {
			// ripper_roo_tile holds (row, col), while tryrow and trycol below hold a column and a
			// row, so Find_Tile(trycol, tryrow) receives (row, col). For dir 0 that yields rows
			// row-2 and row-1 across columns col-1 to col+1, six candidates.
			int row = (int)ripper_roo_tile.x, col = (int)ripper_roo_tile.y;
			
			System.Collections.Generic.List<int> tiles_to_check = new System.Collections.Generic.List<int>();
			
			int tryrow, trycol;
			if (dir == 0) {
				
				tryrow = col;
				trycol = row-2;
				tiles_to_check.Add(Find_Tile(trycol, tryrow));
				
				tryrow = col;
				trycol = row-1;
				tiles_to_check.Add(Find_Tile(trycol, tryrow));

				tryrow = col+1;
				trycol = row-2;
				tiles_to_check.Add(Find_Tile(trycol, tryrow));
				
				tryrow = col-1;
				trycol = row-2;
				tiles_to_check.Add(Find_Tile(trycol, tryrow));
				
				tryrow = col-1;
				trycol = row-1;
				tiles_to_check.Add(Find_Tile(trycol, tryrow));
				
				tryrow = col+1;
				trycol = row-1;
				tiles_to_check.Add(Find_Tile(trycol, tryrow));
				
			} else if (dir == 1) {
				
				tryrow = col+2;
				trycol = row;
				tiles_to_check.Add(Find_Tile(trycol, tryrow));
				
				tryrow = col+1;
				trycol = row;
				tiles_to_check.Add(Find_Tile(trycol, tryrow));

				tryrow = col+2;
				trycol = row+1;
				tiles_to_check.Add(Find_Tile(trycol, tryrow));
				
				tryrow = col+2;
				trycol = row-1;
				tiles_to_check.Add(Find_Tile(trycol, tryrow));
				
				tryrow = col+1;
				trycol = row+1;
				tiles_to_check.Add(Find_Tile(trycol, tryrow));
				
				tryrow = col+1;
				trycol = row-1;
				tiles_to_check.Add(Find_Tile(trycol, tryrow));
				
			} else if (dir == 2) {
				
				tryrow = col;
				trycol = row+2;
				tiles_to_check.Add(Find_Tile(trycol, tryrow));
				
				tryrow = col;
				trycol = row+1;
				tiles_to_check.Add(Find_Tile(trycol, tryrow));

				tryrow = col+1;
				trycol = row+2;
				tiles_to_check.Add(Find_Tile(trycol, tryrow));
				
				tryrow = col-1;
				trycol = row+2;
				tiles_to_check.Add(Find_Tile(trycol, tryrow));
				
				tryrow = col-1;
				trycol = row+1;
				tiles_to_check.Add(Find_Tile(trycol, tryrow));
				
				tryrow = col+1;
				trycol = row+1;
				tiles_to_check.Add(Find_Tile(trycol, tryrow));
				
			} else if (dir == 3) {
				
				tryrow = col-2;
				trycol = row;
				tiles_to_check.Add(Find_Tile(trycol, tryrow));
				
				tryrow = col-1;
				trycol = row;
				tiles_to_check.Add(Find_Tile(trycol, tryrow));

				tryrow = col-2;
				trycol = row+1;
				tiles_to_check.Add(Find_Tile(trycol, tryrow));
				
				tryrow = col-2;
				trycol = row-1;
				tiles_to_check.Add(Find_Tile(trycol, tryrow));
				
				tryrow = col-1;
				trycol = row-1;
				tiles_to_check.Add(Find_Tile(trycol, tryrow));
				
				tryrow = col-1;
				trycol = row+1;
				tiles_to_check.Add(Find_Tile(trycol, tryrow));
				
			}
			
			// Candidates are tried in list order. Off-board entries (-1) and special tiles are
			// skipped. An inaccessible candidate succeeds at once; an accessible one succeeds only
			// if no player's playerTile matches it and Is_Empty_Tile finds nothing on it.
			for (int i = 0; i < tiles_to_check.Count; i ++) {
				if (tiles_to_check[i] >= 0 && tiles[tiles_to_check[i]].type == 0) {
					
					//if not accessible, return true
					if (!tiles[tiles_to_check[i]].accessible) {
						return true;
					}
					//else, look for empty tile
					
					bool wasKnights = false;
					for (int p = 1; p < 5; p ++) {
						if (playerTile[p].x == tiles[tiles_to_check[i]].col && playerTile[p].y == tiles[tiles_to_check[i]].row) {
							wasKnights = true;
						}
					}
					if (!Is_Empty_Tile(tiles_to_check[i])) {
						wasKnights = true;
					}
					
					//else, true
					if (!wasKnights) {
						return true;
					}
					
					wasKnights = false;
				}
				
			}
			
			return false;
		}
		
		// For players, playerTile stores x as column and y as row, so forward means one row lower.
		int trow = (int)playerTile[player].y, tcol = (int)playerTile[player].x;
		
		if (dir == 0) {//forward
			trow -= 1;
		} else if (dir == 1) {//right
			tcol += 1;
		} else if (dir == 2) {//backwards
			trow += 1;
		} else if (dir == 3) {//left
			tcol -= 1;
		}
		
		for (int i = 0; i < tiles.Length; i ++) {
			if (tiles[i].row == trow && tiles[i].col == tcol) {
				
				//beware of Ripper Roo
				if (arenaType == 1 && tiles[i].row == (int)ripper_roo_tile.x && tiles[i].col == (int)ripper_roo_tile.y) {
					return false;
				}
				
				if (!tiles[i].accessible) {
					
					if (player != 0) {
						return false;
					} else {
						return true;
					}
				}
				
				//if knights, return
				for (int p = 1; p < 5; p ++) {
					if (playerTile[p].x == tcol && playerTile[p].y == trow) {
						return false;
					}
				}
				
				if (!triggered) {
					return true;
				}
			}
		}
		
		// A target outside the board matches no tile and is refused.
		return false;
	}

	/// <summary>
	/// Commits a move and returns the world position to travel to. For players it only looks up the
	/// next tile and records it, with no occupancy or accessibility test, so Check_Tile should
	/// approve the move first.
	/// </summary>
	public Vector3 Tile_Movement_Target (int player, int dir) {
		//if player was Ripper Roo
		if (player == 0) {
			
			int row = (int)ripper_roo_tile.x, col = (int)ripper_roo_tile.y;
			
			//into a list
			System.Collections.Generic.List<int> tiles_to_check = new System.Collections.Generic.List<int>();
			
			int tryrow, trycol;
			// Without crossToggle Ripper Roo goes straight: two tiles ahead, else one tile ahead,
			// tried in that fixed order because rand stays 0.
			if (!ripper_roo.GetComponent<arena_pogo_ai>().crossToggle) {
				//(pick what tile to start out with)
				if (dir == 0) {//forward
					
					tryrow = col;
					trycol = row-2;
					tiles_to_check.Add(Find_Tile(trycol, tryrow));
					
					tryrow = col;
					trycol = row-1;
					tiles_to_check.Add(Find_Tile(trycol, tryrow));
					
				} else if (dir == 1) {//right
					
					tryrow = col+2;
					trycol = row;
					tiles_to_check.Add(Find_Tile(trycol, tryrow));
					
					tryrow = col+1;
					trycol = row;
					tiles_to_check.Add(Find_Tile(trycol, tryrow));
					
				} else if (dir == 2) {//backwards
					
					tryrow = col;
					trycol = row+2;
					tiles_to_check.Add(Find_Tile(trycol, tryrow));
					
					tryrow = col;
					trycol = row+1;
					tiles_to_check.Add(Find_Tile(trycol, tryrow));
					
				} else if (dir == 3) {//left
					
					tryrow = col-2;
					trycol = row;
					tiles_to_check.Add(Find_Tile(trycol, tryrow));
					
					tryrow = col-1;
					trycol = row;
					tiles_to_check.Add(Find_Tile(trycol, tryrow));
					
				}
			} else {
				// With crossToggle the first list holds the three tiles two steps ahead (centre
				// and both sides), tried in random order.
				if (dir == 0) {//forward, 3 ways
					
					tryrow = col;
					trycol = row-2;
					tiles_to_check.Add(Find_Tile(trycol, tryrow));
					
					tryrow = col+1;
					trycol = row-2;
					tiles_to_check.Add(Find_Tile(trycol, tryrow));
					
					tryrow = col-1;
					trycol = row-2;
					tiles_to_check.Add(Find_Tile(trycol, tryrow));
					
				} else if (dir == 1) {//right, 3 ways
					
					tryrow = col+2;
					trycol = row;
					tiles_to_check.Add(Find_Tile(trycol, tryrow));
					
					tryrow = col+2;
					trycol = row+1;
					tiles_to_check.Add(Find_Tile(trycol, tryrow));
					
					tryrow = col+2;
					trycol = row-1;
					tiles_to_check.Add(Find_Tile(trycol, tryrow));
					
				} else if (dir == 2) {//backwards, 3 ways
					
					tryrow = col;
					trycol = row+2;
					tiles_to_check.Add(Find_Tile(trycol, tryrow));
					
					tryrow = col+1;
					trycol = row+2;
					tiles_to_check.Add(Find_Tile(trycol, tryrow));
					
					tryrow = col-1;
					trycol = row+2;
					tiles_to_check.Add(Find_Tile(trycol, tryrow));
					
				} else if (dir == 3) {//left, 3 ways
					
					tryrow = col-2;
					trycol = row;
					tiles_to_check.Add(Find_Tile(trycol, tryrow));
					
					tryrow = col-2;
					trycol = row+1;
					tiles_to_check.Add(Find_Tile(trycol, tryrow));
					
					tryrow = col-2;
					trycol = row-1;
					tiles_to_check.Add(Find_Tile(trycol, tryrow));
					
				}
			}
			
			//(do this for all)
			//then check this tile for empty
			bool triggered = false;
			int rand = 0;
			// Each pass accepts the chosen candidate if it exists, is type 0, and is inaccessible
			// or empty. It then stores the tile's (row, col) in ripper_roo_tile and returns its
			// position; otherwise it removes that candidate, and the loop ends when none are left.
			while (!triggered) {
				//if out of options, stop
				if (tiles_to_check.Count <= 0) {
					
					triggered = true;
					
				} else {
					
					//grab within the options
					if (ripper_roo.GetComponent<arena_pogo_ai>().crossToggle) {
						rand = Random.Range(0, tiles_to_check.Count);
					} else {
						rand = 0;
					}
					if (tiles_to_check[rand] >= 0 && tiles[tiles_to_check[rand]].type == 0) {
						if (!tiles[tiles_to_check[rand]].accessible || Is_Empty_Tile(tiles_to_check[rand])) {
							triggered = true;
							ripper_roo_tile = new Vector2(tiles[tiles_to_check[rand]].row, tiles[tiles_to_check[rand]].col);
							return tiles[tiles_to_check[rand]].transform.position;
						}
					}
					
					//remove option
					tiles_to_check.RemoveAt(rand);
				}
			}

			//then take original list and grab another list 
			if (ripper_roo.GetComponent<arena_pogo_ai>().crossToggle) {
				tiles_to_check.Clear();
				if (dir == 0) {//forward, 3 ways
					
					tryrow = col;
					trycol = row-1;
					tiles_to_check.Add(Find_Tile(trycol, tryrow));
					
					tryrow = col-1;
					trycol = row-1;
					tiles_to_check.Add(Find_Tile(trycol, tryrow));
					
					tryrow = col+1;
					trycol = row-1;
					tiles_to_check.Add(Find_Tile(trycol, tryrow));
					
				} else if (dir == 1) {//right, 3 ways
					
					tryrow = col+1;
					trycol = row;
					tiles_to_check.Add(Find_Tile(trycol, tryrow));
					
					tryrow = col+1;
					trycol = row+1;
					tiles_to_check.Add(Find_Tile(trycol, tryrow));
					
					tryrow = col+1;
					trycol = row-1;
					tiles_to_check.Add(Find_Tile(trycol, tryrow));
					
				} else if (dir == 2) {//backwards, 3 ways
					
					tryrow = col;
					trycol = row+1;
					tiles_to_check.Add(Find_Tile(trycol, tryrow));
					
					tryrow = col-1;
					trycol = row+1;
					tiles_to_check.Add(Find_Tile(trycol, tryrow));
					
					tryrow = col+1;
					trycol = row+1;
					tiles_to_check.Add(Find_Tile(trycol, tryrow));
					
				} else if (dir == 3) {//left, 3 ways
					
					tryrow = col-1;
					trycol = row;
					tiles_to_check.Add(Find_Tile(trycol, tryrow));
					
					tryrow = col-1;
					trycol = row-1;
					tiles_to_check.Add(Find_Tile(trycol, tryrow));
					
					tryrow = col-1;
					trycol = row+1;
					tiles_to_check.Add(Find_Tile(trycol, tryrow));
					
				}
				
				//then check this list for empty, same as above
				triggered = false;
				rand = 0;
				while (!triggered) {
					//if out of options, stop
					if (tiles_to_check.Count <= 0) {
						
						triggered = true;
						
					} else {
						
						//grab within the options
						rand = Random.Range(0, tiles_to_check.Count);
						if (tiles_to_check[rand] >= 0 && tiles[tiles_to_check[rand]].type == 0) {
							if (!tiles[tiles_to_check[rand]].accessible || Is_Empty_Tile(tiles_to_check[rand])) {
								triggered = true;
								ripper_roo_tile = new Vector2(tiles[tiles_to_check[rand]].row, tiles[tiles_to_check[rand]].col);
								return tiles[tiles_to_check[rand]].transform.position;
							}
						}
						
						//remove option
						tiles_to_check.RemoveAt(rand);
					}
				}
			}
			// With no acceptable tile Ripper Roo stays put and ripper_roo_tile is left unchanged.
			return ripper_roo.transform.position;
		}
		
		//else, convert dir to row col
		int trow = (int)playerTile[player].y, tcol = (int)playerTile[player].x;
		
		if (dir == 0) {//forward
			trow -= 1;
		} else if (dir == 1) {//right
			tcol += 1;
		} else if (dir == 2) {//backwards
			trow += 1;
		} else if (dir == 3) {//left
			tcol -= 1;
		}
		
		//find tile and return position
		for (int i = 0; i < tiles.Length; i ++) {
			if (tiles[i].row == trow && tiles[i].col == tcol) {
				// The new (column, row) is stored before returning, so later Stepped_On_Tile calls
				// act on the destination.
				playerTile[player] = new Vector2((float)tcol, (float)trow);
				return tiles[i].transform.position;
			}
		}

		// A target off the board leaves playerTile alone and returns the player's current
		// position.
		return playerObjects[player].transform.position;
	}

	/// <summary>
	/// Applies a landing. tile_set, when not -1, names an exact tile index and marks an indirect
	/// hit from a splash or arrow pass. Such hits never fire special tiles, never splash again and
	/// never run arena-3 clearing.
	/// </summary>
	public void Stepped_On_Tile (int player, bool didMove, int tile_set = -1) {
		
		// Ripper Roo's branch: it leaves special tiles on its own current tile rather than
		// painting.
		if (player <= 0) {
			
			//fire rocket if on
			if (ripper_roo.GetComponent<arena_pogo_ai>().rocketMode) {
				ripper_roo.GetComponent<arena_pogo_ai>().Fire_Rocket();
			}
			
			if (ripper_roo.GetComponent<arena_pogo_ai>().paintToggle) {
				//randomly make flashing tile
				int randomize = Random.Range(0, 6);
				if (randomize == 0) {
					int mode = Random.Range(0, 3);
					if (CheckMod("GOOD ARROWS")) {
						mode = 0;
					}
					if (CheckMod("EVIL ARROWS")) {
						mode = 1;
					}
					if (CheckMod("RAINBOW ARROWS")) {
						mode = 2;
					}
					if (mode == 0) {
						Change_Tile((int)ripper_roo_tile.x, (int)ripper_roo_tile.y, 1);
					} else if (mode == 1) {
						Change_Tile((int)ripper_roo_tile.x, (int)ripper_roo_tile.y, 4);
					} else {
						Change_Tile((int)ripper_roo_tile.x, (int)ripper_roo_tile.y, 5);
					}
					
				// if not 4 way, make bomb tile
				} else {
					if (CrystalMode || CheckMod("RIPPER ROO NITRO'S")) {
						Change_Tile((int)ripper_roo_tile.x, (int)ripper_roo_tile.y, 3);
					} else {
						Change_Tile((int)ripper_roo_tile.x, (int)ripper_roo_tile.y, 2);
					}
				}
				
			}
			
			return;
		}
		
		// extra holds each neighbour index tried by the enclosure check; otherTiles is the scratch
		// list Rectangle_Check fills.
		int extra = 0;
		bool anyone_other = false, anyone = false;
		System.Collections.Generic.List<int> otherTiles = new System.Collections.Generic.List<int>();
		
		for (int i = 0; i < tiles.Length; i ++) {
			// Selects the tile named by tile_set, or else the tile under the player's recorded
			// position.
			if ((tile_set != -1 && i == tile_set) || (tile_set == -1 && playerTile[player].x == tiles[i].col && playerTile[player].y == tiles[i].row)) {
				
				// A locked tile absorbs the landing completely, though the method still returns
				// after it.
				if (!tiles[i].locked) {
					if (tiles[i].type != 0 && tile_set == -1) {
						if (tiles[i].type == 1 || tiles[i].type == 4 || tiles[i].type == 5) {
							
							//make sound
							if (tiles[i].type == 1) {
								playerObjects[player].GetComponent<arena_pogo_controller>().PlaySound(sfx_scoring);
							} else if (tiles[i].type == 4) {
								playerObjects[player].GetComponent<arena_pogo_controller>().PlaySound(sfx_evilarrow);
							} else if (tiles[i].type == 5) {
								playerObjects[player].GetComponent<arena_pogo_controller>().PlaySound(sfx_rainbow_arrow);
							}
							
							//make everything paint
							int idx = -1;
							int type  = tiles[i].type;
							Change_Tile(tiles[i].row, tiles[i].col, 0);
							for (int r = -7; r < 8; r ++) {
								idx = Find_Tile(tiles[i].row+r, tiles[i].col);
								if (idx >= 0 && tiles[idx].accessible && !tiles[idx].locked) {
									if (type == 4) {//if evil
										WipeTile(idx);
									} else if (type == 5) {//if rainbow
										// Random.Range(0, players+1) gives 0..players; 0 wipes,
										// and any other value paints for that player, so with two
										// players each tile has a 1 in 3 chance of being wiped.
										int randy = Random.Range(0, players+1);
										if (randy == 0) {
											WipeTile(idx);
										} else {
											Paint_Tile(tiles[i].row+r, tiles[i].col, randy, didMove);
											tiles[idx].flip_color = tiles[idx].renderer.material.color;
											tiles[idx].flipping = true;
											tiles[idx].flips_left = 4;
											tiles[idx].locked = true;
										}
									} else {
										Paint_Tile(tiles[i].row+r, tiles[i].col, player, didMove);
										// Each painted tile flashes four times into its new colour
										// and stays locked until Flip_Tiles finishes, so nothing
										// repaints it meanwhile.
										tiles[idx].flip_color = tiles[idx].renderer.material.color;
										tiles[idx].flipping = true;
										tiles[idx].flips_left = 4;
										tiles[idx].locked = true;
									}
								}
								idx = Find_Tile(tiles[i].row, tiles[i].col+r);
								if (idx >= 0 && tiles[idx].accessible && !tiles[idx].locked) {
									if (type == 4) {//if evil
										WipeTile(idx);
									} else if (type == 5) {//if rainbow
										int randy = Random.Range(0, players+1);
										if (randy == 0) {
											WipeTile(idx);
										} else {
											Paint_Tile(tiles[i].row, tiles[i].col+r, randy, didMove);
											tiles[idx].flip_color = tiles[idx].renderer.material.color;
											tiles[idx].flipping = true;
											tiles[idx].flips_left = 4;
											tiles[idx].locked = true;
										}
									} else {
										Paint_Tile(tiles[i].row, tiles[i].col+r, player, didMove);
										tiles[idx].flip_color = tiles[idx].renderer.material.color;
										tiles[idx].flipping = true;
										tiles[idx].flips_left = 4;
										tiles[idx].locked = true;
									}
								}
							}
						} else if (tiles[i].type == 2) {
							// Landing on TNT directly damages only the stepper, unlike
							// Trigger_Tile's blast, which hits every Player collider within radius
							// 8.
							Instantiate(explosion_red_prefab, tiles[i].transform.position + (Vector3.up*2), Quaternion.identity);
							playerObjects[player].GetComponent<arena_pogo_controller>().DamagePlayer(1, (Vector3)tiles[i].transform.position, false);
							Change_Tile(tiles[i].row, tiles[i].col, 0);
						} else if (tiles[i].type == 3) {
							Instantiate(explosion_green_prefab, tiles[i].transform.position + (Vector3.up*2), Quaternion.identity);
							playerObjects[player].GetComponent<arena_pogo_controller>().DamagePlayer(1, (Vector3)tiles[i].transform.position, false);
							
							//player said nope
							if (!round_end && CrystalMode && !playerObjects[player].GetComponent<arena_pogo_controller>().isAI) {
								won = 6;
								End_Round(won, false);
								Debug.Log ("FAIL - NITRO");
								Change_Tile(tiles[i].row, tiles[i].col, 0);
								return;
							}
							
							Change_Tile(tiles[i].row, tiles[i].col, 0);
						}
					}
					
					//check other conditions
					if (tiles[i].owner != player) {
						anyone_other = true;
					}
					if (tiles[i].owner != 0) {
						anyone = true;
					}
					
					//NO PAINT - or CRYSTAL
					if (arenaType == 2) {
						if (CrystalMode) {
							if (player == 1 || (gm_manager.isTeamBattle && player == 2)) {
								return;
							}
						}
						if (CheckMod("NO PAINT")) {
							return;
						}
					}
					
					//paint tile!
					Paint_Tile(tiles[i].row, tiles[i].col, player, didMove);
					
					//dirty splash
					if (CheckMod("CROSS SPLASH") && tile_set == -1) {
						int aft = 0;
						if (playerObjects[player].transform.forward == Vector3.forward || playerObjects[player].transform.forward == -Vector3.forward) {
							if (playerObjects[player].transform.forward == Vector3.forward) {
								aft = Find_Tile(tiles[i].row-1, tiles[i].col-1);
								if (aft >= 0 && tiles[aft].accessible) {
									Stepped_On_Tile(player, didMove, aft);
								}
								aft = Find_Tile(tiles[i].row-1, tiles[i].col+1);
								if (aft >= 0 && tiles[aft].accessible) {
									Stepped_On_Tile(player, didMove, aft);
								}
							} else if (playerObjects[player].transform.forward == -Vector3.forward) {
								aft = Find_Tile(tiles[i].row+1, tiles[i].col-1);
								if (aft >= 0 && tiles[aft].accessible) {
									Stepped_On_Tile(player, didMove, aft);
								}
								aft = Find_Tile(tiles[i].row+1, tiles[i].col+1);
								if (aft >= 0 && tiles[aft].accessible) {
									Stepped_On_Tile(player, didMove, aft);
								}
							}
						} else if (playerObjects[player].transform.forward == Vector3.right) {
							aft = Find_Tile(tiles[i].row-1, tiles[i].col+1);
							if (aft >= 0 && tiles[aft].accessible) {
								Stepped_On_Tile(player, didMove, aft);
							}
							aft = Find_Tile(tiles[i].row+1, tiles[i].col+1);
							if (aft >= 0 && tiles[aft].accessible) {
								Stepped_On_Tile(player, didMove, aft);
							}
						} else if (playerObjects[player].transform.forward == -Vector3.right) {
							aft = Find_Tile(tiles[i].row-1, tiles[i].col-1);
							if (aft >= 0 && tiles[aft].accessible) {
								Stepped_On_Tile(player, didMove, aft);
							}
							aft = Find_Tile(tiles[i].row+1, tiles[i].col-1);
							if (aft >= 0 && tiles[aft].accessible) {
								Stepped_On_Tile(player, didMove, aft);
							}
						}
					}
					// Front splash gives indirect landings to the one and two tiles straight
					// ahead, with the same facing rules; either splash skips off-board and
					// inaccessible tiles.
					if (CheckMod("FRONT SPLASH") && tile_set == -1) {
						int aft = 0;
						if (playerObjects[player].transform.forward == Vector3.forward || playerObjects[player].transform.forward == -Vector3.forward) {
							if (playerObjects[player].transform.forward == Vector3.forward) {
								aft = Find_Tile(tiles[i].row-1, tiles[i].col);
								if (aft >= 0 && tiles[aft].accessible) {
									Stepped_On_Tile(player, didMove, aft);
								}
								aft = Find_Tile(tiles[i].row-2, tiles[i].col);
								if (aft >= 0 && tiles[aft].accessible) {
									Stepped_On_Tile(player, didMove, aft);
								}
							} else if (playerObjects[player].transform.forward == -Vector3.forward) {
								aft = Find_Tile(tiles[i].row+1, tiles[i].col);
								if (aft >= 0 && tiles[aft].accessible) {
									Stepped_On_Tile(player, didMove, aft);
								}
								aft = Find_Tile(tiles[i].row+2, tiles[i].col);
								if (aft >= 0 && tiles[aft].accessible) {
									Stepped_On_Tile(player, didMove, aft);
								}
							}
						} else if (playerObjects[player].transform.forward == Vector3.right) {
							aft = Find_Tile(tiles[i].row, tiles[i].col+1);
							if (aft >= 0 && tiles[aft].accessible) {
								Stepped_On_Tile(player, didMove, aft);
							}
							aft = Find_Tile(tiles[i].row, tiles[i].col+2);
							if (aft >= 0 && tiles[aft].accessible) {
								Stepped_On_Tile(player, didMove, aft);
							}
						} else if (playerObjects[player].transform.forward == -Vector3.right) {
							aft = Find_Tile(tiles[i].row, tiles[i].col-1);
							if (aft >= 0 && tiles[aft].accessible) {
								Stepped_On_Tile(player, didMove, aft);
							}
							aft = Find_Tile(tiles[i].row, tiles[i].col-2);
							if (aft >= 0 && tiles[aft].accessible) {
								Stepped_On_Tile(player, didMove, aft);
							}
						}
					}
					
					//check for clearing conditions
					if (arenaType == 3 && (CrystalMode || CheckMod("CONSTANT CLEAR")) && anyone_other && didMove && tile_set == -1) {
						ClearPlayerTiles(player, i);
						playerObjects[player].GetComponent<arena_pogo_controller>().ScoringSound();
					} else if (arenaType == 3 && !CrystalMode && anyone && anyone_other && tile_set == -1) {
						ClearPlayerTiles(player, i);
						playerObjects[player].GetComponent<arena_pogo_controller>().ScoringSound();
					} else if (arenaType == 0 || arenaType == 1) {
						//ensure no empty spots
						bool triggered = false;
						
						System.Collections.Generic.List<int> emptyTiles = new System.Collections.Generic.List<int>();
						emptyTiles.Add(Find_Tile(tiles[i].row-1, tiles[i].col));
						emptyTiles.Add(Find_Tile(tiles[i].row+1, tiles[i].col));
						emptyTiles.Add(Find_Tile(tiles[i].row-1, tiles[i].col+1));
						emptyTiles.Add(Find_Tile(tiles[i].row-1, tiles[i].col-1));
						emptyTiles.Add(Find_Tile(tiles[i].row, tiles[i].col+1));
						emptyTiles.Add(Find_Tile(tiles[i].row, tiles[i].col-1));
						emptyTiles.Add(Find_Tile(tiles[i].row+1, tiles[i].col+1));
						emptyTiles.Add(Find_Tile(tiles[i].row+1, tiles[i].col-1));

						// Off-board neighbours (-1) are skipped. The first enclosed region found
						// is painted and the remaining neighbours are dropped, so one landing
						// fills at most one region.
						while (emptyTiles.Count > 0) {
							extra = emptyTiles[0];
							if (extra >= 0 && tiles[extra].owner != player) {
								otherTiles.Add(extra);
								if (Rectangle_Check(extra, player, ref otherTiles)) {
									//if we're here, clear the tiles
									if (otherTiles.Count > 0) {
										while (otherTiles.Count > 0) {
											if (tiles[otherTiles[0]].accessible) {
												Paint_Tile(tiles[otherTiles[0]].row, tiles[otherTiles[0]].col, player, didMove);
											}
											otherTiles.RemoveAt(0);
										}
									}
									//if gogo ball, also replace your tiles with this new tile color
									if (arenaType == 0) {
										ClearPlayerTiles(player, i);
										
										//...but not on this tile
										tiles[i].flipping = false;
										tiles[i].locked = false;
										Paint_Tile(tiles[i].row, tiles[i].col, player, didMove);
									}
									
									triggered = true;
									playerObjects[player].GetComponent<arena_pogo_controller>().ScoringSound();
								}
							}
							
							otherTiles.Clear();
							
							if (triggered) {
								emptyTiles.Clear();
							} else {
								emptyTiles.RemoveAt(0);
							}
						}
						
						
						//if gogo ball, reconnect the tiles
						if (arenaType == 0) {
							// Ownership may have changed anywhere, so the textures of the first 64
							// tiles are rebuilt.
							for (int r = 0; r < 64; r ++) {
								Gogo_Connect_Tile(tiles[r].row, tiles[r].col);
							}
						}
					}
				}
				
				// Only the first matching tile is processed.
				return;
			}
		}
	}
	
	/// <summary>
	/// Advances a TNT or Nitro tile. TNT starts at flips_left 3: the first three calls step it to
	/// 2, 1 and 0, switching to the 3, 2 and 1 materials with a sound each time. The fourth call
	/// explodes it. Nitro explodes on the first call.
	/// </summary>
	public void Trigger_Tile (int row, int col) {
		
		int idx = Find_Tile(row, col);
		if (idx >= 0) {
			
			if (tiles[idx].type == 2) {
				if (tiles[idx].flips_left > 0) {
					
					tiles[idx].flips_left --;
					
					if (tiles[idx].flips_left == 2) {
						tiles[idx].renderer.material = tile_TNT_3_mat;
					} else if (tiles[idx].flips_left == 1) {
						tiles[idx].renderer.material = tile_TNT_2_mat;
					} else if (tiles[idx].flips_left == 0) {
						tiles[idx].renderer.material = tile_TNT_1_mat;
					}
					tiles[idx].obj.GetComponent<AudioSource>().Play();
					
				} else {
					
					Instantiate(explosion_red_prefab, tiles[idx].transform.position + (Vector3.up*2), Quaternion.identity);
					// The blast damages every collider tagged Player within 8 units of the tile
					// centre, not only whoever stands on it.
					Collider[] hits = Physics.OverlapSphere(tiles[idx].transform.position, 8f);
					for (int i = 0; i < hits.Length; i ++) {
						if (hits[i].tag == "Player") {
							hits[i].gameObject.GetComponent<arena_pogo_controller>().DamagePlayer(1, (Vector3)tiles[idx].transform.position, false);
						}
					}
					
					// The dynamic tile's timer is reset before the tile returns to normal so it
					// does not keep ticking.
					tiles[idx].obj.GetComponent<pogo_dynamic_tile>().Reset();
					Change_Tile(row, col, 0);
					
				}
			} else if (tiles[idx].type == 3) {
				
				Instantiate(explosion_green_prefab, tiles[idx].transform.position + (Vector3.up*2), Quaternion.identity);
				Collider[] hits = Physics.OverlapSphere(tiles[idx].transform.position, 8f);
				for (int i = 0; i < hits.Length; i ++) {
					if (hits[i].tag == "Player") {
						hits[i].gameObject.GetComponent<arena_pogo_controller>().DamagePlayer(1, (Vector3)tiles[idx].transform.position, false);
						
						//player said nope
						if (!round_end && CrystalMode && !hits[i].gameObject.GetComponent<arena_pogo_controller>().isAI) {
							won = 6;
							End_Round(won, false);
							Debug.Log ("FAIL - NITRO");
							Change_Tile(row, col, 0);
							return;
						}
						
					}
				}
				
				tiles[idx].obj.GetComponent<pogo_dynamic_tile>().Reset();
				Change_Tile(row, col, 0);
				
			}
		}
	}

	/// <summary>
	/// Tests whether start_tile lies in a region fully enclosed by the player's tiles and, if so,
	/// leaves that region's indices in tiles_marked. Example: the player owns all eight tiles
	/// around (3,3). Each direction from (3,3) hits an owned tile, so (3,3) is added to
	/// tiles_checked and becomes the only marked tile.
	/// </summary>
	private bool Rectangle_Check (int start_tile, int player, ref System.Collections.Generic.List<int> tiles_marked) {
		System.Collections.Generic.List<int> tiles_checked = new System.Collections.Generic.List<int>();
		
		// On success tiles_marked is replaced by tiles_checked, the tiles that passed the
		// all-direction test.
		if (Rec_Check_All_Dir(tiles[start_tile].row, tiles[start_tile].col, player, ref tiles_marked, ref tiles_checked)) {
			tiles_marked.Clear();
			while (tiles_checked.Count > 0) {
				tiles_marked.Add(tiles_checked[0]);
				tiles_checked.RemoveAt(0);
			}
			return true;
		}
		
		return false;
	}

	/// <summary>
	/// Passes only if all eight directions from (row, col) pass, in this fixed order, stopping at
	/// the first failure. A neighbour already in tiles_marked counts as passed without walking; on
	/// success this tile joins tiles_checked.
	/// </summary>
	private bool Rec_Check_All_Dir(int row, int col, int player, ref System.Collections.Generic.List<int> tiles_marked, ref System.Collections.Generic.List<int> tiles_checked) {
		if (tiles_marked.Contains(Find_Tile(row+1, col)) || Rec_Check_Dir(row, col, 1, 0, player, ref tiles_marked, ref tiles_checked)) {
			if (tiles_marked.Contains(Find_Tile(row-1, col)) || Rec_Check_Dir(row, col, -1, 0, player, ref tiles_marked, ref tiles_checked)) {
				if (tiles_marked.Contains(Find_Tile(row+1, col+1)) || Rec_Check_Dir(row, col, 1, 1, player, ref tiles_marked, ref tiles_checked)) {
					if (tiles_marked.Contains(Find_Tile(row-1, col+1)) || Rec_Check_Dir(row, col, -1, 1, player, ref tiles_marked, ref tiles_checked)) {
						if (tiles_marked.Contains(Find_Tile(row-1, col-1)) || Rec_Check_Dir(row, col, -1, -1, player, ref tiles_marked, ref tiles_checked)) {
							if (tiles_marked.Contains(Find_Tile(row, col+1)) || Rec_Check_Dir(row, col, 0, 1, player, ref tiles_marked, ref tiles_checked)) {
								if (tiles_marked.Contains(Find_Tile(row, col-1)) || Rec_Check_Dir(row, col, 0, -1, player, ref tiles_marked, ref tiles_checked)) {
									if (tiles_marked.Contains(Find_Tile(row+1, col-1)) || Rec_Check_Dir(row, col, 1, -1, player, ref tiles_marked, ref tiles_checked)) {
										//all checks OK, add to list
										tiles_checked.Add(Find_Tile(row, col));
										return true;
									}
								}
							}
						}
					}
				}
			}
		}
		return false;
	}

	/// <summary>
	/// Walks one step in the given direction. Already-visited tiles and tiles owned by the player
	/// end the walk as walls. Running off the board (slot -1) means the region leaks, so it fails.
	/// </summary>
	private bool Rec_Check_Dir (int row, int col, int row_off, int col_off, int player, ref System.Collections.Generic.List<int> tiles_marked, ref System.Collections.Generic.List<int> tiles_checked) {
		
		row += row_off; col += col_off;
		int slot = Find_Tile(row, col);
		
		if (tiles_checked.Contains(slot)) {
			return true;
		}
		if (tiles_marked.Contains(slot)) {
			return true;
		}

		int original_tile = -1;
		if (slot != -1) {
			// A non-player tile keeps the walk going. If the rest of the ray is bounded, the tile
			// it came from is marked, and the reached tile must pass the full eight-direction test
			// too, which spreads the check across the region.
			if (Is_NonPlayer_Tile(slot, player)) {
				if (Rec_Check_Dir(row, col, row_off, col_off, player, ref tiles_marked, ref tiles_checked)) {
					original_tile = Find_Tile(row-row_off, col-col_off);
					if (!tiles_marked.Contains(original_tile)) {
						tiles_marked.Add(original_tile);
					}
					if (Rec_Check_All_Dir(row, col, player, ref tiles_marked, ref tiles_checked)) {
						return true;
					}
					return false;
				}
				return false;
			}
			return true;
		}
		return false;
	}

	private bool Is_NonPlayer_Tile (int tile, int player) {
		if (tiles[tile].owner != player) {
			return true;
		}
		return false;
	}

	/// <summary>
	/// Treats a tile as empty when a sphere of radius 3, centred 1.5 units above it, touches no
	/// collider other than ones tagged Floor; index -1 is never empty.
	/// </summary>
	public bool Is_Empty_Tile (int tile) {

		if (tile == -1) {
			return false;
		}
		
		Collider[] checkForHits = Physics.OverlapSphere(tiles[tile].transform.position + (Vector3.up * 1.5f), 3f);
		System.Collections.Generic.List<int> idxList = new System.Collections.Generic.List<int>();
		for (int i = 0; i < checkForHits.Length; i ++) {
			if (checkForHits[i].tag != "Floor") {
				idxList.Add(i);
			}
		}
		
		if (idxList.Count < 1) {
			return true;
		}

		return false;
	}

	/// <summary>
	/// Linear scan for the tile at (row, col), returning its index or -1 when off the board;
	/// callers must check for -1 before indexing.
	/// </summary>
	public int Find_Tile (int row, int col) {
		for (int i = 0; i < tiles.Length; i ++) {
			if (tiles[i].col == col && tiles[i].row == row) {
				return i;
			}
		}
		return -1;
	}
	
	/// <summary>
	/// Only empty tiles black out: ownership is cleared and the tile is locked and painted black.
	/// With crystal mode or SOLID BLACKOUTS it also becomes inaccessible.
	/// </summary>
	private void Tile_Blackout (int tile) {
		if (Is_Empty_Tile(tile)) {
		
			tiles[tile].owner = 0;
			tiles[tile].locked = true;
			if (CrystalMode || CheckMod("SOLID BLACKOUTS")) {
				tiles[tile].accessible = false;
			}
			tiles[tile].renderer.material.color = Color.black;
		
		}
	}

	/// <summary>
	/// Scores the player's tiles immediately, anchoring the score pop at the tile under the player.
	/// </summary>
	public void Remote_Clear_Tiles (int player) {
	
		playerObjects[player].GetComponent<arena_pogo_controller>().PlaySound(sfx_bank_crate);
		ClearPlayerTiles(player, Find_Tile((int)playerTile[player].y, (int)playerTile[player].x));
	
	}

	/// <summary>
	/// Erases every accessible tile the player owns and scores the count. Each erased tile flashes
	/// its old colour four times while locked. Example: clearing 12 tiles normally takes Health
	/// from 80 to 68. In medal mode it adds 12, and in gogo score contest Health becomes 12 only if
	/// 12 beats the current value.
	/// </summary>
	private void ClearPlayerTiles (int player, int tile) {
		
		int count = 0;
		for (int i = 0; i < tiles.Length; i ++) {
			if (tiles[i].owner == player && tiles[i].accessible) {
				tiles[i].owner = 0;
				tiles[i].flip_color = tiles[i].renderer.material.color;
				if (arenaType == 1) {
					tiles[i].renderer.material.color = blankWhite;
				} else {
					tiles[i].renderer.material.color = Color.white;
				}
				tiles[i].locked = true;
				tiles[i].flipping = true;
				tiles[i].flips_left = 4;
				count ++;
			}
		}
		
		// The score pop and Health change happen only when something was cleared, so tile may be
		// any index while count stays 0.
		if (count > 0) {
			GameObject obj = (GameObject)Instantiate(scorePopPrefab, tiles[tile].transform.position, Quaternion.identity);
			obj.GetComponent<score_pop>().Set_Text(count.ToString(), options_manager.playerColors[player]);
			
			if (!medalMode) {
				if (arenaType == 0 && (CrystalMode || CheckMod("SCORE CONTEST"))) {
					if (count > playerObjects[player].GetComponent<arena_pogo_controller>().Health) {
						playerObjects[player].GetComponent<arena_pogo_controller>().Health = count;
					}
				} else {
					playerObjects[player].GetComponent<arena_pogo_controller>().Health -= count; 	//take score
				}
			} else {
				playerObjects[player].GetComponent<arena_pogo_controller>().Health += count; 	//give score
			}
			
			if (playerObjects[player].GetComponent<arena_pogo_controller>().Health < 0) {
				playerObjects[player].GetComponent<arena_pogo_controller>().Health = 0;
			}
		}

	}

	/// <summary>
	/// Unlike ClearPlayerTiles, this erases without scoring, flashing or regard for locks.
	/// </summary>
	private void WipePlayerTiles (int player) {

		for (int i = 0; i < tiles.Length; i ++) {
			if (tiles[i].owner == player && tiles[i].accessible) {
				tiles[i].owner = 0;
				if (arenaType == 1) {
					tiles[i].renderer.material.color = blankWhite;
				} else {
					tiles[i].renderer.material.color = Color.white;
				}
			}
		}

	}
	
	/// <summary>
	/// Only normal, unlocked, accessible tiles are wiped, so flashing tiles and special tiles
	/// survive evil arrows.
	/// </summary>
	private void WipeTile (int tile) {
		//make sure the tile is not a trap space
		if (tiles[tile].accessible && !tiles[tile].locked && tiles[tile].type == 0) {
			tiles[tile].owner = 0;
			if (arenaType == 1) {
				tiles[tile].renderer.material.color = blankWhite;
			} else {
				tiles[tile].renderer.material.color = Color.white;
			}
		}
	}

	/// <summary>
	/// Runs every 0.1 s from Awake. Each flipping tile alternates between blank and flip_color and
	/// counts flips_left down, so four flips last about 0.4 s. At zero the tile settles on blank if
	/// unowned or flip_color if owned.
	/// </summary>
	private void Flip_Tiles () {
		bool triggered = false;
		for (int i = 0; i < tiles.Length; i ++) {
			triggered = false;
			if (tiles[i].flipping && tiles[i].accessible) {
				tiles[i].flips_left --;
				
				if (arenaType == 1) {
					if (tiles[i].renderer.material.color == blankWhite) {
						tiles[i].renderer.material.color = tiles[i].flip_color;
					} else {
						tiles[i].renderer.material.color = blankWhite;
					}
				} else {
					if (tiles[i].renderer.material.color == Color.white) {
						tiles[i].renderer.material.color = tiles[i].flip_color;
					} else {
						tiles[i].renderer.material.color = Color.white;
					}
				}
				
				if (tiles[i].flips_left <= 0) {
					if (tiles[i].owner == 0) {
						if (arenaType == 1) {
							tiles[i].renderer.material.color = blankWhite;
						} else {
							tiles[i].renderer.material.color = Color.white;
						}
					} else {
						tiles[i].renderer.material.color = tiles[i].flip_color;
					}
					
					if (arenaType == 0) {
						tiles[i].renderer.material.mainTexture = tile_gogo_dir[0];
						Gogo_Connect_Tile(tiles[i].row, tiles[i].col);
					}
					
					//check for padlock
					if (arenaType == 2 && tiles[i].owner != 0 && playerObjects[tiles[i].owner] && playerObjects[tiles[i].owner].GetComponent<arena_pogo_controller>().powerup_active && playerObjects[tiles[i].owner].GetComponent<arena_pogo_controller>().powerup_type == "padlock(Clone)") {
						triggered = true;
					}
					
					tiles[i].flipping = false;
					if (!triggered) {
						tiles[i].locked = false;
					}
				}
			}
		}
	}
	
	/// <summary>
	/// Rotates owners and colours one place around borderChain. Example: owners [1, 2, 3] become
	/// [3, 1, 2] clockwise or [2, 3, 1] anticlockwise. Only owner and colour move, not the tiles.
	/// </summary>
	private void BorderStep () {
		
		int tmowner = 0;
		Color tmcolor = new Color(1,1,1,1);
		
		//if going clockwise, shift the border colors forward
		if (borderClockwise) {
			
			tmowner = tiles[borderChain[borderChain.Length-1]].owner;
			tmcolor = tiles[borderChain[borderChain.Length-1]].renderer.material.color;
			
			for (int i = borderChain.Length - 1; i >= 0; i --) {
				if (i == 0) {
					tiles[borderChain[0]].owner = tmowner;
					tiles[borderChain[0]].renderer.material.color = tmcolor;
				} else {
					tiles[borderChain[i]].owner = tiles[borderChain[i-1]].owner;
					tiles[borderChain[i]].renderer.material.color = tiles[borderChain[i-1]].renderer.material.color;
				}
			}
		} else {
			
			tmowner = tiles[borderChain[0]].owner;
			tmcolor = tiles[borderChain[0]].renderer.material.color;
			
			for (int i = 0; i < borderChain.Length; i ++) {
				if (i == borderChain.Length - 1) {
					tiles[borderChain[borderChain.Length-1]].owner = tmowner;
					tiles[borderChain[borderChain.Length-1]].renderer.material.color = tmcolor;
				} else {
					tiles[borderChain[i]].owner = tiles[borderChain[i+1]].owner;
					tiles[borderChain[i]].renderer.material.color = tiles[borderChain[i+1]].renderer.material.color;
				}
			}
		}
		
		//reconnect all accessible tiles
		for (int i = 0; i < 64; i ++) {
			if (tiles[i].accessible) {
				Gogo_Connect_Tile(tiles[i].row, tiles[i].col);
			}
		}
		
		borderStepsLeft --;
		
		// After the last step the repeat is cancelled and the next rotation scheduled 12–16 whole
		// seconds ahead, since the int overload of Random.Range excludes its maximum.
		if (borderStepsLeft <= 0) {
			CancelInvoke("BorderStep");
			borderTimer = Random.Range(12, 17);
		}
		
		borderSounds.clip = borderSfx;
		borderSounds.volume = 0.3f * options_manager.sfxVolume * options_manager.masterVolume;
		borderSounds.Play();
	}
	
	private void BorderAlarm () {
		borderSounds.clip = borderAlarmSfx;
		borderSounds.volume = 0.3f * options_manager.sfxVolume * options_manager.masterVolume;
		borderSounds.Play();
	}

	/// <summary>
	/// Applies an arrow pickup at the player's tile. type chooses how many rays fire, dir which way
	/// they point and effect the action: 0 paints for the player, 1 wipes and 2 paints a random
	/// player or wipes.
	/// </summary>
	public void Arrow_Hit (int player, int type, int dir, int effect) {
		
		int idx = Find_Tile((int)playerTile[player].y, (int)playerTile[player].x); 
		
		//do regular paint if NOT bad step
		bool footprint = false;
		// Outside arenaType 2 the player's own tile is first stepped on, or wiped for effect 1; on
		// arenaType 2 only the wipe happens.
		if (arenaType != 2 || (arenaType == 2 && effect == 1)) {
			if (effect != 1) {
				Stepped_On_Tile(player, false);
			} else {
				WipeTile(idx);
			}
		}

		//orientation sound
		if (effect == 0) {
			playerObjects[player].GetComponent<arena_pogo_controller>().PlaySound(sfx_scoring);
		} else if (effect == 1) {
			playerObjects[player].GetComponent<arena_pogo_controller>().PlaySound(sfx_evilarrow);
		} else if (effect == 2) {
			playerObjects[player].GetComponent<arena_pogo_controller>().PlaySound(sfx_rainbow_arrow);
		}

		for (int i = 0; i < tiles.Length; i ++) {
			if (tiles[i].accessible && !tiles[i].locked) {
				// Good and rainbow arrows skip the player's own tiles; evil arrows hit them too.
				// Locked and inaccessible tiles are always skipped.
				if (tiles[i].owner != player || effect == 1) { //evil arrow can hit yourself
				
				// For dir 0 the primary ray is the tiles in the same row with a higher column.
				// Types 1, 3 and 4 add the opposite ray, types 2, 3 and 4 add higher rows in the
				// same column, and type 4 adds lower rows. Example: type 3 fires three rays, type
				// 4 all four and type 0 only the primary one.
				if (dir == 0) {//forward
					
					//plus col = all / single dir
					if (tiles[i].col > tiles[idx].col && tiles[i].row == tiles[idx].row) {
						if (effect == 0) {
							Paint_Tile(tiles[i].row, tiles[i].col, player, false);
						} else if (effect == 1) {
							WipeTile(i);
						} else if (effect == 2) {
							int ran = Random.Range(0, players+1);
							if (ran == 0) {
								WipeTile(i);
							} else {
								Paint_Tile(tiles[i].row, tiles[i].col, ran, false);
							}
						}
						footprint = true;
					}
					
					//minus col = two more dirs
					if (type == 1 || type == 3 || type == 4) {
						if (tiles[i].col < tiles[idx].col && tiles[i].row == tiles[idx].row) {
							if (effect == 0) {
								Paint_Tile(tiles[i].row, tiles[i].col, player, false);
							} else if (effect == 1) {
								WipeTile(i);
							} else if (effect == 2) {
								int ran = Random.Range(0, players+1);
								if (ran == 0) {
									WipeTile(i);
								} else {
									Paint_Tile(tiles[i].row, tiles[i].col, ran, false);
								}
							}
							footprint = true;
						}
					}
					
					//plus row = top dir
					if (type == 2 || type == 3 || type == 4) {
						if (tiles[i].col == tiles[idx].col && tiles[i].row > tiles[idx].row) {
							if (effect == 0) {
								Paint_Tile(tiles[i].row, tiles[i].col, player, false);
							} else if (effect == 1) {
								WipeTile(i);
							} else if (effect == 2) {
								int ran = Random.Range(0, players+1);
								if (ran == 0) {
									WipeTile(i);
								} else {
									Paint_Tile(tiles[i].row, tiles[i].col, ran, false);
								}
							}
							footprint = true;
						}
					}
					
					//minus row = bottom dir
					if (type == 4) {
						if (tiles[i].col == tiles[idx].col && tiles[i].row < tiles[idx].row) {
							if (effect == 0) {
								Paint_Tile(tiles[i].row, tiles[i].col, player, false);
							} else if (effect == 1) {
								WipeTile(i);
							} else if (effect == 2) {
								int ran = Random.Range(0, players+1);
								if (ran == 0) {
									WipeTile(i);
								} else {
									Paint_Tile(tiles[i].row, tiles[i].col, ran, false);
								}
							}
							footprint = true;
						}
					}
					
				} else if (dir == 1) {//right
				
					//minus row = all / single dir
					if (tiles[i].col == tiles[idx].col && tiles[i].row > tiles[idx].row) {
						if (effect == 0) {
							Paint_Tile(tiles[i].row, tiles[i].col, player, false);
						} else if (effect == 1) {
							WipeTile(i);
						} else if (effect == 2) {
							int ran = Random.Range(0, players+1);
							if (ran == 0) {
								WipeTile(i);
							} else {
								Paint_Tile(tiles[i].row, tiles[i].col, ran, false);
							}
						}
						footprint = true;
					}
					
					//plus row = two more dirs
					if (type == 1 || type == 3 || type == 4) {
						if (tiles[i].col == tiles[idx].col && tiles[i].row < tiles[idx].row) {
							if (effect == 0) {
								Paint_Tile(tiles[i].row, tiles[i].col, player, false);
							} else if (effect == 1) {
								WipeTile(i);
							} else if (effect == 2) {
								int ran = Random.Range(0, players+1);
								if (ran == 0) {
									WipeTile(i);
								} else {
									Paint_Tile(tiles[i].row, tiles[i].col, ran, false);
								}
							}
							footprint = true;
						}
					}
					
					//minus col = top dir
					if (type == 2 || type == 3 || type == 4) {
						if (tiles[i].col < tiles[idx].col && tiles[i].row == tiles[idx].row) {
							if (effect == 0) {
								Paint_Tile(tiles[i].row, tiles[i].col, player, false);
							} else if (effect == 1) {
								WipeTile(i);
							} else if (effect == 2) {
								int ran = Random.Range(0, players+1);
								if (ran == 0) {
									WipeTile(i);
								} else {
									Paint_Tile(tiles[i].row, tiles[i].col, ran, false);
								}
							}
							footprint = true;
						}
					}
					
					//plus col = bottom dir
					if (type == 4) {
						if (tiles[i].col > tiles[idx].col && tiles[i].row == tiles[idx].row) {
							if (effect == 0) {
								Paint_Tile(tiles[i].row, tiles[i].col, player, false);
							} else if (effect == 1) {
								WipeTile(i);
							} else if (effect == 2) {
								int ran = Random.Range(0, players+1);
								if (ran == 0) {
									WipeTile(i);
								} else {
									Paint_Tile(tiles[i].row, tiles[i].col, ran, false);
								}
							}
							footprint = true;
						}
					}
				
				} else if (dir == 2) {//backwards
				
					//minus col = all / single dir
					if (tiles[i].col < tiles[idx].col && tiles[i].row == tiles[idx].row) {
						if (effect == 0) {
							Paint_Tile(tiles[i].row, tiles[i].col, player, false);
						} else if (effect == 1) {
							WipeTile(i);
						} else if (effect == 2) {
							int ran = Random.Range(0, players+1);
							if (ran == 0) {
								WipeTile(i);
							} else {
								Paint_Tile(tiles[i].row, tiles[i].col, ran, false);
							}
						}
						footprint = true;
					}
					
					//plus col = two more dirs
					if (type == 1 || type == 3 || type == 4) {
						if (tiles[i].col > tiles[idx].col && tiles[i].row == tiles[idx].row) {
							if (effect == 0) {
								Paint_Tile(tiles[i].row, tiles[i].col, player, false);
							} else if (effect == 1) {
								WipeTile(i);
							} else if (effect == 2) {
								int ran = Random.Range(0, players+1);
								if (ran == 0) {
									WipeTile(i);
								} else {
									Paint_Tile(tiles[i].row, tiles[i].col, ran, false);
								}
							}
							footprint = true;
						}
					}
					
					//minus row = top dir
					if (type == 2 || type == 3 || type == 4) {
						if (tiles[i].col == tiles[idx].col && tiles[i].row < tiles[idx].row) {
							if (effect == 0) {
								Paint_Tile(tiles[i].row, tiles[i].col, player, false);
							} else if (effect == 1) {
								WipeTile(i);
							} else if (effect == 2) {
								int ran = Random.Range(0, players+1);
								if (ran == 0) {
									WipeTile(i);
								} else {
									Paint_Tile(tiles[i].row, tiles[i].col, ran, false);
								}
							}
							footprint = true;
						}
					}
					
					//plus row = bottom dir
					if (type == 4) {
						if (tiles[i].col == tiles[idx].col && tiles[i].row > tiles[idx].row) {
							if (effect == 0) {
								Paint_Tile(tiles[i].row, tiles[i].col, player, false);
							} else if (effect == 1) {
								WipeTile(i);
							} else if (effect == 2) {
								int ran = Random.Range(0, players+1);
								if (ran == 0) {
									WipeTile(i);
								} else {
									Paint_Tile(tiles[i].row, tiles[i].col, ran, false);
								}
							}
							footprint = true;
						}
					}
					
				} else if (dir == 3) {//left
				
					//minus row = all / single dir
					if (tiles[i].col == tiles[idx].col && tiles[i].row < tiles[idx].row) {
						if (effect == 0) {
							Paint_Tile(tiles[i].row, tiles[i].col, player, false);
						} else if (effect == 1) {
							WipeTile(i);
						} else if (effect == 2) {
							int ran = Random.Range(0, players+1);
							if (ran == 0) {
								WipeTile(i);
							} else {
								Paint_Tile(tiles[i].row, tiles[i].col, ran, false);
							}
						}
						footprint = true;
					}
					
					//plus row = two more dirs
					if (type == 1 || type == 3 || type == 4) {
						if (tiles[i].col == tiles[idx].col && tiles[i].row > tiles[idx].row) {
							if (effect == 0) {
								Paint_Tile(tiles[i].row, tiles[i].col, player, false);
							} else if (effect == 1) {
								WipeTile(i);
							} else if (effect == 2) {
								int ran = Random.Range(0, players+1);
								if (ran == 0) {
									WipeTile(i);
								} else {
									Paint_Tile(tiles[i].row, tiles[i].col, ran, false);
								}
							}
							footprint = true;
						}
					}
					
					//plus col = top dir
					if (type == 2 || type == 3 || type == 4) {
						if (tiles[i].col > tiles[idx].col && tiles[i].row == tiles[idx].row) {
							if (effect == 0) {
								Paint_Tile(tiles[i].row, tiles[i].col, player, false);
							} else if (effect == 1) {
								WipeTile(i);
							} else if (effect == 2) {
								int ran = Random.Range(0, players+1);
								if (ran == 0) {
									WipeTile(i);
								} else {
									Paint_Tile(tiles[i].row, tiles[i].col, ran, false);
								}
							}
							footprint = true;
						}
					}
					
					//minus col = bottom dir
					if (type == 4) {
						if (tiles[i].col < tiles[idx].col && tiles[i].row == tiles[idx].row) {
							if (effect == 0) {
								Paint_Tile(tiles[i].row, tiles[i].col, player, false);
							} else if (effect == 1) {
								WipeTile(i);
							} else if (effect == 2) {
								int ran = Random.Range(0, players+1);
								if (ran == 0) {
									WipeTile(i);
								} else {
									Paint_Tile(tiles[i].row, tiles[i].col, ran, false);
								}
							}
							footprint = true;
						}
					}
					
				}
				
				//no double footprinting
				if (footprint) {
					tiles[i].flip_color = tiles[i].renderer.material.color;
					tiles[i].locked = true;
					tiles[i].flipping = true;
					tiles[i].flips_left = 4;
				}
				
				footprint = false;
				
			}}
		}
		
		// A good arrow then gives an indirect landing to the player's own unlocked tiles along the
		// same rays, running the enclosure check from each. Tiles hit above are locked and
		// skipped.
		if (effect == 0) {
		for (int i = 0; i < tiles.Length; i ++) {
			if (tiles[i].accessible && !tiles[i].locked && tiles[i].owner == player) {
				
				if (dir == 0) {//forward
					
					//plus col = all / single dir
					if (tiles[i].col > tiles[idx].col && tiles[i].row == tiles[idx].row) {
						Stepped_On_Tile(player, false, i);
					}
					
					//minus col = two more dirs
					if (type == 1 || type == 3 || type == 4) {
						if (tiles[i].col < tiles[idx].col && tiles[i].row == tiles[idx].row) {
							Stepped_On_Tile(player, false, i);
						}
					}
					
					//plus row = top dir
					if (type == 2 || type == 3 || type == 4) {
						if (tiles[i].col == tiles[idx].col && tiles[i].row > tiles[idx].row) {
							Stepped_On_Tile(player, false, i);
						}
					}
					
					//minus row = bottom dir
					if (type == 4) {
						if (tiles[i].col == tiles[idx].col && tiles[i].row < tiles[idx].row) {
							Stepped_On_Tile(player, false, i);
						}
					}
					
				} else if (dir == 1) {//right
				
					//minus row = all / single dir
					if (tiles[i].col == tiles[idx].col && tiles[i].row > tiles[idx].row) {
						Stepped_On_Tile(player, false, i);
					}
					
					//plus row = two more dirs
					if (type == 1 || type == 3 || type == 4) {
						if (tiles[i].col == tiles[idx].col && tiles[i].row < tiles[idx].row) {
							Stepped_On_Tile(player, false, i);
						}
					}
					
					//minus col = top dir
					if (type == 2 || type == 3 || type == 4) {
						if (tiles[i].col < tiles[idx].col && tiles[i].row == tiles[idx].row) {
							Stepped_On_Tile(player, false, i);
						}
					}
					
					//plus col = bottom dir
					if (type == 4) {
						if (tiles[i].col > tiles[idx].col && tiles[i].row == tiles[idx].row) {
							Stepped_On_Tile(player, false, i);
						}
					}
				
				} else if (dir == 2) {//backwards
				
					//minus col = all / single dir
					if (tiles[i].col < tiles[idx].col && tiles[i].row == tiles[idx].row) {
						Stepped_On_Tile(player, false, i);
					}
					
					//plus col = two more dirs
					if (type == 1 || type == 3 || type == 4) {
						if (tiles[i].col > tiles[idx].col && tiles[i].row == tiles[idx].row) {
							Stepped_On_Tile(player, false, i);
						}
					}
					
					//minus row = top dir
					if (type == 2 || type == 3 || type == 4) {
						if (tiles[i].col == tiles[idx].col && tiles[i].row < tiles[idx].row) {
							Stepped_On_Tile(player, false, i);
						}
					}
					
					//plus row = bottom dir
					if (type == 4) {
						if (tiles[i].col == tiles[idx].col && tiles[i].row > tiles[idx].row) {
							Stepped_On_Tile(player, false, i);
						}
					}
					
				} else if (dir == 3) {//left
				
					//minus row = all / single dir
					if (tiles[i].col == tiles[idx].col && tiles[i].row < tiles[idx].row) {
						Stepped_On_Tile(player, false, i);
					}
					
					//plus row = two more dirs
					if (type == 1 || type == 3 || type == 4) {
						if (tiles[i].col == tiles[idx].col && tiles[i].row > tiles[idx].row) {
							Stepped_On_Tile(player, false, i);
						}
					}
					
					//plus col = top dir
					if (type == 2 || type == 3 || type == 4) {
						if (tiles[i].col > tiles[idx].col && tiles[i].row == tiles[idx].row) {
							Stepped_On_Tile(player, false, i);
						}
					}
					
					//minus col = bottom dir
					if (type == 4) {
						if (tiles[i].col < tiles[idx].col && tiles[i].row == tiles[idx].row) {
							Stepped_On_Tile(player, false, i);
						}
					}
					
				}
			}
		}}
		
		//lock for effect
		for (int i = 0; i < tiles.Length; i ++) {
			if (tiles[i].flipping) {
				tiles[i].locked = true;
			}
		}
		
	}
	
	/// <summary>
	/// Repaints every accessible tile of player_from as player_to, with didMove false so no
	/// bad-step penalty applies; special tiles stay as they are because Paint_Tile refuses them.
	/// </summary>
	public void Steal_Tiles (int player_from, int player_to) {
		for (int i = 0; i < tiles.Length; i ++) {
			if (tiles[i].accessible && tiles[i].owner == player_from) {
				Paint_Tile(tiles[i].row, tiles[i].col, player_to, false);
			}
		}
	}
	
	/// <summary>
	/// Sets up a round, both at scene start and when Time_RoundEnd calls it again. It resets tiles,
	/// places Ripper Roo and reads gamemode options. It then arms spawn timers, creates missing
	/// player objects with arena health and starts the five-second countdown.
	/// </summary>
	void Start () {
		
		ClearTiles();
		
		//set gogo ball stuff
		if (arenaType == 0) {
			CancelInvoke("BorderStep");
			CancelInvoke("BorderAlarm");
		}
		
		//set ripper roo stuff
		if (ripper_roo) {
			ripper_roo.transform.position = tiles[Find_Tile(0, 4)].transform.position + (Vector3.up*0.7f);
			ripper_roo.transform.rotation = Quaternion.Euler(0, 180f, 0);
			ripper_roo.GetComponent<arena_pogo_controller>().Reset();
			ripper_roo.GetComponent<arena_pogo_controller>().isControllable = false;
			ripper_roo_tile = new Vector2(0, 4);
			ripper_roo.GetComponent<arena_pogo_controller>().isGoingUp = true;
			ripper_roo.GetComponent<arena_pogo_ai>().Reset();
		}
		
		// Only non-local play waits for every player to be ready; Awake sets isLocal, so local
		// rounds always continue.
		if (!isLocal) {
			for (int i = 1; i < players+1; i ++) {
				if (!player_ready[i]) {
					return;
				}
			}
		}
		
		GameObject arcTimer = GameObject.Find("gui_arcade_timer");
		if (arcTimer) {
			arcTimer.GetComponent<arc_timer>().Reset_Timer();
		}
		
		//set custom options (if available)
		gamemodes gm = GameObject.Find("gamemode_manager").GetComponent<gamemodes>();
		GameObject gm2 = GameObject.Find("gui_time");
		timerOff = gm.timerOff;
		if (gm2 && timerOff) {
			gm2.SetActive(false);
		}
		if (gm && gm.advActive) {
			
			if (gm2) {
				int adv_time = gm.time_limit;
				gm2.GetComponent<game_timer_new>().RoundLength = adv_time;
			}
			// advItemType 2 turns on crystal mode, 3 medal mode, and 4 or above TT mode with the
			// round timer hidden.
			if (gm.advItemType == 2) {
				CrystalMode = true;
			} else if (gm.advItemType == 3) {
				medalMode = true;
			} else if (gm.advItemType >= 4) {
				if (gm2) {
					gm2.SetActive(false);
				}
				TT_mode = true;
			}
			AdvActive = gm.advActive;
			instaFail = gm.instaFail;
			hideCPU = gm.hideCPU;
		}
		
		//arcade battle
		if (gm && gm.arcActive) {
			
			if (gm2) {
				int adv_time = gm.time_limit;
				gm2.GetComponent<game_timer_new>().RoundLength = adv_time;
			}
			ArcActive = true;
			instaFail = true;
			// Arcade and mod battles copy six modifier names, which every CheckMod call then
			// reads; arcade also forces instaFail.
			for (int i = 0; i < 6; i ++) {
				Arc_Mods[i] = gm.modifiers[i];
			}
			GameObject gui_timer = GameObject.Find("gui_arcade_timer");
			if (gui_timer) {
				gui_timer.GetComponent<arc_timer>().game_time = gm.arc_timer;
			}
		}
		
		//mod battle
		if (gm && gm.isModBattle) {
			for (int i = 0; i < 6; i ++) {
				Arc_Mods[i] = gm.modifiers[i];
			}
		}
		
		//team battle
		if (gm) {
			isTeamBattle = gm.isTeamBattle;
		}
		
		// Time_RoundEnd is still repeating when it calls Start, so it is cancelled here before a
		// new round begins.
		CancelInvoke("Time_RoundEnd");
		roundEnding = false;
		roundStarting = true;
		
		// The int overload of Random.Range excludes its maximum, so first spawns come after whole
		// seconds: powerups and padlocks 1–2, crates 1–3, arrows 1–2, blackouts 3–6 and border
		// rotation 12–16.
		powerupTimer = UnityEngine.Random.Range(1, 3);
		crateTimer = UnityEngine.Random.Range(1, 4);
		padlockTimer = UnityEngine.Random.Range(1, 3);
		arrowTimer = UnityEngine.Random.Range(1, 3);
		blackoutTimer = UnityEngine.Random.Range(3, 7);
		borderTimer = UnityEngine.Random.Range(12, 17);
		
		//setup each player object
		GameObject startTile = tiles[0].obj;
		if (players > 0) {
			for (int i = 1; i < players+1; i ++) {
				// Only empty slots spawn, which is why Time_RoundEnd nulls playerObjects before
				// calling Start.
				if (!playerObjects[i]) {
					if (isLocal || (!isLocal && i == thisPlayer)) {
						// Players start in corners, stored as (column, row): player 1 at column 1,
						// row 8, player 2 at (8, 1), player 3 at (1, 1) and player 4 at (8, 8).
						if (i == 1) {
							playerTile[i] = new Vector2(1, 8);
						} else if (i == 2) {
							playerTile[i] = new Vector2(8, 1);
						} else if (i == 3) {
							playerTile[i] = new Vector2(1, 1);
						} else if (i == 4) {
							playerTile[i] = new Vector2(8, 8);
						}
						//serching for tiles
						for (int r = 0; r < tiles.Length; r ++) {
							if (tiles[r].row == playerTile[i].y && tiles[r].col == playerTile[i].x) {
								startTile = tiles[r].obj;
							}
						}
						Quaternion rotter = Quaternion.Euler(0,0,0);
						// Players 1 and 4 face rotation 0 and players 2 and 3 face 180 degrees.
						if (i == 1 || i == 4) {
							rotter = Quaternion.Euler(0,0,0);
						} else {
							rotter = Quaternion.Euler(0,180,0);
						}
						playerObjects[i] = (GameObject)Instantiate(Character_prefab[i], startTile.transform.position + (Vector3.up*0.5f), rotter);
						arena_pogo_controller apc = playerObjects[i].GetComponent<arena_pogo_controller>();
						apc.isLocal = isLocal;

						apc.isAI = charAI[i];
						
						apc.ignoreDeath = true;
						apc.pogoManager = gameObject.GetComponent<round_manager_pogo>();
						
						apc.hasStepped = false;
						
						apc.scoringSound = sfx_scoring;
						apc.jumpSounds = sfx_jumping;
						
						//setup AI if AI
						playerObjects[i].GetComponent<arena_pogo_ai>().pogoManager = gameObject.GetComponent<round_manager_pogo>();
						
						//MODIFIERS
						
						if (gm.arcActive) {
							if (arenaType == 0) {
								apc.Health = 50f;
							} else if (arenaType == 1) {
								apc.Health = 40f;
							} else if (arenaType == 2) {
								apc.Health = 45f;
							} else if (arenaType == 3) {
								apc.Health = 60f;
							} else if (arenaType == 4) {
								apc.Health = 40f;
							}
						} else {
						if (!medalMode) {
							
							if (TT_mode) {
								apc.relicMode = true;
							}
							
							if (arenaType == 0) {
								if (CrystalMode || CheckMod("SCORE CONTEST")) {
									apc.Health = 0;
								} else {
									apc.Health = 80;
								}
							} else if (arenaType == 1) {
								apc.Health = 70;
							} else if (arenaType == 2) {
								if (CrystalMode || CheckMod("NO PAINT")) {
									apc.Health = 30;
								} else {
									apc.Health = 60;
								}
							} else if (arenaType == 3) {
								apc.Health = 80;
							} else if (arenaType == 4) {
								apc.Health = 50;
							}
						} else {
							apc.Health = 0;
						}
						}
						
						//player advantage
						if (gm.playerAdvantage[i]) {
							if (i == 4) {
								apc.Health *= 0.5f;
								apc.Health = Mathf.Floor(apc.Health);
							} else {
								apc.Health *= 0.75f;
								apc.Health = Mathf.Floor(apc.Health);
							}
						}
						
						apc.SetPlayer(i);
						
						// Players are frozen, with AI disabled, until Time_RoundStart reaches
						// zero.
						apc.isControllable = false;
						playerObjects[i].GetComponent<arena_pogo_ai>().enabled = false;
						
					}
				}
			}
		}
		
		roundStartTimer = 5;
		// Counts down from 5 once a second, so control returns about five seconds later.
		InvokeRepeating("Time_RoundStart", 1f, 1f);
		
		//now give everyone actual object
		if (players > 0) {
			for (int i = 1; i < players+1; i ++) {
				// Every player object from 1 to players is moved to the spawn position and
				// rotation held by its controller.
				playerObjects[i].SetActive(true);
				playerObjects[i].transform.position = playerObjects[i].GetComponent<arena_pogo_controller>().spawn;
				playerObjects[i].transform.rotation = playerObjects[i].GetComponent<arena_pogo_controller>().spawnrot;
				
				//resize if needed
				if (CheckMod("MINI SIZE")) {
					// MINI SIZE halves the scale and raises voice and effect pitch by 1.5; BIG
					// SIZE scales by 1.5 and lowers pitch to 0.75.
					Vector3 newScale = new Vector3(playerObjects[i].transform.localScale.x * 0.5f, playerObjects[i].transform.localScale.y * 0.5f, playerObjects[i].transform.localScale.z * 0.5f);
					playerObjects[i].transform.localScale = newScale;
					playerObjects[i].GetComponent<AudioSource>().pitch *= 1.5f;
					playerObjects[i].GetComponent<arena_pogo_controller>().voice.pitch *= 1.5f;
				} else if (CheckMod("BIG SIZE")) {
					Vector3 newScale = new Vector3(playerObjects[i].transform.localScale.x * 1.5f, playerObjects[i].transform.localScale.y * 1.5f, playerObjects[i].transform.localScale.z * 1.5f);
					playerObjects[i].transform.localScale = newScale;
					playerObjects[i].GetComponent<AudioSource>().pitch *= 0.75f;
					playerObjects[i].GetComponent<arena_pogo_controller>().voice.pitch *= 0.75f;
				}
				
				//sync scoring
				if (CheckMod("SCORE STEAL") || CheckMod("NO PAINT")) {
					playerObjects[i].GetComponent<arena_pogo_controller>().scoreSteal = true;
				}
				if (CheckMod("SUPER FAST")) {
					playerObjects[i].GetComponent<arena_pogo_controller>().superFast = true;
				}
				if (CheckMod("SUPER SLOW")) {
					playerObjects[i].GetComponent<arena_pogo_controller>().superSlow = true;
				}

				if (CheckMod("LONG STUN")) {
					playerObjects[i].GetComponent<arena_pogo_controller>().longStun = true;
				}
				if (CheckMod("2x BOOST")) {
					playerObjects[i].GetComponent<arena_pogo_controller>().doubleBoost = true;
				}
				
			}
		}
		
		if (gm2) {
			gm2.GetComponent<game_timer_new>().Start();
			gm2.GetComponent<game_timer_new>().TimerUpdate();
		}
		
	}

	void Update () {
		
		//WIN!
		if (players > 0 && roundStartTimer == -1 && !round_end && won == 0) {
			DecideWin();
		}
		
		//round check: powerup
		PowerupCheck();
		
		//round check: crate
		CrateCheck();
		
		//other checks
		if (arenaType == 0 || arenaType == 2 || (arenaType == 3 && !CrystalMode) || arenaType == 4) {
			ArrowCheck();
		}
		if (arenaType == 2) {
			PadlockCheck();
		}
		if (arenaType == 4) {
			BlackoutCheck();
		}
		//gogo ball check
		if (arenaType == 0 && borderTimer > 0) {
			borderTimer -= Time.deltaTime;
			if (borderTimer <= 0) {
				
				if (Random.Range(0, 2) == 0) {
					borderStepsLeft = 9;
				} else {
					borderStepsLeft = 18;
				}
				if (Random.Range(0, 2) == 0) {
					borderClockwise = true;
				} else {
					borderClockwise = false;
				}
				
				InvokeRepeating("BorderStep", 2f, 0.3f);
				BorderAlarm();
				Invoke("BorderAlarm", 1f);
			}
		}
	}
	
	/// <summary>
	/// Once due, it drops a powerup 10 units above a random empty accessible tile if the number of
	/// wumpa-tagged objects is not above the cap.
	/// </summary>
	private void PowerupCheck () {

		if (powerupTimer > 0) {
			powerupTimer -= Time.deltaTime;
		} else {
			
			GameObject[] powerups = GameObject.FindGameObjectsWithTag("wumpa");
			// The cap is 2, or 7 on arena 3 with constant clearing, doubled by 2x POWERUPS.
			// Spawning is allowed while the count equals the cap, so up to three exist with a cap
			// of 2.
			int max = 2;
			if (arenaType == 3 && (CrystalMode || CheckMod("CONSTANT CLEAR"))) {
				max = 7;
			}
			if (CheckMod("2x POWERUPS")) {
				max *= 2;
			}
			
			if (powerups.Length > max) {
				powerupTimer = Random.Range(1, 3);
				return;
			}
			
			System.Collections.Generic.List<int> emptyTiles = new System.Collections.Generic.List<int>();
			
			for (int i = 0; i < tiles.Length; i ++) {
				if (tiles[i].accessible && Is_Empty_Tile(i)) {
					emptyTiles.Add(i);
				}
			}
			
			if (emptyTiles.Count > 0) {
				
				int po = Random.Range(0, powerupPrefabs.Length);
				// Random.Range over powerupPrefabs.Length picks any prefab. The ONLY mods then
				// force a fixed index, checked ROCKETS, SHOES, RING with the last match winning.
				if (CheckMod("ROCKETS ONLY") || (arenaType == 2 && (CrystalMode || CheckMod("NO PAINT")))) {
					po = 1;
				}
				if (CheckMod("SHOES ONLY")) {
					po = 0;
				}
				if (CheckMod("RING ONLY")) {
					po = 2;
				}
				
				int randomTile = Random.Range(0, emptyTiles.Count);
				GameObject obj = (GameObject)Instantiate(powerupPrefabs[po], tiles[emptyTiles[randomTile]].transform.position + (Vector3.up*10), powerupPrefabs[po].transform.rotation);
				obj.GetComponent<powerup_pickup>().isForever = true;
				
				obj.GetComponent<powerup_pickup>().powerupTile = new Vector2(tiles[emptyTiles[randomTile]].row, tiles[emptyTiles[randomTile]].col);
			}
		}
	}
	
	/// <summary>
	/// Constant-clear arena 3 never spawns crates. In TT mode, trigger2 crates spawn while no more
	/// than five exist. Arena 0 then stops; other arenas spawn score crates while no more than two
	/// crate-tagged objects exist.
	/// </summary>
	private void CrateCheck () {

		if (arenaType == 3 && (CrystalMode || CheckMod("CONSTANT CLEAR"))) {
			return;
		}
		
		if (crateTimer > 0) {
			crateTimer -= Time.deltaTime;
		} else {
			
			if (TT_mode) {
				GameObject[] targets = GameObject.FindGameObjectsWithTag("trigger2");
				
				if (targets.Length > 5) {
					crateTimer = Random.Range(1, 4);
				} else {
					SpawnBox(true);
				}
			}
			
			if (arenaType == 0) {
				return;
			}
			
			GameObject[] crates = GameObject.FindGameObjectsWithTag("crate");
			
			if (crates.Length > 2) {
				crateTimer = Random.Range(1, 4);
				return;
			}
			
			SpawnBox();
			
			if (CheckMod("2x CRATES")) {
				SpawnBox();
			}
			
			crateTimer = Random.Range(1, 4);
		}
	}
	
	/// <summary>
	/// Arrows count by the trigger1 tag. The cap is 2 (4 with 2x ARROWS), or 0 (1) on arena 2, and
	/// spawning is allowed while the count is at or below it.
	/// </summary>
	private void ArrowCheck () {
		
		if (arrowTimer > 0) {
			arrowTimer -= Time.deltaTime;
		} else {
			
			GameObject[] stuffs = GameObject.FindGameObjectsWithTag("trigger1");
			int sz = 2;
			if (arenaType == 2) {
				sz = 0;
				if (CheckMod("2x ARROWS")) {
					sz = 1;
				}
			} else {
				if (CheckMod("2x ARROWS")) {
					sz = 4;
				}
			}
			
			if (stuffs.Length > sz) {
				arrowTimer = Random.Range(1, 3);
				return;
			}
			
			System.Collections.Generic.List<int> emptyTiles = new System.Collections.Generic.List<int>();
			
			for (int i = 0; i < tiles.Length; i ++) {
				if (tiles[i].accessible && Is_Empty_Tile(i)) {
					emptyTiles.Add(i);
				}
			}
			
			if (emptyTiles.Count > 0) {
				int randomTile = Random.Range(0, emptyTiles.Count);
				
				GameObject temp;
				Vector3 pos = tiles[emptyTiles[randomTile]].transform.position;
				temp = (GameObject)Instantiate(arrowPrefabs[Random.Range(0, arrowPrefabs.Length)], pos + (Vector3.up*1), Quaternion.identity);
				// Direction values 0–4 are passed on to the arrow; the arrow mods are checked
				// EVIL, RAINBOW, GOOD with the last match winning, so GOOD ARROWS overrides the
				// others here, unlike Ripper Roo's order.
				int dir = Random.Range(0, 5);
				temp.GetComponent<arrow_script>().Direction_Setup(dir);
				
				int effect = Random.Range(0, 3);
				if (CheckMod("EVIL ARROWS")) {
					effect = 1;
				}
				if (CheckMod("RAINBOW ARROWS")) {
					effect = 2;
				}
				if (CheckMod("GOOD ARROWS")) {
					effect = 0;
				}
				temp.GetComponent<arrow_script>().effect = effect;
				
				if (effect == 1) {
					temp.GetComponent<MeshRenderer>().material = evilArrowMaterial;
				} else if (effect == 2) {
					temp.GetComponent<MeshRenderer>().material = rainbowArrowMaterial;
				}
			}
			//reset arrow timer
			arrowTimer = Random.Range(2, 5);
		}
	}
	
	/// <summary>
	/// At most one padlock exists, detected by the instance name padlock(Clone), the same name
	/// Paint_Tile and Flip_Tiles compare powerup_type against.
	/// </summary>
	private void PadlockCheck () {
		
		if (padlockTimer > 0) {
			padlockTimer -= Time.deltaTime;
		} else {
			GameObject pad = GameObject.Find("padlock(Clone)");
			if (pad) {
				padlockTimer = Random.Range(1, 5);
				return;
			}
			
			System.Collections.Generic.List<int> emptyTiles = new System.Collections.Generic.List<int>();
			
			for (int i = 0; i < tiles.Length; i ++) {
				if (tiles[i].accessible && Is_Empty_Tile(i)) {
					emptyTiles.Add(i);
				}
			}
			
			if (emptyTiles.Count > 0) {
				int randomTile = Random.Range(0, emptyTiles.Count);
				
				GameObject temp;
				Vector3 pos = tiles[emptyTiles[randomTile]].transform.position;
				temp = (GameObject)Instantiate(padlockPrefab, pos + (Vector3.up*1), Quaternion.identity);
				int dir = Random.Range(0, 5);
				
				temp.GetComponent<powerup_pickup>().powerupTile = new Vector2(tiles[emptyTiles[randomTile]].row, tiles[emptyTiles[randomTile]].col);
			}
			
			//reset padlock timer
			padlockTimer = Random.Range(2, 5);
		}
	}
	
	/// <summary>
	/// Every 5 s after the first 3–6: tiles that are both locked and unowned, including earlier
	/// blackouts, are reopened and whitened. Then 16 distinct random tiles are tried, which needs
	/// at least 16 tiles; occupied ones are skipped by Tile_Blackout, so fewer may go dark.
	/// </summary>
	private void BlackoutCheck () {
		
		if (blackoutTimer > 0) {
			blackoutTimer -= Time.deltaTime;
		} else {
			System.Collections.Generic.List<int> nums = new System.Collections.Generic.List<int>();
			for (int i = 0; i < tiles.Length; i ++) {
				nums.Add(i);
				
				if (tiles[i].locked && tiles[i].owner == 0) {
					tiles[i].accessible = true;
					tiles[i].locked = false;
					tiles[i].renderer.material.color = Color.white;
				}
			}
			
			int idx = -1;
			for (int i = 0; i < 16; i ++) {
				idx = Random.Range(0, nums.Count);
				Tile_Blackout(nums[idx]);
				nums.RemoveAt(idx);
			}
			
			blackoutTimer = 5;
			blackout_aud.pitch = Random.Range(0.9f, 1.1f);
			blackout_aud.Play();
		}
	}

	/// <summary>
	/// Drops a score crate 2 units above a random empty accessible tile; a TT crate is retagged
	/// trigger2 so CrateCheck counts it apart and round cleanup destroys it.
	/// </summary>
	private void SpawnBox (bool isTT = false) {
		System.Collections.Generic.List<int> emptyTiles = new System.Collections.Generic.List<int>();
		
		for (int i = 0; i < tiles.Length; i ++) {
			if (tiles[i].accessible && Is_Empty_Tile(i)) {
				emptyTiles.Add(i);
			}
		}
		
		if (emptyTiles.Count > 0) {
			int randomTile = Random.Range(0, emptyTiles.Count);
			
			GameObject temp;
			Vector3 pos = tiles[emptyTiles[randomTile]].transform.position;
			temp = (GameObject)Instantiate(cratePrefab, pos + (Vector3.up*2), Quaternion.identity);
			temp.GetComponent<crate_powerup>().reference = false;
			temp.GetComponent<crate_powerup>().isScore = true;
			
			if (isTT) {
				temp.GetComponent<crate_powerup>().Set_TT(Random.Range(1, 4));
				temp.tag = "trigger2";
			}
			
			temp.GetComponent<AudioSource>().volume *= options_manager.sfxVolume * options_manager.masterVolume;
		}
	}
	
	/// <summary>
	/// Locks or unlocks every accessible, non-flashing tile the player owns. Locking darkens by 0.5
	/// per channel and keeps the old colour, so (0.8, 0.6, 0.5) shows as (0.3, 0.1, 0.0); unlocking
	/// restores orig_color.
	/// </summary>
	public void Padlock_Toggle (int player, bool toggle) {
		for (int i = 0; i < tiles.Length; i ++) {
			if (tiles[i].accessible && tiles[i].owner == player && !tiles[i].flipping) {
				tiles[i].locked = toggle;
				if (toggle) {
					tiles[i].orig_color = tiles[i].renderer.material.color;
					tiles[i].renderer.material.color = new Color(tiles[i].renderer.material.color.r-0.5f, tiles[i].renderer.material.color.g-0.5f, tiles[i].renderer.material.color.b-0.5f, 1);
				} else {
					tiles[i].renderer.material.color = tiles[i].orig_color;
				}
			}
		}
	}
	
	/// <summary>
	/// Decides the round each frame after the countdown: first on time-out, then by Health reaching
	/// zero. Lower Health wins in normal play, higher in medal mode and gogo score contests.
	/// </summary>
	private void DecideWin () {
		
		//check for arc timer
		GameObject gui_timer = GameObject.Find("gui_time");
		// The time-out path needs a gui_time object whenever timerOff is false.
		if (!timerOff && gui_timer.GetComponent<game_timer_new>().RoundTime <= 0) {
			
			GameObject gmm = GameObject.Find("gamemode_manager");
			// Adventure rounds with an item type fail on time-out, except gogo crystal rounds,
			// which go on to a scored result.
			if (gmm && AdvActive && !medalMode && gmm.GetComponent<gamemodes>().advItemType != 0) {
				if (arenaType != 0 || !CrystalMode) {
					won = 6;
					aud.clip = char_info.ann_time_out[Random.Range(0, char_info.ann_time_out.Length)];
					aud.PlayDelayed(1f);
					
					End_Round(won, false);
					return;
				}
			}
			//TIMEUP! who has the most health?
			System.Collections.Generic.List<float> hpsorted = new System.Collections.Generic.List<float>();
			for (int i = 1; i < 5; i ++) {
				if (playerObjects[i]) {
					hpsorted.Add(playerObjects[i].GetComponent<arena_pogo_controller>().Health);
				} else {
					if (medalMode) {
						hpsorted.Add(0);
					} else {
						hpsorted.Add(999);
					}
				}
			}
			
			//no tie, determine winner
			if (!isTeamBattle) {
				// Sorted ascending only outside team battle; in team battle indices 0–1 stay
				// players 1–2 and 2–3 stay players 3–4.
				hpsorted.Sort();
				
				// Score contest: highest Health wins. A tie for the top only fails in medal mode;
				// otherwise the last player with the top value wins.
				if (arenaType == 0 && (CrystalMode || CheckMod("SCORE CONTEST"))) {
					if (arenaType == 0) {
						if (medalMode && hpsorted[3] == hpsorted[2]) {
							won = 6;
							End_Round(won, false);
							Debug.Log ("TIMEOUT - FAIL");
							return;
						}
						
						for (int i = 1; i < 5; i ++) {
							if (playerObjects[i] && playerObjects[i].GetComponent<arena_pogo_controller>().Health == hpsorted[3]) {
								won = i;
							}
						}
					}
				} else {
					// Example: Health 12, 30, 12 and an empty slot sort to [12, 12, 30, 999], a
					// tie (5) that fails in adventure or arcade. Health 5, 20, 18, 40 sort to [5,
					// 18, 20, 40], and player 1 wins.
					if ((!medalMode && hpsorted[0] == hpsorted[1]) || (medalMode && hpsorted[3] == hpsorted[2])) {
						won = 5;
						if (AdvActive || ArcActive) {
							won = 6;
							End_Round(won, false);
							Debug.Log ("TIMEOUT - FAIL");
							return;
						}
					} else {
						int sorter = 0;
						if (medalMode) {
							sorter = 3;
						}
						
						for (int i = 1; i < 5; i ++) {
							if (playerObjects[i] && playerObjects[i].GetComponent<arena_pogo_controller>().Health == hpsorted[sorter]) {
								won = i;
							}
						}
						
						//if arcade mode, only player can win
						if (ArcActive && won != 1) {
							won = 6;
							End_Round(won, false);
							Debug.Log ("TIMEOUT - FAIL");
							return;
						}
					}
				}
				
			//if team battle...
			} else {
				// Team totals: in medal or score contest the higher pair wins. Otherwise the lower
				// pair wins, giving 1 for players 1–2 or 3 for players 3–4, and an equal total is
				// a tie or fail.
				if (medalMode || (arenaType == 0 && (CrystalMode || CheckMod("SCORE CONTEST")))) {
					if (hpsorted[0]+hpsorted[1] > hpsorted[2]+hpsorted[3]) {
						won = 1;
					} else if (hpsorted[0]+hpsorted[1] < hpsorted[2]+hpsorted[3]) {
						won = 3;
					} else {
						won = 6;
						End_Round(won, false);
						Debug.Log ("TIMEOUT - FAIL");
						return;
					}
				} else {
					if (hpsorted[0]+hpsorted[1] < hpsorted[2]+hpsorted[3]) {
						won = 1;
					} else if (hpsorted[0]+hpsorted[1] > hpsorted[2]+hpsorted[3]) {
						won = 3;
					} else {
						won = 5;
						if (AdvActive || ArcActive) {
							won = 6;
							End_Round(won, false);
							Debug.Log ("TIMEOUT - FAIL");
							return;
						}
					}
				}
			}
			
			//lastly, if team battle, replace 2 with 1 and 4 with 3, respectively, and if 3, fail (double cpu)
			if (isTeamBattle) {
				if (won == 2) {
					won = 1;
				} else if (won == 4) {
					won = 3;
				}
				if (won == 3) {
					if (ArcActive || (AdvActive && gm_manager.advItemType != 0)) {
						won = 6;
						End_Round(won, false);
						Debug.Log ("TIMEOUT - FAIL");
						return;
					}
				}
			}
			
			round_end = true;
			
			Debug.Log("TIMEOUT - WON: " + won);
			End_Round(won, true);
		}
		
		//normal death check
		if (!round_end && !medalMode && !(arenaType == 0 && (CrystalMode || CheckMod("SCORE CONTEST")))) {
			
			float[] hps = new float[5];
			bool[] das = new bool[5];
			int nums = 0;
			gamemodes gmm = GameObject.Find("gamemode_manager").GetComponent<gamemodes>();
			
			for (int i = 1; i < 5; i ++) {
				if (!playerObjects[i]) {
					hps[i] = 999;
				} else {
					hps[i] = playerObjects[i].GetComponent<arena_pogo_controller>().Health;
				}
				if (hps[i] <= 0) {
					das[i] = true;
					won = i;
					nums ++;
				}
			}
			
			// In adventure (with an item type) or arcade, any other than player 1 dying fails the
			// round; in team battle that means player 3 or 4.
			if (AdvActive || ArcActive) {
				if ((isTeamBattle && (das[3] || das[4])) || (!isTeamBattle && (das[2] || das[3] || das[4]))) {
					if (AdvActive) {
						if (gmm.advItemType != 0) {
							won = 6;
							End_Round(won, false);
							return;
						}
					} else {
						won = 6;
						End_Round(won, false);
						return;
					}
				}
			}
			
			// Two or more at zero at once give a tie; exactly one gives that player, mapped to its
			// team's number in team battle.
			if (nums >= 2) {
				Debug.Log ("TIE!");
				won = 5;
				End_Round(won, false);
			} else if (nums == 1) {
				//if team battle, replace 2 with 1 and 4 with 3, respectively
				if (isTeamBattle) {
					if (won == 2) {
						won = 1;
					} else if (won == 4) {
						won = 3;
					}
				}
				End_Round(won, false);
			}
		}
	}
	
	private void ReadyUp (int play) {
		player_ready[play] = true;
	}
	
	/// <summary>
	/// Settles the result, plays the announcer, sets each character's winning or dying pose and
	/// starts Time_RoundEnd unless the round failed outside arcade.
	/// </summary>
	private void End_Round (int result, bool timeout) {
		
		won = result;

		//double check GM
		gamemodes gm = GameObject.Find("gamemode_manager").GetComponent<gamemodes>();
		// In adventure without an item type, a player other than 1 winning enough to reach two
		// points becomes a fail. Example: player 3 already has 1 point, so 1 + 1 = 2 fails.
		if (AdvActive && won != 1 && won != 5 && won != 6 && gm.advItemType == 0 && gm.playerScore[result]+1 >= 2) {
			won = 6;
		}
		// In arcade only results 1 and 2 stand; any higher result becomes a fail, and every fail
		// resets the scores.
		if (ArcActive && won > 2) {
			won = 6;
		}
		if (won == 6) {
			gm.ResetScore();
		}

		round_end = true;
		// A tie gets 4 seconds of end sequence and every other result 7.
		if (won == 5) {
			endtimer = 4;
		} else {
			endtimer = 7;
		}
		if (won < 5 && !ArcActive) {
			// The winner announcement uses the winner's character number minus one and costume;
			// team battles use one clip per team instead.
			int cost = Character[won]-1;
			if (!isTeamBattle) {
				aud.clip = char_info.ann_character[cost, gm.playerCostumes[won]];
			} else {
				if (won == 1 || won == 2) {
					aud.clip = char_info.ann_team[0];
				} else {
					aud.clip = char_info.ann_team[1];
				}
			}
			aud.PlayDelayed(1f);
		} else if (won == 5) {
			aud.clip = char_info.ann_tie;
			aud.PlayDelayed(1f);
		} else if (won == 6) {
			GameObject gui_timer = GameObject.Find("gui_time");
			if (!AdvActive || (AdvActive && !timerOff && gui_timer && gui_timer.GetComponent<game_timer_new>().RoundTime > 0)) {
				aud.clip = char_info.ann_fail[Random.Range(0, char_info.ann_fail.Length)];
				aud.PlayDelayed(0.5f);
			}
			if (AdvActive && timerOff) {
				aud.clip = char_info.ann_fail[Random.Range(0, char_info.ann_fail.Length)];
				aud.PlayDelayed(0.5f);
			}
			countdown_objects[4].SetActive(true);
			if (!ArcActive) {
				gm.FailMenu_Starter();
			}
		}
		
		//arcade mode
		if (ArcActive && won == 1) {
			aud.clip = char_info.ann_win_one[Random.Range(0, char_info.ann_win_one.Length)];
			aud.PlayDelayed(1f);
		}
		
		//adventure mode: win regularly, but advItemType != 0 makes an announcer line play
		if (AdvActive && won == 1) {
			
			if (gm.advItemType > 0) {
				aud.clip = char_info.ann_win_one[Random.Range(0, char_info.ann_win_one.Length)];
				aud.PlayDelayed(1f);
			}
			
			//medal mode -- add scores together, then either play voice or fail screen
			if (medalMode) {
				int handle = 1;
				int handlescore = (int)playerObjects[handle].GetComponent<arena_pogo_controller>().Health;
				if (isTeamBattle) {
					handle = 2;
					handlescore += (int)playerObjects[handle].GetComponent<arena_pogo_controller>().Health;
				}
				if (handlescore >= arena_info.medal_goals[gm.arena, 0]) {
					gm.playerScore[1] = handlescore;
					won = 1;
				} else {
					aud.clip = char_info.ann_fail[Random.Range(0, char_info.ann_fail.Length)];
					aud.PlayDelayed(0.5f);
					countdown_objects[4].SetActive(true);
					
					gm.FailMenu_Starter();
					won = 6;
					gm.ResetScore();
				}
			}
		}
		
		//lose/disable non-winners
		if (!isTeamBattle) {
			for (int i = 1; i < players+1; i ++) {
				if (timeout || won == 6) {
					if (playerObjects[i] && i != won) {
						
						playerObjects[i].GetComponent<arena_pogo_controller>().isControllable = false;
						playerObjects[i].GetComponent<arena_pogo_controller>().Reset();
						if (won != 6) {
							playerObjects[i].GetComponent<arena_pogo_controller>().death_timer = 20;
							playerObjects[i].GetComponent<arena_pogo_controller>().dying = true;
						} else {
							playerObjects[i].GetComponent<arena_pogo_controller>().death_timer = 20;
							playerObjects[i].GetComponent<arena_pogo_controller>().dying = true;
							if (i != 1) {
								playerObjects[i].GetComponent<arena_pogo_controller>().winning = true;
							}
						}
					}
				}
			}
		} else {
			for (int i = 1; i < players+1; i ++) {
				if (timeout || won == 6) {
					if (playerObjects[i]) {
						playerObjects[i].GetComponent<arena_pogo_controller>().isControllable = false;
						playerObjects[i].GetComponent<arena_pogo_controller>().Reset();
					
						if (won == 5) {
							playerObjects[i].GetComponent<arena_pogo_controller>().death_timer = 20;
							playerObjects[i].GetComponent<arena_pogo_controller>().dying = true;
						} else if (won == 6) {
							if (i == 1 || i == 2) {
								playerObjects[i].GetComponent<arena_pogo_controller>().death_timer = 20;
								playerObjects[i].GetComponent<arena_pogo_controller>().dying = true;
							} else {
								playerObjects[i].GetComponent<arena_pogo_controller>().winning = true;
							}
						} else {
							playerObjects[i].GetComponent<arena_pogo_controller>().death_timer = 20;
							playerObjects[i].GetComponent<arena_pogo_controller>().dying = true;
							if ((won == 1 && (i == 1 || i == 2)) || (won == 3 && (i == 3 || i == 4))) {
								playerObjects[i].GetComponent<arena_pogo_controller>().winning = true;
							}
						}
					}
				}
			}
		}
		
		//win for player
		if (won != 5 && won != 6) {
			if (!isTeamBattle) {
				if (playerObjects[won]) {
					playerObjects[won].GetComponent<arena_pogo_controller>().isControllable = false;
					playerObjects[won].GetComponent<arena_pogo_controller>().Reset();
					playerObjects[won].GetComponent<arena_pogo_controller>().winning = true;
					playerObjects[won].GetComponent<arena_pogo_controller>().ignoreDeath = true;
				}
				for (int i = 1; i < 5; i ++) {
					if (playerObjects[i] && i != won) {
						playerObjects[i].GetComponent<arena_pogo_controller>().isControllable = false;
						playerObjects[i].GetComponent<arena_pogo_controller>().dying = true;
						playerObjects[i].GetComponent<arena_pogo_controller>().death_timer = 20;
						playerObjects[i].GetComponent<arena_pogo_controller>().ignoreDeath = true;
					}
				}
			} else {
				if (won == 1) {
					for (int i = 1; i < 3; i ++) {
						if (playerObjects[i]) {
							playerObjects[i].GetComponent<arena_pogo_controller>().isControllable = false;
							playerObjects[i].GetComponent<arena_pogo_controller>().Reset();
							playerObjects[i].GetComponent<arena_pogo_controller>().winning = true;
							playerObjects[i].GetComponent<arena_pogo_controller>().ignoreDeath = true;
						}
					}
					for (int i = 3; i < 5; i ++) {
						if (playerObjects[i]) {
							playerObjects[i].GetComponent<arena_pogo_controller>().isControllable = false;
							playerObjects[i].GetComponent<arena_pogo_controller>().dying = true;
							playerObjects[i].GetComponent<arena_pogo_controller>().death_timer = 20;
							playerObjects[i].GetComponent<arena_pogo_controller>().ignoreDeath = true;
						}
					}
				} else {
					for (int i = 3; i < 5; i ++) {
						if (playerObjects[i]) {
							playerObjects[i].GetComponent<arena_pogo_controller>().isControllable = false;
							playerObjects[i].GetComponent<arena_pogo_controller>().Reset();
							playerObjects[i].GetComponent<arena_pogo_controller>().winning = true;
							playerObjects[i].GetComponent<arena_pogo_controller>().ignoreDeath = true;
						}
					}
					for (int i = 1; i < 3; i ++) {
						if (playerObjects[i]) {
							playerObjects[i].GetComponent<arena_pogo_controller>().isControllable = false;
							playerObjects[i].GetComponent<arena_pogo_controller>().dying = true;
							playerObjects[i].GetComponent<arena_pogo_controller>().death_timer = 20;
							playerObjects[i].GetComponent<arena_pogo_controller>().ignoreDeath = true;
						}
					}
				}
			}
		}
		
		if (won == 6) {
			gm.fail_count ++;
		}
		
		// Fails outside arcade end here; the fail menu takes over instead of the timed sequence.
		if (won != 6 || (ArcActive && won == 6)) {
			InvokeRepeating("Time_RoundEnd", 1f, 1f);
		}
	}
	
	/// <summary>
	/// Ticks once a second from 5: the first tick gives 4 silently, then 3, 2 and 1 each show a
	/// countdown object and play a clip. The fifth tick reaches 0, sets -1, frees players, AI and
	/// Ripper Roo, and stops the repeat.
	/// </summary>
	private void Time_RoundStart () {
		roundStartTimer -= 1;
		Debug.Log ("COUNTDOWN: " + roundStartTimer);
		if (roundStartTimer == 3) {
			aud.clip = char_info.ann_3;
			countdown_objects[0].SetActive(true);
			aud.Play();
		} else if (roundStartTimer == 2) {
			aud.clip = char_info.ann_2;
			countdown_objects[1].SetActive(true);
			aud.Play();
		} else if (roundStartTimer == 1) {
			aud.clip = char_info.ann_1;
			countdown_objects[2].SetActive(true);
			aud.Play();
		} else if (roundStartTimer == 0) {
			roundStartTimer = -1;
			for (int i = 1; i < players+1; i ++) {
				if (playerObjects[i]) {
					playerObjects[i].GetComponent<arena_pogo_controller>().isControllable = true;
					playerObjects[i].GetComponent<arena_pogo_ai>().enabled = true;
				}
			}
			Debug.Log ("GO!");
			aud.clip = char_info.ann_go;
			aud.Play();
			countdown_objects[3].SetActive(true);
			roundStarting = false;
			
			if (ripper_roo) {
				ripper_roo.GetComponent<arena_pogo_controller>().isControllable = true;
			}
			CancelInvoke("Time_RoundStart");
		}
	}

	/// <summary>
	/// Runs once a second after End_Round. A tie starting at 4 skips the endtimer 4 branches
	/// because the first tick gives 3. A win starting at 7 reaches 4 after three ticks.
	/// </summary>
	private void Time_RoundEnd () {
		gamemodes gm = GameObject.Find("gamemode_manager").GetComponent<gamemodes>();
		endtimer --;
		// In arcade a non-tie, non-fail result marks the game as ending at 5, which keeps the
		// scoreboard branch below from running.
		if (endtimer == 5 && won != 5 && won != 6 && !gameEnding && ArcActive) {
			gameEnding = true;
		}
		if (endtimer == 4 && won == 6 && !gameEnding) {
			aud.clip = sfx_fail;
			aud.Play();
			if (ArcActive) {
				gameEnding = true;
			}
		}
		//arcade mode win stuff
		if (endtimer == 4 && ArcActive && won == 1) {
			if (!isTeamBattle) {
				playerObjects[won].GetComponent<arena_pogo_controller>().Win_Sound();
			} else {
				if (playerObjects[1]) {
					playerObjects[1].GetComponent<arena_pogo_controller>().Win_Sound();
				} else if (playerObjects[2]) {
					playerObjects[2].GetComponent<arena_pogo_controller>().Win_Sound();
				}
			}
		}
		//sfx for win / scoreboard
		if (endtimer == 4 && won != 5 && won != 6 && !gameEnding) {
			bool board = false;
			if (!isTeamBattle) {
				if (playerObjects[won]) {
					playerObjects[won].GetComponent<arena_pogo_controller>().Win_Sound();
				}
			} else {
				if (won == 1) {
					if (playerObjects[1]) {
						playerObjects[1].GetComponent<arena_pogo_controller>().Win_Sound();
					} else if (playerObjects[2]) {
						playerObjects[2].GetComponent<arena_pogo_controller>().Win_Sound();
					}
				} else if (won == 3) {
					if (playerObjects[3]) {
						playerObjects[3].GetComponent<arena_pogo_controller>().Win_Sound();
					} else if (playerObjects[4]) {
						playerObjects[4].GetComponent<arena_pogo_controller>().Win_Sound();
					}
				}
			}
			// When the scoreboard reports the match is over, endtimer restarts at 10 (5 with an
			// adventure item) so the board stays up; Scoreboard_End fires when a restarted count
			// of 10 reaches 6.
			board = gm.DisplayScoreboard(won);
			if (board) {
				endtimer = 10;
				if (gm.advItemType > 0) {//force short delay
					endtimer = 5;
				}
				gameEnding = true;
			}
		}
		if (endtimer == 6 && gameEnding) {
			gm.Scoreboard_End();
		}
		if (endtimer == 1) {
			roundEnding = true;
		}
		if (endtimer == 0) {
			
			//arcade mode -- no GOGO call (wouldn't be seen anyway)
			if (ArcActive) {
				if (won == 1) {
					gm.Arcade_Progress(true);
				} else {
					gm.Arcade_Progress(false);
				}
				return;
			}
			
			countdown_objects[4].SetActive(false);
			
			// A finished match quits the arena; otherwise the manager runs its round transition
			// and the scene is cleaned for the next round.
			if (gameEnding) {
				gm.QuitArena();
				return;
			} else {
				gm.RoundTransition();
			}
			
			won = 0;
			round_end = false;
			
			//destroy all crates and erase scoreboard
			if (isLocal || Network.isServer) {
				gm.FlushScoreboard();
				crates = GameObject.FindGameObjectsWithTag("crate");
				foreach (GameObject crate in crates) {
					Destroy(crate);
				}
			}
			
			//destroy all characters
			for (int i = 1; i < players+1; i ++) {
				if (playerObjects[i]) {
					playerObjects[i].GetComponent<arena_pogo_controller>().Reset();
					if (isLocal) {
						Destroy(playerObjects[i]);
					} else {
						Network.Destroy(playerObjects[i].GetComponent<NetworkView>().viewID);
					}
					playerObjects[i] = null;
				}
			}
			
			//make sure latency bug doesn't leave players on court
			GameObject[] players_to_delete = GameObject.FindGameObjectsWithTag("Player");
			foreach (GameObject ptd in players_to_delete) {
				Destroy(ptd);
			}
			
			//destroy all powerups
			players_to_delete = GameObject.FindGameObjectsWithTag("wumpa");
			foreach (GameObject ptd in players_to_delete) {
				Destroy(ptd);
			}
			
			//destroy stay-alive explosions
			players_to_delete = GameObject.FindGameObjectsWithTag("explosion");
			foreach (GameObject ptd in players_to_delete) {
				Destroy(ptd);
			}

			//destroy arrows
			players_to_delete = GameObject.FindGameObjectsWithTag("trigger1");
			foreach (GameObject ptd in players_to_delete) {
				Destroy(ptd);
			}
			//destroy CT triggers
			players_to_delete = GameObject.FindGameObjectsWithTag("trigger2");
			foreach (GameObject ptd in players_to_delete) {
				Destroy(ptd);
			}	

			//reset gimmicks
			GameObject gg = GameObject.Find("gimmick_manager");
			if (gg) {
				gg.GetComponent<gimmick_manager>().Reset();
			}

			Debug.Log ("Round ended.");
			passedRound = true;
			round_end = false;
			// Begins the next round; Start cancels this repeating invoke.
			Start();
		}
	}
	
	/// <summary>
	/// Forces an immediate restart. Scores are reset, won is set to 6 and endtimer to 1, so the
	/// next tick reaches 0 and runs the full cleanup and Start. The endtimer 4 fail sound never
	/// plays on this path.
	/// </summary>
	public void RestartRound () {
		GameObject gmm = GameObject.Find("gamemode_manager");
		gmm.GetComponent<gamemodes>().ResetScore();
		
		won = 6;
		endtimer = 1;
		roundEnding = true;
		InvokeRepeating("Time_RoundEnd", 1f, 1f);
		CancelInvoke("Time_RoundStart");
	}
	
	/// <summary>
	/// Returns the modifier name in slot type, which must be 0–5.
	/// </summary>
	public string Call_Mod (int type) {
		return Arc_Mods[type];
	}
}
