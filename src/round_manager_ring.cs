/*
 * Runs one arena mode from each round's countdown to its result. Awake copies the roster from the
 * gamemode_manager object. Start spawns or repositions players 1 to 4, applies adventure, arcade
 * and modifier settings, and starts a one-second countdown through
 * InvokeRepeating(Time_RoundStart). While the round runs, Update keeps coloured balloons and a
 * black special balloon dropping over the ring, PowerupCheck drops powerup crates, and DecideWin
 * watches each player's Health counter and the round timer. DecideWin hands a result code to
 * End_Round, which sets announcer clips and win or death states, then Time_RoundEnd counts down to
 * the scoreboard and either ends the match or clears the arena and calls Start again.
 */
using UnityEngine;
using System.Collections.Generic;

public class round_manager_ring : MonoBehaviour {
		
	// Prefabs
	public GameObject balloonPrefab;
	public GameObject cratePrefab;

	// Balloon spawn timers, max amount of balloons at once
	public float balloonTimer = 0f;
	/// <summary>
	/// Cap on wumpa-tagged objects before Update adds another balloon for a colour that is already
	/// present; Start sets it to 8.
	/// </summary>
	public int maxBalloons = 0;
    /// <summary>
    /// Balloons spawned since Start last reset it, black ones included; Update compares it with
    /// nextSpecial.
    /// </summary>
    public int BalloonCount = 0;
    /// <summary>
    /// Value of BalloonCount at which the next spawn is a black balloon; Start and every black
    /// spawn move it further ahead.
    /// </summary>
    public int nextSpecial = 0;

	// Object references
	public GameObject level_base;
	/// <summary>
	/// SpawnBox draws from index 1 upward and falls back to index 0 only when the draw repeats the
	/// previous index, so at least two entries are needed.
	/// </summary>
	public Transform[] level_boxspawn;
	private Color[] playerColors;
    public AudioClip sfx_fail;

    // Crate holders
    private GameObject[] crates;

	// Timers for ending round
	public int endtimer = 0;
	/// <summary>
	/// Set once a result is decided so that Update stops calling DecideWin; Time_RoundEnd clears it
	/// before the next round.
	/// </summary>
	public bool round_end = false;
	/// <summary>
	/// Result code: 0 undecided, 1 to 4 the winning slot (team battles use 1 for slots 1-2 and 3
	/// for slots 3-4), 5 a tie, 6 a fail.
	/// </summary>
	public int won = 0;
	
    // Spawning variables
    private Vector3[] spawnList;

	/// <summary>
	/// True from Start until the countdown reaches GO.
	/// </summary>
	public bool roundStarting = false;
    /// <summary>
    /// Set on the last second of the end countdown and by RestartRound; Start clears it.
    /// </summary>
    public bool roundEnding = false;

    // Character refrences
    public GameObject[] Character_prefab;
    public GameObject[] countdown_objects;
	public bool[] charAI;
	/// <summary>
	/// Counts from 5 down to 0 and is then parked at -1; Update judges the round only at -1.
	/// </summary>
	public int roundStartTimer = 5;
	private Collider[] hitColliders;
	public int players;
	
	/// <summary>
	/// Character id per slot; End_Round subtracts 1 to index the announcer table, so the ids start
	/// at 1.
	/// </summary>
	public int [] Character;
	/// <summary>
	/// Slot this instance spawns when it is not local; Local_Starter sets it to 1.
	/// </summary>
	public int thisPlayer;
	
	/// <summary>
	/// Awake sets this to true. When false, Start waits for every player_ready entry and spawns
	/// only thisPlayer through Network.Instantiate.
	/// </summary>
	public bool isLocal = false;
	private bool setUp = false;

    /// <summary>
    /// Seconds until PowerupCheck next tries to drop a crate.
    /// </summary>
    private float powerupTimer = 0f;
	
	/// <summary>
	/// Character objects by slot, with slot 0 unused. Start spawns only null slots, and
	/// Time_RoundEnd nulls them between rounds so every round begins with fresh characters.
	/// </summary>
	public GameObject[] playerObjects;
	public bool [] player_ready;

    /// <summary>
    /// Index into level_boxspawn used by the previous crate.
    /// </summary>
    private int last_spawn = 0;

    /// <summary>
    /// Set after a round has been cleared and Start has been called again.
    /// </summary>
    public bool passedRound = false;
    /// <summary>
    /// Once set, the end countdown leads to QuitArena or Arcade_Progress instead of a new round.
    /// </summary>
    public bool gameEnding = false;

    public bool isTeamBattle = false;

    // Arcade Mode Status
    public string[] Arc_Mods = new string[6];
    private bool AdvActive = false;
    private bool instaFail = false;
    private bool hideCPU = false;
    private bool timerOff = false;
    /// <summary>
    /// Set for adventure item type 3: Health starts at 0, the highest value wins, and balloons are
    /// marked as score balloons.
    /// </summary>
    public bool medalMode = false;
    private bool ArcActive = false;

    private GameObject options;

    /// <summary>
    /// Set for adventure item type 4 or higher; it hides the round timer, puts players in relicMode
    /// and brings black balloons closer together.
    /// </summary>
    private bool TT_mode = false;
    /// <summary>
    /// Set for adventure item type 2 or the FAST CLOCK modifier; it speeds the ring and makes AI
    /// players jump constantly.
    /// </summary>
    private bool CrystalMode = false;

    public AudioSource ambience_floor;
	
	void Awake () {
		// Forced true here, before Start runs, so the round always starts in local mode from this
		// entry point.
		isLocal = true;
		
		GameObject gm = GameObject.Find("gamemode_manager");
		
		// With no manager present, players is 0, which makes Start skip both player loops and
		// Update skip DecideWin.
		if (!gm){
			players = 0;
			Debug.Log("Gamemode manager not found - can't start game!");
			return;
		}
		else {
			
			Local_Starter();
		}
		
	}

    /// <summary>
    /// Exact, case-sensitive match against all six slots; a mod name absent from every slot gives
    /// false.
    /// </summary>
    public bool CheckMod(string mod) {
        for (int i = 0; i < 6; i++)
        {
            if (Arc_Mods[i] == mod) { return true; }
        }
        return false;
    }

	void Local_Starter() {
		GameObject gm = GameObject.Find("gamemode_manager");
		if (!gm){
			Debug.Log("Gamemode manager not found - can't start game!");
			return;
		}
		else {
			// The player count and colour table are read once; all per-slot arrays below depend on
			// this count.
			players = gm.GetComponent<gamemodes>().playerCount;
			playerColors = options_manager.playerColors;

			// Create arrays for characters/prefabs
			Character_prefab = new GameObject[5];
			Character = new int[5];
			
			playerObjects = new GameObject[5];
			player_ready = new bool[5];

			charAI = new bool[5];
			
			thisPlayer = 1;
			
			// Copies character, prefab and AI flag for slots 1 to players and marks each slot
			// ready, so the ready wait in Start never blocks a local game.
			for (int i = 1; i < players+1; i++) {
				Character[i] = gm.GetComponent<gamemodes>().playerChars[i];
				Character_prefab[i] = gm.GetComponent<gamemodes>().playerPrefabs[i];
				charAI[i] = gm.GetComponent<gamemodes>().playerAI[i];
				
				player_ready[i] = true;
			}
			
			GameObject readyGUI = GameObject.Find ("gui_ready");
			Destroy(readyGUI);

            // The ambience is set outright, while the manager's own AudioSource is multiplied, so
            // its inspector volume acts as the base level.
            ambience_floor.volume = 0.15f * options_manager.sfxVolume * options_manager.masterVolume;
            GetComponent<AudioSource>().volume = GetComponent<AudioSource>().volume * options_manager.announcerVolume * options_manager.masterVolume;
		}
	}
	
	void SyncPlayerObjects() {
		// Rebuilds playerObjects from Player-tagged objects, using each controller's playerUsing
		// as the slot index, so that value must lie between 0 and 4.
		GameObject[] find_objects = GameObject.FindGameObjectsWithTag("Player");

		for(int i = 0; i < find_objects.Length; i++) {
			int p = find_objects[i].GetComponent<arena_crate_controller>().playerUsing;
			playerObjects[p] = find_objects[i];
		}
	}
	
	// Use this for initialization
	void Start () {
		
		// Start runs when the scene starts and again from Time_RoundEnd after every round that
		// does not end the match, so everything below resets per-round state.
		if (!isLocal){
			
			//check if all players are ready first otherwise don't proceed
			//for the init of the round
			
			for (int i = 1; i < players+1; i++) {
				if (!player_ready[i]) {return;}
			}
		}

        GameObject arcadeTimer = GameObject.Find("gui_arcade_timer");
        if (arcadeTimer)
        {
            arcadeTimer.GetComponent<arc_timer>().Reset_Timer();
        }

        // All mode flags for the round come from the gamemodes component on the manager object.
        gamemodes gmScript = GameObject.Find("gamemode_manager").GetComponent<gamemodes>();
        GameObject RoundTimer = GameObject.Find("gui_time");
        timerOff = gmScript.timerOff;

        // With the timer off, the round timer object is hidden, and DecideWin never reads its
        // time.
        if (RoundTimer && timerOff)
        {
            RoundTimer.SetActive(false);
        }

        // Adventure settings: time_limit becomes the round length unless the timer is off, and
        // advItemType picks crystal (2), medal (3) or TT (4 and up) rules.
        if (gmScript && gmScript.advActive)
        {
            if (!timerOff)
            {
                int advTimerLength = gmScript.time_limit;
                RoundTimer.GetComponent<game_timer_new>().RoundLength = advTimerLength;
            }

            if (gmScript.advItemType == 2)
            {
                GameObject ring = GameObject.Find("ring");

                CrystalMode = true;
                // Raises the ring's speed cap and gain, the same values the FAST CLOCK modifier
                // applies further down.
                ring.GetComponent<ring_spinner>().speed_cap = 60f;
                ring.GetComponent<ring_spinner>().speed_gain = 6f;
            }
            else if (gmScript.advItemType == 3)
            {
                medalMode = true;
            }
            else if (gmScript.advItemType >= 4)
            {
                if (RoundTimer) { RoundTimer.SetActive(false); }
                TT_mode = true;
            }

            AdvActive = gmScript.advActive;
            instaFail = gmScript.instaFail;
            hideCPU = gmScript.hideCPU;
        }

        // Every arcade round uses time_limit as its length, turns on instaFail and takes its six
        // modifiers from the manager.
        if (gmScript && gmScript.arcActive)
        {
            int arcTimerLength = gmScript.time_limit;

            RoundTimer.GetComponent<game_timer_new>().RoundLength = arcTimerLength;

            ArcActive = true;
            instaFail = true;

            for (int i = 0; i < 6; i++)
            {
                Arc_Mods[i] = gmScript.modifiers[i];
            }

            GameObject arcTimer = GameObject.Find("gui_arcade_timer");
            if (arcTimer) { arcTimer.GetComponent<arc_timer>().game_time = gmScript.arc_timer; }
        }

        if (gmScript && gmScript.isModBattle) {
            for (int i = 0; i < 6; i++)
            {
                Arc_Mods[i] = gmScript.modifiers[i];
            }

            if (CheckMod("FAST CLOCK")) {
                GameObject ring = GameObject.Find("ring");

                CrystalMode = true;
                ring.GetComponent<ring_spinner>().speed_cap = 60f;
                ring.GetComponent<ring_spinner>().speed_gain = 6f;
            }
        }

        if (gmScript)
        {
            isTeamBattle = gmScript.isTeamBattle;
        }

		// Stops the end countdown that may have called this Start, so endtimer does not keep
		// ticking into the new round.
		CancelInvoke("Time_RoundEnd");
		roundEnding = false;
		roundStarting = true;

        // The int overload of Random.Range excludes its maximum, so the first crate waits a whole
        // 5 to 9 seconds.
        powerupTimer = Random.Range(5, 10);

		
		if (players > 0) {
			for (int i = 1; i < players+1; i++) {
				// Only empty slots are spawned; when not local, only this instance's own slot is.
				if (!playerObjects[i]) {
                    if (isLocal || (!isLocal && i == thisPlayer)) {
                        GameObject spawner = GameObject.Find("charspawn" + i);

                        if (!isLocal) {
                            playerObjects[i] = Network.Instantiate(Character_prefab[i], spawner.transform.position, spawner.transform.rotation, 0) as GameObject;
                        }
                        else {
                            playerObjects[i] = Instantiate(Character_prefab[i], spawner.transform.position, spawner.transform.rotation) as GameObject;
                        }

                        arena_crate_controller acScript = playerObjects[i].GetComponent<arena_crate_controller>();

                        acScript.isLocal = isLocal;

                        acScript.isAI = charAI[i];

                        acScript.ignoreDeath = true;

                        // Starting Health: 8 in arcade, 0 in medal mode, 12 otherwise. Health
                        // counts down, and a player who reaches 0 wins, except in medal mode,
                        // where the higher value wins.
                        if (gmScript.arcActive)
                        {
                            acScript.Health = 8f;
                        }
                        else
                        {
                            if (!medalMode)
                            {
                                if (TT_mode) { acScript.relicMode = true; }
                                acScript.Health = 12f;
                            }
                            else
                            {
                                acScript.Health = 0f;
                            }
                        }
                        // A high cap stays in place unless a handicap below lowers it to the
                        // starting value.
                        acScript.maxHealth = 999f;

                        acScript.SetPlayer(i);

                        // Movement, throwing and the AI stay off until Time_RoundStart reaches GO.
                        acScript.isControllable = false;

                        acScript.throwAllowed = false;

                        acScript.starting = true;

                        playerObjects[i].GetComponent<arena_crate_ai>().isDing = true;
                        playerObjects[i].GetComponent<arena_crate_ai>().enabled = false;
                        // The AI receives the playerObjects array itself rather than a copy, so
                        // slots filled later are visible to it.
                        playerObjects[i].GetComponent<arena_crate_ai>().otherPlayers = playerObjects;

                        // Handicapped players start with less to count down: slot 4 keeps half,
                        // other slots three quarters, rounded down. With 12 this gives 6 for slot
                        // 4 and 9 for the others; with 8 it gives 4 and 6.
                        if (gmScript.playerAdvantage[i])
                        {
                            if (i == 4)
                            {
                                acScript.Health *= 0.50f;
                            }
                            else
                            {
                                acScript.Health *= 0.75f;
                            }
                            acScript.Health = Mathf.Floor(acScript.Health);

                            acScript.maxHealth = acScript.Health;
                            acScript.maxHealth = Mathf.Floor(acScript.maxHealth);
                        }

                        // Called after every field above is set, because it reads that
                        // configuration.
                        acScript.DingSetup();
                    }
				}
			}
		}
        
        roundStartTimer = 5;
        // The first tick comes one second later and drops the count to 4, so the 3, 2, 1 calls
        // follow, and GO arrives five seconds after Start.
        InvokeRepeating("Time_RoundStart", 1f, 1f);

        if (players > 0) {
			for (int i = 1; i < players+1; i++) {
                playerObjects[i].SetActive(true);
                // Every character, new or kept from before, goes back to the spawn point its
                // controller stored.
                playerObjects[i].transform.position = playerObjects[i].GetComponent<arena_crate_controller>().spawn;
                playerObjects[i].transform.rotation = playerObjects[i].GetComponent<arena_crate_controller>().spawnrot;

                // MINI SIZE and BIG SIZE are exclusive here, with MINI SIZE winning if both are
                // set; only the mini case reruns DingSetup after rescaling.
                if (CheckMod("MINI SIZE")) {
                    Vector3 nMV = new Vector3(playerObjects[i].transform.localScale.x*0.5f, playerObjects[i].transform.localScale.y*0.5f, playerObjects[i].transform.localScale.z*0.5f);
                    playerObjects[i].transform.localScale = nMV;

                    playerObjects[i].GetComponent<AudioSource>().pitch *= 1.5f;
                    playerObjects[i].GetComponent<arena_crate_controller>().voice.pitch *= 1.5f;
                    playerObjects[i].GetComponent<arena_crate_controller>().DingSetup();
                }
                else if (CheckMod("BIG SIZE")) {
                    // Scales the character by 1.5 and lowers both voice pitches to 0.75 of their
                    // value.
                    Vector3 nMV = new Vector3(playerObjects[i].transform.localScale.x * 1.5f, playerObjects[i].transform.localScale.y * 1.5f, playerObjects[i].transform.localScale.z * 1.5f);
                    playerObjects[i].transform.localScale = nMV;

                    playerObjects[i].GetComponent<AudioSource>().pitch *= 0.75f;
                    playerObjects[i].GetComponent<arena_crate_controller>().voice.pitch *= 0.75f;
                }

                if (CheckMod("SCORE STEAL")) {
                    playerObjects[i].GetComponent<arena_crate_controller>().scoreSteal = true;
                }

                if (CheckMod("SUPER FAST")) {
                    playerObjects[i].GetComponent<arena_crate_controller>().powerup_type = "powerup_shoes(Clone)";
                }

                if (CheckMod("LONG STUN")) {
                    playerObjects[i].GetComponent<arena_crate_controller>().longStun = true;
                }

                if (CheckMod("NO BLINKING")) {
                    playerObjects[i].GetComponent<arena_crate_controller>().noBlink = true;
                }

                // Both crystal mode and FAST CLOCK make the AI jump constantly.
                if (CrystalMode || CheckMod("FAST CLOCK")) {
                    playerObjects[i].GetComponent<arena_crate_ai>().constJump = true;
                }
            }
		}
		
        if (RoundTimer)
        {
            // Restarts and redraws the round timer for the new round.
            RoundTimer.GetComponent<game_timer_new>().Start();
            RoundTimer.GetComponent<game_timer_new>().TimerUpdate();
        }

		// The first balloon appears after 0.1 seconds, and the counters begin again from zero.
		balloonTimer = 0.1f;
        BalloonCount = 0;
        maxBalloons = 8;

        
        // Int ranges exclude their maximum, so the first black balloon is balloon 3 to 6 normally
        // and 1 to 4 in TT mode.
        if (!TT_mode) {
            nextSpecial = Random.Range(3, 7);
        }
        else {
            nextSpecial = Random.Range(1, 5);
        }
        

        if (players <= 3 || ArcActive) {
            maxBalloons = 8;
        }
	}
	
	// Update is called once per frame
	void Update () {
		
		// Check for ending round
		if (players > 0 && roundStartTimer == -1 && !round_end && won == 0) {	
			// The round is judged only after GO (roundStartTimer -1) and only until a result is
			// stored.
			DecideWin();
		}
		
		// Check for spawning balloons
		if (balloonTimer > 0f) {
			balloonTimer -= Time.deltaTime;
		}
		else {
            // When the spawn count reaches nextSpecial the next spawn is black; otherwise the code
            // works out whose colour to add.
            if (BalloonCount != nextSpecial)
            {
                GameObject[] itemlist = GameObject.FindGameObjectsWithTag("wumpa");
                List<int> playerids = new List<int>();
                List<int> diffids = new List<int>();

                if (itemlist.Length > 0)
                {
                    foreach (GameObject item in itemlist)
                    {
                        // Collects each distinct player colour present; items without wumpa_pickup
                        // or with playerLoon 0 are ignored.
                        if (item.GetComponent<wumpa_pickup>()
                            && item.GetComponent<wumpa_pickup>().playerLoon != 0
                            && !playerids.Contains(item.GetComponent<wumpa_pickup>().playerLoon))
                        {
                            playerids.Add(item.GetComponent<wumpa_pickup>().playerLoon);
                        }
                    }

                    // A missing colour takes priority. Example: with 3 players and only colours 1
                    // and 3 present, diffids is {2} and player 2 gets a balloon.
                    if (playerids.Count < players)
                    {
                        for (int i = 1; i < players + 1; i++)
                        {
                            if (!playerids.Contains(i))
                            {
                                diffids.Add(i);
                            }
                        }

                        if (diffids.Count > 0)
                        {
                            int r = Random.Range(0, diffids.Count);
                            SpawnBall(diffids[r]);
                            balloonTimer = Random.Range(0.25f, 0.5f);
                        }
                    }
                    else if (itemlist.Length < maxBalloons)
                    {
                        int lolrand = Random.Range(0, playerids.Count);
                        SpawnBall(playerids[lolrand]);
                        balloonTimer = Random.Range(0.25f, 0.5f);
                    }
                    else
                    {
                        // Cap reached: nothing spawns, and the attempt waits another 0.25 to 0.5
                        // seconds.
                        balloonTimer = Random.Range(0.25f, 0.5f);
                    }
                }
                else
                {
                    // With nothing on the field, a random player from 1 to players gets a balloon.
                    // The timer is not reset, so the next frame spawns again using the list.
                    int r = Random.Range(1, players + 1);
                    SpawnBall(r);
                }
            }
            else
            {
                // Black balloon; SpawnBall picks the next nextSpecial, and the timer is not reset
                // here either.
                SpawnBall(-1);
            }
		}

        PowerupCheck();
			
	}

    /// <summary>
    /// Once the timer runs out, a crate drops only when no powerup crate exists and every
    /// wumpa-tagged object is a balloon. Otherwise the timer stays expired and the check repeats
    /// every frame.
    /// </summary>
    void PowerupCheck() {
        if (powerupTimer > 0f)
        {
            powerupTimer -= Time.deltaTime;
        }
        else {
            GameObject powerup = GameObject.Find("crate_powerup(Clone)");
            bool check = true;

            if (!powerup) {
                GameObject[] item_list = GameObject.FindGameObjectsWithTag("wumpa");

                foreach (GameObject item in item_list) {
                    if (item.name != "balloon(Clone)") {
                        check = false;
                    }
                }
            }
            else {
                check = false;
            }

            if (check) {
                SpawnBox(4);

                if (CheckMod("2x POWERUPS")) {
                    SpawnBox(4);
                }

                // Int range, so crates come 2 to 6 whole seconds apart.
                powerupTimer = Random.Range(2, 7);
            }
        }
    }

	/// <summary>
	/// Picks a spawn point other than the last one. Example: with 4 points the draw is 1 to 3; if 2
	/// is drawn twice in a row, index 0 is used instead.
	/// </summary>
	void SpawnBox(int type) {
        int ranSpawn = Random.Range(1, level_boxspawn.Length);
        if (ranSpawn == last_spawn) {
            ranSpawn = 0;
        }
        last_spawn = ranSpawn;

        GameObject spawnBoxPack;
        // Jitters the spot by up to one unit on x and z and lifts it 2.25 units.
        Vector3 SpawnBoxLocation = level_boxspawn[ranSpawn].position + new Vector3(Random.Range(-1f, 1f), 2.25f, Random.Range(-1f, 1f));
        spawnBoxPack = Instantiate(cratePrefab, SpawnBoxLocation, Quaternion.identity) as GameObject;
        spawnBoxPack.GetComponent<crate_powerup>().reference = false;
        spawnBoxPack.GetComponent<crate_powerup>().isDing = true;
        // The crate is parented to level_base, so it moves with the level.
        spawnBoxPack.transform.parent = level_base.transform;

        // Same exclusive size rule as the players: MINI CRATES halves the crate, BIG CRATES
        // enlarges it by half.
        if (CheckMod("MINI CRATES")) {
            spawnBoxPack.transform.localScale = new Vector3(spawnBoxPack.transform.localScale.x*0.5f, spawnBoxPack.transform.localScale.y*0.5f, spawnBoxPack.transform.localScale.z*0.5f);
        }
        else if (CheckMod("BIG CRATES"))
        {
            spawnBoxPack.transform.localScale = new Vector3(spawnBoxPack.transform.localScale.x * 1.5f, spawnBoxPack.transform.localScale.y * 1.5f, spawnBoxPack.transform.localScale.z * 1.5f);
        }

        spawnBoxPack.GetComponent<AudioSource>().volume = spawnBoxPack.GetComponent<AudioSource>().volume * options_manager.sfxVolume * options_manager.masterVolume;
    }

	/// <summary>
	/// Spawns one balloon above the ring. A target_type of -1 makes a black special balloon; 1 to 4
	/// makes a balloon in that player's colour. Update and any outside caller share the counters
	/// kept here.
	/// </summary>
	public void SpawnBall(int target_type) {
		// Spawn the instance at a random point around the level base
		GameObject spawnBalloon;

        Vector3 balloonTargetPos = Vector3.one;
        Quaternion quad = Quaternion.identity;

        // The offset length is 10 to 24.5 units, and rang, up to 4 radians either way, turns it
        // away from +x with its length unchanged.
        float dist = Random.Range(10f, 24.5f);
		float rang = Random.Range(-4f, 4f);
		Vector3 rot = Vector3.RotateTowards(new Vector3(dist, 0f, 0f), new Vector3(-dist, 0f, 0f), rang, 0f);

        balloonTargetPos = level_base.transform.position + rot;

        // Balloons start about 30 units, give or take 3, above the level base.
        balloonTargetPos += new Vector3(0f, 30f + Random.Range(-3f, 3f), 0f);

		spawnBalloon = Instantiate(balloonPrefab, balloonTargetPos, quad) as GameObject;

		// Works on a new copy of the material, so recolouring one balloon leaves the shared
		// material and other balloons unchanged.
		Material thisMat = new Material(spawnBalloon.GetComponent<MeshRenderer>().material);

		if (target_type == -1)
		{
			spawnBalloon.GetComponent<wumpa_pickup>().isBalloonBlack = true;
			thisMat.color = Color.black;
			thisMat.color = new Color(thisMat.color.r, thisMat.color.g, thisMat.color.b, 1f);

            if (!TT_mode) {
                // The next black balloon is 8 to 15 spawns away, or 2 to 4 in TT mode. Example:
                // BalloonCount 5 gives 13 to 20.
                nextSpecial = BalloonCount+Random.Range(8, 16);
            }
            else {
                nextSpecial = BalloonCount + Random.Range(2, 5);
            }
		}
		else
		{
			spawnBalloon.GetComponent<wumpa_pickup>().playerLoon = target_type;
			thisMat.color = options_manager.playerColors[target_type];
			// Player balloons are drawn slightly transparent at alpha 0.85, while black ones are
			// fully opaque.
			thisMat.color = new Color(thisMat.color.r, thisMat.color.g, thisMat.color.b, 0.85f);
		}
		spawnBalloon.GetComponent<MeshRenderer>().material = thisMat;

        if (medalMode) {
            spawnBalloon.GetComponent<wumpa_pickup>().isBalloonScore = true;
        }

        // Scales the balloon's own volume by the sfx and master settings, as crates and the
        // manager do.
        spawnBalloon.GetComponent<AudioSource>().volume = spawnBalloon.GetComponent<AudioSource>().volume * options_manager.sfxVolume * options_manager.masterVolume;
        BalloonCount++;
    }
	
	// Do checking for deciding who won.
	private void DecideWin() {

        // Time out check
        GameObject roundTimerObj = GameObject.Find("gui_time");
        // Timeout branch; it runs only when the timer is on and has reached zero.
        if (!timerOff && roundTimerObj.GetComponent<game_timer_new>().RoundTime <= 0){
            GameObject gmObj = GameObject.Find("gamemode_manager");

            // In adventure with a nonzero item type and not in medal mode, any timeout is a fail,
            // announced with a time-out clip.
            if (gmObj && AdvActive && !medalMode && gmObj.GetComponent<gamemodes>().advItemType != 0) {
                won = 6; // FAILED - TIMEOUT

                GetComponent<AudioSource>().clip = char_info.ann_time_out[Random.Range(0, char_info.ann_time_out.Length)];
                GetComponent<AudioSource>().PlayDelayed(1f);

                End_Round(won, false);
                return;
            }

            // One score per slot from 1 to players. An absent slot gets 999 normally or 0 in medal
            // mode, so it cannot be the best result.
            List<float> scoreCheck = new List<float>();

            for (int i = 1; i < players + 1; i++) {
                if (playerObjects[i])
                {
                    scoreCheck.Add(playerObjects[i].GetComponent<arena_crate_controller>().Health);
                }
                else {
                    if (!medalMode) {
                        scoreCheck.Add(999f);
                    }
                    else{
                        scoreCheck.Add(0f);
                    }
                }
            }

            if (!isTeamBattle)
            {
                // After an ascending sort the best normal score sits at index 0 and the best medal
                // score at index 3. Equal top two scores make a tie, which is a fail in adventure
                // and arcade.
                scoreCheck.Sort();

                if ((!medalMode && scoreCheck[0] == scoreCheck[1]) || (medalMode && scoreCheck[3] == scoreCheck[2]))
                {
                    won = 5;

                    if (AdvActive || ArcActive)
                    {
                        won = 6;

                        End_Round(won, false);
                        Debug.Log("TIMEOUT - FAIL");
                        return;
                    }
                }
                else
                {
                    // Finds the slot whose Health equals the best score. Example: with scores 2,
                    // 5, 999 and 999, index 0 holds 2 and the slot with Health 2 wins; on equal
                    // values the highest slot number wins.
                    int i = 0;
                    if (medalMode)
                    {
                        i = 3;
                    }

                    for (int ck = 1; ck < 5; ck++)
                    {
                        if (playerObjects[ck] && playerObjects[ck].GetComponent<arena_crate_controller>().Health == scoreCheck[i])
                        {
                            won = ck;
                        }
                    }
                }
            }
            else
            {
                // Team scores are sums: slots 1-2 against slots 3-4. Lower wins normally, e.g.
                // 3+4=7 beats 5+6=11, so won is 1.
                if (!medalMode)
                {
                    if ((scoreCheck[0] + scoreCheck[1]) < (scoreCheck[2] + scoreCheck[3]))
                    {
                        won = 1;
                    }
                    else if ((scoreCheck[0] + scoreCheck[1]) > (scoreCheck[2] + scoreCheck[3]))
                    {
                        won = 3;
                    }
                    else
                    {
                        won = 5;

                        if (AdvActive || ArcActive)
                        {
                            won = 6;

                            End_Round(won, false);
                            Debug.Log("TIMEOUT - FAIL");
                            return;
                        }
                    }
                }
                else {
                    // In medal mode the higher team sum wins, and a tied sum always fails.
                    if ((scoreCheck[0] + scoreCheck[1]) > (scoreCheck[2] + scoreCheck[3]))
                    {
                        won = 1;
                    }
                    else if ((scoreCheck[0] + scoreCheck[1]) < (scoreCheck[2] + scoreCheck[3]))
                    {
                        won = 3;
                    }
                    else {
                        won = 6;

                        End_Round(won, false);
                        Debug.Log("TIMEOUT - FAIL");
                        return;
                    }
                }
            }

            if (isTeamBattle) {
                if (won == 2)
                {
                    won = 1;
                }
                else if (won == 4)
                {
                    won = 3;
                }

                // A win for the 3-4 team counts as a fail in arcade and in adventure with a
                // nonzero item type.
                if (won == 3)
                {
                    if (ArcActive || (AdvActive && gmObj.GetComponent<gamemodes>().advItemType != 0))
                    {
                        won = 6;

                        End_Round(won, false);
                        Debug.Log("TIMEOUT - FAIL");
                        return;
                    }
                }
            }

            // Blocks the ring-out check below and marks the round as a timeout for End_Round.
            round_end = true;
            Debug.Log("TIMEOUT - WON: " + won);
            End_Round(won, true);
        }

        // Ring-out check; it does not run in medal mode. Any slot whose Health has reached 0 or
        // below has won, and the last such slot is kept in won.
        if (!round_end && !medalMode) {
            float[] ringOut = new float[5];
            bool[] ringStatus = new bool[5];
            int ringOutCount = 0;

            gamemodes gmScript = GameObject.Find("gamemode_manager").GetComponent<gamemodes>();

            for (int i = 1; i < 5; i++)
            {
                if (!playerObjects[i]) { ringOut[i] = 999f; }
                else { ringOut[i] = playerObjects[i].GetComponent<arena_crate_controller>().Health; }

                if (ringOut[i] <= 0)
                {
                    ringStatus[i] = true;
                    won = i;
                    ringOutCount += 1;
                }
            }

            // In adventure and arcade the opposing slots (3-4 in teams, 2-4 otherwise) reaching
            // zero is a fail. In adventure this holds only for nonzero item types; item type 0
            // goes on to a normal result.
            if (AdvActive || ArcActive)
            {
                if (isTeamBattle && (ringStatus[3] || ringStatus[4])
                    || !isTeamBattle && (ringStatus[2] || ringStatus[3] || ringStatus[4]))
                {
                    if (AdvActive)
                    {
                        if (gmScript.advItemType != 0)
                        {
                            won = 6;

                            Debug.Log("ROUND END - ADV FAIL");
                            End_Round(won, false);
                            return;
                        }
                    }
                    else
                    {
                        won = 6;

                        Debug.Log("ROUND END - ARC FAIL");
                        End_Round(won, false);
                        return;
                    }
                }
            }

            // Two or more players reaching zero on the same check is a tie.
            if (ringOutCount >= 2)
            {
                Debug.Log("TIE! IN RING DING?!");
                won = 5;
                End_Round(won, false);
            }
            else if (ringOutCount == 1)
            {
                
                if (isTeamBattle) {
                    // Team results are reported by the team's first slot, 1 or 3.
                    if (won == 2)
                    {
                        won = 1;
                    }
                    else if (won == 4)
                    {
                        won = 3;
                    }
                }

                Debug.Log("ROUND END - WON: " + won);
                End_Round(won, false);
            }
        }
	}
	
	/******************************
	 *  Ready Functions
	 * *****************************/
	void ReadyUp(int play)	{
		// Marks a slot ready; the non-local wait in Start reads these flags.
		player_ready[play] = true;
	}

	// End the round
	void End_Round(int result, bool timeout) {
        // Applies a result once: it sets announcer audio, the end countdown length and each
        // character's end state, and it starts Time_RoundEnd unless a fail outside arcade hands
        // control to the fail menu.
        won = result;
        gamemodes gmScript = GameObject.Find("gamemode_manager").GetComponent<gamemodes>();
        // In adventure item type 0, a non-player win that would give the winner a second point
        // becomes a fail. Example: playerScore[3] of 1 gives 1+1=2, so won becomes 6.
        if (AdvActive && won != 1 && won != 5 && won != 6 && gmScript.advItemType == 0 && (gmScript.playerScore[result]+1) >= 2) {
            won = 6;
        }
        if (won == 6) {
            gmScript.ResetScore();
        }

        round_end = true;

        // A tie counts down from 4, so the first tick lands on 3 and skips the scoreboard steps at
        // 4.
        if (won == 5)
        {
            endtimer = 4;
        }
        else{
            endtimer = 7;
        }

		if (won < 5 && !ArcActive)
		{
            // The character clip is indexed by character id minus one and by the winner's costume.
            int charID = Character[won] - 1;
            if (!isTeamBattle)
            {
                GetComponent<AudioSource>().clip = char_info.ann_character[charID, gmScript.playerCostumes[won]];
            }
            else
            {
                if (won == 1 || won == 2)
                {
                    GetComponent<AudioSource>().clip = char_info.ann_team[0];
                }
                else
                {
                    GetComponent<AudioSource>().clip = char_info.ann_team[1];
                }
            }

            GetComponent<AudioSource>().PlayDelayed(1f);
		}
		else if (won == 5)
		{
			GetComponent<AudioSource>().clip = char_info.ann_tie;
			GetComponent<AudioSource>().PlayDelayed(1f);
		}
        else if (won == 6)
        {
            GameObject roundTimerObj = GameObject.Find("gui_time");
            // For an adventure round with the timer on, the fail clip plays only while time
            // remains; an adventure timeout already played its time-out clip in DecideWin.
            if (!AdvActive || (AdvActive && !timerOff && roundTimerObj.GetComponent<game_timer_new>().RoundTime > 0)) {
                GetComponent<AudioSource>().clip = char_info.ann_fail[Random.Range(0, char_info.ann_fail.Length)];
                GetComponent<AudioSource>().PlayDelayed(0.5f);
            }
            if (AdvActive && timerOff)
            {
                GetComponent<AudioSource>().clip = char_info.ann_fail[Random.Range(0, char_info.ann_fail.Length)];
                GetComponent<AudioSource>().PlayDelayed(0.5f);
            }

            countdown_objects[4].SetActive(true);

            // Outside arcade a fail opens the fail menu, and no end countdown is scheduled further
            // down.
            if (!ArcActive)
            {
                gmScript.FailMenu_Starter();
            }
        }

        // BOING BOING! SOUNDS FOR WINNING
        if (ArcActive && won == 1)
        {
            GetComponent<AudioSource>().clip = char_info.ann_win_one[Random.Range(0, char_info.ann_win_one.Length)];
            GetComponent<AudioSource>().PlayDelayed(1f);
        }
        // In adventure medal mode the round succeeds only if the medal total reaches the arena's
        // goal. Example: player Health 9 plus a teammate's 6 gives 15 against the goal; below it
        // the round is turned into a fail here.
        if (AdvActive && won == 1) {
            if (gmScript.advItemType > 0)
            {
                GetComponent<AudioSource>().clip = char_info.ann_win_one[Random.Range(0, char_info.ann_win_one.Length)];
                GetComponent<AudioSource>().PlayDelayed(1f);
            }

            if (medalMode) {
                int wumpasNeeded = 1;
                int wumpasAssigned = (int)playerObjects[wumpasNeeded].GetComponent<arena_crate_controller>().Health;
                if (isTeamBattle)
                {
                    wumpasNeeded = 2;
                    wumpasAssigned += (int)playerObjects[wumpasNeeded].GetComponent<arena_crate_controller>().Health;
                }

                if (wumpasAssigned >= arena_info.medal_goals[gmScript.arena, 0])
                {
                    gmScript.playerScore[1] = wumpasAssigned;
                    won = 1;
                }
                else
                {
                    GetComponent<AudioSource>().clip = char_info.ann_fail[Random.Range(0, char_info.ann_fail.Length)];
                    GetComponent<AudioSource>().PlayDelayed(0.5f);

                    countdown_objects[4].SetActive(true);
                    gmScript.FailMenu_Starter();

                    won = 6;
                    gmScript.ResetScore();
                }
            }
        }

        // On a timeout or a fail, every character except the winner stops and starts dying; on a
        // fail, all slots except slot 1 are also marked as winning.
        if (!isTeamBattle)
        {
            for (int i = 1; i < players + 1; i++)
            {
                if (timeout || won == 6)
                {
                    if (playerObjects[i])
                    {
                        if (i != won)
                        {
                            playerObjects[i].GetComponent<arena_crate_controller>().isControllable = false;
                            playerObjects[i].GetComponent<arena_crate_controller>().Reset();

                            if (won != 6)
                            {
                                playerObjects[i].GetComponent<arena_crate_controller>().death_timer = 20f;
                                playerObjects[i].GetComponent<arena_crate_controller>().dying = true;
                            }
                            else
                            {
                                playerObjects[i].GetComponent<arena_crate_controller>().death_timer = 20f;
                                playerObjects[i].GetComponent<arena_crate_controller>().dying = true;

                                if (i != 1)
                                {
                                    playerObjects[i].GetComponent<arena_crate_controller>().winning = true;
                                }
                            }
                        }
                    }
                }
            }
        }
        else {
            // Team version: all characters stop, then both teams die on a tie, slots 1-2 die and
            // 3-4 win on a fail, and otherwise all die while the winning pair is also flagged
            // winning.
            for (int i = 1; i < players + 1; i++)
            {
                if (timeout || won == 6)
                {
                    if (playerObjects[i])
                    {
                        playerObjects[i].GetComponent<arena_crate_controller>().isControllable = false;
                        playerObjects[i].GetComponent<arena_crate_controller>().Reset();
                        
                        if (won == 5) {
                            playerObjects[i].GetComponent<arena_crate_controller>().death_timer = 20f;
                            playerObjects[i].GetComponent<arena_crate_controller>().dying = true;
                        }
                        else if (won == 6) {
                            if (i == 1 || i == 2) {
                                playerObjects[i].GetComponent<arena_crate_controller>().death_timer = 20f;
                                playerObjects[i].GetComponent<arena_crate_controller>().dying = true;
                            }
                            else {
                                playerObjects[i].GetComponent<arena_crate_controller>().winning = true;
                            }
                        }
                        else
                        {
                            playerObjects[i].GetComponent<arena_crate_controller>().death_timer = 20f;
                            playerObjects[i].GetComponent<arena_crate_controller>().dying = true;

                            if (won == 1 && (i == 1 || i == 2))
                            {
                                playerObjects[i].GetComponent<arena_crate_controller>().winning = true;
                                continue;
                            }
                            if (won == 3 && (i == 3 || i == 4))
                            {
                                playerObjects[i].GetComponent<arena_crate_controller>().winning = true;
                            }
                        }
                    }
                }
            }
        }

        // For a real winner every character is locked with ignoreDeath on; winners are reset and
        // flagged winning, and all others die over 20 seconds.
        if (won != 5 && won != 6) {
            if (!isTeamBattle)
            {
                if (playerObjects[won])
                {
                    playerObjects[won].GetComponent<arena_crate_controller>().isControllable = false;
                    playerObjects[won].GetComponent<arena_crate_controller>().Reset();
                    playerObjects[won].GetComponent<arena_crate_controller>().winning = true;
                    playerObjects[won].GetComponent<arena_crate_controller>().ignoreDeath = true;
                }

                for (int i = 1; i < 5; i++)
                {
                    if (playerObjects[i] && i != won)
                    {
                        playerObjects[i].GetComponent<arena_crate_controller>().isControllable = false;
                        playerObjects[i].GetComponent<arena_crate_controller>().dying = true;
                        playerObjects[i].GetComponent<arena_crate_controller>().death_timer = 20f;
                        playerObjects[i].GetComponent<arena_crate_controller>().ignoreDeath = true;
                    }
                }
            }
            else {
                if (won == 1) {
                    for (int i = 1; i < 3; i++) {
                        if (playerObjects[i])
                        {
                            playerObjects[i].GetComponent<arena_crate_controller>().isControllable = false;
                            playerObjects[i].GetComponent<arena_crate_controller>().Reset();
                            playerObjects[i].GetComponent<arena_crate_controller>().winning = true;
                            playerObjects[i].GetComponent<arena_crate_controller>().ignoreDeath = true;
                        }
                    }
                    for (int i = 3; i < 5; i++)
                    {
                        if (playerObjects[i])
                        {
                            playerObjects[i].GetComponent<arena_crate_controller>().isControllable = false;
                            playerObjects[i].GetComponent<arena_crate_controller>().dying = true;
                            playerObjects[i].GetComponent<arena_crate_controller>().death_timer = 20f;
                            playerObjects[i].GetComponent<arena_crate_controller>().ignoreDeath = true;
                        }
                    }
                }
                else {
                    for (int i = 3; i < 5; i++)
                    {
                        if (playerObjects[i])
                        {
                            playerObjects[i].GetComponent<arena_crate_controller>().isControllable = false;
                            playerObjects[i].GetComponent<arena_crate_controller>().Reset();
                            playerObjects[i].GetComponent<arena_crate_controller>().winning = true;
                            playerObjects[i].GetComponent<arena_crate_controller>().ignoreDeath = true;
                        }
                    }
                    for (int i = 1; i < 3; i++)
                    {
                        if (playerObjects[i])
                        {
                            playerObjects[i].GetComponent<arena_crate_controller>().isControllable = false;
                            playerObjects[i].GetComponent<arena_crate_controller>().dying = true;
                            playerObjects[i].GetComponent<arena_crate_controller>().death_timer = 20f;
                            playerObjects[i].GetComponent<arena_crate_controller>().ignoreDeath = true;
                        }
                    }
                }
            }
        }

        if (won == 6) {
            // Counts fails on the manager, across rounds.
            gmScript.fail_count++;
        }

        // The end countdown runs for every result except a fail outside arcade.
        if (won != 6 || (ArcActive && won == 6)) {
            InvokeRepeating("Time_RoundEnd", 1f, 1f);
        }
	}


	/*******************
	 *  Timer commands
	 * **************/
	
	// Round start timer - commence the round after a count to 1
	void Time_RoundStart () {
        // Called once a second from Start. Counts of 3, 2 and 1 play their clip and show
        // countdown_objects 0 to 2; at 0 it hands control to everyone, shows object 3 and stops
        // itself.
        roundStartTimer = roundStartTimer - 1;
        Debug.Log("COUNTDOWN: " + roundStartTimer);
		AudioSource gameAudio = gameObject.GetComponent<AudioSource>();
		if (roundStartTimer == 3)
		{
			gameAudio.clip = char_info.ann_3;
            countdown_objects[0].SetActive(true);
			GetComponent<AudioSource>().Play();
		}
		else if (roundStartTimer == 2)
		{
			gameAudio.clip = char_info.ann_2;
            countdown_objects[1].SetActive(true);
			GetComponent<AudioSource>().Play();
		}
		else if (roundStartTimer == 1)
		{
			gameAudio.clip = char_info.ann_1;
            countdown_objects[2].SetActive(true);
			GetComponent<AudioSource>().Play();
		}
		else if (roundStartTimer == 0)
		{
            // Parks the count at -1 so Update begins calling DecideWin.
            roundStartTimer = -1;

			for (int i = 1; i < players+1; i++) {
				if (playerObjects[i])
				{
					playerObjects[i].GetComponent<arena_crate_controller>().GainControl();
                    playerObjects[i].GetComponent<arena_crate_ai>().enabled = true;
				}
			}
			Debug.Log("GO!");
			gameAudio.clip = char_info.ann_go;
			GetComponent<AudioSource>().Play();
            countdown_objects[3].SetActive(true);
			roundStarting = false;
            CancelInvoke("Time_RoundStart");
		}
	}
	
	// End Round timer - end the round after a count to 1
	void Time_RoundEnd () {
        // Called once a second after End_Round or RestartRound, and Start cancels it. Example with
        // endtimer 7 and a solo win outside arcade: the tick that reaches 4 plays the win sound
        // and shows the scoreboard, and the tick that reaches 0 starts the next round.
        gamemodes gmScript = GameObject.Find("gamemode_manager").GetComponent<gamemodes>();
		
		endtimer = endtimer - 1;
		
		AudioSource gameAudio = gameObject.GetComponent<AudioSource>();
		
        // An arcade win marks the game as ending at 5, which keeps the scoreboard step at 4 from
        // running.
        if (endtimer == 5 && won != 5 && won != 6 && !gameEnding && ArcActive) {
            gameEnding = true;
        }

        // Fail Sound
        if (endtimer == 4 && won == 6 && !gameEnding)
        {
            // The fail sound plays once at 4; in arcade the fail also ends the game.
            gameAudio.clip = sfx_fail;
            GetComponent<AudioSource>().Play();

            if (ArcActive) {
                gameEnding = true;
            }
        }

        // An arcade win plays the solo winner's sound, or the sound of the first present member of
        // team 1-2.
        if (endtimer == 4 && ArcActive && won == 1) {
            if (!isTeamBattle) {
                playerObjects[won].GetComponent<arena_crate_controller>().Win_Sound();
            }
            else if (playerObjects[1]){
                playerObjects[1].GetComponent<arena_crate_controller>().Win_Sound();
            }
            else if (playerObjects[2])
            {
                playerObjects[2].GetComponent<arena_crate_controller>().Win_Sound();
            }
        }

        if (endtimer == 4 && won != 5 && won != 6 && !gameEnding) {
            bool doDestroyAll = false;

            if (!isTeamBattle)
            {
                if (playerObjects[won])
                {
                    playerObjects[won].GetComponent<arena_crate_controller>().Win_Sound();
                }
            }
            else {
                if (won == 1)
                {
                    if (playerObjects[1])
                    {
                        playerObjects[1].GetComponent<arena_crate_controller>().Win_Sound();
                    }
                    else if (playerObjects[2])
                    {
                        playerObjects[2].GetComponent<arena_crate_controller>().Win_Sound();
                    }
                }
                else if (won == 3)
                {
                    if (playerObjects[3])
                    {
                        playerObjects[3].GetComponent<arena_crate_controller>().Win_Sound();
                    }
                    else if (playerObjects[4])
                    {
                        playerObjects[4].GetComponent<arena_crate_controller>().Win_Sound();
                    }
                }
            }

            // DisplayScoreboard returns whether the match is over. If so, the count jumps to 10 so
            // the tick reaching 6 calls Scoreboard_End; the value 5 for adventure item types never
            // reaches 6 again.
            doDestroyAll = gmScript.DisplayScoreboard(won);

            if (doDestroyAll)
            {
                endtimer = 10;

                if (gmScript.advItemType > 0) {
                    endtimer = 5;
                }

                gameEnding = true;
            }
        }

        if (endtimer == 6 && gameEnding)
        {
            gmScript.Scoreboard_End();
        }
		
		// On the last second before 0, roundEnding is raised.
		if (endtimer == 1)
		{
			roundEnding = true;
		}
		
		if (endtimer == 0)
		{
			// Arcade hands the outcome to Arcade_Progress, with success only when won is 1.
			if (ArcActive) {
				if (won == 1)
				{
					gmScript.Arcade_Progress(true);
				}
				else {
					gmScript.Arcade_Progress(false);
				}
			}
			else {
				countdown_objects[4].SetActive(false);
                if (gameEnding)
                {
                    gmScript.QuitArena();
                }
                else
                {
                    gmScript.RoundTransition();
                    won = 0;
                    round_end = false;
                    // Crates are cleared only locally or on the server, but characters and wumpa
                    // items are cleared below on every instance.
                    if (isLocal || Network.isServer)
                    {
                        gmScript.FlushScoreboard();

                        crates = GameObject.FindGameObjectsWithTag("crate");
                        foreach (GameObject crate in crates)
                        {
                            Destroy(crate);
                        }
                    }

                    for (int i = 1; i < players + 1; i++)
                    {
                        if (playerObjects[i])
                        {
                            playerObjects[i].GetComponent<arena_crate_controller>().Reset();
                            if (isLocal)
                            {
                                Destroy(playerObjects[i]);
                            }
                            else
                            {
                                Network.Destroy(playerObjects[i].GetComponent<NetworkView>().viewID);
                            }
                            // Nulling the slot makes the next Start spawn a new character for it.
                            playerObjects[i] = null;
                        }
                    }

                    // Clears any Player-tagged objects that were not held in a slot.
                    crates = GameObject.FindGameObjectsWithTag("Player");
                    foreach (GameObject crate in crates)
                    {
                        Destroy(crate);
                    }

                    crates = GameObject.FindGameObjectsWithTag("wumpa");
                    foreach (GameObject crate in crates)
                    {
                        Destroy(crate);
                    }

                    GameObject gimmickMgr = GameObject.Find("gimmick_manager");
                    if (gimmickMgr)
                    {
                        gimmickMgr.GetComponent<gimmick_manager>().Reset();
                    }

                    Debug.Log("Round ended.");
                    passedRound = true;
                    round_end = false;
                    // Starts the next round in the same frame; Start cancels this repeating call
                    // and begins a new countdown.
                    Start();
                }
			}
		}
		
	}

    /// <summary>
    /// Forces an immediate fail restart: the score is reset, won is set to 6, and endtimer 1 means
    /// the next tick reaches 0. That tick clears the arena and calls Start, or reports an arcade
    /// failure. Any running start countdown is cancelled.
    /// </summary>
    public void RestartRound() {
        GameObject gmManager = GameObject.Find("gamemode_manager");
        gmManager.GetComponent<gamemodes>().ResetScore();
        won = 6;
        endtimer = 1;
        roundEnding = true;
        InvokeRepeating("Time_RoundEnd", 1f, 1f);
        CancelInvoke("Time_RoundStart");
    }

    public string Call_Mod(int type) {
        // Returns the modifier name in one of the six slots; any index outside 0 to 5 throws.
        return Arc_Mods[type];
    }
	
}
