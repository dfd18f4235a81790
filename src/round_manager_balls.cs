/*
 * Runs one ball arena match, round by round. Awake copies the player setup from a scene object
 * named gamemode_manager. Start spawns one character per slot, closes unused goals and starts a
 * once-per-second countdown. During the round, Update spawns balls on a timer and calls DecideWin
 * each frame. End_Round records the result and starts a once-per-second end sequence, which either
 * hands control to the game mode object or tears down the arena and calls Start again. The timers
 * and Update share state through won (1 to 4 for a slot or team, 5 tie, 6 fail), round_end,
 * roundStartTimer and endtimer.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;


/// <summary>
/// Slots 1 to 4 are used directly as array indices throughout the class, so every per-player array
/// is sized 5 and index 0 is left empty.
/// </summary>
public class round_manager_balls : MonoBehaviour {

	/// <summary>
	/// Time_RoundStart lowers this by one each second. It becomes -1 once the round is live, and
	/// Update calls DecideWin only in that state.
	/// </summary>
	public int roundStartTimer = 5;
    private bool setUp;
    /// <summary>
    /// Start sets this from Random.Range(20,50), which is the integer overload, so it holds a whole
    /// number from 20 to 49.
    /// </summary>
    private float powerupTimer;

    /// <summary>
    /// The code checks the values 0, 1, 2 and 4. Type 0 triggers launch arrows, 1 enables magnets
    /// and barrier cycling, 2 adds type 3 to the special ball pool, and 4 changes shooting, default
    /// ball type and arcade health.
    /// </summary>
    public int ArenaType;

    public GameObject ballPrefab;
    /// <summary>
    /// SpawnBall indexes these with a target_type from 0 to 3, so four entries are expected.
    /// </summary>
    public GameObject[] ball_spawns;
    /// <summary>
    /// Entry i-1 is the barrier in front of slot i; CycleBarriers and the end-of-round teardown
    /// both use that mapping.
    /// </summary>
    public GameObject[] barriers;
	/// <summary>
	/// Seconds until Update next checks whether a ball may be spawned.
	/// </summary>
	public float ballTimer;
	/// <summary>
	/// maxBalls caps the number of live objects tagged crate. BallCount counts every spawn, and
	/// nextSpecial is the BallCount at which the next special ball is picked.
	/// </summary>
	public int maxBalls, BallCount, nextSpecial;
    public AudioClip sfx_fail;

	private GameObject[] crates;

	/// <summary>
	/// Counted down once per second by Time_RoundEnd. End_Round starts it at 4 after a tie and at 7
	/// otherwise, and a finished game can extend it to 10 or 5.
	/// </summary>
	public int endtimer;
	public bool round_end;
	/// <summary>
	/// 0 while undecided, 1 to 4 for the winning slot (in team battle, 1 or 3 for each team), 5 for
	/// a tie and 6 for a fail.
	/// </summary>
	public int won;

	private Vector3[] spawnList;
	public bool roundStarting, roundEnding;

    /// <summary>
    /// Holds the spawned character for slots 1 to 4. A null entry counts as an empty or removed
    /// slot, and the win checks treat it as a dead player with 0 health.
    /// </summary>
    public GameObject[] playerObjects;
    public GameObject[] Character_prefab;

    //SCRIPTS
    public GameObject ball_prefab;
    /// <summary>
    /// Index 0 to 2 are shown for 3, 2 and 1, index 3 for GO and index 4 for the fail display.
    /// </summary>
    public GameObject[] countdown_objects;

    /// <summary>
    /// In non-local play, Start returns early until every slot from 1 to players is true; ReadyUp
    /// sets entries.
    /// </summary>
    public bool[] player_ready;
    /// <summary>
    /// Start runs again every round, but the goal objects keep their new names. This flag stops the
    /// two-player goal renaming from running a second time.
    /// </summary>
    private bool goalFixDone;

    /// <summary>
    /// passedRound becomes true after the first round teardown. gameEnding marks that the end
    /// sequence should leave the arena, or finish it in arcade, instead of starting another round.
    /// </summary>
    public bool passedRound, gameEnding;

    //MULTIPLAYER
	public int players;
    /// <summary>
    /// Character numbers per slot. End_Round subtracts 1 to index the announcer table.
    /// </summary>
    public int[] Character;
    /// <summary>
    /// True for slots driven by the CPU; it sets isAI on the spawned controller and separates CPU
    /// and human counts.
    /// </summary>
    public bool[] charAI;

    private Collider[] hitColliders;

    /// <summary>
    /// Local_Starter sets this to 1; only in non-local play does it limit which slot this instance
    /// spawns.
    /// </summary>
    public int thisPlayer;
    public bool isLocal;

    //TEAM BATTLE
    public bool isTeamBattle;

    //ADVENTURE MODE
    private bool AdvActive;
    /// <summary>
    /// In arcade Start sets this to true, but none of the methods shown here read it.
    /// </summary>
    private bool instaFail;
    private bool hideCPU;
    private bool timerOff;
    /// <summary>
    /// When set, CPU characters spawn with ignoreDeath and zero health, the death check never
    /// counts them as dead, and End_Round reads a CPU's health as a score.
    /// </summary>
    public bool invinCPU;
    /// <summary>
    /// When set, slot 1 (and slot 2 in team battle) gets maxHealthAdvCap instead of maxHealth at
    /// spawn.
    /// </summary>
    private bool maxHealthCap;
    /// <summary>
    /// Disables the gradual cap growth in CheckBalls and shortens the delay between spawns; the
    /// CONSTANT BALLS modifier also sets it.
    /// </summary>
    private bool constantBalls;
    /// <summary>
    /// Number of the slot whose barrier CycleBarriers raised last, or 0 when none is tracked.
    /// </summary>
    private int lastBarrier;
    private GameObject options;

    //ARCADE MODE
    private bool ArcActive;
    /// <summary>
    /// Six modifier strings copied from the game mode object. CheckMod tests them by exact,
    /// case-sensitive match, so a modifier works only if its text is spelled exactly the same.
    /// </summary>
    public string[] Arc_Mods = new string[6];

    /// <summary>
    /// Default starting health. Adventure settings replace it, and arcade sets 12 in arena type 4
    /// and 8 elsewhere.
    /// </summary>
    public float maxHealth = 15;
    private float maxHealthAdvCap = 14;
    public gamemodes gm_manager;

    /// <summary>
    /// Set when the adventure item type is 4 or higher. It hides the round timer and makes ordinary
    /// balls type 4.
    /// </summary>
    private bool TT_mode;
    /// <summary>
    /// Set by DecideWin once every human has died in a mode that allows a forced end. Update then
    /// shows force_objects and waits for the Jump1 button.
    /// </summary>
    public bool humansDead;

    /// <summary>
    /// Update fetches this prompt from the game mode object on first use; End_Round hides it.
    /// </summary>
    public GameObject force_objects;

    /// <summary>
    /// Start counts these while spawning and then pads cpuCount so the two add up to at least 4.
    /// DecideWin compares dead humans with humanCount.
    /// </summary>
    public int humanCount;
    public int cpuCount;

    /// <summary>
    /// Set when the round was ended through the Jump1 prompt. End_Round then also freezes and kills
    /// the losing side.
    /// </summary>
    public bool end_forced;

    AudioSource aud;

    void Awake()
    {
        // The AudioSource on this object plays every announcer clip, so each new clip replaces the
        // one before it.
        aud = this.GetComponent<AudioSource>();
        GameObject gmObject = GameObject.Find("gamemode_manager");
        // Awake runs before Start, so the manager, the player arrays and players are ready when
        // Start reads them.
        gm_manager = gmObject ? gmObject.GetComponent<gamemodes>() : null;
        isLocal = true;
        // With no manager, players stays 0, and Update then never calls DecideWin because it needs
        // players > 0.
        if (!gm_manager)
        {
            players = 0;
            Debug.Log("Gamemode manager not found - can't start game!");
            return;
        }
        else
        {
            Local_Starter();
        }
    }

    /// <summary>
    /// Scans all six modifier slots and returns true on the first exact match; an empty or null
    /// slot matches nothing that has text.
    /// </summary>
    private bool CheckMod(string mod)
    {
        for (int mos = 0; mos < 6; mos++)
        {
            if (Arc_Mods[mos] == mod)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Sizes every per-slot array to 5 so slots 1 to players map straight onto the manager's own
    /// per-slot arrays. It marks each of them ready, since local play has nothing to wait for.
    /// </summary>
    void Local_Starter()
    {
        players = gm_manager.playerCount;

        Character_prefab = new GameObject[5];
        Character = new int[5];
        playerObjects = new GameObject[5];
        player_ready = new bool[5];
        charAI = new bool[5];

        thisPlayer = 1;

        for (int ppl = 1; ppl < players + 1; ppl++)
        {
            Character[ppl] = gm_manager.playerChars[ppl];
            Character_prefab[ppl] = gm_manager.playerPrefabs[ppl];
            charAI[ppl] = gm_manager.playerAI[ppl];
            player_ready[ppl] = true;
        }

        GameObject change = GameObject.Find("gui_ready");
        // Removes the ready-up display by name; locally there is no ready phase.
        Destroy(change);

        // Announcer volume is three quarters of the product of the two option volumes; for
        // example, 0.75 × 0.8 × 1.0 gives 0.6.
        aud.volume = 0.75f * options_manager.announcerVolume * options_manager.masterVolume;
    }

    //-------------SYNCHRONIZED LAUNCHERS--------------
    void SyncPlayerObjects()
    {
        // Rebuilds playerObjects from the scene: each object tagged Player is stored in the slot
        // named by its controller's playerUsing value.
        GameObject[] syncs = GameObject.FindGameObjectsWithTag("Player");
        int sCount;

        for (int i = 0; i < syncs.Length; i++)
        {
            sCount = syncs[i].GetComponent<arena_balls_controller>().playerUsing;
            playerObjects[sCount] = syncs[i];
        }
    }

    void Start()
    {
        // Non-local start waits until every slot is ready. ReadyUp sets the flags, and Start must
        // be called again afterwards.
        if (!isLocal)
        {
            for (int ready = 1; ready < players + 1; ready++)
            {
                if (!player_ready[ready])
                {
                    return;
                }
            }
        }

        // Start also runs again between rounds, so the arcade timer display is reset at every
        // round start.
        GameObject arc_vis = GameObject.Find("gui_arcade_timer");
        if (arc_vis)
        {
            arc_vis.GetComponent<arc_timer>().Reset_Timer();
        }

        GameObject time_object = GameObject.Find("gui_time");
        // timerOff hides the round clock and also disables the timeout branch in DecideWin.
        timerOff = gm_manager.timerOff;
        if (time_object && timerOff)
        {
            time_object.SetActive(false);
        }

        // Adventure settings are copied every round. The time limit is truncated to whole seconds,
        // so 90.7 becomes 90.
        if (gm_manager && gm_manager.advActive)
        {
            if (!timerOff)
            {
                int ladv = (int)gm_manager.time_limit;
                time_object.GetComponent<game_timer_new>().RoundLength = ladv;
            }
            if (gm_manager.advItemType == 3)
            {
                invinCPU = true;
            }
            // Item types 4 and above hide the clock and switch on TT_mode, which SpawnBall reads.
            if (gm_manager.advItemType >= 4)
            {
                if (time_object)
                {
                    time_object.SetActive(false);
                }
                TT_mode = true;
            }
            AdvActive = gm_manager.advActive;
            instaFail = gm_manager.instaFail;
            hideCPU = gm_manager.hideCPU;
            maxHealth = gm_manager.maxHealth;
            maxHealthCap = gm_manager.maxHealthCap;
            maxHealthAdvCap = gm_manager.maxHealthAdvCap;
            constantBalls = gm_manager.constantBalls;
        }

        // Arcade fixes health, sets its own time limit and copies all six modifiers. It also sets
        // instaFail and passes the arcade clock value to the arcade timer display.
        if (gm_manager && gm_manager.arcActive)
        {
            if (ArenaType == 4)
            {
                maxHealth = 12;
            }
            else
            {
                maxHealth = 8;
            }
            int lim = (int)gm_manager.time_limit;
            time_object.GetComponent<game_timer_new>().RoundLength = lim;
            ArcActive = true;
            instaFail = true;
            for (int mos = 0; mos < 6; mos++)
            {
                Arc_Mods[mos] = gm_manager.modifiers[mos];
            }

            GameObject timer = GameObject.Find("gui_arcade_timer");
            if (timer)
            {
                timer.GetComponent<arc_timer>().game_time = gm_manager.arc_timer;
            }
        }

        // A modifier battle copies the same six modifier slots without the other arcade settings.
        if (gm_manager && gm_manager.isModBattle)
        {
            for (int mos = 0; mos < 6; mos++)
            {
                Arc_Mods[mos] = gm_manager.modifiers[mos];
            }
        }

        if (gm_manager)
        {
            isTeamBattle = gm_manager.isTeamBattle;
        }

        //WAR ROOMS
        if (ArenaType == 1)
        {
            // Start runs again every round, so any earlier barrier cycle is cancelled before a new
            // one is started. Otherwise a second repeating invoke would stack on the first.
            CancelInvoke("CycleBarriers");
            // Starting from 1 makes the first CycleBarriers call try to lower slot 1's barrier and
            // keep slot 1 out of the choices.
            lastBarrier = 1;
            if (CheckMod("SHIELD SWITCH") || (AdvActive && gm_manager.advItemType == 2))
            {
                InvokeRepeating("CycleBarriers", 5.0f, 5.0f);
            }
        }

        // When Time_RoundEnd calls Start at the end of a round, this cancel is what stops the end
        // countdown from repeating.
        CancelInvoke("Time_RoundEnd");
        roundEnding = false;
        roundStarting = true;
        humansDead = false;
        end_forced = false;
        cpuCount = 0;
        humanCount = 0;

        powerupTimer = Random.Range(20,50);
        //-------------------------- SPAWN PLAYERS---------
        if (players > 0)
        {
            // Slots that already hold a character are skipped; the end-of-round teardown sets each
            // slot to null so the next Start spawns it again.
            for (int s = 1; s < players + 1; s++)
            {
                if (!playerObjects[s])
                {
                    if (isLocal || (!isLocal && s == thisPlayer))
                    {
                        GameObject spawning = GameObject.Find("charspawn" + s);
                        // With two players, slot 1 spawns at charspawn3. goal_3 is renamed goal_1
                        // and given owner 1, and the first goal becomes goal_none, so lookups by
                        // name then find the goal at the used position.
                        if (players == 2 && s == 1)
                        {
                            spawning = GameObject.Find("charspawn3");
                            if (!goalFixDone)
                            {
                                GameObject gf = GameObject.Find("goal_1");
                                gf.name = "goal_none";
                                gf = GameObject.Find("goal_3");
                                gf.name = "goal_1";
                                gf.GetComponent<goal_behaviour>().goal_owner = 1;
                                goalFixDone = true;
                            }
                        }

                        // Networked play creates the character through Network.Instantiate on
                        // group 0; local play uses a plain Instantiate.
                        if (!isLocal)
                        {
                            playerObjects[s] = Network.Instantiate(Character_prefab[s], spawning.transform.position,
                                spawning.transform.rotation, 0) as GameObject;
                        }
                        else
                        {
                            playerObjects[s] = (GameObject)Instantiate(Character_prefab[s], spawning.transform.position,
                                spawning.transform.rotation);
                        }
                        arena_balls_controller arbc = playerObjects[s].GetComponent<arena_balls_controller>();
                        // The default health is applied first. The adventure cap then overrides it
                        // for slot 1, and also for slot 2 in team battle, which is on slot 1's
                        // team.
                        arbc.maxHealth = maxHealth;
                        if (maxHealthCap && s == 1)
                        {
                            arbc.maxHealth = maxHealthAdvCap;
                        }
                        if (maxHealthCap && s == 2 && isTeamBattle)
                        {
                            arbc.maxHealth = maxHealthAdvCap;
                        }
                        arbc.isLocal = isLocal;
                        arbc.isAI = charAI[s];
                        // An invincible CPU starts with zero health and maxHealth. DecideWin skips
                        // CPUs with zero health when invinCPU is set, and End_Round reads this
                        // health as a score.
                        if (invinCPU && charAI[s])
						{
							arbc.ignoreDeath = true;
							arbc.Health = 0;
                            arbc.maxHealth = 0;
						}

                        arbc.SetPlayer(s);
                        // These counts feed the humansDead check and the CPU padding after the
                        // loop.
                        if (charAI[s])
                        {
                            cpuCount++;
                        }
                        else
                        {
                            humanCount++;
                        }

                        // With two players both characters are marked sideways; otherwise only
                        // slots 2 and 3 are.
                        if (players != 2)
                        {
                            if (s == 2 || s == 3)
                            {
                                arbc.sideways = true;
                            }
                        }
                        else
                        {
                            arbc.sideways = true;
                        }

                        // Advantage scales health and rounds down: slot 4 doubles it and other
                        // slots multiply by 1.5. For example, maxHealth 15 becomes 30 for slot 4
                        // and 22 for the others (22.5 floored). Health is later set to this scaled
                        // maxHealth.
                        if (gm_manager.playerAdvantage[s])
                        {
                            if (s == 4)
                            {
                                arbc.maxHealth *= 2;
                                arbc.Health *= 2;
                                arbc.maxHealth = Mathf.Floor(arbc.maxHealth);
                                arbc.Health = Mathf.Floor(arbc.Health);
                            }
                            else
                            {
                                arbc.maxHealth *= 1.5f;
                                arbc.maxHealth = Mathf.Floor(arbc.maxHealth);
                                arbc.Health *= 1.5f;
                                arbc.Health = Mathf.Floor(arbc.Health);
                            }
                        }

                    }
                }
            }

            // Goals without a player get a barrier. Three players close goal 4; two players close
            // goal_none and goal 4; one player closes goals 2, 3 and 4.
            if (players < 4)
            {
                if (players == 3)
                {
                    GameObject goal_f = GameObject.Find("goal_" + 4);
                    goal_f.GetComponent<goal_behaviour>().Activate_Barrier();
                }
                else if (players == 2)
                {
                    GameObject goal_f = GameObject.Find("goal_" + "none");
                    goal_f.GetComponent<goal_behaviour>().Activate_Barrier();
                    goal_f = GameObject.Find("goal_" + 4);
                    goal_f.GetComponent<goal_behaviour>().Activate_Barrier();
                }
                else
                {
                    GameObject goal_f = GameObject.Find("goal_" + 2);
                    goal_f.GetComponent<goal_behaviour>().Activate_Barrier();
                    goal_f = GameObject.Find("goal_" + 3);
                    goal_f.GetComponent<goal_behaviour>().Activate_Barrier();
                    goal_f = GameObject.Find("goal_" + 4);
                    goal_f.GetComponent<goal_behaviour>().Activate_Barrier();
                }
            }
        }

        // The first tick comes after 1 second and takes the timer to 4. Ticks at 3, 2 and 1 show
        // the countdown, and the tick that reaches 0 starts the round about 5 seconds after Start.
        roundStartTimer = 5;
        InvokeRepeating("Time_RoundStart", 1.0f, 1.0f);
        // Pads the CPU count up to four characters in total. For example, one human and no CPU
        // gives cpuCount 3.
        if (humanCount + cpuCount < 4)
        {
            cpuCount = 4 - humanCount;
        }

        if (players > 0)
        {
            //Enable Magnet
            for (int i = 1; i < players + 1; i++)
            {
                // Arena type 1 allows the magnet on both the player controller and the AI
                // component.
                if (ArenaType == 1)
                {
                    playerObjects[i].GetComponent<arena_balls_controller>().magnetAllowed = true;
                    playerObjects[i].GetComponent<arena_balls_ai>().magnetAllowed = true;
                }
                // In arena type 4, the controller cannot shoot until Time_RoundStart reaches GO,
                // while the AI component is allowed at once. Kicking is removed for adventure item
                // type 2 or the NO KICK modifier; item type 4 sets shootBlue instead.
                if (ArenaType == 4)
                {
                    playerObjects[i].GetComponent<arena_balls_controller>().shootAllowed = false;
                    playerObjects[i].GetComponent<arena_balls_ai>().shootAllowed = true;
                    if ((gm_manager.advItemType == 2) || CheckMod("NO KICK"))
                    {
                        playerObjects[i].GetComponent<arena_balls_controller>().kickAllowed = false;
                        playerObjects[i].GetComponent<arena_balls_ai>().kickAllowed = false;
                    }
                    else if (gm_manager.advItemType == 4)
                    {
                        playerObjects[i].GetComponent<arena_balls_controller>().shootBlue = true;
                    }
                }

                playerObjects[i].SetActive(true);
                // Every character restarts at full health and at the spawn position and rotation
                // stored on its controller, so any scaling done during spawning is kept.
                playerObjects[i].GetComponent<arena_balls_controller>().Health = playerObjects[i].GetComponent<arena_balls_controller>().maxHealth;
                playerObjects[i].transform.position = playerObjects[i].GetComponent<arena_balls_controller>().spawn;
                playerObjects[i].transform.rotation = playerObjects[i].GetComponent<arena_balls_controller>().spawnrot;
                // Characters are spawned fresh each round, so the size change applies once. Half
                // size raises pitch by 1.5 and 1.5× size lowers it to 0.75; if both modifiers are
                // set, MINI SIZE wins.
                if (CheckMod("MINI SIZE"))
                {
                    Vector3 nscale = new Vector3(playerObjects[i].transform.localScale.x * 0.5f, playerObjects[i].transform.localScale.y * 0.5f,
                                                    playerObjects[i].transform.localScale.z * 0.5f);
                    playerObjects[i].transform.localScale = nscale;
                    playerObjects[i].GetComponent<AudioSource>().pitch *= 1.5f;
                    playerObjects[i].GetComponent<arena_balls_controller>().voice.pitch *= 1.5f;
                }
                else if (CheckMod("BIG SIZE"))
                {
                    Vector3 nscale = new Vector3(playerObjects[i].transform.localScale.x * 1.5f, playerObjects[i].transform.localScale.y * 1.5f,
                                                    playerObjects[i].transform.localScale.z * 1.5f);
                    playerObjects[i].transform.localScale = nscale;
                    playerObjects[i].GetComponent<AudioSource>().pitch *= 0.75f;
                    playerObjects[i].GetComponent<arena_balls_controller>().voice.pitch *= 0.75f;
                }
                // NO KICK takes precedence, so 2x KICK RANGE has no effect when both modifiers are
                // present.
                if (CheckMod("NO KICK"))
                {
                    playerObjects[i].GetComponent<arena_balls_controller>().kickAllowed = false;
                }
                else if (CheckMod("2x KICK RANGE"))
                {
                    playerObjects[i].GetComponent<arena_balls_controller>().bigKick = true;
                }
            }
        }

        if (time_object)
        {
            // The clock is restarted and redrawn by hand because this component may run Start
            // again between rounds.
            time_object.GetComponent<game_timer_new>().Start();
            time_object.GetComponent<game_timer_new>().TimerUpdate();
        }

        if (CheckMod("CONSTANT BALLS"))
        {
            constantBalls = true;
        }

        // The ball cap starts at 1, or 99 with constant balls. The check for three or fewer
        // players or arcade runs last, so it sets the cap to 2 and starts BallCount at 2 even when
        // constantBalls is set.
        BallCount = 0;
        maxBalls = 1;
        ballTimer = 5;
        // Integer Random.Range excludes the upper bound, so the first special ball is ball number
        // 3 to 6.
        nextSpecial = Random.Range(3, 7);

        if (constantBalls)
        {
            maxBalls = 99;
        }
        if (players <= 3 || ArcActive)
        {
            BallCount = 2;
            maxBalls = 2;
        }
    }

    /// <summary>
    /// target_type picks one of the four ball spawn points, 0 to 3. The ball type is chosen from
    /// the special schedule and arena rules, then overridden by any colour modifier. BallCount is
    /// raised only at the end, so nextSpecial is compared with the count before this ball.
    /// </summary>
    public void SpawnBall(int target_type)
    {
        GameObject new_one;

        Vector3 ball_pos = ball_spawns[(int)target_type].transform.position;
        Quaternion ball_rot = ball_spawns[(int)target_type].transform.rotation;

        new_one = (GameObject)Instantiate(ballPrefab, ball_pos, ball_rot);
        

        if (BallCount == nextSpecial)
        {
            List<int> possibles = new List<int>();
            // The next special comes 5 to 8 spawns later (integer range, upper bound excluded).
            nextSpecial = nextSpecial + (int)Random.Range(5, 9);

            // The pool always holds 1, 2, 8, 9, 10 and 11, adds 3 in arena type 2 and adds 7
            // except in arena type 4. For example, arena 0 gives a seven-entry pool.
            possibles.Add(1);
            possibles.Add(2);
            if (ArenaType == 2)
            {
                possibles.Add(3);
            }
            if (ArenaType != 4)
            {
                possibles.Add(7);
            }
            possibles.Add(8);
            possibles.Add(9);
            possibles.Add(10);
            possibles.Add(11);

            new_one.GetComponent<ball_behaviour>().type = possibles[(int)Random.Range(0, possibles.Count)];
        }
        else
        {
            // Ordinary balls keep the prefab type, except that arena type 4 makes them 7 and
            // TT_mode makes them 4; TT_mode is checked second, so it wins.
            if (ArenaType == 4)
            {
                new_one.GetComponent<ball_behaviour>().type = 7;
            }
            if (TT_mode)
            {
                new_one.GetComponent<ball_behaviour>().type = 4;
            }
        }

        // The ONLY modifiers replace any type chosen above, special balls included. They are
        // tested in this order, so the first one present decides the type.
        if (CheckMod("GREEN ONLY"))
        {
            new_one.GetComponent<ball_behaviour>().type = 2;
        }
        else if (CheckMod("RED ONLY"))
        {
            new_one.GetComponent<ball_behaviour>().type = 1;
        }
        else if (CheckMod("PURPLE ONLY"))
        {
            new_one.GetComponent<ball_behaviour>().type = 3;
        }
        else if (CheckMod("ORANGE ONLY"))
        {
            new_one.GetComponent<ball_behaviour>().type = 8;
        }
        else if (CheckMod("CYAN ONLY"))
        {
            new_one.GetComponent<ball_behaviour>().type = 9;
        }
        else if (CheckMod("PINK ONLY"))
        {
            new_one.GetComponent<ball_behaviour>().type = 10;
        }
        else if (CheckMod("RAINBOW ONLY"))
        {
            new_one.GetComponent<ball_behaviour>().type = 11;
        }
        else if (CheckMod("SPECIALS ONLY"))
        {
            // Picks one of six types with equal chance: 0→1, 1→7, 2→8, 3→9, 4→2, and 5→11.
            int randomColor = Random.Range(0, 6);
            if (randomColor == 0)
            {
                new_one.GetComponent<ball_behaviour>().type = 1;
            }
            else if (randomColor == 1)
            {
                new_one.GetComponent<ball_behaviour>().type = 7;
            }
            else if (randomColor == 2)
            {
                new_one.GetComponent<ball_behaviour>().type = 8;
            }
            else if (randomColor == 3)
            {
                new_one.GetComponent<ball_behaviour>().type = 9;
            }
            else if (randomColor == 4)
            {
                new_one.GetComponent<ball_behaviour>().type = 2;
            }
            else
            {
                new_one.GetComponent<ball_behaviour>().type = 11;
            }
        }

        // These scales replace the prefab's scale outright instead of multiplying it.
        if (CheckMod("BIG BALLS"))
        {
            new_one.transform.localScale = new Vector3(3, 3, 3);
        }
        else if (CheckMod("MINI BALLS"))
        {
            new_one.transform.localScale = new Vector3(1, 1, 1);
        }

        if (CheckMod("2x BALL SPEED"))
        {
            new_one.GetComponent<ball_behaviour>().minSpeed *= 1.5f;
            new_one.GetComponent<ball_behaviour>().maxSpeed *= 1.5f;
        }

        // In arena type 0, the launch arrows are named 1 to 4, so the 0-based spawn index is
        // raised by one before the lookup.
        if (ArenaType == 0)
        {
            target_type++;
            GameObject arrow = GameObject.Find("arrow_"+target_type);
            if (arrow)
            {
                arrow.GetComponent<crashballs_arrow>().Trigger_Launch();
            }
        }

		// Each ball's own volume is scaled by the sfx and master option volumes.
		new_one.GetComponent<AudioSource>().volume = new_one.GetComponent<AudioSource>().volume * options_manager.sfxVolume * options_manager.masterVolume;
        BallCount++;
    }

    // Update is called once per frame
    void Update()
    {
        // The win check runs only while the round is live: countdown finished, round not ended and
        // no result yet.
        if (players > 0 && roundStartTimer == -1 && !round_end && won == 0)
        {
            DecideWin();
        }

        // The ball timer keeps running during the countdown and after a result. Time_RoundStart
        // resets it to 0.5 to 1 second at GO.
        if (ballTimer > 0)
        {
            ballTimer -= Time.deltaTime;
        }
        else
        {
            // Live balls are counted by the crate tag, and the teardown destroys objects with that
            // tag.
            GameObject[] checkCount = GameObject.FindGameObjectsWithTag("crate");
            if (checkCount.Length < maxBalls)
            {
                int rUp = Random.Range(0, 4);
                SpawnBall(rUp);
                
                // Extra balls go to spawn points not yet used this tick. 2x BALLS adds one more
                // and 4x BALLS fills all four points. The cap was checked only once, so with 1
                // live ball and cap 2, 4x BALLS leaves 5 live.
                if (CheckMod("2x BALLS"))
                {
                    List<int> r_range = new List<int>();
                    for (int i = 0; i < 4; i++)
                    {
                        r_range.Add(i);
                    }
                    r_range.Remove(rUp);
                    rUp = r_range[Random.Range(0, r_range.Count)];
                    SpawnBall(rUp);
                }
                else if (CheckMod("4x BALLS"))
                {
                    List<int> r_range = new List<int>();
                    for (int i = 0; i < 4; i++)
                    {
                        r_range.Add(i);
                    }
                    r_range.Remove(rUp);
                    rUp = r_range[Random.Range(0, r_range.Count)];
                    SpawnBall(rUp);
                    r_range.Remove(rUp);
                    rUp = r_range[Random.Range(0, r_range.Count)];
                    SpawnBall(rUp);
                    r_range.Remove(rUp);
                    rUp = r_range[Random.Range(0, r_range.Count)];
                    SpawnBall(rUp);
                }

                // After a spawn, the next check comes 1 to 3 seconds later, or 0.25 to 0.5 seconds
                // with constant balls. At the cap, it retries after 0.5 to 1.5 seconds.
                CheckBalls();
                if (!constantBalls)
                {
                    ballTimer = Random.Range(1.0f, 3.0f);
                }
                else
                {
                    ballTimer = Random.Range(0.25f, 0.5f);
                }
            }
            else
            {
                ballTimer = Random.Range(0.5f, 1.5f);
            }
        }

        // Once all humans are out, a prompt is shown and Jump1 ends the round at once, judged by
        // remaining health.
        if (humansDead && !end_forced && !round_end)
        {
            if (!force_objects)
            {
                force_objects = gm_manager.force_objects;
            }
            if (!force_objects.activeSelf)
            {
                force_objects.SetActive(true);
            }

            if (Input.GetButtonDown ("Jump1"))
            {
                end_forced = true;
                // Collects slot 1 to 4 health, using 0 for empty slots, and sorts it ascending so
                // index 3 is the top value. The loop does not stop at the first match, so the
                // highest matching slot wins. For example, healths 3, 0, 5, 5 give won 4.
                List<float> chaHealth = new List<float>();
                for (int cha = 1; cha < 5; cha++)
                {
                    if (playerObjects[cha])
                    {
                        chaHealth.Add(playerObjects[cha].GetComponent<arena_balls_controller>().Health);
                    }
                    else
                    {
                        chaHealth.Add(0);
                    }
                }

                chaHealth.Sort();
                for (int cha = 1; cha < 5; cha++)
                {
                    if (playerObjects[cha] && playerObjects[cha].GetComponent<arena_balls_controller>().Health == chaHealth[3])
                    {
                        won = cha;
                    }
                }
                // If no existing character holds the top value, such as when the top is an empty
                // slot's 0, the result is a tie.
                if (won == 0)
                {
                    won = 5;
                }

                // Team battle reports team slots 1 and 2 as 1, and slots 3 and 4 as 3.
                if (isTeamBattle)
                {
                    if (won == 2)
                    {
                        won = 1;
                    }
                    else if (won == 4)
                    {
                        won = 3;
                    }
                }

                // In arcade, and in adventure with a nonzero item type, any result other than slot
                // 1 winning is a fail.
                if (won != 1)
                {
                    if (ArcActive || (AdvActive && gm_manager.advItemType != 0))
                    {
                        won = 6;
                        End_Round(won, false);
                        Debug.Log("FORCE - FAIL");
                        return;
                    }
                }

                Debug.Log("FORCE - WON: " + won);
                round_end = true;
                End_Round(won, false);
                force_objects.SetActive(false);
            }

        }
    }

    /// <summary>
    /// Raises the ball cap by one step per call once BallCount passes 2, 12, 25 and 36. Each step
    /// requires the previous cap, so the cap stops at 5. With BallCount starting at 2 and cap 2,
    /// the first raise happens after ball 13.
    /// </summary>
    void CheckBalls()
    {
        if (constantBalls){
            return;
        }

        if (BallCount > 2 && maxBalls == 1)
        {
            maxBalls = 2;
        }
        else if (BallCount > 12 && maxBalls == 2)
        {
            maxBalls = 3;
        }
        else if (BallCount > 25 && maxBalls == 3)
        {
            maxBalls = 4;
            
        }
        else if(BallCount > 36 && maxBalls == 4)
        {
            maxBalls = 5;
        }
    }

    /// <summary>
    /// Two checks in order: the round clock, then deaths. End_Round always sets round_end, so the
    /// death check is skipped whenever the clock has already produced a result.
    /// </summary>
    void DecideWin()
    {
        GameObject countdown = GameObject.Find("gui_time");
        // The clock is read through the object named gui_time; when timerOff is set, time can
        // never run out.
        if (!timerOff && countdown.GetComponent<game_timer_new>().RoundTime <= 0)
        {
            // In adventure with a nonzero item type, running out of time is a fail, and a random
            // time-out announcer clip plays after 1 second.
            if (gm_manager && (AdvActive && gm_manager.advItemType != 0))
            {
                won = 6;
                aud.clip = char_info.ann_time_out[Random.Range(0, char_info.ann_time_out.Length)];
                aud.PlayDelayed(1.0f);
                End_Round(won, false);
                return;
            }
            else
            {
                // List positions 0 to 3 hold slots 1 to 4, and empty slots count as 0.
                List<float> chaHealth = new List<float>();
                for (int cha = 1; cha < 5; cha++)
                {
                    if (playerObjects[cha])
                    {
                        chaHealth.Add(playerObjects[cha].GetComponent<arena_balls_controller>().Health);
                    }
                    else
                    {
                        chaHealth.Add(0);
                    }
                }

                // Free-for-all ranks by sorted health. If the top two values are equal it is a
                // tie, or a fail in adventure or arcade. For example, healths 4, 4, 2, 0 give a
                // tie.
                if (!isTeamBattle)
                {
                    chaHealth.Sort();
                    if (chaHealth[3] == chaHealth[2])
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
                        for (int cha = 1; cha < 5; cha++)
                        {
                            if (playerObjects[cha] && playerObjects[cha].GetComponent<arena_balls_controller>().Health == chaHealth[3])
                            {
                                won = cha;
                            }
                        }
                    }
                }
                else
                {
                    // The list is unsorted here, so positions still match slots. Each team scores
                    // its higher member: for example, 6, 2, 5, 5 gives team 1 6 against 5, so won
                    // is 1.
                    float team1, team2;
                    if (chaHealth[0] >= chaHealth[1])
                    {
                        team1 = chaHealth[0];
                    }
                    else
                    {
                        team1 = chaHealth[1];
                    }
                    if (chaHealth[2] >= chaHealth[3])
                    {
                        team2 = chaHealth[2];
                    }
                    else
                    {
                        team2 = chaHealth[3];
                    }

                    if (team1 == team2)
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
                    else if(team1 > team2){
                        won = 1;
                    }
                    else{
                        won = 3;
                    }
                }
                if (isTeamBattle)
                {
                    if (won == 2)
                    {
                        won = 1;
                    }
                    else if (won == 4)
                    {
                        won = 3;
                    }

                    // A team 2 win contains neither slot 1 nor slot 2, so in arcade or in
                    // adventure with a nonzero item type it becomes a fail.
                    if (won == 3)
                    {
                        if (ArcActive || (AdvActive && gm_manager.advItemType != 0))
                        {
                            won = 6;
                            End_Round(won, false);
                            Debug.Log("TIMEOUT - FAIL");
                            return;
                        }
                    }
                }

                round_end = true;
                Debug.Log("TIMEOUT - WON: " + won);
                // Only this call passes timeout as true. End_Round then freezes and resets the
                // other characters in both free-for-all and team battle.
                End_Round(won, true);
            }
        }

        if (!round_end)
        {

            // Empty slots get 0 health and so count as dead. With two players, slots 3 and 4 are
            // already dead, so the first knockout leaves three dead and ends the round.
            float[] chaHealth = new float[5];
            bool[] playerDead = new bool[5];
            int deadTally = 0;
            int playerDeadTally = 0;
            for (int cha = 1; cha < 5; cha++)
            {
                if (!playerObjects[cha])
                {
                    chaHealth[cha] = 0;
                }
                else
                {
                    chaHealth[cha] = playerObjects[cha].GetComponent<arena_balls_controller>().Health;
                }
                if (chaHealth[cha] <= 0)
                {
                    // Invincible CPUs start at 0 health and are skipped here, so they are never
                    // counted dead.
                    if (invinCPU)
                    {
                        if (charAI[cha])
                        {
                            continue;
                        }
                    }

                    playerDead[cha] = true;
                    deadTally++;

                    // Only human slots within the player count add to the human death tally.
                    if (!charAI[cha])
                    {
                        if (cha <= players)
                        {
                            playerDeadTally++;
                        }
                    }
                }
            }

            if (AdvActive || ArcActive)
            {
                // && binds before ||, so the condition reads: team battle with slots 1 and 2 both
                // down, or free-for-all with slot 1 down. In adventure this is a fail only for a
                // nonzero item type; in arcade it always is.
                if (isTeamBattle && playerDead[1] && playerDead[2] || !isTeamBattle && playerDead[1])
                {
                    if (AdvActive)
                    {
                        if (gm_manager.advItemType != 0)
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


            // Flags that every human is out, outside adventure or in adventure item type 0, so
            // Update offers the Jump1 forced end; the flag is set only once per round.
            if (!humansDead && playerDeadTally >= humanCount && humanCount > 0)
            {
                if ((AdvActive && gm_manager.advItemType == 0) || (!AdvActive))
                {
                    humansDead = true;
                }
            }

            // All four down is a tie. This path does not return, but the checks below skip the tie
            // because three dead is not four and the team branch tests won != 5.
            if (deadTally == 4)
            {
                Debug.Log("TIE!");
                won = 5;
                End_Round(won, false);
            }

            if (!isTeamBattle)
            {
                // In free-for-all the first slot still alive wins once exactly three are down.
                if (won != 6 && deadTally == 3)
                {
                    round_end = true;
                    for (int cha = 1; cha < 5; cha++)
                    {
                        if (!playerDead[cha])
                        {
                            won = cha;
                            break;
                        }
                    }

                    Debug.Log("PLAYER WON: " + won);

                    End_Round(won, false);
                }
            }
            else
            {
                // In team battle, when both members of one team are down the other team wins:
                // slots 1 and 2 down gives 3, slots 3 and 4 down gives 1.
                if(won != 6 && won != 5){
                    if (playerDead[1] && playerDead[2])
                    {
                        round_end = true;
                        won = 3;
                        Debug.Log("TEAM WON: 2");

                        End_Round(won, false);
                    }
                    else if (playerDead[3] && playerDead[4])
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
    /// Marks one slot ready; Start does not continue in non-local play until every slot up to
    /// players has been marked.
    /// </summary>
    void ReadyUp(int play)
    {
        player_ready[play] = true;
    }

    /// <summary>
    /// Sets the final result, plays the announcer, sets each character to winning or dying, and
    /// starts the end countdown.
    /// </summary>
    void End_Round(int result, bool timeout)
    {
        won = result;
        if (force_objects)
        {
            force_objects.SetActive(false);
        }

        // In adventure item type 0, an opponent's win that would reach the score limit becomes a
        // fail. The check reads the opponent's current score: with a limit of 3 and a score of 2,
        // 2 + 1 >= 3 gives won 6.
        if (AdvActive && won != 1 && won != 5 && won != 6)
        {
            if (gm_manager.advItemType == 0)
            {
                if (gm_manager.playerScore[result] + 1 >= gm_manager.score_limit)
                {
                    won = 6;
                }
            }
        }

        // A fail clears the scores, except with adventure item type 3, where the invincible-CPU
        // branch below stores a score.
        if (won == 6 && gm_manager.advItemType != 3)
        {
            gm_manager.ResetScore();
        }

        round_end = true;

        // A tie starts at 4, so its first tick lands on 3 and the steps at 4 and above never run
        // for a tie.
        if (won == 5)
        {
            endtimer = 4;
        }
        else
        {
            endtimer = 7;
        }

        //Play audio for win sound.
        if (won < 5 && !ArcActive)
        {
            // Character numbers start at 1, so subtracting 1 gives a 0-based row in the announcer
            // table.
            int charType = Character[won] - 1;
            // The winner's health is compared with this class's maxHealth, not its own controller
            // value, to choose the perfect-win clip.
            if (playerObjects[won] && playerObjects[won].GetComponent<arena_balls_controller>().Health == maxHealth)
            {
                aud.clip = char_info.ann_perfect_win;
            }
            else if (!isTeamBattle)
            {
                aud.clip = char_info.ann_character[charType, gm_manager.playerCostumes[won]];
            }
            else
            {
                // In team battle won is 1 or 3, so these are the two entries used in the team clip
                // array.
                aud.clip = char_info.ann_team[won];
            }
            aud.PlayDelayed(1.0f);
        }
        else if (won == 5)
        {
            aud.clip = char_info.ann_tie;
            aud.PlayDelayed(1.0f);
        }
        else if (won == 6)
        {
            GameObject time = GameObject.Find("gui_time");
            // Outside adventure the fail clip always plays. In adventure it plays only while the
            // clock is running and has time left, since a time-out has already played its own
            // clip.
            if (!AdvActive || (AdvActive && (!timerOff && time.GetComponent<game_timer_new>().RoundTime > 0)))
            {
                aud.clip = char_info.ann_fail[Random.Range(0, char_info.ann_fail.Length)];
                aud.PlayDelayed(0.5f);
            }

            // With invincible CPUs, the CPU at slot 2 (slot 3 in team battle) has its health read
            // as a score. If it reaches the arena's first medal goal, the fail becomes a win for
            // slot 1 with that score stored.
            if (invinCPU)
            {
                int cpuint = 2;
                if (isTeamBattle)
                {
                    cpuint = 3;
                }

                int healthScore = (int)playerObjects[cpuint].GetComponent<arena_balls_controller>().Health;

                if (healthScore >= arena_info.medal_goals[gm_manager.arena, 0])
                {
                    gm_manager.playerScore[1] = healthScore;
                    won = 1;
                }
                else
                {
                    aud.clip = char_info.ann_fail[Random.Range(0, char_info.ann_fail.Length)];
                    aud.PlayDelayed(0.5f);
                    countdown_objects[4].SetActive(true);
                    gm_manager.FailMenu_Starter();
                }
            }
            else
            {
                // With the clock off in adventure, the fail clip above was skipped, so it plays
                // here. Arcade shows the fail display but does not open the fail menu.
                if (AdvActive && timerOff)
                {
                    aud.clip = char_info.ann_fail[Random.Range(0, char_info.ann_fail.Length)];
                    aud.PlayDelayed(0.5f);
                }
                countdown_objects[4].SetActive(true);
                if (!ArcActive)
                {
                    gm_manager.FailMenu_Starter();
                }
            }
        }

        if (ArcActive && won == 1)
        {
            aud.clip = char_info.ann_win_one[Random.Range(0, char_info.ann_win_one.Length)];
            aud.PlayDelayed(1.0f);
        }
        if (AdvActive && won == 1 && gm_manager.advItemType > 0)
        {
            aud.clip = char_info.ann_win_one[Random.Range(0, char_info.ann_win_one.Length)];
            aud.PlayDelayed(1.0f);
        }

        // On a timeout or a fail, every slot other than the winner is frozen, reset and sent into
        // the dying state for 11 seconds. On a fail, every slot except 1 is also flagged as
        // winning.
        if(!isTeamBattle){
            for (int i = 1; i < players + 1; i++)
            {
                if (timeout || won == 6)
                {
                    if (playerObjects[i] && i != won)
                    {
                        playerObjects[i].GetComponent<arena_balls_controller>().isControllable = false;
                        playerObjects[i].GetComponent<arena_balls_controller>().Reset();
                        if (won != 6)
                        {
                            playerObjects[i].GetComponent<arena_balls_controller>().death_timer = 11.0f;
                            playerObjects[i].GetComponent<arena_balls_controller>().dying = true;
                        }
                        else
                        {
                            playerObjects[i].GetComponent<arena_balls_controller>().death_timer = 11.0f;
                            playerObjects[i].GetComponent<arena_balls_controller>().dying = true;
                            if (i != 1)
                            {
                                playerObjects[i].GetComponent<arena_balls_controller>().winning = true;
                            }
                        }
                    }
                }
            }
        }else{
            // In team battle on a timeout or a fail: a tie marks all dying without setting a
            // timer, a fail kills team 1 and flags team 2 winning, and any other result kills all
            // with the winning team also flagged winning.
            for (int i = 1; i < players+1; i++)
            {
                if (timeout || won == 6)
                {
                    if (playerObjects[i])
                    {
                        playerObjects[i].GetComponent<arena_balls_controller>().isControllable = false;
                        playerObjects[i].GetComponent<arena_balls_controller>().Reset();
                        if (won == 5)
                        {
                            playerObjects[i].GetComponent<arena_balls_controller>().dying = true;
                        }
                        else if(won == 6){
                            if(i == 1 || i == 2){
                                playerObjects[i].GetComponent<arena_balls_controller>().death_timer = 11.0f;
                                playerObjects[i].GetComponent<arena_balls_controller>().dying = true;
                            }else{
                                playerObjects[i].GetComponent<arena_balls_controller>().winning = true;
                            }
                        }else{
                            playerObjects[i].GetComponent<arena_balls_controller>().death_timer = 11.0f;
                            playerObjects[i].GetComponent<arena_balls_controller>().dying = true;
                            if(won == 1){
                                if(i == 1 || i == 2){
                                    playerObjects[i].GetComponent<arena_balls_controller>().winning = true;
                                }
                            }
                            if(won == 3){
                                if(i == 3 || i == 4){
                                    playerObjects[i].GetComponent<arena_balls_controller>().winning = true;
                                }
                            }
                        }
                    }
                }
            }
        }

        // The winning character or team is frozen, reset and kept from dying. After an
        // invincible-CPU round or a forced end, the other side is also frozen and sent into the
        // dying state.
        if (won != 5 && won != 6)
        {
            if (!isTeamBattle)
            {
                if (playerObjects[won])
                {
                    playerObjects[won].GetComponent<arena_balls_controller>().isControllable = false;
                    playerObjects[won].GetComponent<arena_balls_controller>().Reset();
                    playerObjects[won].GetComponent<arena_balls_controller>().winning = true;
                    playerObjects[won].GetComponent<arena_balls_controller>().ignoreDeath = true;
                }

                if (invinCPU || end_forced)
                {
                    for (int lose = 1; lose < 5; lose++)
                    {
                        if (playerObjects[lose] && (lose != won))
                        {
                            playerObjects[lose].GetComponent<arena_balls_controller>().isControllable = false;
                            playerObjects[lose].GetComponent<arena_balls_controller>().dying = true;
                            playerObjects[lose].GetComponent<arena_balls_controller>().death_timer = 11.0f;
                            playerObjects[lose].GetComponent<arena_balls_controller>().ignoreDeath = true;
                        }
                    }
                }
            }
            else if (won == 1)
            {
                for (int lose = 1; lose < 3; lose++)
                {
                    if (playerObjects[lose])
                    {
                        playerObjects[lose].GetComponent<arena_balls_controller>().isControllable = false;
                        playerObjects[lose].GetComponent<arena_balls_controller>().Reset();
                        playerObjects[lose].GetComponent<arena_balls_controller>().winning = true;
                        playerObjects[lose].GetComponent<arena_balls_controller>().ignoreDeath = true;
                    }
                }

                if (invinCPU || end_forced)
                {
                    for (int lose = 3; lose < 5; lose++)
                    {
                        if (playerObjects[lose])
                        {
                            playerObjects[lose].GetComponent<arena_balls_controller>().isControllable = false;
                            playerObjects[lose].GetComponent<arena_balls_controller>().dying = true;
                            playerObjects[lose].GetComponent<arena_balls_controller>().death_timer = 11.0f;
                            playerObjects[lose].GetComponent<arena_balls_controller>().ignoreDeath = true;
                        }
                    }
                }
            }
            else
            {
                for (int lose = 3; lose < 5; lose++)
                {
                    if (playerObjects[lose])
                    {
                        playerObjects[lose].GetComponent<arena_balls_controller>().isControllable = false;
                        playerObjects[lose].GetComponent<arena_balls_controller>().Reset();
                        playerObjects[lose].GetComponent<arena_balls_controller>().winning = true;
                        playerObjects[lose].GetComponent<arena_balls_controller>().ignoreDeath = true;
                    }
                }

                if (invinCPU || end_forced)
                {
                    for (int lose = 1; lose < 3; lose++)
                    {
                        if (playerObjects[lose])
                        {
                            playerObjects[lose].GetComponent<arena_balls_controller>().isControllable = false;
                            playerObjects[lose].GetComponent<arena_balls_controller>().dying = true;
                            playerObjects[lose].GetComponent<arena_balls_controller>().death_timer = 11.0f;
                            playerObjects[lose].GetComponent<arena_balls_controller>().ignoreDeath = true;
                        }
                    }
                }
            }
        }

        // The manager keeps a count of fails.
        if (won == 6)
        {
            gm_manager.fail_count++;
        }

        // The end countdown runs for every non-fail result and for arcade fails. Other fails start
        // none here, and rely on the fail display and menu opened above.
        if (won != 6 || (ArcActive && won == 6))
        {
            InvokeRepeating("Time_RoundEnd", 1.0f, 1.0f);
        }
    }

    /// <summary>
    /// Runs once per second from Start. The tick that reaches 4 does nothing; ticks at 3, 2 and 1
    /// show a number and play a clip. The tick that reaches 0 sets -1, gives control to all
    /// characters and stops itself.
    /// </summary>
    void Time_RoundStart()
    {
        roundStartTimer--;
        Debug.Log("COUNTDOWN: " + roundStartTimer);
        if (roundStartTimer == 3)
        {
            aud.clip = char_info.ann_3;
            countdown_objects[0].SetActive(true);
            aud.Play();
        }
        else if (roundStartTimer == 2)
        {
            aud.clip = char_info.ann_2;
            countdown_objects[1].SetActive(true);
            aud.Play();
        }
        else if (roundStartTimer == 1)
        {
            aud.clip = char_info.ann_1;
            countdown_objects[2].SetActive(true);
            aud.Play();
        }
        else if (roundStartTimer == 0)
        {
            roundStartTimer = -1;

            for (int i = 1; i < players + 1; i++)
            {
                if (playerObjects[i])
                {
                    playerObjects[i].GetComponent<arena_balls_controller>().isControllable = true;
                    // Arena type 4 turned shooting off at spawn; it is allowed again only at GO.
                    if (ArenaType == 4)
                    {
                        playerObjects[i].GetComponent<arena_balls_controller>().shootAllowed = true;
                    }
                }
            }
            Debug.Log("GO!");
            aud.clip = char_info.ann_go;
            aud.Play();
            countdown_objects[3].SetActive(true);
            roundStarting = false;
            CancelInvoke("Time_RoundStart");
            // The first ball comes 0.5 to 1 second after GO.
            ballTimer = Random.Range(0.5f, 1f);
        }
    }

    /// <summary>
    /// Runs once per second after End_Round. On a normal win starting at 7, ticks reach 6, 5 and 4,
    /// where the win sound and scoreboard appear, then count down to 0. A finished game resets the
    /// count so the step at 6 (Scoreboard_End) runs before leaving the arena.
    /// </summary>
    void Time_RoundEnd()
    {
        endtimer--;

        // In arcade, a win or knockout sets gameEnding at 5, so the scoreboard block at 4 is
        // skipped and the game ends through Arcade_Progress.
        if (endtimer == 5 && won != 5 && won != 6 && !gameEnding)
        {
            if (ArcActive)
            {
                if (!gameEnding)
                {
                    gameEnding = true;
                }
            }
        }

        if (endtimer == 4 && won == 6 && !gameEnding)
        {
            aud.clip = sfx_fail;
            aud.Play();
            if (ArcActive)
            {
                if (!gameEnding)
                {
                    gameEnding = true;
                }
            }
        }

        // Arcade plays the win sound itself, from slot 1 or, in team battle, from the first team 1
        // member that still exists.
        if (endtimer == 4 && ArcActive && won == 1)
        {
            if (!isTeamBattle)
            {
                playerObjects[won].GetComponent<arena_balls_controller>().Win_Sound();
            }
            else if (playerObjects[1])
            {
                playerObjects[1].GetComponent<arena_balls_controller>().Win_Sound();
            }
            else if (playerObjects[2])
            {
                playerObjects[2].GetComponent<arena_balls_controller>().Win_Sound();
            }
        }

        // Outside arcade the winner's sound plays, using the first team member that still exists.
        // DisplayScoreboard's return value decides whether the game is over.
        if (endtimer == 4 && won != 5 && won != 6 && !gameEnding)
        {
            bool gameEndState = false;
            if (!isTeamBattle)
            {
                if (playerObjects[won])
                {
                    playerObjects[won].GetComponent<arena_balls_controller>().Win_Sound();
                }
            }
            else if (won == 1)
            {
                if (playerObjects[1])
                {
                    playerObjects[1].GetComponent<arena_balls_controller>().Win_Sound();
                }
                else if (playerObjects[2])
                {
                    playerObjects[2].GetComponent<arena_balls_controller>().Win_Sound();
                }
            }
            else if (won == 3)
            {
                if (playerObjects[3])
                {
                    playerObjects[3].GetComponent<arena_balls_controller>().Win_Sound();
                }
                else if (playerObjects[4])
                {
                    playerObjects[4].GetComponent<arena_balls_controller>().Win_Sound();
                }
            }

            gameEndState = gm_manager.DisplayScoreboard(won);
            if (gameEndState)
            {
                // Resetting to 10 makes the count pass 6 on the way down, so Scoreboard_End runs.
                // Resetting to 5 for adventure items skips it, and gameEnding keeps the 4 checks
                // from firing again.
                endtimer = 10;
                if (gm_manager.advItemType > 0)
                {
                    endtimer = 5;
                }
                gameEnding = true;
            }
        }
        
        if (endtimer == 6 && gameEnding)
        {
            gm_manager.Scoreboard_End();
        }

        if (endtimer == 1)
        {
            // roundEnding is raised one tick before the arena is torn down or handed off.
            roundEnding = true;
        }

        if (endtimer == 0)
        {
            // Arcade reports success only for won 1 and returns, leaving the teardown below to the
            // manager.
            if (ArcActive)
            {
                if (won == 1)
                {
                    gm_manager.Arcade_Progress(true);
                }
                else
                {
                    gm_manager.Arcade_Progress(false);
                }
                return;
            }

            countdown_objects[4].SetActive(false);

            if (gameEnding)
            {
                gm_manager.QuitArena();
            }
            else
            {
                gm_manager.RoundTransition();
                won = 0;
                round_end = false;
                // Clearing the scoreboard and destroying the crate-tagged objects happens only
                // locally or on the server.
                if (isLocal || Network.isServer)
                {
                    gm_manager.FlushScoreboard();
                    crates = GameObject.FindGameObjectsWithTag("crate");
                    foreach (GameObject crate in crates)
                    {
                        Destroy(crate);
                    }
                }

                // Characters are reset and destroyed (through their network view when networked),
                // and their slots set to null so the next Start spawns them again.
                for (int i = 1; i < players + 1; i++)
                {
                    if (playerObjects[i])
                    {
                        playerObjects[i].GetComponent<arena_balls_controller>().Reset();
                        if (isLocal)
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

                GameObject goal_f;
                // Stops each barrier's sound loop and removes the barriers from goals 1 to 4,
                // looked up by name.
                for (int i = 1; i < 5; i++)
                {
                    barriers[i - 1].GetComponent<elec_behaviour>().CancelInvoke("SoundLoop");
                    goal_f = GameObject.Find("goal_" + i);
                    if (goal_f)
                    {
                        goal_f.GetComponent<goal_behaviour>().Deactivate_Barrier();
                    }
                }

                // Any object still tagged Player or wumpa is destroyed too, so nothing from this
                // round carries into the next.
                GameObject[] clears = GameObject.FindGameObjectsWithTag("Player");
                foreach (GameObject clearPlayers in clears)
                {
                    Destroy(clearPlayers);
                }

                clears = GameObject.FindGameObjectsWithTag("wumpa");
                foreach (GameObject wump in clears)
                {
                    Destroy(wump);
                }

                GameObject man = GameObject.Find("gimmick_manager");
                if (man)
                {
                    man.GetComponent<gimmick_manager>().Reset();
                }

                Debug.Log("Round ended.");
                passedRound = true;
                round_end = false;
                // Calling Start directly starts the next round. It cancels this repeating invoke
                // and schedules a new countdown.
                Start();
            }
        }
    }

    /// <summary>
    /// Clears the scores and sets a fail result with endtimer 1, so the next tick reaches 0 about a
    /// second later. Arcade then reports a loss; otherwise the arena is torn down and restarted. It
    /// also stops a countdown that is running.
    /// </summary>
    public void RestartRound()
    {
        gm_manager.ResetScore();
        won = 6;
        endtimer = 1;
        roundEnding = true;
        InvokeRepeating("Time_RoundEnd", 1.0f, 1.0f);
        CancelInvoke("Time_RoundStart");
    }

    /// <summary>
    /// Called every 5 seconds in arena type 1. The previous barrier is lowered only while its
    /// slot's character is alive, so a knocked-out player's barrier stays up.
    /// </summary>
    void CycleBarriers()
    {
        if (lastBarrier > 0)
        {
            GameObject lastObj = barriers[lastBarrier - 1];
            if (playerObjects[lastBarrier] && playerObjects[lastBarrier].GetComponent<arena_balls_controller>().Health > 0)
            {
                lastObj.SetActive(false);
                lastObj.GetComponent<elec_behaviour>().CancelInvoke("SoundLoop");
            }
        }
        // Choices are slots 2 to 4, plus 1 with SHIELD SWITCH, minus the last barrier. In team
        // battle without SHIELD SWITCH, slot 2 is also removed. For example, last 3 in team battle
        // leaves only 4.
        List<int> newBarriers = new List<int>();
        newBarriers.Add(2);
        newBarriers.Add(3);
        newBarriers.Add(4);
        if (CheckMod("SHIELD SWITCH"))
        {
            newBarriers.Add(1);
        }
        newBarriers.Remove(lastBarrier);
        if (isTeamBattle && !CheckMod("SHIELD SWITCH"))
        {
            newBarriers.Remove(2);
        }

        // A chosen barrier that is already up stays up without restarting its sound. The new slot
        // is recorded so the next call lowers it.
        if (newBarriers.Count > 0)
        {
            int newBarr = newBarriers[Random.Range(0, newBarriers.Count)];
            GameObject newObj = barriers[newBarr - 1];
            if (!newObj.activeSelf)
            {
                newObj.SetActive(true);
                newObj.GetComponent<elec_behaviour>().StartSound();
            }
            lastBarrier = newBarr;
        }
        else
        {
            lastBarrier = 0;
        }
    }

    /// <summary>
    /// Applies an electric stun. In adventure item type 2 only slot 1 is stunned (plus slot 2 in
    /// team battle) and the method returns true. It returns false in every other case, including
    /// when no manager exists.
    /// </summary>
    public bool StunPlayers()
    {
        if (!gm_manager)
        {
            return false;
        }

        if (AdvActive && gm_manager.advItemType == 2)
        {
            if (playerObjects[1])
            {
                playerObjects[1].GetComponent<arena_balls_controller>().ElecStun();
            }
            if (isTeamBattle && playerObjects[2])
            {
                playerObjects[2].GetComponent<arena_balls_controller>().ElecStun();
            }
            return true;
        }

        if (CheckMod("SELECTIVE EELS"))
        {
            // Integer Random.Range excludes the upper bound, so this picks one slot from 1 to
            // players.
            int play = Random.Range(1, players + 1);
            if (playerObjects[play])
            {
                playerObjects[play].GetComponent<arena_balls_controller>().ElecStun();
            }
        }
        else
        {
            for (int i = 1; i < 5; i++)
            {
                if (playerObjects[i])
                {
                    playerObjects[i].GetComponent<arena_balls_controller>().ElecStun();
                }
            }
        }
        return false;
    }

    /// <summary>
    /// Returns the raw modifier text in slot type; valid slots are 0 to 5.
    /// </summary>
    public string Call_Mod(int type)
    {
        return Arc_Mods[type];
    }
}
