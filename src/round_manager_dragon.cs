/*
 * Runs each round of an arena match. Awake copies the player setup from the gamemodes component,
 * and Start spawns and configures one character per player, reads the advantage, arcade and
 * modifier settings into mode flags, and starts a once-per-second countdown. Update handles item
 * spawning: mush pickups in joust, or a swinging target and a rotating score-zone multiplier
 * otherwise, plus crate powerups. Once the countdown reaches -1, Update calls DecideWin. DecideWin
 * picks a result code (1 to 4 a player, 5 a tie, 6 a failure) and hands it to End_Round, which
 * freezes the players, plays announcer clips and starts Time_RoundEnd; that countdown either ends
 * the game through gm_manager or clears the arena and calls Start again. Per-player arrays are
 * indexed by player number 1 to 4, and slot 0 is unused.
 */
using UnityEngine;
using System.Collections.Generic;

public class round_manager_dragon : MonoBehaviour
{
    //network data - check to instantiate prefab
    public bool isLocal;

    private bool setUp;

    /// <summary>
    /// Time_RoundStart counts this down once a second. It announces at 3, 2 and 1, and turns 0 into
    /// -1. Update waits for -1 before it calls DecideWin.
    /// </summary>
    public int roundStartTimer = 5; //<-- out of 5

    /// <summary>
    /// Seconds until PowerupCheck next tries to place a crate. Start sets it to 5 to 10, and it is
    /// set to 2 to 7 after each successful spawn.
    /// </summary>
    private float powerupTimer;

    /// <summary>
    /// Indexed by player number. A null slot means no character, either never spawned or destroyed
    /// at round cleanup. DecideWin scores a null slot as 999, or as 0 in medal mode.
    /// </summary>
    public GameObject[] playerObjects;
    /// <summary>
    /// Start reads this only when isLocal is false. In that case a single unready player stops
    /// Start before anything spawns.
    /// </summary>
    public bool[] player_ready;

    public GameObject mushPrefab;
    public GameObject jewelPrefab;
    public GameObject cratePrefab;
    public GameObject spearPrefab;

    /// <summary>
    /// Joust only. This is the delay before the next mush spawn attempt in Update. Start sets it to
    /// 5, and Time_RoundStart shortens it to 0.25 to 0.75 when the countdown reaches 1.
    /// </summary>
    public float mushTimer;
    /// <summary>
    /// Cap on objects tagged wumpa. At or above the cap, Update only waits. It is 10, or 6 with
    /// three or fewer players or in arcade.
    /// </summary>
    public int maxMush;

    /// <summary>
    /// Incremented once per mush actually spawned. Update turns every ninth count (9, 18, ...) into
    /// a silver spawn, and SpawnMush compares it with nextSpecial for gold.
    /// </summary>
    public int MushCount;

    /// <summary>
    /// A value of -1 never equals MushCount, which starts at 0 or 2 and only grows, so gold by
    /// count is off. Only TT_mode schedules it, 2 or 3 counts ahead.
    /// </summary>
    public int nextSpecial;

    /// <summary>
    /// Joust gold-mush countdown. The first gold comes 15 to 20 seconds after Start, and each later
    /// one 11 to 15 seconds after the previous.
    /// </summary>
    private float goldTimer;

    public GameObject level_base;
    public GameObject level_boxspawn;

    private Color[] playerColors;

    /// <summary>
    /// Set after the first round's cleanup and never cleared by this class.
    /// </summary>
    public bool passedRound;
    /// <summary>
    /// Once true, the tick where endtimer reaches 0 quits the arena instead of starting another
    /// round. In arcade, that tick reports progress instead.
    /// </summary>
    public bool gameEnding;

    public AudioClip sfx_fail;

    /// <summary>
    /// Team 1 is players 1 and 2, and team 2 is players 3 and 4. Team results are always reported
    /// as won 1 or won 3.
    /// </summary>
    public bool isTeamBattle;

    private GameObject[] crates;

    /// <summary>
    /// Set from the gamemodes advantage settings in Start. Combined with advItemType, it decides
    /// whether a timeout or a knocked-out opponent counts as failure.
    /// </summary>
    private bool AdvActive;
    private bool instaFail;
    private bool hideCPU;
    /// <summary>
    /// When true, gui_time is hidden and DecideWin skips the timeout branch, so only knock-outs end
    /// the round.
    /// </summary>
    private bool timerOff;
    public bool medalMode;
    /// <summary>
    /// Set when advItemType is 2. In non-joust it enables zone changes, and it lowers the non-joust
    /// starting health to 15.
    /// </summary>
    public bool crystalMode;

    /// <summary>
    /// Arcade run. It forces instaFail, skips per-character announcer clips and routes the round
    /// end to Arcade_Progress.
    /// </summary>
    private bool ArcActive;

    /// <summary>
    /// Six modifier names copied from gm_manager in arcade or mod battle. Slots that were never
    /// filled hold null.
    /// </summary>
    public string[] Arc_Mods = new string[6];

    private GameObject options;

    /// <summary>
    /// Set when advItemType is 4 or more. It hides the round timer, marks jewels as relics and
    /// turns on the rolling gold-mush schedule.
    /// </summary>
    private bool TT_mode;

    public AudioClip[] mushHitSound;
    public AudioClip[] powerSlamSound;
    public AudioClip superPowerSlamSound;
    public AudioClip mushHitGoldSound;
    public AudioClip[] scoreSound;
    public AudioClip[] boostSound;
    public AudioClip targetHitSound;

    public Material goldMushMat;
    public Material silverMushMat;

    public bool isJoust;

    /// <summary>
    /// Non-joust only. Update swings this back and forth between -60 and +60 degrees of yaw.
    /// </summary>
    public Transform dd_target_rotator;
    public Transform dd_target;
    public bool dd_rot_right;
    public bool dd_third_jewel_spawned;

    public bool dd_zone_change;
    /// <summary>
    /// Current score-zone multiplier, one of 1, 2, 3 or 5. DD_Zone_Update changes it and picks the
    /// matching zone texture.
    /// </summary>
    public int dd_zone_active = 1;
    /// <summary>
    /// Seconds until the next zone change. The first change comes after 10 to 12 seconds, and later
    /// ones every 7 to 10.
    /// </summary>
    public float dd_zone_timer;
    public Texture dd_zone_x1;
    public Texture dd_zone_x2;
    public Texture dd_zone_x3;
    public Texture dd_zone_x5;
    public MeshRenderer dd_zone_rend;

    public GameObject[] Character_prefab;

    public GameObject[] countdown_objects;

    /// <summary>
    /// Per-player AI flags, copied from gm_manager and pushed to each spawned controller as isAI.
    /// </summary>
    public bool[] charAI;

    public gamemodes gm_manager;

    private Collider[] hitColliders;

    public int players;
    public int[] Character;
    public bool roundStarting;
    public bool roundEnding;
    public int thisPlayer;

    private AudioSource aud;

    /// <summary>
    /// Seconds left in the end-of-round sequence; Time_RoundEnd decrements it once a second.
    /// End_Round sets it to 7 for a result and 4 for a tie, and RestartRound sets it to 1.
    /// Time_RoundEnd resets it to 10, or 5, when the scoreboard reports the game is over.
    /// </summary>
    public int endtimer;
    public bool round_end;
    /// <summary>
    /// Result code: 0 means undecided, 1 to 4 the winning player (1 or 3 for a team), 5 a tie and 6
    /// a failure. Update keeps calling DecideWin while it is 0.
    /// </summary>
    public int won;
    public AudioSource target_amb_aud;
    public AudioSource target_aud;

    private Vector3[] spawnList;

    void Awake()
    {
        // Runs before Start, so players, the per-player arrays and aud are ready by the time Start
        // reads them.
        isLocal = true;
        GameObject gamemode_manager = GameObject.Find("gamemode_manager");
        if (!gamemode_manager)
        {
            // With zero players, Update never calls DecideWin and the per-player loops in Start do
            // nothing.
            players = 0;
            Debug.Log("Gamemode manager not found - can't start game!");
            return;
        }
        gm_manager = GameObject.Find("gamemode_manager").GetComponent<gamemodes>();

        aud = GetComponent<AudioSource>();

        Local_Starter();
    }

    /// <summary>
    /// Exact, case-sensitive scan of all six slots. A null slot never matches a non-null name, so
    /// an empty modifier list makes every check false.
    /// </summary>
    public bool CheckMod(string mod)
    {
        for (int i = 0; i < 6; i++)
        {
            if (Arc_Mods[i] == mod)
            {
                return true;
            }
        }
        return false;
    }

    void Local_Starter()
    {
        GameObject gamemode_manager = GameObject.Find("gamemode_manager");
        if (!gamemode_manager)
        {
            Debug.Log("Gamemode manager not found - can't start game!");
            return;
        }

        // Arrays have five slots so that an index equals the player number. For example, with
        // players = 3 only slots 1 to 3 are filled from gm_manager.
        players = gm_manager.playerCount;
        playerColors = options_manager.playerColors;

        Character_prefab = new GameObject[5];
        Character = new int[5];
        playerObjects = new GameObject[5];
        player_ready = new bool[5];
        charAI = new bool[5];

        // Identifies the single character this instance spawns when isLocal is false. Locally,
        // every player is spawned anyway.
        thisPlayer = 1;

        for (int j = 1; j < (players + 1); j++)
        {
            Character[j] = gm_manager.playerChars[j];
            Character_prefab[j] = gm_manager.playerPrefabs[j];
            charAI[j] = gm_manager.playerAI[j];

            player_ready[j] = true;
        }

        GameObject ready = GameObject.Find("gui_ready");
        Destroy(ready);

        // Volumes multiply the option sliders by a base level. For example, announcer 1.0 and
        // master 0.8 give 0.75 × 1.0 × 0.8 = 0.6.
        aud.volume = 0.75f * options_manager.announcerVolume * options_manager.masterVolume;
        if (target_aud)
        {
            target_aud.volume = 0.25f * options_manager.sfxVolume * options_manager.masterVolume;
            target_amb_aud.volume = 0.25f * options_manager.sfxVolume * options_manager.masterVolume;
        }
    }

    public void Net_Starter()
    {
    }

    /// <summary>
    /// Rebuilds playerObjects from every object tagged Player, using the controller's playerUsing
    /// as the slot. Two objects reporting the same number leave the later one in the slot.
    /// </summary>
    void SyncPlayerObjects()
    {
        GameObject[] pl = GameObject.FindGameObjectsWithTag("Player");
        for (int r = 0; r < pl.Length; r++)
        {
            int i = pl[r].GetComponent<arena_polar_controller>().playerUsing;
            playerObjects[i] = pl[r];
        }
    }

    /// <summary>
    /// Unity calls this once, and Time_RoundEnd calls it again at the start of every later round.
    /// That is why it resets the timers, counters and countdown itself. The mode flags are only
    /// ever set to true here, so they carry over between rounds.
    /// </summary>
    void Start()
    {
        if (!isLocal)
        {
            for (int j = 1; j < (players + 1); j++)
            {
                if (!player_ready[j])
                {
                    return;
                }
            }
        }

        // Restarts the arcade timer display for each round, if one is in the scene.
        GameObject golftimer = GameObject.Find("gui_arcade_timer");
        if (golftimer)
        {
            golftimer.GetComponent<arc_timer>().Reset_Timer();
        }

        GameObject timer = GameObject.Find("gui_time");
        timerOff = gm_manager.timerOff;
        if (timer && timerOff)
        {
            timer.SetActive(false);
        }

        // advItemType selects the advantage variant: 2 turns on crystal mode (plus zone changes
        // outside joust), 3 turns on medal mode, and 4 or more turns on TT_mode with the round
        // timer hidden.
        if (gm_manager && gm_manager.advActive)
        {
            if (!timerOff)
            {
                int gameTime = gm_manager.time_limit;
                timer.GetComponent<game_timer_new>().RoundLength = gameTime;
            }
            if (gm_manager.advItemType == 2)
            {
                crystalMode = true;
                if (!isJoust)
                {
                    dd_zone_change = true;
                }
            }
            else if (gm_manager.advItemType == 3)
            {
                medalMode = true;
            }
            else if (gm_manager.advItemType >= 4)
            {
                if (timer)
                {
                    timer.SetActive(false);
                }
                TT_mode = true;
            }
            AdvActive = gm_manager.advActive;
            instaFail = gm_manager.instaFail;
            hideCPU = gm_manager.hideCPU;
        }

        // Arcade takes its round length and six modifiers from gm_manager and always uses
        // instaFail.
        if (gm_manager && gm_manager.arcActive)
        {
            int gameTime = gm_manager.time_limit;
            timer.GetComponent<game_timer_new>().RoundLength = gameTime;
            ArcActive = true;
            instaFail = true;
            for (int i = 0; i < 6; i++)
            {
                Arc_Mods[i] = gm_manager.modifiers[i];
            }
            GameObject arctimer = GameObject.Find("gui_arcade_timer");
            if (arctimer)
            {
                arctimer.GetComponent<arc_timer>().game_time = gm_manager.arc_timer;
            }
        }

        // Mod battles copy the same six modifiers. FLASHING ONLY turns on zone changes outside
        // joust.
        if (gm_manager && gm_manager.isModBattle)
        {
            for (int i = 0; i < 6; i++)
            {
                Arc_Mods[i] = gm_manager.modifiers[i];
            }
            if (CheckMod("FLASHING ONLY") && !isJoust)
            {
                dd_zone_change = true;
            }
        }

        if (!isJoust && dd_zone_change)
        {
            // Picks a zone multiplier right away. After that, Update changes it every time
            // dd_zone_timer runs out.
            dd_zone_rend.materials[1] = new Material(dd_zone_rend.materials[1]);
            DD_Zone_Update();
            dd_zone_timer = Random.Range(10f, 12f);
        }

        if (gm_manager)
        {
            isTeamBattle = gm_manager.isTeamBattle;
        }

        // Stops the end-of-round ticker that called this Start, so endtimer does not keep counting
        // below zero during the new round.
        CancelInvoke("Time_RoundEnd");
        roundEnding = false;
        roundStarting = true;

        powerupTimer = Random.Range(5f, 10f);

        if (players > 0) //instantiate characters
        {
            for (int j = 1; j < (players + 1); j++)
            {
                // Only empty slots spawn. Time_RoundEnd nulls every slot before calling Start, so
                // each round gets fresh characters.
                if (!playerObjects[j])
                {
                    if (isLocal || (!isLocal && j == thisPlayer))
                    {

                        GameObject spawn;

                        // Spawn points are found by name, for example charspawn3 for player 3.
                        spawn = GameObject.Find("charspawn" + j);
                        if (!isLocal)
                        {
                            playerObjects[j] = Network.Instantiate(Character_prefab[j], spawn.transform.position, spawn.transform.rotation, 0) as GameObject;
                        }
                        else
                        {
                            playerObjects[j] = Instantiate(Character_prefab[j], spawn.transform.position, spawn.transform.rotation) as GameObject;
                        }

                        arena_polar_controller charFix = playerObjects[j].GetComponent<arena_polar_controller>();
                        charFix.isLocal = isLocal;
                        charFix.isAI = charAI[j];
                        charFix.arena_center = level_base;
                        charFix.dd_manager = this;

                        // Health works as a countdown to victory: DecideWin gives the round to
                        // whoever reaches 0, or on timeout to the lowest value. Medal mode starts
                        // at 0, and the highest value wins instead.
                        if (gm_manager.arcActive)
                        {
                            if (!isJoust)
                            {
                                charFix.Health = 10f;
                            }
                            else
                            {
                                charFix.Health = 30f;
                            }
                        }
                        else if (medalMode)
                        {
                            charFix.Health = 0f;
                            charFix.medalMode = true;
                        }
                        else
                        {
                            if (TT_mode)
                            {
                                charFix.relicMode = true;
                            }
                            if (!isJoust)
                            {
                                charFix.Health = 18f;
                            }
                            else
                            {
                                charFix.Health = 50f;
                            }

                            if (crystalMode)
                            {
                                if (!isJoust)
                                {
                                    charFix.Health = 15f;
                                }
                                else
                                {
                                    charFix.Health = 50f;
                                    if (!charFix.isAI)
                                    {
                                        charFix.crystalMode = true;
                                    }
                                }
                            }
                        }

                        // Set high here. Only the playerAdvantage branch below lowers it to the
                        // actual starting health.
                        charFix.maxHealth = 999f;

                        charFix.SetPlayer(j);
                        // Characters start frozen with their AI off. Time_RoundStart calls
                        // GainControl and enables arena_polar_ai at GO.
                        charFix.ignoreDeath = true;
                        charFix.isControllable = false; //until time is up!
                        // Sound arrays are zero-based while player numbers start at 1, hence j -
                        // 1.
                        charFix.attackSound = boostSound[j - 1];

                        if (!isJoust)
                        {
                            charFix.Dragon_Setup();
                        }
                        else
                        {
                            charFix.spear_prefab = spearPrefab;
                            charFix.Joust_Setup();
                        }

                        playerObjects[j].GetComponent<arena_polar_ai>().enabled = false;

                        // A handicapped player starts closer to 0. Player 4 gets half the health
                        // and the others three quarters, floored. For example, 18 becomes 9 for
                        // player 4 and 13 for players 1 to 3 (13.5 floored).
                        if (gm_manager.playerAdvantage[j])
                        {
                            if (j == 4)
                            {
                                charFix.Health *= 0.5f;
                            }
                            else
                            {
                                charFix.Health *= 0.75f;
                            }
                            charFix.Health = Mathf.Floor(charFix.Health);
                            charFix.maxHealth = charFix.Health;
                            charFix.maxHealth = Mathf.Floor(charFix.maxHealth);
                        }
                    }
                }
            }
        }

        roundStartTimer = 5;
        // The first tick comes after 1 second and takes the timer to 4, which is silent. Ticks 3,
        // 2 and 1 follow at 2, 3 and 4 seconds, and GO comes at 5 seconds.
        InvokeRepeating("Time_RoundStart", 1f, 1f);

        if (players > 0)
        {
            for (int j = 1; j < (players + 1); j++)
            {
                // Assumes every slot from 1 to players holds a character. Characters are moved
                // back to the spawn pose stored on their controllers.
                playerObjects[j].SetActive(true);
                playerObjects[j].transform.position = playerObjects[j].GetComponent<arena_polar_controller>().spawn;
                playerObjects[j].transform.rotation = playerObjects[j].GetComponent<arena_polar_controller>().spawnrot;
                // MINI SIZE halves the scale and raises the pitch 1.5 times. BIG SIZE is an
                // else-if, so MINI wins if both are set. The other modifiers are independent flags
                // on the controller.
                if (CheckMod("MINI SIZE"))
                {
                    Vector3 scale = new Vector3(playerObjects[j].transform.localScale.x * 0.5f, playerObjects[j].transform.localScale.y * 0.5f, playerObjects[j].transform.localScale.z * 0.5f);
                    playerObjects[j].transform.localScale = scale;
                    playerObjects[j].GetComponent<AudioSource>().pitch *= 1.5f;
                    playerObjects[j].GetComponent<arena_polar_controller>().voice.pitch *= 1.5f;
                }
                else if (CheckMod("BIG SIZE"))
                {
                    Vector3 scale = new Vector3(playerObjects[j].transform.localScale.x * 1.5f, playerObjects[j].transform.localScale.y * 1.5f, playerObjects[j].transform.localScale.z * 1.5f);
                    playerObjects[j].transform.localScale = scale;
                    playerObjects[j].GetComponent<AudioSource>().pitch *= 0.75f;
                    playerObjects[j].GetComponent<arena_polar_controller>().voice.pitch *= 0.75f;
                }
                if (CheckMod("SCORE STEAL"))
                {
                    playerObjects[j].GetComponent<arena_polar_controller>().scoreSteal = true;
                }
                if (CheckMod("SUPER FAST"))
                {
                    playerObjects[j].GetComponent<arena_polar_controller>().fastMode = true;
                }
                if (CheckMod("LONG STUN"))
                {
                    playerObjects[j].GetComponent<arena_polar_controller>().longStun = true;
                }
                if (CheckMod("NO BLINKING"))
                {
                    playerObjects[j].GetComponent<arena_polar_controller>().noBlink = true;
                }
                if (CheckMod("COMBO ONLY"))
                {
                    playerObjects[j].GetComponent<arena_polar_controller>().crystalMode = true;
                }
            }
        }

        if (timer)
        {
            timer.GetComponent<game_timer_new>().Start();
            timer.GetComponent<game_timer_new>().TimerUpdate();
        }

        MushCount = 0;
        maxMush = 10;
        mushTimer = 5f;

        if (!TT_mode)
        {
            nextSpecial = -1;
        }
        else
        {
            nextSpecial = Random.Range(2, 4);
        }

        // Starting MushCount at 2 shifts the silver schedule. The first silver then comes when the
        // count reaches 9, on the eighth successful spawn instead of the tenth.
        if (players <= 3 || ArcActive) //under 4 players... or arcade
        {
            MushCount = 2;
            maxMush = 6;
        }
        goldTimer = Random.Range(15f, 20f);

        // Non-joust rounds reset the target to center and place a pair of jewels at once. A single
        // blue jewel follows 45 seconds later. Cancelling first drops a blue spawn still pending
        // from the previous round.
        if (!isJoust)
        {
            dd_target_rotator.rotation = Quaternion.identity;

            dd_third_jewel_spawned = false;
            dd_rot_right = false;
            CancelInvoke("JewelSpawnBlue");
            JewelSpawn(true);
            Invoke("JewelSpawnBlue", 45f);
        }
    }

    void JewelSpawnBlue()
    {
        JewelSpawn();
    }

    void Update()
    {
        // Checked every frame only after GO, and only until a result is set, so a finished round
        // is not judged again.
        if (players > 0 && roundStartTimer == -1 && !round_end && won == 0)
        {
            DecideWin();
        }

        if (isJoust)
        {
            if (mushTimer > 0f)
            {
                mushTimer -= Time.deltaTime;
            }
            else
            {
                // Counts everything tagged wumpa, not only mush. Under the cap, spawns come 0.25
                // to 0.5 seconds apart. At the cap, the next check waits 0.5 to 1.5 seconds.
                GameObject[] foods = GameObject.FindGameObjectsWithTag("wumpa");
                if (foods.Length < maxMush)
                {
                    // A blocked spawn does not increment MushCount. The same count is retried, so
                    // a silver turn is not skipped by a failed attempt.
                    if (MushCount > 0 && MushCount % 9 == 0)
                    {
                        SpawnMush(2);
                    }
                    else
                    {
                        SpawnMush(0);
                    }
                    mushTimer = Random.Range(0.25f, 0.5f);
                }
                else
                {
                    mushTimer = Random.Range(0.5f, 1.5f);
                }
            }

            if (goldTimer > 0f)
            {
                goldTimer -= Time.deltaTime;
                // Reset to a positive value right after spawning, so gold keeps coming for the
                // whole round.
                if (goldTimer <= 0f)
                {
                    SpawnMush(1);
                    goldTimer = Random.Range(11f, 15f);
                }
            }
        }
        else
        {
            // Base swing speed is 24 degrees per second. It is slowed near each end so the target
            // eases into the turnaround.
            float rotSpeed = 24f;

            if (dd_target_rotator.rotation.eulerAngles.y >= 45f)
            {
                if (dd_target_rotator.rotation.eulerAngles.y < 180f)
                {
                    // eulerAngles.y is between 0 and 360, so the right side of the swing reads 45
                    // to 60. For example, at 52.5 the factor is (60 - 52.5) / 15 = 0.5, giving 12
                    // degrees per second. Close to 60 the factor is clamped to 0.05, giving 1.2.
                    float div = (60f - dd_target_rotator.rotation.eulerAngles.y) / 15f;
                    div = Mathf.Clamp(div, 0.05f, 1.0f);
                    rotSpeed *= div;
                }
            }

            if (dd_target_rotator.rotation.eulerAngles.y <= 315f)
            {
                if (dd_target_rotator.rotation.eulerAngles.y > 180f)
                {
                    // The left swing reads as 300 to 315, because -60 shows as 300. For example,
                    // at 307.5 the factor is 0.5.
                    float div = (dd_target_rotator.rotation.eulerAngles.y - 300f) / 15f;
                    div = Mathf.Clamp(div, 0.05f, 1.0f);
                    rotSpeed *= div;
                }
            }

            if (dd_rot_right)
            {
                // RotateTowards stops exactly at its target, so the check below sees 60 and
                // reverses the swing.
                dd_target_rotator.rotation = Quaternion.RotateTowards(dd_target_rotator.rotation, Quaternion.Euler(0, 60f, 0), rotSpeed * Time.deltaTime);
                if (dd_target_rotator.rotation.eulerAngles.y >= 60f)
                {
                    if (dd_target_rotator.rotation.eulerAngles.y < 180f)
                    {
                        dd_rot_right = false;
                    }
                }
            }
            else
            {
                dd_target_rotator.rotation = Quaternion.RotateTowards(dd_target_rotator.rotation, Quaternion.Euler(0, -60f, 0), rotSpeed * Time.deltaTime);
                // -60 degrees reads back as 300, so this test detects the left end and reverses
                // the swing.
                if (dd_target_rotator.rotation.eulerAngles.y <= 300f)
                {
                    if (dd_target_rotator.rotation.eulerAngles.y > 180f)
                    {
                        dd_rot_right = true;
                    }
                }
            }

            if (dd_zone_change)
            {
                if (dd_zone_timer > 0f)
                {
                    dd_zone_timer -= Time.deltaTime;
                }
                else
                {
                    // Later changes come every 7 to 10 seconds, after the first one at 10 to 12
                    // seconds.
                    dd_zone_timer = Random.Range(7f, 10f);
                    DD_Zone_Update();
                }
            }
            
        }
        // Runs every frame in both modes, including the pre-GO countdown, once its own timer has
        // run out.
        PowerupCheck();
    }

    void DD_Zone_Update()
    {
        List<int> possible = new List<int>();
        possible.Add(1);
        possible.Add(2);
        possible.Add(3);
        possible.Add(5);
        // Removing the current value forces a different multiplier. For example, if 2 is active,
        // the choice is among 1, 3 and 5. The integer Random.Range excludes its maximum, so each
        // remaining entry can be picked.
        possible.Remove(dd_zone_active);
        dd_zone_active = possible[Random.Range(0, possible.Count)];
        if (dd_zone_active == 1)
        {
            dd_zone_rend.materials[1].mainTexture = dd_zone_x1;
        }
        else if (dd_zone_active == 2)
        {
            dd_zone_rend.materials[1].mainTexture = dd_zone_x2;
        }
        else if (dd_zone_active == 3)
        {
            dd_zone_rend.materials[1].mainTexture = dd_zone_x3;
        }
        else if (dd_zone_active == 5)
        {
            dd_zone_rend.materials[1].mainTexture = dd_zone_x5;
        }
    }

    /// <summary>
    /// With two = true, two jewels are placed 3 to 6 units from the arena center. Otherwise a
    /// single jewel is placed directly above the center. Both kinds stay until collected, through
    /// isForever.
    /// </summary>
    void JewelSpawn(bool two = false)
    {
        GameObject jewel;

        float distance = Random.Range(3f, 6f);
        if (!two)
        {
            distance = 0f;
        }

        //random angle
        float dir = 1f;
        if (Random.Range(0, 2) == 1)
        {
            dir = -1;
        }
        // The magnitude is 1 to 4 radians with a random sign. It sets how far the offset turns
        // toward its opposite.
        float angle = Random.Range(1f, 4f) * dir;

        Vector3 spawnPos = Vector3.one;
        int randR = Random.Range(-180, 180);

        Quaternion rot = Quaternion.Euler(0f, randR, 0f);

        Vector3 off;
        // maxMagnitudeDelta 0 keeps the offset's length equal to distance, so only its direction
        // changes. With distance 0 the offset is zero, and the jewel sits 16 units straight above
        // the arena center.
        off = Vector3.RotateTowards(new Vector3(distance, 0f, 0f), new Vector3(-distance, 0f, 0f), angle, 0f);
        spawnPos = level_base.transform.position + off;
        spawnPos += new Vector3(0f, 16f, 0f);

        jewel = Instantiate(jewelPrefab, spawnPos, rot) as GameObject;
        jewel.GetComponent<powerup_pickup>().isForever = true;
        if (TT_mode)
        {
            jewel.GetComponent<powerup_pickup>().isRelic = true;
        }
        jewel.GetComponent<powerup_pickup>().arenaCenter = level_base.transform;
        // Scales the prefab's own volume by the player's sfx and master settings. The same pattern
        // is used for crates and mush.
        jewel.GetComponent<AudioSource>().volume = jewel.GetComponent<AudioSource>().volume * options_manager.sfxVolume * options_manager.masterVolume;

        if (!two)
        {
            // Copies the material before tinting, so the blue tint only affects this jewel's
            // material copy.
            jewel.GetComponent<powerup_pickup>().proxy_renderer.material = new Material(jewel.GetComponent<powerup_pickup>().proxy_renderer.material);
            jewel.GetComponent<powerup_pickup>().proxy_renderer.material.color = new Color(89f / 255f, 220f / 255f, 255f / 255f);
        }

        if (two)
        {
            //spawn another one, opposite!
            angle += 2f;
            off = Vector3.RotateTowards(new Vector3(distance, 0f, 0f), new Vector3(-distance, 0f, 0f), angle, 0f);
            spawnPos = level_base.transform.position + off;
            spawnPos += new Vector3(0f, 16f, 0f);

            jewel = Instantiate(jewelPrefab, spawnPos, rot) as GameObject;
            jewel.GetComponent<powerup_pickup>().isForever = true;
            if (TT_mode)
            {
                jewel.GetComponent<powerup_pickup>().isRelic = true;
            }
            jewel.GetComponent<powerup_pickup>().arenaCenter = level_base.transform;
            jewel.GetComponent<powerup_pickup>().proxy_renderer.material = new Material(jewel.GetComponent<powerup_pickup>().proxy_renderer.material);
            jewel.GetComponent<powerup_pickup>().proxy_renderer.material.color = Color.green;
            jewel.GetComponent<AudioSource>().volume = jewel.GetComponent<AudioSource>().volume * options_manager.sfxVolume * options_manager.masterVolume;
        }
    }

    void PowerupCheck()
    {
        if (powerupTimer > 0f)
        {
            powerupTimer -= Time.deltaTime;
        }
        else
        {
            // Finding by instance name means at most one crate is out at a time, unless 2x
            // POWERUPS places two in the same spawn.
            GameObject cr = GameObject.Find("crate_powerup(Clone)");

            bool crateTime = true;

            if (!cr)
            {
                GameObject[] foods = GameObject.FindGameObjectsWithTag("wumpa");
                foreach (GameObject food in foods)
                {
                    // Any wumpa-tagged object other than a jewel, blob shadow or mush blocks the
                    // spawn. The timer is not reset while blocked, so the check repeats every
                    // frame until the spawn is allowed.
                    if (food.name != "powerup_jewel(Clone)" && food.name != "Blob Shadow Projector" && food.name != "mush(Clone)")
                    {
                        crateTime = false;
                    }
                }
            }
            else
            {
                crateTime = false;
            }

            if (crateTime)
            {
                SpawnBox(4);
                if (CheckMod("2x POWERUPS"))
                {
                    SpawnBox(4);
                }
                powerupTimer = Random.Range(2f, 7f);
            }
        }
    }

    void SpawnBox(int type)
    {
        GameObject cr;

        // Crates land 0 to 19 units from the arena center and 11 units up, with a random yaw.
        float distance = Random.Range(0f, 19f);

        float angle = Random.Range(-4f, 4f);

        Vector3 spawnPos = Vector3.one;
        Quaternion rot = Quaternion.Euler(0f, Random.Range(-180, 180), 0f);

        Vector3 off;
        off = Vector3.RotateTowards(new Vector3(distance, 0f, 0f), new Vector3(-distance, 0f, 0f), angle, 0f);
        spawnPos = level_base.transform.position + off;
        spawnPos += new Vector3(0f, 11f, 0f);

        cr = Instantiate(cratePrefab, spawnPos, rot) as GameObject;
        cr.GetComponent<crate_powerup>().reference = false;
        cr.GetComponent<crate_powerup>().isDing = true;
        // MINI CRATES takes precedence over BIG CRATES because of the else-if.
        if (CheckMod("MINI CRATES"))
        {
            cr.transform.localScale = new Vector3(cr.transform.localScale.x * 0.5f, cr.transform.localScale.y * 0.5f, cr.transform.localScale.z * 0.5f);
        }
        else if (CheckMod("BIG CRATES"))
        {
            cr.transform.localScale = new Vector3(cr.transform.localScale.x * 1.5f, cr.transform.localScale.y * 1.5f, cr.transform.localScale.z * 1.5f);
        }
        cr.GetComponent<AudioSource>().volume = cr.GetComponent<AudioSource>().volume * options_manager.sfxVolume * options_manager.masterVolume;
    }

    public void SpawnMush(int target_type)
    {
        GameObject food = null;

        Vector3 spawnPos = Vector3.one;
        Quaternion rot = Quaternion.identity;

        // Same placement as crates, but at 10.4 units up and with no rotation.
        float distance = Random.Range(0f, 19f);

        float angle = Random.Range(-4f, 4f);

        Vector3 off;
        off = Vector3.RotateTowards(new Vector3(distance, 0f, 0f), new Vector3(-distance, 0f, 0f), angle, 0f);
        spawnPos = level_base.transform.position + off;
        spawnPos += new Vector3(0f, 10.4f, 0f);

        bool spawnIt = false;

        // The spawn is refused if anything within 3 units has a tag other than Floor, Walls or
        // Untagged. When refused, MushCount is not incremented.
        Collider[] hitColliders = Physics.OverlapSphere(spawnPos, 3f);

        if (hitColliders.Length > 0)
        {
            bool checkY = false;
            for (int k = 0; k < hitColliders.Length; k++)
            {
                if (hitColliders[k].tag != "Floor" && hitColliders[k].tag != "Walls" && hitColliders[k].tag != "Untagged")
                {
                    checkY = true;
                }
            }
            if (!checkY)
            {
                spawnIt = true;
            }
        }
        else
        {
            spawnIt = true;
        }

        if (!spawnIt)
        {
            return;
        }

        food = Instantiate(mushPrefab, spawnPos, rot) as GameObject;

        // A gold mush in TT_mode schedules the next gold 2 or 3 spawns later. For example, if
        // MushCount 5 equals nextSpecial 5, the next gold comes at 7 or 8.
        if (MushCount == nextSpecial || target_type == 1)
        {
            food.GetComponent<MeshRenderer>().material = goldMushMat;
            food.GetComponent<mush_object>().isGold = true;
            if (TT_mode)
            {
                nextSpecial = MushCount + Random.Range(2, 4);
            }
        }
        // Checked after the gold step, so a type 2 spawn on the gold count gets the silver
        // material while isGold also stays true.
        if (target_type == 2)
        {
            food.GetComponent<MeshRenderer>().material = silverMushMat;
            food.GetComponent<mush_object>().isSilver = true;
        }
        food.GetComponent<AudioSource>().volume = food.GetComponent<AudioSource>().volume * options_manager.sfxVolume * options_manager.masterVolume;
        MushCount++;
    }

    void DecideWin()
    {
        GameObject timer = null;
        timer = GameObject.Find("gui_time");

        // Timeout branch. With timerOff it never runs, and the round can only end by knock-out
        // below.
        if (!timerOff && timer.GetComponent<game_timer_new>().RoundTime <= 0)
        {
            // In a non-medal advantage with advItemType nonzero, running out of time is a failure,
            // announced by a random time-out clip.
            if (gm_manager && AdvActive && !medalMode && gm_manager.advItemType != 0)
            {
                //a timeout in Advantage causes a failure - show failure menu! 
                //essentially this is like death in the other Advantages
                won = 6;
                aud.clip = char_info.ann_time_out[Random.Range(0, char_info.ann_time_out.Length)];
                aud.PlayDelayed(1f);
                End_Round(won, false);
                return;
            }
            // List index 0 holds player 1. Missing players score 999 so they never have the lowest
            // value, or 0 in medal mode so they never have the highest.
            List<float> health = new List<float>();

            //if (playerObjects[1] will be null if medalmode and player 1 dies)
            for (int i = 1; i < 5; i++)
            {
                if (playerObjects[i])
                {
                    health.Add(playerObjects[i].GetComponent<arena_polar_controller>().Health);
                }
                else if (medalMode)
                {
                    health.Add(0);
                }
                else
                {
                    health.Add(999);
                }
            }
            if (!isTeamBattle)
            {
                health.Sort();
                // After an ascending sort, a tie means the two lowest are equal, or the two
                // highest in medal mode. For example, 3, 7, 3, 12 sorts to 3, 3, 7, 12, which is a
                // tie, or a failure in advantage or arcade.
                if ((!medalMode && health[0] == health[1]) || (medalMode && health[3] == health[2]))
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
                    int check = 0;
                    if (medalMode)
                    {
                        check = 3;
                    }
                    // Takes the last slot whose health equals the best value. For example, 4, 9,
                    // 2, 6 sorts to 2, 4, 6, 9, so player 3 wins.
                    for (int i = 1; i < 5; i++)
                    {
                        if (playerObjects[i] && playerObjects[i].GetComponent<arena_polar_controller>().Health == health[check])
                        {
                            won = i;
                        }
                    }
                }
            }
            else //odd or even, no sorting
            {
                if (!medalMode)
                {
                    // Team sums compare players 1 and 2 against players 3 and 4. The lower sum
                    // wins, or the higher one in medal mode. For example, 5 + 6 = 11 against 4 + 9
                    // = 13 gives won = 1.
                    if (health[0] + health[1] < health[2] + health[3])
                    {
                        won = 1;
                    }
                    else if (health[0] + health[1] > health[2] + health[3])
                    {
                        won = 3;
                    }
                    else //tie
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
                else
                {
                    if (health[0] + health[1] > health[2] + health[3])
                    {
                        won = 1;
                    }
                    else if (health[0] + health[1] < health[2] + health[3])
                    {
                        won = 3;
                    }
                    else //tie
                    {
                        won = 6;
                        End_Round(won, false);
                        Debug.Log("TIMEOUT - FAIL");
                        return;
                    }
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
                // A team 2 win is a failure in arcade, or in an advantage with advItemType
                // nonzero.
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
            End_Round(won, true);
        }

        // Knock-out check, run every frame until a result is set. Any player at 0 or below counts,
        // and won ends up as the highest such slot.
        if (!round_end && !medalMode)
        {
            float[] health = new float[5];
            bool[] dead = new bool[5];
            int winner = 0;
            for (int i = 1; i < 5; i++)
            {
                if (!playerObjects[i])
                {
                    health[i] = 999f;
                }
                else
                {
                    health[i] = playerObjects[i].GetComponent<arena_polar_controller>().Health;
                }

                if (health[i] <= 0f)
                {
                    dead[i] = true;
                    won = i;
                    winner++;
                }
            }

            // In advantage or arcade, an opponent reaching 0 means failure. Opponents are players
            // 2 to 4 in solo and 3 to 4 in teams. In advantage this applies only when advItemType
            // is nonzero. && binds tighter than ||, which groups the solo and team cases as
            // intended.
            if ((AdvActive || ArcActive) && (isTeamBattle && (dead[3] || dead[4]) || !isTeamBattle && (dead[2] || dead[3] || dead[4])))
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

            // Two or more players at 0 on the same frame is a tie, unless the failure check above
            // has already ended the round.
            if (winner >= 2)
            {
                Debug.Log("TIE!");
                won = 5;
                End_Round(won, false);
            }
            else if (winner == 1)
            {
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
                End_Round(won, false);
            }
        }
    }

    void ReadyUp(int play)
    {
        player_ready[play] = true;
    }

    private void End_Round(int result, bool timeout)
    {
        won = result;

        // In a score-limit advantage (advItemType 0), a round win that would bring an opponent to
        // the limit becomes a failure. For example, with score_limit 3 and player 2 on 2, a player
        // 2 win gives 2 + 1 >= 3, so the result becomes 6.
        if (AdvActive && won != 1 && won != 5 && won != 6 && gm_manager.advItemType == 0 && (gm_manager.playerScore[result] + 1) >= gm_manager.score_limit)
        {
            won = 6;
        }

        if (won == 6)
        {
            gm_manager.ResetScore();
        }

        round_end = true;
        // A tie starts at 4. The first tick already reads 3, so a tie never reaches the scoreboard
        // step at endtimer 4 and goes straight to the next round.
        if (won == 5)
        {
            endtimer = 4;
        }
        else
        {
            endtimer = 7;
        }

        if (won < 5 && !ArcActive)
        {
            // Announcer clips are looked up by character number minus one and by that player's
            // costume.
            int charNum = Character[won] - 1;
            
            if (!isTeamBattle)
            {
                aud.clip = char_info.ann_character[charNum, gm_manager.playerCostumes[won]];
            }
            else
            {
                if (won == 1 || won == 2)
                {
                    aud.clip = char_info.ann_team[0];
                }
                else //won == 3 or won == 4
                {
                    aud.clip = char_info.ann_team[1];
                }
            }
            aud.PlayDelayed(1f);
        }
        else if (won == 5)
        {
            aud.clip = char_info.ann_tie;
            aud.PlayDelayed(1f);
        }
        else if (won == 6)
        {
            GameObject timer = null;
            timer = GameObject.Find("gui_time");
            // An advantage timeout is skipped here because DecideWin already queued a time-out
            // clip. Failures with the timer still running, and non-advantage failures, get a fail
            // clip.
            if (!AdvActive || (AdvActive && !timerOff && timer.GetComponent<game_timer_new>().RoundTime > 0))
            {
                aud.clip = char_info.ann_fail[Random.Range(0, char_info.ann_fail.Length)];
                aud.PlayDelayed(0.5f);
            }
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

        if (ArcActive && won == 1)
        {
            aud.clip = char_info.ann_win_one[Random.Range(0, char_info.ann_win_one.Length)];
            aud.PlayDelayed(1f);
        }
        if (AdvActive && won == 1)
        {
            if (gm_manager.advItemType > 0)
            {
                aud.clip = char_info.ann_win_one[Random.Range(0, char_info.ann_win_one.Length)];
                aud.PlayDelayed(1f);
            }

            // Medal score is player 1's Health, plus player 2's in teams. It must reach the
            // arena's medal goal to count as a win. Otherwise it becomes failure 6 with the fail
            // menu and a score reset.
            if (medalMode)
            {
                int player = 1;
                int score = (int)playerObjects[player].GetComponent<arena_polar_controller>().Health;
                if (isTeamBattle)
                {
                    player = 2;
                    score += (int)playerObjects[player].GetComponent<arena_polar_controller>().Health;
                }
                if (score >= arena_info.medal_goals[gm_manager.arena, 0])
                {
                    gm_manager.playerScore[1] = score;
                    won = 1;
                }
                else
                {
                    //wumpa league failure
                    aud.clip = char_info.ann_fail[Random.Range(0, char_info.ann_fail.Length)];
                    aud.PlayDelayed(0.5f);
                    countdown_objects[4].SetActive(true);
                    gm_manager.FailMenu_Starter();
                    won = 6;
                    gm_manager.ResetScore();
                }
            }
        }

        if (!isTeamBattle)
        {
            for (int j = 1; j < (players + 1); j++)
            {
                // Solo losers are frozen, reset and set dying, but only on timeout or failure. On
                // a failure every player except 1 is also marked winning. No slot equals 6, so
                // nobody is exempt from the loop.
                if (timeout || won == 6)
                {
                    if (playerObjects[j] && j != won)
                    {
                        playerObjects[j].GetComponent<arena_polar_controller>().isControllable = false;
                        playerObjects[j].GetComponent<arena_polar_controller>().Reset();
                        if (won != 6) //win end, lose dead
                        {
                            playerObjects[j].GetComponent<arena_polar_controller>().death_timer = 20f;
                            playerObjects[j].GetComponent<arena_polar_controller>().dying = true;
                        }
                        else
                        {
                            playerObjects[j].GetComponent<arena_polar_controller>().death_timer = 20f;
                            playerObjects[j].GetComponent<arena_polar_controller>().dying = true;
                            if (j != 1)
                            {
                                playerObjects[j].GetComponent<arena_polar_controller>().winning = true;
                            }
                        }
                    }
                }
            }
        }
        else
        {
            for (int j = 1; j < (players + 1); j++)
            {
                if (timeout || won == 6)
                {
                    if (playerObjects[j])
                    {
                        playerObjects[j].GetComponent<arena_polar_controller>().isControllable = false;
                        playerObjects[j].GetComponent<arena_polar_controller>().Reset();
                        // On a team tie everyone falls. On a failure team 1 falls and team 2
                        // celebrates. On a result, the losing team falls and the winners skip
                        // ahead with continue.
                        if (won == 5) //tie
                        {
                            playerObjects[j].GetComponent<arena_polar_controller>().death_timer = 20f;
                            playerObjects[j].GetComponent<arena_polar_controller>().dying = true;
                        }
                        else if (won == 6) //win end, lose dead
                        {
                            if (j == 1 || j == 2)
                            {
                                playerObjects[j].GetComponent<arena_polar_controller>().death_timer = 20f;
                                playerObjects[j].GetComponent<arena_polar_controller>().dying = true;
                            }
                            else
                            {
                                playerObjects[j].GetComponent<arena_polar_controller>().winning = true;
                            }
                        }
                        else
                        {
                            playerObjects[j].GetComponent<arena_polar_controller>().death_timer = 20f;
                            playerObjects[j].GetComponent<arena_polar_controller>().dying = true;
                            if (won == 1)
                            {
                                if (j == 1 || j == 2)
                                {
                                    playerObjects[j].GetComponent<arena_polar_controller>().winning = true;
                                    continue;
                                }
                            }
                            if (won == 3)
                            {
                                if (j == 3 || j == 4)
                                {
                                    playerObjects[j].GetComponent<arena_polar_controller>().winning = true;
                                    continue;
                                }
                            }
                        }
                    }
                }
            }
        }

        // Runs for every real win, including knock-outs that the timeout loops above skipped. The
        // winner or winning team is frozen as winning, and everyone else is set dying.
        if (won != 5 && won != 6)
        {
            //turn off all other players
            if (!isTeamBattle)
            {
                if (playerObjects[won])
                {
                    playerObjects[won].GetComponent<arena_polar_controller>().isControllable = false;
                    playerObjects[won].GetComponent<arena_polar_controller>().Reset();
                    playerObjects[won].GetComponent<arena_polar_controller>().winning = true;
                    playerObjects[won].GetComponent<arena_polar_controller>().ignoreDeath = true;
                }
                for (int k = 1; k < 5; k++)
                {
                    if (playerObjects[k] && k != won)
                    {
                        playerObjects[k].GetComponent<arena_polar_controller>().isControllable = false;
                        playerObjects[k].GetComponent<arena_polar_controller>().dying = true;
                        playerObjects[k].GetComponent<arena_polar_controller>().death_timer = 20f;
                        playerObjects[k].GetComponent<arena_polar_controller>().ignoreDeath = true;
                    }
                }
            }
            else
            {
                //win by team 1
                if (won == 1)
                {
                    for (int k = 1; k < 3; k++)
                    {
                        if (playerObjects[k])
                        {
                            playerObjects[k].GetComponent<arena_polar_controller>().isControllable = false;
                            playerObjects[k].GetComponent<arena_polar_controller>().Reset();
                            playerObjects[k].GetComponent<arena_polar_controller>().winning = true;
                            playerObjects[k].GetComponent<arena_polar_controller>().ignoreDeath = true;
                        }
                    }
                    for (int k = 3; k < 5; k++)
                    {
                        if (playerObjects[k])
                        {
                            playerObjects[k].GetComponent<arena_polar_controller>().isControllable = false;
                            playerObjects[k].GetComponent<arena_polar_controller>().dying = true;
                            playerObjects[k].GetComponent<arena_polar_controller>().death_timer = 20f;
                            playerObjects[k].GetComponent<arena_polar_controller>().ignoreDeath = true;
                        }
                    }
                }
                else //win by team 2
                {
                    for (int k = 3; k < 5; k++)
                    {
                        if (playerObjects[k])
                        {
                            playerObjects[k].GetComponent<arena_polar_controller>().isControllable = false;
                            playerObjects[k].GetComponent<arena_polar_controller>().Reset();
                            playerObjects[k].GetComponent<arena_polar_controller>().winning = true;
                            playerObjects[k].GetComponent<arena_polar_controller>().ignoreDeath = true;
                        }
                    }
                    for (int k = 1; k < 3; k++)
                    {
                        if (playerObjects[k])
                        {
                            playerObjects[k].GetComponent<arena_polar_controller>().isControllable = false;
                            playerObjects[k].GetComponent<arena_polar_controller>().dying = true;
                            playerObjects[k].GetComponent<arena_polar_controller>().death_timer = 20f;
                            playerObjects[k].GetComponent<arena_polar_controller>().ignoreDeath = true;
                        }
                    }
                }
            }
        }

        if (won == 6)
        {
            gm_manager.fail_count++;
        }

        // A non-arcade failure does not start the end countdown; the fail menu started above takes
        // over. Everything else schedules Time_RoundEnd to tick every second.
        if (won != 6 || (ArcActive && won == 6))
        {
            InvokeRepeating("Time_RoundEnd", 1f, 1f);
        }
    }

    void Time_RoundStart()
    {
        roundStartTimer -= 1;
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
            // Rearms the joust mush timer just before GO, so the first mush arrive within a second
            // of control.
            mushTimer = Random.Range(0.25f, 0.75f);
        }
        else if (roundStartTimer == 0)
        {
            // -1 rather than 0 marks the countdown as finished. Update tests for -1 before judging
            // the round.
            roundStartTimer = -1;
            for (int j = 1; j < (players + 1); j++)
            {
                if (playerObjects[j])
                {
                    playerObjects[j].GetComponent<arena_polar_controller>().GainControl();
                    playerObjects[j].GetComponent<arena_polar_ai>().enabled = true;
                }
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
    /// Example timeline for a win with endtimer at 7: tick 6 does nothing, tick 5 ends the game in
    /// arcade, and tick 4 plays the win sound and shows the scoreboard. Tick 1 sets roundEnding,
    /// and tick 0 tears down the round.
    /// </summary>
    void Time_RoundEnd()
    {
        endtimer -= 1;
        if (endtimer == 5 && won != 5 && won != 6 && gameEnding == false)
        {
            if (ArcActive)
            {
                gameEnding = true;
            }
        }
        if (endtimer == 4 && won == 6 && gameEnding == false)
        {
            aud.clip = sfx_fail;
            aud.Play();
            if (ArcActive)
            {
                gameEnding = true;
            }
        }
        // Arcade sets gameEnding at tick 5, so the block below is skipped and the arcade win sound
        // is played here instead.
        if (endtimer == 4 && ArcActive && won == 1)
        {
            if (!isTeamBattle)
            {
                playerObjects[won].GetComponent<arena_polar_controller>().Win_Sound();
            }
            else
            {
                if (playerObjects[1])
                {
                    playerObjects[1].GetComponent<arena_polar_controller>().Win_Sound();
                }
                else if (playerObjects[2])
                {
                    playerObjects[2].GetComponent<arena_polar_controller>().Win_Sound();
                }
            }
        }
        if (endtimer == 4 && won != 5 && won != 6 && gameEnding == false)
        {
            bool endGame = false;
            if (!isTeamBattle)
            {
                if (playerObjects[won])
                {
                    playerObjects[won].GetComponent<arena_polar_controller>().Win_Sound();
                }
            }
            else
            {
                if (won == 1)
                {
                    if (playerObjects[1])
                    {
                        playerObjects[1].GetComponent<arena_polar_controller>().Win_Sound();
                    }
                    else if (playerObjects[2])
                    {
                        playerObjects[2].GetComponent<arena_polar_controller>().Win_Sound();
                    }
                }
                else if (won == 3)
                {
                    if (playerObjects[3])
                    {
                        playerObjects[3].GetComponent<arena_polar_controller>().Win_Sound();
                    }
                    else if (playerObjects[4])
                    {
                        playerObjects[4].GetComponent<arena_polar_controller>().Win_Sound();
                    }
                }
            }
            // DisplayScoreboard returning true means the game is over. With 10 seconds, the count
            // passes 6 and calls Scoreboard_End, then quits at 0. With 5, it drops straight from
            // 4, and the endtimer == 6 step is not reached.
            endGame = gm_manager.DisplayScoreboard(won);
            if (endGame)
            {
                endtimer = 10;
                if (gm_manager.advItemType > 0)
                {
                    endtimer = 5;
                }
                gameEnding = true;
            }
        }
        if (endtimer == 6 && gameEnding == true)
        {
            gm_manager.Scoreboard_End();
        }
        if (endtimer == 1)
        {
            roundEnding = true;
        }
        if (endtimer == 0)
        {
            // Arcade hands the result to gm_manager as pass or fail and leaves the cleanup below
            // undone.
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
            
            if (gameEnding == true)
            {
                gm_manager.QuitArena();
                return;
            }
            gm_manager.RoundTransition();

            won = 0;
            round_end = false;
            if (isLocal || Network.isServer)
            {
                // Score flush and crate removal happen only on a local game or the network server.
                gm_manager.FlushScoreboard(); //in player instance

                crates = GameObject.FindGameObjectsWithTag("crate");
                foreach (GameObject k in crates)
                {
                    Destroy(k);
                }
            }
            for (int j = 1; j < (players + 1); j++)
            {
                if (playerObjects[j])
                {
                    playerObjects[j].GetComponent<arena_polar_controller>().Reset();
                    if (isLocal)
                    {
                        Destroy(playerObjects[j]);
                    }
                    else
                    {
                        Network.Destroy(playerObjects[j].GetComponent<NetworkView>().viewID);
                    }
                    // Nulling the slots lets Start see empty slots and spawn fresh characters.
                    playerObjects[j] = null;
                }
            }

            GameObject[] leftovers = GameObject.FindGameObjectsWithTag("Player");
            foreach (GameObject k in leftovers)
            {
                Destroy(k);
            }

            //clean up items and food since they can go into next round
            leftovers = GameObject.FindGameObjectsWithTag("wumpa");
            foreach (GameObject k in leftovers)
            {
                Destroy(k);
            }

            leftovers = GameObject.FindGameObjectsWithTag("explosion");
            foreach (GameObject k in leftovers)
            {
                Destroy(k);
            }

            GameObject gim = GameObject.Find("gimmick_manager");
            if (gim)
            {
                gim.GetComponent<gimmick_manager>().Reset();
            }

            Debug.Log("Round ended.");
            passedRound = true;
            round_end = false;
            // Start cancels this repeating Time_RoundEnd, resets the round state and begins a new
            // countdown.
            Start();
            
        }
    }

    /// <summary>
    /// Forces a failure code with one second left. The next tick reaches 0 and runs the full
    /// teardown, or Arcade_Progress(false) in arcade. Cancelling Time_RoundStart stops a countdown
    /// that is still running.
    /// </summary>
    public void RestartRound()
    {
        gm_manager.ResetScore();
        won = 6;
        endtimer = 1;
        roundEnding = true;
        InvokeRepeating("Time_RoundEnd", 1f, 1f);
        CancelInvoke("Time_RoundStart");
    }

    public string Call_Mod(int type)
    {
        // type must be 0 to 5. The returned slot is null if no modifier was copied into it.
        return Arc_Mods[type];
    }

    public void Target_Sound(int typ)
    {
        // Zero or negative values play nothing. Values above 4 are clamped, so scoreSound needs
        // four clips. For example, typ 7 becomes 4 and plays scoreSound[3].
        if (typ <= 0)
        {
            return;
        }

        if (typ >= 5)
        {
            typ = 4;
        }

        target_aud.clip = scoreSound[typ - 1];
        target_aud.Play();
    }
}
