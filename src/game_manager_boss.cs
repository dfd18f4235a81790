/*
 * Runs one boss round in the arena. It reads its setup from the "gamemode_manager" object: player
 * slots, challenge options and up to six modifier names. Start spawns the players, configures the
 * boss and begins a once-per-second countdown, and Time_RoundStart hands control to the players
 * when it reaches zero. Each frame Update tops up crates while cratesAllowed is set and calls
 * DecideWin, which ends the round through End_Round with a result code in won. Time_RoundEnd then
 * counts down endtimer and either passes control to the gamemode manager or clears the arena and
 * calls Start again for the next round.
 */
using UnityEngine;

public class game_manager_boss : MonoBehaviour {

	//audio
	public AudioClip wumpaSpawn;
	public AudioClip sfx_fail;
	/// <summary>
	/// Scratch arrays refilled by tag lookups; floors is filled in Start and reused by
	/// Time_RoundEnd to reactivate and reset every tile, and wumpas is reused for explosions as
	/// well.
	/// </summary>
	private GameObject[] crates, wumpas, floors;
	/// <summary>
	/// Per-type caps and the overall cap that BoxCheck compares against; Start may overwrite them
	/// from the adventure settings, and the "2x CRATES" modifier doubles all four.
	/// </summary>
	public int maxBasicBoxes = 10;
	public int maxTNTBoxes = 6;
	public int maxNitroBoxes = 3;
	public int maxBoxes = 12;
	/// <summary>
	/// Seconds left in the end-of-round sequence, decremented by Time_RoundEnd: 4 after a tie, 7
	/// after any other result, 1 after RestartRound.
	/// </summary>
	public int endtimer;
	/// <summary>
	/// Decremented once a second by Time_RoundStart; it is set to -1 at "GO", and Update only
	/// checks for a winner while it holds -1.
	/// </summary>
	public int roundStartTimer = 5;
	public bool round_end;
	/// <summary>
	/// Round result: 0 undecided, 1 player one won, 5 tie, 6 fail; End_Round also uses values below
	/// 5 to index Character and playerObjects.
	/// </summary>
	public int won;
	private Vector3[] spawnList;
	public bool roundStarting, roundEnding;

	//core game vars
	public GameObject crate_norm_prefab;
	public GameObject crate_TNT_prefab;
	public GameObject crate_nitro_prefab;
	public GameObject crate_powerup_prefab;
	public GameObject[] Character_prefab;
	public GameObject[] countdown_objects;
	public GameObject prefab_summoned_crash;
	/// <summary>
	/// Per-slot AI flag copied from the gamemode manager and handed to each spawned controller as
	/// isAI.
	/// </summary>
	public bool[] charAI;

	//collision array
	Collider[] hitColliders;

	//player vars
	public int players;
	/// <summary>
	/// Slot-indexed like the other per-player arrays, using slots 1 to 4 of 5 and leaving slot 0 at
	/// its default.
	/// </summary>
	public int[] Character;
	/// <summary>
	/// Awake always sets isLocal, so the check against thisPlayer in Start never limits spawning
	/// here.
	/// </summary>
	public int thisPlayer;
	public bool isLocal;
	private bool setUp;

	private float powerupTimer;
	/// <summary>
	/// Slot-indexed player instances. The same array object is given to every AI as otherPlayers,
	/// so later changes to a slot are seen by them too.
	/// </summary>
	public GameObject[] playerObjects;
	/// <summary>
	/// Holds the Crash copies made by Summon_Crash so that Time_RoundEnd can destroy them when the
	/// round resets.
	/// </summary>
	public System.Collections.Generic.List<GameObject> AIobjects;
	public boss_papu_object bossObject;
	/// <summary>
	/// 0 selects the boss_papu_object path in Start, DecideWin and Time_RoundStart.
	/// </summary>
	public int bossType;

	//audio
	public AudioClip summon_snd;
	public AudioClip floor_flip;

	//network vars
	public bool[] player_ready;
	public bool gameEnding;
	public bool isTeamBattle;

	private bool AdvActive;
	private bool handicapThrow;
	private bool instaFail;
	private bool hideCPU;

	private bool ArcActive;
	/// <summary>
	/// Modifier names copied from the gamemode manager in arcade mode; CheckMod and Call_Mod read
	/// them.
	/// </summary>
	public string[] Arc_Mods = new string[6];
	private bool handicapAttack, handicapJump;
	private bool allowNitroPickup;
	/// <summary>
	/// Gate checked at the top of BoxCheck; Start clears it whenever the boss path is used.
	/// </summary>
	public bool cratesAllowed;
	private GameObject options;

	private AudioSource aud;
	public gamemodes gm_manager;
	/// <summary>
	/// Set by adventure item type 4; every basic crate then gets Set_TT with a random value from 1
	/// to 3.
	/// </summary>
	private bool TT_mode;

	void Awake ()
	{
		isLocal = true;
		// Without a gamemode manager, players stays 0, which skips player spawning in Start and
		// the win checks in Update.
		GameObject gm = GameObject.Find ("gamemode_manager");

		if (gm == null) {
			players = 0;
			Debug.Log ("Gamemode manager not found - can't start game!");
			return;
		}
		Local_Starter ();
	}

	bool CheckMod (string mod)
	{
		for (int count = 0; count < 6; count++) {
			if (Arc_Mods [count] == mod) {
				return true;
			}
		}
		return false;
	}

	void Local_Starter () {
		// Copies setup for slots 1 to players. The arrays hold five entries, so up to four players
		// fit; for example, 2 players fill slots 1 and 2 and leave 3 and 4 empty.
		gm_manager = GameObject.Find ("gamemode_manager").GetComponent <gamemodes> ();
		players = gm_manager.playerCount;
		Character_prefab = new GameObject[5];
		Character = new int[5];
		playerObjects = new GameObject[5];
		player_ready = new bool[5];
		charAI = new bool[5];
		thisPlayer = 1;

		for (int count = 1; count < players + 1; count++) {
			Character [count] = gm_manager.playerChars [count];
			Character_prefab [count] = gm_manager.playerPrefabs [count];
			charAI [count] = gm_manager.playerAI [count];
			player_ready [count] = true;
		}
		GameObject readyobj = GameObject.Find ("gui_ready");
		Destroy (readyobj);
		// Announcer volume is 0.75 of the announcer and master settings multiplied, e.g. 1.0 × 0.8
		// × 0.75 = 0.6.
		aud = GetComponent <AudioSource> ();
		aud.volume = 0.75f * options_manager.announcerVolume * options_manager.masterVolume;
	}

	// Use this for initialization
	void Start () {
		// Start also runs again through StartIt and at the end of Time_RoundEnd. It must therefore
		// rebuild a round over state that already exists: AI summons are cleared here, and players
		// are spawned only into empty slots.
		if (bossObject) {
			bossType = 0;
			AIobjects.Clear ();
		}
		GameObject arcTimer = GameObject.Find ("gui_arcade_timer");

		if (arcTimer) {
			arcTimer.GetComponent <arc_timer> ().Reset_Timer ();
		}

		GameObject timer = GameObject.Find ("gui_time");

		//advchallenge
		if (gm_manager.advActive) {

			//set timer
			int time_limit = gm_manager.time_limit;
			AdvActive = gm_manager.advActive;
			maxBoxes = gm_manager.maxBoxes;
			maxTNTBoxes = gm_manager.maxTNT;
			maxNitroBoxes = gm_manager.maxNitro;
			maxBasicBoxes = gm_manager.maxNormal;
			handicapThrow = gm_manager.handicapThrow;
			instaFail = gm_manager.instaFail;
			hideCPU = gm_manager.hideCPU;

			if (gm_manager.advItemType == 1) {
				bossObject.doubleFlipWaves = true;
				bossObject.doubleSummons = true;
			} else if (gm_manager.advItemType == 3) {
				bossObject.loopMode = true;
			} else if (gm_manager.advItemType == 4) {
				TT_mode = true;
			}

			//destroy timer
			if (timer) {
				timer.SetActive (false);
			}
		}

		//arcadechallenge
		if (gm_manager && gm_manager.arcActive) {
			int time_limit = gm_manager.time_limit;
			timer.GetComponent <game_timer_new>().RoundLength = time_limit;
			ArcActive = true;
			instaFail = true;

			//set collective mods
			for (int count = 0; count < 6; count++) {
				Arc_Mods [count] = gm_manager.modifiers [count];
			}
			GameObject arctimer = GameObject.Find ("gui_arcade_timer");

			if (arctimer) {
				arctimer.GetComponent <arc_timer> ().game_time = gm_manager.arc_timer;
			}

			if (CheckMod ("NO PICKUP")) {
				handicapThrow = true;
			}
			if (CheckMod ("NO ATTACK")) {
				handicapAttack = true;
			}
			if (CheckMod ("NO JUMP")) {
				handicapJump = true;
			}

			if (CheckMod ("NITRO PICKUP")) {
				allowNitroPickup = true;
			}
			if (CheckMod ("2x CRATES")) {
				// For example, caps of 12 total, 10 basic, 6 TNT and 3 nitro become 24, 20, 12 and
				// 6.
				maxBoxes = maxBoxes * 2;
				maxTNTBoxes = maxTNTBoxes * 2;
				maxNitroBoxes = maxNitroBoxes * 2;
				maxBasicBoxes = maxBasicBoxes * 2;
			}
		}

		if (gm_manager) {
			isTeamBattle = gm_manager.isTeamBattle;

			// Encore is read from advItemType even when adventure mode is not active.
			if (gm_manager.advItemType == 2) {
				bossObject.encoreMode = true;
			}
		}

		// Boss modifiers are applied as flags before bossObject.Reset is called, and crate
		// spawning is switched off for this boss.
		if (bossType == 0) {
			if (CheckMod ("RANDOM FLIPS")) {
				bossObject.randomFlips = true;
			}
			if (CheckMod ("2x SUMMONS")) {
				bossObject.doubleSummons = true;
			}
			if (CheckMod ("2x FLIP WAVES")) {
				bossObject.doubleFlipWaves = true;
			}
			if (CheckMod ("2x FLIPS")) {
				bossObject.doubleFlips = true;
			}
			if (CheckMod ("FASTER FLIPS")) {
				bossObject.fastFlips = true;
			}
			if (CheckMod ("NO MIDDLE")) {
				bossObject.altArena = true;
			}
			bossObject.Reset ();
			cratesAllowed = false;
		}
		// Stops a running end sequence so that a Start called from inside Time_RoundEnd does not
		// keep counting endtimer down.
		CancelInvoke ("Time_RoundEnd");

		roundEnding = false;
		roundStarting = true;
		// Only slot 1 is spawned, or slots 1 and 2 in team battles, whatever the player count.
		int maxChars = 1;

		if (isTeamBattle) {
			maxChars = 2;
		}

		// The int overload excludes the upper bound, so this gives a whole number from 20 to 49.
		powerupTimer = Random.Range (20, 50);

		if (players > 0) {
			for (int count = 1; count < maxChars + 1; count++) {
				// An occupied slot keeps its existing object; Time_RoundEnd empties slot 1 before
				// calling Start so that a fresh character spawns there.
				if (playerObjects [count] == null) {
					if (isLocal ||
						(!isLocal &&
							count == thisPlayer)) {
						Debug.Log ("spawning player");
						floors = GameObject.FindGameObjectsWithTag ("Floor");
						// Each slot spawns at the object named "charspawn" plus its slot number,
						// e.g. "charspawn1".
						GameObject charspawn = GameObject.Find ("charspawn" + count);
						playerObjects [count] = Instantiate (Character_prefab [count], charspawn.transform.position, charspawn.transform.rotation) as GameObject;
						arena_crate_controller ar_co = playerObjects [count].GetComponent <arena_crate_controller> ();
						ar_co.isLocal = isLocal;
						ar_co.isAI = charAI [count];
						ar_co.SetPlayer (count);
						ar_co.starting = true;

						ar_co.isPapu = true;
						ar_co.boss_manager = this;

						playerObjects [count].GetComponent <arena_crate_ai> ().otherPlayers = playerObjects;
						playerObjects [count].GetComponent <AudioSource> ().volume *= options_manager.voiceVolume * options_manager.masterVolume;

						if (handicapThrow) {
							// In arcade mode the throw handicap applies to every spawned player;
							// in adventure mode it applies to slot 1 only.
							if (ArcActive || (AdvActive && count == 1)) {
								ar_co.throwAllowed = false;
							}
						}
						if (handicapJump) {
							ar_co.jumpAllowed = false;
						}
						if (handicapAttack) {
							ar_co.attackAllowed = false;
						}
						if (allowNitroPickup) {
							ar_co.nitroPickupAllowed = true;
						}
						if (CheckMod ("2x HEALTH")) {
							ar_co.maxHealth *= 2.0f;
						}
						if (CheckMod ("MINI SIZE")) {
							// Mini halves the size and raises voice pitch by 1.5; Big (only if
							// Mini is absent) scales by 1.5 and lowers pitch to 0.75.
							var tempSize = new Vector3 (playerObjects [count].transform.localScale.x * 0.5f, playerObjects [count].transform.localScale.y * 0.5f, playerObjects [count].transform.localScale.z * 0.5f);
							playerObjects [count].transform.localScale = tempSize;
							playerObjects [count].GetComponent <AudioSource> ().pitch *= 1.5f;
							ar_co.voice.pitch *= 1.5f;
						} else if (CheckMod ("BIG SIZE")) {
							var tempSize = new Vector3 (playerObjects [count].transform.localScale.x * 1.5f, playerObjects [count].transform.localScale.y * 1.5f, playerObjects [count].transform.localScale.z * 1.5f);
							playerObjects [count].transform.localScale = tempSize;
							playerObjects [count].GetComponent <AudioSource> ().pitch *= 0.75f;
							ar_co.voice.pitch *= 0.75f;
						}
						if (CheckMod ("SUPER FAST")) {
							ar_co.superFast = true;
						}
						if (CheckMod ("LOW GRAVITY")) {
							ar_co.LowGravSetup ();
						}
						if (CheckMod ("LONG STUN")) {
							ar_co.longStun = true;
						}
						if (CheckMod ("NO BLINKING")) {
							ar_co.noBlink = true;
						}
						//setup default stuff
						ar_co.Health = ar_co.maxHealth;
						ar_co.isControllable = false;
					}
				}
			}
		}


		floors = GameObject.FindGameObjectsWithTag ("Floor");
		foreach (GameObject thefloor in floors) {
			thefloor.GetComponent <floor_script> ().flip_snd = floor_flip;
		}

		roundStartTimer = 5;
		// First tick after one second: 5 goes to 4 silently, then 3, 2 and 1 show banners, and 0
		// starts the round, about five seconds in all.
		InvokeRepeating ("Time_RoundStart", 1.0f, 1.0f);
		if (ArcActive) {
			timer.GetComponent <game_timer_new> ().Start ();
			timer.GetComponent <game_timer_new> ().TimerUpdate ();
		}
	}

	public void Summon_Crash (Vector3 pos) {
		// Spawns a computer-controlled Crash 3 units above pos, turned 180 degrees, mid-jump, in
		// slot 0, with its AI component disabled at first.
		GameObject crash = Instantiate (prefab_summoned_crash, pos + Vector3.up * 3.0f, Quaternion.Euler (0.0f, 180.0f, 0.0f)) as GameObject;
		arena_crate_controller ar_co = crash.GetComponent <arena_crate_controller> ();
		ar_co.isLocal = isLocal;
		ar_co.isAI = true;
		ar_co.SetPlayer (0);
		ar_co.Health = ar_co.maxHealth;
		ar_co.isControllable = true;

		((arena_crate_ai)crash.GetComponent(typeof(arena_crate_ai))).enabled = false;
		crash.GetComponent <arena_crate_ai> ().otherPlayers = playerObjects;

		ar_co.Remote_AI_Delay (1.25f);
		crash.GetComponent <Animation> ().clip = ar_co.jumpPoseAnimation;
		crash.GetComponent <Animation> ().Play ();
		ar_co.BeginJump ();
		ar_co.isPapu = true;
		ar_co.voice.pitch = 1.5f;
		ar_co.boss_manager = this;
		// Summon volume is 0.3 of the sfx and master settings multiplied.
		crash.GetComponent <AudioSource> ().volume = 0.3f * options_manager.sfxVolume * options_manager.masterVolume;
		crash.GetComponent <AudioSource> ().clip = summon_snd;
		crash.GetComponent <AudioSource> ().Play ();
		// Tracked so that Time_RoundEnd can destroy it on reset.
		AIobjects.Add (crash);
	}

	/// <summary>
	/// Called every frame; each call adds at most one crate, and only while the total tagged
	/// "crate" is below maxBoxes.
	/// </summary>
	void BoxCheck () {
		if (!cratesAllowed) {
			return;
		}
		crates = GameObject.FindGameObjectsWithTag ("crate");
		if (crates.Length < maxBoxes) {

			// A "... ONLY" modifier skips the per-type caps, so only maxBoxes limits that crate
			// type.
			if (CheckMod ("NITRO ONLY")) {
				SpawnBox (3, Vector3.zero);
				return;
			} else if (CheckMod ("TNT ONLY")) {
				SpawnBox (2, Vector3.zero);
				return;
			} else if (CheckMod ("STONE ONLY")) {
				SpawnBox (1, Vector3.zero);
				return;
			} else if (CheckMod ("POWERUP ONLY")) {
				SpawnBox (4, Vector3.zero);
				return;
			}

			int count_normal = 0, count_TNT = 0, count_nitro = 0;

			for (int count = 0; count < crates.Length - 1; count++) {
				// Types are counted by clone name, so tagged crates from other prefabs count
				// toward the total but toward no per-type cap.
				if (crates [count].name == "crate_basic(Clone)") {
					count_normal++;
				} else if (crates [count].name == "crate_TNT(Clone)") {
					count_TNT++;
				} else if (crates [count].name == "crate_nitro(Clone)") {
					count_nitro++;
				}
			}

			// The int overload excludes 3, so rand is 1 or 2. With 1, basic crates are tried
			// first, then TNT, then nitro; with 2, TNT, then nitro, then basic.
			int rand = Random.Range (1, 3);

			if (rand == 1) {
				
				// If every type is at its cap, nothing spawns even when the total is below
				// maxBoxes.
				if (count_normal < maxBasicBoxes) {
					SpawnBox (1, Vector3.zero);
				} else if (count_TNT < maxTNTBoxes) {
					SpawnBox (2, Vector3.zero);
				} else if (count_nitro < maxNitroBoxes) {
					SpawnBox (3, Vector3.zero);
				}
			} else if (rand == 2) {
				
				if (count_TNT < maxTNTBoxes) {
					SpawnBox (2, Vector3.zero);
				} else if (count_nitro < maxNitroBoxes) {
					SpawnBox (3, Vector3.zero);
				} else if (count_normal < maxBasicBoxes) {
					SpawnBox (1, Vector3.zero);
				}
			} else {
				if (count_nitro < maxNitroBoxes) {
					SpawnBox (3, Vector3.zero);
				} else if (count_TNT < maxTNTBoxes) {
					SpawnBox (2, Vector3.zero);
				} else if (count_normal < maxBasicBoxes) {
					SpawnBox (1, Vector3.zero);
				}
			}
		}
	}

	/// <summary>
	/// Type 1 is basic, 2 TNT, 4 powerup, and any other value nitro. Without setSpawn, a random
	/// free point near a floor tile is chosen; with it, the caller's spot is checked and the type
	/// is chosen here.
	/// </summary>
	public void SpawnBox (int type, Vector3 spot, bool setSpawn = false) {
		//figure out a free floor spot
		GameObject spawnBox;
		GameObject[] floors = GameObject.FindGameObjectsWithTag ("Floor");
		// Each floor tile can add up to four candidate points, one per corner offset.
		Vector3[] spawnLocations = new Vector3[floors.Length * 4];
		bool isBad = false;
		int spawnAt = 0, winningSpawn = 0;
		Vector3 newSpawn;

		if (!setSpawn) {
			foreach (GameObject floor in floors) {

				isBad = false;

				//check for any other nearby boxes or players
				hitColliders = Physics.OverlapSphere (floor.transform.position, 5.0f);
				for (int col = 0; col < hitColliders.Length; col++) {
					if (hitColliders [col].gameObject.tag == "Player" ||
					    hitColliders [col].gameObject.tag == "crate") {
						isBad = true;
					}
				}

				//figure out which locations would be illegal
				RaycastHit hit;
				Vector3 up1 = new Vector3 (floor.transform.position.x - 1.25f, floor.transform.position.y - 0.5f, floor.transform.position.z - 1.25f);
				Vector3 up2 = new Vector3 (floor.transform.position.x + 1.25f, floor.transform.position.y - 0.5f, floor.transform.position.z - 1.25f);
				Vector3 up3 = new Vector3 (floor.transform.position.x + 1.25f, floor.transform.position.y - 0.5f, floor.transform.position.z + 1.25f);
				Vector3 up4 = new Vector3 (floor.transform.position.x - 1.25f, floor.transform.position.y - 0.5f, floor.transform.position.z + 1.25f);
				// Rays start at world height -0.5 whatever the tile's own height; a hit above any
				// corner rejects the whole tile.
				up1.y = -0.5f;
				up2.y = -0.5f;
				up3.y = -0.5f;
				up4.y = -0.5f;
				if (Physics.Raycast (up1, Vector3.up, out hit)) {
					isBad = true;
					up1 = Vector3.zero;
				}
				if (Physics.Raycast (up2, Vector3.up, out hit)) {
					isBad = true;
					up2 = Vector3.zero;
				}
				if (Physics.Raycast (up3, Vector3.up, out hit)) {
					isBad = true;
					up3 = Vector3.zero;
				}
				if (Physics.Raycast (up4, Vector3.up, out hit)) {
					isBad = true;
					up4 = Vector3.zero;
				}

				//default to valid spawn locations
				up1.y = floor.transform.position.y + 2.0f;
				up2.y = floor.transform.position.y + 2.0f;
				up3.y = floor.transform.position.y + 2.0f;
				up4.y = floor.transform.position.y + 2.0f;

				if (!isBad) {

					if (up1 != Vector3.zero) {
						spawnLocations [spawnAt] = up1;
						spawnAt++;
					}
					if (up2 != Vector3.zero) {
						spawnLocations [spawnAt] = up2;
						spawnAt++;
					}
					if (up3 != Vector3.zero) {
						spawnLocations [spawnAt] = up3;
						spawnAt++;
					}
					if (up4 != Vector3.zero) {
						spawnLocations [spawnAt] = up4;
						spawnAt++;
					}
				}
			}

			// If no tile passed, slot 0 was never written and nothing spawns.
			if (spawnLocations [0] == Vector3.zero) {
				return;
			}

			// Any of the collected spots can be picked.
			winningSpawn = Random.Range (0, spawnAt);
			newSpawn = spawnLocations [winningSpawn];
		} else {

			isBad = false;
			bool didHitFloor = false;
			// The caller's height is replaced by 2 units above the first floor tile found.
			spot.y = floors [0].transform.position.y + 2.0f;

			//check for any other nearby boxes or players
			hitColliders = Physics.OverlapSphere (spot, 3.0f);
			for (int col = 0; col < hitColliders.Length; col++) {
				if (hitColliders [col].gameObject.tag == "crate" ||
				    hitColliders [col].gameObject.tag == "Walls") {
					isBad = true;
				}

				if (hitColliders [col].gameObject.tag == "Floor") {
					didHitFloor = true;
				}
			}

			if (!isBad && didHitFloor) {
				newSpawn = spot;
				
				if (CheckMod ("NITRO ONLY")) {
					type = 3;
				} else if (CheckMod ("TNT ONLY")) {
					type = 2;
				} else if (CheckMod ("STONE ONLY")) {
					type = 1;
				} else if (CheckMod ("POWERUP ONLY")) {
					type = 4;
				} else {
					// The caller's type is ignored here: a "... ONLY" modifier forces it,
					// otherwise it is 1 or 2 at random.
					type = Random.Range (1, 3);
				}
			} else {
				return;
			}
		}
		

		if (type == 1) {
			if (!isLocal)
			{
				// When not local, the crate is created through Unity's legacy networking in group
				// 0 instead of locally.
				spawnBox = Network.Instantiate (crate_norm_prefab, newSpawn, Quaternion.identity, 0) as GameObject;
			} else
			{
				spawnBox = Instantiate (crate_norm_prefab, newSpawn, Quaternion.identity) as GameObject;
			}
			spawnBox.GetComponent <crate_behaviour> ().reference = false;

			if (TT_mode) {
				spawnBox.GetComponent <crate_behaviour> ().Set_TT (Random.Range (1, 4));
			}

			if (CheckMod ("STONE RAIN")) {
				spawnBox.GetComponent <crate_behaviour> ().MakeItRain ();
			}
			// Mini takes precedence over Big if both modifiers are set.
			if (CheckMod ("MINI CRATES")) {
				spawnBox.transform.localScale = new Vector3 (spawnBox.transform.localScale.x * 0.5f, spawnBox.transform.localScale.y * 0.5f, spawnBox.transform.localScale.z * 0.5f);
			} else if (CheckMod ("BIG CRATES")) {
				spawnBox.transform.localScale = new Vector3 (spawnBox.transform.localScale.x * 1.5f, spawnBox.transform.localScale.y * 1.5f, spawnBox.transform.localScale.z * 1.5f);
			}

		} else if (type == 2) {
			if (!isLocal) {
				spawnBox = Network.Instantiate (crate_TNT_prefab, newSpawn, Quaternion.identity, 0) as GameObject;
			} else {
				spawnBox = Instantiate (crate_TNT_prefab, newSpawn, Quaternion.identity) as GameObject;
			}
			spawnBox.GetComponent <crate_TNT_script> ().reference = false;
			if (CheckMod ("TNT RAIN")) {
				spawnBox.GetComponent <crate_TNT_script> ().MakeItRain ();
			}
			if (CheckMod ("MINI CRATES")) {
				spawnBox.transform.localScale = new Vector3 (spawnBox.transform.localScale.x * 0.5f, spawnBox.transform.localScale.y * 0.5f, spawnBox.transform.localScale.z * 0.5f);
			} else if (CheckMod ("BIG CRATES")) {
				spawnBox.transform.localScale = new Vector3 (spawnBox.transform.localScale.x * 1.5f, spawnBox.transform.localScale.y * 1.5f, spawnBox.transform.localScale.z * 1.5f);
			}
		} else if (type == 4) {
			if (!isLocal) {
				spawnBox = Network.Instantiate (crate_powerup_prefab, newSpawn, Quaternion.identity, 0) as GameObject;
			} else {
				spawnBox = Instantiate (crate_powerup_prefab, newSpawn, Quaternion.identity) as GameObject;
			}
		} else {
			if (!isLocal) {
				spawnBox = Network.Instantiate (crate_nitro_prefab, newSpawn, Quaternion.identity, 0) as GameObject;
			} else {
				spawnBox = Instantiate (crate_nitro_prefab, newSpawn, Quaternion.identity) as GameObject;
			}
			spawnBox.GetComponent <crate_nitro_script> ().reference = false;
			if (CheckMod ("NITRO RAIN")) {
				spawnBox.GetComponent <crate_nitro_script> ().MakeItRain ();
			}
			if (CheckMod ("MINI CRATES")) {
				spawnBox.transform.localScale = new Vector3 (spawnBox.transform.localScale.x * 0.5f, spawnBox.transform.localScale.y * 0.5f, spawnBox.transform.localScale.z * 0.5f);
			} else if (CheckMod ("BIG CRATES")) {
				spawnBox.transform.localScale = new Vector3 (spawnBox.transform.localScale.x * 1.5f, spawnBox.transform.localScale.y * 1.5f, spawnBox.transform.localScale.z * 1.5f);
			}
		}
		// Scales the prefab's own volume by the sfx and master settings.
		spawnBox.GetComponent <AudioSource> ().volume *= options_manager.sfxVolume * options_manager.masterVolume;
	}

	/// <summary>
	/// Marks every slot ready, removes the ready banner and rebuilds the round through Start.
	/// </summary>
	void StartIt () {
		for (int count = 1; count < players + 1; count++) {
			player_ready [count] = true;
		}
		
		GameObject readyobj = GameObject.Find ("gui_ready");
		Destroy (readyobj);
		Start ();
	}

	void Update () {
		BoxCheck ();
		// Results are only checked after "GO" (-1) and before any result is recorded.
		if (players > 0) {
			if (roundStartTimer == -1 &&
				!round_end &&
				won == 0) {
				DecideWin ();
			}
		}
	}

	void DecideWin () {
		GameObject timer = GameObject.Find ("gui_time");

		if (timer) {
			// Running out of time ends the round here only in arcade mode, as a fail with a
			// time-out announcement.
			if (timer.GetComponent <game_timer_new> ().RoundTime <= 0) {
				GameObject gamemode = GameObject.Find ("gamemode_manager");

				if (ArcActive) {
					won = 6;
					GetComponent <AudioSource> ().clip = char_info.ann_time_out [Random.Range (0, char_info.ann_time_out.Length)];
					GetComponent <AudioSource> ().PlayDelayed (1.0f);
					End_Round (won, false);
					return;
				}
			}
		}

		if (!round_end) {
			// A missing player object counts as having zero health, and so as dead.
			float[] playerHealths = new float [Mathf.Max (players + 1, 3)];
			bool[] player_death = new bool [Mathf.Max (players + 1, 3)];
			int play_over = 0;
			// Only slots 1 and 2 are checked. The arrays always hold at least slots 0 to 2, so
			// slot 2 is in range even with a single player.
			for (int count = 1; count < 3; count++) {
				if (playerObjects [count] == null) {
					playerHealths [count] = 0.0f;
				} else {
					playerHealths [count] = playerObjects [count].GetComponent <arena_crate_controller> ().Health;
				}

				if (playerHealths [count] <= 0) {
					player_death [count] = true;
					play_over++;
				}
			}

			// Player death is checked before the boss, so if both fall in the same frame the
			// result is a fail.
			if ((!isTeamBattle && player_death [1]) ||
				(isTeamBattle && player_death [1] && player_death [2])) {//we failed
				won = 6;
				End_Round (won, false);
				return;
			}

			if (bossType == 0) {
				if (bossObject.Health <= 0.0f) {
					won = 1;
					End_Round (won, false);
					return;
				}
			}
		}
	}

	void ReadyUp (int play){
		player_ready [play] = true;
	}

	/// <summary>
	/// Forces a fail with a one-second end: roundEnding is set directly because the first tick goes
	/// straight to 0. The start countdown is cancelled so the two timers cannot run together.
	/// </summary>
	public void RestartRound () {
		gm_manager.ResetScore ();
		won = 6;
		endtimer = 1;
		roundEnding = true;

		InvokeRepeating ("Time_RoundEnd", 1.0f, 1.0f);
		CancelInvoke ("Time_RoundStart");
	}

	void End_Round (int result, bool timeout) {
		bossObject.isOver = true;

		// won already holds the new result here, since callers set it first; in loop mode a fail
		// keeps the score.
		if (won == 6 && gm_manager.advItemType != 3) {
			gm_manager.ResetScore ();
		}
		won = result;
		// Only slot 1 is handled. On a fail it is frozen and set dying with an 8-second death
		// timer.
		for (int count = 1; count < 2; count++) {
			if (timeout || won == 6) {
				if ((count != won) && playerObjects [count]) {

					playerObjects [count].GetComponent <arena_crate_controller> ().isControllable = false;
					playerObjects [count].GetComponent <arena_crate_controller> ().Reset ();

					if (won != 6) {
						playerObjects [count].GetComponent <arena_crate_controller> ().dying = true;
					} else {
						playerObjects [count].GetComponent <arena_crate_controller> ().death_timer = 8.0f;
						playerObjects [count].GetComponent <arena_crate_controller> ().dying = true;
						if (count != 1) {
							playerObjects [count].GetComponent <arena_crate_controller> ().winning = true;
						}
					}
					playerObjects [count].GetComponent <arena_crate_ai> ().task = -1;
					playerObjects [count].GetComponent <arena_crate_ai> ().action = -1; //ugly hack (?)
				}
			}
		}		
		round_end = true;
		// The endtimer value sets how long Time_RoundEnd takes: 4 ticks for a tie and 7 for any
		// other result.
		if (won == 5) {
			endtimer = 4;
		} else {
			endtimer = 7;
		}

		if (won == 1) {
			aud.clip = char_info.ann_win_one [Random.Range (0, char_info.ann_win_one.Length)];
			aud.PlayDelayed (1.0f);
		}

		if (won < 5) {
			int winner = Character [won] - 1;

			// A winner with full health gets the perfect-win announcement.
			if (playerObjects [won] &&
				playerObjects [won].GetComponent <arena_crate_controller> ().Health ==
				playerObjects [won].GetComponent <arena_crate_controller> ().maxHealth) {
				aud.clip = char_info.ann_perfect_win;
			} else {
				aud.clip = char_info.ann_win_one [Random.Range (0, char_info.ann_win_one.Length)];
			}
			aud.PlayDelayed (1.0f);
		} else if (won == 5) {
			aud.clip = char_info.ann_tie;
			aud.PlayDelayed (1.0f);
		} else if (won == 6) {
			bossObject.FailSound ();
			GameObject timer = GameObject.Find ("gui_time");
			if (ArcActive && (timer.GetComponent <game_timer_new> ().RoundTime > 0)) {
				aud.clip = char_info.ann_fail [Random.Range (0, char_info.ann_fail.Length)];
				aud.PlayDelayed (1.0f);
				countdown_objects [4].SetActive (true);
			} else {
				if (AdvActive) {
					if (gm_manager.advItemType == 3) {
						if (gm_manager.playerScore [1] >= arena_info.medal_goals [gm_manager.arena, 0]) {
							won = 1;
							aud.clip = char_info.ann_win_one [Random.Range (0, char_info.ann_win_one.Length)];
							aud.PlayDelayed (1.0f);
						} else {
							aud.clip = char_info.ann_fail [Random.Range (0, char_info.ann_fail.Length)];
							countdown_objects [4].SetActive (true);
							gm_manager.FailMenu_Starter ();
							aud.PlayDelayed (0.5f);
						}
					} else {
						aud.clip = char_info.ann_fail [Random.Range (0, char_info.ann_fail.Length)];
						aud.PlayDelayed (1.0f);
						countdown_objects [4].SetActive (true);
						if (!ArcActive) {
							gm_manager.FailMenu_Starter ();
						}
					}
				}
			}
		}

		// The winner, and slot 2 in team battles, are frozen and set to their winning state.
		if (won != 5 && won != 6) {

			if (playerObjects [won]) {
				playerObjects [won].GetComponent <arena_crate_controller> ().isControllable = false;
				playerObjects [won].GetComponent <arena_crate_controller> ().Reset ();
				playerObjects [won].GetComponent <arena_crate_controller> ().winning = true;
			}

			if (isTeamBattle && playerObjects [2]) {
				 
				playerObjects [2].GetComponent <arena_crate_controller> ().isControllable = false;
				playerObjects [2].GetComponent <arena_crate_controller> ().Reset ();
				playerObjects [2].GetComponent <arena_crate_controller> ().winning = true;
			}
		}
		// A loop-mode fail that became won = 1 above is not counted as a fail.
		if (won == 6) {
			gm_manager.fail_count++;
		}
		// Outside arcade mode a fail leaves the end sequence stopped and relies on the fail menu
		// instead.
		if (won != 6 || (ArcActive && won == 6)) { //disable on fails
			InvokeRepeating ("Time_RoundEnd", 1.0f, 1.0f);
		}
	}

	/// <summary>
	/// Runs once a second from InvokeRepeating; countdown_objects 0 to 2 are the 3, 2 and 1 banners
	/// and 3 is "GO".
	/// </summary>
	void Time_RoundStart () {
		roundStartTimer -= 1;
		Debug.Log ("COUNTDOWN: " + roundStartTimer);
		if (roundStartTimer == 3) {
			aud.clip = char_info.ann_3;
			countdown_objects [0].SetActive (true);
			aud.Play ();
		} else if (roundStartTimer == 2) {
			aud.clip = char_info.ann_2;
			countdown_objects [1].SetActive (true);
			aud.Play ();
		} else if (roundStartTimer == 1) {
			aud.clip = char_info.ann_1;
			countdown_objects [2].SetActive (true);
			aud.Play ();
		} else if (roundStartTimer == 0) {
			// Setting -1 rather than leaving 0 is what lets Update start calling DecideWin.
			roundStartTimer = -1;

			for (int count = 1; count < players + 1; count++) {
				if (playerObjects [count]) {
					playerObjects [count].GetComponent <arena_crate_controller> ().isControllable = true;
					playerObjects [count].GetComponent <arena_crate_controller> ().starting = false;
				}
			}
			Debug.Log ("GO!");
			aud.clip = char_info.ann_go;
			aud.Play ();
			countdown_objects [3].SetActive (true);

			roundStarting = false;

			CancelInvoke ("Time_RoundStart");
			// The boss starts with mode 1 normally and mode 2 in arcade mode.
			if (bossType == 0) {
				if (!ArcActive) {
					bossObject.Starter (1);
				} else {
					bossObject.Starter (2);
				}
			}
		}
	}

	/// <summary>
	/// Advances the end sequence by one second per call; each step below fires when endtimer
	/// reaches a given value.
	/// </summary>
	void Time_RoundEnd () {
		endtimer -= 1;

		// In arcade mode a win sets gameEnding at 5, which skips the scoreboard step at 4.
		if (endtimer == 5 && won != 5 && won != 6 && !gameEnding && ArcActive) {
			gameEnding = true;
		}

		// A fail plays the fail sound at 4; in arcade mode it also marks the game as ending.
		if (endtimer == 4 && won == 6 && !gameEnding)
		{
			aud.clip = sfx_fail;
			aud.Play ();
			if (ArcActive) {
				gameEnding = true;
			}
		}

		if (endtimer == 4 && ArcActive)
		{
			if (won == 1) {
				playerObjects [won].GetComponent <arena_crate_controller> ().Win_Sound ();
			}
		}

		//play the victory banners on the last cycle
		if (endtimer == 4 && won != 5 && won != 6 && !gameEnding) {
			bool tempBool = false;

			if (playerObjects [won]) {
				playerObjects [won].GetComponent <arena_crate_controller> ().Win_Sound ();
			}
			tempBool = gm_manager.DisplayScoreboard (won);
			if (tempBool) {
				//ffwd
				endtimer = 5;
				gameEnding = true;
			}
		}

		if (endtimer == 6 && gameEnding)
		{
			gm_manager.Scoreboard_End ();	
		}

		if (endtimer == 1) {
			roundEnding = true; //start the fadeout
		}

		if (endtimer == 0) {
			// In arcade mode the gamemode manager decides what happens next, passing true only for
			// a player-one win.
			if (ArcActive) { //go on, determine victory scenario
				if (won == 1) {
					gm_manager.Arcade_Progress (true);
				} else {
					gm_manager.Arcade_Progress (false);
				}
				return;
			}

			countdown_objects [4].SetActive (false);
			if (gameEnding) {
				gm_manager.QuitArena ();
				return;
			}

			//show the round info
			gm_manager.RoundTransition ();

			if (won == 6) {
				gm_manager.ResetScore ();
			}
			won = 0;
			round_end = false;
			gm_manager.FlushScoreboard ();
			//destroy boxes
			crates = GameObject.FindGameObjectsWithTag ("crate");
			foreach (GameObject crate in crates) {
				Destroy (crate);
			}
			//revert floor tingles
			foreach (GameObject floor in floors) {
				floor.SetActive (true);
				floor.GetComponent <floor_script> ().Reset ();
			}
			//loose wumpas
			wumpas = GameObject.FindGameObjectsWithTag ("wumpa");
			foreach (GameObject wumpa in wumpas) {
				Destroy (wumpa);
			}
			wumpas = GameObject.FindGameObjectsWithTag ("explosion");
			foreach (GameObject exp in wumpas) {
				Destroy (exp);
			}
			//loose players
			for (int count = 1; count < 2; count++) {
				if (playerObjects [count]) {
					Destroy (playerObjects [count]);
				}
				playerObjects [count] = null;
			}

			foreach (GameObject ai in AIobjects) {
				if (ai) {
					Destroy (ai);
				}
			}
			AIobjects.Clear ();
			this.round_end = false;

			Start ();
		}
	}

	/// <summary>
	/// Returns the modifier name at index type; only 0 to 5 are in range.
	/// </summary>
	public string Call_Mod (int type) {
		return Arc_Mods [type];
	}
}
