/*
 * Runs a single-player or team boss round against a two-phase bear boss, from player spawning
 * through the countdown, the fail or win check and the end-of-round sequence. Awake copies player
 * setup from the gamemode_manager object, then Start spawns players, picks the active boss phase
 * from checkpoint, applies adventure and arcade settings and starts a once-per-second countdown.
 * After the countdown, Update calls DecideWin each frame until End_Round records a result.
 * End_Round schedules Time_RoundEnd, which ticks endtimer down and at zero either reports arcade
 * progress, quits the arena, or clears the scene and calls Start again. The boss scripts call
 * SpawnBear, SpawnBox and Start_Phase_2 back on this manager.
 */
using UnityEngine;
using System.Collections.Generic;

public class round_manager_boss_bearminator : MonoBehaviour{
    public AudioClip sfx_fail;
    /// <summary>
    /// Scratch arrays that Time_RoundEnd refills with each tag search during cleanup.
    /// </summary>
    private GameObject[] crates,wumpas;
    /// <summary>
    /// Only roundStartTimer has an initializer; it counts down from 5, and -1 marks a finished
    /// countdown.
    /// </summary>
    public int endtimer,roundStartTimer = 5;
    public bool round_end;
    /// <summary>
    /// Round result: 0 while undecided, 1 for a win, 6 for a fail; End_Round turns any result other
    /// than 1 or 2 into 6.
    /// </summary>
    public int won;
    public bool roundStarting,roundEnding;
    /// <summary>
    /// These per-player arrays are sized 5 in Local_Starter and indexed by player number from 1, so
    /// slot 0 stays empty.
    /// </summary>
    public GameObject[] Character_prefab,countdown_objects;
    public bool[] charAI;
    private Collider[] hitColliders;
    public int players;
    public int[] Character;
    public int thisPlayer;
    public bool isLocal;
    bool setUp;
    float bombTimer;
    public GameObject[] playerObjects;
    public bool[] player_ready;
    public bool gameEnding;
    public bool isTeamBattle,passedRound,AdvActive;
    public int AdvItemTYpe;
    bool instaFail,hideCPU;
    public bool timerOff, ArcActive;
    bool TT_mode;
    GameObject options;
	public GameObject arena_floor;
	public GameObject prefab_bomb;
	private Vector3 orig_scale;
	public bool TiltingArena;
	public GameObject boss,boss_hitbox,robo_polar_prefab;
	public List<GameObject> AIobjects;
	/// <summary>
	/// True once phase 2 has started; Start and Spawn_Bear use it to choose phase 2 objects, so a
	/// restarted round resumes in phase 2.
	/// </summary>
	public bool checkpoint;
	public SpriteRenderer boss_icon;
	public Sprite boss_icon_phase2,boss_icon_phase1;
	public GameObject boss_phase2,boss_phase2_hitbox,prefab_tnt;
	public MeshRenderer water_renderer;

    //ARCADE
    public string[] Arc_Mods = new string[6];
    /// <summary>
    /// Spawn positions are stored at player number minus one, so player 1 goes in slot 0.
    /// </summary>
    Vector3[] spawnList = new Vector3[5];

    void Awake(){
	    isLocal = true;
		
		GameObject GMobj = GameObject.Find("gamemode_manager");

		if(GMobj){
	        Local_Starter();
		}else{
			players = 0;
			Debug.Log("Gamemode manager not found - can't start game!");
		}
	}

	/// <summary>
	/// Linear search of all six modifier slots for an exact, case-sensitive match.
	/// </summary>
	bool CheckMod(string mod){
		for(int i = 0; i < 6; i++){
			if(Arc_Mods[i] == mod){
				return true;
			}
		}

		return false;
	}

    /// <summary>
    /// Copies player count, characters, prefabs and AI flags for players 1 to playerCount into
    /// fresh arrays and marks each ready.
    /// </summary>
    void Local_Starter(){
		GameObject GMobj = GameObject.Find("gamemode_manager");

		if(GMobj){
			players = GMobj.GetComponent<gamemodes>().playerCount;
			Character_prefab = new GameObject[5];
	        Character = new int[5];
	        playerObjects = new GameObject[5];
			player_ready = new bool[5];
			charAI = new bool[5];

		    thisPlayer = 1;
			
			for(int i = 1; i < players + 1; i++){
				Character[i] = GMobj.GetComponent<gamemodes>().playerChars[i];
				Character_prefab[i] = GMobj.GetComponent<gamemodes>().playerPrefabs[i];
				charAI[i] = GMobj.GetComponent<gamemodes>().playerAI[i];
				player_ready[i] = true;
			}
			

			GameObject g = GameObject.Find("gui_ready");

			if(g)
				Destroy(g);

		    // Scales the announcer source by both option volumes; Awake runs once, so the scaling
		    // is applied once.
		    GetComponent<AudioSource>().volume *= options_manager.announcerVolume * options_manager.masterVolume;
		}else{
		    Debug.Log("Gamemode manager not found - can't start game!");
		}
    }

    /// <summary>
    /// Fills playerObjects by each Player-tagged object's playerUsing number rather than by search
    /// order.
    /// </summary>
    void SyncPlayerObjects(){
		GameObject[] objs = GameObject.FindGameObjectsWithTag("Player");

		foreach(GameObject player in objs){
            int num = player.GetComponent<arena_polar_controller>().playerUsing;
            playerObjects[num] = player;
		}
	}

	void Start () {
		// Start runs again after every round, so the list of spawned robot bears is emptied here
		// as well as in cleanup.
		AIobjects.Clear();

		// AdvItemTYpe is read before Start sets it from the game manager below, so on a restart it
		// holds the previous run's value; item type 4 drops any checkpoint and returns to phase 1.
		if(AdvItemTYpe == 4 && checkpoint){
			checkpoint = false;
			Restore_Phase_1();
		}

		if(checkpoint){
			boss_phase2.SetActive(true);
			boss_phase2_hitbox.SetActive(true);
			boss_phase2.GetComponent<bearm_phase2_object>().Reset();
			boss.SetActive(false);
			boss_hitbox.SetActive(false);
		}else{
			boss.SetActive(true);
			boss_hitbox.SetActive(true);
			boss.GetComponent<bearm_object>().Reset();
			boss_phase2.SetActive(false);
			boss_phase2_hitbox.SetActive(false);
		}

		orig_scale = arena_floor.transform.localScale;

		GameObject a_tObj = GameObject.Find("gui_arcade_timer");

		if(a_tObj)
			a_tObj.GetComponent<arc_timer>().Reset_Timer();

		GameObject GMobj = GameObject.Find("gamemode_manager");
		gamemodes gamemanager = GMobj.GetComponent<gamemodes>();
		GameObject timer = GameObject.Find("gui_time");
		// Adventure mode hides the round timer; item type 3 starts the boss at 0 health, which
		// End_Round later compares to a medal goal as a score.
		if(gamemanager && gamemanager.advActive){
			timerOff = gamemanager.timerOff;
			if(timer)
				timer.SetActive(false);
			if(gamemanager.advItemType >= 4){
				TT_mode = true;
			}
			AdvActive = gamemanager.advActive;
			AdvItemTYpe = gamemanager.advItemType;
			instaFail = gamemanager.instaFail;
			hideCPU = gamemanager.hideCPU;
			if(AdvItemTYpe == 3)
				boss.GetComponent<bearm_object>().Health = 0;
		}

		// Arcade mode gives the boss 3 health, applies the time limit, makes any fail final and
		// copies the six modifiers CheckMod searches.
		if(gamemanager && gamemanager.arcActive){
			boss.GetComponent<bearm_object>().MaxHealth = 3;
			boss.GetComponent<bearm_object>().Health = 3;

			int time = gamemanager.time_limit;
			timer.GetComponent<game_timer_new>().RoundLength = time;
			ArcActive = true;
			instaFail = true;

			for(int i = 0; i < 6; i++){
		    	Arc_Mods[i] = gamemanager.modifiers[i];
			}

            GameObject a_Obj = GameObject.Find("gui_arcade_timer");

           	if(a_Obj)
                a_Obj.GetComponent<arc_timer>().game_time = gamemanager.arc_timer;
		}
		if(gamemanager)
			isTeamBattle = gamemanager.isTeamBattle;


		// Number of player slots to spawn: only player 1, or players 1 and 2 in team battle.
		int limit = 1;

		if(isTeamBattle)
			limit = 2;

		// Stops the previous round's end sequence; otherwise Time_RoundEnd would keep firing and
		// driving endtimer below zero.
		CancelInvoke("Time_RoundEnd");
		roundEnding = false;
		roundStarting = true;
		// Integer Random.Range excludes the upper bound, so the delay is a whole 8 to 12 seconds.
		bombTimer = Random.Range(8,13);

		if(players > 0){
			for(int i = 1; i < limit + 1; i++){
				// Spawns only into empty slots: a local game fills every slot, a networked one
				// only this client's own slot.
				if(!playerObjects[i] && isLocal || !playerObjects[i] && !isLocal && i == thisPlayer){
	            	GameObject pObj = GameObject.Find("charspawn" + i);
	                spawnList[i-1] = pObj.transform.position;

					if(!isLocal){
						playerObjects[i] = Network.Instantiate(Character_prefab[i], pObj.transform.position, pObj.transform.rotation, 0) as GameObject;
					}else{
						playerObjects[i] = Instantiate(Character_prefab[i],pObj.transform.position,pObj.transform.rotation) as GameObject;
					}
					playerObjects[i].GetComponent<arena_polar_controller>().isLocal = isLocal;
					playerObjects[i].GetComponent<arena_polar_controller>().isAI = charAI[i];
					playerObjects[i].GetComponent<arena_polar_controller>().SetPlayer(i);
					playerObjects[i].GetComponent<arena_polar_controller>().icePhysics = true;
					playerObjects[i].GetComponent<arena_polar_controller>().arena_center = arena_floor;
					playerObjects[i].GetComponent<arena_polar_controller>().canMove = true;

					if(CheckMod("ON FOOT")){
						playerObjects[i].GetComponent<arena_polar_controller>().Polar_Delete();
					}
					// Mini size halves scale and raises pitch by 1.5; big size scales by 1.5 and
					// lowers pitch to 0.75; if both are set only mini applies.
					if(CheckMod("MINI SIZE")){
						Vector3 scale = new Vector3(playerObjects[i].transform.localScale.x * 0.5f,playerObjects[i].transform.localScale.y * 0.5f,playerObjects[i].transform.localScale.z * 0.5f);
						playerObjects[i].transform.localScale = scale;
						playerObjects[i].GetComponent<AudioSource>().pitch *= 1.5f;
						playerObjects[i].GetComponent<arena_polar_controller>().voice.pitch *= 1.5f;

					}else if(CheckMod("BIG SIZE")){
						Vector3 scale = new Vector3(playerObjects[i].transform.localScale.x * 1.5f,playerObjects[i].transform.localScale.y * 1.5f,playerObjects[i].transform.localScale.z * 1.5f);
						playerObjects[i].transform.localScale = scale;
						playerObjects[i].GetComponent<AudioSource>().pitch *= 0.75f;
						playerObjects[i].GetComponent<arena_polar_controller>().voice.pitch *= 0.75f;

					}
					if(CheckMod("SUPER FAST")){
						playerObjects[i].GetComponent<arena_polar_controller>().fastMode = true;
					}

					if(CheckMod("LOW GRAVITY"))
						playerObjects[i].GetComponent<arena_polar_controller>().LowGravSetup();
					
					if(CheckMod("LONG STUN"))
						playerObjects[i].GetComponent<arena_polar_controller>().longStun = true;

					// Parenting to the floor makes players move with the tilt, and the large step
					// offset helps them stay on the sloping surface.
					if(TiltingArena){
						playerObjects[i].transform.parent = arena_floor.transform;
						playerObjects[i].GetComponent<arena_polar_controller>().stickyGround = true;
						playerObjects[i].GetComponent<CharacterController>().stepOffset = 2f;
					}

				}
			}
		}
		// With the first tick after 1 second, the counter goes 4, 3, 2, 1, 0, so the announcer
		// says 3 at second 2 and GO at second 5.
		roundStartTimer = 5;
		InvokeRepeating("Time_RoundStart",1,1);


			if(timer){
				timer.GetComponent<game_timer_new>().Start();
				timer.GetComponent<game_timer_new>().TimerUpdate();
			}

		// Because checkpoint is already true, Start_Phase_2 only swaps icon and objects here;
		// phase 2's Start_Setup waits for GO in Time_RoundStart.
		if(checkpoint){
			Start_Phase_2();
		}
		// Gem mode gives 6 health in phase 1 and 12 in phase 2; crystal mode only sets flags on
		// both phases.
		if(AdvItemTYpe == 1){
			boss_phase2.GetComponent<bearm_phase2_object>().GemMode = true;
			boss_phase2.GetComponent<bearm_phase2_object>().Health = 12;
			boss_phase2.GetComponent<bearm_phase2_object>().MaxHealth = 12;
			boss.GetComponent<bearm_object>().GemMode = true;
			boss.GetComponent<bearm_object>().Health = 6;
			boss.GetComponent<bearm_object>().MaxHealth = 6;
		}else if(AdvItemTYpe == 2){
			boss_phase2.GetComponent<bearm_phase2_object>().CrystalMode = true;
			boss.GetComponent<bearm_object>().CrystalMode = true;
		}

		if(CheckMod("FAST BOSS")){
			boss.GetComponent<bearm_object>().FastMode = true;
		}

		// Resets health and spawn transform for slots 1 to limit minus 1, so with limit 1 no slot
		// is touched.
		if(players > 0){
			for(int i = 1; i < limit; i++){
				playerObjects[i].SetActive(true);
				playerObjects[i].GetComponent<arena_polar_controller>().Health = playerObjects[i].GetComponent<arena_polar_controller>().maxHealth;
				playerObjects[i].transform.position = playerObjects[i].GetComponent<arena_polar_controller>().spawn;
				playerObjects[i].transform.rotation = playerObjects[i].GetComponent<arena_polar_controller>().spawnrot;
			}
		}
	}

	/// <summary>
	/// Counts bombTimer down by frame time; once expired it only rearms the 8 to 12 second delay
	/// when there is no powerup crate and every wumpa-tagged object is named exactly
	/// "wumpa(Clone)".
	/// </summary>
	void PowerupCheck(){
		if(bombTimer > 0){
			bombTimer -= Time.deltaTime;
		}else{
			GameObject cr = GameObject.Find("crate_powerup(Clone)");
			bool spawn = true;

			if(!cr){
				GameObject[] wumps = GameObject.FindGameObjectsWithTag("wumpa");

				foreach(GameObject w in wumps){
					if(w.name != "wumpa(Clone)"){
						spawn = false;
					}
				}
			}else{
				spawn = false;
			}

			if(spawn){
				bombTimer = Random.Range(8,13);
			}
		}
	}

	/// <summary>
	/// Spawns one robot bear, or two at the same cannon and target under the "2x BEARS" modifier.
	/// </summary>
	public void SpawnBear(int type, Vector3 target, float timer){
		Spawn_Bear(type, target, timer);
		if(CheckMod("2x BEARS")){
			Spawn_Bear(type, target, timer);
		}
	}

	/// <summary>
	/// Phase 1 fires from the single boss cannon and ignores type; phase 2 uses type as the index
	/// into its cannons array.
	/// </summary>
	void Spawn_Bear(int type, Vector3 target, float timer){
		GameObject bearController;
		Vector3 spawnPos = Vector3.zero;
		if(!checkpoint){
   			spawnPos = boss.GetComponent<bearm_object>().cannon.transform.position;
   			bearController = Instantiate(robo_polar_prefab, spawnPos, boss.GetComponent<bearm_object>().cannon.transform.rotation) as GameObject;
		}else{
			spawnPos = boss_phase2.GetComponent<bearm_phase2_object>().cannons[type].transform.position;
   			bearController = Instantiate(robo_polar_prefab, spawnPos, boss_phase2.GetComponent<bearm_phase2_object>().cannons[type].transform.rotation) as GameObject;
		}

    	arena_polar_controller cpc = bearController.GetComponent<arena_polar_controller>();
		cpc.isLocal = isLocal;
		cpc.isAI = true;
		// The bear is an AI on player slot 0 so it is never confused with players 1 to 4; its AI
		// script stays disabled while it flies in.
		cpc.SetPlayer(0);
		cpc.Health = cpc.maxHealth;
		cpc.isControllable = true;
		cpc.canMove = true;
		cpc.icePhysics = true;
		cpc.arena_center = arena_floor;
		bearController.GetComponent<arena_polar_ai>().skill = 3;
		bearController.GetComponent<arena_polar_ai>().BossMode = true;
		bearController.GetComponent<arena_polar_ai>().enabled = false;

		if(!checkpoint){
			cpc.Fly_Setup(false);
		}else{
			cpc.Fly_Setup(true);
		}

		// Vector3.zero means no target; with a target the bear flies there at 1.5 times move and
		// vertical speed.
		if(target != Vector3.zero){
			cpc.fly_on_target = true;
			cpc.flight_target = target;
			cpc.moveSpeed *= 1.5f;
			cpc.verticalSpeed *= 1.5f;
		}

		if(CheckMod("FASTER FIRING"))
			cpc.rocket_timer *= 0.5f;


		// Item type 2 replaces the fire interval with the caller's timer, so it overrides the
		// "FASTER FIRING" halving above.
		if(AdvItemTYpe == 2)
			cpc.rocket_timer = timer;

		// Tracked so Time_RoundEnd can destroy every spawned bear before the next round.
		AIobjects.Add(bearController);

	}

	public void SpawnBox(int type, bool isNitro){
		// Spawns 3 units ahead of the chosen phase 2 cannon so the box clears the barrel, then
		// launches it forward at speed 60.
		Vector3 spawnPos = boss_phase2.GetComponent<bearm_phase2_object>().cannons[type].transform.position + boss_phase2.GetComponent<bearm_phase2_object>().cannons[type].transform.forward*3;
		GameObject tnt = Instantiate(prefab_tnt, spawnPos, boss_phase2.GetComponent<bearm_phase2_object>().cannons[type].transform.rotation) as GameObject;

		tnt.GetComponent<bearm_tnt_rigid>().moveDirection = tnt.transform.forward;
		tnt.GetComponent<bearm_tnt_rigid>().moveSpeed = 60;

		if(isNitro)
			tnt.GetComponent<bearm_tnt_rigid>().NitroSetup();
		else
			tnt.GetComponent<bearm_tnt_rigid>().StartCountdown();		
	}
	
	/// <summary>
	/// Marks players 1 to players as ready, removes the ready prompt and restarts the round setup.
	/// </summary>
	void StartIt(){
		for(int i = 1; i < players+1; i++){
			player_ready[i] = true;
		}

		GameObject g = GameObject.Find("gui_ready");

		Destroy(g);
		Start();
	}



	/// <summary>
	/// Start_Setup runs only on the first switch into phase 2; when resuming from a checkpoint it
	/// is deferred to GO.
	/// </summary>
	public void Start_Phase_2(){
		boss_icon.sprite = boss_icon_phase2;

		if(!checkpoint){
			boss_phase2.GetComponent<bearm_phase2_object>().Start_Setup();
		}

		boss_phase2.SetActive(true);
		boss_phase2_hitbox.SetActive(true);
		boss.SetActive(false);
		boss_hitbox.SetActive(false);
		// Setting checkpoint makes later restarts begin in phase 2 and makes Update fade the water
		// to gray.
		checkpoint = true;
	}

	/// <summary>
	/// Resets the water horizon colour and both boss phases when item type 4 discards a checkpoint.
	/// </summary>
	void Restore_Phase_1(){
		boss_icon.sprite = boss_icon_phase1;
		boss.SetActive(true);
		boss_hitbox.SetActive(true);
		water_renderer.material.SetColor("_horizonColor", new Color(0,0.2941177f,0.4941177f,1));
		boss.GetComponent<bearm_object>().Reset();
		boss_phase2.GetComponent<bearm_phase2_object>().Reset();
	}

	void Update () {
		PowerupCheck();

		// Lerps 2 × deltaTime of the way to gray each frame, about 3% at 60 fps, so the fade slows
		// as it nears gray.
		if(checkpoint && water_renderer.material.GetColor("_horizonColor") != Color.gray){
			water_renderer.material.SetColor("_horizonColor", Color.Lerp(water_renderer.material.GetColor("_horizonColor"), Color.gray, 2f * Time.deltaTime));
		}

		// Checked every frame only after GO (roundStartTimer -1) and before any result is set.
		if(players > 0 && roundStartTimer == -1 && !round_end && won == 0){
			DecideWin();
		}
	}

	void DecideWin(){
		GameObject timer = GameObject.Find("gui_time");
		// In arcade, an expired round timer counts as a fail with the time-out announcement.
		if(ArcActive && timer.GetComponent<game_timer_new>().RoundTime <= 0){
			GameObject GMobj = GameObject.Find("gamemode_manager");
			won = 6;
			GetComponent<AudioSource>().clip = char_info.ann_time_out[Random.Range(0,char_info.ann_time_out.Length)];
			GetComponent<AudioSource>().PlayDelayed(1);

			End_Round(won, false);
		}else if(!round_end){
			float[] arr = new float[players + 1];
			bool[] rds = new bool[players + 1];
			int dds = 0;

			gamemodes gamemanager = GameObject.Find("gamemode_manager").GetComponent<gamemodes>();

			// A missing player object counts as 0 health, so a destroyed player counts as down.
			for(int i = 1; i < players+1; i++){
				if(!playerObjects[i]){
					arr[i] = 0;
				}else{
					arr[i] = playerObjects[i].GetComponent<arena_polar_controller>().Health;
				}

				if(arr[i] <= 0){
					rds[i] = true;
					dds++;
				}
			}

			// Solo play fails when player 1 is down; team battle fails only when both players 1
			// and 2 are down.
			if(isTeamBattle && rds[1] && rds[2] || !isTeamBattle && rds[1]){
				won = 6;
				End_Round(won, false);
			}
		}
	}

	void ReadyUp(int play){
		player_ready[play] = true;
	}

    /// <summary>
    /// Records the result, plays announcer and boss sounds, freezes players and, for a win or an
    /// arcade fail, starts the Time_RoundEnd countdown.
    /// </summary>
    void End_Round(int result, bool timeout){
		GameObject GMobj = GameObject.Find("gamemode_manager");
		gamemodes gamemanager = GMobj.GetComponent<gamemodes>();
	    won = result;

		if(won != 1 && won != 2)
			won = 6;

		// Score is kept across a fail only in item type 3, where boss health serves as the score.
		if(won == 6 && gamemanager.advItemType != 3){
	    	gamemanager.ResetScore();
	    }

		round_end = true;
		
		// Endtimer is 7 for a win or arcade fail; a non-arcade fail keeps its old value and never
		// schedules Time_RoundEnd, leaving the fail menu in charge.
		if(won == 5){
			endtimer = 4;
		}else if(won != 6 || won == 6 && ArcActive){
			endtimer = 7;
		}
		
		if(won == 6){
			GameObject timer = GameObject.Find("gui_time");

			GetComponent<AudioSource>().clip = char_info.ann_fail[Random.Range(0,char_info.ann_fail.Length)];
			GetComponent<AudioSource>().PlayDelayed(0.5f);

			if(!checkpoint){
				boss.GetComponent<bearm_object>().FailSound();
			}else{
				boss_phase2.GetComponent<bearm_phase2_object>().FailSound();
			}

			// Item type 3 turns the fail into a win when boss health reached the first medal goal,
			// e.g. health 5 against goal 4 stores 5 as player 1's score.
			if(gamemanager.advItemType == 3){
				if(boss.GetComponent<bearm_object>().Health >= arena_info.medal_goals[gamemanager.arena, 0]){
					gamemanager.playerScore[1] = (int) boss.GetComponent<bearm_object>().Health;
					won = 1;
					endtimer = 7;
				}else{
					GetComponent<AudioSource>().clip = char_info.ann_fail[Random.Range(0,char_info.ann_fail.Length)];
					GetComponent<AudioSource>().PlayDelayed(0.5f);
					countdown_objects[4].SetActive(true);
					gamemanager.FailMenu_Starter();
				}
			}else{
				if(AdvActive && timerOff){
					GetComponent<AudioSource>().clip = char_info.ann_fail[Random.Range(0,char_info.ann_fail.Length)];
					GetComponent<AudioSource>().PlayDelayed(0.5f);
				}
					countdown_objects[4].SetActive(true);
				
				if(!ArcActive)
					gamemanager.FailMenu_Starter();
			}
		}
		

		if(won == 1){
			GetComponent<AudioSource>().clip = char_info.ann_win_one[Random.Range(0,char_info.ann_win_one.Length)];
			GetComponent<AudioSource>().PlayDelayed(1);
		}

		// Runs for player 1 only; on a fail it stops control and starts an 8-step death.
		for(int i = 1; i < 2; i++){
			if(timeout || won == 6){
				if(i != won && playerObjects[i]){
					playerObjects[i].GetComponent<arena_polar_controller>().isControllable = false;
					playerObjects[i].GetComponent<arena_polar_controller>().Reset();
					if(won != 6){
						playerObjects[i].GetComponent<arena_polar_controller>().dying = true;
					}else{
						playerObjects[i].GetComponent<arena_polar_controller>().death_timer = 8;
						playerObjects[i].GetComponent<arena_polar_controller>().dying = true;

						if(i != 1){
							playerObjects[i].GetComponent<arena_polar_controller>().winning = true;
						}
					}

					playerObjects[i].GetComponent<arena_polar_ai>().task = -1;
					playerObjects[i].GetComponent<arena_polar_ai>().action = -1;
				}
			}
		}

		// On a win, the winner and, in team battle, player 2 are frozen in their winning state.
		if(won != 5 && won != 6){
			if(playerObjects[won]){
				playerObjects[won].GetComponent<arena_polar_controller>().isControllable = false;
				playerObjects[won].GetComponent<arena_polar_controller>().Reset();
				playerObjects[won].GetComponent<arena_polar_controller>().winning = true;
			}

			if(isTeamBattle && playerObjects[2]){
				playerObjects[2].GetComponent<arena_polar_controller>().isControllable = false;
				playerObjects[2].GetComponent<arena_polar_controller>().Reset();
				playerObjects[2].GetComponent<arena_polar_controller>().winning = true;
			}
		}

		if(won == 6){
			gamemanager.fail_count++;
		}

		// A type 3 medal result has become 1 by here, so it schedules the end countdown and is not
		// counted as a fail.
		if(won != 6 || won == 6 && ArcActive)
			InvokeRepeating("Time_RoundEnd",1,1);
	}

	/// <summary>
	/// Once per second: shows 3, 2, 1 on ticks 2 to 4; at 0 it sets -1 so Update begins DecideWin,
	/// starts the boss and stops itself.
	/// </summary>
	void Time_RoundStart(){
		roundStartTimer--;

		Debug.Log("COUNTDOWN: " + roundStartTimer);

		AudioSource countdown_sound = gameObject.GetComponent<AudioSource>();

		if(roundStartTimer == 3){
			countdown_sound.clip = char_info.ann_3;
			countdown_objects[0].SetActive(true);
			GetComponent<AudioSource>().Play();
		}else if(roundStartTimer == 2){
			countdown_sound.clip = char_info.ann_2;
			countdown_objects[1].SetActive(true);
			GetComponent<AudioSource>().Play();
		}else if(roundStartTimer == 1){
			countdown_sound.clip = char_info.ann_1;
			countdown_objects[2].SetActive(true);
			GetComponent<AudioSource>().Play();
		}else if(roundStartTimer == 0){
			roundStartTimer = -1;

			for(int i = 1; i < players+1; i++){
				if(playerObjects[i]){

				}
			}

			if(TiltingArena){
				arena_floor.GetComponent<tilting_floor>().Start_Tilt();
			}

			if(!checkpoint){
				boss.GetComponent<bearm_object>().awaitingPosition = true;
			}else{
				boss_phase2.GetComponent<bearm_phase2_object>().Start_Setup();
			}


			Debug.Log("GO!");
			countdown_sound.clip = char_info.ann_go;
			GetComponent<AudioSource>().Play();
			countdown_objects[3].SetActive(true);
			roundStarting = false;
			CancelInvoke("Time_RoundStart");
		}
	}

	public void ForceWin(){
		won = 1;

		End_Round(won, false);
	}

	/// <summary>
	/// Forces a fail with endtimer 1, so the next Time_RoundEnd tick reaches 0 and rebuilds the
	/// round at once.
	/// </summary>
	public void RestartRound(){
		GameObject GMobj = GameObject.Find("gamemode_manager");
		GMobj.GetComponent<gamemodes>().ResetScore();
		won = 6;
		endtimer = 1;
		roundEnding = true;
		InvokeRepeating("Time_RoundEnd",1,1);
		CancelInvoke("Time_RoundStart");
	}

	public string Call_Mod(int type){
		return Arc_Mods[type];
	}

	/// <summary>
	/// Ticked once per second from End_Round or RestartRound; checks on endtimer time the sounds,
	/// scoreboard and final step. E.g. a non-arcade win from 7 shows the scoreboard at 4 and
	/// restarts at 0.
	/// </summary>
	void Time_RoundEnd(){
		GameObject GMobj = GameObject.Find("gamemode_manager");
		gamemodes gamemanager = GMobj.GetComponent<gamemodes>();
		endtimer--;
		AudioSource countdown_sound = gameObject.GetComponent<AudioSource>();

		// In arcade, a win reaches 5 first and sets gameEnding, which skips the scoreboard block
		// at 4.
		if(endtimer == 5 && won !=5 && won != 6 && !gameEnding){
			if(ArcActive){
				gameEnding = true;
			}
		}

		if(endtimer == 4 && won == 6 && !gameEnding){
			countdown_sound.clip = sfx_fail;
			GetComponent<AudioSource>().Play();
			if(ArcActive){
				gameEnding = true;
			}
		}

		if(endtimer == 4 && ArcActive && won == 1){
			if(!isTeamBattle){
				playerObjects[won].GetComponent<arena_polar_controller>().Win_Sound();
			}else if(playerObjects[1]){
				playerObjects[1].GetComponent<arena_polar_controller>().Win_Sound();
			}else if(playerObjects[2]){
				playerObjects[2].GetComponent<arena_polar_controller>().Win_Sound();
			}
		}

		if(endtimer == 4 && won !=5 && won != 6 && !gameEnding){
			bool final_screen = false;

	    	if(playerObjects[won]){
				playerObjects[won].GetComponent<arena_polar_controller>().Win_Sound();
		    }

			
			// If the scoreboard reports the final screen, endtimer jumps back to 5 so it holds for
			// five more ticks before QuitArena.
			final_screen = gamemanager.DisplayScoreboard(won);

			if(final_screen){
				endtimer = 5;
				gameEnding = true;
			}
		}

		if(endtimer == 6 && gameEnding){

			gamemanager.Scoreboard_End();
		}

		if(endtimer == 1){
			roundEnding = true;
		}

		// Arcade reports the result and stops here; other modes either quit or clear the scene and
		// rebuild the round.
		if(endtimer == 0){
			if(ArcActive){
				if(won == 1){
					gamemanager.Arcade_Progress(true);
				}else{
					gamemanager.Arcade_Progress(false);
				}
			}else{
				countdown_objects[4].SetActive(false);
			
				if(gameEnding){
					gamemanager.QuitArena();
				}else{
				gamemanager.RoundTransition();

				if(won == 6){
					gamemanager.ResetScore();
				}
				won = 0;
				round_end = false;

				if(isLocal || Network.isServer){
					gamemanager.FlushScoreboard();
					
					crates = GameObject.FindGameObjectsWithTag("crate");
					foreach (GameObject crate in crates){
						Destroy(crate);
					}
				}

				wumpas = GameObject.FindGameObjectsWithTag("wumpa");
				foreach (GameObject wumpa in wumpas){
					if(!isLocal){
						Network.Destroy(wumpa.GetComponent<NetworkView>().viewID);
					}else{
						Destroy(wumpa);
					}
				}

				wumpas = GameObject.FindGameObjectsWithTag("Player");
				foreach (GameObject wumpa in wumpas){
					Destroy(wumpa);
				}

				wumpas = GameObject.FindGameObjectsWithTag("explosion");
				foreach (GameObject wumpa in wumpas){
					Destroy(wumpa);
				}

				wumpas = GameObject.FindGameObjectsWithTag("trigger3");
				foreach (GameObject wumpa in wumpas){
					Destroy(wumpa);
				}

				// Destroy is deferred to the end of the frame, so clearing each slot is what lets
				// the Start call below, in the same frame, see the slot as empty and spawn again.
				for(int i = 1; i < players+1; i++){
					if(playerObjects[i]){
						playerObjects[i].GetComponent<arena_polar_controller>().Reset();
						if(isLocal){
							Destroy(playerObjects[i]);
						}else{
							Network.Destroy(playerObjects[i].GetComponent<NetworkView>().viewID);
						}
			
						playerObjects[i] = null;
					}
				}

				GameObject gimmick = GameObject.Find("gimmick_manager");
				if(gimmick)
					gimmick.GetComponent<gimmick_manager>().Reset();
				
				if(TiltingArena){
					arena_floor.GetComponent<tilting_floor>().Reset();
				}

				foreach(GameObject obj in AIobjects){
					if(obj)
						Destroy(obj);
				}
				AIobjects.Clear();

				// Start cancels this repeating call, so the countdown stops once the new round
				// begins.
				passedRound = true;
				round_end = false;

				Start();
				}
			}
		}
	}
}
