/*
 * Runs the character-select flow and the tournament results screen. CharSel_Ready counts human
 * confirmations, and once every local player is ready it starts FillSpots on a repeating timer.
 * Each FillSpots tick gives the next empty slot a CPU character, costume and prefab, and the final
 * tick saves options and either starts a battle or loads the arcade or adventure scene. The shared
 * state is in gm_manager arrays indexed by player number 1 to 4, in podium_models indexed by
 * player minus one, and in the ReadyPlayers counter that FillSpots advances. TourneyEndActivate
 * ranks final scores into places and raises each podium model to match.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public partial class menu_manager : MonoBehaviour
{
    /// <summary>
    /// Takes a 1-based player number and removes the podium model stored at index player-1, after
    /// setting a 0.5 s cooldown and playing the back sound.
    /// </summary>
    public void Costume_BackOut(int player)
    {
        cooldown = 0.5f;
        Play_Menu_Sound2();
        // Unity's object-to-bool check is false for both null and destroyed objects, so a second
        // back-out with no model skips Destroy.
        if (podium_models[player-1])
        {
            Destroy(podium_models[player - 1]);
        }
    }

    /// <summary>
    /// Marks one slot ready, then counts the ready flags for slots 1 through LocalPlayers. When the
    /// count reaches LocalPlayers, ReadyPlayers starts at the human count so FillSpots fills the
    /// slots after the humans. Example: with 2 humans and 2 CPUs, ticks fill slots 3 and 4, and the
    /// third tick takes FillSpots' finishing branch.
    /// </summary>
    public void CharSel_Ready(int type)
    {
        Play_Menu_Sound1();
        player_ready[type] = true;
        int ready_ten = 0;
        
        // Counting starts at index 1, so player_ready[0] never adds to ready_ten even if it is
        // set.
        for (int i = 1; i < LocalPlayers+1; i++)
        {
            if (player_ready[i])
            {
                ready_ten++;
            }
        }
        if (ready_ten == LocalPlayers)
        {
            // The flags are cleared before the timer starts, so the next visit to the screen
            // begins with nobody ready.
            ResetReady();
            ReadyPlayers = LocalPlayers;
            // Adventure ticks every 0.1 s instead of 0.5 s. FillSpots also makes no sound or
            // podium model in adventure, so only the data is filled there.
            if (!adventureActive)
            {
                InvokeRepeating("FillSpots", 0.5f, 0.5f);
            }
            else
            {
                InvokeRepeating("FillSpots", 0.1f, 0.1f);
            }
        }
        
    }
    /// <summary>
    /// Sets all three selection indices to 0, shows the sprite at random_icons index 10 in all
    /// seven icon slots, and sets the labels to the random choice. The second label gets a
    /// yellow-to-red gradient.
    /// </summary>
    void Clear_Arena_Select()
    {
        tourney_selection = 0;
        battle_level_selection = 0;
        battle_mode_selection = 0;
        for (int i = 0; i < 7; i++)
        {
            battle_screen_icons[i].GetComponent<SpriteRenderer>().sprite = arena_info.random_icons[10];
        }
        battle_screen_text[0].GetComponent<Text>().text = "RANDOM";
        battle_screen_text[1].GetComponent<Text>().text = "RANDOM";
        battle_screen_text[1].GetComponent<Gradient>().topColor = Color.yellow;
        battle_screen_text[1].GetComponent<Gradient>().bottomColor = Color.red;
        battle_screen_text[2].GetComponent<Text>().text = "Random arena from any type";
    }

    /// <summary>
    /// Clears every entry, including index 0, which the count in CharSel_Ready skips.
    /// </summary>
    void ResetReady()
    {
        for (int i = 0; i < player_ready.Length; i++)
        {
            player_ready[i] = false;
        }
    }

    /// <summary>
    /// Rebuilds the podium model for one player from that player's stored character and costume. It
    /// also refreshes gm_manager.playerPrefabs so it matches the model shown.
    /// </summary>
    public void Update_Podium_Prefab(int player)
    {
        GameObject podium = GameObject.Find("podium_" + player);
        GameObject cpu_pic = prefabs_players[0].prefab_crate[options_manager.costumes[0]];
        int ran = gm_manager.playerChars[player];

        gm_manager.playerChars[player] = ran;
        // Character numbers start at 1 and prefabs_players starts at 0, so character 3 reads
        // prefabs_players[2]. Only crate prefabs are used on the podium.
        cpu_pic = prefabs_players[ran - 1].prefab_crate[gm_manager.playerCostumes[player]];
        gm_manager.playerPrefabs[player] = prefabs_players[ran - 1].prefab_crate[gm_manager.playerCostumes[player]];
        if (podium_models[player - 1])
        {
            Destroy(podium_models[player - 1]);
        }
        // The model is parented to the scene object named "podium_" plus the player number, for
        // example podium_2 for player 2.
        podium_models[player - 1] = Instantiate(cpu_pic, podium.transform);
        // Resetting the local transform puts the model upright at podiumYoffset above the podium
        // origin at unit scale, whatever transform the prefab was saved with.
        podium_models[player - 1].transform.localRotation = Quaternion.identity;
        podium_models[player - 1].transform.localPosition = Vector3.zero + new Vector3(0, podiumYoffset, 0);
        podium_models[player - 1].GetComponent<podium_model>().Menu_Setup(player);
        podium_models[player - 1].transform.localScale = Vector3.one;
    }

    /// <summary>
    /// All five sound helpers share one AudioSource by swapping its clip and calling Play, so
    /// starting one sound cuts off any sound still playing.
    /// </summary>
    void Play_Error_Sound()
    {
        audio.clip = menuErrorSound;
        audio.Play();
    }
    void Play_Menu_Sound2()
    {
        audio.clip = menuSound2;
        audio.Play();
    }
    void Play_Menu_Sound1()
    {
        audio.clip = menuSound1;
        audio.Play();
    }
    void Play_Rand_EndSnd()
    {
        audio.clip = menuRandomizerEndSound;
        audio.Play();
    }
    void Play_Rand_StepSnd()
    {
        audio.clip = menuRandomizerStepSound;
        audio.Play();
    }

    /// <summary>
    /// Fills gm_manager.playerPrefabs for slots 1 to 4 from each slot's character and costume. The
    /// arena's game mode string decides which prefab family is used. Slots with character 0 are
    /// skipped, and a mode string that matches no branch leaves the slot's previous prefab in
    /// place.
    /// </summary>
    void LoadPrefabsIntoGamemode(bool mode)
    { //True == Others, false == Character Select
        for(int i = 1; i <= 4; i++)
        {
            int selected_char = gm_manager.playerChars[i];
            if (selected_char != 0)
            {
                // Passing true forces the crate family whatever the arena is. The empty, crate,
                // ring and mallet modes also use crate prefabs.
                if (mode || (arena_info.gamemode_by_build_index[arena] == string.Empty || arena_info.gamemode_by_build_index[arena] == "crate" || arena_info.gamemode_by_build_index[arena] == "ring" || arena_info.gamemode_by_build_index[arena] == "mallet"))
                {
                    gm_manager.playerPrefabs[i] = prefabs_players[selected_char - 1].prefab_crate[gm_manager.playerCostumes[i]];
                }
                else if (arena_info.gamemode_by_build_index[arena] == "balls")
                {
                    gm_manager.playerPrefabs[i] = prefabs_players[selected_char - 1].prefab_balls[gm_manager.playerCostumes[i]];
                }
                else if (arena_info.gamemode_by_build_index[arena] == "polar" || arena_info.gamemode_by_build_index[arena] == "dragon")
                {
                    // The dragon mode reuses the polar prefab family.
                    gm_manager.playerPrefabs[i] = prefabs_players[selected_char - 1].prefab_polar[gm_manager.playerCostumes[i]];
                }
                else if (arena_info.gamemode_by_build_index[arena] == "pogo")
                {
                    gm_manager.playerPrefabs[i] = prefabs_players[selected_char - 1].prefab_pogo[gm_manager.playerCostumes[i]];
                }
                else if (arena_info.gamemode_by_build_index[arena] == "rave")
                {
                    gm_manager.playerPrefabs[i] = prefabs_players[selected_char - 1].prefab_rave[gm_manager.playerCostumes[i]];
                }
            }
        }

    }

    /// <summary>
    /// Each tick while slots remain, ReadyPlayers is advanced and the new slot is given a CPU
    /// character, AI flag, costume, prefab and, outside adventure, a podium model. Once all
    /// LocalPlayers + cpu_count slots are full, later ticks run the finishing branch, which ends
    /// the repeat with CancelInvoke.
    /// </summary>
    void FillSpots()
    {
        int checkPlayers = LocalPlayers + cpu_count;
        if (ReadyPlayers < checkPlayers)
        {
            bool playSound = true;
            if (adventureActive)
            {
                playSound = false;
            }
            ReadyPlayers++;
            // Integer Random.Range excludes its maximum, so this rolls 1 to 12.
            int ran = Random.Range(1, 13); //12 characters
            // The reroll gives 1 to 8. It happens whenever either secret flag is false, or when
            // the first roll equals _8chy or _hurby.
            if (ran == (int)character_names._8chy || ran == (int)character_names._hurby || options_manager.secretChar_1_unlocked == false || options_manager.secretChar_2_unlocked == false)
            {
                ran = Random.Range(1, 9);
            }
            if (playSound)
            {
                // Picks any clip in podiumSpotsSounds, because the upper bound is excluded.
                audio.clip = podiumSpotsSounds[Random.Range(0, podiumSpotsSounds.Length)];
                audio.Play();
            }
            // In arcade, or when duplicates are off, the earlier roll is replaced. The pool is 1
            // to 8, plus 11 and 12 for unlocked secrets, minus characters already held by earlier
            // slots. Example: secrets locked, slots 1 and 2 hold 3 and 5, so the pool is
            // {1,2,4,6,7,8} and Random.Range(0,6) picks one entry.
            if (arcadeActive || !allowDupes)
            {
                List<int> charsIndex = new List<int> { 1, 2, 3, 4, 5, 6, 7, 8 };
                if (options_manager.secretChar_1_unlocked)
                {
                    charsIndex.Add(11);
                }
                if (options_manager.secretChar_2_unlocked)
                {
                    charsIndex.Add(12);
                }
                // ReadyPlayers was already advanced, so this checks only the slots before the one
                // being filled.
                for (int i = 1; i < ReadyPlayers; i++)
                {
                    if (charsIndex.Contains(gm_manager.playerChars[i]))
                    {
                        charsIndex.Remove(gm_manager.playerChars[i]);
                    }
                }
                var randomIndex = Random.Range(0, charsIndex.Count); //actually get a random number (actual ran)
                ran = charsIndex[randomIndex]; //Gets the value at the index
            }
            // The slot number and the podium number are the same, so slot N uses podium_N and
            // podium_models[N-1].
            int pl_num = ReadyPlayers;
            int pod_num = ReadyPlayers; 
            Debug.Log("setup prefabs " + pl_num);
            GameObject podium = GameObject.Find("podium_" + pod_num);
            GameObject cpu_pic = prefabs_players[0].prefab_crate[0];
            int ran2 = ran;
            gm_manager.playerChars[pl_num] = ran2;

            // Slots filled here are marked as AI, and TourneyEndActivate later checks this flag to
            // decide costume unlocks.
            gm_manager.playerAI[pl_num] = true;
            // Free battle picks a random costume from those unlocked in the chosen character's row
            // of costumes_unlocked. The list is indexed by costume slot across the length of the
            // chosen character's crate prefabs.
            if (!arcadeActive && !adventureActive)
            {
                int costume = 0;
                //Updated logic to check all normal costumes if they are not unlocked.
                List<int> availableCosutmes = new List<int>();
                for (int i = 0; i < prefabs_players[ran2-1].prefab_crate.Length; i++)
                {
                    if (options_manager.costumes_unlocked[ran2 - 1, i])
                    {
                      availableCosutmes.Add(i);
                    }
                }
                // This indexes the list of unlocked costumes, so at least one costume in that row
                // must be unlocked. An empty list would make the index invalid.
                costume = availableCosutmes[Random.Range(0, availableCosutmes.Count)];
                cpu_pic = prefabs_players[ran2 - 1].prefab_crate[costume];
                gm_manager.playerPrefabs[pl_num] = prefabs_players[ran2 - 1].prefab_crate[costume];
                gm_manager.playerCostumes[pl_num] = costume;
            }
            else
            {
                // Arcade and adventure CPUs use the costume stored for that character in
                // options_manager.costumes instead of a random one.
                cpu_pic = prefabs_players[ran2 - 1].prefab_crate[options_manager.costumes[ran2 - 1]];
                gm_manager.playerPrefabs[pl_num] = prefabs_players[ran2 - 1].prefab_crate[options_manager.costumes[ran2 - 1]];
                gm_manager.playerCostumes[pl_num] = options_manager.costumes[ran2 - 1];
            }
            // playSound is false only in adventure, so adventure slots get their character data
            // but no podium model.
            if (!playSound)
            { //Dirty fix - The podium models are first created with the args but every 0.1 s it still created the model of the character.
                return;
            }
            if (podium_models[pod_num-1])
            {
                Destroy(podium_models[pod_num - 1]);
            }
            
            podium_models[pod_num - 1] = Instantiate(cpu_pic, podium.transform);
            podium_models[pod_num - 1].transform.localRotation = Quaternion.identity;
            podium_models[pod_num - 1].transform.localPosition = Vector3.zero + new Vector3(0, podiumYoffset, 0);
            // Unlike Update_Podium_Prefab, CPU models get reference set to true before Menu_Setup
            // runs.
            podium_models[pod_num - 1].GetComponent<podium_model>().reference = true;
            podium_models[pod_num - 1].GetComponent<podium_model>().Menu_Setup(pl_num);
            podium_models[pod_num - 1].transform.localScale = Vector3.one;
        }
        else
        {
            // When IsLocal is set, the finishing tick destroys the scene object named
            // network_manager.
            if (IsLocal)
            {
                Destroy(GameObject.Find("network_manager"));
            }
            if (!adventureActive)
            {
                if (!arcadeActive)
                {
                    // Battle mode saves options and then loads prefabs with false, so the arena's
                    // mode string picks the prefab family now that every slot has a character.
                    action = 1; //Battle Mode - For both legacy and updated core code

                    option_saveload.Options_Saver();
                    LoadPrefabsIntoGamemode(false);
                    CancelInvoke("FillSpots");
                }
                else
                {
                    // advDelay makes arcade wait one extra tick after the last slot fills. The
                    // first finishing tick only sets the flag, and the second clears it, saves,
                    // loads and stops the repeat.
                    if (!advDelay)
                    {
                        advDelay = true;
                    }
                    else
                    {
                        advDelay = false;
                        option_saveload.Options_Saver();
                        ArcMenuActivate();
                        CharSel = false;
                        CancelInvoke("FillSpots");
                    }
                }
            }
            else
            {
                // Adventure uses the same two-tick delay, here 0.1 s, before loading the adventure
                // scene.
                if (!advDelay)
                {
                    advDelay = true;
                }
                else
                {
                    advDelay = false;
                    option_saveload.Options_Saver();
                    AdvMenuActivate(true);
                    CharSel = false;
                    CancelInvoke("FillSpots");
                }
            }
        }
    }
    /// <summary>
    /// Switches to arcade, puts the menu into its loading state and loads build index 0. The
    /// loading screen gets the old time_at_start, which is read before it is replaced with the
    /// current time as HH:mm.
    /// </summary>
    public void ArcMenuActivate()
    {
        GameObject network = GameObject.Find("network_manager");
        Destroy(network);
        arcMenuActive = true;
        IsLocal = true;
        menu = (int)menu_manager.Menu_Type.loading;
        gm_manager.arcActive = true;
        string t = gm_manager.time_at_start;
        LoadingScreenManager.LoadScene(0, t, arena_info.name_by_build_index[0]);
        gm_manager.Load_Starter();
        gm_manager.time_at_start = System.DateTime.Now.ToString("HH:mm");
    }

    /// <summary>
    /// Turns seconds into "MM:SS,CC" with hundredths. Example: 75.5 gives val 7550, min 7550/6000 =
    /// 1, sec 75 - 60 = 15, mil 7550 - 1500 - 6000 = 50, so the result is "01:15,50".
    /// </summary>
    private string TimeToString(float time)
    {
        float val = time * 100;
        string endString;
        int min = (int)val / (60 * 100);
        int sec = (int)(Mathf.Floor((val / 100)) - min * 60);
        int mil = (int)(Mathf.Floor(val) - sec * 100 - min * 60 * 100);
        // Each of the eight branches adds a "0" before any field below 10. Minutes above 99 print
        // all their digits.
        if (min > 9)
        {
            if (sec > 9)
            {
                if (mil > 9)
                {
                    endString = min + ":" + sec + "," + mil;
                }
                else
                {
                    endString = min + ":" + sec + ",0" + mil;
                }
            }
            else
            {
                if (mil > 9)
                {
                    endString = min + ":0" + sec + "," + mil;
                }
                else
                {
                    endString = min + ":0" + sec + ",0" + mil;
                }
            }
        }
        else
        {
            if (sec > 9)
            {
                if (mil > 9)
                {
                    endString = "0" + min + ":" + sec + "," + mil;
                }
                else
                {
                    endString = "0" + min + ":" + sec + ",0" + mil;
                }
            }
            else
            {
                if (mil > 9)
                {
                    endString = "0" + min + ":0" + sec + "," + mil;
                }
                else
                {
                    endString = "0" + min + ":0" + sec + ",0" + mil;
                }
            }
        }
        return endString;
    }

    /// <summary>
    /// Sets the game mode to crate and refreshes the item count only for a new game. It then loads
    /// build index 16, labelled WARP STAGE, with the same start-time handoff as ArcMenuActivate.
    /// </summary>
    public void AdvMenuActivate(bool newGame)
    {
        gm_manager.gamemode = "crate";
        if (newGame)
        {
            gm_manager.Update_ItemCount();
        }
        loadingStuff = true;
        string t = gm_manager.time_at_start;
        LoadingScreenManager.LoadScene(16, t, "WARP STAGE");
        gm_manager.Load_Starter();
        gm_manager.time_at_start = System.DateTime.Now.ToString("HH:mm");
    }

    /// <summary>
    /// Builds the tournament results screen. It may first unlock costume column 2 for the winners
    /// and then ranks scores into places in ending. Each podium is lowered by its place, a model is
    /// spawned on it, and win or defeat animations play for first and last place.
    /// </summary>
    public void TourneyEndActivate()
    {
        Menu_Transition(Menu_Type.main, Menu_Type.tourney_end);
        if (!gm_manager.isTeamBattle)
        {
            // Solo unlock needs player 1 to strictly outscore players 2, 3 and 4, with player 1
            // human and players 2 to 4 AI. Options are saved whenever this holds, even if the
            // costume was already unlocked.
            if (gm_manager.playerScore_tourney[1] > gm_manager.playerScore_tourney[2] && gm_manager.playerScore_tourney[1] > gm_manager.playerScore_tourney[3] && gm_manager.playerScore_tourney[1] > gm_manager.playerScore_tourney[4] && gm_manager.playerAI[1] == false && gm_manager.playerAI[2] == true && gm_manager.playerAI[3] == true && gm_manager.playerAI[4] == true)
            {
                int ch1 = gm_manager.playerChars[1];
                if(!options_manager.costumes_unlocked[ch1 - 1, 2])
                {
                    options_manager.costumes_unlocked[ch1 - 1, 2] = true;
                    gm_manager.PopUp((costume_info.name[ch1 - 1 , 2] + " COSTUME UNLOCKED!"), ch1 - 1, false, 7f);
                    announcer.GetComponent<menu_announcer>().Sound_Costume_Unlock();
                }
                option_saveload.Options_Saver();
            }
        }
        else
        {
            // Team unlock needs player 1 or player 2 to outscore both players 3 and 4, with
            // players 1 and 2 human and players 3 and 4 AI. Each human's character then gets
            // costume column 2.
            if ((gm_manager.playerScore_tourney[1] > gm_manager.playerScore_tourney[3] && gm_manager.playerScore_tourney[1] > gm_manager.playerScore_tourney[4]) || (gm_manager.playerScore_tourney[2] > gm_manager.playerScore_tourney[3] && gm_manager.playerScore_tourney[2] > gm_manager.playerScore_tourney[4]))
            {
                if (gm_manager.playerAI[1] == false && gm_manager.playerAI[2] == false && gm_manager.playerAI[3] == true && gm_manager.playerAI[4] == true)
                {
                    int ch1 = gm_manager.playerChars[1];
                    if (!options_manager.costumes_unlocked[ch1 - 1, 2])
                    {
                        options_manager.costumes_unlocked[ch1 - 1, 2] = true;
                        gm_manager.PopUp((costume_info.name[ch1 - 1, 2] + " COSTUME UNLOCKED!"), ch1 - 1, false, 7f);
                        announcer.GetComponent<menu_announcer>().Sound_Costume_Unlock();
                    }
                    int ch2 = gm_manager.playerChars[2];
                    if (!options_manager.costumes_unlocked[ch2 - 1, 2])
                    {
                        options_manager.costumes_unlocked[ch2 - 1, 2] = true;
                        gm_manager.PopUp((costume_info.name[ch2 - 1, 2] + " COSTUME UNLOCKED!"), ch2 - 1, false, 7f);
                        announcer.GetComponent<menu_announcer>().Sound_Costume_Unlock();
                    }
                    option_saveload.Options_Saver();
                }
            }
        }
        menu = 38;
        // ending[i] holds the place of player slot i+1, and 0 means not yet placed.
        int[] ending = new int[4];
        int count = 1;
        // With two players, the higher score gets place 1 and the other place 2, and a tie gives
        // both place 2.
        if (playerCount == 2)
        {
            if (gm_manager.playerScore_tourney[1] > gm_manager.playerScore_tourney[2])
            {
                ending[0] = 1;
                ending[1] = 2;
            }
            else if (gm_manager.playerScore_tourney[1] < gm_manager.playerScore_tourney[2])
            {
                ending[0] = 2;
                ending[1] = 1;
            }
            else
            {
                ending[0] = 2;
                ending[1] = 2;
            }

            // These moves run in order, so podium 0 takes podium 1's original position before
            // podium 1 moves to podium 2's.
            tourney_end_podiums[0].transform.localPosition = tourney_end_podiums[1].transform.localPosition;
            tourney_end_podiums[1].transform.localPosition = tourney_end_podiums[2].transform.localPosition;
            tourney_end_podiums[2].SetActive(false);
            tourney_end_podiums[3].SetActive(false);
            tourney_end_icons[2].SetActive(false);
            tourney_end_icons[3].SetActive(false);
            tourney_end_text[2].SetActive(false);
            tourney_end_text[3].SetActive(false);
        }
        else
        {
            // Scores are sorted ascending, so sortMe[k - (count-1)] is the count-th highest. Each
            // pass gives place count to the first unplaced slot with that score, and the flag
            // allows only one placement per pass. Example: scores 5,7,7 place slot 2 first, slot 3
            // second and slot 1 third, so tied scores get consecutive places in slot order.
            List<int> sortMe = new List<int>();
            for (int i = 1; i < playerCount + 1; i++)
            {
                sortMe.Add(gm_manager.playerScore_tourney[i]);
            }
            sortMe.Sort();
            int k = playerCount - 1;
            bool checkONLY1EQUALITY = false; //goofy code - deals with 2 == 2 (1st place)
            while (count < playerCount + 1)
            {
                for (int i = 1; i < playerCount + 1; i++)
                {
                    if (checkONLY1EQUALITY == false && gm_manager.playerScore_tourney[i] == sortMe[k - (count - 1)] && ending[i - 1] == 0)
                    {
                        ending[i - 1] = count;
                        count++;
                        checkONLY1EQUALITY = true;
                    }
                }
                checkONLY1EQUALITY = false;
            }

            if (playerCount == 4)
            {
                for (int i = 0; i < 4; i++)
                {
                    for (int j = 0; j < 4; j++)
                    {
                        if (ending[i] == ending[j])
                        {
                            ending[i] = ending[j];
                        }
                    }
                }

                int minValue = Mathf.Min(ending);
                int maxValue = Mathf.Max(ending);
                if (minValue == maxValue)
                {
                    //All Same Value
                    ending[1] = 4;
                    ending[2] = 4;
                    ending[3] = 4;
                    ending[4] = 4;
                }
                else
                {
                    if (minValue != 1)
                    {
                        //Swap to 1
                        for (int i = 0; i < 4; i++)
                        {
                            if (ending[i] == minValue)
                            {
                                ending[i] = 1;
                            }
                        }
                    }
                    if (maxValue != 4)
                    {
                        //Swap to 4
                        for (int i = 0; i < 4; i++)
                        {
                            if (ending[i] == maxValue)
                            {
                                ending[i] = 4;
                            }
                        }
                    }
                }
            }
        }

        //Handle 3 players here
        if (playerCount == 3)
        {
            // With three players, the fourth podium, icon and score text are hidden.
            tourney_end_podiums[3].SetActive(false);
            tourney_end_icons[3].SetActive(false);
            tourney_end_text[3].SetActive(false);

            if (ending[1] == ending[2])
            {
                //2 and 3 same
                if (ending[2] == ending[3])
                {
                    //All same
                    ending[1] = 3;
                    ending[2] = 3;
                    ending[3] = 3;
                }
                else
                {
                    //Determine which is better
                    if (ending[1] < ending[3])
                    {
                        //1 is better
                        ending[1] = 1;
                        ending[2] = 1;
                        ending[3] = 3;
                    }
                    else
                    {
                        //3 is better
                        ending[1] = 3;
                        ending[2] = 3;
                        ending[3] = 1;
                    }
                }
            }
            else if (ending[2] == ending[3])
            {
                //Determine Who is better
                if (ending[1] < ending[3])
                {
                    //1 is better
                    ending[1] = 1;
                    ending[2] = 3;
                    ending[3] = 3;
                }
                else
                {
                    //3 is better
                    ending[1] = 3;
                    ending[2] = 1;
                    ending[3] = 1;
                }
            }
        }

        // In team battle, slots 1 and 2 and slots 3 and 4 are paired. The partner copies the place
        // and hides its score text, and place 2 becomes 4. Example: [1,3,2,4] becomes [1,1,2,2]
        // and then [1,1,4,4].
        if (gm_manager.isTeamBattle)
        {
            tourney_end_text[1].SetActive(false);
            tourney_end_text[3].SetActive(false);
            ending[1] = ending[0];
            ending[3] = ending[2];
            for (int i = 0; i < 4; i++)
            {
                if (ending[i] == 2)
                {
                    ending[i] = 4;
                }
            }
        }

        // Vertical offsets indexed by place minus one: place 1 stays put, place 2 drops 60, place
        // 3 drops 110, and places 4 and 5 drop 165.
        float[] offsets = new float[]{
        0,
        -60,
        -110,
        -165,
        -165};

        // Passing true forces crate prefabs for every filled slot, and the loop below reads
        // arena_crate_controller from these models for their animations.
        LoadPrefabsIntoGamemode(true);
        for (int i = 0; i < playerCount; i++)
        {
            // Scores below 10 get a leading zero, so 7 shows as "07".
            if (gm_manager.playerScore_tourney[i+1] < 10)
            {
                tourney_end_text[i].GetComponent<Text>().text = "0" + gm_manager.playerScore_tourney[i + 1].ToString();
            }
            else
            {
                tourney_end_text[i].GetComponent<Text>().text = gm_manager.playerScore_tourney[i + 1].ToString();
            }
            tourney_end_text[i].GetComponent<Text>().color = options_manager.playerColors[i + 1];
            tourney_end_icons[i].GetComponent<SpriteRenderer>().sprite = char_info.GetIcon(gm_manager.playerChars[i + 1] - 1, gm_manager.playerCostumes[i + 1]);
            GameObject up_top = tourney_end_podiums[i];
            // Only the y of the anchored position changes. A podium in place 3, for example, is
            // lowered by 110.
            up_top.GetComponent<RectTransform>().anchoredPosition3D = new Vector3(up_top.GetComponent<RectTransform>().anchoredPosition3D.x, up_top.GetComponent<RectTransform>().anchoredPosition3D.y + offsets[ending[i] - 1], up_top.GetComponent<RectTransform>().anchoredPosition3D.z);
            UpdatePodiumBaseSingle(up_top, i + 1);
            // Setting transform.parent keeps the world position, so the local transform is reset
            // right after to seat the model at podiumYoffset.
            GameObject up_model = Instantiate(gm_manager.playerPrefabs[i + 1], up_top.transform.position, up_top.transform.rotation);
            up_model.transform.parent = up_top.transform;
            up_model.transform.localRotation = Quaternion.identity;
            up_model.transform.localPosition = new Vector3(0, podiumYoffset, 0);
            up_model.transform.localScale = Vector3.one;
            up_model.GetComponent<podium_model>().Menu_Setup(i + 1);
            Animation anime = up_model.GetComponent<Animation>();
            // First place plays the win clip at 0.8 speed and last place, equal to playerCount,
            // plays the dead clip at 0.75. Either one then calls CancelAnim, and middle places are
            // left alone.
            if (ending[i] == 1)
            {
                //Is first, play win animation
                anime.clip = up_model.GetComponent<arena_crate_controller>().winAnimation;
                if (anime.clip)
                {
                    anime[anime.clip.name].speed = 0.8f;
                    anime.Play();
                }
                up_model.GetComponent<podium_model>().CancelAnim();
            }
            else if (ending[i] == playerCount)
            {
                anime.clip = up_model.GetComponent<arena_crate_controller>().deadAnimation;
                if (anime.clip)
                {
                    anime[anime.clip.name].speed = 0.75f;
                    anime.Play();
                }
                up_model.GetComponent<podium_model>().CancelAnim();
            }
        }
        // Queue_Reset runs only after every podium model has been built from the current player
        // data.
        gm_manager.Queue_Reset();
    }

    /// <summary>
    /// Opens character select. It turns on one selector per local player, shows and arranges the
    /// podium bases and costume menus for the number of visible slots, shows secret characters only
    /// when unlocked, and then runs the menu transition.
    /// </summary>
    void CharSelActivate(Menu_Type menu_source)
    {
        menu = (int)Menu_Type.character;
        CharSel = true;
        cooldown = 0.25f;
        for (int i = 0; i < LocalPlayers; i++)
        {
            Selectors[i].SetActive(true);
            Selectors[i].GetComponent<selector>().isLocal = true;
        }

        // Arcade activates all four podium bases and uses the same four-wide layout as a four-slot
        // battle.
        if (arcadeActive)
        {
            for (int i = 0; i < 4; i++)
            {
                if (i > 4)
                {
                    podium_bases[i].SetActive(false);
                }
                else
                {
                    podium_bases[i].SetActive(true);
                }
            }
            podium_bases[0].transform.localPosition = new Vector3(-365, podium_bases[0].transform.localPosition.y, 170);
            podium_bases[1].transform.localPosition = new Vector3(-125, podium_bases[1].transform.localPosition.y, 170);
            podium_bases[2].transform.localPosition = new Vector3(125, podium_bases[2].transform.localPosition.y, 170);
            podium_bases[3].transform.localPosition = new Vector3(365, podium_bases[3].transform.localPosition.y, 170);

            costume_menus[0].transform.localPosition = new Vector3(-330, -100, 0);
            costume_menus[1].transform.localPosition = new Vector3(-110, -100, 0);
            costume_menus[2].transform.localPosition = new Vector3(110, -100, 0);
            costume_menus[3].transform.localPosition = new Vector3(330, -100, 0);
        }
        else
        {
            // The visible slot count is humans plus CPUs, or humans only in adventure. Bases from
            // that index up are hidden, so 2 slots leave bases 0 and 1 active.
            int hmm = LocalPlayers + cpu_count;
            if (adventureActive)
            {
                hmm = LocalPlayers;
            }
            for (int i = 0; i < 4; i++)
            {
                if (i > hmm - 1)
                {
                    podium_bases[i].SetActive(false);
                }
                else
                {
                    podium_bases[i].SetActive(true);
                }
            }
            // Three slots are spaced at -300, 0 and 300, with costume menus at -250, 0 and 250.
            if (hmm == 3)
            {
                podium_bases[0].transform.localPosition = new Vector3(-300, podium_bases[0].transform.localPosition.y, 170);
                podium_bases[1].transform.localPosition = new Vector3(0, podium_bases[1].transform.localPosition.y, 170);
                podium_bases[2].transform.localPosition = new Vector3(300, podium_bases[2].transform.localPosition.y, 170);

                costume_menus[0].transform.localPosition = new Vector3(-250, -100, 0);
                costume_menus[1].transform.localPosition = new Vector3(0, -100, 0);
                costume_menus[2].transform.localPosition = new Vector3(250, -100, 0);
            }
            else if (hmm == 2)
            {
                podium_bases[0].transform.localPosition = new Vector3(-200, podium_bases[0].transform.localPosition.y, 170);
                podium_bases[1].transform.localPosition = new Vector3(200, podium_bases[1].transform.localPosition.y, 170);

                costume_menus[0].transform.localPosition = new Vector3(-300, -100, 0);
                costume_menus[1].transform.localPosition = new Vector3(300, -100, 0);
            }
            else if (hmm >= 4)
            {
                podium_bases[0].transform.localPosition = new Vector3(-365, podium_bases[0].transform.localPosition.y, 170);
                podium_bases[1].transform.localPosition = new Vector3(-125, podium_bases[1].transform.localPosition.y, 170);
                podium_bases[2].transform.localPosition = new Vector3(125, podium_bases[2].transform.localPosition.y, 170);
                podium_bases[3].transform.localPosition = new Vector3(365, podium_bases[3].transform.localPosition.y, 170);

                costume_menus[0].transform.localPosition = new Vector3(-330, -100, 0);
                costume_menus[1].transform.localPosition = new Vector3(-110, -100, 0);
                costume_menus[2].transform.localPosition = new Vector3(110, -100, 0);
                costume_menus[3].transform.localPosition = new Vector3(330, -100, 0);
            }
            else
            {
                // Any other count centres bases 0 and 1 at x 0 and shows one centred costume menu.
                podium_bases[0].transform.localPosition = new Vector3(0, podium_bases[0].transform.localPosition.y, 170);
                podium_bases[1].transform.localPosition = new Vector3(0, podium_bases[1].transform.localPosition.y, 170);

                costume_menus[0].transform.localPosition = new Vector3(0, -100, 0);
            }
        }

        // Each secret character entry is shown only while its unlock flag is set, matching the
        // characters FillSpots can pick.
        if (options_manager.secretChar_1_unlocked)
        {
            char_select_secret1.SetActive(true);
        }
        else
        {
            char_select_secret1.SetActive(false);
        }

        if (options_manager.secretChar_2_unlocked)
        {
            char_select_secret2.SetActive(true);
        }
        else
        {
            char_select_secret2.SetActive(false);
        }

        // The transition runs last, after the layout and secret entries are set.
        Menu_Transition(menu_source, Menu_Type.character);
    }
}
