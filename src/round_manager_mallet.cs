/*
 * Runs one arena mode round after round. It reads settings from the scene object named
 * gamemode_manager, spawns and configures one player crate per slot, counts down, drops mushrooms
 * and powerup boxes during play, decides the outcome by health or on timeout, then clears the
 * arena and calls Start again. Awake fills the per-player arrays (slots 1 to players, slot 0
 * unused) before Start spawns. Time_RoundStart and Time_RoundEnd are driven by InvokeRepeating
 * once per second. The field won carries the outcome between methods: 0 while playing, 1-4 a
 * winning slot (1 or 3 for a team), 5 a tie and 6 a fail.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;


public class round_manager_mallet : MonoBehaviour {

	public GameObject mushPrefab;
	public GameObject cratePrefab;
	public GameObject malletPrefab;
	public GameObject pulsePrefab;
	public GameObject shieldPrefab;
	public GameObject scorePrefab;

	/// <summary>
	/// Seconds until the next mushroom spawn attempt. Update counts it down, and Time_RoundStart
	/// resets it when the countdown reaches 1.
	/// </summary>
	public float mushTimer;
	/// <summary>
	/// Countdown value. Start sets it to 5 and Time_RoundStart lowers it once per second. It is set
	/// to -1 at GO, and Update needs -1 before it calls DecideWin.
	/// </summary>
	public int roundStartTimer = 5;
	/// <summary>
	/// Cap on "wumpa"-tagged objects before Update spawns another mushroom. CheckMush lowers it
	/// step by step as MushCount rises.
	/// </summary>
	public int maxMush;
	/// <summary>
	/// Mushrooms actually placed this round. It only grows when SpawnMush finds a free spot, and it
	/// drives the silver cadence, the gold choice and the CheckMush thresholds.
	/// </summary>
	public int MushCount;
	/// <summary>
	/// MushCount value at which the next spawned mushroom turns gold. Outside TT_mode it is -1,
	/// which MushCount never equals, so gold then comes only from goldTimer.
	/// </summary>
	public int nextSpecial;

	public GameObject level_base;
	public GameObject level_boxspawn;

	Color[] playerColors;

	public AudioClip sfx_fail;

	/// <summary>
	/// Chooses the knight variant (shields, blocking, no mushroom spawning, TT crates) over the
	/// mallet variant.
	/// </summary>
	public bool isKnight;

	GameObject[] crates;

	/// <summary>
	/// Tick counter for Time_RoundEnd, which decrements it before any check. End_Round sets it to 4
	/// for a tie and 7 otherwise, and DisplayScoreboard or RestartRound can overwrite it.
	/// </summary>
	public int endtimer;
	public bool round_end;
	public int won;
	
	Vector3[] spawnList;
	
	public bool roundStarting;
	public bool roundEnding;
	
	public GameObject[] Character_prefab;
	public GameObject[] countdown_objects;
	public bool[] charAI;

	Collider[] hitColliders;

	public int players;
	public int[] Character;
	public int thisPlayer;
	public bool isLocal;
	bool setUp;

	float powerupTimer;

	public GameObject[] playerObjects;
	public bool[] player_ready;

	float goldTimer;

	public bool passedRound;
	public bool gameEnding;
	public bool isTeamBattle;


	bool AdvActive;

	bool instaFail;
	bool hideCPU;
	bool timerOff;
	public bool medalMode;
	bool crystalMode;
	/// <summary>
	/// Six modifier names copied from the gamemode manager. CheckMod matches them by exact string.
	/// </summary>
	public string[] Arc_Mods = new string[6];
	bool ArcActive;

	GameObject options;

	//NEW MODE
	bool TT_mode;
	/// <summary>
	/// Seconds until the next TT crate attempt.
	/// </summary>
	float crateTimer;
	/// <summary>
	/// TT_Check spawns a TT crate only while fewer than this many "crate"-tagged objects exist.
	/// </summary>
	int maxTTcrates = 5;
	//

	//Sounds
	public AudioClip[] slamSound;
	public AudioClip[] windupSound;
	public AudioClip[] slammingSound;
	public AudioClip[] mushHitSound;
	public AudioClip[] powerSlamSound;
	public AudioClip superPowerSlamSound;
	public AudioClip mushHitGoldSound;

	public Material goldMushMat;
	public Material silverMushMat;
	
	/// <summary>
	/// isLocal is set here, before Start reads it. When no manager exists, players = 0 makes the
	/// player loops in Start, Update and Time_RoundStart skip.
	/// </summary>
	void Awake()
	{
		isLocal = true;
		
		GameObject gamemode_manager = GameObject.Find("gamemode_manager");
		if( !gamemode_manager )
		{
			players = 0;
			Debug.Log("Gamemode manager not found - can't start game!");
			return;
		}
		
		Local_Starter();
	}

	/// <summary>
	/// Linear scan of all six slots using string equality, which is case-sensitive, so only an
	/// exact modifier name matches.
	/// </summary>
	public bool CheckMod(string mod)
	{
		for( int x = 0; x < 6; x++ )
		{
			if( Arc_Mods[x] == mod )
				return true;
		}
		return false;
	}

	/// <summary>
	/// Copies the player count and per-slot character, prefab and AI flags from the manager. Every
	/// slot up to players is marked ready.
	/// </summary>
	void Local_Starter()
	{
		GameObject gamemode_manager = GameObject.Find("gamemode_manager");
		if( !gamemode_manager )
		{
			Debug.Log("Gamemode manager not found - can't start game!");
			return;
		}
		
		players = gamemode_manager.GetComponent<gamemodes>().playerCount;
		playerColors = options_manager.playerColors;

		// Size 5 lets slots 1-4 be indexed directly by player number. Slot 0 is never filled.
		Character_prefab = new GameObject[5];
		Character = new int[5];
		playerObjects = new GameObject[5];
		player_ready = new bool[5];
		charAI = new bool[5];
		thisPlayer = 1;
		
		for(int i=1;i<players+1;i++)
		{
			Character[i] = gamemode_manager.GetComponent<gamemodes>().playerChars[i];
			Character_prefab[i] = gamemode_manager.GetComponent<gamemodes>().playerPrefabs[i];
			charAI[i] = gamemode_manager.GetComponent<gamemodes>().playerAI[i];
			player_ready[i] = true;
		}

		GameObject obj_gui_ready = GameObject.Find("gui_ready");
		Destroy(obj_gui_ready);

		// Scales the announcer source's current volume by the announcer and master settings. Awake
		// runs this once, so the scaling is applied once.
		GetComponent<AudioSource>().volume = GetComponent<AudioSource>().volume * options_manager.announcerVolume * options_manager.masterVolume;
	}
	
	/// <summary>
	/// Rebuilds playerObjects from every "Player"-tagged object, using each one's playerUsing value
	/// as its slot.
	/// </summary>
	void SyncPlayerObjects()
	{
		GameObject[] obj_Crates = GameObject.FindGameObjectsWithTag("Player");
		foreach(GameObject obj_crate in obj_Crates)
		{
			int player = obj_crate.GetComponent<arena_crate_controller>().playerUsing;
			playerObjects[player] = obj_crate;
		}
	}
	
	// Use this for initialization
	void Start () {

		// Start also runs again from Time_RoundEnd for each new round. In networked play it
		// returns early until every slot has reported ready through ReadyUp.
		if(!isLocal)
		{
			for(int i=1;i<players+1;i++)
			{
				if(!player_ready[i]) {return;}
			}
		}
		
		// Puts the arcade timer back to its start for this round, if that display exists.
		GameObject arc_timer = GameObject.Find("gui_arcade_timer");
		if(arc_timer)
		{
			arc_timer.GetComponent<arc_timer>().Reset_Timer();
		}
		
		//Get gamemode manager
		gamemodes gamemode_scr = GameObject.Find("gamemode_manager").GetComponent<gamemodes>();
		GameObject game_timer = GameObject.Find("gui_time");

		// With the timer off, the time display is hidden and DecideWin skips its timeout phase.
		timerOff = gamemode_scr.timerOff;
		if(game_timer && timerOff){game_timer.SetActive(false);}

		// Adventure settings. Item type 2 is crystal mode, 3 is medal mode, and 4 or more is TT
		// mode, which hides the timer, caps crates at 5 and tries the first crate after 3 seconds.
		if(gamemode_scr && gamemode_scr.advActive)
		{
			if(!timerOff){
				int new_time_limit = gamemode_scr.time_limit;
				game_timer.GetComponent<game_timer_new>().RoundLength = new_time_limit;
			}

			if(gamemode_scr.advItemType == 2)
			{
				crystalMode = true;
			}
			else if(gamemode_scr.advItemType == 3)
			{
				medalMode = true;
			}
			else if(gamemode_scr.advItemType >= 4)
			{
				if(game_timer){game_timer.SetActive(false);}
				TT_mode = true;
				maxTTcrates = 5;
				crateTimer = 3;
			}
			
			AdvActive = gamemode_scr.advActive;
			instaFail = gamemode_scr.instaFail;
			hideCPU = gamemode_scr.hideCPU;
		}
		
		// Arcade always forces instaFail, copies its modifiers and hands the arcade clock its
		// time.
		if(gamemode_scr && gamemode_scr.arcActive)
		{
			int new_time_limit = gamemode_scr.time_limit;
			game_timer.GetComponent<game_timer_new>().RoundLength = new_time_limit;
			ArcActive = true;
			instaFail = true;
			
			for(int i=0;i<6;i++)
			{
				Arc_Mods[i] = gamemode_scr.modifiers[i];
			}
			
			GameObject obj_arc = GameObject.Find("gui_arcade_timer");
			if(obj_arc)
			{
				obj_arc.GetComponent<arc_timer>().game_time = gamemode_scr.arc_timer;
			}
		}

		if(gamemode_scr && gamemode_scr.isModBattle)
		{
			for(int i=0;i<6;i++)
			{
				Arc_Mods[i] = gamemode_scr.modifiers[i];
			}
		}

		if(gamemode_scr)
		{
			isTeamBattle = gamemode_scr.isTeamBattle;
		}
		
		// Stops any leftover end-of-round ticking before a new round begins.
		CancelInvoke("Time_RoundEnd");
		roundEnding = false;
		roundStarting = true;
		
		// The first powerup box is tried 5 to 10 seconds into the round.
		powerupTimer = Random.Range(5.0f,10.0f);
		
		if(players > 0)
		{
			for(int i=1;i<players+1;i++)
			{
				// Only empty slots spawn. Time_RoundEnd nulls every slot, so each new round gets
				// fresh crates.
				if(!playerObjects[i])
				{
					// A networked client spawns only its own slot, through Network.Instantiate, so
					// other peers see it.
					if(isLocal || (!isLocal && i == thisPlayer))
					{
						GameObject spawn = GameObject.Find("charspawn"+i);
						if(!isLocal)
						{
							playerObjects[i] = Network.Instantiate( Character_prefab[i], spawn.transform.position, spawn.transform.rotation, 0 ) as GameObject;
						}
						else
						{
							playerObjects[i] = Instantiate(Character_prefab[i], spawn.transform.position, spawn.transform.rotation ) as GameObject;
						}
						
						arena_crate_controller crateController = playerObjects[i].GetComponent<arena_crate_controller>();
						crateController.isLocal = isLocal;
						crateController.isAI = charAI[i];
						
						// Starting Health: arcade gives 30 for mallet and 8 for knight; medal mode
						// gives 0; otherwise mallet gets 60 and knight 15, or 80 and 12 in crystal
						// mode.
						if(gamemode_scr.arcActive)
						{
							if(!isKnight)
							{
								crateController.Health = 30;
							}
							else{crateController.Health = 8;}
						}
						else
						{
							if(medalMode)
							{
								crateController.Health = 0;
								crateController.medalMode = true;
							}
							else
							{
								if(TT_mode)
								{
									crateController.relicMode = true;
								}

								if(!isKnight)
								{
									crateController.Health = 60;
									if(crystalMode){crateController.Health = 80;}
								}
								else
								{
									crateController.Health = 15;
									if(crystalMode){crateController.Health = 12;}
								}
							}
						}
						
						// Default ceiling. It is replaced below only for slots with an advantage.
						crateController.maxHealth = 999;
						
						crateController.SetPlayer(i);
						crateController.isControllable = false;
						crateController.starting = true;
						crateController.malletPrefab = malletPrefab;
						crateController.pulsePrefab = pulsePrefab;
						crateController.isKnight = isKnight;
						playerObjects[i].GetComponent<arena_crate_ai>().isMash = true;
						playerObjects[i].GetComponent<arena_crate_ai>().enabled = false;
						playerObjects[i].GetComponent<arena_crate_ai>().otherPlayers = playerObjects;

						// Advantage scales Health to 50% for slot 4 and 75% for other slots, then
						// floors it. For example, mallet 60 becomes 45 for slots 1-3 and 30 for
						// slot 4; knight 15 becomes 11.25 then 11. maxHealth then equals the new
						// Health.
						if(gamemode_scr.playerAdvantage[i])
						{
							if(i == 4)
							{
								crateController.Health *= 0.5f;
							}
							else
							{
								crateController.Health *= 0.75f;
							}
							crateController.Health = Mathf.Floor(crateController.Health);

							crateController.maxHealth = crateController.Health;
							crateController.maxHealth = Mathf.Floor(crateController.maxHealth);
						}
						
						if(isKnight)
						{
							crateController.shieldPrefab = shieldPrefab;
						}

						//Sounds
						crateController.mushHitSound = mushHitSound[i-1];
						crateController.windupSound = windupSound[i-1];
						crateController.slamSound = slamSound[i-1];
						crateController.slammingSound = slammingSound[i-1];
						crateController.powerSlamSound = powerSlamSound[i-1];
						crateController.superPowerSlamSound = superPowerSlamSound;
						crateController.mushHitGoldSound = mushHitGoldSound;

						if(!isKnight)
						{
							crateController.Mallet_Setup();
						}
						else
						{
							// Blocking is disabled by the NO BLOCKING modifier, or for non-AI
							// slots in crystal mode.
							if(CheckMod("NO BLOCKING") || (crystalMode && !charAI[i]))
							{
								crateController.blockingAllowed = false;
							}
							crateController.Knight_Setup();
						}
					}
				}
			}
		}
		
		//Set up round
		roundStartTimer = 5;
		// The first tick comes one second later. Ticks move the count from 5 through 4, 3, 2 and 1
		// to 0, where control is handed over.
		InvokeRepeating("Time_RoundStart",1.0f,1.0f);

		if(players > 0)
		{
			for(int i=1;i<players+1;i++)
			{
				// Every slot up to players is reactivated and moved back to the spawn point stored
				// on its controller.
				playerObjects[i].SetActive(true);
				playerObjects[i].transform.position = playerObjects[i].GetComponent<arena_crate_controller>().spawn;
				playerObjects[i].transform.rotation = playerObjects[i].GetComponent<arena_crate_controller>().spawnrot;
				
				// MINI SIZE halves scale and raises pitch 1.5 times; BIG SIZE scales by 1.5 and
				// lowers pitch to 0.75. MINI is checked first, so it wins if both are set.
				if(CheckMod("MINI SIZE"))
				{
					Vector3 newScale = new Vector3( playerObjects[i].transform.localScale.x * 0.5f, playerObjects[i].transform.localScale.y * 0.5f, playerObjects[i].transform.localScale.z * 0.5f );
					playerObjects[i].transform.localScale = newScale;
					playerObjects[i].GetComponent<AudioSource>().pitch *= 1.5f;
					playerObjects[i].GetComponent<arena_crate_controller>().voice.pitch *= 1.5f;
				}
				else if(CheckMod("BIG SIZE"))
				{
					Vector3 newScale = new Vector3( playerObjects[i].transform.localScale.x * 1.5f, playerObjects[i].transform.localScale.y * 1.5f, playerObjects[i].transform.localScale.z * 1.5f );
					playerObjects[i].transform.localScale = newScale;
					playerObjects[i].GetComponent<AudioSource>().pitch *= 0.75f;
					playerObjects[i].GetComponent<arena_crate_controller>().voice.pitch *= 0.75f;
				}
				
				if(CheckMod("SCORE STEAL"))
				{
					playerObjects[i].GetComponent<arena_crate_controller>().scoreSteal = true;
				}
				if(CheckMod("SUPER FAST"))
				{
					playerObjects[i].GetComponent<arena_crate_controller>().superFast = true;
				}
				if(CheckMod("LONG STUN"))
				{
					playerObjects[i].GetComponent<arena_crate_controller>().longStun = true;
				}
				if(CheckMod("NO BLINKING"))
				{
					playerObjects[i].GetComponent<arena_crate_controller>().noBlink = true;
				}
			}
		}
		
		// Restarts the round clock and refreshes its display.
		if(game_timer)
		{
			game_timer.GetComponent<game_timer_new>().Start();
			game_timer.GetComponent<game_timer_new>().TimerUpdate();
		}

		// Mushroom state for the round. Integer Random.Range excludes its upper bound, so the
		// first TT gold comes at count 2 or 3.
		MushCount = 0;
		maxMush = 6;
		mushTimer = 5;
		if(!TT_mode)
		{
			nextSpecial = -1;
		}
		else
		{
			nextSpecial = Random.Range(2,4);
		}

		// With three or fewer players, or in arcade, the count starts at 2. The first silver then
		// comes after four spawns (at count 6), and the CheckMush thresholds are reached sooner.
		if(players <= 3 || ArcActive)
		{
			MushCount = 2;
			maxMush = 6;
		}

		// The first forced gold mushroom comes 15 to 20 seconds in.
		goldTimer = Random.Range(15.0f,20.0f);
	}
	
	// Update is called once per frame
	void Update () {

		// Outcome checks only run once the countdown has set -1, and only until a result exists.
		if(players > 0 && roundStartTimer == -1 && !round_end && won == 0)
		{
			DecideWin();
		}
		
		// Mushrooms spawn only in the mallet variant, and this timer runs during the countdown as
		// well.
		if(!isKnight)
		{
			if(mushTimer > 0)
			{
				mushTimer -= Time.deltaTime;
			}
			else
			{
				// Below the cap, a positive multiple of six (6, 12, ...) spawns silver and other
				// counts spawn normal, with a retry in 0.25-0.5 s. At the cap, it waits 0.5-1.5 s.
				// A blocked spawn leaves MushCount unchanged, so the next attempt picks the same
				// type.
				GameObject[] wumpas = GameObject.FindGameObjectsWithTag("wumpa");
				if(wumpas.Length < maxMush)
				{
					if(MushCount > 0 && MushCount%6==0)
					{
						SpawnMush(2);
					}
					else
					{
						SpawnMush(0);
					}
					CheckMush();
					mushTimer = Random.Range(0.25f,0.5f);
				}
				else
				{
					mushTimer = Random.Range(0.5f,1.5f);
				}
			}
			
			// When goldTimer drops to zero or below, one gold mushroom spawns and the timer rearms
			// at 11-15 s, so it keeps cycling all round.
			if(goldTimer > 0)
			{
				goldTimer -= Time.deltaTime;
				if(goldTimer <= 0)
				{
					SpawnMush(1);
					goldTimer = Random.Range(11.0f,15.0f);
				}
			}
		}
		
		PowerupCheck();

		// TT crates are only spawned for the knight variant in TT mode.
		if(TT_mode && isKnight)
		{
			TT_Check();
		}
	}

	/// <summary>
	/// Every 1-4 seconds, adds one TT box if fewer than maxTTcrates "crate"-tagged objects exist.
	/// Every object with that tag counts, not just TT boxes.
	/// </summary>
	void TT_Check()
	{
		if(crateTimer > 0)
		{
			crateTimer -= Time.deltaTime;
		}
		else
		{
			GameObject[] crates = GameObject.FindGameObjectsWithTag("crate");
			
			crateTimer = Random.Range(1.0f, 4.0f);
			
			if(crates.Length < maxTTcrates)
			{
				//SPAWN
				SpawnBox(true);
			}
		}
	}
	
	/// <summary>
	/// After the timer expires, a box spawns only if no "crate_powerup(Clone)" exists and every
	/// "wumpa" object is named "mush(Clone)". Until then the timer stays at zero or below, so the
	/// check repeats every frame.
	/// </summary>
	void PowerupCheck()
	{
		if(powerupTimer > 0)
		{
			powerupTimer -= Time.deltaTime;
		}
		else
		{
			//Don't spawn while a powerup exists
			GameObject ppCheck = GameObject.Find("crate_powerup(Clone)");
			bool ok = true;
			if(!ppCheck)
			{
				GameObject[] wumpas = GameObject.FindGameObjectsWithTag("wumpa");
				foreach(GameObject wump in wumpas)
				{
					if(wump.name != "mush(Clone)")
					{
						ok = false;
					}
				}
			}
			else
			{
				ok = false;
			}

			if(ok)
			{
				SpawnBox();
				// Both boxes are created in this same call, so the existence check above does not
				// stop the second one.
				if(CheckMod("2x POWERUPS"))
				{
					SpawnBox();
				}
				powerupTimer = Random.Range(2.0f,7.0f);
			}
		}
	}
	
	/// <summary>
	/// Creates one powerup box above the arena. With isTT it becomes a scoring TT box instead.
	/// </summary>
	void SpawnBox(bool isTT = false)
	{
		GameObject box;
		//Powerup box roll
		
		float Roll = Random.Range(0.0f,19.0f);
		
		float BR = Random.Range(-4.0f,4.0f);
		
		Vector3 spawnVector = Vector3.one;
		
		Quaternion rot = Quaternion.Euler(0,Random.Range(-180,180),0);
		
		Vector3 A = new Vector3(Roll,0,0);
		Vector3 B = new Vector3(-Roll,0,0);
		
		// A magnitude delta of 0 keeps the offset's length at Roll (0-19) from level_base. BR only
		// changes its direction.
		spawnVector = Vector3.RotateTowards ( A, B, BR, 0.0f );
		
		spawnVector = level_base.transform.position + spawnVector;
		
		spawnVector += new Vector3(0,11,0);
		
		box = Instantiate( cratePrefab, spawnVector, rot ) as GameObject;
		box.GetComponent<crate_powerup>().reference = false;
		box.GetComponent<crate_powerup>().isDing = true;

		if(isTT)
		{
			// Integer Random.Range(1,4) gives 1, 2 or 3. The new name no longer matches
			// "crate_powerup(Clone)", so TT boxes do not block PowerupCheck.
			box.GetComponent<crate_powerup>().Set_TT(Random.Range(1,4));
			box.GetComponent<crate_powerup>().isScore = true;
			box.name = "crate_powerup_TT";
		}

		if(CheckMod("MINI CRATES"))
		{
			box.transform.localScale = new Vector3(box.transform.localScale.x * 0.5f, box.transform.localScale.y * 0.5f, box.transform.localScale.z * 0.5f);
		}
		else if(CheckMod("BIG CRATES"))
		{
			box.transform.localScale = new Vector3(box.transform.localScale.x * 1.5f, box.transform.localScale.y * 1.5f, box.transform.localScale.z * 1.5f);
		}

		// Scales the box sound by the sfx and master volume settings.
		box.GetComponent<AudioSource>().volume = box.GetComponent<AudioSource>().volume * options_manager.sfxVolume * options_manager.masterVolume;
	}
	
	/// <summary>
	/// target_type 0 is a normal mushroom, 1 forces gold and 2 makes silver. Placement uses the
	/// same random offset as SpawnBox, at 10.4 units up.
	/// </summary>
	public void SpawnMush(int target_type)
	{
		GameObject mush;
		
		Vector3 spawnVector = Vector3.one;
		Quaternion rot = Quaternion.identity;
		
		float Roll = Random.Range(0.0f,19.0f);
		float BR = Random.Range(-4.0f,4.0f);
		
		spawnVector = Vector3.RotateTowards( new Vector3(Roll,0,0), new Vector3(-Roll,0,0),BR, 0.0f );
		
		spawnVector = level_base.transform.position + spawnVector;
		spawnVector += new Vector3(0,10.4f,0);
		
		bool canSpawn = false;
		// Within a radius of 2, any collider tagged other than "Floor" or "Untagged" blocks the
		// spawn. The call then does nothing, and MushCount does not grow.
		hitColliders = Physics.OverlapSphere(spawnVector,2.0f);
		if(hitColliders.Length > 0)
		{
			bool hasHitDecorative = false;
			for(int i = 0;i < hitColliders.Length;i++)
			{
				if(hitColliders[i].tag != "Floor" && hitColliders[i].tag != "Untagged")
				{
					hasHitDecorative = true;
				}
			}
			
			if(!hasHitDecorative)
			{
				canSpawn = true;
			}
		}
		else
		{
			canSpawn = true;
		}
		
		if(canSpawn)
		{
		
			mush = Instantiate( mushPrefab, spawnVector, rot ) as GameObject;

			// Gold when the count reaches nextSpecial or it is forced. In TT mode, nextSpecial
			// then moves 2 or 3 spawns ahead.
			if(MushCount == nextSpecial || target_type == 1)
			{
				mush.GetComponent<MeshRenderer>().material = goldMushMat;
				mush.GetComponent<mush_object>().isGold = true;

				if(TT_mode)
				{
					nextSpecial = MushCount + Random.Range(2,4);
				}
			}

			// Applied after the gold step, so the silver material replaces gold when both apply.
			if(target_type == 2)
			{
				mush.GetComponent<MeshRenderer>().material = silverMushMat;
				mush.GetComponent<mush_object>().isSilver = true;
			}

			// Crystal mode or the QUICK MUSHROOMS modifier shortens each mushroom's lifeTimer to
			// 2.5.
			if(crystalMode || CheckMod("QUICK MUSHROOMS"))
			{
				mush.GetComponent<mush_object>().lifeTimer = 2.5f;
			}

			mush.GetComponent<AudioSource>().volume = mush.GetComponent<AudioSource>().volume * options_manager.sfxVolume * options_manager.masterVolume;

			MushCount++;
		}
	}
	
	/// <summary>
	/// Lowers the cap by at most one step per call: 6 to 5 past 20, 5 to 4 past 35, 4 to 3 past 50.
	/// Each step needs the previous cap, so a count of 36 with a cap of 6 drops to 5 now and to 4
	/// on the next call.
	/// </summary>
	void CheckMush()
	{
		if(MushCount > 20 && maxMush == 6)
		{
			maxMush = 5;
		}
		else if(MushCount > 35 && maxMush == 5)
		{
			maxMush = 4;
		}
		else if(MushCount > 50 && maxMush == 4)
		{
			maxMush = 3;
		}
	}
	
	/// <summary>
	/// Shows the absolute score above target_player's crate, tinted with player's color. The target
	/// slot must hold a crate.
	/// </summary>
	public void SpawnScore(int player, int score, int target_player)
	{
		score = Mathf.Abs(score);
		GameObject newScore = Instantiate(scorePrefab, playerObjects[target_player].transform.position, Quaternion.identity) as GameObject;
		newScore.GetComponent<score_pop>().Set_Text( score.ToString(), options_manager.playerColors[player] );
	}
	
	/// <summary>
	/// Two phases. The first is a timeout verdict once the round clock reaches zero. The second is
	/// a knockout check, where a Health of zero or below counts as dead, skipped in medal mode or
	/// once the round has ended.
	/// </summary>
	void DecideWin()
	{	
		GameObject game_time_object = GameObject.Find("gui_time");
		if(!timerOff && game_time_object.GetComponent<game_timer_new>().RoundTime <= 0)
		{
			//TIMEOUT!
			GameObject gamemode_manager = GameObject.Find("gamemode_manager");
			// In adventure with an item goal (outside medal mode), running out of time is a fail
			// and the time-out announcement is queued.
			if(gamemode_manager && AdvActive && !medalMode && gamemode_manager.GetComponent<gamemodes>().advItemType != 0)
			{
				won = 6;
				GetComponent<AudioSource>().clip = char_info.ann_time_out[Random.Range(0,char_info.ann_time_out.Length)];
				GetComponent<AudioSource>().PlayDelayed(1.0f);
				End_Round(won,false);
				return;
			}
		
			// One entry per slot 1-4. An empty slot counts as 999 so it never has the lowest
			// value, or 0 in medal mode so it never has the highest.
			List<float> healthy = new List<float>();
			
			for(int i=1;i<5;i++)
			{
				if(playerObjects[i])
				{
					healthy.Add( playerObjects[i].GetComponent<arena_crate_controller>().Health );
				}
				else if(medalMode)
				{
					healthy.Add(0);
				}
				else
				{
					healthy.Add( 999 );
				}
			}

			if(!isTeamBattle)
			{
				// After sorting, non-medal play is won by the lowest Health and medal play by the
				// highest. For example, 12, 30, 45, 999 gives the slot with 12. Two equal extremes
				// make a tie (5), which adventure or arcade turn into a fail.
				healthy.Sort();
				
				if((!medalMode && healthy[0] == healthy[1]) || (medalMode && healthy[2] == healthy[3]))
				{
					won = 5;
					if(AdvActive || ArcActive)
					{
						won = 6;
						End_Round(won,false);
						Debug.Log("TIMEOUT - FAIL");
						return;
					}
				}
				else
				{
					int target = 0;
					if(medalMode)
					{
						target = 3;
					}

					// If more than one slot matches the target value, the highest-numbered slot
					// wins.
					for(int i=1;i<5;i++)
					{
						if(playerObjects[i] && playerObjects[i].GetComponent<arena_crate_controller>().Health == healthy[target])
						{
							won = i;
						}
					}
				}
			}
			else
			{
				// This list is unsorted here, so entries 0-1 are slots 1-2 and entries 2-3 are
				// slots 3-4. Without medals the lower sum wins: 20+25=45 against 30+40=70 gives
				// team 1. With medals the higher sum wins, and equal medal sums are a fail.
				if(!medalMode)
				{
					if( healthy[0] + healthy[1] < healthy[2] + healthy[3] )
					{
						won = 1;
					}
					else if( healthy[0] + healthy[1] > healthy[2] + healthy[3] )
					{
						won = 3;
					}
					else
					{
						won = 5;
						if(AdvActive || ArcActive)
						{
							won = 6;
							End_Round(won,false);
							Debug.Log("TIMEOUT - FAIL");
							return;
						}
					}
				}
				else
				{
					if( healthy[0] + healthy[1] > healthy[2] + healthy[3] )
					{
						won = 1;
					}
					else if( healthy[0] + healthy[1] < healthy[2] + healthy[3] )
					{
						won = 3;
					}
					else
					{
						won = 6;
						End_Round(won,false);
						Debug.Log("TIMEOUT - FAIL");
						return;
					}
				}
			}
			
			// Maps a slot number to its team code: slots 1-2 become 1 and slots 3-4 become 3.
			if(isTeamBattle)
			{
				if(won == 2)
				{
					won = 1;
				}
				else if(won == 4)
				{
					won = 3;
				}
				
				// In arcade, or in adventure with an item goal, a team-3 result is turned into a
				// fail.
				if(won == 3)
				{
					if(ArcActive || (AdvActive && gamemode_manager.GetComponent<gamemodes>().advItemType != 0))
					{
						won = 6;
						End_Round(won,false);
						Debug.Log("TIMEOUT - FAIL");
						return;
					}
				}
			}
			
			round_end = true;
			
			Debug.Log("TIMEOUT - WON: " + won);
			End_Round(won,true);
		}
		
		// Every slot at zero or below is marked dead and written to won, so with one death won
		// holds that slot. Empty slots count as 999.
		if(!round_end && !medalMode)
		{
			float[] healthy = new float[5];
			bool[] dead = new bool[5];
			int deadPlayers = 0;

			gamemodes gamemode_scr = GameObject.Find("gamemode_manager").GetComponent<gamemodes>();

			for(int i=1;i<5;i++)
			{
				if(!playerObjects[i])
				{
					healthy[i] = 999;
				}
				else
				{
					healthy[i] = playerObjects[i].GetComponent<arena_crate_controller>().Health;
				}
				
				if(healthy[i] <= 0)
				{
					dead[i] = true;
					won = i;
					deadPlayers++;
				}
			}
			
			// In arcade, or in adventure with an item goal, a death in slots 2-4 (3-4 in team
			// play) ends the round as a fail.
			if((AdvActive || ArcActive) && (( isTeamBattle && (dead[3] || dead[4])) || (!isTeamBattle && (dead[2] || dead[3] || dead[4]))) )
			{
				if(AdvActive)
				{
					if(gamemode_scr.advItemType != 0)
					{
						won = 6;
						End_Round(won, false);
						return;
					}
				}
				else
				{
					won = 6;
					End_Round(won, false);
					return;
				}
			}

			// Two or more slots at zero in the same frame end the round as a tie.
			if(deadPlayers >= 2)
			{
				Debug.Log("TIE! IN MALLET MASH?!");
				won = 5;

				End_Round(won,false);
			}
			else if(deadPlayers == 1)
			{
				if(isTeamBattle)
				{
					if(won == 2)
					{
						won = 1;
					}
					else if(won == 4)
					{
						won = 3;
					}
				}
				
				End_Round(won, false);
			}
		}
	}

	/// <summary>
	/// Marks one slot ready. Start waits for every slot to be ready when not local.
	/// </summary>
	void ReadyUp(int play)
	{
		player_ready[play] = true;
	}
	
	/// <summary>
	/// Finalizes result into won, plays the announcer, sets each crate's end state and starts
	/// Time_RoundEnd unless a non-arcade fail hands over to the fail menu.
	/// </summary>
	void End_Round(int result, bool timeout)
	{
		gamemodes gamemode_scr = GameObject.Find("gamemode_manager").GetComponent<gamemodes>();

		won = result;
		
		// In adventure with a score limit (item type 0), a win by any slot other than 1 that would
		// reach the limit becomes a fail. For example, with a limit of 3, slot 2 at score 2 gives
		// 2+1 >= 3.
		if(AdvActive && won != 1 && won != 5 && won != 6)
		{
			if(gamemode_scr.advItemType == 0 && gamemode_scr.playerScore[result] + 1 >= gamemode_scr.score_limit)
			{
				won = 6;
			}
		}
		
		if(won == 6)
		{
			gamemode_scr.ResetScore();
		}
		
		round_end = true;
		
		// Time_RoundEnd decrements first, so 7 reaches the tick-4 steps on its third call, while a
		// tie starting at 4 moves straight on to 3.
		if(won == 5)
		{
			endtimer = 4;
		}
		else if(won == 6)
		{
			endtimer = 7;
		}
		else
		{
			endtimer = 7;
		}
		
		// The character clip is indexed by the winner's character (minus one) and costume. Teams
		// get clip 0 for slots 1-2 and clip 1 otherwise.
		if(won < 5 && !ArcActive)
		{
			int character = Character[won] - 1;

			if(!isTeamBattle)
			{
				GetComponent<AudioSource>().clip = char_info.ann_character[ character, gamemode_scr.playerCostumes[won] ];
			}
			else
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
		else if(won == 5)
		{
			GetComponent<AudioSource>().clip = char_info.ann_tie;
			GetComponent<AudioSource>().PlayDelayed(1.0f);
		}
		else if(won == 6)
		{
			// In adventure, the fail line is skipped once the round clock has hit zero, which
			// leaves the time-out clip queued by DecideWin. With the timer off it plays.
			GameObject game_time_object = GameObject.Find("gui_time");
			if(!AdvActive || (AdvActive && !timerOff && game_time_object.GetComponent<game_timer_new>().RoundTime > 0))
			{
				GetComponent<AudioSource>().clip = char_info.ann_fail[Random.Range(0,char_info.ann_fail.Length)];
				GetComponent<AudioSource>().PlayDelayed(0.5f);
			}

			if(AdvActive && timerOff)
			{
				GetComponent<AudioSource>().clip = char_info.ann_fail[Random.Range(0,char_info.ann_fail.Length)];
				GetComponent<AudioSource>().PlayDelayed(0.5f);
			}

			countdown_objects[4].SetActive(true);

			if(!ArcActive)
			{
				gamemode_scr.FailMenu_Starter();
			}
		}
		
		if(ArcActive && won == 1)
		{
			GetComponent<AudioSource>().clip = char_info.ann_win_one[Random.Range(0,char_info.ann_win_one.Length)];
			GetComponent<AudioSource>().PlayDelayed(1.0f);
		}

		if(AdvActive && won == 1)
		{
			if(gamemode_scr.advItemType > 0)
			{
				GetComponent<AudioSource>().clip = char_info.ann_win_one[Random.Range(0,char_info.ann_win_one.Length)];
				GetComponent<AudioSource>().PlayDelayed(1.0f);
			}

			// Medal result: the Health of slot 1 (plus slot 2 in teams) is compared with the
			// arena's first medal goal. Meeting it stores the total as slot 1's score; missing it
			// runs the fail path.
			if(medalMode)
			{
				int player = 1;
				int total = (int)playerObjects[player].GetComponent<arena_crate_controller>().Health;
				if(isTeamBattle)
				{
					player = 2;
					total += (int)playerObjects[player].GetComponent<arena_crate_controller>().Health;
				}

				if(total >= arena_info.medal_goals[gamemode_scr.arena,0])
				{
					gamemode_scr.playerScore[1] = total;
					won = 1;
				}
				else
				{
					GetComponent<AudioSource>().clip = char_info.ann_fail[Random.Range(0,char_info.ann_fail.Length)];
					GetComponent<AudioSource>().PlayDelayed(0.5f);

					countdown_objects[4].SetActive(true);
					
					gamemode_scr.FailMenu_Starter();
					won = 6;
					gamemode_scr.ResetScore();
				}
			}
		}
		
		// These loops only act on a timeout or a fail. Every non-winning slot loses control, is
		// reset and starts dying over 20 ticks. On a fail, every slot other than 1 is also flagged
		// winning.
		if(!isTeamBattle)
		{
			for(int i=1;i<players+1;i++)
			{
				if(timeout || won == 6)
				{
					if(playerObjects[i] && i != won)
					{
						playerObjects[i].GetComponent<arena_crate_controller>().isControllable = false;
						playerObjects[i].GetComponent<arena_crate_controller>().Reset();
						
						if(won != 6)
						{
							playerObjects[i].GetComponent<arena_crate_controller>().death_timer = 20;
							playerObjects[i].GetComponent<arena_crate_controller>().dying = true;
						}
						else
						{
							playerObjects[i].GetComponent<arena_crate_controller>().death_timer = 20;
							playerObjects[i].GetComponent<arena_crate_controller>().dying = true;

							if(i != 1)
							{
								playerObjects[i].GetComponent<arena_crate_controller>().winning = true;
							}
						}
					}
				}
			}
		}
		else
		{
			// In team play a tie kills everyone, a fail kills slots 1-2 and lets 3-4 win, and any
			// other result marks every slot dying, with the winning pair also flagged winning.
			for(int i=1;i<players+1;i++)
			{
				if(timeout || won == 6)
				{
					if(playerObjects[i])
					{
						playerObjects[i].GetComponent<arena_crate_controller>().isControllable = false;
						playerObjects[i].GetComponent<arena_crate_controller>().Reset();
						if(won == 5)
						{
							playerObjects[i].GetComponent<arena_crate_controller>().death_timer = 20;
							playerObjects[i].GetComponent<arena_crate_controller>().dying = true;
						}
						else if(won == 6)
						{
							if(i == 1 || i == 2)
							{
								playerObjects[i].GetComponent<arena_crate_controller>().death_timer = 20;
								playerObjects[i].GetComponent<arena_crate_controller>().dying = true;
							}
							else
							{
								playerObjects[i].GetComponent<arena_crate_controller>().winning = true;
							}
						}
						else
						{
							playerObjects[i].GetComponent<arena_crate_controller>().death_timer = 20;
							playerObjects[i].GetComponent<arena_crate_controller>().dying = true;

							if(won == 1)
							{
								if(i == 1 || i == 2)
								{
									playerObjects[i].GetComponent<arena_crate_controller>().winning = true;
									continue;
								}
							}

							if(won == 3)
							{
								if(i == 3 || i == 4)
								{
									playerObjects[i].GetComponent<arena_crate_controller>().winning = true;
								}
							}
						}
					}
				}
			}
		}
	
		// For a real winner, the winning slot or team freezes with ignoreDeath, and the rest start
		// dying, also with ignoreDeath.
		if(won != 5 && won != 6)
		{
			if(!isTeamBattle)
			{
				if(playerObjects[won])
				{
					playerObjects[won].GetComponent<arena_crate_controller>().isControllable = false;
					playerObjects[won].GetComponent<arena_crate_controller>().Reset();
					playerObjects[won].GetComponent<arena_crate_controller>().winning = true;
					playerObjects[won].GetComponent<arena_crate_controller>().ignoreDeath = true;
				}
				
				for(int i=1;i<5;i++)
				{
					if(playerObjects[i] && i != won)
					{
						playerObjects[i].GetComponent<arena_crate_controller>().isControllable = false;
						playerObjects[i].GetComponent<arena_crate_controller>().dying = true;
						playerObjects[i].GetComponent<arena_crate_controller>().death_timer = 20;
						playerObjects[i].GetComponent<arena_crate_controller>().ignoreDeath = true;
					}
				}
			}
			else
			{
				if(won == 1)
				{
					for(int i=1;i<3;i++)
					{
						if(playerObjects[i])
						{
							playerObjects[i].GetComponent<arena_crate_controller>().isControllable = false;
							playerObjects[i].GetComponent<arena_crate_controller>().Reset();
							playerObjects[i].GetComponent<arena_crate_controller>().winning = true;
							playerObjects[i].GetComponent<arena_crate_controller>().ignoreDeath = true;
						}
					}
					
					for(int i=3;i<5;i++)
					{
						if(playerObjects[i])
						{
							playerObjects[i].GetComponent<arena_crate_controller>().isControllable = false;
							playerObjects[i].GetComponent<arena_crate_controller>().dying = true;
							playerObjects[i].GetComponent<arena_crate_controller>().death_timer = 20;
							playerObjects[i].GetComponent<arena_crate_controller>().ignoreDeath = true;
						}
					}
				}
				else
				{
					for(int i=3;i<5;i++)
					{
						if(playerObjects[i])
						{
							playerObjects[i].GetComponent<arena_crate_controller>().isControllable = false;
							playerObjects[i].GetComponent<arena_crate_controller>().Reset();
							playerObjects[i].GetComponent<arena_crate_controller>().winning = true;
							playerObjects[i].GetComponent<arena_crate_controller>().ignoreDeath = true;
						}
					}
					
					for(int i=1;i<3;i++)
					{
						if(playerObjects[i])
						{
							playerObjects[i].GetComponent<arena_crate_controller>().isControllable = false;
							playerObjects[i].GetComponent<arena_crate_controller>().dying = true;
							playerObjects[i].GetComponent<arena_crate_controller>().death_timer = 20;
							playerObjects[i].GetComponent<arena_crate_controller>().ignoreDeath = true;
						}
					}
				}
			}
		}
		
		if(won == 6)
		{
			gamemode_scr.fail_count++;
		}
		
		// Every result except a non-arcade fail keeps ticking here. A non-arcade fail is continued
		// by the fail menu, or later by RestartRound.
		if(won != 6 || (ArcActive && won == 6))
		{
			InvokeRepeating("Time_RoundEnd",1.0f,1.0f);
		}
	}
	
	/// <summary>
	/// Called once per second from Start. Counts 3, 2 and 1 announce and show
	/// countdown_objects[0-2]. At 1 the first mushroom is rescheduled 0.25-0.75 s ahead.
	/// </summary>
	void Time_RoundStart()
	{
		roundStartTimer -= 1;
		Debug.Log("COUNTDOWN: " + roundStartTimer);
		AudioSource ann = gameObject.GetComponent<AudioSource>();
		
		if(roundStartTimer == 3)
		{
			ann.clip = char_info.ann_3;
			countdown_objects[0].SetActive(true);
			GetComponent<AudioSource>().Play();
		}
		else if(roundStartTimer == 2)
		{
			ann.clip = char_info.ann_2;
			countdown_objects[1].SetActive(true);
			GetComponent<AudioSource>().Play();
		}
		else if(roundStartTimer == 1)
		{
			ann.clip = char_info.ann_1;
			countdown_objects[2].SetActive(true);
			GetComponent<AudioSource>().Play();
			mushTimer = Random.Range(0.25f,0.75f);
		}
		else if(roundStartTimer == 0)
		{
			// -1 enables DecideWin in Update. Control and AI are handed to every existing crate,
			// and the repeat stops.
			roundStartTimer = -1;
			for(int i=1;i<players+1;i++)
			{
				if(playerObjects[i])
				{
					playerObjects[i].GetComponent<arena_crate_controller>().GainControl();
					playerObjects[i].GetComponent<arena_crate_ai>().enabled = true;
				}
			}
			Debug.Log("GO!");
			ann.clip = char_info.ann_go;
			GetComponent<AudioSource>().Play();
			countdown_objects[3].SetActive(true);
			roundStarting = false;
			CancelInvoke("Time_RoundStart");
		}
	}

	/// <summary>
	/// Returns the raw modifier name in one of the six slots (0-5).
	/// </summary>
	public string Call_Mod(int type)
	{
		return Arc_Mods[type];
	}
	
	/// <summary>
	/// Once-per-second wind-down. Tick 4 plays win or fail sounds and shows the scoreboard, tick 6
	/// ends the scoreboard while gameEnding is set, tick 1 raises roundEnding, and tick 0 quits,
	/// advances arcade, or resets the round and calls Start.
	/// </summary>
	void Time_RoundEnd()
	{
		gamemodes gamemode_scr = GameObject.Find("gamemode_manager").GetComponent<gamemodes>();

		endtimer--;
		AudioSource ann = gameObject.GetComponent<AudioSource>();

		// In arcade, a real win marks the game as ending at tick 5.
		if(endtimer == 5 && won != 5 && won != 6 && !gameEnding && ArcActive)
		{
			gameEnding = true;
		}

		if(endtimer == 4 && won == 6 && !gameEnding)
		{
			ann.clip = sfx_fail;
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
				playerObjects[won].GetComponent<arena_crate_controller>().Win_Sound();
			}
			else
			{
				if(playerObjects[1])
				{
					playerObjects[1].GetComponent<arena_crate_controller>().Win_Sound();
				}
				else if(playerObjects[2])
				{
					playerObjects[2].GetComponent<arena_crate_controller>().Win_Sound();
				}
			}
		}

		// If the scoreboard reports the game is over, the count jumps back up: to 10, or to 5 with
		// an item goal. gameEnding then makes tick 0 quit the arena.
		if(endtimer == 4 && won != 5 && won != 6 && !gameEnding)
		{
			bool scoreboardExit = false;
			
			if(!isTeamBattle)
			{
				if(playerObjects[won])
				{
					playerObjects[won].GetComponent<arena_crate_controller>().Win_Sound();
				}
			}
			else
			{
				if(won == 1)
				{
					if(playerObjects[1])
					{
						playerObjects[1].GetComponent<arena_crate_controller>().Win_Sound();
					}
					else if(playerObjects[2])
					{
						playerObjects[2].GetComponent<arena_crate_controller>().Win_Sound();
					}
				}
				else if(won == 3)
				{
					if(playerObjects[3])
					{
						playerObjects[3].GetComponent<arena_crate_controller>().Win_Sound();
					}
					else if(playerObjects[4])
					{
						playerObjects[4].GetComponent<arena_crate_controller>().Win_Sound();
					}
				}
			}
			
			scoreboardExit = gamemode_scr.DisplayScoreboard(won);
			if(scoreboardExit)
			{
				endtimer = 10;
				if(gamemode_scr.advItemType > 0)
				{
					endtimer = 5;
				}
				gameEnding = true;
			}
		}
		
		if(endtimer == 6 && gameEnding)
		{
			gamemode_scr.Scoreboard_End();
		}
		
		if(endtimer == 1)
		{
			roundEnding = true;
		}
		
		// Arcade hands off to arcade progress with the win flag and returns before any cleanup.
		if(endtimer == 0)
		{
			if(ArcActive)
			{
				if(won == 1)
				{
					gamemode_scr.Arcade_Progress(true);//Progress to next round
				}
				else{gamemode_scr.Arcade_Progress(false);}
				return;
			}
			
			// Hides the fail display that End_Round may have shown.
			countdown_objects[4].SetActive(false);
			
			if(gameEnding)
			{
				gamemode_scr.QuitArena();
				return;
			}

			gamemode_scr.RoundTransition();

			won = 0;
			round_end = false;

			// Only the local game or the server clears the scoreboard and destroys "crate"
			// objects.
			if(isLocal || Network.isServer) //Server destroys all crates!
			{
				gamemode_scr.FlushScoreboard();
				
				crates = GameObject.FindGameObjectsWithTag("crate");
				foreach(GameObject crate in crates)
				{
					Destroy(crate);
				}
			}
			
			// Each crate is reset and destroyed, locally or through the network. The slot is
			// nulled so Start spawns a new one.
			for(int i=1;i<players+1;i++)
			{
				if(playerObjects[i])
				{
					playerObjects[i].GetComponent<arena_crate_controller>().Reset();
					if(isLocal)
					{
						Destroy(playerObjects[i]);
					}
					else
					{
						Network.Destroy(playerObjects[i].GetComponent<NetworkView>().viewID);
					}
					playerObjects[i] = null;
				}
			}
			
			// Clears any leftover player crates, mushrooms and explosions so the next round starts
			// empty.
			GameObject[] playerCrates = GameObject.FindGameObjectsWithTag("Player");
			foreach(GameObject crate in playerCrates)
			{
				Destroy(crate);
			}

			GameObject[] wumpas = GameObject.FindGameObjectsWithTag("wumpa");
			foreach(GameObject wumpa in wumpas)
			{
				Destroy(wumpa);
			}

			GameObject[] explosions = GameObject.FindGameObjectsWithTag("explosion");
			foreach(GameObject explosion in explosions)
			{
				Destroy(explosion);
			}

			GameObject gimmick_manager = GameObject.Find("gimmick_manager");
			if(gimmick_manager)
			{
				gimmick_manager.GetComponent<gimmick_manager>().Reset();
			}
			
			Debug.Log("Round ended.");
			passedRound = true;
			round_end = false;

			// Begins the next round in place with a fresh countdown, using the same flow as the
			// first round.
			Start();
		}
	}
	
	/// <summary>
	/// Resets scores and marks a fail. endtimer 1 makes the first Time_RoundEnd tick reach 0, which
	/// clears the arena and restarts; any running countdown is cancelled.
	/// </summary>
	public void RestartRound()
	{
		GameObject gamemode_manager = GameObject.Find("gamemode_manager");
		gamemode_manager.GetComponent<gamemodes>().ResetScore();
		won = 6;
		endtimer = 1;
		roundEnding = true;
		InvokeRepeating("Time_RoundEnd",1.0f,1.0f);
		CancelInvoke("Time_RoundStart");
	}
}
