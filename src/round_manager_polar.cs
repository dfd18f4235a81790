/*
 * Runs a round-based arena match: it reads match settings from the gamemodes manager, spawns and
 * configures up to four characters, counts down the start, drops bombs at intervals, judges the
 * result from character health and runs an end-of-round countdown before restarting or leaving.
 * Awake copies the player setup from the manager, and Start builds each round; it is re-run for
 * every later round. Update polls bomb spawning and the win checks, and End_Round hands off to the
 * repeating Time_RoundEnd tick. Player slots are indexed 1 to 4 with index 0 unused. The shared
 * field won encodes the outcome: 1 to 4 is a winning slot, 5 a tie and 6 a failure.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI; 

public class round_manager_polar : MonoBehaviour 
{
	public AudioClip sfx_fail;
	
    private GameObject[] crates;
    private GameObject[] wumpas;
    /// <summary>
    /// Spawn positions recorded by Start at index slot-1. The height of entry 0 is reused by
    /// SpawnBomb and SpawnPlayer as their drop height.
    /// </summary>
    private Vector3[] spawnList = new Vector3[5];

    /// <summary>
    /// Seconds left in the end-of-round countdown, decremented once per second by Time_RoundEnd.
    /// </summary>
    public int endtimer;
    public bool round_end;
    /// <summary>
    /// Round outcome: 0 while undecided, 1 to 4 the winning slot, 5 a tie, 6 a failure. In team
    /// battles 1 stands for slots 1-2 and 3 for slots 3-4.
    /// </summary>
    public int won;

    /// <summary>
    /// Start countdown. Time_RoundStart counts it down from 5 and parks it at -1 once the round is
    /// live, which is the value Update waits for before judging wins.
    /// </summary>
    public int roundStartTimer = 5;
    public  bool roundStarting;
    public  bool roundEnding;

    public  GameObject[] Character_prefab;
    public  GameObject[] countdown_objects;
    /// <summary>
    /// Per-slot AI flags, sized 5 and used at indices 1 to 4 like the other per-slot arrays.
    /// </summary>
    public  bool[] charAI;
    Collider[] hitColliders;

    public  int players;
    public int[] Character;
    public int thisPlayer;
    public bool isLocal;
    bool setUp;
    /// <summary>
    /// Seconds until the next bomb attempt. PowerupCheck counts it down and rerolls it after each
    /// spawn.
    /// </summary>
    float bombTimer;

    public  GameObject[] playerObjects;
    public bool[] player_ready;

    public bool gameEnding;
    public bool isTeamBattle;
    public  bool passedRound;
    bool AdvActive;
    bool instaFail;
    bool hideCPU;
    public bool timerOff;
    bool ArcActive;
    bool TT_mode;

    private GameObject options;

    public  GameObject arena_floor;
    public GameObject[] arena_walls;
    public GameObject arena_mask;
    public  GameObject prefab_bomb;
    /// <summary>
    /// Floor scale captured by Start. The spawners divide the current floor scale by it to shrink
    /// or grow their spawn radius.
    /// </summary>
    Vector3 orig_scale;

    public bool TiltingArena;
    public bool SplittingArena;
    public bool WindyArena;
    public GameObject[] assist_floors;

    public  gamemodes gm_manager;

    /// <summary>
    /// Six modifier names copied from the manager in arcade or modifier battles. CheckMod matches
    /// against them by exact, case-sensitive string.
    /// </summary>
    public string[] Arc_Mods = new string[6];
    /// <summary>
    /// Set by DecideWin once every human is dead, which makes Update offer a forced end of the
    /// round.
    /// </summary>
    public bool humansDead;
    public GameObject force_objects;
    /// <summary>
    /// Humans and CPUs spawned by Start. cpuCount is then padded so the two add up to at least
    /// four.
    /// </summary>
    public int humanCount;
    public int cpuCount;
    /// <summary>
    /// Set when the forced end fires, so it happens at most once per round; End_Round then makes
    /// the losers die.
    /// </summary>
    public bool end_forced;

    AudioSource aud;
    
    /// <summary>
    /// Gets the manager and audio source before any Start runs. When a manager is present,
    /// Local_Starter copies the player setup.
    /// </summary>
    void Awake () 
	{
		gm_manager = GameObject.Find("gamemode_manager").GetComponent<gamemodes>();
		aud = GetComponent<AudioSource>();
        isLocal = true;

		// Without a manager players stays 0, so Start spawns nobody and Update never calls
		// DecideWin.
		if(!gm_manager) 
		{
			players = 0;			
			Debug.Log("Gamemode manager not found - can't start game!");
		}
		else
		{
			Local_Starter();
		}
	}

    /// <summary>
    /// Scans all six modifier slots. Unset slots are null and never match a non-null name.
    /// </summary>
    private bool CheckMod(string mod)
    {
        for(int i = 0; i < 6; i++)
        {
            if(Arc_Mods[i] == mod)
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Sizes every per-slot array to 5 so slots 1 to 4 can be indexed directly. It then copies each
    /// active slot's character, prefab and AI flag from the manager and marks the slot ready. Slots
    /// above the player count keep their defaults.
    /// </summary>
    void Local_Starter()
    {
        players = gm_manager.playerCount;

        Character_prefab = new GameObject[5];
        Character = new int[5];        
        playerObjects = new GameObject[5];
        player_ready = new bool[5];
        charAI = new bool[5];

        // Local play treats this instance as slot 1. thisPlayer only matters for networked
        // spawning in Start.
        thisPlayer = 1;
        for(int i = 1; i < players+1; i++)
        {
            Character[i] = gm_manager.playerChars[i];
            Character_prefab[i] = gm_manager.playerPrefabs[i];
            charAI[i] = gm_manager.playerAI[i];
            player_ready[i] = true;
        }
        // Local games need no ready screen, so its object is removed.
        GameObject gui_ready = GameObject.Find("gui_ready");
        Destroy(gui_ready);

        // Announcer volume is 0.75 times the announcer setting times master volume; for example
        // 0.8 and 1.0 give 0.6.
        aud.volume = 0.75f*options_manager.announcerVolume*options_manager.masterVolume;
    }

    /// <summary>
    /// Rebuilds playerObjects from every object tagged Player, using each controller's playerUsing
    /// as the slot index.
    /// </summary>
    void SyncPlayerObjects()
    {
        GameObject[] find_me = GameObject.FindGameObjectsWithTag("Player");
        int p_id;

        for(int i = 0; i < find_me.Length; i++)
        {
            p_id = find_me[i].GetComponent<arena_polar_controller>().playerUsing;
            playerObjects[p_id] = find_me[i];
        }
    }

    /// <summary>
    /// Builds a round. It runs as the Unity start event and is called again by StartIt and by
    /// Time_RoundEnd for every later round, so it resets round state rather than assuming a fresh
    /// scene.
    /// </summary>
    void Start () 
    {
        // In networked play the round waits until every slot up to the player count is ready.
        // StartIt calls back in once they are.
        if(!isLocal)
        {
            for(int i = 1; i < players+1; i++)
            {
                if(!player_ready[i])
                    return;
            }
        }

        // Recaptured on every call, so later spawn radii are relative to the floor scale at the
        // start of the current round.
        orig_scale = arena_floor.transform.localScale;

        GameObject timer_arcade = GameObject.Find("gui_arcade_timer");
        if(timer_arcade)
        {
            timer_arcade.GetComponent<arc_timer>().Reset_Timer();
        }

        GameObject timer_round = GameObject.Find("gui_time");
        // With the clock off the round timer is hidden, and DecideWin skips its timeout check.
        timerOff = gm_manager.timerOff;

        if(timerOff && timer_round)
        {
            timer_round.SetActive(false);
        }

        // Adventure settings: the round length comes from the manager. Item types 4 and above hide
        // the clock and put the mask in relic mode, and item type 2 puts it in crystal mode.
        if(gm_manager && gm_manager.advActive)
        {
            if(!timerOff)
            {
                int set_me = gm_manager.time_limit;
                timer_round.GetComponent<game_timer_new>().RoundLength = set_me;
            }
            
            if(gm_manager.advItemType >= 4)
            {
                if(timer_round)
                {
                    timer_round.SetActive(false);
                }

                TT_mode = true;
                arena_mask.GetComponent<mask_script>().RelicMode = true;
            }
            
            if(gm_manager.advItemType == 2)
            {
                arena_mask.GetComponent<mask_script>().CrystalMode = true;
            }

            AdvActive = gm_manager.advActive;
            instaFail = gm_manager.instaFail;
            hideCPU = gm_manager.hideCPU;
        }

        // Arcade games set instaFail and copy the six modifiers and the arcade clock value from
        // the manager.
        if (gm_manager && gm_manager.arcActive)
        {
            int set_me = gm_manager.time_limit;
            timer_round.GetComponent<game_timer_new>().RoundLength = set_me;

            ArcActive = true;
            instaFail = true;

            for (int i = 0; i < 6; i++)
            {
                Arc_Mods[i] = gm_manager.modifiers[i];
            }

            GameObject timer_arc = GameObject.Find("gui_arcade_timer");
            if(timer_arc)
            {
                timer_arc.GetComponent<arc_timer>().game_time = gm_manager.arc_timer;
            }
        }

        // Modifier battles copy the same six slots. Each arena modifier listed here turns on the
        // mask's crystal mode, and CONSTANT LASER also sets hurtAll.
        if(gm_manager && gm_manager.isModBattle)
        {
            for(int i = 0; i < 6; i++)
            {
                Arc_Mods[i] = gm_manager.modifiers[i];
            }

            if(CheckMod("CONSTANT LASER"))
            {
                arena_mask.GetComponent<mask_script>().CrystalMode = true;
                arena_mask.GetComponent<mask_script>().hurtAll = true;
            }
            if(CheckMod("FAST TILT"))
            {
                arena_mask.GetComponent<mask_script>().CrystalMode = true;
            }
            if(CheckMod("FAST MELT"))
            {
                arena_mask.GetComponent<mask_script>().CrystalMode = true;
            }
            if(CheckMod("STRONG WIND"))
            {
                arena_mask.GetComponent<mask_script>().CrystalMode = true;
            }
            if(CheckMod("4-WAY SPLITS"))
            {
                arena_mask.GetComponent<mask_script>().CrystalMode = true;
            }
        }

        if(gm_manager)
        {
            isTeamBattle = gm_manager.isTeamBattle;
        }
        
        // Stops the previous round's end countdown, because Time_RoundEnd itself calls Start when
        // moving to the next round.
        CancelInvoke("Time_RoundEnd");
        roundEnding = false;

        roundStarting = true;
        humansDead = false;
        end_forced = false;
        cpuCount = 0;
        humanCount = 0;

        // This is the integer overload of Random.Range, whose max is exclusive, so the delay is a
        // whole 8 to 12 seconds.
        bombTimer = Random.Range(8,13);

        if (players > 0)
        {
        	
            // Only empty slots are spawned. Time_RoundEnd nulls every slot before restarting, so
            // each new round respawns everyone, while a character already placed by SpawnPlayer is
            // kept.
            for (int i = 1; i < players+1; i++)
            {
                if(!playerObjects[i])
                {
                    // Locally every slot is spawned here. In networked play each instance spawns
                    // only its own slot, with Network.Instantiate.
                    if(isLocal || (!isLocal && i == thisPlayer))
                    {
                        GameObject spawn = GameObject.Find("charspawn"+i);

                        // Slot 1 is stored at index 0, and that entry's height later serves as the
                        // bomb drop height.
                        spawnList[i-1] = spawn.transform.position;

                        if(!isLocal)
                            playerObjects[i] = Network.Instantiate(Character_prefab[i], spawn.transform.position, spawn.transform.rotation, 0) as GameObject;
                        else
                            playerObjects[i] = Instantiate(Character_prefab[i], spawn.transform.position, spawn.transform.rotation) as GameObject;
                        
                        arena_polar_controller apc = playerObjects[i].GetComponent<arena_polar_controller>();

                        apc.isLocal = isLocal;
                        apc.isAI = charAI[i];
                        apc.SetPlayer(i);
                        apc.icePhysics = true;

                        apc.arena_center = arena_floor;

                        // AI characters get EvilMode on splitting arenas.
                        if(charAI[i] && SplittingArena)
                        {
                            playerObjects[i].GetComponent<arena_polar_ai>().EvilMode = true;
                        }

                        // These counts feed the humansDead check in DecideWin, which compares dead
                        // humans with humanCount.
                        if(charAI[i])
                        {
                            cpuCount++;
                        }
                        else
                        {
                            humanCount++;
                        }

                        if(WindyArena)
                        {
                            apc.windEffect = true;
                            apc.wind = arena_mask.GetComponent<mask_script>().weather.transform;
                        }

                        // ON FOOT calls Polar_Delete on the controller.
                        if(CheckMod("ON FOOT"))
                        {
                            apc.Polar_Delete();
                        }

                        // MINI SIZE halves all three scale axes and raises both audio pitches 1.5
                        // times. BIG SIZE is checked only when MINI SIZE is absent; it scales by
                        // 1.5 and multiplies pitch by 0.75.
                        if(CheckMod("MINI SIZE"))
                        {
                            Vector3 new_scale = new Vector3(playerObjects[i].transform.localScale.x * 0.5f, playerObjects[i].transform.localScale.y * 0.5f, playerObjects[i].transform.localScale.z * 0.5f);
                            playerObjects[i].transform.localScale = new_scale;

                            playerObjects[i].GetComponent<AudioSource>().pitch *= 1.5f;
                            apc.voice.pitch *= 1.5f;
                        }
                        else if(CheckMod("BIG SIZE"))
                        {
                            Vector3 new_scale = new Vector3(playerObjects[i].transform.localScale.x * 1.5f, playerObjects[i].transform.localScale.y * 1.5f, playerObjects[i].transform.localScale.z * 1.5f);
                            playerObjects[i].transform.localScale = new_scale;

                            playerObjects[i].GetComponent<AudioSource>().pitch *= 0.75f;
                            apc.voice.pitch *= 0.75f;
                        }

                        if(CheckMod("SUPER FAST"))
                        {
                            apc.fastMode = true;
                        }

                        if(CheckMod("LOW GRAVITY"))
                        {
                            apc.LowGravSetup();
                        }

                        if(CheckMod("LONG STUN"))
                        {
                            apc.longStun = true;
                        }

                        // Both branches set the same step offset and slope limit. Only tilting
                        // arenas also turn on stickyGround.
                        if(TiltingArena)
                        {
                            apc.stickyGround = true;
                            playerObjects[i].GetComponent<CharacterController>().stepOffset = .1f;
                            playerObjects[i].GetComponent<CharacterController>().slopeLimit = 90f;
                        }
                        else
                        {
                            playerObjects[i].GetComponent<CharacterController>().slopeLimit = 90f;
                            playerObjects[i].GetComponent<CharacterController>().stepOffset = 0.1f;
                        }

                        // Advantaged slots get multiplied charge: slot 4 triple and any other slot
                        // double. For example, a maxCharge of 10 becomes 30 for slot 4 and 20
                        // otherwise.
                        if(gm_manager.playerAdvantage[i] == true)
                        {
                            if(i == 4)
                            {
                                apc.charge *= 3;
                                apc.maxCharge *= 3;
                            }
                            else
                            {
                                apc.charge *= 2;
                                apc.maxCharge *= 2; 
                            }
                        }
                    }
                }
            }
        }
        roundStartTimer = 5;
        // Time_RoundStart ticks every second, starting one second later. Its first tick takes 5 to
        // 4 silently, the next three announce 3, 2 and 1, and the fifth reaches 0 and starts play.
        InvokeRepeating("Time_RoundStart", 1, 1);

        // Pads the CPU count so humans plus CPUs make four; for example, 1 human and 1 CPU give
        // cpuCount 3.
        if(humanCount + cpuCount < 4)
        {
            cpuCount = 4 - humanCount;
        }

        if(timer_round)
        {
            timer_round.GetComponent<game_timer_new>().Start();
            timer_round.GetComponent<game_timer_new>().TimerUpdate();
        }

        // Every slot is reactivated at full health, moved to its controller's spawn pose and
        // frozen until Time_RoundStart grants control.
        if (players > 0) 
        {
            for (int i = 1; i < players + 1; i++) 
            {
                playerObjects[i].SetActive(true);
                playerObjects[i].GetComponent<arena_polar_controller>().Health = playerObjects[i].GetComponent<arena_polar_controller>().maxHealth;

                playerObjects[i].transform.position = playerObjects[i].GetComponent<arena_polar_controller>().spawn;
                playerObjects[i].transform.rotation = playerObjects[i].GetComponent<arena_polar_controller>().spawnrot;

                playerObjects[i].GetComponent<arena_polar_controller>().isControllable = false;
            }
        }

        if(CheckMod("FAST MASK"))
        {
            arena_mask.GetComponent<mask_script>().FastMask = true;
        }

        // Walls are switched on every round.
        for(int i = 0; i < arena_walls.Length;i++)
        {
            arena_walls[i].SetActive(true);
        }
    }

    /// <summary>
    /// Counts bombTimer down each frame. Once it reaches zero, it spawns a bomb only when no bomb
    /// clone exists and every object tagged wumpa is named exactly wumpa(Clone). While blocked, the
    /// timer stays at or below zero, so the check repeats every frame until it passes and the timer
    /// is rerolled.
    /// </summary>
    void PowerupCheck()
    {
        if(bombTimer > 0)
        {
            bombTimer -= Time.deltaTime;
        }
        else
        {
            GameObject check_bomb = GameObject.Find("powerup_bomb(Clone)"); 
            bool go = true;

            if(!check_bomb)
            {
                // With no wumpa objects at all, go stays true.
                GameObject[] wumpa = GameObject.FindGameObjectsWithTag("wumpa");
                foreach(GameObject wpa in wumpa)
                {
                    if(wpa.name != "wumpa(Clone)")
                        go = false;
                }
            }
            else
            {
                go = false;
            }

            if(go)
            {
                SpawnBomb();
                // 2x BOMBS spawns a second bomb at its own random spot.
                if(CheckMod("2x BOMBS"))
                {
                    SpawnBomb();
                }
                bombTimer = Random.Range(8,13);
            }
        }
    }

    /// <summary>
    /// Places one bomb prefab at the height of slot 1's spawn point. It goes on a random spot
    /// around the floor's centre, or near one of the four assist floors when the arena splits.
    /// </summary>
    void SpawnBomb()
    {
        GameObject spawn_bomb;

        Vector3 centerOfCircle = new Vector3(arena_floor.transform.position.x,spawnList[0].y, arena_floor.transform.position.z);

        if(!SplittingArena)
        {
            // Random radius between 1 and 20, scaled by how much the floor has changed since
            // Start. For example, a floor at half its starting x scale allows at most 10.
            float outer_safe = Random.Range(1, 20 * (arena_floor.transform.localScale.x / orig_scale.x));
            float random_angle = Random.Range(-4f,4f);
            // Rotates the offset by the random angle, while a magnitude delta of 0 keeps its
            // length at the chosen radius.
            Vector3 item_point = Vector3.RotateTowards(new Vector3(outer_safe, 0, 0), new Vector3(-outer_safe, 0, 0), random_angle, 0);

            centerOfCircle += item_point;

            // On tilting floors the bomb starts 3 units higher.
            if(TiltingArena)
            {
            	centerOfCircle += (Vector3.up)*(3);
        	}
        }
        else
        {
            // Integer Random.Range(0,4) picks assist floor 0 to 3, then x and z are jittered by up
            // to 4 units.
            int pick_one = Random.Range(0,4);
            Vector3 assist_pos = assist_floors[pick_one].transform.position;
            centerOfCircle = new Vector3(assist_pos.x + Random.Range(-4f,4f),spawnList[0].y, assist_pos.z + Random.Range(-4f,4f));
        }

        spawn_bomb = Instantiate(prefab_bomb, centerOfCircle, Quaternion.identity);

        // On tilting arenas the pickup's fell flag is cleared after spawning.
        if(TiltingArena)
        {
            spawn_bomb.GetComponent<powerup_pickup>().fell = false;
        }
    }

    /// <summary>
    /// Creates a character for slot type in the middle of a round, controllable at once, and stores
    /// it in playerObjects in place of any reference already there. The random spot only sets where
    /// it is instantiated; it is then moved to the controller's spawn pose.
    /// </summary>
    public void SpawnPlayer(int type)
    {
         GameObject pickit;
    
        Vector3 centerOfCircle = new Vector3(arena_floor.transform.position.x,spawnList[0].y, arena_floor.transform.position.z);

        if(!SplittingArena)
        {
            float outer_safe = Random.Range(1, 20 * (arena_floor.transform.localScale.x / orig_scale.x));
            float random_angle = Random.Range(-4f,4f);
            Vector3 item_point = Vector3.RotateTowards(new Vector3(outer_safe, 0, 0), new Vector3(-outer_safe, 0, 0), random_angle, 0);

            centerOfCircle += item_point;
        }
        else
        {
        	int pick_one = Random.Range(0,4);
        	Vector3 assist_pos = assist_floors[pick_one].transform.position;
        	centerOfCircle = new Vector3(assist_pos.x + Random.Range(-4f,4f),spawnList[0].y, assist_pos.z + Random.Range(-4f,4f));
        }

        pickit = Instantiate(Character_prefab[type], centerOfCircle, Quaternion.identity);

        pickit.GetComponent<arena_polar_controller>().isLocal = isLocal;
        pickit.GetComponent<arena_polar_controller>().isAI = charAI[type];
        pickit.GetComponent<arena_polar_controller>().SetPlayer(type);

        pickit.GetComponent<arena_polar_controller>().Health = pickit.GetComponent<arena_polar_controller>().maxHealth;

        pickit.transform.position = pickit.GetComponent<arena_polar_controller>().spawn;
        pickit.transform.rotation = pickit.GetComponent<arena_polar_controller>().spawnrot;

        pickit.GetComponent<arena_polar_controller>().isControllable = true;
        pickit.GetComponent<arena_polar_controller>().canMove = true;
        pickit.GetComponent<arena_polar_controller>().icePhysics = true;

        pickit.GetComponent<arena_polar_controller>().arena_center = arena_floor;

        // The mask's UpdateSafeSpace is given the new character.
        arena_mask.GetComponent<mask_script>().UpdateSafeSpace(pickit);

        if(TiltingArena)
        {
        	// Tilting arenas lift the character 3 units above its spawn.
        	pickit.transform.position += (Vector3.up)*(3);
            pickit.GetComponent<arena_polar_controller>().stickyGround = true;
            pickit.GetComponent<CharacterController>().stepOffset = .1f;
            pickit.GetComponent<CharacterController>().slopeLimit = 90f;
        }
        else
        {
            pickit.GetComponent<CharacterController>().slopeLimit = 90f;
            pickit.GetComponent<CharacterController>().stepOffset = 0.1f;
        }

        playerObjects[type] = pickit;
    }
    
    /// <summary>
    /// Marks every slot ready, removes the ready UI and reruns Start, so a networked round that was
    /// waiting can proceed.
    /// </summary>
    void StartIt()
    {
        for(int i = 1; i < players+1; i++)
        {
            player_ready[i] = true;
        }

        GameObject gui_ready = GameObject.Find("gui_ready");
        Destroy(gui_ready);

        Start();
    }

	/// <summary>
	/// Polls the bomb spawner every frame, judges the result only while the round is live and
	/// undecided, and handles the forced end.
	/// </summary>
	void Update () 
	{
        PowerupCheck();

        // roundStartTimer is -1 only after the GO step, so no result is judged during the
        // countdown.
        if(players > 0 && roundStartTimer == -1 && !round_end && won == 0)
        {
            DecideWin();
        }

        // Once all humans are dead, the force-end objects are shown, fetched from the manager if
        // not assigned. A Jump1 press then ends the round with a random survivor.
        if(humansDead && !end_forced && !round_end)
        {
            if(!force_objects)
            {
                force_objects = gm_manager.force_objects;
            }

            if(!force_objects.activeSelf)
            {
                force_objects.SetActive(true);
            }

            if(Input.GetButtonDown("Jump1"))
            {
                end_forced = true;
                // Every slot 1 to 4 that still holds an object counts as living, human or AI.
                List<int> living = new List<int>();

                for(int i = 1; i < 5; i++)
                {
                    if(playerObjects[i])
                    {
                        living.Add(i);
                    }
                }

                if(living.Count > 0)
                {
                    // Integer Random.Range excludes the max, so each living slot is equally
                    // likely.
                    won = living[Random.Range(0,living.Count)];
                }

                // No survivor makes it a tie.
                if(won == 0)
                {
                    won = 5;
                }

                // Team wins are keyed by the team's first slot, so slot 2 maps to 1 and slot 4 to
                // 3.
                if(isTeamBattle)
                {
                    if(won == 2)
                        won = 1;
                    else if(won == 4)
                        won = 3;
                }

                // In arcade, or in adventure with a nonzero item type, any result other than slot
                // 1 winning becomes a failure.
                if(won != 1 && (ArcActive || (AdvActive && gm_manager.advItemType != 0)))
                {
                    won = 6;
                    End_Round(won, false);
                    Debug.Log("FORCE - FAIL");
                }
                else
                {
                    Debug.Log("FORCE - WON: "+won);
                    round_end = true;
                    End_Round(won, false);
                    force_objects.SetActive(false);
                }
            }
        }
	}

    /// <summary>
    /// Judges the round each frame. It checks the timeout first, then tallies dead slots against
    /// the failure, tie, free-for-all and team rules, and ends the round through End_Round as soon
    /// as one applies.
    /// </summary>
    void DecideWin()
    {
        GameObject timer = GameObject.Find("gui_time");

        // On timeout, adventure with a nonzero item type fails with a time-out announcement.
        // Otherwise arcade fails and any other game is a tie, passed to End_Round with timeout
        // true.
        if(!timerOff && timer.GetComponent<game_timer_new>().RoundTime <= 0)
        {
            if(gm_manager && AdvActive && gm_manager.advItemType != 0)
            {
                won = 6;
                aud.clip = char_info.ann_time_out[Random.Range(0,char_info.ann_time_out.Length)];
                aud.PlayDelayed(1f);
                End_Round(won, false);
                Debug.Log("TIMEOUT - FAIL (6) !");
            }
            else
            {
                won = 5;

                if(ArcActive || (AdvActive && gm_manager.advItemType != 0))
                {
                    won = 6;
                    End_Round(won, false);
                    Debug.Log("TIMEOUT - FAIL");
                    return;
                }

                round_end = true;
                Debug.Log("TIMEOUT - TIE (5)! ");
                End_Round(won, true);
            }
        }

        // Skipped once a branch above has ended the round, since End_Round sets round_end.
        if(!round_end)
        {
            float[] health = new float[5];
            bool[] dead = new bool[5];
            int total_dead = 0;
            int crew_dead = 0;

            // A slot with no object counts as zero health, so missing or destroyed characters
            // count as dead.
            for(int i = 1; i < 5; i++)
            {
                if(!playerObjects[i])
                {
                    health[i] = 0;
                }
                else
                {
                    health[i] = playerObjects[i].GetComponent<arena_polar_controller>().Health;
                }

                if(health[i] <= 0)
                {
                    if(AdvActive)
                    {
                        // Adventure item type 3 ignores deaths in slots other than 1, except slot
                        // 2 in team battles.
                        if(gm_manager.advItemType == 3 && i != 1)
                        {
                            if(isTeamBattle && i == 2)
                            {
                                dead[i] = true;
                                total_dead++;

                                // crew_dead counts only human slots within the player count.
                                if(!charAI[i] && i <= players)
                                    crew_dead++;
                            }
                        }
                        else
                        {
                            dead[i] = true;
                            total_dead++;

                            if(!charAI[i] && i <= players)
                                crew_dead++;
                        }
                    }
                    else
                    {
                        dead[i] = true;
                        total_dead++;

                        if(!charAI[i] && i <= players)
                            crew_dead++;
                    }
                }
            }

            // Arcade, and adventure with a nonzero item type, fail as soon as slot 1 is dead, or
            // both slots 1 and 2 in a team battle.
            if(AdvActive || ArcActive)
            {
                if ((isTeamBattle && dead[1] && dead[2]) || (!isTeamBattle && dead[1]))
                {
                    if(AdvActive)
                    {
                        if(gm_manager.advItemType != 0)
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
            }

            // All humans dead, with at least one human present, sets humansDead, except in
            // adventure with a nonzero item type. Update then offers the forced end.
            if(!humansDead && crew_dead >= humanCount && humanCount > 0)
            {
                if(AdvActive && gm_manager.advItemType == 0)
                {
                    humansDead = true;
                }
                else if(!AdvActive)
                {
                    humansDead = true;
                }
            }

            // All four slots dead is a tie; for example, the last two fall in the same frame.
            if(total_dead == 4)
            {
                Debug.Log("TIE!");
                won = 5;
                End_Round(won, false);
                return;
            }

            if(!isTeamBattle)
            {
                // Free-for-all: with three dead, the lowest-numbered surviving slot wins.
                if(won != 6 && total_dead == 3)
                {
                    round_end = true;
                    for(int i = 1; i < 5; i++)
                    {
                        if(!dead[i])
                        {
                            won = i;
                            break;
                        }
                    }

                    Debug.Log("PLAYER WON: "+won);
                    End_Round(won, false);
                }
            }
            else
            {
                // Team battle pits slots 1-2 against 3-4, and the winning team is reported by its
                // first slot.
                if(won != 6)
                {
                    if(dead[1] && dead[2])
                    {
                        round_end = true;
                        won = 3;
                        Debug.Log("TEAM WON: 2");
                        End_Round(won, false);
                    }
                    else if(dead[3] && dead[4])
                    {
                        round_end = true;
                        won = 1;
                        Debug.Log("TEAM WON: 1");
                        End_Round(won, false);
                    }
                }
            }
        }  
    }

    /// <summary>
    /// Marks one slot ready. Start checks these flags before a networked round begins.
    /// </summary>
    void ReadyUp(int play)
    {
        player_ready[play] = true;
    }

	/// <summary>
	/// Records the result and turns it into announcer audio, fail menus and per-character win or
	/// death states. It starts Time_RoundEnd for every result except a non-arcade failure. It sets
	/// round_end itself, so DecideWin stops after the first call.
	/// </summary>
	void End_Round(int result, bool timeout)
	{
        won = result;

        if(force_objects)
        {
            force_objects.SetActive(false);
        }

        if(AdvActive == true)
        {
            // In adventure item type 0, an opponent's win that would reach the score limit becomes
            // a failure. For example, with a limit of 3, a slot already at 2 turns its win into 6.
            if(won != 1 && won != 5 && won != 6 && gm_manager.advItemType == 0)
            {
                if(gm_manager.playerScore[result] + 1 >= gm_manager.score_limit)
                {
                    won = 6;
                }
            }
        }

        // Failure wipes the score, except in adventure item type 3, where slot 1's score is
        // checked against the medal goal below.
        if(won == 6 && gm_manager.advItemType != 3)
        {
            gm_manager.ResetScore();
        }

        round_end = true;

        // A tie runs a 4-second end countdown and a win runs 7. A non-arcade failure leaves
        // endtimer alone because no countdown is started for it.
        if(won == 5)
        {
            endtimer = 4;
        }
        else if(won != 6 || (won == 6 && ArcActive))
        {
            endtimer = 7;
        }

        if(won < 5 && !ArcActive)
        {
            // Character ids are 1-based while the announcer table is 0-based, so 1 is subtracted.
            // The costume picks the clip's second index.
            int real = Character[won]-1;

            if(!isTeamBattle)
            {
                aud.clip = char_info.ann_character[real, gm_manager.playerCostumes[won]];
            }
            else
            {
                aud.clip = char_info.ann_team[won];
            }

            aud.PlayDelayed(1f);
        }
        else if(won == 5)
        {
            aud.clip = char_info.ann_tie;
            aud.PlayDelayed(1f);
        }
        else if(won == 6)
        {
            GameObject timer = GameObject.Find("gui_time");
            // The fail voice plays unless adventure has the clock off or the clock has run out.
            if(!AdvActive || (AdvActive && !timerOff && timer.GetComponent<game_timer_new>().RoundTime > 0))
            {
                aud.clip = char_info.ann_fail[Random.Range(0,char_info.ann_fail.Length)];
                aud.PlayDelayed(0.5f);
            }

            // Item type 3 turns the failure into a slot 1 win when its score meets the first medal
            // goal, which also skips the fail count and gives the 7-second countdown. Otherwise
            // the fail overlay and menu appear.
            if(gm_manager.advItemType == 3)
            {
                if(gm_manager.playerScore[1] >= arena_info.medal_goals[gm_manager.arena, 0])
                {
                    won = 1;

                    endtimer = 7;
                }
                else
                {
                    aud.clip = char_info.ann_fail[Random.Range(0,char_info.ann_fail.Length)];
                    aud.PlayDelayed(0.5f);

                    countdown_objects[4].SetActive(true);
                    gm_manager.FailMenu_Starter();
                }

            }
            else
            {
                if(AdvActive && timerOff)
                {
                    aud.clip = char_info.ann_fail[Random.Range(0,char_info.ann_fail.Length)];
                    aud.PlayDelayed(0.5f);
                }

                // The fail overlay always shows here. Arcade skips the fail menu because
                // Time_RoundEnd calls Arcade_Progress instead.
                countdown_objects[4].SetActive(true);
                if(!ArcActive)
                {
                    gm_manager.FailMenu_Starter();
                }
            }
        }

        if(ArcActive && won == 1)
        {
            aud.clip = char_info.ann_win_one[Random.Range(0,char_info.ann_win_one.Length)];
            aud.PlayDelayed(1f);
        }

        if(AdvActive && won == 1 && gm_manager.advItemType > 0)
        {
            aud.clip = char_info.ann_win_one[Random.Range(0,char_info.ann_win_one.Length)];
            aud.PlayDelayed(1f);
        }

        // On timeout or failure, the other characters are frozen and reset. On a tie they die; on
        // a failure slot 1 dies and the rest are marked winning.
        if(!isTeamBattle)
        {
            for(int i = 1; i < players+1; i++)
            {
                if(timeout || won == 6)
                {
                    if(playerObjects[i] && i != won)
                    {
                        playerObjects[i].GetComponent<arena_polar_controller>().isControllable = false;
                        playerObjects[i].GetComponent<arena_polar_controller>().Reset();

                        if(won != 6)
                        {
                            playerObjects[i].GetComponent<arena_polar_controller>().death_timer = 11;
                            playerObjects[i].GetComponent<arena_polar_controller>().dying = true;

                            if(won != 5)
                            {
                                playerObjects[won].GetComponent<arena_polar_ai>().task = -1;
                                playerObjects[won].GetComponent<arena_polar_ai>().action = -1;
                            }
                        }
                        else
                        {
                            if(i != 1)
                            {
                                playerObjects[i].GetComponent<arena_polar_controller>().winning = true;
                            }
                            else
                            {
                                playerObjects[i].GetComponent<arena_polar_controller>().dying = true;
                                playerObjects[i].GetComponent<arena_polar_controller>().death_timer = 11;
                            }
                        }
                    }
                }
            }
            
        }
        else
        {
            // Team version, also on timeout or failure: a tie kills everyone, and a failure kills
            // slots 1-2 and marks slots 3-4 winning.
            for(int i = 1; i < players+1; i++)
            {
                if(timeout || won == 6)
                {
                    if(playerObjects[i])
                    {
                        playerObjects[i].GetComponent<arena_polar_controller>().isControllable = false;
                        playerObjects[i].GetComponent<arena_polar_controller>().Reset();

                        if(won == 5)
                        {
                            playerObjects[i].GetComponent<arena_polar_controller>().death_timer = 11;
                            playerObjects[i].GetComponent<arena_polar_controller>().dying = true;
                        }
                        else if(won == 6)
                        {
                            if(i == 1 || i == 2)
                            {
                                playerObjects[i].GetComponent<arena_polar_controller>().death_timer = 11;
                                playerObjects[i].GetComponent<arena_polar_controller>().dying = true;
                            }
                            else
                            {
                                playerObjects[i].GetComponent<arena_polar_controller>().winning = true;
                            }
                        }
                        else
                        {
                            playerObjects[i].GetComponent<arena_polar_controller>().death_timer = 11;
                            playerObjects[i].GetComponent<arena_polar_controller>().dying = true;

                            if(won == 1)
                            {
                                if(i == 1 || i == 2)
                                {
                                    playerObjects[i].GetComponent<arena_polar_controller>().winning = true;
                                }
                            }
                            else if(won == 3)
                            {
                                if(i == 3 || i == 4)
                                {
                                    playerObjects[i].GetComponent<arena_polar_controller>().winning = true;
                                }
                            }
                        }

                        if(won != 5 && won != 6)
                        {
                            playerObjects[won].GetComponent<arena_polar_ai>().task = -1;
                            playerObjects[won].GetComponent<arena_polar_ai>().action = -1;
                        }
                    }
                }
            }
        }

        // A normal win freezes and resets the winner, or the winning pair, and clears its AI task
        // and action. Losers are frozen and die only when adventure runs without a clock or the
        // end was forced.
        if(won != 5 && won != 6)
        {
            if(!isTeamBattle)
            {
                if(playerObjects[won])
                {
                    playerObjects[won].GetComponent<arena_polar_controller>().isControllable = false;
                    playerObjects[won].GetComponent<arena_polar_controller>().Reset();
                    playerObjects[won].GetComponent<arena_polar_controller>().winning = true;
                    playerObjects[won].GetComponent<arena_polar_ai>().task = -1;
                    playerObjects[won].GetComponent<arena_polar_ai>().action = -1;
                }
                
                for(int i = 1; i < 5; i++)
                {
                    if(i != won && playerObjects[i])
                    {
                        playerObjects[i].GetComponent<arena_polar_controller>().isControllable = false;
                        if((AdvActive && timerOff) || end_forced)
                        {
                            playerObjects[i].GetComponent<arena_polar_controller>().death_timer = 11;
                            playerObjects[i].GetComponent<arena_polar_controller>().dying = true;
                        }
                        playerObjects[i].GetComponent<arena_polar_ai>().task = -1;
                        playerObjects[i].GetComponent<arena_polar_ai>().action = -1;
                    }
                }
            }
            else
            {
                if(won == 1)
                {
                    for(int i = 1; i < 3; i++)
                    {
                        if(playerObjects[i])
                        {
                            playerObjects[i].GetComponent<arena_polar_controller>().isControllable = false;
                            playerObjects[i].GetComponent<arena_polar_controller>().Reset();
                            playerObjects[i].GetComponent<arena_polar_controller>().winning = true;
                            playerObjects[i].GetComponent<arena_polar_ai>().task = -1;
                            playerObjects[i].GetComponent<arena_polar_ai>().action = -1;
                        }
                    }

                    for(int i = 3; i < 5; i++)
                    {
                        if(playerObjects[i])
                        {
                            playerObjects[i].GetComponent<arena_polar_controller>().isControllable = false;
                            if((AdvActive && timerOff) || end_forced)
                            {
                                playerObjects[i].GetComponent<arena_polar_controller>().death_timer = 11;
                                playerObjects[i].GetComponent<arena_polar_controller>().dying = true;
                            }
                            playerObjects[i].GetComponent<arena_polar_ai>().task = -1;
                            playerObjects[i].GetComponent<arena_polar_ai>().action = -1;
                        }
                    }
                }
                else
                {
                    for(int i = 3; i < 5; i++)
                    {
                        if(playerObjects[i])
                        {
                            playerObjects[i].GetComponent<arena_polar_controller>().isControllable = false;
                            playerObjects[i].GetComponent<arena_polar_controller>().Reset();
                            playerObjects[i].GetComponent<arena_polar_controller>().winning = true;
                            playerObjects[i].GetComponent<arena_polar_ai>().task = -1;
                            playerObjects[i].GetComponent<arena_polar_ai>().action = -1;
                        }
                    }

                    for(int i = 1; i < 3; i++)
                    {
                        if(playerObjects[i])
                        {
                            playerObjects[i].GetComponent<arena_polar_controller>().isControllable = false;
                            if((AdvActive && timerOff) || end_forced)
                            {
                                playerObjects[i].GetComponent<arena_polar_controller>().death_timer = 11;
                                playerObjects[i].GetComponent<arena_polar_controller>().dying = true;
                            }
                            playerObjects[i].GetComponent<arena_polar_ai>().task = -1;
                            playerObjects[i].GetComponent<arena_polar_ai>().action = -1;
                        }
                    }
                }
            }
            
        }

        // Counted only if the result is still a failure after the medal check.
        if(won == 6)
            gm_manager.fail_count++;

        // Non-arcade failures get no countdown here; the fail menu takes over.
        if (won != 6 || (won == 6 && ArcActive))
        {
            InvokeRepeating("Time_RoundEnd",1,1);
        }
	}

	/// <summary>
	/// One-second repeating tick started by Start. It announces and shows 3, 2 and 1. At 0 it gives
	/// control to every spawned character, starts the tilt, plays GO, parks the counter at -1 and
	/// cancels itself.
	/// </summary>
	void Time_RoundStart()
	{
		roundStartTimer--;

		Debug.Log("COUNTDOWN: "+roundStartTimer);

		if(roundStartTimer == 3)
		{
			aud.clip = char_info.ann_3;
            countdown_objects[0].SetActive(true);
			aud.Play();
		}
		else if(roundStartTimer == 2)
		{
			aud.clip = char_info.ann_2;
            countdown_objects[1].SetActive(true);
			aud.Play();
		}
		else if(roundStartTimer == 1)
		{
			aud.clip = char_info.ann_1;
            countdown_objects[2].SetActive(true);
			aud.Play();
		}
		else if(roundStartTimer == 0)
		{
            roundStartTimer = -1; 

            for(int i = 1; i < players + 1; i++) 
            {
                if(playerObjects[i]) 
                {
                    playerObjects[i].GetComponent<arena_polar_controller>().GainControl();
                }
            }

            if(TiltingArena)
            {
            	arena_floor.GetComponent<tilting_floor>().Start_Tilt();
            }

            Debug.Log("GO!");
			aud.clip = char_info.ann_go;
			aud.Play();			
            countdown_objects[3].SetActive(true);
            roundStarting = false;
            CancelInvoke("Time_RoundStart");
		}
	}

    /// <summary>
    /// Forces a failed round straight into cleanup. With won 6 and endtimer 1, the next tick
    /// reaches 0 and restarts the round, or reports arcade failure. Any running start countdown is
    /// stopped.
    /// </summary>
    public void RestartRound()
    {
        gm_manager.ResetScore();

        won = 6;
        endtimer = 1;
        roundEnding = true;

        InvokeRepeating("Time_RoundEnd", 1, 1);
        CancelInvoke("Time_RoundStart");
    }

    /// <summary>
    /// Returns modifier slot type, valid for 0 to 5.
    /// </summary>
    public string Call_Mod(int type)
    {
        return Arc_Mods[type];
    }

	/// <summary>
	/// One-second repeating tick after a round ends; each branch keys off the value endtimer has
	/// just been decremented to. For a win started at 7: 6 ends the scoreboard if the game is
	/// already ending, 5 marks an arcade win as ending, 4 plays the win sound and shows the
	/// scoreboard, 1 sets roundEnding, and 0 restarts, quits or reports arcade progress.
	/// </summary>
	void Time_RoundEnd()
	{
        endtimer--;

        if(endtimer == 5)
        {
            if(won != 5 && won != 6 && !gameEnding && ArcActive)
            {
                gameEnding = true;
            }
        }

        // Failures play the fail sound at 4; in arcade this also ends the game.
        if(endtimer == 4 && won == 6 && !gameEnding)
        {
        	aud.clip = sfx_fail;
        	aud.Play();
            if(ArcActive)
            {
                gameEnding = true;
            }
        }

        if(endtimer == 4 && ArcActive && won == 1)
        {
            if(!isTeamBattle)
            {
                playerObjects[won].GetComponent<arena_polar_controller>().Win_Sound();
            }
            else
            {
                if(playerObjects[1])
                    playerObjects[1].GetComponent<arena_polar_controller>().Win_Sound();
                else if(playerObjects[2])
                    playerObjects[2].GetComponent<arena_polar_controller>().Win_Sound();
            }
        }

        // Arcade wins have already set gameEnding at 5, so this branch covers non-arcade wins. It
        // plays the winner's sound; team wins use the first surviving member.
        if(endtimer == 4 && won != 5 && !(won == 6) && !gameEnding)
        {
            bool op_fail = false;

            if(!isTeamBattle)
            {
                if(playerObjects[won])
                {
                    playerObjects[won].GetComponent<arena_polar_controller>().Win_Sound();
                }
            }
            else
            {
                if(won == 1)
                {
                    if(playerObjects[1])
                    {
                        playerObjects[1].GetComponent<arena_polar_controller>().Win_Sound();
                    }
                    else if(playerObjects[2])
                    {
                        playerObjects[2].GetComponent<arena_polar_controller>().Win_Sound();
                    }
                }
                else if(won == 3)
                {
                    if(playerObjects[3])
                    {
                        playerObjects[3].GetComponent<arena_polar_controller>().Win_Sound();
                    }
                    else if(playerObjects[4])
                    {
                        playerObjects[4].GetComponent<arena_polar_controller>().Win_Sound();
                    }
                }
            }


            // A true result sets gameEnding, so tick 0 quits the arena. endtimer jumps to 10, so
            // the count passes 6 and calls Scoreboard_End. With a nonzero adventure item type it
            // jumps to 5 instead, which skips that call.
            op_fail = gm_manager.DisplayScoreboard(won);
            if(op_fail)
            {
                endtimer = 10;

                if(gm_manager.advItemType > 0)
                {
                    endtimer = 5;
                }
                gameEnding= true;
            }
        }

        if(endtimer == 6)
        {
            if(gameEnding)
            {
                gm_manager.Scoreboard_End();
            }
        }

        if(endtimer == 1)
        {
            roundEnding= true;
        }

        if(endtimer == 0)
        {
            // Outside arcade, a game that is not ending is torn down and rebuilt; otherwise the
            // manager quits the arena.
            if(!ArcActive)
            {
                countdown_objects[4].SetActive(false);

                if(!gameEnding)
                {
                    gm_manager.RoundTransition();
                    
                    if(won == 6)
                    {
                        gm_manager.ResetScore();
                    }
                    
                    won = 0;
                    round_end = false;

                    // The scoreboard flush and crate removal run only in local play or on the
                    // network server.
                    if(isLocal || Network.isServer)
                    {
                        gm_manager.FlushScoreboard();

                        crates = GameObject.FindGameObjectsWithTag("crate");

                        foreach(GameObject cra in crates)
                        {
                            Destroy(cra);
                        }
                    }

                    wumpas = GameObject.FindGameObjectsWithTag("wumpa");

                    foreach (GameObject wut in wumpas)
                    {
                        if(!isLocal)
                            Network.Destroy(wut.GetComponent<NetworkView>().viewID);
                        else
                            Destroy(wut);
                    }

                    // Destroys every Player-tagged object, including characters not held in a
                    // slot.
                    wumpas = GameObject.FindGameObjectsWithTag("Player");

                    foreach (GameObject wut in wumpas)
                    {
                        Destroy(wut);
                    }

                    wumpas = GameObject.FindGameObjectsWithTag("explosion");

                    foreach (GameObject wut in wumpas)
                    {
                        Destroy(wut);
                    }

                    // Each slot is reset, destroyed and nulled so that Start spawns a fresh
                    // character there.
                    for(int p = 1; p < players+1; p++)
                    {
                        if(playerObjects[p])
                        {
                            playerObjects[p].GetComponent<arena_polar_controller>().Reset();

                            if(isLocal)
                                Destroy(playerObjects[p]);
                            else
                                Network.Destroy(playerObjects[p].GetComponent<NetworkView>().viewID);

                            playerObjects[p] = null;
                        }
                    }

                    GameObject gim_man = GameObject.Find("gimmick_manager");
                    if(gim_man)
                    {
                        gim_man.GetComponent<gimmick_manager>().Reset();
                    }

                    arena_mask.GetComponent<mask_script>().Reset();
                    
                    if(TiltingArena)
                    {
                        arena_floor.GetComponent<tilting_floor>().Reset();
                    }

                    passedRound = true;
                    round_end = false;
                    // Start cancels this repeating tick and begins the next countdown.
                    Start();
                }
                else
                {
                    gm_manager.QuitArena();
                }
            }
            else
            {
                // Arcade reports the round to the manager, and only a slot 1 win counts as
                // progress.
                if (won == 1)
                {
                    gm_manager.Arcade_Progress(true);
                }
                else
                {
                    gm_manager.Arcade_Progress(false);
                }
            }
        }
	}
}
