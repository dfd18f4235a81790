using UnityEngine;
using System.Collections.Generic;

public class round_behaviour : MonoBehaviour
{
    public int ArenaType = 0;
    public int maxBasicBoxes = 10;
    public int maxTNTBoxes = 6;
    public int maxNitroBoxes = 3;
    public int maxBoxes = 12;
    public AudioClip wumpaSpawn;
    public AudioClip sfx_fail;
    GameObject[] crates;
    GameObject[] wumpas;
    GameObject[] floors;
    public int roundStartTimer = 5;
    public int endtimer = 0;
    public bool round_end = false;
    public int won = 0;
    Vector3[] spawnList;
    public bool roundStarting = false;
    public bool roundEnding = false;
    public GameObject crate_norm_prefab;
    public GameObject crate_TNT_prefab;
    public GameObject crate_nitro_prefab;
    public GameObject crate_powerup_prefab;
    public GameObject[] Character_prefab;
    public GameObject prefab_wumpa;
    public GameObject prefab_wumpa_gold;
    public GameObject[] countdown_objects;
    public bool[] charAI;
    Collider[] hitColliders;
    float maxWumpaTimer;
    float minWumpaTimer;
    float endWumpaWave;
    public int maxWumpa;
    public int players = 0;
    public int[] Character;
    public int thisPlayer = 0;
    public bool isLocal = true;
    bool setUp = false;
    float powerupTimer;
    float nextWumpaSpawn;
    float nextWumpaWave;
    public GameObject[] playerObjects;
    public string[] Arc_Mods = new string[6];
    public bool[] player_ready;
    public bool gameEnding = false;
    public bool isTeamBattle = false;
    public bool passedRound = false;

    bool AdvActive = false;
    bool handicapThrow = false;
    bool instaFail = false;
    bool hideCPU = false;
    public bool timerOff = false;
    public bool MedalMode = false;

    bool ArcActive = false;
    bool handicapAttack = false;
    bool handicapJump = false;
    bool allowNitroPickup = false;

    bool TT_mode = false;

    public bool humansDead = false;
    public GameObject force_objects;

    public int humanCount = 0;
    public int cpuCount = 0;
    public bool end_forced = false;

    GameObject options;

    public gamemodes gm_manager;
    public AudioSource aud;

    /// <summary>
    /// Grabs AudioSource and Gamemode Manager if it can find one.
    /// </summary>
    void Awake()
    {
        aud = GetComponent<AudioSource>();
        isLocal = true;

        GameObject GM = GameObject.Find("gamemode_manager");
        if(GM)
        {
            gm_manager = GM.GetComponent<gamemodes>();
        }
        else
        {
            players = 0;
            Debug.Log("Gamemode manager not found - can't start game!");
            return;
        }

        Local_Starter();
    }

    bool CheckMod(string mod)
    {
        // Arc_Mods has exactly six slots, filled from the manager's modifiers. An unset slot never
        // matches a real modifier name.
        for(int i = 0; i < 6; i++)
        {
            //Simple comparative for the six possible modifiers
            if(Arc_Mods[i] == mod)
            {
                return true;
            }
        }

        return false;
    }

    void Local_Starter()
    {
        if (!gm_manager)
        {
            Debug.Log("Gamemode manager not found - can't start game!");
            return;
        }

        // Slots are 1-based. Index 0 of every per-player array is unused, and arrays of 5 hold
        // players 1 to 4.
        players = gm_manager.playerCount;
        Character_prefab = new GameObject[5];
        Character = new int[5];
        playerObjects = new GameObject[5];
        player_ready = new bool[5];
        charAI = new bool[5];

        thisPlayer = 1;

        //Loads in enough characters based on how many players, how they're being
        //Controlled (human/AI), and puts them in the arena.

        for(int i = 1; i < players + 1; i++)
        {
            Character[i] = gm_manager.playerChars[i];
            Character_prefab[i] = gm_manager.playerPrefabs[i];
            charAI[i] = gm_manager.playerAI[i];
            player_ready[i] = true;
        }

        //Announcer can be very sensitive to the SFX volume, so it's approximated
        //to be 75% what it usually is in the options menu.
        aud.volume = 0.75f * options_manager.announcerVolume * options_manager.masterVolume;
    }
    /// <summary>
    /// Starter is where the majority of setting up the arena occurs - crates are spawned,
    /// characters are reset, etc.
    /// </summary>
    void Start()
    {
        //Reset some values and destroy the timer object if it exists.
        GameObject arcTimer = GameObject.Find("gui_arcade_timer");

        if(arcTimer)
        {
            arcTimer.GetComponent<arc_timer>().Reset_Timer();
        }

        //Sets up game timer values, as they can be changed by Adventure Mode items.
        GameObject gm_timer = GameObject.Find("gui_time");

        timerOff = gm_manager.timerOff;

        // The arena clock is hidden when the manager turns timing off.
        if(timerOff && gm_timer)
        {
            gm_timer.SetActive(false);
        }

        /*
         *  Sets up many local variables used to make the arena and characters do specific
         *  things, like check there's a nitro pickup active, or to give some characters
         *  more health than others. Also sets timer length on an advanced adventure run
         *  and changes some variables for certain adventure items provided.
         */
        if(gm_manager && gm_manager.advActive)
        {
            // gm_timer is used without a null check here, so an Adventure arena with its timer on
            // must have a "gui_time" object.
            if(!timerOff)
            {
                int timelim = gm_manager.time_limit;
                gm_timer.GetComponent<game_timer_new>().RoundLength = timelim;
            }
            
            // Item types 4 and up switch crates into TT mode and also hide the clock.
            if(gm_manager.advItemType >= 4)
            {
                if(gm_timer)
                {
                    gm_timer.SetActive(false);
                }

                TT_mode = true;
            }

            if(gm_manager.advItemType == 3)
            {
                MedalMode = true;
            }

            AdvActive = gm_manager.advActive;
            maxBoxes = gm_manager.maxBoxes;
            maxTNTBoxes = gm_manager.maxTNT;
            maxNitroBoxes = gm_manager.maxNitro;
            maxBasicBoxes = gm_manager.maxNormal;
            handicapThrow = gm_manager.handicapThrow;
            instaFail = gm_manager.instaFail;
            hideCPU = gm_manager.hideCPU;
        }

        /*
         *  Handles setting modifiers for the arcade version of Arcade Survival. We specifically
         *  need to check for which modifiers are active because arcade survival has too
         *  many paramters to set in both editor and C#, so it's simplified to just launch
         *  from the opponent and read the modifiers.
         *  
         *  The crate numbers are doubled if the mod is active, but it's just done again here.
         *  Crates will be set at the end of what's done here.
         */
        if(gm_manager && gm_manager.arcActive)
        {
            int timelim = gm_manager.time_limit;
            // Arcade always applies the manager's time limit, so a "gui_time" object must exist.
            gm_timer.GetComponent<game_timer_new>().RoundLength = timelim;

            ArcActive = true;
            // Arcade counts as failure-on-loss regardless of modifiers.
            instaFail = true;

            for(int i = 0; i < 6; i++)
            {
                Arc_Mods[i] = gm_manager.modifiers[i];
            }

            GameObject arc_timer = GameObject.Find("gui_arcade_timer");

            if(arc_timer)
            {
                arc_timer.GetComponent<arc_timer>().game_time = gm_manager.arc_timer;
            }

            if(CheckMod("NO PICKUP"))
            {
                handicapThrow = true;
            }

            if(CheckMod("NO ATTACK"))
            {
                handicapAttack = true;
            }

            if(CheckMod("NO JUMP"))
            {
                handicapJump = true;
            }

            if(CheckMod("NITRO PICKUP"))
            {
                allowNitroPickup = true;
            }

            // Doubling applies on top of the counts already set from the manager or the inspector.
            if(CheckMod("2x CRATES"))
            {
                maxBoxes *= 2;
                maxTNTBoxes *= 2;
                maxNitroBoxes *= 2;
                maxBasicBoxes *= 2;
            }
        }

        /*
         *  Acts exactly the same as above, but is designed to not change the game timer
         *  and not double crate numbers by default.
         */
         if(gm_manager && gm_manager.isModBattle)
        {
            for(int i = 0; i < 6; i++)
            {
                Arc_Mods[i] = gm_manager.modifiers[i];
            }

            if(CheckMod("NO PICKUP"))
            {
                handicapThrow = true;
                // Mod-battle NO PICKUP swaps to fixed counts with no basic crates, since players
                // can't throw them. 2x CRATES below then doubles these to 0/18/8/24.
                maxBasicBoxes = 0;
                maxTNTBoxes = 9;
                maxNitroBoxes = 4;
                maxBoxes = 12;
            }

            if(CheckMod("NO ATTACK"))
            {
                handicapAttack = true;
            }

            if(CheckMod("NO JUMP"))
            {
                handicapJump = true;
            }

            if(CheckMod("NITRO PICKUP"))
            {
                allowNitroPickup = true;
            }

            if(CheckMod("2x CRATES"))
            {
                maxBoxes *= 2;
                maxTNTBoxes *= 2;
                maxNitroBoxes *= 2;
                maxBasicBoxes *= 2;
            }
        }

        if(gm_manager)
        {
            isTeamBattle = gm_manager.isTeamBattle;
        }
        CancelInvoke("Time_RoundEnd");
        roundEnding = false;
        roundStarting = true;

        humansDead = false;
        end_forced = false;

        cpuCount = 0;
        humanCount = 0;

        maxWumpa = 3;
        minWumpaTimer = 0.25f;
        maxWumpaTimer = 3f;
        // This is the integer overload of Random.Range, so the first power-up wait is a whole 20
        // to 49 seconds.
        powerupTimer = Random.Range(20, 50);

        //Make a player. This part is still a little dirty, but it works.
        //Hopefully the teams mode works okay, the code hasn't been put
        //through many iteration tests
        if (players > 0)
        {
            GameObject respawnPoint;

            arena_crate_controller controller;

            for(int p = 1; p < players + 1; p++)
            {
                // Slots that already hold a player are skipped. After a round reset, playerObjects
                // is cleared, so everyone respawns.
                if(!playerObjects[p])
                {
                    if(isLocal || (!isLocal && p == thisPlayer))
                    {
                        // Floors are cached here so the round reset can re-activate them after
                        // they have been disabled.
                        floors = GameObject.FindGameObjectsWithTag("Floor");
                        // Each player needs a scene object named "charspawn" followed by the slot
                        // number, such as "charspawn3".
                        respawnPoint = GameObject.Find("charspawn" + p);

                        if (!isLocal)
                        {
                            playerObjects[p] = Network.Instantiate(Character_prefab[p], respawnPoint.transform.position, respawnPoint.transform.rotation, 0) as GameObject;
                        }
                        else
                        {
                            playerObjects[p] = Instantiate(Character_prefab[p], respawnPoint.transform.position, respawnPoint.transform.rotation) as GameObject;
                        }

                        controller = playerObjects[p].GetComponent<arena_crate_controller>();
                        controller.isLocal = isLocal;
                        controller.isAI = charAI[p];
                        controller.SetPlayer(p);
                        controller.starting = true;
                        controller.round_manager = this;
                        playerObjects[p].GetComponent<arena_crate_ai>().otherPlayers = playerObjects;

                        if (charAI[p] == true)
                        {
                            cpuCount++;
                        }
                        else
                        {
                            humanCount++;
                        }

                        if (ArenaType == 4)
                        {
                            playerObjects[p].GetComponent<arena_crate_ai>().forgetNitros = true;
                            controller.isAsh = true;
                        }

                        if(ArenaType == 2)
                        {
                            //Tell arena_crate_controller to use the modified jump function, which makes
                            //characters move more on the ice rink as it takes a while for their acceleration
                            //Values to catch up with what they should be.
                            controller.icePhysics = true;
                        }

                        if(ArenaType == 2)
                        {
                            //Again, dirty checking here because I've gone through and added checks for the
                            //"Slippy Ice" mod that is used by Arcade and Mod Battle without specifically changing
                            //Arcade Survival.
                            if((gm_manager.advActive && gm_manager.advItemType == 2) || CheckMod("SLIPPY ICE"))
                            {
                                controller.iceExtended = true;
                            }
                        }

                        if(ArenaType == 4)
                        {
                            //Also dirty checking here because I've added in the "Lethal Explosions" in the
                            //past, but it only checks for Adv right now.
                            if((gm_manager.advActive && gm_manager.advItemType == 2 && p == 1 ||
                                CheckMod("LETHAL EXPLOSIONS")))
                            {
                                controller.instaExplosionDeath = true;
                            }
                        }

                        if(ArenaType == 4)
                        {
                            if(p == 2 && isTeamBattle && gm_manager.advActive && gm_manager.advItemType == 2)
                            {
                                controller.instaExplosionDeath = true;
                            }
                        }

                        /*
                         *  Another batch of dirty code to check for some modifiers, both adventure items and
                         *  self-made, and sets the character accordingly.
                         */
                        if(handicapThrow)
                        {
                            // In Adventure, the throw ban hits only the human side: player 1, and
                            // player 2 in team battle. In Arcade and mod battle it hits everyone.
                            if(gm_manager.isModBattle || ArcActive || (AdvActive && p == 1))
                            {
                                controller.throwAllowed = false;
                            }
                        }

                        if(handicapThrow)
                        {
                            if(gm_manager.isModBattle || ArcActive || (AdvActive && p == 2 && isTeamBattle))
                            {
                                controller.throwAllowed = false;
                            }
                        }

                        if(handicapJump)
                        {
                            controller.jumpAllowed = false;
                        }

                        if(handicapAttack)
                        {
                            controller.attackAllowed = false;
                        }

                        if(allowNitroPickup)
                        {
                            controller.nitroPickupAllowed = true;
                        }

                        // Doubling happens before Health is filled, so the player starts at full
                        // doubled health.
                        if(CheckMod("2x HEALTH"))
                        {
                            controller.maxHealth *= 2;
                        }

                        if(CheckMod("MINI SIZE"))
                        {
                            //Default character size is slightly different so we have to use transform.localScale
                            //to reset it regardless.
                            Vector3 newScale = new Vector3(playerObjects[p].transform.localScale.x * .5f,
                                                             playerObjects[p].transform.localScale.y * .5f,
                                                             playerObjects[p].transform.localScale.z * .5f);
                            playerObjects[p].transform.localScale = newScale;

                            playerObjects[p].GetComponent<AudioSource>().pitch *= 1.5f;
                            controller.voice.pitch *= 1.5f;
                        }
                        else if(CheckMod("BIG SIZE"))
                        {
                            //Use the same code but for if characters are being made bigger.
                            Vector3 newScale = new Vector3(playerObjects[p].transform.localScale.x * 1.5f,
                                                             playerObjects[p].transform.localScale.y * 1.5f,
                                                             playerObjects[p].transform.localScale.z * 1.5f);
                            playerObjects[p].transform.localScale = newScale;

                            playerObjects[p].GetComponent<AudioSource>().pitch *= 0.75f;
                            controller.voice.pitch *= 0.75f;
                        }

                        if(CheckMod("SUPER FAST"))
                        {
                            controller.superFast = true;
                        }

                        if(CheckMod("LOW GRAVITY"))
                        {
                            controller.LowGravSetup();
                        }

                        if(CheckMod("LONG STUN"))
                        {
                            controller.longStun = true;
                        }

                        if(CheckMod("NO BLINKING"))
                        {
                            controller.noBlink = true;
                        }

                        // Health is filled here, before the advantage bonus. The bonus then scales
                        // max and current health together.
                        controller.Health = controller.maxHealth;
                        // Players stay frozen until GainControl at the end of the countdown.
                        controller.isControllable = false;

                        if(gm_manager.playerAdvantage[p])
                        {
                            // The advantage bonus is ×2 for slot 4 and ×1.5 for the others,
                            // floored. For example, 5 health becomes 7.
                            if (p == 4)
                            {
                                controller.maxHealth *= 2;
                                controller.Health *= 2;
                                controller.maxHealth = Mathf.Floor(controller.maxHealth);
                                controller.Health = Mathf.Floor(controller.Health);
                            }
                            else
                            {
                                controller.maxHealth *= 1.5f;
                                controller.maxHealth = Mathf.Floor(controller.maxHealth);
                                controller.Health *= 1.5f;
                                controller.Health = Mathf.Floor(controller.Health);
                            }
                        }
                    }
                }
            }
        }

        nextWumpaWave = Random.Range(15f, 30f);

        roundStartTimer = 5;

        // Starts the 5-second countdown. Time_RoundStart cancels itself on "GO".
        InvokeRepeating ("Time_RoundStart", 1f, 1f);

        //CPU count is just calculated here to get betting when going between modes
        //that have different player counts.
        if(humanCount + cpuCount < 4)
        {
            cpuCount = 4 - humanCount;
        }

        //If there's an in-arena timer it's reset here.
        if(gm_timer)
        {
            gm_timer.GetComponent<game_timer_new>().Start();
            gm_timer.GetComponent<game_timer_new>().TimerUpdate();
        }

        /* final batch of dirty code using Arc and Adv to spawn more TNT/Nitro crates
         * again, must change for adventure mode just in case,
         * but it's the use of the maxBoxes values from earlier to check if there's enough
         * boxes in arcade survival and adventure mode
         */
        int b = 0;
        int tntCount = 0;
        int nitroCount = 0;
        int basicCount = 0;

        // The initial fill runs only on the host, so networked clients do not each spawn their own
        // crates.
        if(isLocal || Network.isServer)
        {
            for(b = 0; b < maxBoxes; b++)
            {
                //They now still call Start() so we need to check the server too in multiplayer.

                if(CheckMod("NITRO ONLY"))
                {
                    SpawnBox(3, Vector3.zero);
                }
                else if(CheckMod("TNT ONLY"))
                {
                    SpawnBox(2, Vector3.zero);
                }
                else if(CheckMod("STONE ONLY"))
                {
                    SpawnBox(1, Vector3.zero);
                }
                else if(CheckMod("POWERUP ONLY"))
                {
                    SpawnBox(4, Vector3.zero);
                }
                else
                {
                    //We'll want to keep track of which crate types exist and how many boxes are allowed for that type.
                    //This is the most vanilla approach to spawning crates besides having totally static crate spawn values for each mode.
                    int boxType = Random.Range(1, 4);

                    if(boxType == 1)
                    {
                        if(basicCount < maxBasicBoxes)
                        {
                            SpawnBox(1, Vector3.zero);
                            basicCount++;
                        }
                        else if(tntCount < maxTNTBoxes)
                        {
                            SpawnBox(2, Vector3.zero);
                            tntCount++;
                        }
                        else if(nitroCount < maxNitroBoxes)
                        {
                            SpawnBox(3, Vector3.zero);
                            nitroCount++;
                        }
                    }
                    else if (boxType == 2)
                    {
                        if(tntCount < maxTNTBoxes)
                        {
                            SpawnBox(2, Vector3.zero);
                            tntCount++;
                        }
                        else if (nitroCount < maxNitroBoxes)
                        {
                            SpawnBox(3, Vector3.zero);
                            nitroCount++;
                        }
                        else if (basicCount < maxBasicBoxes)
                        {
                            SpawnBox(1, Vector3.zero);
                            basicCount++;
                        }
                    }
                    else
                    {
                        if(nitroCount < maxNitroBoxes)
                        {
                            SpawnBox(3, Vector3.zero);
                            nitroCount++;
                        }
                        else if(tntCount < maxTNTBoxes)
                        {
                            SpawnBox(2, Vector3.zero);
                            tntCount++;
                        }
                        else if(basicCount < maxBasicBoxes)
                        {
                            SpawnBox(1, Vector3.zero);
                            basicCount++;
                        }
                    }
                }
            }
        }
    }

    void BoxCheck()
    {
        crates = GameObject.FindGameObjectsWithTag("crate");

        //Check crate numbers (vanilla only)
        //This is the most vanilla approach to spawning crates besides having totally static crate spawn values for each mode.

        if(crates.Length < maxBoxes)
        {
            if(CheckMod("NITRO ONLY"))
            {
                SpawnBox(3, Vector3.zero);
            }
            else if(CheckMod("TNT ONLY"))
            {
                SpawnBox(2, Vector3.zero);
            }
            else if(CheckMod("STONE ONLY"))
            {
                SpawnBox(1, Vector3.zero);
            }
            else if(CheckMod("POWERUP ONLY"))
            {
                SpawnBox(4, Vector3.zero);
            }
            else
            {
                //We'll want to keep track of which crate types exist and how many boxes are allowed for that type.
                int basicCount = 0;
                int tntCount = 0;
                int nitroCount = 0;

                for(int i = 0; i < crates.Length; i++)
                {
                    // Types are identified by clone name, so a renamed prefab would stop counting
                    // toward its cap.
                    if(crates[i].name == "crate_basic(Clone)")
                    {
                        basicCount++;
                    }
                    else if (crates[i].name == "crate_TNT(Clone)")
                    {
                        tntCount++;
                    }
                    else if(crates[i].name == "crate_nitro(Clone)")
                    {
                        nitroCount++;
                    }
                }

                int boxType = Random.Range(1, 4);

                if(boxType == 1)
                {
                    if(basicCount < maxBasicBoxes)
                    {
                        SpawnBox(1, Vector3.zero);
                    }
                    else if(tntCount < maxTNTBoxes)
                    {
                        SpawnBox(2, Vector3.zero);
                    }
                    else if(nitroCount < maxNitroBoxes)
                    {
                        SpawnBox(3, Vector3.zero);
                    }
                }
                else if (boxType == 2)
                {
                    if (tntCount < maxTNTBoxes)
                    {
                        SpawnBox(2, Vector3.zero);
                    }
                    else if (nitroCount < maxNitroBoxes)
                    {
                        SpawnBox(3, Vector3.zero);
                    }
                    else if (basicCount < maxBasicBoxes)
                    {
                        SpawnBox(1, Vector3.zero);

                    }
                }
                else
                {
                    if (nitroCount < maxNitroBoxes)
                    {
                        SpawnBox(3, Vector3.zero);
                    }
                    else if (tntCount < maxTNTBoxes)
                    {
                        SpawnBox(2, Vector3.zero);
                    }
                    else if (basicCount < maxBasicBoxes)
                    {
                        SpawnBox(1, Vector3.zero);

                    }
                }

            }
        }
        //End of vanilla only code
    }

    void PowerupCheck()
    {
        if (powerupTimer > 0)
        {
            powerupTimer -= Time.deltaTime;
        }
        else
        {
            // A new power-up is spawned only when none exists and no wumpa is on the field apart
            // from plain "wumpa(Clone)" fruit. If those conditions block it, the timer stays at
            // zero and retries every frame.
            GameObject powerup = GameObject.Find("crate_powerup(Clone)");

            bool checkWumpas = true;

            if(!powerup)
            {
                GameObject[] wumpas;
                wumpas = GameObject.FindGameObjectsWithTag("wumpa");

                foreach(GameObject w in wumpas)
                {
                    //Do not spawn powerups if the only wumpa fruit spawned is the
                    //reference fruit the twin gem spawns.
                    if(w.name != "wumpa(Clone)")
                    {
                        checkWumpas = false;
                    }
                }
            }
            else
            {
                checkWumpas = false;
            }
            
            if(checkWumpas)
            {
                SpawnBox(4, Vector3.zero);
                powerupTimer = Random.Range(20, 50);
            }
        }
    }

    void WumpaCheck()
    {
        wumpas = GameObject.FindGameObjectsWithTag("wumpa");

        // The limit is inclusive. With maxWumpa 3, fruit keep spawning while there are 3 or fewer,
        // so up to 4 can exist.
        if(wumpas.Length < maxWumpa + 1)
        {
            SpawnWumpa();
        }
    }

    void SpawnWumpa()
    {
        GameObject Wumpa;
        GameObject[] floorObjects = GameObject.FindGameObjectsWithTag("Floor");
        // Each floor can add at most four corner spots, so this size can never overflow.
        Vector3[] WumpaList = new Vector3[floorObjects.Length * 4];
        bool invalid = false;
        int wumpaCount = 0;
        Vector3 spot, spotTL, spotTR, spotBL, spotBR;
        int decideSpawn = 0;

        foreach (GameObject floor in floorObjects)
        {
            //Check to see if there's anything near a floor piece
            //..I originally did this for Plsma Power but I don't
            //know what this part is still used for.
            invalid = false;
            Collider[] nearby = Physics.OverlapSphere(floor.transform.position, 5);
            for (int c = 0; c < nearby.Length; c++)
            {
                if (nearby[c].gameObject.tag == "Player" || nearby[c].gameObject.tag == "crate" || nearby[c].gameObject.tag == "wumpa")
                {
                    invalid = true;
                }
            }

            //Don't spawn where the conveyors raise up at
            if (floor.name == "conveyor")
            {
                invalid = true;
            }
            
            //The param's default floor mesh, and the warehouse's backup bridge floor
            if (floor.name == "Floor")
            {
                invalid = true;
            }

            //Try to make sure tilted floor pieces don't spawn wumpa over a hungry abyss
            if(floor.name == "default")
            {
                invalid = true;
            }

            RaycastHit hit;
            spotTL = new Vector3(floor.transform.position.x - 1.25f + Random.Range(-0.2f, 0.2f),
                                 floor.transform.position.y - 0.5f,
                                 floor.transform.position.z - 1.25f + Random.Range(-0.2f, 0.2f));
            spotTR = new Vector3(floor.transform.position.x + 1.25f + Random.Range(-0.2f, 0.2f),
                                 floor.transform.position.y - 0.5f,
                                 floor.transform.position.z - 1.25f + Random.Range(-0.2f, 0.2f));
            spotBR = new Vector3(floor.transform.position.x + 1.25f + Random.Range(-0.2f, 0.2f),
                                 floor.transform.position.y - 0.5f,
                                 floor.transform.position.z + 1.25f + Random.Range(-0.2f, 0.2f));
            spotBL = new Vector3(floor.transform.position.x - 1.25f + Random.Range(-0.2f, 0.2f),
                                 floor.transform.position.y - 0.5f,
                                 floor.transform.position.z + 1.25f + Random.Range(-0.2f, 0.2f));

            // All four probes start at the same fixed height, so the upward raycast tests for
            // anything overhead regardless of the floor's own height. A hit disqualifies the whole
            // floor, not just that corner.
            spotTL.y = -.45f;
            spotTR.y = -.45f;
            spotBL.y = -.45f;
            spotBR.y = -.45f;

            if (Physics.Raycast(spotTL, Vector3.up, out hit))
            {
                invalid = true;
                spotTL = Vector3.zero;
            }

            if (Physics.Raycast(spotTR, Vector3.up, out hit))
            {
                invalid = true;
                spotTR = Vector3.zero;
            }

            if (Physics.Raycast(spotBL, Vector3.up, out hit))
            {
                invalid = true;
                spotBL = Vector3.zero;
            }

            if (Physics.Raycast(spotBR, Vector3.up, out hit))
            {
                invalid = true;
                spotBR = Vector3.zero;
            }

            // The fruit is dropped from 15 units above the floor rather than placed on it.
            spotTL.y = floor.transform.position.y + 15;
            spotTR.y = floor.transform.position.y + 15;
            spotBL.y = floor.transform.position.y + 15;
            spotBR.y = floor.transform.position.y + 15;

            if (!invalid)
            {
                if (spotTL != Vector3.zero)
                {
                    WumpaList[wumpaCount] = spotTL;
                    wumpaCount++;
                }

                if (spotTR != Vector3.zero)
                {
                    WumpaList[wumpaCount] = spotTR;
                    wumpaCount++;
                }

                if (spotBL != Vector3.zero)
                {
                    WumpaList[wumpaCount] = spotBL;
                    wumpaCount++;
                }

                if (spotBR != Vector3.zero)
                {
                    WumpaList[wumpaCount] = spotBR;
                    wumpaCount++;
                }
            }
        }

        // An empty list is detected by its first slot still being Vector3.zero. A spot that really
        // is at the origin would read as "none found", though spots here always have y set to
        // floor height plus 15.
        if(WumpaList[0] == Vector3.zero)
        {
            //If there's no valid spot is found, don't spawn a wumpa fruit.
            return;
        }

        //Randomly grab one of the valid positions.
        decideSpawn = Random.Range(0, wumpaCount);
        spot = WumpaList[decideSpawn];

        if(!isLocal)
        {
            if(!CheckMod("WUMPA WHIPS"))
            {
                Wumpa = Network.Instantiate(prefab_wumpa, spot, Quaternion.identity, 0) as GameObject;
            }
            else
            {
                Wumpa = Network.Instantiate(prefab_wumpa_gold, spot, Quaternion.identity, 0) as GameObject;
            }
            
        }
        else
        {
            if(!CheckMod("WUMPA WHIPS"))
            {
                Wumpa = Instantiate((Object)prefab_wumpa, spot, Quaternion.identity) as GameObject;
            }
            else
            {
                Wumpa = Instantiate((Object)prefab_wumpa_gold, spot, Quaternion.identity) as GameObject;
            }
        }

        Wumpa.GetComponent<AudioSource>().volume = Wumpa.GetComponent<AudioSource>().volume * options_manager.sfxVolume;
        Wumpa.GetComponent<AudioSource>().volume = Wumpa.GetComponent<AudioSource>().volume * options_manager.masterVolume;

        Wumpa.GetComponent<wumpa_pickup>().IsReference = false;
    }

    /// <summary>
    /// This function spawns a box. If an item crate is spawning a crate,
    /// it will use the setSpawn parameter to use the specific position of where
    /// to spawn the box rather than randomly choosing a position.
    /// </summary>
    /// <param name="int type"> What type of box to use. 1 is normal, 2 is TNT, 3 is nitro, and 4 is for 
    /// the powerup item crate.</param>
    /// <param name="Vector3 spot"> The specific position to spawn the crate in, if the boolean setSpawn is true.</param>
    /// <param name="bool setSpawn"> Specifies if this is going to use the boolean finder to grab a position on the level,
    /// or using a param-provided position.</param>
    public void SpawnBox(int type, Vector3 spot, bool setSpawn = false)
    {
        GameObject Crate;
        GameObject[] floorObjects = GameObject.FindGameObjectsWithTag("Floor");

        Vector3 spawnAt;

        if(!setSpawn)
        {
            Vector3[] CrateList = new Vector3[floorObjects.Length * 4];
            bool invalid = false;
            int crateCount = 0;
            Vector3 spotTL, spotTR, spotBL, spotBR;

            foreach (GameObject floor in floorObjects)
            {
                invalid = false;

                //Don't spawn on floors that don't exist
                if (floor.name == "Floor")
                {
                    invalid = true;
                }

                //Try to make sure tilted floor pieces don't spawn crates over a hungry abyss
                if (floor.name == "default")
                {
                    invalid = true;
                }

                //Look for players and other crates that are near a floor piece we've found
                Collider[] nearby = Physics.OverlapSphere(floor.transform.position, 7);
                for (int c = 0; c < nearby.Length; c++)
                {
                    if (nearby[c].gameObject.tag == "Player" || nearby[c].gameObject.tag == "crate")
                    {
                        invalid = true;
                    }
                }

                RaycastHit hit;
                spotTL = new Vector3(floor.transform.position.x - 1.25f,
                                     floor.transform.position.y - 0.5f,
                                     floor.transform.position.z - 1.25f);
                spotTR = new Vector3(floor.transform.position.x + 1.25f,
                                     floor.transform.position.y - 0.5f,
                                     floor.transform.position.z - 1.25f);
                spotBL = new Vector3(floor.transform.position.x - 1.25f,
                                     floor.transform.position.y - 0.5f,
                                     floor.transform.position.z + 1.25f);
                spotBR = new Vector3(floor.transform.position.x + 1.25f,
                                     floor.transform.position.y - 0.5f,
                                     floor.transform.position.z + 1.25f);

                //Set the Y position so the raycast has the same height and determines if an object is near
                //a valid spawn point
                spotTL.y = -.5f;
                spotTR.y = -.5f;
                spotBL.y = -.5f;
                spotBR.y = -.5f;

                //Detects if there's anything above the floor piece at the given TL, TR, BL, BR positions.
                if (Physics.Raycast(spotTL, Vector3.up, out hit))
                {
                    invalid = true;
                    spotTL = Vector3.zero;
                }

                if (Physics.Raycast(spotTR, Vector3.up, out hit))
                {
                    invalid = true;
                    spotTR = Vector3.zero;
                }

                if (Physics.Raycast(spotBL, Vector3.up, out hit))
                {
                    invalid = true;
                    spotBL = Vector3.zero;
                }

                if (Physics.Raycast(spotBR, Vector3.up, out hit))
                {
                    invalid = true;
                    spotBR = Vector3.zero;
                }

                spotTL.y = floor.transform.position.y + 2;
                spotTR.y = floor.transform.position.y + 2;
                spotBL.y = floor.transform.position.y + 2;
                spotBR.y = floor.transform.position.y + 2;

                if (!invalid)
                {
                    if (spotTL != Vector3.zero)
                    {
                        CrateList[crateCount] = spotTL;
                        crateCount++;
                    }

                    if (spotTR != Vector3.zero)
                    {
                        CrateList[crateCount] = spotTR;
                        crateCount++;
                    }

                    if (spotBL != Vector3.zero)
                    {
                        CrateList[crateCount] = spotBL;
                        crateCount++;
                    }

                    if (spotBR != Vector3.zero)
                    {
                        CrateList[crateCount] = spotBR;
                        crateCount++;
                    }
                }
            }

            //If there's no valid spot is found, don't spawn a box
            if (CrateList[0] == Vector3.zero)
            {
                return;
            }

            //Grab a random one of the valid positions, and start box spawning.
            int rand = Random.Range(0, crateCount);
            spawnAt = CrateList[rand];
        }
        else
        {
            bool cancel = false;
            bool valid = false;
            // The height comes from the first Floor object found, not the floor under the spot.
            // Later the spot is accepted only if some Floor collider lies within 3 units and no
            // crate or wall does.
            spot.y = floorObjects[0].transform.position.y + 2;
            Collider[] nearby = Physics.OverlapSphere(spot, 3);
            for(int i = 0; i < nearby.Length; i++)
            {
                if(nearby[i].gameObject.tag == "crate" || nearby[i].gameObject.tag == "Walls")
                {
                    cancel = true;
                }

                if(nearby[i].gameObject.tag == "Floor")
                {
                    valid = true;
                }
            }

            // When a crate spawns at a given position, the requested type is always overwritten.
            // An "ONLY" modifier forces its type; otherwise the type is rerolled among 1 to 3, so
            // a power-up crate (4) is never produced this way.
            if(!cancel && valid)
            {
                spawnAt = spot;

                //We just reroll directly to stop it from spawning a power crate during battle crate instances
                if(CheckMod("NITRO ONLY"))
                {
                    type = 3;
                }
                else if(CheckMod("TNT ONLY"))
                {
                    type = 2;
                }
                else if(CheckMod("STONE ONLY"))
                {
                    type = 1;
                }
                else if (CheckMod("POWERUP ONLY"))
                {
                    type = 4;
                }
                else
                {
                    type = Random.Range(1, 4);
                }
            }
            else
            {
                return;
            }
        }

        //Spawn boxes :)
        if (type == 1)
        {
            if (!isLocal)
            {
                Crate = Network.Instantiate(crate_norm_prefab, spawnAt, Quaternion.identity, 0) as GameObject;
            }
            else
            {
                Crate = Instantiate((Object)crate_norm_prefab, spawnAt, Quaternion.identity) as GameObject;
            }

            Crate.GetComponent<crate_behaviour>().reference = false;
            Crate.GetComponent<crate_behaviour>().ArenaType = ArenaType;

            if(TT_mode)
            {
                Crate.GetComponent<crate_behaviour>().Set_TT(Random.Range(1, 4));
            }

            if(CheckMod("STONE RAIN"))
            {
                Crate.GetComponent<crate_behaviour>().MakeItRain();
            }
        }
        else if (type == 2)
        {
            if (!isLocal)
            {
                Crate = Network.Instantiate(crate_TNT_prefab, spawnAt, Quaternion.identity, 0) as GameObject;
            }
            else
            {
                Crate = Instantiate((Object)crate_TNT_prefab, spawnAt, Quaternion.identity) as GameObject;
            }

            Crate.GetComponent<crate_TNT_script>().reference = false;
            Crate.GetComponent<crate_TNT_script>().ArenaType = ArenaType;

            if (CheckMod("TNT RAIN"))
            {
                Crate.GetComponent<crate_TNT_script>().MakeItRain();
            }
        }
        else if (type == 3)
        {
            if (!isLocal)
            {
                Crate = Network.Instantiate(crate_nitro_prefab, spawnAt, Quaternion.identity, 0) as GameObject;
            }
            else
            {
                Crate = Instantiate((Object)crate_nitro_prefab, spawnAt, Quaternion.identity) as GameObject;
            }

            Crate.GetComponent<crate_nitro_script>().reference = false;
            Crate.GetComponent<crate_nitro_script>().ArenaType = ArenaType;

            if(CheckMod("NITRO RAIN"))
            {
                Crate.GetComponent<crate_nitro_script>().MakeItRain();
            }
        }
        else
        {
            if (!isLocal)
            {
                Crate = Network.Instantiate(crate_powerup_prefab, spawnAt, Quaternion.identity, 0) as GameObject;
            }
            else
            {
                Crate = Instantiate((Object)crate_powerup_prefab, spawnAt, Quaternion.identity) as GameObject;
            }

            Crate.GetComponent<crate_powerup>().reference = false;
            Crate.GetComponent<crate_powerup>().ArenaType = ArenaType;
        }

        // MINI and BIG are exclusive, and MINI is checked first. Each scales the prefab's current
        // scale by 0.5 or 1.5.
        if (CheckMod("MINI CRATES"))
        {
            Crate.transform.localScale = new Vector3(Crate.transform.localScale.x * .5f,
                                                     Crate.transform.localScale.y * .5f,
                                                     Crate.transform.localScale.z * .5f);
        }
        else if (CheckMod("BIG CRATES"))
        {
            Crate.transform.localScale = new Vector3(Crate.transform.localScale.x * 1.5f,
                                                     Crate.transform.localScale.y * 1.5f,
                                                     Crate.transform.localScale.z * 1.5f);
        }

        // The prefab volume is scaled by both SFX and master volume. For example, 1.0 × 0.8 × 0.5
        // gives 0.4.
        Crate.GetComponent<AudioSource>().volume = Crate.GetComponent<AudioSource>().volume * options_manager.sfxVolume;
        Crate.GetComponent<AudioSource>().volume = Crate.GetComponent<AudioSource>().volume * options_manager.masterVolume;
    }

    public void SpawnPlayer(int type)
    {
        GameObject Character;
        GameObject[] floorObjects = GameObject.FindGameObjectsWithTag("Floor");
        Vector3[] charSpawnList = new Vector3[floorObjects.Length * 4];
        bool invalid = false;
        int spotCount = 0;
        Vector3 spot, spotTL, spotTR, spotBL, spotBR;
        Collider[] nearby;

        foreach (GameObject floor in floorObjects)
        {
            invalid = false;

            //Don't spawn where the conveyors raise up at
            if (floor.name == "conveyor")
            {
                invalid = true;
            }

            //Don't spawn floors that don't exist
            if (floor.name == "Floor")
            {
                invalid = true;
            }

            //Try to make sure tilted floor pieces don't spawn wumpa over a hungry abyss
            if (floor.name == "default")
            {
                invalid = true;
            }

            // This overlap result is never checked, so nearby players and crates do not block a
            // character spawn.
            nearby = Physics.OverlapSphere(floor.transform.position, 7);

            RaycastHit hit;
            spotTL = new Vector3(floor.transform.position.x - 1.25f,
                                 floor.transform.position.y - 0.5f,
                                 floor.transform.position.z - 1.25f);
            spotTR = new Vector3(floor.transform.position.x + 1.25f,
                                 floor.transform.position.y - 0.5f,
                                 floor.transform.position.z - 1.25f);
            spotBL = new Vector3(floor.transform.position.x - 1.25f,
                                 floor.transform.position.y - 0.5f,
                                 floor.transform.position.z + 1.25f);
            spotBR = new Vector3(floor.transform.position.x + 1.25f,
                                 floor.transform.position.y - 0.5f,
                                 floor.transform.position.z + 1.25f);

            spotTL.y = -.5f;
            spotTR.y = -.5f;
            spotBL.y = -.5f;
            spotBR.y = -.5f;

            //Detects if there's anything above the floor piece at the given TL, TR, BL, BR positions.
            if (Physics.Raycast(spotTL, Vector3.up, out hit))
            {
                invalid = true;
                spotTL = Vector3.zero;
            }

            if (Physics.Raycast(spotTR, Vector3.up, out hit))
            {
                invalid = true;
                spotTR = Vector3.zero;
            }

            if (Physics.Raycast(spotBL, Vector3.up, out hit))
            {
                invalid = true;
                spotBL = Vector3.zero;
            }

            if (Physics.Raycast(spotBR, Vector3.up, out hit))
            {
                invalid = true;
                spotBR = Vector3.zero;
            }

            spotTL.y = floor.transform.position.y + 2;
            spotTR.y = floor.transform.position.y + 2;
            spotBL.y = floor.transform.position.y + 2;
            spotBR.y = floor.transform.position.y + 2;

            if (!invalid)
            {
                if (spotTL != Vector3.zero)
                {
                    charSpawnList[spotCount] = spotTL;
                    spotCount++;
                }

                if (spotTR != Vector3.zero)
                {
                    charSpawnList[spotCount] = spotTR;
                    spotCount++;
                }

                if (spotBL != Vector3.zero)
                {
                    charSpawnList[spotCount] = spotBL;
                    spotCount++;
                }

                if (spotBR != Vector3.zero)
                {
                    charSpawnList[spotCount] = spotBR;
                    spotCount++;
                }
            }
        }

        // An empty list is again detected by the first slot being unset.
        if (charSpawnList[0] == Vector3.zero)
        {
            //If there's no valid spot is found, don't spawn the player
            return;
        }

        //Grab a random one of the valid positions, and start producing this character.
        int rand = Random.Range(0, spotCount);
        spot = charSpawnList[rand];

        // The character is always spawned locally, even when isLocal is false. The spawned player
        // starts controllable, unlike those placed in Start.
        Character = Instantiate(Character_prefab[type], spot, Quaternion.identity) as GameObject;
        arena_crate_controller controller = Character.GetComponent<arena_crate_controller>();
        controller.isLocal = isLocal;
        controller.isAI = charAI[type];
        Character.GetComponent<arena_crate_ai>().otherPlayers = playerObjects;
        controller.SetPlayer(type);
        controller.Health = controller.maxHealth;
        controller.isControllable = true;
        controller.round_manager = this;

        // Replaces whatever object was in this player slot without destroying it.
        playerObjects[type] = Character;
    }

    void StartIt()
    {
        //OBSOLETE - Probably a remnant of Battle Crates from before I started on the other modes of the game.
        //..I feel like this might still be used for Arcade Survival though.
        for (int i = 1; i < players + 1; i++)
        {
            player_ready[i] = true;
        }
        GameObject readyUI = GameObject.Find("gui_ready");
        Destroy(readyUI);
        Start();
    }
    
    void Update()
    {
        //Make sure boxes are being created
        BoxCheck();
        
        if (nextWumpaWave > 0)
        {
            nextWumpaWave -= Time.deltaTime;

            // A wumpa wave raises the cap to 8 with fast spawns for 3 seconds. Medal mode then
            // reverts to 1 fruit and much rarer waves.
            if (nextWumpaWave <= 0)
            {
                maxWumpa = 8;
                minWumpaTimer = .25f;
                maxWumpaTimer = .5f;
                endWumpaWave = 3;
            }
        }
        
        //Check if there's any powerup crates left
        PowerupCheck();
        
        if (endWumpaWave > 0)
        {
            endWumpaWave -= Time.deltaTime;

            if (endWumpaWave <= 0)
            {
                if(!MedalMode)
                {
                    maxWumpa = 3;
                }
                else
                {
                    maxWumpa = 1;
                }
                
                minWumpaTimer = 0.5f;
                maxWumpaTimer = 3.0f;
                if(!MedalMode)
                {
                    nextWumpaWave = Random.Range(15f, 30f);
                }
                else
                {
                    nextWumpaWave = Random.Range(60f, 120f);
                }
            }
        }

        //Timer to grab random spot to put some more wumpa into the stage so the camera is active.
        if(!roundStarting)
        {
            // Fruit spawn only after "GO". Each spawn waits a random time between minWumpaTimer
            // and maxWumpaTimer.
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
                nextWumpaSpawn = Random.Range(minWumpaTimer, maxWumpaTimer);
            }
        }

        //Look for wins
        if(players > 0 && roundStartTimer == -1 && !round_end && won == 0)
        {
            DecideWin();
        }

        if(humansDead && !end_forced && !round_end)
        {
            // The force-end prompt is fetched lazily from the manager. It lets a defeated human
            // end the round early.
            if(!force_objects)
            {
                force_objects = gm_manager.force_objects;
            }

            //Create an option for humans to lose but keep playing until they're defeated.
            if(!force_objects.activeSelf)
            {
                force_objects.SetActive(true);
            }

            // Force-ending awards the round to the healthiest fighter. An empty-slot 0 never
            // matches, because only existing players are compared.
            if (Input.GetButtonDown("Jump1"))
            {
                end_forced = true;
                //Check if the human should win - derives on what the current CPU
                //with the highest health in the round is at, and kind of cheats. :^)
                //I should find a neater way to do this that doesn't just copy
                //like 5 lines of code two times into two functions.
                List<float> healthList = new List<float> { };

                for(int i = 1; i < 5; i++)
                {
                    if(playerObjects[i])
                    {
                        healthList.Add(playerObjects[i].GetComponent<arena_crate_controller>().Health);
                    }
                    else
                    {
                        healthList.Add(0);
                    }
                }

                healthList.Sort();

                for (int i = 1; i < 5; i++)
                {
                    if (playerObjects[i])
                    {
                        if(playerObjects[i].GetComponent<arena_crate_controller>().Health == healthList[3])
                        {
                            won = i;
                        }
                    }
                }

                // If nothing matched, the result is a tie (5).
                if(won == 0)
                {
                    won = 5;
                }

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

                // In Arcade, or Adventure with an item, a forced end that isn't a player-1 win is
                // a failure.
                if(won != 1)
                {
                    if(ArcActive || (AdvActive && gm_manager.advItemType != 0))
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

    void DecideWin()
    {
        GameObject gm_timer = GameObject.Find("gui_time");

        if (!timerOff && gm_timer && gm_timer.GetComponent<game_timer_new>().RoundTime <= 0)
        {
            if(gm_manager && AdvActive && gm_manager.advItemType != 0)
            {
                won = 6;
                //Faux Time Out announcer clip goes off for Adv/Arc so it doesn't sound
                //even more jarring at the time.
                aud.clip = char_info.ann_time_out[Random.Range(0, char_info.ann_time_out.Length)];
                aud.PlayDelayed(1);
                End_Round(won, false);
                return;
            }

            //Who won if time is out?
            List <float> healthList = new List<float> { };

            for (int i = 1; i < 5; i++)
            {
                if (playerObjects[i])
                {
                    healthList.Add(playerObjects[i].GetComponent<arena_crate_controller>().Health);
                }
                else
                {
                    healthList.Add(0);
                }
            }
            
            if(!isTeamBattle) //NOT isTeamBattle
            {
                healthList.Sort();

                if(healthList[3] == healthList[2])
                {
                    won = 5;

                    //In Adventure Mode you have to beat the level - a tie means you didn't beat it in the time.
                    if(AdvActive || ArcActive)
                    {
                        won = 6;
                        End_Round(won, false);
                        Debug.Log("TIMEOUT - FAIL");
                        return;
                    }
                }
                else
                {
                    // If several players share the top health, the highest slot number wins
                    // because the loop keeps overwriting won.
                    for (int i = 1; i < 5; i++)
                    {
                        if (playerObjects[i])
                        {
                            if (playerObjects[i].GetComponent<arena_crate_controller>().Health == healthList[3])
                            {
                                //Set here. Unsure if it's the best way to go about checking this.
                                won = i;
                            }
                        }
                    }
                }
            }
            else //if isTeamBattle
            {
                //different approach as we can't use a list to parse highest members efficiently
                //Get highest player from teams 1 and 2, and teams 3 and 4.
                float playerOneHealth;
                float playerTwoHealth;

                // Without sorting, [0] and [1] are players 1 and 2, and [2] and [3] are players 3
                // and 4. Each team is scored by its healthier member.
                if(healthList[0] >= healthList[1])
                {
                    playerOneHealth = healthList[0];
                }
                else
                {
                    playerOneHealth = healthList[1];
                }

                if (healthList[2] >= healthList[3])
                {
                    playerTwoHealth = healthList[2];
                }
                else
                {
                    playerTwoHealth = healthList[3];
                }

                if (playerOneHealth == playerTwoHealth)
                {
                    won = 5;

                    //In Adventure Mode you have to beat the level - a tie means you didn't beat it in the time.
                    if (AdvActive || ArcActive)
                    {
                        won = 6;
                        End_Round(won, false);
                        Debug.Log("TIMEOUT - FAIL");
                        return;
                    }
                }
                //I'm just gonna check the 1/3 variable for these and use won to see which won.
                else if(playerOneHealth > playerTwoHealth)
                {
                    won = 1;
                }
                else
                {
                    won = 3;
                }
            }

            // Team results use 1 for team one and 3 for team two. Any 2 or 4 is folded onto those
            // values.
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

                // In Arcade, or Adventure with an item, the human side is team one, so a team-two
                // win becomes failure (6).
                if(won == 3)
                {
                    if(ArcActive || (AdvActive && gm_manager.advItemType != 0))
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
            // This passes timeout = true, which makes End_Round also freeze and knock out the
            // losing players.
            End_Round(won, true);
        }

        // When a timeout has already decided the round, round_end is set and this knockout check
        // is skipped.
        if(!round_end)
        {
            float[] health = new float[5];
            bool[] dead = new bool[5];
            int who = 0;
            int cpus = 0;
            for(int i = 1; i < 5; i++)
            {
                //Doing a check to make sure the game doesn't crash if the
                //local and server don't line up right here.
                //Create nothingness
                if (!playerObjects[i])
                {
                    health[i] = 0;
                }
                else //if there is something here.
                {
                    health[i] = playerObjects[i].GetComponent<arena_crate_controller>().Health;
                }

                //Personal checking to see if someone's dead
                if (health[i] <= 0)
                {
                    // With Adventure item type 3, a dead player other than 1 is not counted. The
                    // exception is player 2 in team battle, so only the human side's deaths
                    // matter.
                    if (AdvActive)
                    {
                        if (gm_manager.advItemType == 3 && i != 1)
                        {
                            if (isTeamBattle && i == 2)
                            {
                                dead[i] = true;
                                who += 1;

                                // The name is misleading: this counts dead humans, meaning non-AI
                                // slots within the player count. It is compared with humanCount
                                // below.
                                if (!charAI[i] && i <= players)
                                {
                                    cpus += 1;
                                }
                            }
                        }
                        else
                        {
                            dead[i] = true;
                            who += 1;

                            if (!charAI[i] && i <= players)
                            {
                                cpus += 1;
                            }
                        }
                    }
                    else
                    {
                        dead[i] = true;
                        who += 1;

                        if (!charAI[i] && i <= players)
                        {
                            cpus += 1;
                        }
                    }
                }
            }

            if (AdvActive || ArcActive)
            {
                // In Arcade, or Adventure with an item, the round fails as soon as player 1 is
                // dead, or both team-one players in team battle. Plain Adventure (item 0) does not
                // fail here.
                if((isTeamBattle && dead[1] && dead[2]) || (!isTeamBattle && dead[1]))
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

            // Once every human is dead while CPUs still fight, this sets humansDead, which makes
            // Update show the force-end prompt. It applies only outside item-based Adventure.
            if(!humansDead && cpus >= humanCount && humanCount > 0)
            {
                if(AdvActive && gm_manager.advItemType  == 0 || !AdvActive)
                {
                    humansDead = true;
                }
            }

            // All four down is a tie. Empty slots count as dead, so with fewer than four fighters
            // this happens more readily.
            if (who == 4)
            {
                Debug.Log("TIE!");
                won = 5;
                End_Round(won, false);
                return;
            }

            //isTeamBattle checking is a little wobbly here. I should just make it use
            //its own function instead of doing a bunch of if(!isTeamBattle) and stuff.
            if(!isTeamBattle)
            {
                if (won != 6)
                {
                    // With three down in a free-for-all, the first slot still alive wins.
                    if (who == 3)
                    {
                        round_end = true;
                        for (int i = 1; i < 5; i++)
                        {
                            if (!dead[i])
                            {
                                won = i;
                                break;
                            }
                        }

                        Debug.Log("PLAYER WON: " + won);
                        End_Round(won, false);
                    }
                }
            }
            else //isTeamBattle
            {
                if(won != 6)
                {
                    //The code below assumes it's for both adventure
                    //and non-adventure so there's some stuff in between to check
                    //o see whether it's adv/non-adventure in other places,
                    //depending on whether or not it's needed to do anything
                    //different.
                    if ((dead[1] && dead[2]))
                    {
                        round_end = true;
                        won = 3;
                        Debug.Log("TEAM WON: 2");
                        End_Round(won, false);
                        return;
                    }
                    else if((dead[3] && dead[4]))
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

    void ReadyUp(int play)
    {
        //OBSOLETE - Probably a remnant of Battle Crates from before I started on the other modes of the game.
        player_ready[play] = true;
    }

    void End_Round(int result, bool timeout)
    {
        won = result;
        if(force_objects)
        {
            force_objects.SetActive(false);
        }
        
        if(AdvActive) //I'm only checking for adventure here
        {
            // In plain Adventure (item 0), a CPU win that would give that CPU a second point turns
            // the round into a failure.
            if((won != 1 && won != 5 && won != 6) && (gm_manager.advItemType == 0)) //and the round is currently won
            {
                if((gm_manager.playerScore[result] + 1) >= 2)
                {
                    won = 6;
                }
            }
        }
        //is lost and the fail goal hasn't been hit, which fails.
        if(won == 6 && gm_manager.advItemType != 3)
        {
            gm_manager.ResetScore();
        }

        round_end = true;
        // The end countdown length: a tie gets 4 ticks and a win gets 7. Failure outside Arcade
        // leaves endtimer unchanged, because Time_RoundEnd is only started for wins and Arcade
        // failures.
        if (won == 5) //no results (tie)
        {
            endtimer = 4;
        }
        else if(won != 6 || (won == 6 && ArcActive))
        {
            endtimer = 7;
        }

        //What does the announcer say when you win?
        if (won < 5 && !ArcActive)
        {
            int ch = Character[won] - 1;

            // A perfect-win line plays only when the winner is at full health and never took
            // damage.
            if (playerObjects[won] && playerObjects[won].GetComponent<arena_crate_controller>().Health == playerObjects[won].GetComponent<arena_crate_controller>().maxHealth && !playerObjects[won].GetComponent<arena_crate_controller>().took_damage)
            {
                aud.clip = char_info.ann_perfect_win;
            }
            else if(!isTeamBattle)
            {
                aud.clip = char_info.ann_character[ch, gm_manager.playerCostumes[won]];
            }
            else
            {
                aud.clip = char_info.ann_team[won];
            }

            aud.PlayDelayed(1);
        }
        else if (won == 5) //tie
        {
            aud.clip = char_info.ann_tie;
            aud.PlayDelayed(1);
        }
        else if(won == 6) //failure (... as well as all other gamemodes)
        {
            GameObject cdTimer = GameObject.Find("gui_time");

            // In Adventure the fail line is held back when the clock has already run out, because
            // DecideWin has already played the time-out line.
            if(!AdvActive || (AdvActive && !timerOff && cdTimer.GetComponent<game_timer_new>().RoundTime > 0))
            {
                aud.clip = char_info.ann_fail[Random.Range(0, char_info.ann_fail.Length)];
                aud.PlayDelayed(0.5f);
            }
            
            // In medal mode a "failure" still counts as a win if player 1's score reached the
            // arena's medal goal.
            if(gm_manager.advItemType == 3)
            {
                if(gm_manager.playerScore[1] >= arena_info.medal_goals[gm_manager.arena, 0])
                {
                    won = 1;
                    endtimer = 7;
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
                if(AdvActive && timerOff)
                {
                    aud.clip = char_info.ann_fail[Random.Range(0, char_info.ann_fail.Length)];
                    aud.PlayDelayed(0.5f);
                }
                
                countdown_objects[4].SetActive(true);
                if(!ArcActive)
                {
                    gm_manager.FailMenu_Starter();
                }
            }
        }

        if(ArcActive && won == 1)
        {
            aud.clip = char_info.ann_win_one[Random.Range(0, char_info.ann_win_one.Length)];
            aud.PlayDelayed(1);
        }

        if(AdvActive && won == 1 && gm_manager.advItemType > 0)
        {
            aud.clip = char_info.ann_win_one[Random.Range(0, char_info.ann_win_one.Length)];
            aud.PlayDelayed(1);
        }

        //Ending effects for when the round is actually won.
        //Goes for all players.
        if (!isTeamBattle)
        {
            for (int i = 1; i < players + 1; i++)
            {
                // Losers are frozen and reset only on timeout or failure. Otherwise the later
                // block handles them.
                if (timeout || won == 6)
                {
                    if (playerObjects[i] && i != won)
                    {
                        playerObjects[i].GetComponent<arena_crate_controller>().isControllable = false;
                        playerObjects[i].GetComponent<arena_crate_controller>().Reset();

                        if (won != 6)
                        {
                            playerObjects[i].GetComponent<arena_crate_controller>().death_timer = 11;
                            playerObjects[i].GetComponent<arena_crate_controller>().dying = true;

                            if (won != 5)
                            {
                                // When the winner is an AI, its task and action are set to -1,
                                // which stops it moving during the celebration.
                                playerObjects[won].GetComponent<arena_crate_ai>().task = -1;
                                playerObjects[won].GetComponent<arena_crate_ai>().action = -1;
                            }
                        }
                        else
                        {
                            // On failure the CPUs celebrate and player 1 is knocked out.
                            if(i != 1)
                            {
                                playerObjects[i].GetComponent<arena_crate_controller>().winning = true;
                            }
                            else
                            {
                                playerObjects[i].GetComponent<arena_crate_controller>().dying = true;
                                playerObjects[i].GetComponent<arena_crate_controller>().death_timer = 11f;
                            }
                        }
                    }
                }
            }
        }
        else
        {
            for (int i = 1; i < players + 1; i++)
            {
                if (timeout || won == 6)
                {
                    if (playerObjects[i])
                    {
                        playerObjects[i].GetComponent<arena_crate_controller>().isControllable = false;
                        playerObjects[i].GetComponent<arena_crate_controller>().Reset();
                        if (won == 5)
                        {
                            playerObjects[i].GetComponent<arena_crate_controller>().death_timer = 11;
                            playerObjects[i].GetComponent<arena_crate_controller>().dying = true;
                        }
                        else if (won == 6)
                        {
                            if(i == 1 || i == 2)
                            {
                                playerObjects[i].GetComponent<arena_crate_controller>().death_timer = 11;
                                playerObjects[i].GetComponent<arena_crate_controller>().dying = true;
                            }
                            else
                            {
                                playerObjects[i].GetComponent<arena_crate_controller>().winning = true;
                            }
                        }
                        else
                        {
                            playerObjects[i].GetComponent<arena_crate_controller>().death_timer = 11;
                            playerObjects[i].GetComponent<arena_crate_controller>().dying = true;

                            if((won == 1 && (i == 1 || i == 2)) ||
                               (won == 3 && (i == 3 || i == 4)))
                            {
                                playerObjects[i].GetComponent<arena_crate_controller>().winning = true;
                            }
                        }

                        if (won != 5 && won != 6)
                        {
                            playerObjects[won].GetComponent<arena_crate_ai>().task = -1;
                            playerObjects[won].GetComponent<arena_crate_ai>().action = -1;
                        }
                    }
                }
            }
        }

        if (won != 5 && won != 6)
        {
            if (!isTeamBattle)
            {
                if (playerObjects[won])
                {
                    playerObjects[won].GetComponent<arena_crate_controller>().isControllable = false;
                    playerObjects[won].GetComponent<arena_crate_controller>().Reset();
                    playerObjects[won].GetComponent<arena_crate_controller>().winning = true;

                    playerObjects[won].GetComponent<arena_crate_ai>().task = -1;
                    playerObjects[won].GetComponent<arena_crate_ai>().action = -1;
                }

                for (int i = 1; i < 5; i++)
                {
                    if (i != won && playerObjects[i])
                    {
                        playerObjects[i].GetComponent<arena_crate_controller>().isControllable = false;
                        // Losers are knocked out only when the end was forced, or in untimed
                        // Adventure. Otherwise they just lose control.
                        if(AdvActive && timerOff || end_forced)
                        {
                            playerObjects[i].GetComponent<arena_crate_controller>().death_timer = 11;
                            playerObjects[i].GetComponent<arena_crate_controller>().dying = true;
                        }
                        playerObjects[i].GetComponent<arena_crate_ai>().task = -1;
                        playerObjects[i].GetComponent<arena_crate_ai>().action = -1;
                    }
                }
            }
            else if (isTeamBattle)
            {
                switch (won)
                {
                    // Only case 1 means team one. Every other result reaching here is treated as a
                    // team-two win.
                    case 1:
                        //Team One Winz
                        for (int i = 1; i < 3; i++)
                        {
                            if (playerObjects[i])
                            {
                                playerObjects[i].GetComponent<arena_crate_controller>().isControllable = false;
                                playerObjects[i].GetComponent<arena_crate_controller>().Reset();
                                playerObjects[i].GetComponent<arena_crate_controller>().winning = true;

                                playerObjects[i].GetComponent<arena_crate_ai>().task = -1;
                                playerObjects[i].GetComponent<arena_crate_ai>().action = -1;
                            }
                        }

                        for (int i = 3; i < 5; i++)
                        {
                            if (playerObjects[i])
                            {
                                playerObjects[i].GetComponent<arena_crate_controller>().isControllable = false;
                                
                                if(AdvActive && timerOff || end_forced)
                                {
                                    playerObjects[i].GetComponent<arena_crate_controller>().death_timer = 11;
                                    playerObjects[i].GetComponent<arena_crate_controller>().dying = true;
                                }

                                playerObjects[i].GetComponent<arena_crate_ai>().task = -1;
                                playerObjects[i].GetComponent<arena_crate_ai>().action = -1;
                            }
                        }
                        break;
                    default:
                        //Team Two Winz
                        for (int i = 3; i < 5; i++)
                        {
                            if (playerObjects[i])
                            {
                                playerObjects[i].GetComponent<arena_crate_controller>().isControllable = false;
                                playerObjects[i].GetComponent<arena_crate_controller>().Reset();
                                playerObjects[i].GetComponent<arena_crate_controller>().winning = true;

                                playerObjects[i].GetComponent<arena_crate_ai>().task = -1;
                                playerObjects[i].GetComponent<arena_crate_ai>().action = -1;
                            }
                        }

                        for (int i = 1; i < 3; i++)
                        {
                            if (playerObjects[i])
                            {
                                playerObjects[i].GetComponent<arena_crate_controller>().isControllable = false;

                                if (AdvActive && timerOff || end_forced)
                                {
                                    playerObjects[i].GetComponent<arena_crate_controller>().death_timer = 11;
                                    playerObjects[i].GetComponent<arena_crate_controller>().dying = true;
                                }

                                playerObjects[i].GetComponent<arena_crate_ai>().task = -1;
                                playerObjects[i].GetComponent<arena_crate_ai>().action = -1;
                            }
                        }
                        break;
                }
            }
        }



        if(won == 6)
        {
            gm_manager.fail_count++;
        }

        // A failure outside Arcade never starts the end countdown, so the fail menu takes over
        // instead.
        if(won != 6 || (won == 6 && ArcActive))
        {
            InvokeRepeating("Time_RoundEnd", 1.0f, 1.0f);
        }

        //Reset penguin (lol)
        if (ArenaType == 2)
        {
            GameObject emperor = GameObject.Find("penguin");
            emperor.GetComponent<penguin_script>().Reset(true);
        }
    }

    //Once the win condition is met, countdown to the end
    //and decide whether the player moves on or not.
    void Time_RoundEnd()
    {
        // Runs once a second. endtimer is counted down, and each step value triggers one stage of
        // the ending.
        endtimer--;

        if(endtimer == 5 && (won != 5 && won != 6) && !gameEnding && ArcActive)
        {
            gameEnding = true;
        }

        //I think General Mayhem crates would make this sound effect all wrong
        //since it takes a good while to get there, but who knows.
        if(endtimer == 4 && won == 6 && !gameEnding)
        {
            aud.clip = sfx_fail;
            aud.Play();

            //I don't know how the logic skipped forward
            //so that Arcade Survival is the only bracket
            //that loads the sounds properly.
            if(ArcActive)
            {
                gameEnding = true;
            }
        }

        //Small dance - although I changed how they work slightly.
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

        //Only do stuff when there's no player tie.
        if(endtimer == 4 && (won != 5) && !(won == 6) && !gameEnding)
        {
            bool goScore = false;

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


            goScore = gm_manager.DisplayScoreboard(won);

            if(goScore)
            {
                endtimer = 10;
                if(gm_manager.advItemType > 0)
                {
                    endtimer = 5;
                }
                gameEnding = true;
            }
        }

        // Tick 6 is reached only after the countdown was reset above 6, so this closes the
        // scoreboard on the way out.
        if(endtimer == 6 && gameEnding)
        {
            gm_manager.Scoreboard_End();
        }

        if(endtimer == 1)
        {
            roundEnding = true;
        }

        //Reset!
        if (endtimer == 0)
        {
            // Arcade hands progress to the manager at zero and keeps ticking into negative values
            // without resetting the arena.
            if(ArcActive) //Do nothing but wait for endtimer to hit -1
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
            else //Like the rest of the gamemodes
            {
                countdown_objects[4].SetActive(false);
                if(gameEnding)
                {
                    gm_manager.QuitArena();
                }
                else
                {
                    gm_manager.RoundTransition();

                    // A failed round wipes all scores before the next round.
                    if (won == 6)
                    {
                        //Stop if the failure state is reached in Adventure, which always has two clears.
                        gm_manager.ResetScore();
                    }

                    won = 0;
                    round_end = false;
                    gm_manager.FlushScoreboard();

                    //Remove all boxes.
                    crates = GameObject.FindGameObjectsWithTag("crate");
                    foreach (GameObject c in crates)
                    {
                        Destroy(c);
                    }

                    // Re-enables floors that were disabled during the round. This uses the list
                    // cached in Start, because FindGameObjectsWithTag would miss inactive floors.
                    foreach (GameObject floor in floors)
                    {
                        floor.SetActive(true);
                    }

                    wumpas = GameObject.FindGameObjectsWithTag("wumpa");
                    foreach (GameObject c in wumpas)
                    {
                        Destroy(c);
                    }

                    // Players are destroyed by tag, except the penguin, which also carries the
                    // Player tag and is only reset.
                    wumpas = GameObject.FindGameObjectsWithTag("Player");
                    foreach (GameObject c in wumpas)
                    {
                        if (c.name != "penguin")
                        {
                            Destroy(c);
                        }
                        else
                        {
                            c.GetComponent<penguin_script>().Reset(false);
                        }
                    }

                    wumpas = GameObject.FindGameObjectsWithTag("explosion");
                    foreach (GameObject c in wumpas)
                    {
                        Destroy(c);
                    }

                    //Remove all players.
                    for (int i = 1; i < players + 1; i++)
                    {
                        if (playerObjects[i])
                        {
                            Destroy(playerObjects[i]);
                            playerObjects[i] = null;
                        }
                    }

                    GameObject off = GameObject.Find("gimmick_manager");

                    if (off)
                    {
                        off.GetComponent<gimmick_manager>().Reset();
                    }

                    off = GameObject.Find("nitro_launcher");
                    if (off)
                    {
                        off.GetComponent<nitro_launcher>().Reset();
                    }

                    off = GameObject.Find("pinstripe_target");
                    if (off)
                    {
                        off.GetComponent<pinstripe_manager>().Reset();
                    }

                    //Reset everything but boxes.
                    passedRound = true;
                    round_end = false;
                    // Calling Start again re-runs the full round setup: player placement,
                    // modifiers, crate fill and countdown.
                    Start();
                }
            }
        }
    }

    void Time_RoundStart()
    {
        roundStartTimer--;
        Debug.Log("COUNTDOWN: " + roundStartTimer);
        // The countdown starts at 5 and ticks each second from 1s in. 4 is silent; 3, 2 and 1 show
        // a digit, drop a wumpa and play a line.
        if (roundStartTimer == 3)
        {
            aud.clip = char_info.ann_3;
            countdown_objects[0].SetActive(true);
            SpawnWumpa();
            aud.Play();
        }
        else if (roundStartTimer == 2)
        {
            aud.clip = char_info.ann_2;
            countdown_objects[1].SetActive(true);
            SpawnWumpa();
            aud.Play();
        }
        else if (roundStartTimer == 1)
        {
            aud.clip = char_info.ann_1;
            countdown_objects[2].SetActive(true);
            SpawnWumpa();
            aud.Play();
        }
        else if (roundStartTimer == 0)
        {
            // Setting -1 marks the round live, and Update only checks for wins from this point.
            roundStartTimer = -1;
            for (int i = 1; i < players + 1; i++)
            {
                if(playerObjects[i])
                {
                    playerObjects[i].GetComponent<arena_crate_controller>().GainControl();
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

    //Call to let the player restart the round if they
    //feel like it or something happened that made it hard to reset.
    public void RestartRound()
    {
        //Like losing, but doesn't disable controls.
        gm_manager.ResetScore();
        // Forces a failure with one tick left, so the next Time_RoundEnd reaches 0 and runs the
        // reset path.
        won = 6;
        endtimer = 1;

        roundEnding = true;

        InvokeRepeating("Time_RoundEnd", 1.0f, 1.0f);
        CancelInvoke("Time_RoundStart");
    }

    /// <summary>
    /// There is no bounds check. The type must be 0 to 5.
    /// </summary>
    public string Call_Mod(int type)
    {
        return Arc_Mods[type];
    }
}
