/*
 * Runs one boss round against the oxide boss for local play. It reads player, character and mode
 * settings from the gamemode_manager object, spawns the player character or team pair, counts down
 * and spawns balls at two spawn points. It also prepares the two rocket launchers, decides the
 * outcome each frame, and counts down to a restart, the next arcade stage or leaving the arena.
 * Start is both the Unity entry point and the restart call at the end of Time_RoundEnd, so it
 * cancels the invokes it will set up again. The field won carries the outcome: 0 while playing, 1
 * when player 1's side beats the boss, 6 on failure, and 5 handled as a tie.
 */
using UnityEngine;
using UnityEngine.UI;

public class game_manager_boss_oxide : MonoBehaviour {
	public GameObject ballPrefab;
	public GameObject[] ball_spawns;
	public GameObject[] barriers;
	/// <summary>
	/// Seconds until Update next tries to spawn a ball; counts down by frame time and is refilled
	/// after each attempt.
	/// </summary>
	public float ballTimer;
	/// <summary>
	/// Cap on crate-tagged objects alive at once before Update spawns another ball; CheckBalls
	/// raises it as BallCount grows.
	/// </summary>
	public int maxBalls;
	public int BallCount;
	/// <summary>
	/// Value of BallCount at which the next spawned ball gets a special type.
	/// </summary>
	public int nextSpecial;
	/// <summary>
	/// Countdown in whole seconds driven by Time_RoundStart; -1 marks the round as live and lets
	/// Update call DecideWin.
	/// </summary>
	public int roundStartTimer = 5;
	public AudioClip sfx_fail;
	
	GameObject[] crates;
	/// <summary>
	/// Seconds left in the end-of-round sequence run by Time_RoundEnd: 7 after a win or fail, 4
	/// after a tie, 1 after RestartRound.
	/// </summary>
	public int endtimer;
	
	public bool round_end;
	
	/// <summary>
	/// Health given to each spawned player; the arcade path lowers it to 8 before the spawn loop
	/// reads it.
	/// </summary>
	public float maxHealth = 15f;
	/// <summary>
	/// Replaces player 1's max health when the advanced mode's health cap is on.
	/// </summary>
	float maxHealthAdvCap = 14f;
	/// <summary>
	/// Six arcade modifier names copied from the gamemode manager; CheckMod scans them by exact
	/// string match.
	/// </summary>
	public string[] Arc_Mods = new string[6];
	public int won;
	
	Vector3[] spawnList;
	
	public bool roundStarting;
	public bool roundEnding;
	
	//player stuff
	public GameObject[] Character_prefab;
	public GameObject ball_prefab;
	public GameObject[] countdown_objects;
	public bool[] charAI;
	Collider[] hitColliders;
	
	public int players;
	public int[] Character; //holds character ID from character select
	public int thisPlayer;
	
	//network tracking
	public bool isLocal;
	
	bool setUp = false;
	
	//powerups!
	float powerupTimer;
	
	public GameObject[] playerObjects; //holds player object (script access)
	
	/// <summary>
	/// Indexed by player slot 1 to 4 like the other per-player arrays; slot 0 is never filled.
	/// </summary>
	public bool[] player_ready;
	
	private bool goalFixDone;
	
	public bool gameEnding;
	
	//boss!!
	public GameObject bossObject;
	public arena_balls_controller bossCont;
	public GameObject[] launchers;
	/// <summary>
	/// Chooses between the two setups of this fight: true spawns at spawns 0 and 1 with tower
	/// attacks and the boss lifebar, false spawns at spawns 2 and 3 with flight in a narrow X range
	/// and hides the lifebar.
	/// </summary>
	public bool checkpoint = true;
	
	public bool isTeamBattle;
	
	//arcade stuff
	private int lastBarrier = 1;
	private bool ArcActive = false;
	private bool AdvActive = false;
	GameObject options;
	
	bool instaFail = false;
	bool hideCPU = false;
	bool invinCPU = false;
	bool maxHealthCap = false;
	bool constantBalls = false;
	
	//advanced modes
	bool gemMode = false;
	bool encoreMode = false;
	bool TT_mode = false;
	
	public Transform[] spawns;
	
	public GameObject bossObject_phase1;
	public GameObject oxide_lifebar;
	
	void Awake () {
		//local worlds only!!
		isLocal = true;
		// Without gamemode_manager, players stays 0, so Update never decides a winner.
		GameObject gamemode_obj = GameObject.Find("gamemode_manager"); if(!gamemode_obj){ players = 0; Debug.Log("Gamemode manager not found - can't start game!"); return; } //no gamemode manager found
		Local_Starter();
	}
	
	/// <summary>
	/// True when any of the six slots equals mod exactly; empty slots never match a non-null name.
	/// </summary>
	bool CheckMod (string mod) {
		for (int i=0; i<6; i++) {
			if (Arc_Mods[i] == mod)
				return true;
		}
		return false;
	}
	
	/// <summary>
	/// Copies each slot's character ID, prefab and AI flag from the gamemode manager for slots 1 to
	/// players. The arrays are sized 5, so slots 1 to 4 fit and slot 0 stays empty. It also removes
	/// the ready GUI and scales the announcer AudioSource by announcer and master volume.
	/// </summary>
	void Local_Starter () {
		GameObject gamemode_obj = GameObject.Find("gamemode_manager"); if(!gamemode_obj){ Debug.Log("Gamemode manager not found - can't start game!"); return; } 
		players = gamemode_obj.GetComponent<gamemodes>().playerCount;
		
		Character_prefab = new GameObject[5];
		Character = new int[5];
		playerObjects = new GameObject[5];
		player_ready = new bool[5];
		charAI = new bool[5];
		
		thisPlayer = 1;
		
		for (int i=1; i<(players+1); i++) {
			Character[i] = gamemode_obj.GetComponent<gamemodes>().playerChars[i];
			Character_prefab[i] = gamemode_obj.GetComponent<gamemodes>().playerPrefabs[i];
			charAI[i] = gamemode_obj.GetComponent<gamemodes>().playerAI[i];
			player_ready[i] = true;
		}
		
		GameObject rGUI = GameObject.Find("gui_ready"); DestroyObject(rGUI);
		
		GetComponent<AudioSource>().volume = GetComponent<AudioSource>().volume * options_manager.announcerVolume * options_manager.masterVolume;
	}
	
	/// <summary>
	/// Rebuilds playerObjects from Player-tagged objects, keyed by each controller's playerUsing
	/// slot.
	/// </summary>
	void SyncPlayerObjects () {
		GameObject[] thePlayers = GameObject.FindGameObjectsWithTag("Player");
		for (int i=0; i<thePlayers.Length; i++) {
			int ID = thePlayers[i].GetComponent<arena_balls_controller>().playerUsing; //the world (1, 2, 3, or 4)
			playerObjects[ID] = thePlayers[i];
		}
	}
	
	/// <summary>
	/// Applies mode settings from the gamemode manager, spawns missing player characters, sets
	/// launcher modifiers and starts the countdown. Order matters: the advanced and arcade blocks
	/// set health and boss values before the spawn loop reads maxHealth, and CheckMod depends on
	/// Arc_Mods being copied first.
	/// </summary>
	void Start () {
		//disable controls and wait on everyone
		if (!isLocal) {
			for (int i=1; i<(players+1); i++) {
				if (!player_ready[i]) {
					return;
				}
			}
		}
		
		GameObject gUI_arc = GameObject.Find("gui_arcade_timer");
		if (gUI_arc)
			gUI_arc.GetComponent<arc_timer>().Reset_Timer();
		
		gamemodes gamemode_script = GameObject.Find("gamemode_manager").GetComponent<gamemodes>();
		GameObject GUI_TIME = GameObject.Find("gui_time");
		// Advanced mode, where advItemType picks one variant: 1 and 2 give the boss 12 health and
		// 2 adds a constant shield. 3 sets boss health to 0 with death ignored, and DecideWin then
		// skips the boss-defeat check. 4 turns ordinary balls into type 4 in SpawnBall.
		if (gamemode_script && gamemode_script.GetComponent<gamemodes>().advActive) {
			int timelimit = gamemode_script.time_limit;
			AdvActive = gamemode_script.advActive;
			instaFail = gamemode_script.instaFail;
			hideCPU = gamemode_script.hideCPU;
			maxHealthCap = gamemode_script.maxHealthCap;
			maxHealthAdvCap = gamemode_script.maxHealthAdvCap;
			constantBalls = gamemode_script.constantBalls;
			
			if (gamemode_script.advItemType == 1) {
				gemMode = true;
				bossCont.Health = 12;
				bossCont.maxHealth = 12;
			}
			
			if (gamemode_script.advItemType == 2) {
				encoreMode = true;
				bossCont.constShield = true;
				bossCont.Health = 12;
				bossCont.maxHealth = 12;
			}
			
			if (gamemode_script.advItemType == 3) {
				invinCPU = true;
				bossCont.ignoreDeath = true;
				bossCont.Health = 0;
				bossCont.maxHealth = 0;
			}
			
			if (gamemode_script.advItemType == 4) {
				TT_mode = true;
			}
			
			if (GUI_TIME)
				GUI_TIME.SetActive(false);
		}
		
		// Arcade mode forces instant fail and checkpoint on and sets both the players' and the
		// boss's health to 8.
		if (gamemode_script && gamemode_script.arcActive) {
			maxHealth = 8;
			bossCont.maxHealth = 8;
			bossCont.Health = 8;
			int timelimit = gamemode_script.time_limit;
			GUI_TIME.GetComponent<game_timer_new>().RoundLength = timelimit;
			ArcActive = true;
			instaFail = true;
			checkpoint = true;
			for (int i=0; i<6; i++) {
				Arc_Mods[i] = gamemode_script.modifiers[i];
			}
			
			gUI_arc = GameObject.Find("gui_arcade_timer");
			if (gUI_arc)
				gUI_arc.GetComponent<arc_timer>().game_time = gamemode_script.arc_timer;
		}
		
		if (gamemode_script) {
			isTeamBattle = gamemode_script.isTeamBattle;
			bossObject.GetComponent<arena_balls_controller>().enabled = true;
		}
			
		// Only slot 1 is spawned, or slots 1 and 2 in a team battle, whatever players holds.
		int maxChar = 1;
		if (isTeamBattle)
			maxChar = 2;
		
		// Start runs again after each round from Time_RoundEnd, so the end-of-round repeat is
		// cancelled here.
		CancelInvoke("Time_RoundEnd");
		roundEnding = false;
		roundStarting = true;
		
		powerupTimer = Random.Range(20,50);
		
		if (players > 0) {
			for (int i=1; i<(maxChar+1); i++) {
				if (!playerObjects[i]) { //if it doesn't exist yet
					
					//control fail: don't respawn until we get the player focus packet
					if (isLocal || (!isLocal && i == thisPlayer)) {
						//respawn player character @ their spawn point
						int spawnnumber = i+1;
						// With checkpoint, slot 1 uses spawns[0] and slot 2 spawns[1]; otherwise
						// slot 1 uses spawns[2] and slot 2 spawns[3].
						if (checkpoint)
							spawnnumber = i-1;
						
						playerObjects[i] = GameObject.Instantiate(Character_prefab[i], spawns[spawnnumber].position, spawns[spawnnumber].rotation) as GameObject;
						arena_balls_controller playerScript = playerObjects[i].GetComponent<arena_balls_controller>();
						
						playerScript.maxHealth = maxHealth;
						
						// Only player 1 gets the advanced health cap.
						if (maxHealthCap && i == 1)
							playerScript.maxHealth = maxHealthAdvCap;
						
						//set world reference
						playerScript.isLocal = isLocal;
						playerScript.isAI = charAI[i];
						playerScript.SetPlayer(i);
						
						playerObjects[i].SetActive(true);
						// Health is filled after maxHealth is final, including the cap above.
						playerScript.Health = playerScript.maxHealth;
						
						//position fix
						playerObjects[i].transform.position = playerScript.spawn;
						playerObjects[i].transform.rotation = playerScript.spawnrot;
						
						playerObjects[i].GetComponent<AudioSource>().volume = playerObjects[i].GetComponent<AudioSource>().volume * options_manager.voiceVolume * options_manager.masterVolume;
						
						//oxide specific
						if (!checkpoint) {
							playerScript.allowFlight = true;
							playerScript.Set_X_Range(-2, 2);
						}
						
						// Size modifiers are exclusive: MINI halves the scale and multiplies voice
						// pitch by 1.5, BIG scales by 1.5 and pitch by 0.75; MINI wins if both are
						// set.
						if (CheckMod("MINI SIZE")) {
							Vector3 newscale = new Vector3(playerObjects[i].transform.localScale.x * 0.5f, playerObjects[i].transform.localScale.y * 0.5f, playerObjects[i].transform.localScale.z * 0.5f);
							playerObjects[i].transform.localScale = newscale;
							playerObjects[i].GetComponent<AudioSource>().pitch *= 1.5f;
							playerScript.voice.pitch *= 1.5f;
						} else if (CheckMod("BIG SIZE")) {
							Vector3 newscale = new Vector3(playerObjects[i].transform.localScale.x * 1.5f, playerObjects[i].transform.localScale.y * 1.5f, playerObjects[i].transform.localScale.z * 1.5f);
							playerObjects[i].transform.localScale = newscale;
							playerObjects[i].GetComponent<AudioSource>().pitch *= 0.75f;
							playerScript.voice.pitch *= 0.75f;
						}
						if (CheckMod("NO KICK")) {
							playerScript.kickAllowed = false;
						} else if (CheckMod("2x KICK RANGE")) {
							playerScript.bigKick = true;
						}
					}
					
				}
			}
		}
		
		// Time_RoundStart first fires after 1 second, then every second; counting down from 5, it
		// reaches GO on its fifth call.
		roundStartTimer = 5;
		InvokeRepeating("Time_RoundStart",1,1);
		
		//modifiers
		if (CheckMod("MORE ROCKETS")) {
			launchers[0].GetComponent<rocket_tower>().ammo_cap *= 2;
			launchers[1].GetComponent<rocket_tower>().ammo_cap *= 2;
		}
		
		if (CheckMod("FASTER ROCKETS")) {
			launchers[0].GetComponent<rocket_tower>().fastRockets = true;
			launchers[1].GetComponent<rocket_tower>().fastRockets = true;
		}
		
		// Gem mode also speeds up the launcher waves.
		if (CheckMod("FASTER WAVES") || gemMode) {
			launchers[0].GetComponent<rocket_tower>().fastWaves = true;
			launchers[1].GetComponent<rocket_tower>().fastWaves = true;
		}
		
		if (GUI_TIME) {
			GUI_TIME.GetComponent<game_timer_new>().Start();
			GUI_TIME.GetComponent<game_timer_new>().TimerUpdate();
		}
		
		launchers[0].GetComponent<rocket_tower>().Reset();
		launchers[1].GetComponent<rocket_tower>().Reset();
		
		BallCount = 0;
		// The first special ball comes when BallCount reaches 3 to 6, because integer Random.Range
		// excludes the upper bound.
		nextSpecial = Random.Range(3, 7);
		
		// Cancelled before re-invoking so repeated Start calls do not stack tower repeats.
		CancelInvoke("PrepareTowers");
		
		// Checkpoint rounds start with at most 2 balls and prepare the launchers first after 15 to
		// 20 seconds, then every 15. ballTimer 5 covers the countdown until Time_RoundStart
		// shortens it at GO.
		if (checkpoint) {
			maxBalls = 2;
			ballTimer = 5;
			InvokeRepeating("PrepareTowers", Random.Range(15.0f, 20.0f),15);
		} else {
			oxide_lifebar.SetActive(false);
		}
	}
	
	void PrepareTowers () {
		launchers[0].GetComponent<rocket_tower>().Prepare();
		launchers[1].GetComponent<rocket_tower>().Prepare();
	}
	
	/// <summary>
	/// Creates one ball at ball_spawns[target_type] (0 or 1 from Update) and picks its type. It
	/// becomes special when BallCount hits nextSpecial, type 4 otherwise in TT mode, and any colour
	/// modifier overrides both. With nextSpecial 4, the fifth ball (BallCount 4 before the
	/// increment) is special, and the next special falls 5 to 8 balls later.
	/// </summary>
	public void SpawnBall (int target_type) {
		GameObject ball;
		
		Vector3 spawnPoint = ball_spawns[target_type].transform.position;
		Quaternion spawnRot = ball_spawns[target_type].transform.rotation;
		
		ball = GameObject.Instantiate(ballPrefab,spawnPoint,spawnRot) as GameObject;
		
		if (BallCount == nextSpecial) {
			nextSpecial = nextSpecial + Random.Range(5,9);
			if (!encoreMode) {
				// Random.Range(1,3) yields 1 or 2; encore mode always uses 3.
				ball.GetComponent<ball_behaviour>().type = Random.Range(1,3);
			} else {
				ball.GetComponent<ball_behaviour>().type = 3;
			}
		} else if (TT_mode) {
			ball.GetComponent<ball_behaviour>().type = 4;
		}
		
		if (CheckMod("GREEN ONLY")) {
			ball.GetComponent<ball_behaviour>().type = 2;
		} else if (CheckMod("RED ONLY")) {
			ball.GetComponent<ball_behaviour>().type = 1;
		} else if (CheckMod("PURPLE ONLY")) {
			ball.GetComponent<ball_behaviour>().type = 3;
		} else if (CheckMod("SPECIALS ONLY")) {
			// Equal chance of types 1, 2, 7 and 3.
			int pick = Random.Range(0,4);
			if (pick == 0)
				ball.GetComponent<ball_behaviour>().type = 1;
			else if (pick == 1)
				ball.GetComponent<ball_behaviour>().type = 2;
			else if (pick == 2)
				ball.GetComponent<ball_behaviour>().type = 7;
			else
				ball.GetComponent<ball_behaviour>().type = 3;
		}
		
		if (CheckMod("BIG BALLS")) {
			ball.transform.localScale = new Vector3(3,3,3);
		} else if (CheckMod("MINI BALLS")) {
			ball.transform.localScale = new Vector3(1,1,1);
		}
		
		if (CheckMod("2x BALL SPEED")) {
			ball.GetComponent<ball_behaviour>().minSpeed *= 1.5f;
			ball.GetComponent<ball_behaviour>().maxSpeed *= 1.5f;
		}
		
		ball.GetComponent<AudioSource>().volume = ball.GetComponent<AudioSource>().volume * options_manager.sfxVolume * options_manager.masterVolume;
		
		// Counted after type selection, so the comparison above uses the number of balls spawned
		// before this one.
		BallCount++;
	}
	
	void Update () {
		if(players > 0) {
			// Results are checked only once the countdown has set roundStartTimer to -1; the ball
			// spawner below runs regardless.
			if(roundStartTimer == -1 && !round_end  && won == 0) {
					DecideWin();
			}
		}
		
		if (ballTimer > 0) {
			ballTimer -= Time.deltaTime;
			
		} else {
			GameObject[] crates = GameObject.FindGameObjectsWithTag("crate");
			// Spawns only when fewer crate-tagged objects exist than maxBalls; otherwise it
			// retries after 0.5 to 1.5 seconds.
			if (crates.Length < maxBalls) {
				int cube = Random.Range(0, 2);
				SpawnBall(cube);
				
				// 2x BALLS removes the chosen spawn from {0,1}, so the extra ball always comes
				// from the other spawn point.
				if (CheckMod("2x BALLS")) {
					System.Collections.Generic.List<int> goals = new System.Collections.Generic.List<int>();
					for (int i=0; i<2; i++) {
						goals.Add(i);
					}
					
					goals.Remove(cube);
					int mustHave = goals[Random.Range(0, goals.Count)];
					
					SpawnBall(mustHave);
				}
				
				CheckBalls();
				
				// After a spawn, the next try waits 1 to 3 seconds.
				ballTimer = Random.Range(1f, 3f);
				
			} else {
				ballTimer = Random.Range(0.5f, 1.5f);
			}
		}
	}
	
	/// <summary>
	/// Raises the ball cap with total balls spawned. The checks run in order, so the last passing
	/// one wins: BallCount 3 gives 3, 13 gives 4, 26 gives 5, and 37 or more gives 6.
	/// Constant-balls mode keeps the starting cap.
	/// </summary>
	void CheckBalls () {
		if (constantBalls)
			return;
		
		if (BallCount > 2) {
			maxBalls = 3;
		}
		if (BallCount > 12) {
			maxBalls = 4;
		}
		if (BallCount > 25) {
			maxBalls = 5;
		}
		if (BallCount > 36) {
			maxBalls = 6;
		}
	}
	
	/// <summary>
	/// Sets won and calls End_Round: an arcade timeout or a dead player side gives 6, and a boss at
	/// or below zero health gives 1 unless invinCPU. The failure checks return first, so if the
	/// players and the boss drop on the same frame, the round is lost.
	/// </summary>
	void DecideWin() {
		//care about arcade time limits
		GameObject GUI_TIME = GameObject.Find("gui_time");
		if (ArcActive && GUI_TIME && GUI_TIME.GetComponent<game_timer_new>().RoundTime <= 0) {
			GameObject gamemode_obj = GameObject.Find("gamemode_manager");
			if (gamemode_obj) {
				won = 6;
				GetComponent<AudioSource>().clip = char_info.ann_time_out[Random.Range(0, char_info.ann_time_out.Length)];
				GetComponent<AudioSource>().PlayDelayed(1);
				End_Round(won, true);
				return;
			}
		}
		
		if(!round_end) {
			
			
			float[] currLives = new float[3];
			bool[] dead = new bool[3];
			int dyingCount = 0;
			
			// Only slots 1 and 2 are checked; the arrays always hold slots 1 and 2, whatever the
			// player count.
			for (int i=1; i<3; i++) {
				if (!playerObjects[i]) {
					currLives[i] = 0;
				} else {
					currLives[i] = playerObjects[i].GetComponent<arena_balls_controller>().Health;
				}
				
				if (currLives[i] <= 0) {
					dead[i] = true;
					dyingCount++;
				}
			}
			
			// Solo play fails when slot 1 is dead; team play fails only when both slots are dead.
			// A slot with no object counts as dead.
			if ((!isTeamBattle && dead[1]) ||
			    (isTeamBattle && dead[1] && dead[2])) {
				won = 6;
				End_Round(won, false);
				return;
			}
			
			if(!invinCPU && bossObject.GetComponent<arena_balls_controller>().Health <= 0) {
				won = 1;
				End_Round(won, false);
			}
			
		}
	}
	
	void ReadyUp (int play) {
		player_ready[play] = true;
	}
	
	/// <summary>
	/// Freezes the winners or the failed slots, picks announcer audio, and updates gamemode scores
	/// and fail count. It then starts Time_RoundEnd for wins, ties and arcade fails. A non-arcade
	/// fail that stays 6 opens the fail menu instead and does not start the end countdown.
	/// </summary>
	void End_Round(int result, bool timeout) {
		launchers[0].GetComponent<rocket_tower>().Reset();
		launchers[1].GetComponent<rocket_tower>().Reset();
		
		// A failure resets the gamemode score.
		if (won == 6) {
			GameObject gamemode_obj = GameObject.Find("gamemode_manager");
			gamemode_obj.GetComponent<gamemodes>().ResetScore();
		}
		
		won = result;
		
		// For a win, the winning slot (and slot 2 in team battles) stops taking input and is
		// flagged as winning.
		if (won != 5 && won != 6) {
			if (playerObjects[won]) {
				playerObjects[won].GetComponent<arena_balls_controller>().isControllable = false;
				playerObjects[won].GetComponent<arena_balls_controller>().Reset();
				playerObjects[won].GetComponent<arena_balls_controller>().winning = true;
			}
			
			if (isTeamBattle && playerObjects[2]) {
				playerObjects[2].GetComponent<arena_balls_controller>().isControllable = false;
				playerObjects[2].GetComponent<arena_balls_controller>().Reset();
				playerObjects[2].GetComponent<arena_balls_controller>().winning = true;
			}
		}
		
		for (int i=1; i<3; i++) {
			// On failure or timeout, every other present slot is frozen and set dying; on failure
			// each also gets death_timer 400, and slot 2 is flagged winning.
			if (timeout || won == 6) {
				if (i != won && playerObjects[i]) {
					playerObjects[i].GetComponent<arena_balls_controller>().isControllable = false;
					playerObjects[i].GetComponent<arena_balls_controller>().Reset();
					if (won != 6)
						playerObjects[i].GetComponent<arena_balls_controller>().dying = true;
					else {
						playerObjects[i].GetComponent<arena_balls_controller>().death_timer = 400;
						playerObjects[i].GetComponent<arena_balls_controller>().dying = true;
						if (i != 1)
							playerObjects[i].GetComponent<arena_balls_controller>().winning = true;
					}
				}
			}
		}
		
		round_end = true;
		
		if (won == 5) //tie
			endtimer = 4;
		else
			endtimer = 7;
		
		gamemodes gamemode_script = GameObject.Find("gamemode_manager").GetComponent<gamemodes>();
		
		if (won == 5) {
				GetComponent<AudioSource>().clip = char_info.ann_tie;
				GetComponent<AudioSource>().PlayDelayed(1);
		} else if (won == 6) {
			
			bossObject.GetComponent<oxide_object>().FailSound();
			
			if (!timeout) {
				GetComponent<AudioSource>().clip = char_info.ann_fail[Random.Range(0, char_info.ann_fail.Length)];
				GetComponent<AudioSource>().PlayDelayed(0.5f);
			}
			
			// In the invincible-boss variant, the boss's Health is the score. Reaching the arena's
			// first medal goal records it as player 1's score and turns the result into a win, so
			// the fail count is skipped and Time_RoundEnd still starts.
			if (invinCPU) {
				int timeout_score = (int)bossObject.GetComponent<arena_balls_controller>().Health;
				if (timeout_score >= arena_info.medal_goals[gamemode_script.arena,0]) {
					gamemode_script.playerScore[1] = timeout_score;
					won = 1;
				} else {
					GetComponent<AudioSource>().clip = char_info.ann_fail[Random.Range(0, char_info.ann_fail.Length)];
					GetComponent<AudioSource>().PlayDelayed(0.5f);
					countdown_objects[4].SetActive(true);
					gamemode_script.FailMenu_Starter();
				}
			} else {
				GetComponent<AudioSource>().clip = char_info.ann_fail[Random.Range(0, char_info.ann_fail.Length)];
				GetComponent<AudioSource>().PlayDelayed(0.5f);
				
				countdown_objects[4].SetActive(true);
				
				if (!ArcActive)
					gamemode_script.FailMenu_Starter();
			}
			
			
		}
		
		if (ArcActive && won == 1) {
			//green
			GetComponent<AudioSource>().clip = char_info.ann_win_one[Random.Range(0, char_info.ann_win_one.Length)];
			GetComponent<AudioSource>().PlayDelayed(1);
		}
		
		if (AdvActive && won == 1) {
			// A win with player 1 still at full maxHealth plays the perfect-win line.
			if (playerObjects[won] && playerObjects[won].GetComponent<arena_balls_controller>().Health == maxHealth)
				GetComponent<AudioSource>().clip = char_info.ann_perfect_win;
			else
				GetComponent<AudioSource>().clip = char_info.ann_win_one[Random.Range(0, char_info.ann_win_one.Length)];
			GetComponent<AudioSource>().PlayDelayed(1);
		}
		
		if (won == 6)
			gamemode_script.fail_count++;
		
		if (won != 6 || (ArcActive && won == 6))
			InvokeRepeating("Time_RoundEnd",1,1);
	}
	
	/// <summary>
	/// Called once per second: 3, 2 and 1 play their announcer clips and show countdown_objects 0
	/// to 2. At 0 it gives control to every present slot, shows the GO object, cancels itself and
	/// schedules the first ball within 0.5 to 1 second.
	/// </summary>
	void Time_RoundStart () {
		roundStartTimer--;
		Debug.Log("COUNTDOWN: "+roundStartTimer);
		
		AudioSource ting = gameObject.GetComponent<AudioSource>();
		
		if (roundStartTimer == 3) {
			ting.clip = char_info.ann_3;
			countdown_objects[0].SetActive(true);
			GetComponent<AudioSource>().Play();
		} else if (roundStartTimer == 2) {
			ting.clip = char_info.ann_2;
			countdown_objects[1].SetActive(true);
			GetComponent<AudioSource>().Play();
		} else if (roundStartTimer == 1) {
			ting.clip = char_info.ann_1;
			countdown_objects[2].SetActive(true);
			GetComponent<AudioSource>().Play();
		} else if (roundStartTimer == 0) {
			
			roundStartTimer = -1; //stop command
			
			for (int i=1; i<(players+1); i++) {
				if(playerObjects[i]) {
					playerObjects[i].GetComponent<arena_balls_controller>().isControllable = true;
				}
			}
			
			Debug.Log("GO!");
			
			ting.clip = char_info.ann_go;
			GetComponent<AudioSource>().Play();
			
			countdown_objects[3].SetActive(true);
			
			roundStarting = false;
			CancelInvoke("Time_RoundStart");
			
			ballTimer = Random.Range(0.5f,1f);
		}
	}
	
	/// <summary>
	/// Treats the round as failed and sets endtimer to 1, so the next Time_RoundEnd tick, about a
	/// second later, reaches 0 and runs the reset path; in arcade, that tick reports a failed stage
	/// instead.
	/// </summary>
	public void RestartRound () {
		GameObject gamemode_obj = GameObject.Find("gamemode_manager");
		gamemode_obj.GetComponent<gamemodes>().ResetScore();
		won = 6;
		endtimer = 1;
		roundEnding = true;
		InvokeRepeating("Time_RoundEnd",1,1);
		CancelInvoke("Time_RoundStart");
	}
	
	/// <summary>
	/// Counts endtimer down once per second and acts on specific values. For a non-arcade win
	/// starting at 7, at 4 the winner's sound plays and DisplayScoreboard reports whether the match
	/// is over. If it is, endtimer goes back to 5 and gameEnding is set, and at 0 the arena is quit
	/// instead of starting a new round. Arcade rounds set gameEnding at 5 or 4 and at 0 only report
	/// progress.
	/// </summary>
	void Time_RoundEnd () {
		endtimer--;
		AudioSource ting = gameObject.GetComponent<AudioSource>();
		gamemodes gamemode_obj = GameObject.Find("gamemode_manager").GetComponent<gamemodes>();
		
		if (endtimer == 5 && won != 5 && won != 6 && !gameEnding && ArcActive)
			gameEnding = true;
		
		if (endtimer == 4 && won == 6 && !gameEnding) {
			ting.clip = sfx_fail;
			GetComponent<AudioSource>().Play();
			if (ArcActive)
				gameEnding = true;
		}
		
		if (endtimer == 4 && ArcActive && won == 1)
			playerObjects[won].GetComponent<arena_balls_controller>().Win_Sound();
		
		if (endtimer == 4 && won != 5 && won != 6 && !gameEnding) {
			bool matchOver = false;
			if (playerObjects[won])
				playerObjects[won].GetComponent<arena_balls_controller>().Win_Sound();
			matchOver = gamemode_obj.DisplayScoreboard(won);
			
			if (matchOver) {
				endtimer = 5; gameEnding = true;
			}
		}
		
		// Runs only if gameEnding was already set when endtimer reaches 6.
		if (endtimer == 6 && gameEnding)
			gamemode_obj.Scoreboard_End();
		
		if (endtimer == 1) {
			roundEnding = true;
		}
		
		// Otherwise the round resets: the scoreboard is flushed, crates, wumpa and all
		// Player-tagged objects are destroyed, the boss is healed to maxHealth, and Start is
		// called to spawn and count down again.
		if (endtimer == 0) {
			
			if (ArcActive) {
				if (won == 1)
					gamemode_obj.Arcade_Progress(true);
				else
					gamemode_obj.Arcade_Progress(false);
				
				return;
			}
			
			countdown_objects[4].SetActive(false);
			
			if (gameEnding) {
				gamemode_obj.QuitArena();
				return;
			}
			
			gamemode_obj.RoundTransition();
			won = 0;
			round_end = false;
			
			gamemode_obj.FlushScoreboard();
			
			// Destroy the crates and wumpa
			crates = GameObject.FindGameObjectsWithTag("crate");
			foreach (GameObject crate in crates) {
				DestroyObject(crate);
			}
			
			crates = GameObject.FindGameObjectsWithTag("wumpa");
			foreach (GameObject crate in crates) {
				DestroyObject(crate);
			}
			
			//destroy all possible world objects - they'll be recreated at round start!
			GameObject[] possibleObjects = GameObject.FindGameObjectsWithTag("Player"); //this works for both normal pno-arena-reset and team battle!
			foreach (GameObject worldObj in possibleObjects) {
				DestroyObject(worldObj);
			}
			
			//and under our direct control
			for (int i=1; i<(possibleObjects.Length+1); i++) {
				if (playerObjects[i]) {
					playerObjects[i].GetComponent<arena_balls_controller>().Reset();
					DestroyObject(playerObjects[i]);
					playerObjects[i] = null;
				}
			}
			
			if (bossObject)
				bossObject.GetComponent<arena_balls_controller>().Health = bossObject.GetComponent<arena_balls_controller>().maxHealth;
				
			Debug.Log("Round ended.");
			round_end = false;
			
			Start();
			
		}
	}
	
	//arcade...
	public string Call_Mod (int type) {
		// Returns the arcade modifier name stored at index type; valid indices are 0 to 5.
		return Arc_Mods[type];
	}
}
