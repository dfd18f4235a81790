/*
 * Runs a 100-competitor battle royale round in a Unity arena. It reads mode settings and up to six
 * modifier strings from a scene object named "gamemode_manager", drops human and CPU crate
 * characters over the floor, runs a countdown, and then spawns crates and wumpa fruit on timers
 * each frame. It also ranks eliminated humans and ends and resets the round. Awake sizes the
 * 100-slot arrays through Local_Starter before Start spawns anyone, and Time_RoundEnd calls Start
 * again to begin the next round after cleanup. Control passes through once-a-second
 * InvokeRepeating ticks: Time_RoundStart counts down to "GO", Update then calls DecideWin each
 * frame, and DecideWin calls End_Round, which starts the Time_RoundEnd tick. The won field carries
 * the outcome between these stages: 0 while playing, 1–4 for a winning human slot, 5 for a tie and
 * 6 for a loss.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class round_manager_royale : MonoBehaviour
{
    /// <summary>
    /// Scratch array, filled only in Time_RoundEnd to destroy every object tagged "crate" during
    /// the reset.
    /// </summary>
    private GameObject[] crates;
    /// <summary>
    /// Scratch array reused in Time_RoundEnd for wumpa, Player and explosion tagged objects in
    /// turn.
    /// </summary>
    private GameObject[] wumpas;
    /// <summary>
    /// Filled from the "Floor" tag in Start; spawns pick a random entry, and floors[0] gives the
    /// reference height for crate placement and for landing players at GO.
    /// </summary>
    private GameObject[] floors;

    /// <summary>
    /// Counted down once a second by Time_RoundEnd; End_Round starts it at 7, RestartRound at 1,
    /// and an open scoreboard raises it to 10 or 5.
    /// </summary>
    public int endtimer;
    /// <summary>
    /// True from End_Round until the reset in Time_RoundEnd; while set, Update does not call
    /// DecideWin.
    /// </summary>
    public bool round_end;
    /// <summary>
    /// Result code: 0 during play, 1–4 is the winning human's slot plus one, 5 is a tie and 6 is a
    /// loss or time-out.
    /// </summary>
    public int won;
    private Vector3[] spawnList;

    /// <summary>
    /// True from Start until GO; Update spawns no wumpa while it is set, but crates still spawn.
    /// </summary>
    public bool roundStarting;
    /// <summary>
    /// Set when endtimer reaches 1 or by RestartRound, and cleared again in Start.
    /// </summary>
    public bool roundEnding;

    public GameObject crate_norm_prefab;
    public GameObject crate_TNT_prefab;
    public GameObject crate_nitro_prefab;
    public GameObject crate_powerup_prefab;
    /// <summary>
    /// Replaced by a one-element array in Local_Starter.
    /// </summary>
    public GameObject[] Character_prefab;
    public GameObject prefab_wumpa;
    public GameObject prefab_wumpa_gold;
    /// <summary>
    /// Indices 0–2 show "3", "2", "1", index 3 shows GO and index 4 is the fail display shown on a
    /// loss and hidden at the reset.
    /// </summary>
    public GameObject[] countdown_objects;
    /// <summary>
    /// Sized to the 100 slots by Local_Starter.
    /// </summary>
    public bool[] charAI;
    private Collider[] hitColliders;

    /// <summary>
    /// Bounds in seconds for the random delay between wumpa spawns: 0.5–3 after a wave ends,
    /// 0.25–0.5 during a wave.
    /// </summary>
    private float maxWumpaTimer;
    private float minWumpaTimer;

    /// <summary>
    /// Seconds left in the current wumpa wave; each wave lasts 3 seconds.
    /// </summary>
    private float endWumpaWave;

    public int maxWumpa;

    /// <summary>
    /// Stays 0 when no game mode manager is found, which keeps Start from spawning anyone and
    /// Update from calling DecideWin; Local_Starter sets it to 100.
    /// </summary>
    public int players = 0;
    /// <summary>
    /// Character id per slot, copied from each controller; End_Round uses the winner's value minus
    /// one as an announcer row.
    /// </summary>
    public int[] Character;
    public int thisPlayer = 0;

    /// <summary>
    /// Awake sets this true, so every spawn uses plain Instantiate rather than Network.Instantiate.
    /// </summary>
    public bool isLocal;

    private bool setUp = false;

    /// <summary>
    /// Uses the integer overload of Random.Range, so the value is a whole number from 8 to 11.
    /// </summary>
    private float powerupTimer;

    /// <summary>
    /// Players spawn up to 118 units away from this point on x and z.
    /// </summary>
    public Transform spawnCenter;
    /// <summary>
    /// Seconds until the next single wumpa spawn; while it is at or below zero, Update draws a
    /// fresh delay instead of spawning.
    /// </summary>
    float nextWumpaSpawn;
    /// <summary>
    /// Seconds until the next wumpa wave; it stays at or below zero during a wave until the wave's
    /// end schedules the next one.
    /// </summary>
    float nextWumpaWave;

    /// <summary>
    /// One entry per competitor: slots below humanCount hold humans and the rest hold CPUs. A
    /// destroyed object tests as null in Unity, so an empty slot counts as eliminated.
    /// </summary>
    public GameObject[] playerObjects;

    /// <summary>
    /// StartIt marks entries 1 through players, so this array needs at least players + 1 entries
    /// when StartIt runs.
    /// </summary>
    public bool[] player_ready;

    /// <summary>
    /// Once set, the endtimer reaching 0 quits the arena (or reports arcade progress) instead of
    /// starting another round.
    /// </summary>
    public bool gameEnding;
    /// <summary>
    /// Copied from the manager in Start; when true, End_Round skips freezing and resetting the
    /// surviving characters.
    /// </summary>
    public bool isTeamBattle;
    /// <summary>
    /// Set once the first reset has run.
    /// </summary>
    public bool passedRound;

    bool AdvActive;

    //arcade hacking section
    bool handicapThrow;
    /// <summary>
    /// Start sets these handicap flags from modifier strings, and every spawned controller then has
    /// the matching permission cleared or set.
    /// </summary>
    bool handicapAttack;
    bool handicapJump;
    bool allowNitroPickup;
    bool instaFail;
    bool hideCPU;
    /// <summary>
    /// Copied from the manager in Start; when true, the game timer object is hidden and DecideWin
    /// skips the time-out check.
    /// </summary>
    public bool timerOff;
    /// <summary>
    /// Lengthens the gap between wumpa waves from 15–30 to 60–120 seconds.
    /// </summary>
    public bool MedalMode;

    /// <summary>
    /// When true, the reset at endtimer 0 is replaced by a call to Arcade_Progress reporting
    /// whether won is 1.
    /// </summary>
    bool ArcActive;

    /// <summary>
    /// When true, each normal crate gets Set_TT with a random value from 1 to 3.
    /// </summary>
    bool TT_mode;
    public bool humansDead;

    public GameObject force_objects;

    /// <summary>
    /// Starts at the manager's player count. DecideWin lowers it once for each human it ranks, and
    /// the round ends as a loss when it reaches 0.
    /// </summary>
    public int humanCount;
    public int cpuCount;

    public bool end_forced;

    GameObject options;

    /// <summary>
    /// Value 2 gives every character ice physics; the value is also handed to every spawned crate.
    /// </summary>
    public int ArenaType;

    public gamemodes gm_manager;

    public game_timer_new game_timer;

    /// <summary>
    /// Counted down by Time_RoundStart from 5. At 0 it is set to -1, which tells Update that the
    /// round is live and DecideWin may run.
    /// </summary>
    public int roundStartTimer = 5;

    public Text gui_left_txt;

    public gravity_setter grav_set;

    public Transform wumpa_holder;
    public Transform crate_holder;

    /// <summary>
    /// Seconds until the next crate spawn attempt. BoxCheck only counts it down while it is
    /// positive, so a value at or below zero stops crate spawning.
    /// </summary>
    public float crate_timer;
    float nextCrateTimer;

    public GameObject gui_split_4;
    public GameObject gui_split_2;

    /// <summary>
    /// One text per human slot, 0 to 3; an empty string means that human has not been ranked yet,
    /// which keeps DecideWin from ranking the same human twice.
    /// </summary>
    public Text[] gui_rank_txt;

    //AUDIO
    public AudioSource aud;
    public AudioClip wumpaSpawn;
    /// <summary>
    /// Played at endtimer 4 after a loss.
    /// </summary>
    public AudioClip sfx_fail;

    //stat tracking
    int crates_spawned;

    //mod system
    int maxBasicBoxes = 100;
    /// <summary>
    /// The per-type crate caps are adjusted by the NO PICKUP and 2x CRATES modifiers in Start.
    /// </summary>
    int maxTNTBoxes = 60;
    int maxNitroBoxes = 40;
    int maxBoxes = 200;

    /// <summary>
    /// Up to six modifier strings copied from the manager in mod battles; CheckMod scans all six
    /// slots for an exact match.
    /// </summary>
    public string[] Arc_Mods = new string[6];

    /// <summary>
    /// Runs before Start. If the manager object is missing, it returns with players at 0 and skips
    /// Local_Starter.
    /// </summary>
    void Awake()
    {
        aud = GetComponent<AudioSource>();

        isLocal = true;

        GameObject game_mode_man = GameObject.Find("gamemode_manager");

        if (!game_mode_man)
        {
            players = 0;
            Debug.Log("Gamemode manager not found - can't start game!");
            return;
        }

        gm_manager = game_mode_man.GetComponent<gamemodes>();

        // Two humans get the two-way split-screen GUI, three or four get the four-way one, and a
        // single player gets neither.
        if (gm_manager.playerCount == 2)
        {
            gui_split_2.SetActive(true);
            gui_split_4.SetActive(false);
        }
        else if (gm_manager.playerCount > 2)
        {
            gui_split_2.SetActive(false);
            gui_split_4.SetActive(true);
        }
        else
        {
            gui_split_2.SetActive(false);
            gui_split_4.SetActive(false);
        }

        // Seeded here and again in Start, because DecideWin lowers it during each round.
        humanCount = gm_manager.playerCount;
        Local_Starter();
    }

    /// <summary>
    /// Compares each of the six slots with an exact, case-sensitive string equality, so "2x CRATES"
    /// matches only that exact text; empty or null slots never match a real name.
    /// </summary>
    bool CheckMod(string mod)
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

    /// <summary>
    /// Fixes the match at 100 slots and sizes every per-slot array to match; every loop over slots
    /// in this class assumes exactly 100.
    /// </summary>
    void Local_Starter()
    {
        if (!gm_manager)
        {
            Debug.Log("Gamemode manager not found - can't start game!");
            return;
        }

        players = 100;
        Character_prefab = new GameObject[1];

        Character = new int[100];
        playerObjects = new GameObject[100];
        charAI = new bool[100];

        thisPlayer = 1;
        // The announcer volume is scaled by both option sliders, for example 0.75 × 1 × 0.8 = 0.6.
        aud.volume = (.75f * options_manager.announcerVolume) * options_manager.masterVolume;
    }

    /// <summary>
    /// Runs at scene start and again after each reset from Time_RoundEnd, so it must restore all
    /// per-round state before spawning.
    /// </summary>
    void Start()
    {
        //check if in timerless mode
        timerOff = gm_manager.timerOff;

        if (timerOff)
        {
            if (game_timer)
            {
                game_timer.gameObject.SetActive(false);
            }
        }

        if (gm_manager)
        {
            if (gm_manager.isModBattle)
            {
                for (int i = 0; i < 6; i++)
                {
                    Arc_Mods[i] = gm_manager.modifiers[i];
                }

                // NO PICKUP turns off throwing and changes the crate mix to no basic crates, 140
                // TNT and 60 nitro.
                if (CheckMod("NO PICKUP"))
                {
                    handicapThrow = true;

                    //allow more nitro
                    maxBasicBoxes = 0;
                    maxTNTBoxes = 140;
                    maxNitroBoxes = 60;
                    maxBoxes = 200;
                }
                if (CheckMod("NO ATTACK"))
                {
                    handicapAttack = true;
                }
                if (CheckMod("NO JUMP"))
                {
                    handicapJump = true;
                }
                if (CheckMod("NITRO PICKUP"))
                {
                    allowNitroPickup = true;
                }
                // Applied after NO PICKUP, so both together give 280 TNT, 120 nitro and a cap of
                // 400.
                if (CheckMod("2x CRATES"))
                {
                    maxBoxes *= 2;
                    maxTNTBoxes *= 2;
                    maxNitroBoxes *= 2;
                    maxBasicBoxes *= 2;
                }
            }
        }

        if (gm_manager)
        {
            isTeamBattle = gm_manager.isTeamBattle;
        }

        // Start is called from inside the Time_RoundEnd tick, so that tick is cancelled here;
        // otherwise it would keep lowering endtimer below zero during the new round.
        CancelInvoke("Time_RoundEnd");
        roundEnding = false;
        roundStarting = true;
        humansDead = false;
        end_forced = false;
        crates_spawned = 0;

        // Values for normal wumpa spawning before the first wave.
        maxWumpa = 100;
        minWumpaTimer = .25f;
        maxWumpaTimer = 3;
        crate_timer = .1f;
        powerupTimer = Random.Range(8, 12);

        floors = GameObject.FindGameObjectsWithTag("Floor");

        // Clears the rank texts so DecideWin can rank each human again in this round.
        gui_left_txt.text = "100 LEFT";
        gui_rank_txt[0].text = string.Empty;
        gui_rank_txt[1].text = string.Empty;
        gui_rank_txt[2].text = string.Empty;
        gui_rank_txt[3].text = string.Empty;

        humanCount = gm_manager.playerCount;

        // Only empty slots are filled. After a reset every slot is null, so all 100 competitors
        // are spawned again.
        if (players > 0)
        {
            for (int play = 0; play < 100; play++)
            {
                if (!playerObjects[play])
                {
                    // Human slot n uses playerPrefabs[n + 1]. CPUs pick one of the first nine
                    // global characters and one of its first three crate prefabs, because the
                    // integer Random.Range excludes its maximum.
                    if (play < humanCount)
                    {
                        playerObjects[play] = (GameObject)Instantiate(gm_manager.playerPrefabs[play + 1], spawnCenter.position + new Vector3(Random.Range(-118f, 118f), 0, Random.Range(-118f, 118f)), Quaternion.Euler(0, 180, 0));
                    }
                    else
                    {
                        playerObjects[play] = (GameObject)Instantiate(gm_manager.globalPlayerPrefabs[Random.Range(0, 9)].prefab_crate[Random.Range(0, 3)], spawnCenter.position + new Vector3(Random.Range(-118f, 118f), 0, Random.Range(-118f, 118f)), Quaternion.Euler(0, 180, 0));
                    }

                    // Tipped 90 degrees on x for the drop-in; Time_RoundStart turns every
                    // character upright at GO.
                    playerObjects[play].transform.localRotation = Quaternion.Euler(90, 180, 0);

                    var controller = playerObjects[play].GetComponent<arena_crate_controller>();

                    if (play < humanCount)
                    {
                        controller.isAI = false;
                        controller.SetPlayer(play + 1);
                    }
                    else
                    {
                        // CPU voices and sounds are made fully 3D with an 80-unit range, so they
                        // fade with distance instead of playing at full volume for every listener.
                        controller.voice.spatialBlend = 1;
                        controller.voice.maxDistance = 80;
                        playerObjects[play].GetComponent<AudioSource>().spatialBlend = 1;
                        playerObjects[play].GetComponent<AudioSource>().maxDistance = 80;
                        // The AI stays off until Time_RoundStart enables it at GO. It receives the
                        // same array object, so it sees slots empty as competitors are destroyed.
                        playerObjects[play].GetComponent<arena_crate_ai>().enabled = false;
                        playerObjects[play].GetComponent<arena_crate_ai>().otherPlayers = playerObjects;
                        controller.isAI = true;
                        controller.SetPlayer(0);
                    }

                    controller.isLocal = true;
                    // Low gravity during the drop-in; Time_RoundStart raises it to 80 at GO.
                    controller.gravity = 10;

                    Character[play] = controller.Char;

                    controller.starting = true;
                    controller.royale_manager = this;

                    playerObjects[play].GetComponent<Animation>().clip = controller.jumpPoseAnimation;
                    playerObjects[play].GetComponent<Animation>().Play();
                    controller.BeginJump();

                    //arcade mode mods:
                    if (ArenaType == 2)
                    {
                        controller.icePhysics = true;
                    }

                    if (CheckMod("SLIPPY ICE"))
                    {
                        controller.iceExtended = true;
                    }

                    if (CheckMod("LETHAL EXPLOSIONS"))
                    {
                        controller.instaExplosionDeath = true;
                    }

                    if (handicapThrow)
                    {
                        controller.throwAllowed = false;
                    }

                    if (handicapJump)
                    {
                        controller.jumpAllowed = false;
                    }

                    if (handicapAttack)
                    {
                        controller.attackAllowed = false;
                    }

                    if (allowNitroPickup)
                    {
                        controller.nitroPickupAllowed = true;
                    }

                    // Doubling happens before Health is set from maxHealth below, so characters
                    // still start at full health.
                    if (CheckMod("2x HEALTH"))
                    {
                        controller.maxHealth *= 2;
                    }

                    //scale shenanigans
                    if (CheckMod("MINI SIZE"))
                    {
                        Vector3 Scale = new Vector3(playerObjects[play].transform.localScale.x * .5f, playerObjects[play].transform.localScale.y * .5f, playerObjects[play].transform.localScale.z * .5f);
                        playerObjects[play].transform.localScale = Scale;
                        playerObjects[play].GetComponent<AudioSource>().pitch *= 1.5f;
                        controller.voice.pitch *= 1.5f;
                    }
                    else if (CheckMod("BIG SIZE"))
                    {
                        Vector3 Scale = new Vector3(playerObjects[play].transform.localScale.x * 1.5f, playerObjects[play].transform.localScale.y * 1.5f, playerObjects[play].transform.localScale.z * 1.5f);
                        playerObjects[play].transform.localScale = Scale;
                        playerObjects[play].GetComponent<AudioSource>().pitch *= .75f;
                        controller.voice.pitch *= .75f;
                    }

                    if (CheckMod("SUPER FAST"))
                    {
                        controller.superFast = true;
                    }
                    if (CheckMod("LOW GRAVITY"))
                    {
                        controller.LowGravSetup();
                    }
                    if (CheckMod("LONG STUN"))
                    {
                        controller.longStun = true;
                    }
                    if (CheckMod("NO BLINKING"))
                    {
                        controller.noBlink = true;
                    }

                    controller.Health = controller.maxHealth;
                    // Characters stay uncontrollable until DelayControl is called at GO.
                    controller.isControllable = false;
                }
            }
        }

        // The first wumpa wave comes 15 to 30 seconds after Start.
        nextWumpaWave = Random.Range(15f, 30f);
        roundStartTimer = 5;
        // Ticks once a second after a one-second delay, so 5 goes to 4 silently, then 3, 2 and 1
        // are announced, and GO arrives at 0, about five seconds after Start.
        InvokeRepeating("Time_RoundStart", 1, 1);

        if (game_timer)
        {
            // The round lasts 600 seconds; DecideWin ends it as a loss when the timer runs out.
            game_timer.RoundLength = 10 * 60; //10 minutes
            game_timer.Start();
            game_timer.TimerUpdate();
        }
    }

    /// <summary>
    /// Makes one spawn attempt every 0.1 seconds, at most ten per second. An attempt on a blocked
    /// floor tile spawns nothing and still resets the timer.
    /// </summary>
    void BoxCheck() //is it time for a new box spawn?
    {
        if (crate_timer > 0) //have to reduce box spawns per update due to immense levels of crates in this mode
        {
            crate_timer -= Time.deltaTime;

            if (crate_timer <= 0)
            {
                // Only-type modifiers are checked in this order, so the first one set wins.
                if (CheckMod("NITRO ONLY"))
                {
                    SpawnBox(3, Vector3.zero);
                }
                else if (CheckMod("TNT ONLY"))
                {
                    SpawnBox(2, Vector3.zero);
                }
                else if (CheckMod("STONE ONLY"))
                {
                    SpawnBox(1, Vector3.zero);
                }
                else if (CheckMod("POWERUP ONLY"))
                {
                    SpawnBox(4, Vector3.zero);
                }
                else
                {
                    // The integer overload returns 1 to 4, so the random mix here includes powerup
                    // crates.
                    int type = Random.Range(1, 5);
                    SpawnBox(type, Vector3.zero);
                }

                crate_timer = .1f;
            }
        }
    }

    void WumpaCheck()
    {
        SpawnWumpa(); //spawn wumpa
    }

    /// <summary>
    /// Picks one random floor tile per call and spawns at most one fruit there. Any single problem
    /// cancels the whole attempt, and the fruit waits for the next timer.
    /// </summary>
    void SpawnWumpa()
    {
        GameObject wumpa;

        Vector3[] listSpawns = new Vector3[floors.Length * 4];
        bool blocked = false;

        int free = 0; //available spawns
        GameObject floor_target = floors[Random.Range(0, floors.Length)];

        blocked = false;

        // Anything tagged Player, crate or wumpa within 5 units of the tile blocks it.
        Collider[] sphere = Physics.OverlapSphere(floor_target.transform.position, 5);

        for (int i = 0; i < sphere.Length; i++)
        {
            if (sphere[i].gameObject.tag == "Player" || sphere[i].gameObject.tag == "crate" || sphere[i].gameObject.tag == "wumpa")
            {
                blocked = true;
            }
        }

        if (floor_target.name == "conveyor")
        {
            blocked = true;
        }

        if (floor_target.name == "Floor")
        {
            blocked = true;
        }

        if (floor_target.name == "default")
        {
            blocked = true;
        }

        // Four corner points 1.25 units from the tile centre, each jittered by up to 0.2 units on
        // x and z.
        Vector3 ULeft = new Vector3(floor_target.transform.position.x - 1.25f + Random.Range(-.2f, .2f), floor_target.transform.position.y - .5f, floor_target.transform.position.z - 1.25f + Random.Range(-.2f, .2f));
        Vector3 URight = new Vector3(floor_target.transform.position.x + 1.25f + Random.Range(-.2f, .2f), floor_target.transform.position.y - .5f, floor_target.transform.position.z - 1.25f + Random.Range(-.2f, .2f));
        Vector3 BRight = new Vector3(floor_target.transform.position.x + 1.25f + Random.Range(-.2f, .2f), floor_target.transform.position.y - .5f, floor_target.transform.position.z + 1.25f + Random.Range(-.2f, .2f));
        Vector3 BLeft = new Vector3(floor_target.transform.position.x - 1.25f + Random.Range(-.2f, .2f), floor_target.transform.position.y - .5f, floor_target.transform.position.z + 1.25f + Random.Range(-.2f, .2f));

        ULeft.y = -.45f;
        URight.y = -.45f;
        BRight.y = -.45f;
        BLeft.y = -.45f;

        RaycastHit hit;

        // A ray cast straight up from just below the floor detects whatever sits over that corner;
        // any hit blocks the whole tile, not only that corner.
        if (Physics.Raycast(ULeft, Vector3.up, out hit))
        {
            blocked = true;
            ULeft = Vector3.zero;
        }
        if (Physics.Raycast(URight, Vector3.up, out hit))
        {
            blocked = true;
            URight = Vector3.zero;
        }
        if (Physics.Raycast(BRight, Vector3.up, out hit))
        {
            blocked = true;
            BRight = Vector3.zero;
        }
        if (Physics.Raycast(BLeft, Vector3.up, out hit))
        {
            blocked = true;
            BLeft = Vector3.zero;
        }

        // The spawn height is 15 units above the tile, so the fruit drops in from above.
        ULeft.y = floor_target.transform.position.y + 15;
        URight.y = floor_target.transform.position.y + 15;
        BRight.y = floor_target.transform.position.y + 15;
        BLeft.y = floor_target.transform.position.y + 15;

        if (blocked == false)
        {
            if (ULeft != Vector3.zero)
            {
                listSpawns[free] = ULeft;
                free++;
            }

            if (URight != Vector3.zero)
            {
                listSpawns[free] = URight;
                free++;
            }

            if (BRight != Vector3.zero)
            {
                listSpawns[free] = BRight;
                free++;
            }

            if (BLeft != Vector3.zero)
            {
                listSpawns[free] = BLeft;
                free++;
            }
        }

        // The first entry is still zero whenever the tile was blocked, so this returns without
        // spawning.
        if (listSpawns[0] == Vector3.zero)
        {
            return;
        }

        // With at most four free points, Random.Range(0, free / 10) lies between 0 and 0.4; for
        // example, free = 4 gives a draw such as 0.31, the cast gives 0, and 0 × 10 picks index 0,
        // the upper-left corner.
        int place = (int)Random.Range(0, (float)free / 10) * 10;

        Vector3 spawn = listSpawns[place];

        // Network.Instantiate, from Unity's legacy networking, is used only when isLocal is false;
        // group 0 is passed.
        if (!isLocal)
        {
            // WUMPA WHIPS replaces normal fruit with the gold prefab.
            if (!CheckMod("WUMPA WHIPS"))
            {
                wumpa = Network.Instantiate(prefab_wumpa, spawn, Quaternion.identity, 0) as GameObject;
            }
            else
            {
                wumpa = Network.Instantiate(prefab_wumpa_gold, spawn, Quaternion.identity, 0) as GameObject;
            }
        }
        else
        {
            if (!CheckMod("WUMPA WHIPS"))
            {
                wumpa = (GameObject)Instantiate(prefab_wumpa, spawn, Quaternion.identity);
            }
            else
            {
                wumpa = (GameObject)Instantiate(prefab_wumpa_gold, spawn, Quaternion.identity);
            }
        }

        wumpa.transform.parent = wumpa_holder;

        // Multiplies the prefab's own volume by both option sliders.
        wumpa.GetComponent<AudioSource>().volume *= options_manager.sfxVolume * options_manager.masterVolume; //SET VOLUME SETTINGS

        wumpa.GetComponent<wumpa_pickup>().IsReference = false;
    }

    /// <summary>
    /// Spawns one crate of the given type. When setSpawn is false it picks a random floor tile like
    /// SpawnWumpa; when true it tries the given spot and picks the type itself. Any blocked check
    /// returns without spawning or counting.
    /// </summary>
    public void SpawnBox(int type, Vector3 spot, bool setSpawn = false)
    {
        GameObject newBox;

        Vector3 listSpawns;
        bool blocked = false;

        int free = 0;

        Collider[] sphere;
        int place;

        if (!setSpawn)
        {
            Vector3[] listSpawns2 = new Vector3[floors.Length * 4];

            // Unlike wumpa, crates check a wider 7-unit radius, ignore wumpa and conveyor tiles,
            // and use no position jitter.
            GameObject floor_target2 = floors[Random.Range(0, floors.Length)];

            blocked = false;

            if (floor_target2.name == "Floor")
            {
                blocked = true;
            }

            if (floor_target2.name == "default")
            {
                blocked = true;
            }

            sphere = Physics.OverlapSphere(floor_target2.transform.position, 7);

            for (int i = 0; i < sphere.Length; i++)
            {
                if (sphere[i].gameObject.tag == "Player" || sphere[i].gameObject.tag == "crate")
                {
                    blocked = true;
                }
            }

            Vector3 ULeftw = new Vector3(floor_target2.transform.position.x - 1.25f, floor_target2.transform.position.y - .5f, floor_target2.transform.position.z - 1.25f);
            Vector3 URightw = new Vector3(floor_target2.transform.position.x + 1.25f, floor_target2.transform.position.y - .5f, floor_target2.transform.position.z - 1.25f);
            Vector3 BRightw = new Vector3(floor_target2.transform.position.x + 1.25f, floor_target2.transform.position.y - .5f, floor_target2.transform.position.z + 1.25f);
            Vector3 BLeftw = new Vector3(floor_target2.transform.position.x - 1.25f, floor_target2.transform.position.y - .5f, floor_target2.transform.position.z + 1.25f);

            ULeftw.y = -.5f;
            URightw.y = -.5f;
            BRightw.y = -.5f;
            BLeftw.y = -.5f;

            RaycastHit hit;

            if (Physics.Raycast(ULeftw, Vector3.up, out hit))
            {
                blocked = true;
                ULeftw = Vector3.zero;
            }
            if (Physics.Raycast(URightw, Vector3.up, out hit))
            {
                blocked = true;
                URightw = Vector3.zero;
            }
            if (Physics.Raycast(BRightw, Vector3.up, out hit))
            {
                blocked = true;
                BRightw = Vector3.zero;
            }
            if (Physics.Raycast(BLeftw, Vector3.up, out hit))
            {
                blocked = true;
                BLeftw = Vector3.zero;
            }

            // Crates appear only 2 units above the tile.
            ULeftw.y = floor_target2.transform.position.y + 2;
            URightw.y = floor_target2.transform.position.y + 2;
            BRightw.y = floor_target2.transform.position.y + 2;
            BLeftw.y = floor_target2.transform.position.y + 2;

            if (blocked == false)
            {
                if (ULeftw != Vector3.zero)
                {
                    listSpawns2[free] = ULeftw;
                    free++;
                }

                if (URightw != Vector3.zero)
                {
                    listSpawns2[free] = URightw;
                    free++;
                }

                if (BRightw != Vector3.zero)
                {
                    listSpawns2[free] = BRightw;
                    free++;
                }

                if (BLeftw != Vector3.zero)
                {
                    listSpawns2[free] = BLeftw;
                    free++;
                }
            }
            if (listSpawns2[0] == Vector3.zero)
            {
                return;
            }

            // As in SpawnWumpa, this index is always 0 for up to four free points.
            place = (int)Random.Range(0, (float)free / 10) * 10;

            listSpawns = listSpawns2[place];
        }
        else
        {
            bool foundmatch = false;
            // The height comes from the first floor, so the spot's own y is ignored.
            spot.y = floors[0].transform.position.y + 2;
            sphere = Physics.OverlapSphere(spot, 3);

            for (int i = 0; i < sphere.Length; i++)
            {
                // The spot is rejected if a crate or wall is within 3 units, and it also needs a
                // Floor-tagged collider nearby.
                if (sphere[i].gameObject.tag == "crate" || sphere[i].gameObject.tag == "Walls")
                {
                    blocked = true;
                }
                if (sphere[i].gameObject.tag == "Floor")
                {
                    foundmatch = true;
                }
            }

            if (blocked == false && foundmatch == true)
            {
                listSpawns = spot;

                // This path overrides the type passed by the caller; BoxCheck applies the same
                // modifiers before calling the random path.
                if (CheckMod("NITRO ONLY"))
                {
                    type = 3;
                }
                else if (CheckMod("TNT ONLY"))
                {
                    type = 2;
                }
                else if (CheckMod("STONE ONLY"))
                {
                    type = 1;
                }
                else if (CheckMod("POWERUP ONLY"))
                {
                    type = 4;
                }
                else
                {
                    // The integer overload returns 1 to 3 here, so set-spot crates without a
                    // modifier are never powerups.
                    type = Random.Range(1, 4);
                }
            }
            else
            {
                return;
            }
        }

        // Type 1 is a normal crate, 2 TNT and 3 nitro; any other value spawns a powerup crate.
        if (type == 1)
        {
            if (!isLocal)
            {
                newBox = Network.Instantiate(crate_norm_prefab, listSpawns, Quaternion.identity, 0) as GameObject;
            }
            else
            {
                newBox = (GameObject)Instantiate(crate_norm_prefab, listSpawns, Quaternion.identity);
            }
            newBox.GetComponent<crate_behaviour>().reference = false;
            newBox.GetComponent<crate_behaviour>().ArenaType = ArenaType;

            if (TT_mode)
            {
                newBox.GetComponent<crate_behaviour>().Set_TT(Random.Range(1, 4));
            }

            if (CheckMod("STONE RAIN"))
            {
                newBox.GetComponent<crate_behaviour>().MakeItRain();
            }
        }
        else if (type == 2)
        {
            if (!isLocal)
            {
                newBox = Network.Instantiate(crate_TNT_prefab, listSpawns, Quaternion.identity, 0) as GameObject;
            }
            else
            {
                newBox = (GameObject)Instantiate(crate_TNT_prefab, listSpawns, Quaternion.identity);
            }
            newBox.GetComponent<crate_TNT_script>().reference = false;
            newBox.GetComponent<crate_TNT_script>().ArenaType = ArenaType;

            if (CheckMod("TNT RAIN"))
            {
                newBox.GetComponent<crate_TNT_script>().MakeItRain();
            }
        }
        else if (type == 3)
        {
            if (!isLocal)
            {
                newBox = Network.Instantiate(crate_nitro_prefab, listSpawns, Quaternion.identity, 0) as GameObject;
            }
            else
            {
                newBox = (GameObject)Instantiate(crate_nitro_prefab, listSpawns, Quaternion.identity);
            }
            newBox.GetComponent<crate_nitro_script>().reference = false;
            newBox.GetComponent<crate_nitro_script>().ArenaType = ArenaType;

            if (CheckMod("NITRO RAIN"))
            {
                newBox.GetComponent<crate_nitro_script>().MakeItRain();
            }
        }
        else
        {
            if (!isLocal)
            {
                newBox = Network.Instantiate(crate_powerup_prefab, listSpawns, Quaternion.identity, 0) as GameObject;
            }
            else
            {
                newBox = (GameObject)Instantiate(crate_powerup_prefab, listSpawns, Quaternion.identity);
            }
            newBox.GetComponent<crate_powerup>().reference = false;
            newBox.GetComponent<crate_powerup>().ArenaType = ArenaType;
        }

        // Only crates that actually spawned are counted, because every blocked case returned
        // earlier.
        crates_spawned++;

        // MINI CRATES takes precedence over BIG CRATES when both are set.
        if (CheckMod("MINI CRATES"))
        {
            newBox.transform.localScale = new Vector3(newBox.transform.localScale.x * .5f, newBox.transform.localScale.y * .5f, newBox.transform.localScale.z * .5f);
        }
        else if (CheckMod("BIG CRATES"))
        {
            newBox.transform.localScale = new Vector3(newBox.transform.localScale.x * 1.5f, newBox.transform.localScale.y * 1.5f, newBox.transform.localScale.z * 1.5f);
        }

        newBox.GetComponent<AudioSource>().volume *= options_manager.sfxVolume * options_manager.masterVolume; //SET VOLUME SETTINGS
    }

    /// <summary>
    /// Marks players 1 through players as ready, removes the "gui_ready" object and runs Start
    /// again; with players at 100 this writes indices 1 to 100.
    /// </summary>
    void StartIt()
    {
        for (int i = 1; i < players + 1; i++)
        {
            player_ready[i] = true;
        }

        GameObject Go = GameObject.Find("gui_ready");
        Destroy(Go);
        Start();
    }

    /// <summary>
    /// Crate spawning runs every frame, even during the countdown, while wumpa spawning and the win
    /// check wait for GO.
    /// </summary>
    void Update()
    {
        BoxCheck();

        // When the wave countdown crosses zero, the next 3 seconds use faster delays of 0.25 to
        // 0.5 seconds.
        if (nextWumpaWave > 0)
        {
            nextWumpaWave -= Time.deltaTime;

            if (nextWumpaWave <= 0)
            {
                maxWumpa = 200;
                minWumpaTimer = .25f;
                maxWumpaTimer = .5f;
                endWumpaWave = 3;
            }
        }

        // When the wave ends, normal delays return and the next wave is scheduled 15–30 seconds
        // away, or 60–120 seconds in medal mode.
        if (endWumpaWave > 0)
        {
            endWumpaWave -= Time.deltaTime;

            if (endWumpaWave <= 0)
            {
                maxWumpa = 100;
                minWumpaTimer = .5f;
                maxWumpaTimer = 3;
                if (!MedalMode)
                {
                    nextWumpaWave = Random.Range(15f, 30f);
                }
                else
                {
                    nextWumpaWave = Random.Range(60f, 120f);
                }
            }
        }

        if (!roundStarting)
        {
            // The new delay is drawn before spawning, so a wave's faster range applies from the
            // next draw onward.
            if (nextWumpaSpawn > 0)
            {
                nextWumpaSpawn -= Time.deltaTime;

                if (nextWumpaSpawn <= 0)
                {
                    nextWumpaSpawn = Random.Range(minWumpaTimer, maxWumpaTimer);
                    WumpaCheck();
                }
            }
            else
            {
                // The first frame after GO only seeds the delay, so the first fruit appears one
                // random delay later.
                nextWumpaSpawn = Random.Range(minWumpaTimer, maxWumpaTimer);
            }
        }


        // DecideWin runs only after GO (-1) and while no result is recorded, so it stops once
        // End_Round sets won.
        if (players > 0 && roundStartTimer == -1 && round_end == false && won == 0)
        {
            DecideWin();
        }
    }

    /// <summary>
    /// Checks for a time-out first, then counts the surviving slots, ranks newly eliminated humans,
    /// and ends the round when at most one competitor is left or every human has been ranked.
    /// </summary>
    void DecideWin()
    {
        if (!timerOff && game_timer)
        {
            if (game_timer.RoundTime <= 0)
            {
                // A time-out counts as a loss (6) and plays a random time-out announcer line.
                won = 6;
                aud.clip = char_info.ann_time_out[Random.Range(0, char_info.ann_time_out.Length)];
                aud.PlayDelayed(1);
                End_Round(won, false);
                return;
            }
        }

        if (round_end == false)
        {
            int count_no = 0;
            for (int play = 0; play < 100; play++)
            {
                if (!playerObjects[play])
                {
                    count_no++;
                }
            }

            // humans_left counts every occupied slot, CPU slots included.
            int humans_left = 100 - count_no;

            // A human found gone gets the place just below the survivors; for example, with 40
            // slots still occupied, slot 2 gets "RANK: #41". The empty-text check ranks and counts
            // each human only once.
            if (!playerObjects[0] && gui_rank_txt[0].text == string.Empty)
            {
                gui_rank_txt[0].text = "RANK: #" + (humans_left + 1);
                humanCount--;
            }
            if (!playerObjects[1] && gm_manager.playerCount > 1 && gui_rank_txt[1].text == string.Empty)
            {
                gui_rank_txt[1].text = "RANK: #" + (humans_left + 1);
                humanCount--;
            }
            if (!playerObjects[2] && gm_manager.playerCount > 2 && gui_rank_txt[2].text == string.Empty)
            {
                gui_rank_txt[2].text = "RANK: #" + (humans_left + 1);
                humanCount--;
            }
            if (!playerObjects[3] && gm_manager.playerCount > 3 && gui_rank_txt[3].text == string.Empty)
            {
                gui_rank_txt[3].text = "RANK: #" + (humans_left + 1);
                humanCount--;
            }

            gui_left_txt.text = humans_left + " LEFT";

            // At most one competitor remains. The first human slot still alive wins with rank 1;
            // if none is alive, no win is set here.
            if (count_no >= 99)
            {
                List<int> playersInMatch = new List<int>();
                playersInMatch.Add(0);
                if (gm_manager.playerCount > 1)
                {
                    playersInMatch.Add(1);
                }
                if (gm_manager.playerCount > 2)
                {
                    playersInMatch.Add(2);
                }
                if (gm_manager.playerCount > 3)
                {
                    playersInMatch.Add(3);
                }

                for (int g = 0;g < playersInMatch.Count;g++)
                {
                    if (playerObjects[g])
                    {
                        won = g + 1;
                        gui_rank_txt[g].text = "RANK: #1";
                        End_Round(won, false);
                        return;
                    }
                }
            }

            // Once every human has been ranked, the round is a loss even if CPUs remain.
            if (humanCount <= 0)
            {
                won = 6;
                End_Round(won, false);
                return;
            }
        }
    }

    void ReadyUp(int play)
    {
        player_ready[play] = true;
    }

    /// <summary>
    /// Records the result, plays the matching announcer line, freezes or resets the survivors and
    /// starts the once-a-second Time_RoundEnd tick.
    /// </summary>
    void End_Round(int result, bool timeout)
    {
        won = result;

        if (force_objects)
        {
            force_objects.SetActive(false);
        }

        // A loss resets the win streak unless the manager's advItemType is 3.
        if (won == 6 && gm_manager.advItemType != 3) //reset win streak if applicable (only when player loses)
        {
            gm_manager.ResetScore();
        }

        round_end = true;
        // Time_RoundEnd counts down from 7.
        endtimer = 7;

        // Win codes 1–4 choose between three lines: a perfect win when the winner is at full
        // health and took_damage is false, a generic line for one human, and otherwise a
        // per-character line.
        if (won < 5 && !ArcActive)
        {
            int selfChar = Character[won - 1] - 1;

            if (playerObjects[won - 1] && playerObjects[won - 1].GetComponent<arena_crate_controller>().Health == playerObjects[won - 1].GetComponent<arena_crate_controller>().maxHealth && !playerObjects[won - 1].GetComponent<arena_crate_controller>().took_damage)
            {
                aud.clip = char_info.ann_perfect_win;
            }
            else
            if (gm_manager.playerCount == 1)
            {
                aud.clip = char_info.ann_win_one[Random.Range(0, char_info.ann_win_one.Length)];
            }
            else
            {
                aud.clip = char_info.ann_character[selfChar, gm_manager.playerCostumes[won]];
            }
            aud.PlayDelayed(1);
        }
        else if (won == 5)
        {
            aud.clip = char_info.ann_tie;
            aud.PlayDelayed(1);
        }
        else if (won == 6)
        {
            aud.clip = char_info.ann_fail[Random.Range(0, char_info.ann_fail.Length)];
            aud.PlayDelayed(.5f);
            // Shows the fail display, which is hidden again at the reset.
            countdown_objects[4].SetActive(true);
        }

        // Outside team battles, every surviving non-winner is frozen and reset. After a win they
        // die after 11 timer units. After a loss, CPU slots above 3 celebrate and human slots die.
        if (!isTeamBattle)
        {
            for (int play = 0; play < 100; play++)
            {
                if (playerObjects[play] && play != won - 1)
                {
                    playerObjects[play].GetComponent<arena_crate_controller>().isControllable = false;
                    playerObjects[play].GetComponent<arena_crate_controller>().Reset();
                    if (won != 6)
                    {
                        playerObjects[play].GetComponent<arena_crate_controller>().death_timer = 11;
                        playerObjects[play].GetComponent<arena_crate_controller>().dying = true;
                    }
                    else
                    {
                        if (play > 3) //if loses, only ai win...
                        {
                            playerObjects[play].GetComponent<arena_crate_controller>().winning = true;
                        }
                        else
                        {
                            playerObjects[play].GetComponent<arena_crate_controller>().dying = true;
                            playerObjects[play].GetComponent<arena_crate_controller>().death_timer = 11;
                        }
                    }
                }
            }
        }

        // The winner celebrates, and every survivor, winner included, is frozen with its AI task
        // and action cleared; every slot object, human ones included, is expected to carry
        // arena_crate_ai here.
        if (won >= 1 && won <= 4 && !isTeamBattle)
        {
            if (playerObjects[won - 1])
            {
                playerObjects[won - 1].GetComponent<arena_crate_controller>().winning = true;
            }

            for (int play = 0; play < 100; play++)
            {
                if (playerObjects[play])
                {
                    playerObjects[play].GetComponent<arena_crate_controller>().isControllable = false;
                    playerObjects[play].GetComponent<arena_crate_ai>().task = -1;
                    playerObjects[play].GetComponent<arena_crate_ai>().action = -1;
                }
            }
        }
        InvokeRepeating("Time_RoundEnd", 1, 1);
    }

    /// <summary>
    /// Called once a second from Start's InvokeRepeating.
    /// </summary>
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
        }
        else if (roundStartTimer == 0)
        {
            // Setting -1 marks the round as live for Update before the players are released.
            roundStartTimer = -1;
            for (int i = 0; i < 100; i++)
            {
                if (playerObjects[i])
                {
                    // Each character's landing height becomes one unit above the first floor, it
                    // turns upright, and gravity rises from 10 to 80 so it drops quickly.
                    playerObjects[i].GetComponent<arena_crate_controller>().spawn.y = floors[0].transform.position.y + 1;
                    playerObjects[i].transform.localRotation = Quaternion.Euler(0, 180, 0);
                    playerObjects[i].GetComponent<arena_crate_controller>().gravity = 80;
                    playerObjects[i].GetComponent<arena_crate_controller>().DelayControl();

                    // Slots at or above the manager's player count are CPUs, so their AI is
                    // switched on only now.
                    if (i > (gm_manager.playerCount - 1))
                    {
                        playerObjects[i].GetComponent<arena_crate_ai>().enabled = true;
                    }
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
    /// Forces a loss and restarts quickly. With endtimer at 1, the first end tick brings it to 0
    /// and runs the reset; the countdown tick is cancelled so it cannot overlap.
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
    /// Returns the raw modifier string in slot type; only 0 to 5 are valid indices.
    /// </summary>
    public string Call_Mod(int type)
    {
        return Arc_Mods[type];
    }

    /// <summary>
    /// Called once a second after End_Round. For a win (2–4) with the scoreboard opening at tick 4,
    /// endtimer becomes 10, then ticks 9, 8, 7, reaches 6 and calls Scoreboard_End, reaches 1 and
    /// sets roundEnding, and at 0 quits the arena. If the scoreboard stays closed, 3, 2, 1, 0 runs
    /// the reset instead.
    /// </summary>
    void Time_RoundEnd()
    {
        endtimer -= 1;

        // Outside arcade mode this branch does nothing.
        if (endtimer == 5 && won != 5 && won != 6 && !gameEnding && ArcActive)
        {
            gameEnding = true;
        }

        // Plays the fail sound on a loss; in arcade mode the loss also ends the game.
        if (endtimer == 4 && won == 6 && !gameEnding)
        {
            aud.clip = sfx_fail;
            aud.Play();
            if (ArcActive)
            {
                gameEnding = true;
            }
        }

        if (endtimer == 4 && ArcActive && won == 1)
        {
            if (!isTeamBattle)
            {
                playerObjects[won].GetComponent<arena_crate_controller>().Win_Sound();
            }
            else
            {
                if (playerObjects[1])
                {
                    playerObjects[1].GetComponent<arena_crate_controller>().Win_Sound();
                }
                else
                {
                    if (playerObjects[2])
                    {
                        playerObjects[2].GetComponent<arena_crate_controller>().Win_Sound();
                    }
                }
            }
        }

        // Plays the winner's sound and asks the manager to show the scoreboard. Once gameEnding is
        // set, these tick-4 branches skip on later passes.
        if (endtimer == 4 && won != 5 && won != 6 && !gameEnding)
        {
            bool boardOpen = false;

            if (playerObjects[won - 1])
            {
                playerObjects[won - 1].GetComponent<arena_crate_controller>().Win_Sound();
            }

            boardOpen = gm_manager.DisplayScoreboard(won);

            if (boardOpen)
            {
                // Raising the timer restarts the countdown; at 10 it still passes 6 and calls
                // Scoreboard_End.
                endtimer = 10;
                if (gm_manager.advItemType > 0)
                {
                    endtimer = 5; //5 normally for arcade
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
            roundEnding = true;
        }

        // At 0, arcade mode reports progress. Otherwise the scene is cleared and Start runs for
        // the next round, unless gameEnding sends the player out of the arena.
        if (endtimer == 0)
        {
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
            }
            else
            {
                countdown_objects[4].SetActive(false);

                if (!gameEnding)
                {
                    gm_manager.RoundTransition();

                    if (won == 6)
                    {
                        gm_manager.ResetScore();
                    }

                    // Clearing won and round_end lets DecideWin run again once the new countdown
                    // reaches GO.
                    won = 0;
                    round_end = false;

                    gm_manager.FlushScoreboard();

                    crates = GameObject.FindGameObjectsWithTag("crate");
                    foreach (GameObject crate in crates)
                    {
                        Destroy(crate);
                    }

                    // Floor tiles are reactivated, so tiles switched off during the round return.
                    foreach (GameObject floor in floors)
                    {
                        floor.SetActive(true);
                    }

                    wumpas = GameObject.FindGameObjectsWithTag("wumpa");
                    foreach (GameObject wumpa in wumpas)
                    {
                        Destroy(wumpa);
                    }

                    // Player-tagged objects named "penguin" are reset rather than destroyed.
                    wumpas = GameObject.FindGameObjectsWithTag("Player");
                    foreach (GameObject wumpa in wumpas)
                    {
                        if (wumpa.name != "penguin")
                        {
                            Destroy(wumpa);
                        }
                        else
                        {
                            wumpa.GetComponent<penguin_script>().Reset(false);
                        }
                    }

                    wumpas = GameObject.FindGameObjectsWithTag("explosion");
                    foreach (GameObject wumpa in wumpas)
                    {
                        Destroy(wumpa);
                    }

                    // Destroy takes effect at the end of the frame, so each slot is nulled now for
                    // Start's empty-slot check to refill all 100 in this same call.
                    for (int play = 0; play < 100; play++)
                    {
                        if (playerObjects[play])
                        {
                            Destroy(playerObjects[play]);
                            playerObjects[play] = null;
                        }
                    }

                    GameObject gimmickManager = GameObject.Find("gimmick_manager");

                    if (gimmickManager)
                    {
                        gimmickManager.GetComponent<gimmick_manager>().Reset();
                    }

                    passedRound = true;
                    round_end = false;

                    // Start cancels this repeating tick, so nothing runs after this call.
                    Start();
                }
                else
                {
                    gm_manager.QuitArena();
                }
            }
        }
    }

}
