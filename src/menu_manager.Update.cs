/*
 * Drives the main-menu flow once per frame from player input, with the integer menu acting as the
 * current screen and selection as the highlighted option on it. Each frame passes a chain of gates
 * in order (quit countdown, one-shot scene load, forced intro stop, pending load, delayed menu
 * switch), and any of them can end the frame early. After that, a Jump1 press confirms the current
 * option through one large branch on menu, taunt1 backs out of character select, and UpdateMenu
 * refreshes the display. Once the shared cooldown has run out, the axes move the cursor or change
 * settings, or move each player's selector during character select. The chosen mode, arena,
 * players and options are kept in gm_manager, options_manager and option_saveload.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public partial class menu_manager : MonoBehaviour {

    // Update is called once per frame
    void Update() {

        // While endTimer runs, all other menu input is ignored; when it reaches zero with action 2
        // the application quits, otherwise the frame just ends.
        if(endTimer > 0f) {
            // Subtracting Time.deltaTime makes the countdown independent of frame rate, so the 2 s
            // set by either exit option ends after about two seconds at any frame rate.
            endTimer -= Time.deltaTime;
            if(endTimer <= 0f) {
                // Once endTimer is at or below zero this gate no longer applies, so on the next
                // frame input is read again unless the application has already quit.
                if(action == 2) {
                    Application.Quit();
                }
            }
            // Because this return comes before UpdateMenu and the cooldown countdown at the
            // bottom, both the menu display and the cooldown stay frozen while the timer runs.
            return;
        }

        // action 1 starts a scene load exactly once; loadingStuff latches so later frames skip
        // straight past the menu logic.
        if(!loadingStuff && action == 1) {
            // The options are saved through option_saveload before anything else on the load path
            // runs, while the menu's option values are still the ones the player just set.
            option_saveload.Options_Saver();
            // loadingStuff is set before the load is requested and is never cleared anywhere in
            // this method, so from here on the menu stays frozen for the life of this object.
            loadingStuff = true;
            // The gamemode must be set from the build index before Load_Starter runs, since arena
            // is used as a scene build index here.
            gm_manager.gamemode = arena_info.gamemode_by_build_index[arena];
            // The previous start time is read before it is overwritten below, so the loading
            // screen gets the old value and the new one is stamped afterwards.
            string timeAtStart = gm_manager.time_at_start;
            // LoadScene gets the build index, the previous start time and the arena's display name
            // looked up with that same index, so arena must be a real build index here and never
            // -1.
            LoadingScreenManager.LoadScene(arena, timeAtStart, arena_info.name_by_build_index[arena]);
            // Load_Starter is called after the load request, in the same frame, with
            // gm_manager.gamemode already set from the arena's build index above.
            gm_manager.Load_Starter();
            // The "HH:mm" format gives a 24-hour hour and minute, for example 14:05, which the
            // next load will pass on as its previous start time.
            gm_manager.time_at_start = System.DateTime.Now.ToString("HH:mm");
        }

        // A forced intro stop ends the frame before menuTimer, input, UpdateMenu and the cooldown
        // are handled, so nothing in the menu moves while it is set.
        if(intro_forced_stop) {
            return;
        }

        // After a load has started, every later frame returns here; the action 1 block above has
        // already been skipped by the same flag.
        if(loadingStuff) {
            return;
        }

        // menuTimer delays a menu switch; the target menu is applied only when the timer crosses
        // zero, and no input is read meanwhile.
        if(menuTimer > 0f) {
            // menuTimer counts down in seconds of frame time, in the same way as endTimer.
            menuTimer -= Time.deltaTime;
            if(menuTimer <= 0f) {
                // Menu_Set(menuTo) runs exactly once, on the frame the timer crosses zero; a timer
                // that is already at or below zero never reaches this call.
                Menu_Set(menuTo);
            }
            // This return also skips the cooldown countdown and UpdateMenu, so a pending switch
            // holds the whole menu still until it is applied.
            return;
        }

        // Confirm presses are handled here only outside the arcade, adventure and character-select
        // overlays, which run their own input.
        if(!arcMenuActive && !advMenuActive && !CharSel) {
            // GetButtonDown is true only on the frame the button goes down, so holding Jump1
            // confirms once and does not repeat.
            if(Input.GetButtonDown("Jump1")) {
                // The confirm sound plays for every press before the branch is chosen, so options
                // that reject the press play the error sound on top of it.
                Play_Menu_Sound1();
                // Cleared by branches that play an error sound or set their own selection, so
                // UpdateSelected at the end does not reset the cursor.
                bool canResetSpam = true;
                // The chain below is keyed on menu. A menu with no branch here, or a selection
                // with no case, still accepts the press, but only the sound plays and the final
                // UpdateSelected runs.
                if(menu == 1) {
                    //single
                    if (selection == 1) {
                        // Each mode entry sets exactly one of adventureActive, arcadeActive and
                        // tourneyActive, and the taunt1 back-out from character select reads these
                        // flags to decide which screen to return to.
                        adventureActive = true;
                        arcadeActive = false;
                        tourneyActive = false;
                        // Adventure always starts on arena 0 with no modifiers; all six modifier
                        // slots are emptied so nothing carries over from a previous mod battle.
                        menu = 18;
                        arena = 0;
                        modBattle = false;
                        gm_manager.isModBattle = false;
                        for(int i = 0; i < 6; i++) {
                            modifiers[i] = string.Empty;
                        }
                    }
                    //customization
                    else if(selection == 5) {
                        // Customization clears all three mode flags, so it runs as a plain battle.
                        // modBattle and gm_manager.isModBattle are left untouched here, so a
                        // mod-battle toggle set earlier in menu 17 stays in force.
                        tourneyActive = false;
                        adventureActive = false;
                        arcadeActive = false;
                        menu = 15;
                        // arena -1 means no arena chosen yet; it is resolved to a real build index
                        // in menu 36 or by the tourney queue.
                        arena = -1;
                        for(int i = 0; i < 6; i++) {
                            modifiers[i] = string.Empty;
                        }
                    }
                    //arcade
                    else if (selection == 2)
                    {
                        // Arcade clears gm_manager.timerOff so the match timer runs; the 60-second
                        // limit itself is set later, when menu 21 starts the run.
                        adventureActive = false;
                        arcadeActive = true;
                        tourneyActive = false;
                        modBattle = false;
                        gm_manager.timerOff = false;
                        gm_manager.isModBattle = false;
                        // Menu 20 is where arcade picks its difficulty, which also sets
                        // LocalPlayers and team mode before menu 21.
                        menu = 20;
                        arena = 0;
                        for(int i = 0; i < 6; i++) {
                            modifiers[i] = string.Empty;
                        }
                    }
                    //story
                    else if (selection == 3)
                    {
                        // The story option leaves menu at 1, so the press does nothing beyond the
                        // two sounds and the cursor stays where it is.
                        Play_Error_Sound();
                        canResetSpam = false;
                    }
                    //tourney
                    else if (selection == 4) {
                        // Tourney and customization both lead to menu 15 with arena -1. In menu
                        // 17, only tourneyActive decides whether arena select or the tourney queue
                        // opens next.
                        tourneyActive = true;
                        adventureActive = false;
                        arcadeActive = false;
                        modBattle = false;
                        gm_manager.isModBattle = false;
                        menu = 15;
                        arena = -1;
                        for(int i = 0; i < 6; i++) {
                            modifiers[i] = string.Empty;
                        }
                    }
                    //online
                    else if (selection == 6)
                    {
                        Play_Error_Sound();
                        canResetSpam = false;
                    }
                    //extras
                    else if (selection == 7)
                    {
                        // Extras opens menu 32, whose own back option saves the options and
                        // returns to menu 1.
                        menu = 32;
                    }
                    //options
                    else if (selection == 8)
                    {
                        // Menu 13 is the options list; its option 8 and its taunt1 back both lead
                        // back here to menu 1.
                        menu = 13;
                    }
                    //exit
                    else if (selection == 9)
                    {
                        // Quitting waits two seconds so the announcer's end line can play; the
                        // quit itself happens at the top of Update.
                        endTimer = 2f;
                        announcer.GetComponent<menu_announcer>().Sound_End_Line();
                        // action 2 is the value the endTimer gate checks to quit. It also blocks
                        // the taunt1 back-out from character select, which needs action 0.
                        action = 2;
                    }
                }
                else if (menu == 2)
                {
                    //join server
                    if (selection == 1)
                    {
                        // Joining leads to menu 10, where the highlighted option number becomes
                        // maxPlayers before character select opens.
                        menu = 10;
                    }
                    //create server
                    else if (selection == 2)
                    {
                        // Create leads to menu 4, whose only forward option is 2 (menu 5); any
                        // other option there goes back to menu 2.
                        menu = 4;
                    }
                    //cancel
                    else if (selection == 3)
                    {
                        menu = 1;
                    }
                }
                else if (menu == 4)
                {
                    //setup
                    if (selection == 2)
                    {
                        // Only selection 2 moves forward from menu 4; every other option falls
                        // through to the else branch below.
                        menu = 5;
                    }
                    else
                    {
                        menu = 2;
                    }
                }
                //cancel on connecting/server selected/controllers selected/trophies
                else if (menu == 5 || menu == 6 || menu == 8 || menu == 11 || menu == 3 || menu == 12)
                {
                    menu = 2;
                    // Every cancel from these menus drops any open network session before
                    // returning to menu 2.
                    Network.Disconnect();
                }
                //lan game selection
                else if (menu == 7)
                {
                    //refresh servers (NYI)
                    if (selection == 2) { }
                    //exit
                    else if (selection == 3)
                    {
                        // Leaving the LAN list also drops the network session, in the same way as
                        // the cancel menus above.
                        menu = 2;
                        Network.Disconnect();
                    }
                }
                //view connected servers
                else if (menu == 9)
                {
                    // Confirming anywhere in menu 9 leads to menu 12, which is one of the cancel
                    // menus that return to 2 and disconnect.
                    menu = 12;
                }
                //amount of players local on client
                else if (menu == 10)
                {
                    // Both counters are set to 1 for a network client: one local player, who is
                    // slot 1. The non-local character-select input reads LocalPlayer to pick the
                    // selector and podium slot.
                    LocalPlayers = 1;
                    LocalPlayer = 1;
                    // On this path the selection number itself becomes the player cap, so the
                    // menu's option order must match player counts.
                    maxPlayers = selection;
                    // CharSelActivate opens character select from the main layout; isLocal is
                    // cleared after it in the same frame, so the non-local input branch takes over
                    // once CharSel is set.
                    CharSelActivate(Menu_Type.main);
                    gm_manager.isLocal = false;
                }
                else if (menu == 13)
                {
                    //video options
                    if (selection == 1)
                    {
                        // Video options are adjusted with left and right in the menu 30 handling
                        // further down; confirm or back leaves them.
                        menu = 30;
                    }
                    //audio options
                    else if (selection == 2)
                    {
                        // Audio options are adjusted in the menu 31 handling further down; leaving
                        // rebuilds the effects volume and saves.
                        menu = 31;
                    }
                    //controls
                    else if (selection == 3) {
                        Play_Error_Sound();
                        canResetSpam = false;
                    }
                    //other options
                    else if (selection == 4)
                    {
                        menu = 40;
                    }
                    //save & load
                    else if (selection == 7)
                    {
                        // The current profile's options are saved first, then UnlockDefaults and
                        // Load_Temp_Saves(false) run, and only then does the profile list in menu
                        // 46 open.
                        option_saveload.Options_Saver();
                        UnlockDefaults();
                        Load_Temp_Saves(false);
                        menu = 46;
                    }
                    //customization
                    else if (selection == 5)
                    {
                        menu = 25;
                    }
                    //change name
                    else if (selection == 6)
                    {
                        //initial setup
                        input_player1.text = options_manager.username;
                        input_player2.text = options_manager.username_player2;
                        name_input_objects.SetActive(true);
                        // Menu 14 handles both confirming and backing out of name entry, and both
                        // paths hide name_input_objects again.
                        menu = 14;
                    }
                    //back
                    else if (selection == 8)
                    {
                        menu = 1;
                    }
                }
                else if (menu == 14)
                {
                    //dont click out if typing
                    if((input_player1.isFocused || input_player2.isFocused) && Input.inputString != string.Empty) {
                        // Confirm pressed while a name field has focus and text was typed is
                        // treated as typing; the click sound is stopped and the menu stays open.
                        audio.Stop();
                        // Returning here ends Update at once, so UpdateSelected, UpdateMenu and
                        // the cooldown countdown are all skipped for this frame.
                        return;
                    }
                    //enter name
                    name_input_objects.SetActive(false);
                    // The names are copied from the fields and saved through option_saveload at
                    // once, so a new profile created in menu 24 or 46 gets its names stored here.
                    options_manager.username = input_player1.text;
                    options_manager.username_player2 = input_player2.text;
                    option_saveload.Options_Saver();
                    menu = 1;
                    // The cursor lands on option 5 of the main grid and UpdateSelection shows it.
                    // canResetSpam is cleared below so UpdateSelected does not move it again.
                    selection = 5;
                    UpdateSelection();
                    canResetSpam = false;
                    // The easter-egg check runs before the holiday snow and music refresh, so
                    // anything it changes in the options is shown at once.
                    EasterEggCheck();
                    // holiday_snow simply mirrors options_manager.holidayMode. The same
                    // snow-then-UpdateMusic refresh runs wherever a screen that can change that
                    // flag, or load it, is left.
                    if (options_manager.holidayMode) {
                        holiday_snow.SetActive(true);
                    } else {
                        holiday_snow.SetActive(false);
                    }
                    music_manager.GetComponent<music_main_menu>().UpdateMusic();
                }
                //customization selection
                else if (menu == 15)
                {
                    // Menu 17 is the battle setup screen; the arena select screen is cleared
                    // before it opens.
                    menu = 17;
                    Clear_Arena_Select();
                    // Player slot 1 starts as a human every time; it becomes AI-driven only when
                    // the CPU count is raised to four in menu 17.
                    gm_manager.playerAI[1] = false;
                    // Options in menu 15 are offset by two: selection 3 gives one local player,
                    // selection 6 gives four. cpu_count fills the rest of four slots, e.g.
                    // selection 4 gives 2 local and 2 CPU.
                    LocalPlayers = selection - 2;
                    cpu_count = 4 - LocalPlayers;
                }
                else if (menu == 16)
                {
                    // Leaving the credits screen (menu 16) cancels the audience through
                    // main_menu_audience and plays the transition back to the main layout.
                    menu_audience.GetComponent<main_menu_audience>().CancelAll();
                    menu = 1;
                    Menu_Transition(Menu_Type.credits, Menu_Type.main);
                }
                //arena battle setup
                else if (menu == 17)
                {
                    // Four CPUs happens only with one local player whose slot is AI-driven; one
                    // CPU is dropped here before the match count is set.
                    if(cpu_count == 4) {
                        cpu_count--;
                    }
                    // The quarter-second cooldown blocks axis input on the next screen, so a stick
                    // still held from menu 17 does not move the arena or tourney cursor at once.
                    cooldown = 0.25f;
                    //single
                    if (!tourneyActive)
                    {
                        Clear_Arena_Select();
                        Menu_Transition(Menu_Type.main, Menu_Type.arena_select);
                        // Menu 36 reads battle_mode_selection and battle_level_selection, which
                        // the axes change, when the next confirm arrives.
                        menu = 36;
                    }
                    //tourney
                    else
                    {
                        Clear_Arena_Select();
                        Menu_Transition(Menu_Type.main, Menu_Type.tourney);
                        // The five tourney slots start as the random icon until a mode is picked.
                        for (int i = 0; i < 5; i++)
                        {
                            //update it to have rand sprite
                            tourney_screen_icons[i].GetComponent<SpriteRenderer>().sprite = arena_info.random_icons[10];
                        }
                        // The header shows the same text the tourney screen uses when
                        // tourney_selection is 0.
                        tourney_screen_text[0].GetComponent<Text>().text = "< RANDOM ARENAS >";
                        // Menu 37 chooses how the five-arena tourney queue is filled.
                        menu = 37;
                    }
                    IsLocal = true;
                    // A fresh five-slot playerChars array is created for every battle. Character
                    // select writes slots 1 to LocalPlayers, and nothing in this method writes
                    // slot 0.
                    gm_manager.playerChars = new int[5];
                    gm_manager.isLocal = true;
                    // difficulty is an index into diff_names, changed by setting 3 of menu 17
                    // within 0 to diff_names.Length - 1.
                    gm_manager.skill = difficulty;
                    // The match holds local plus CPU players, e.g. 2 local and 1 CPU makes a
                    // 3-player match.
                    gm_manager.playerCount = LocalPlayers + cpu_count;
                    // score_limit is the value set by row 1 of menu 17, which always stays between
                    // 1 and 100.
                    gm_manager.score_limit = score_limit;
                }
                //adventure mode selection
                else if (menu == 18)
                {
                    //input seed
                    if(selection == 4) {
                        //input seed numeric
                        gm_manager.adv_rand_seed = UnityEngine.Random.Range(0, 9999);
                        input_single.text = gm_manager.adv_rand_seed.ToString();
                        // Nine characters hold at most 999999999, which fits in an int; with
                        // IntegerNumber content the field accepts only a number, with an optional
                        // minus sign.
                        input_single.characterLimit = 9;
                        input_single.contentType = InputField.ContentType.IntegerNumber;
                        single_input_objects.SetActive(true);
                        // Menu 42 is the seed entry; confirming it moves on to menu 19, where solo
                        // or team is chosen.
                        menu = 42;
                    }
                    //continue
                    else if(selection == 5) {
                        // Load_Setter returns false when there is no adventure save to continue,
                        // which gives an error sound instead.
                        bool loaded = gm_manager.Load_Setter();
                        if(loaded) {
                            advMenuActive = true;
                            // Team mode is restored from the save first, and LocalPlayers is
                            // chosen from it below.
                            IsTeamBattle = gm_manager.isTeamBattle;
                            int spec = 0;
                            // Slots 1 to 4 are rebuilt from saved character numbers, which are
                            // 1-based, so spec is the 0-based character index used for prefabs and
                            // costumes.
                            for(int i = 1; i < 5; i++) {
                                spec = gm_manager.playerChars[i] - 1;
                                // The prefab and costume come from the costume saved for that
                                // character in options_manager, read at the moment of resuming.
                                gm_manager.playerPrefabs[i] = prefabs_players[spec].prefab_crate[options_manager.costumes[spec]];
                                gm_manager.playerCostumes[i] = options_manager.costumes[spec];
                            }
                            // A resumed adventure always uses the crate gamemode on arena 0, in
                            // the menu's field and in gm_manager alike.
                            gm_manager.gamemode = "crate";
                            arena = 0;
                            gm_manager.arena = 0;
                            // Team adventure saves resume with two local players, solo saves with
                            // one.
                            if (!IsTeamBattle) {
                                LocalPlayers = 1;
                            } else {
                                LocalPlayers = 2;
                            }
                            // AdvMenuActivate(false) takes over from here; menu itself is not
                            // changed on this path.
                            AdvMenuActivate(false);
                        }
                        else {
                            Play_Error_Sound();
                        }
                    }
                }
                //adventure mode team setup
                else if (menu == 19)
                {
                    // Only options 4 (solo) and 5 (team) start adventure; other selections do
                    // nothing here.
                    if (selection == 4 || selection == 5)
                    {
                        // A fresh playerChars array is created before character select fills it
                        // for the new run.
                        gm_manager.playerChars = new int[5];
                        if (selection == 5)
                        {
                            LocalPlayers = 2;
                            IsTeamBattle = true;
                            gm_manager.isTeamBattle = true;
                            // Team mode uses two humans and two CPUs and solo uses one human and
                            // three CPUs, so both come to the four players set below.
                            cpu_count = 2;
                        } else {
                            LocalPlayers = 1;
                            IsTeamBattle = false;
                            gm_manager.isTeamBattle = false;
                            cpu_count = 3;
                        }
                        IsLocal = true;
                        gm_manager.isLocal = true;
                        // Skill follows the number of local players, 1 solo or 2 team; the clamp
                        // keeps it within 0 to 2.
                        gm_manager.skill = Mathf.Clamp(LocalPlayers,0,2);
                        // Adventure always runs four players and a score limit of 3, whatever the
                        // solo or team choice.
                        gm_manager.playerCount = 4;
                        gm_manager.score_limit = 3;
                        gm_manager.advActive = true;
                        gm_manager.gamemode = "crate";
                        arena = 0;
                        gm_manager.arena = 0;
                        // Character select opens from the main layout. adventureActive is still
                        // set from menu 1, and the back-out reads it to return to menu 19.
                        CharSelActivate(Menu_Type.main);
                    }
                }
                //arcade mode difficulty selection
                else if (menu == 20)
                {
                    //normal
                    if (selection == 4)
                    {
                        // Normal and gauntlet differ in difficulty, local players and team mode.
                        // Both move on to menu 21 and refresh its label text through UpdateLBText.
                        difficulty = 1;
                        LocalPlayers = 1;
                        IsTeamBattle = false;
                        gm_manager.isTeamBattle = false;
                        menu = 21;
                        UpdateLBText();
                    }
                    //gauntlet
                    else if (selection == 5)
                    {
                        difficulty = 2;
                        LocalPlayers = 2;
                        IsTeamBattle = true;
                        gm_manager.isTeamBattle = true;
                        menu = 21;
                        UpdateLBText();
                    }
                }
                else if (menu == 21)
                {
                    //start
                    if (selection >= 2 && selection <= 3)
                    {
                        // Options 2 and 3 both start the run; option 2 is short and option 3 is
                        // endurance, and any other option in menu 21 does nothing here.
                        IsLocal = true;
                        gm_manager.playerChars = new int[5];
                        gm_manager.isLocal = true;
                        // Arcade sets skill to -1 and always runs four players, one round, 60
                        // seconds, with instaFail on.
                        gm_manager.skill = -1;
                        gm_manager.playerCount = 4;
                        gm_manager.score_limit = 1;
                        gm_manager.time_limit = 60;
                        gm_manager.arcActive = true;
                        gm_manager.instaFail = true;
                        // arc_coop copies the team flag chosen in menu 20, so gauntlet runs co-op
                        // and normal runs solo.
                        gm_manager.arc_coop = IsTeamBattle;
                        //short
                        if (selection == 2)
                        {
                            gm_manager.arc_mode = "short";
                        } else
                        {
                            gm_manager.arc_mode = "endurance";
                        }
                        // arena -1 here leaves the arena to arcade mode after the load.
                        arena = -1;
                        if (!IsTeamBattle)
                        {
                            // Solo arcade fills three CPU slots and co-op fills two, so both add
                            // up to the four players set above.
                            cpu_count = 3;
                        }
                        else
                        {
                            cpu_count = 2;
                        }
                        CharSelActivate(Menu_Type.main);
                        // UpdateLBText runs again after character select has been opened.
                        UpdateLBText();
                    }
                }
                //costume cat menu
                else if (menu == 22)
                {
                    //normal character
                    if (selection <= 6)
                    {
                        // cust_char_sel is 1-based like selection 1 to 6, and index selection - 1
                        // picks that character's prefab list and saved costume.
                        cust_char_sel = selection;
                        GameObject newPod = prefabs_players[0].prefab_crate[0];
                        // cust_cost_sel is 1-based as well, so a saved costume index of 0 is shown
                        // as 1.
                        cust_cost_sel = options_manager.costumes[selection - 1] + 1;
                        // The costume menu's range is set to the costume count of this character,
                        // e.g. 4 prefabs gives choices 1 to 4.
                        maxSelection[menu + 1] = prefabs_players[selection - 1].prefab_crate.Length;
                        // The podium shows the costume currently saved for this character, not the
                        // one under a cursor.
                        newPod = prefabs_players[selection - 1].prefab_crate[options_manager.costumes[selection - 1]];
                        GameObject target_pod = main_podium;
                        // Any model already on the podium is destroyed before the new one is
                        // spawned, so only one shows at a time.
                        if (target_pod.transform.GetChild(0))
                        {
                            Destroy(target_pod.transform.GetChild(0).gameObject);
                        }
                        GameObject inst_pod = Instantiate(newPod, target_pod.transform.position, target_pod.transform.rotation);
                        // Parent is set after Instantiate, so the model keeps its world pose until
                        // localPosition sets the Y offset.
                        inst_pod.transform.parent = target_pod.transform;
                        inst_pod.transform.localPosition = new Vector3(0, podiumYoffset, 0);
                        // Menu_Setup(1) is used for every preview, which is the same argument
                        // character select passes for player slot 1.
                        inst_pod.GetComponent<podium_model>().Menu_Setup(1);
                        // Menu 23 reads cust_char_sel to decide which character's costumes the
                        // cursor walks through.
                        menu = 23;
                    }
                    //go secret characters menu
                    else if (selection == 7)
                    {
                        //unlockable characters
                        if (options_manager.secretChar_1_unlocked)
                        {
                            //all char
                            if (options_manager.secretChar_2_unlocked)
                            {
                                // maxSelection[47] is also the number of the back option, so it is
                                // one more than the entries before it. With both secrets unlocked,
                                // entries 1 to 6 come before back at 7; with one unlocked, 1 to 5
                                // with back at 6; with none, 1 to 4 with back at 5.
                                maxSelection[47] = 7;
                            }
                            //neal only
                            else
                            {
                                maxSelection[47] = 6;
                            }
                        }
                        else
                        {
                            if (options_manager.secretChar_2_unlocked)
                            {
                                maxSelection[47] = 6;
                            }
                            else
                            {
                                maxSelection[47] = 5;
                            }
                        }
                        // Menu 47 lists the secret characters, with its last option leading back
                        // to 22.
                        menu = 47;
                    }
                    //exit , doing the thing!
                    else if(selection == 8) {
                        // Leaving the costume menu resets both selection trackers and saves the
                        // options, then returns to extras (menu 32).
                        menu = 32;
                        cust_char_sel = 0;
                        cust_cost_sel = 0;
                        option_saveload.Options_Saver();
                    }
                }
                //secret chars select
                else if (menu == 47)
                {
                    //character is unlocked or partner model, continue selection
                    if (selection <= maxSelection[47] - 1)
                    {
                        //clicked on partner model.
                        if(selection == 3 || selection == 4) {
                            Play_Error_Sound();
                            canResetSpam = false;
                            // This return ends Update at once, before UpdateSelected, UpdateMenu
                            // and the cooldown countdown run for this frame.
                            return;
                        }
                        else {
                            //grubby + crest swap
                            int special = selection;
                            // With only the second secret character unlocked, entry 5 shows that
                            // character, which is stored at index 6.
                            if(selection == 5 && options_manager.secretChar_2_unlocked && !options_manager.secretChar_1_unlocked) {
                                special = 6;
                            }
                            // Secret characters are numbered after the six regular ones: entry 1
                            // is character 7 at index 6, entry 6 is character 12 at index 11.
                            cust_char_sel = special + 6;
                            GameObject newPod = prefabs_players[0].prefab_crate[0];
                            cust_cost_sel = options_manager.costumes[special + 5] + 1;
                            // maxSelection[23] limits the costume cursor to this secret
                            // character's costume count, as menu + 1 does in the regular branch.
                            maxSelection[23] = prefabs_players[special + 5].prefab_crate.Length;
                            newPod = prefabs_players[special + 5].prefab_crate[options_manager.costumes[special + 5]];
                            GameObject target_pod = main_podium;
                            if (target_pod.transform.GetChild(0))
                            {
                                Destroy(target_pod.transform.GetChild(0).gameObject);
                            }
                            GameObject inst_pod = Instantiate(newPod, target_pod.transform.position, target_pod.transform.rotation);
                            inst_pod.transform.parent = target_pod.transform;
                            inst_pod.transform.localPosition = new Vector3(0, podiumYoffset, 0);
                            inst_pod.GetComponent<podium_model>().Menu_Setup(1);
                            // The costume menu opens with the podium already showing the saved
                            // costume.
                            menu = 23;
                        }
                    }
                    //go back
                    else if (selection == maxSelection[47]) {
                        //back!
                        menu = 22;
                    }
                }
                //costume select
                else if (menu == 23)
                {
                    //can we select the costume?
                    if (options_manager.costumes_unlocked[cust_char_sel-1, selection-1])
                    {
                        // Costume indexes stored in options_manager are 0-based, so cursor 1
                        // stores 0. A costume is applied only when costumes_unlocked holds true
                        // for that character and costume pair.
                        options_manager.costumes[cust_char_sel-1] = selection-1;
                        // A second confirm sound plays here on top of the one played at the start
                        // of the press.
                        Play_Menu_Sound1();
                        //regular character select
                        if(cust_char_sel < 7) {
                            menu = 22;
                        }
                        //secret character select
                        else {
                            menu = 47;
                        }
                        cust_char_sel = 0;
                        cust_cost_sel = 0;
                        // Saving happens only when the costume is accepted, never on the error
                        // path.
                        option_saveload.Options_Saver();
                    }
                    //can not!
                    else
                    {
                        // A locked costume leaves menu 23 open with the cursor and podium as they
                        // are.
                        Play_Error_Sound();
                    }
                }
                else if (menu == 24)
                {
                    //save files
                    if (selection < 6)
                    {
                        //ID is profile 1-5
                        options_manager.profile_ID = selection - 1;
                        Play_Menu_Sound1();
                        // Options_Loader returns false when the profile has no save, and that path
                        // starts a new profile by asking for names.
                        bool loadSave = option_saveload.Options_Loader();
                        if (!loadSave)
                        {
                            //create new save file
                            menu_model.GetComponent<menu_spawner_main>().Spawn_Model();
                            menu_model.GetComponent<menu_spawner_main>().EnterFixer();
                            UpdatePodiumBases();
                            //ask to change name on new profile
                            input_player1.text = options_manager.username;
                            input_player2.text = options_manager.username_player2;
                            name_input_objects.SetActive(true);
                            menu = 14;
                        }
                        else
                        {
                            //edge case compat for before option version was stored in files, fixed anyway!
                            if (options_manager.holidayMode) {
                                // For a loaded profile, snow and music are refreshed from its
                                // options before the model is spawned and the podium bases are
                                // updated.
                                holiday_snow.SetActive(true);
                            } else {
                                holiday_snow.SetActive(false);
                            }
                            music_manager.GetComponent<music_main_menu>().UpdateMusic();
                            menu_model.GetComponent<menu_spawner_main>().Spawn_Model();
                            menu_model.GetComponent<menu_spawner_main>().OnEnable();
                            UpdatePodiumBases();
                            // A loaded profile lands on the main grid with the cursor on 5, as
                            // after name entry.
                            menu = 1;
                            selection = 5;
                            UpdateSelection();
                            canResetSpam = false;
                            // Volumes are rebuilt from the loaded profile; base levels 0.4 for
                            // effects, 0.2 for music and 0.75 for announcer are scaled by master
                            // and channel volume.
                            audio.volume = 0.4f * options_manager.masterVolume * options_manager.sfxVolume;
                            // GameObject.Find needs an object named exactly music_manager that
                            // carries an AudioSource, because the next line reads that component
                            // directly.
                            GameObject mus_man = GameObject.Find("music_manager");
                            mus_man.GetComponent<AudioSource>().volume = 0.2f * options_manager.masterVolume * options_manager.musicVolume;
                            announcer.GetComponent<AudioSource>().volume = 0.75f * options_manager.masterVolume * options_manager.announcerVolume;
                            // CheckVolume lets the audience object pick up the volumes just
                            // loaded.
                            menu_audience.GetComponent<main_menu_audience>().CheckVolume();
                        }
                    }
                    //delete save files
                    else if (selection == 6)
                    {
                        // Menu 45 deletes a profile; where it returns afterwards depends on
                        // profile_ID.
                        menu = 45;
                    }
                    //exit
                    else if (selection == 7)
                    {
                        // This exit works the same as the main-menu exit: a two-second wait, the
                        // announcer line, then the quit through action 2.
                        endTimer = 2f;
                        announcer.GetComponent<menu_announcer>().Sound_End_Line();
                        action = 2;
                    }
                }
                //cat cust selected
                else if (menu == 25)
                {
                    //cancel
                    if (selection == 5)
                    {
                        // Leaving the player list of the customization screen saves the edited
                        // colours and refreshes the podium bases.
                        menu = 13;
                        option_saveload.Options_Saver();
                        UpdatePodiumBases();
                    }
                    //SELECT PLAYER
                    else
                    {
                        // playerSelected is the raw menu index 1 to 4 and is used directly as the
                        // playerColors index in the colour editor.
                        playerSelected = selection;
                        // UpdateMaterial runs with playerSelected already set, before the colour
                        // editor in menu 26 opens.
                        menu_model.GetComponent<menu_spawner_main>().UpdateMaterial();
                        menu = 26;
                    }
                }
                //RGB change on selected player
                else if (menu == 26)
                {
                    //cancel
                    if (selection == 4)
                    {
                        // Option 4 of the colour editor is the way out; options 1 to 3 are the
                        // red, green and blue channels changed by left and right.
                        menu = 25;
                    }
                }
                else if (menu == 30 || menu == 31)
                {
                    //cancel
                    menu = 13;
                    // The effects volume is rebuilt from master and sfx on leaving, because the
                    // voice and announcer rows set audio.volume to their own channel while
                    // previewing.
                    audio.volume = 0.4f * options_manager.masterVolume * options_manager.sfxVolume;
                    option_saveload.Options_Saver();
                }
                else if(menu == 32) {
                    //costumes
                    if(selection == 1) {
                        // Menu 22 is the costume character list, opened from extras.
                        menu = 22;
                    }
                    //boosts
                    else if(selection == 2) {
                        Play_Error_Sound();
                        canResetSpam = false;
                    }
                    //prefs
                    else if(selection == 3) {
                        // Menu 33 chooses which preference slot to edit.
                        menu = 33;
                    }
                    //trophies
                    else if(selection == 4) {
                        // Menu 50 begins the trophies flow, which continues through 51 to the
                        // modifier menu.
                        menu = 50;
                    }
                    //enter cutscene story select
                    else if(selection == 5) {
                        // Menu 49 leads to the cutscene load or back to extras.
                        menu = 49;
                    }
                    //credits
                    else if(selection == 6) {
                        Menu_Transition(Menu_Type.main, Menu_Type.credits);
                        // Credits take no axis input; confirm or back there returns to menu 1.
                        menu = 16;
                    }
                    //go back
                    else if(selection == 7) {
                        menu = 1;
                        // Going back from extras saves the options before showing the main grid.
                        option_saveload.Options_Saver();
                    }
                }
                else if(menu == 33) {
                    // Options below 7 pick a preference slot, and anything from 7 up is the back
                    // option.
                    if(selection < 7) {
                        // Options 3 to 6 map to preference slots 0 to 3.
                        pref_char_sel = selection - 3;
                        menu = 34;
                    }
                    //back
                    else {
                        menu = 32;
                        option_saveload.Options_Saver();
                    }
                }
                else if(menu == 34) {
                    //erase
                    if(selection == 1) {
                        // Erase stores -1, and the next check also runs for selection 1, so the
                        // slot ends up as -1 + ... = selection - 2 = -1 either way.
                        options_manager.pref_chars[pref_char_sel] = -1;
                        option_saveload.Options_Saver();
                        menu = 32;
                    }
                    // Options 2 to 7 store characters 0 to 5; higher options open the secret
                    // character list.
                    if(selection < 8) {
                        options_manager.pref_chars[pref_char_sel] = selection - 2;
                        option_saveload.Options_Saver();
                        menu = 32;
                    }
                    //secret chars
                    else {
                        //unlockable characters
                        if (options_manager.secretChar_1_unlocked)
                        {
                            //all char
                            if (options_manager.secretChar_2_unlocked)
                            {
                                // These counts follow the same rule as menu 47: the value is the
                                // number of the back option, one more than the secret entries
                                // shown.
                                maxSelection[48] = 7;
                            }
                            //neal only
                            else
                            {
                                maxSelection[48] = 6;
                            }
                        }
                        else
                        {
                            if (options_manager.secretChar_2_unlocked)
                            {
                                maxSelection[48] = 6;
                            }
                            else
                            {
                                maxSelection[48] = 5;
                            }
                        }
                        // Menu 48 is the secret character list for a preference slot.
                        menu = 48;
                    }
                }
                else if(menu == 48) {
                    // Options below maxSelection[48] are secret characters; the last option
                    // returns to menu 34 without saving.
                    if (selection < maxSelection[48])
                    {
                        int special = selection;
                        //grubby + crest swap
                        if (selection == 5 && options_manager.secretChar_2_unlocked && !options_manager.secretChar_1_unlocked) {
                            special = 6;
                        }
                        // Secret characters are stored at 6 and up here, e.g. entry 1 stores 6;
                        // entry 5 is swapped to 6 as in the costume menu, giving 11.
                        options_manager.pref_chars[pref_char_sel] = special + 5;
                        option_saveload.Options_Saver();
                        menu = 32;
                    }
                    else {
                        menu = 34;
                    }
                }
                else if(menu == 36) {
                    // Logs the mode and level picked with the axes before they are turned into an
                    // arena.
                    Debug.Log("Mode: " + battle_mode_selection + " lvl " + battle_level_selection);
                    // battle_mode_selection 0 means any mode, which falls through to the fully
                    // random pick below.
                    if(battle_mode_selection == 0) {
                        arena = -1;
                    }
                    else {
                        if(battle_level_selection != 0) {
                            // The cursor's mode and level are 1-based while indexes_by_gamemode is
                            // 0-based, e.g. mode 2 level 3 reads row 1, column 2.
                            arena = arena_info.indexes_by_gamemode[battle_mode_selection-1, battle_level_selection-1];
                        }
                        else {
                            // Level 0 means random within the mode; the draw covers the five arena
                            // columns.
                            arena = arena_info.indexes_by_gamemode[battle_mode_selection-1, UnityEngine.Random.Range(0, 5)];
                        }
                    }
                    // Any arena still -1 is drawn from the whole table, a random mode then a
                    // random column.
                    if (arena == -1)
                    {
                        // GetLength(0) and GetLength(1) are the table's row and column counts, so
                        // this draw covers every mode row rather than only the five selectable
                        // ones.
                        int gmPos = UnityEngine.Random.Range(0, arena_info.indexes_by_gamemode.GetLength(0));
                        arena = arena_info.indexes_by_gamemode[gmPos, UnityEngine.Random.Range(0, arena_info.indexes_by_gamemode.GetLength(1))];
                    }
                    Debug.Log("Arena ID: " + arena);
                    // Clearing the arena screen waits 0.75 s so the transition can play first.
                    Invoke("Clear_Arena_Select", 0.75f);
                    // gm_manager receives the resolved build index and the gamemode string looked
                    // up from it; the modifier menus branch on that string.
                    gm_manager.arena = arena;
                    gm_manager.gamemode = arena_info.gamemode_by_build_index[arena];
                    if(!modBattle) {
                        // Without mod battle, character select opens straight from arena select,
                        // and its back-out returns to menu 36.
                        CharSelActivate(Menu_Type.arena_select);
                    }
                    else {
                        // Mod battles go to menu 41 with all modifier slots emptied instead of
                        // straight to character select.
                        for(int i = 0; i < modifiers.Length; i++) {
                            modifiers[i] = string.Empty;
                        }
                        // Menu 41 is where the six modifier slots are edited and checked before
                        // character select.
                        menu = 41;
                        Menu_Transition(Menu_Type.arena_select, Menu_Type.main);
                    }
                }
                else if(menu == 37) {
                    Debug.Log("Mode: " + tourney_selection);
                    //random selected
                    if(tourney_selection == 0) {
                        // With repeats, each of the five slots draws any table cell, so the same
                        // arena can come up more than once.
                        if (allowRepeats)
                        {
                            int gmPos = 3;
                            for (int i = 0; i < 5; i++)
                            {
                                gmPos = UnityEngine.Random.Range(0, arena_info.indexes_by_gamemode.GetLength(0));
                                gm_manager.arena_queue[i] = arena_info.indexes_by_gamemode[gmPos, UnityEngine.Random.Range(0, arena_info.indexes_by_gamemode.GetLength(1))];
                                // Each name is looked up from the build index just chosen, so
                                // arena_queue and arena_queue_names stay aligned slot by slot.
                                gm_manager.arena_queue_names[i] = arena_info.name_by_build_index[gm_manager.arena_queue[i]];
                            }
                        }
                        else
                        {
                            // Without repeats, each distinct arena ID from the table goes into one
                            // pool, and five draws remove what they take, so all five differ; this
                            // needs at least five distinct arenas.
                            List<int> allArenasLocal = new List<int>();
                            for(int i = 0; i < arena_info.indexes_by_gamemode.GetLength(0); i++) {
                                if (!allArenasLocal.Contains(arena_info.indexes_by_gamemode[i, 0])) {
                                    allArenasLocal.Add(arena_info.indexes_by_gamemode[i, 0]);
                                }
                                if (!allArenasLocal.Contains(arena_info.indexes_by_gamemode[i, 1])) {
                                    allArenasLocal.Add(arena_info.indexes_by_gamemode[i, 1]);
                                }
                                if (!allArenasLocal.Contains(arena_info.indexes_by_gamemode[i, 2])) {
                                    allArenasLocal.Add(arena_info.indexes_by_gamemode[i, 2]);
                                }
                                if (!allArenasLocal.Contains(arena_info.indexes_by_gamemode[i, 3])) {
                                    allArenasLocal.Add(arena_info.indexes_by_gamemode[i, 3]);
                                }
                                if (!allArenasLocal.Contains(arena_info.indexes_by_gamemode[i, 4])) {
                                    allArenasLocal.Add(arena_info.indexes_by_gamemode[i, 4]);
                                }
                            }
                            int j = 0;
                            for(int i = 0; i < 5; i++) {
                                // The integer form of Random.Range never returns Count, so j is
                                // always a valid index into the remaining pool.
                                j = UnityEngine.Random.Range(0, allArenasLocal.Count);
                                gm_manager.arena_queue[i] = allArenasLocal[j];
                                gm_manager.arena_queue_names[i] = arena_info.name_by_build_index[gm_manager.arena_queue[i]];
                                // RemoveAt(j) takes out the arena just queued, so no later draw in
                                // this loop can pick it again.
                                allArenasLocal.RemoveAt(j);
                            }
                        }
                    }
                    else {
                        //custom selected
                        if(tourney_selection == 6) {
                            //enable setup
                            menu = 39;
                            // Custom setup fills the queue one slot at a time in menu 39, starting
                            // from arena_queue_pos as it stands.
                            tourney_screen_text[0].GetComponent<Text>().text = "RANDOM ARENA";
                            // tourney_screen_text[1] is the marker that menu 39 places over the
                            // icon of the slot being set.
                            tourney_screen_text[1].SetActive(true);
                            // The return skips the queue start below, since nothing has been
                            // queued yet.
                            return;
                        }
                        //custom battles.
                        else {
                            // Options 1 to 5 queue the five arenas of that mode in table order.
                            for(int i = 0; i < 5; i++) {
                                gm_manager.arena_queue[i] = arena_info.indexes_by_gamemode[tourney_selection - 1, i];
                                gm_manager.arena_queue_names[i] = arena_info.name_by_build_index[gm_manager.arena_queue[i]];
                            }
                        }
                    }
                    // The first queued arena is the one loaded; queue_active lets later rounds
                    // continue down the queue.
                    arena = gm_manager.arena_queue[0];
                    // queue_active is cleared again if the player backs out of character select to
                    // the tourney screen.
                    gm_manager.queue_active = true;
                    Debug.Log("Arena ID: " + arena);
                    gm_manager.arena = arena;
                    gm_manager.gamemode = arena_info.gamemode_by_build_index[arena];
                    // Character select opens from the tourney layout, and its back-out returns to
                    // menu 37.
                    CharSelActivate(Menu_Type.tourney);
                }
                //continue from tourney mode start
                else if(menu == 38) {
                    menu_audience.GetComponent<main_menu_audience>().CancelAll();
                    menu = 1;
                    // Tourney scores are reset to a fresh five-slot array on leaving the results
                    // screen.
                    gm_manager.playerScore_tourney = new int[5];
                    // The transition runs from the tourney end screen back to the main layout.
                    Menu_Transition(Menu_Type.tourney_end, Menu_Type.main);
                }
                //tourney setup
                else if(menu == 39) {
                    //specific gamemode
                    if(battle_mode_selection != 0) {
                        if(battle_level_selection != 0) {
                            // A fixed mode and level put that exact arena in the current slot,
                            // whether repeats are allowed or not.
                            gm_manager.arena_queue[gm_manager.arena_queue_pos] = arena_info.indexes_by_gamemode[battle_mode_selection-1, battle_level_selection-1];
                        } else {
                            if (allowRepeats)
                            {
                                // With repeats, a random level of the chosen mode is drawn from
                                // its five fixed columns.
                                gm_manager.arena_queue[gm_manager.arena_queue_pos] = arena_info.indexes_by_gamemode[battle_mode_selection - 1, UnityEngine.Random.Range(0, 5)];
                            }
                            else
                            {
                                // Without repeats, the pool is this mode's five arenas, minus
                                // those queued in earlier slots, but at least one is always kept.
                                // With all five used, a repeat is allowed.
                                int modEval = battle_mode_selection - 1;
                                List<int> allArenasLocal = new List<int>();
                                if (!allArenasLocal.Contains(arena_info.indexes_by_gamemode[modEval, 0]))
                                {
                                    allArenasLocal.Add(arena_info.indexes_by_gamemode[modEval, 0]);
                                }
                                if (!allArenasLocal.Contains(arena_info.indexes_by_gamemode[modEval, 1]))
                                {
                                    allArenasLocal.Add(arena_info.indexes_by_gamemode[modEval, 1]);
                                }
                                if (!allArenasLocal.Contains(arena_info.indexes_by_gamemode[modEval, 2]))
                                {
                                    allArenasLocal.Add(arena_info.indexes_by_gamemode[modEval, 2]);
                                }
                                if (!allArenasLocal.Contains(arena_info.indexes_by_gamemode[modEval, 3]))
                                {
                                    allArenasLocal.Add(arena_info.indexes_by_gamemode[modEval, 3]);
                                }
                                if (!allArenasLocal.Contains(arena_info.indexes_by_gamemode[modEval, 4]))
                                {
                                    allArenasLocal.Add(arena_info.indexes_by_gamemode[modEval, 4]);
                                }
                                if (gm_manager.arena_queue_pos > 0)
                                {
                                    // Earlier slots are walked from newest to oldest. List.Remove
                                    // drops only the first matching entry and leaves the list as
                                    // it is when the arena is not in this mode's pool.
                                    for (int j = gm_manager.arena_queue_pos - 1; j >= 0; j--)
                                    {
                                        if (allArenasLocal.Count > 1)
                                        {
                                            allArenasLocal.Remove(gm_manager.arena_queue[j]);
                                        }
                                    }
                                }
                                int k = 0;
                                // The draw is taken over whatever remains of the pool, which
                                // always keeps at least one entry here.
                                k = UnityEngine.Random.Range(0, allArenasLocal.Count);
                                gm_manager.arena_queue[gm_manager.arena_queue_pos] = allArenasLocal[k];
                            }
                        }
                    } else {
                        if (allowRepeats)
                        {
                            // For any mode with repeats, a random row and then a random column are
                            // drawn, as the random pick in menu 36 does.
                            int gmPos = UnityEngine.Random.Range(0, arena_info.indexes_by_gamemode.GetLength(0));
                            gm_manager.arena_queue[gm_manager.arena_queue_pos] = arena_info.indexes_by_gamemode[gmPos, UnityEngine.Random.Range(0, arena_info.indexes_by_gamemode.GetLength(1))];
                        }
                        else
                        {
                            // For any mode without repeats, the same pool of distinct arenas is
                            // built as for the random tourney, and earlier picks are then removed
                            // from it.
                            List<int> allArenasLocal = new List<int>();
                            for (int i = 0; i < arena_info.indexes_by_gamemode.GetLength(0); i++)
                            {
                                if (!allArenasLocal.Contains(arena_info.indexes_by_gamemode[i, 0]))
                                {
                                    allArenasLocal.Add(arena_info.indexes_by_gamemode[i, 0]);
                                }
                                if (!allArenasLocal.Contains(arena_info.indexes_by_gamemode[i, 1]))
                                {
                                    allArenasLocal.Add(arena_info.indexes_by_gamemode[i, 1]);
                                }
                                if (!allArenasLocal.Contains(arena_info.indexes_by_gamemode[i, 2]))
                                {
                                    allArenasLocal.Add(arena_info.indexes_by_gamemode[i, 2]);
                                }
                                if (!allArenasLocal.Contains(arena_info.indexes_by_gamemode[i, 3]))
                                {
                                    allArenasLocal.Add(arena_info.indexes_by_gamemode[i, 3]);
                                }
                                if (!allArenasLocal.Contains(arena_info.indexes_by_gamemode[i, 4]))
                                {
                                    allArenasLocal.Add(arena_info.indexes_by_gamemode[i, 4]);
                                }
                            }
                            // Earlier picks are removed newest first while the pool holds more
                            // than one, so the pick always has a choice.
                            if (gm_manager.arena_queue_pos > 0)
                            {
                                for (int j = gm_manager.arena_queue_pos - 1; j >= 0; j--)
                                {
                                    if (allArenasLocal.Count > 1)
                                    {
                                        allArenasLocal.Remove(gm_manager.arena_queue[j]);
                                    }
                                }
                            }
                            int k = 0;
                            k = UnityEngine.Random.Range(0, allArenasLocal.Count);
                            gm_manager.arena_queue[gm_manager.arena_queue_pos] = allArenasLocal[k];
                        }
                    }
                    // The slot's name is copied from the build index just chosen, then the cursor
                    // resets to random for the next slot.
                    gm_manager.arena_queue_names[gm_manager.arena_queue_pos] = arena_info.name_by_build_index[gm_manager.arena_queue[gm_manager.arena_queue_pos]];
                    tourney_screen_text[0].GetComponent<Text>().text = "RANDOM ARENA";
                    tourney_screen_text[0].GetComponent<Gradient>().topColor = Color.yellow;
                    tourney_screen_text[0].GetComponent<Gradient>().bottomColor = Color.red;
                    battle_level_selection = 0;
                    battle_mode_selection = 0;
                    // The position moves on only after the slot is written, so reaching 5 means
                    // slots 0 to 4 are all filled.
                    gm_manager.arena_queue_pos++;
                    //were done brah, go battle
                    if (gm_manager.arena_queue_pos >= 5)
                    {
                        // arena_queue_pos is reset to 0, so the next custom setup starts again at
                        // the first slot.
                        gm_manager.arena_queue_pos = 0;
                        arena = gm_manager.arena_queue[0];
                        gm_manager.queue_active = true;
                        Debug.Log("Arena ID: " + arena);
                        gm_manager.arena = arena;
                        gm_manager.gamemode = arena_info.gamemode_by_build_index[arena];
                        // The marker is moved back to the first icon and hidden before character
                        // select opens.
                        tourney_screen_text[1].GetComponent<RectTransform>().anchoredPosition3D = tourney_screen_icons[0].GetComponent<RectTransform>().anchoredPosition3D;
                        tourney_screen_text[1].SetActive(false);
                        CharSelActivate(Menu_Type.tourney);
                    } else {
                        // The marker moves to the next slot's icon.
                        tourney_screen_text[1].GetComponent<RectTransform>().anchoredPosition3D = tourney_screen_icons[gm_manager.arena_queue_pos].GetComponent<RectTransform>().anchoredPosition3D;
                    }
                }
                //misc options
                else if (menu == 40)
                {
                    //cancel
                    if (selection == 3)
                    {
                        // Cancelling misc options refreshes snow and music from holidayMode and
                        // saves the options, the same as backing out with taunt1.
                        menu = 13;
                        if (options_manager.holidayMode) {
                            holiday_snow.SetActive(true);
                        } else {
                            holiday_snow.SetActive(false);
                        }
                        music_manager.GetComponent<music_main_menu>().UpdateMusic();
                        option_saveload.Options_Saver();
                    }
                }
                //modifiers select, continue
                else if(menu == 41) {
                    //do the mod checks to see if correct, if so continue
                    int unlocked_mods = 0;
                    bool mods_ok = false;
                    // unlocked_mods_crate counts valid slots for every gamemode, not just crate; a
                    // slot counts when empty, NONE, an unlocked modifier of the current mode, or a
                    // RANDOM that was resolved.
                    bool[] modChecks = new bool[modifiers.Length];
                    int unlocked_mods_crate = 0;
                    List<string> modifierCaps = new List<string>();
                    // Slots are checked in order, and a RANDOM slot is resolved when it is
                    // reached, so a later RANDOM slot sees the names chosen for earlier ones.
                    for (int i = 0; i < modifiers.Length; i++)
                    {
                        if (modifiers[i] == string.Empty || modifiers[i] == "NONE") {
                            unlocked_mods_crate++;
                        }
                        else {
                            // Each gamemode checks a named slot against its own regular list and
                            // its crystal list, adding one for each matching entry whose unlock
                            // flag is set.
                            if (gm_manager.gamemode == "crate") {
                                if (modifiers[i] != "RANDOM") {
                                    for (int k = 0; k < arcade_info.modifiers_crate.Length; k++) {
                                        // The name must match and the unlock flag at the same
                                        // index must be set, so each modifier list and its unlock
                                        // array have to line up entry by entry.
                                        if (arcade_info.modifiers_crate[k] == modifiers[i] && options_manager.modsUnlocked_crate[k]) {
                                            unlocked_mods_crate++;
                                        }
                                    }
                                    for (int k = 0; k < arcade_info.modifiers_crate_crystal.Length; k++) {
                                        if (arcade_info.modifiers_crate_crystal[k] == modifiers[i] && options_manager.modsUnlocked_crate_crystal[k]) {
                                            unlocked_mods_crate++;
                                        }
                                    }
                                } else {
                                    // For RANDOM, the pool starts with every unlocked regular
                                    // modifier of the current mode.
                                    for (int k = 0; k < arcade_info.modifiers_crate.Length; k++) {
                                        if (options_manager.modsUnlocked_crate[k]) {
                                            modifierCaps.Add(arcade_info.modifiers_crate[k]);
                                        }
                                    }
                                    // Crystal modifiers belong to one arena each; column k of the
                                    // mode's row lines up with crystal modifier k, so only the
                                    // current arena's crystal is added to the random pool.
                                    for (int k = 0; k < 5; k++) {
                                        // Crate reads row 0 of indexes_by_gamemode; the other
                                        // modes read rows 3 (balls), 1 (polar), 2 (pogo), 4 (the
                                        // medieval modes), 6 (tank) and 7 (dash).
                                        if (arena_info.indexes_by_gamemode[0,k] == arena && options_manager.modsUnlocked_crate_crystal[k]) {
                                            modifierCaps.Add(arcade_info.modifiers_crate_crystal[k]);
                                        }
                                    }
                                }
                            }
                            else if (gm_manager.gamemode == "balls") {
                                // Balls follows the same pattern as crate, with its own lists and
                                // row 3.
                                if (modifiers[i] != "RANDOM") {
                                    for (int k = 0; k < arcade_info.modifiers_balls.Length; k++) {
                                        if (arcade_info.modifiers_balls[k] == modifiers[i] && options_manager.modsUnlocked_balls[k]) {
                                            unlocked_mods_crate++;
                                        }
                                    }
                                    for (int k = 0; k < arcade_info.modifiers_balls_crystal.Length; k++) {
                                        if (arcade_info.modifiers_balls_crystal[k] == modifiers[i] && options_manager.modsUnlocked_balls_crystal[k]) {
                                            unlocked_mods_crate++;
                                        }
                                    }
                                } else {
                                    for (int k = 0; k < arcade_info.modifiers_balls.Length; k++) {
                                        if (options_manager.modsUnlocked_balls[k]) {
                                            modifierCaps.Add(arcade_info.modifiers_balls[k]);
                                        }
                                    }
                                    for (int k = 0; k < 5; k++) {
                                        if (arena_info.indexes_by_gamemode[3, k] == arena && options_manager.modsUnlocked_balls_crystal[k]) {
                                            modifierCaps.Add(arcade_info.modifiers_balls_crystal[k]);
                                        }
                                    }
                                }
                            }
                            else if (gm_manager.gamemode == "polar") {
                                if (modifiers[i] != "RANDOM") {
                                    for (int k = 0; k < arcade_info.modifiers_polar.Length; k++) {
                                        if (arcade_info.modifiers_polar[k] == modifiers[i] && options_manager.modsUnlocked_polar[k]) {
                                            unlocked_mods_crate++;
                                        }
                                    }
                                    for (int k = 0; k < arcade_info.modifiers_polar_crystal.Length; k++) {
                                        if (arcade_info.modifiers_polar_crystal[k] == modifiers[i] && options_manager.modsUnlocked_polar_crystal[k]) {
                                            unlocked_mods_crate++;
                                        }
                                    }
                                } else {
                                    for (int k = 0; k < arcade_info.modifiers_polar.Length; k++) {
                                        if (options_manager.modsUnlocked_polar[k]) {
                                            modifierCaps.Add(arcade_info.modifiers_polar[k]);
                                        }
                                    }
                                    for (int k = 0; k < 5; k++) {
                                        if (arena_info.indexes_by_gamemode[1, k] == arena && options_manager.modsUnlocked_polar_crystal[k]) {
                                            modifierCaps.Add(arcade_info.modifiers_polar_crystal[k]);
                                        }
                                    }
                                }
                            }
                            else if (gm_manager.gamemode == "pogo") {
                                if (modifiers[i] != "RANDOM") {
                                    for (int k = 0; k < arcade_info.modifiers_pogo.Length; k++) {
                                        if (arcade_info.modifiers_pogo[k] == modifiers[i] && options_manager.modsUnlocked_pogo[k]) {
                                            unlocked_mods_crate++;
                                        }
                                    }
                                    for (int k = 0; k < arcade_info.modifiers_pogo_crystal.Length; k++) {
                                        if (arcade_info.modifiers_pogo_crystal[k] == modifiers[i] && options_manager.modsUnlocked_pogo_crystal[k]) {
                                            unlocked_mods_crate++;
                                        }
                                    }
                                } else {
                                    for (int k = 0; k < arcade_info.modifiers_pogo.Length; k++) {
                                        if (options_manager.modsUnlocked_pogo[k]) {
                                            modifierCaps.Add(arcade_info.modifiers_pogo[k]);
                                        }
                                    }
                                    for (int k = 0; k < 5; k++) {
                                        if (arena_info.indexes_by_gamemode[2, k] == arena && options_manager.modsUnlocked_pogo_crystal[k]) {
                                            modifierCaps.Add(arcade_info.modifiers_pogo_crystal[k]);
                                        }
                                    }
                                }
                            } else if(gm_manager.gamemode == "mallet" || gm_manager.gamemode == "ring" || gm_manager.gamemode == "dragon") {
                                // mallet, ring and dragon share the medieval lists and row 4, so
                                // their modifiers are checked as one set.
                                if (modifiers[i] != "RANDOM") {
                                    for (int k = 0; k < arcade_info.modifiers_medieval.Length; k++) {
                                        if (arcade_info.modifiers_medieval[k] == modifiers[i] && options_manager.modsUnlocked_medieval[k]) {
                                            unlocked_mods_crate++;
                                        }
                                    }
                                    for (int k = 0; k < arcade_info.modifiers_medieval_crystal.Length; k++) {
                                        if (arcade_info.modifiers_medieval_crystal[k] == modifiers[i] && options_manager.modsUnlocked_medieval_crystal[k]) {
                                            unlocked_mods_crate++;
                                        }
                                    }
                                } else {
                                    for (int k = 0; k < arcade_info.modifiers_medieval.Length; k++) {
                                        if (options_manager.modsUnlocked_medieval[k]) {
                                            modifierCaps.Add(arcade_info.modifiers_medieval[k]);
                                        }
                                    }
                                    for (int k = 0; k < 5; k++) {
                                        if (arena_info.indexes_by_gamemode[4, k] == arena && options_manager.modsUnlocked_medieval_crystal[k]) {
                                            modifierCaps.Add(arcade_info.modifiers_medieval_crystal[k]);
                                        }
                                    }
                                }
                            }
                            else if(gm_manager.gamemode == "tank") {
                                // Tank uses its own lists and row 6 of the table.
                                if(modifiers[i] != "RANDOM") {
                                    for(int k = 0; k < arcade_info.modifiers_tank.Length; k++) {
                                        if(arcade_info.modifiers_tank[k] == modifiers[i] && options_manager.modsUnlocked_tank[k]) {
                                            unlocked_mods_crate++;
                                        }
                                    }
                                    for(int k = 0; k < arcade_info.modifiers_tank_crystal.Length; k++) {
                                        if(arcade_info.modifiers_tank_crystal[k] == modifiers[i] && options_manager.modsUnlocked_tank_crystal[k]) {
                                            unlocked_mods_crate++;
                                        }
                                    }
                                }
                                else {
                                    for(int k = 0; k < arcade_info.modifiers_tank.Length; k++) {
                                        if(options_manager.modsUnlocked_tank[k]) {
                                            modifierCaps.Add(arcade_info.modifiers_tank[k]);
                                        }
                                    }
                                    for(int k = 0; k < 5; k++) {
                                        if(arena_info.indexes_by_gamemode[6,k] == arena && options_manager.modsUnlocked_tank_crystal[k]) {
                                            modifierCaps.Add(arcade_info.modifiers_tank_crystal[k]);
                                        }
                                    }
                                }
                            }
                            else if(gm_manager.gamemode == "dash") {
                                // Dash uses its own lists and row 7 of the table.
                                if(modifiers[i] != "RANDOM") {
                                    for(int k = 0; k < arcade_info.modifiers_dash.Length; k++) {
                                        if(arcade_info.modifiers_dash[k] == modifiers[i] && options_manager.modsUnlocked_dash[k]) {
                                            unlocked_mods_crate++;
                                        }
                                    }
                                    for(int k = 0; k < arcade_info.modifiers_dash_crystal.Length; k++) {
                                        if(arcade_info.modifiers_dash_crystal[k] == modifiers[i] && options_manager.modsUnlocked_dash_crystal[k]) {
                                            unlocked_mods_crate++;
                                        }
                                    }
                                }
                                else {
                                    for(int k = 0; k < arcade_info.modifiers_dash.Length; k++) {
                                        if(options_manager.modsUnlocked_dash[k]) {
                                            modifierCaps.Add(arcade_info.modifiers_dash[k]);
                                        }
                                    }
                                    for(int k = 0; k < 5; k++) {
                                        if(arena_info.indexes_by_gamemode[7,k] == arena && options_manager.modsUnlocked_dash_crystal[k]) {
                                            modifierCaps.Add(arcade_info.modifiers_dash_crystal[k]);
                                        }
                                    }
                                }
                            }

                            // Modifiers already in any slot are removed from the pool so a random
                            // pick does not duplicate one; with an empty pool the slot ends up
                            // blank.
                            if (modifiers[i] == "RANDOM") {
                                for (int j = 0; j < modifiers.Length; j++) {
                                    // Remove drops the first entry equal to each slot's value and
                                    // changes nothing when there is none, so blank slots and the
                                    // RANDOM slot itself remove nothing.
                                    modifierCaps.Remove(modifiers[j]);
                                }
                                if (modifierCaps.Count > 0) {
                                    // The pick is uniform over the remaining pool, e.g. with three
                                    // left each has a one-in-three chance.
                                    modifiers[i] = modifierCaps[UnityEngine.Random.Range(0, modifierCaps.Count)];
                                } else {
                                    modifiers[i] = string.Empty;
                                }
                                // A resolved RANDOM slot always counts as valid, even when it came
                                // out blank.
                                unlocked_mods_crate++;
                                // The pool is cleared so the next RANDOM slot builds its own from
                                // the start.
                                modifierCaps.Clear();
                            }
                        }
                    }
                    // Every slot must be valid; one locked modifier blocks the whole battle.
                    if(unlocked_mods_crate >= modifiers.Length) {
                        mods_ok = true;
                    }
                    if(mods_ok) {
                        //script it!
                        for(int i = 0; i < modifiers.Length; i++) {
                            // SCORE CONTEST needs the timer, so it turns timerOff back off.
                            if(modifiers[i] == "SCORE CONTEST") {
                                gm_manager.timerOff = false;
                            }
                            //just resets if playing crate so it works
                            gm_manager.modifiers[i] = modifiers[i];
                        }
                        // isModBattle is set only after every slot has passed, and then character
                        // select opens from the main layout.
                        gm_manager.isModBattle = true;
                        CharSelActivate(Menu_Type.main);
                    } else {
                        // On failure the slots stay as they are, including any RANDOM slots
                        // already resolved above, and menu 41 stays open.
                        Play_Error_Sound();
                    }
                }
                else if(menu == 42) {
                    //dont click out if typing
                    if(input_single.isFocused && Input.inputString != string.Empty) {
                        audio.Stop();
                        return;
                    }
                    //confirm option
                    if(selection == 4) {
                        // Option 4 turns seeding off; any other option turns it on and reads the
                        // typed seed from the field.
                        gm_manager.adv_randomized = false;
                    } else {
                        gm_manager.adv_randomized = true;
                        // int.Parse throws on text that is not a whole number, such as an empty
                        // field or one past the int range.
                        gm_manager.adv_rand_seed = int.Parse(input_single.text);   
                    }    
                    single_input_objects.SetActive(false);
                    // Menu 19 chooses solo or team once the seed is settled.
                    menu = 19;
                }
                //save data deletion select, give them the boot if its shit but go back
                else if(menu == 45) {
                    if(selection < 6) {
                        // Options 1 to 5 map to slots 0 to 4, the index Delete_Options and the
                        // profile arrays use.
                        int selID = selection - 1;
                        // A false result plays the error sound and leaves menu 45 open with the
                        // cursor kept.
                        bool deleted = option_saveload.Delete_Options(selID);
                        if(!deleted) {
                            Play_Error_Sound();
                            canResetSpam = false;
                        }
                        else {
                            // Profile ID 0 returns to the startup profile list (24); other
                            // profiles return to the in-game save list (46).
                            if(options_manager.profile_ID > 0) {
                                menu = 46;
                            } else {
                                menu = 24;
                            }
                            Play_Menu_Sound1();
                            // The deleted slot is shown as empty and its progress set to -1
                            // straight away, without reloading names.
                            profile_names[selID] = "(EMPTY)";
                            options_manager.profile_progress[selID] = -1;
                        }
                    }
                    //cancel
                    else if(selection == 6) {
                        // Cancel returns to the same list as a successful delete does.
                        if(options_manager.profile_ID > 0) {
                            menu = 46;
                        } else {
                            menu = 24;
                        }
                    }
                }
                else if(menu == 46) {
                    if(selection < 6) {
                        //ID is profile 1-5
                        options_manager.profile_ID = selection - 1;
                        Play_Menu_Sound1();
                        // Loading works as in menu 24: false starts a new profile with name entry,
                        // while true restores snow, music, models, the cursor and volumes.
                        bool loadSave = option_saveload.Options_Loader();
                        if (!loadSave) {
                            //create new save file
                            menu_model.GetComponent<menu_spawner_main>().Spawn_Model();
                            menu_model.GetComponent<menu_spawner_main>().EnterFixer();
                            UpdatePodiumBases();
                            //ask to change name on new profile
                            input_player1.text = options_manager.username;
                            input_player2.text = options_manager.username_player2;
                            name_input_objects.SetActive(true);
                            menu = 14;
                        } else {
                            //edge case compat for before option version was stored in files, fixed anyway!
                            if (options_manager.holidayMode)
                            {
                                holiday_snow.SetActive(true);
                            }
                            else
                            {
                                holiday_snow.SetActive(false);
                            }
                            music_manager.GetComponent<music_main_menu>().UpdateMusic();
                            menu_model.GetComponent<menu_spawner_main>().Spawn_Model();
                            menu_model.GetComponent<menu_spawner_main>().OnEnable();
                            UpdatePodiumBases();
                            menu = 1;
                            selection = 5;
                            UpdateSelection();
                            canResetSpam = false;
                            audio.volume = 0.4f * options_manager.masterVolume * options_manager.sfxVolume;
                            GameObject music_man = GameObject.Find("music_manager");
                            music_man.GetComponent<AudioSource>().volume = 0.2f * options_manager.masterVolume * options_manager.musicVolume;
                            announcer.GetComponent<AudioSource>().volume = 0.75f * options_manager.masterVolume * options_manager.announcerVolume;
                            menu_audience.GetComponent<main_menu_audience>().CheckVolume();
                        }
                    }
                    //delete save files
                    else if(selection == 6) {
                        menu = 45;
                    }
                    //back to other history
                    else if(selection == 7) {
                        // Options_Loader runs again with profile_ID as it stands before returning
                        // to the options list in menu 13.
                        option_saveload.Options_Loader();
                        menu = 13;
                    }
                }
                //trophies / cutscene master select
                else if(menu == 49) {
                    //cutscene master
                    if(selection == 1) {
                        // Arena 38 is loaded as a cutscene scene through the action 1 path at the
                        // top of Update.
                        arena = 38;
                        action = 1;
                        // isCutscene is set on LoadingScreenManager before the load itself starts
                        // at the top of the next Update.
                        LoadingScreenManager.isCutscene = true;
                        option_saveload.Options_Saver();
                        // LoadPrefabsIntoGamemode(false) runs in this frame, before the load path
                        // is taken.
                        LoadPrefabsIntoGamemode(false);
                    }
                    //back
                    else if(selection == 2) {
                        menu = 32;
                    }
                }
                //trophies select
                else if(menu == 50) {
                    //continue
                    if(selection == 1) {
                        menu = 51;
                    }
                    //exit
                    else if(selection == 2) {
                        // Resetting arena to 0 on exit means arena 39 no longer routes menu 41's
                        // back button to the trophies setup.
                        arena = 0;
                        menu = 32;
                    }
                }
                //trophies setup
                else if(menu == 51) {
                    // Options 3 to 6 give 1 to 4 local players, as in menu 15; arena 39 then opens
                    // the modifier menu with no CPUs.
                    LocalPlayers = selection - 2;
                    arena = 39;
                    gm_manager.arena = 39;
                    modBattle = true;
                    gm_manager.isModBattle = true;
                    gm_manager.gamemode = "crate";
                    for(int i = 0; i < modifiers.Length; i++) {
                        modifiers[i] = string.Empty;
                    }
                    // With no CPUs, playerCount equals LocalPlayers, from one to four.
                    cpu_count = 0;
                    IsLocal = true;
                    gm_manager.playerChars = new int[5];
                    gm_manager.isLocal = true;
                    gm_manager.skill = 4;
                    gm_manager.playerCount = LocalPlayers;
                    gm_manager.score_limit = 1;
                    // Menu 41 checks the modifiers before character select; its back button
                    // returns here to 51 because arena is 39.
                    menu = 41;
                }

                //change current menu option
                if(!CharSel)
                {
                    // Credits (16) and branches that set their own cursor skip the reset.
                    if(menu != 16 && canResetSpam) {
                        UpdateSelected();
                    }
                }
            }
        }

        //character switching
        if(Input.GetButtonDown("taunt1") && cooldown <= 0f)
        {
            // Only action 0 allows the back-out, so a pending quit or scene load blocks it.
            if (CharSel && action == 0)
            {
                // Backing out of character select needs either no model on player 1's podium or
                // player 1 ready.
                if (!podium_models[0] || (podium_models[0] && player_ready[1]))
                {
                    //single player
                    if (adventureActive)
                    {
                        // Backing out of adventure clears the saved run and the advActive flag,
                        // then returns to the solo or team choice in menu 19.
                        gm_manager.ClearSave();
                        gm_manager.advActive = false;
                        menu = 19;
                        Menu_Transition(Menu_Type.character, Menu_Type.main);
                    }
                    else if (arcadeActive)
                    {
                        gm_manager.arcActive = false;
                        menu = 21;
                        Menu_Transition(Menu_Type.character, Menu_Type.main);
                        // Invoke runs UpdateLBText 1.25 s later rather than in this frame; the
                        // string has to match the method name exactly.
                        Invoke("UpdateLBText", 1.25f);
                    }
                    else if(tourneyActive) {
                        menu = 37;
                        // Clearing queue_active drops the queue built for this tourney, and the
                        // screen is reset to the random choice.
                        gm_manager.queue_active = false;
                        Clear_Arena_Select();
                        //update it to have rand sprite
                        for(int i = 0; i < 5; i++) {
                            tourney_screen_icons[i].GetComponent<SpriteRenderer>().sprite = arena_info.random_icons[10];
                        }
                        tourney_screen_text[0].GetComponent<Text>().text = "< RANDOM ARENAS >";
                        Menu_Transition(Menu_Type.character, Menu_Type.tourney);
                    }
                    else if(!modBattle) {
                        menu = 36;
                        Menu_Transition(Menu_Type.character, Menu_Type.arena_select);
                    }
                    else {
                        //convert random text sel to actual literal sel so logic doesn't break
                        for(int i = 0; i < 6; i++) {
                            if(menu_texts[i].text == "< RANDOM >") {
                                modifiers[i] = "RANDOM";
                            }
                        }
                        menu = 41;
                        Menu_Transition(Menu_Type.character, Menu_Type.main);
                    }
                    // ResetReady runs before the slots are torn down and CharSel is cleared.
                    ResetReady();
                    cooldown = 0.25f;
                    // All four slots are cleared whatever LocalPlayers was: costume menus hidden,
                    // selectors randomised and hidden, and podium models destroyed.
                    for (int i = 0; i < 4; i++)
                    {
                        costume_menus[i].SetActive(false);
                        Selectors[i].GetComponent<selector>().Randomize();
                        Selectors[i].SetActive(false);
                        if (podium_models[i])
                        {
                            Destroy(podium_models[i]);
                        }
                    }
                    CharSel = false;
                    // The cursor starts on option 1 of whichever menu the back-out chose.
                    selection = 1;
                    UpdateSelected();
                    // Character select also drops any open network session and stops the pending
                    // FillSpots call.
                    Network.Disconnect();
                    // CancelInvoke with a method name stops any pending Invoke of FillSpots on
                    // this object.
                    CancelInvoke("FillSpots");
                    Play_Menu_Sound2();
                }
            }
        }
        // UpdateMenu runs on every frame that gets this far, before the cooldown check, so the
        // display keeps updating while navigation is locked.
        UpdateMenu();

        // After a move, cooldown blocks further navigation for a few frames; 0.1666 s is about a
        // tenth of a second, 10 frames at 60 fps.
        if(cooldown > 0f) {
            cooldown -= Time.deltaTime;
            // A cooldown set earlier in this frame by a confirm or back press is counted down here
            // and also blocks the axis reads below.
            return;
        }

        // Outside character select, navigation depends on menu: screens 36, 37 and 39 have their
        // own axis handling and back button, menu 1 is a grid, and every other menu is a list.
        if(!CharSel) {
            //cat menu
            if(menu == 16) {
                // The credits screen takes no axis input at all.
                return;
            }
            else if (menu == 36) {
                bool made_update = false;
                // Stick and d-pad are read together, so either one works. Only one of the five
                // actions in this else-if chain is taken per frame, in the order written.
                if (Input.GetAxisRaw("Vertical1") < 0f || Input.GetAxisRaw("Vertical_dpad1") < 0f)
                {
                    battle_mode_selection++;
                    // Mode selection cycles 0 to 5, with 0 for any mode.
                    if(battle_mode_selection > 5) {
                        battle_mode_selection = 0;
                    }
                    audio.clip = menuSwitchLevelSound;
                    audio.Play();
                    // 0.16666667 s is one sixth of a second, the repeat delay while a direction is
                    // held.
                    cooldown = 0.16666667f;
                    made_update = true;
                }
                else if (Input.GetAxisRaw("Vertical1") > 0f || Input.GetAxisRaw("Vertical_dpad1") > 0f)
                {
                    battle_mode_selection--;
                    if (battle_mode_selection < 0)
                    {
                        battle_mode_selection = 5;
                    }
                    audio.clip = menuSwitchLevelSound;
                    audio.Play();
                    cooldown = 0.16666667f;
                    made_update = true;
                } else if ((Input.GetAxisRaw("Horizontal1") < 0f || Input.GetAxisRaw("Horizontal_dpad1") < 0f) && battle_mode_selection != 0)
                {
                    battle_level_selection--;
                    if (battle_level_selection < 0)
                    {
                        // Level wraps through 0 to 5: 0 is random within the mode, 1 to 5 are its
                        // arenas.
                        battle_level_selection = 5;
                    }
                    audio.clip = menuScrollSound;
                    audio.Play();
                    cooldown = 0.16666667f;
                    made_update = true;
                }
                else if ((Input.GetAxisRaw("Horizontal1") > 0f || Input.GetAxisRaw("Horizontal_dpad1") > 0f) && battle_mode_selection != 0)
                {
                    battle_level_selection++;
                    if (battle_level_selection > 5)
                    {
                        battle_level_selection = 0;
                    }
                    audio.clip = menuScrollSound;
                    audio.Play();
                    cooldown = 0.16666667f;
                    made_update = true;
                } else if (Input.GetButtonDown("taunt1")) {
                    // taunt1 returns to battle setup (menu 17) with arena reset to -1 and the
                    // cursor on option 2.
                    Menu_Transition(Menu_Type.arena_select, Menu_Type.main);
                    menu = 17;
                    cooldown = 0.25f;
                    Clear_Arena_Select();
                    arena = -1;
                    Play_Menu_Sound2();
                    selection = 2;
                    UpdateSelected();
                    // This return skips the display refresh below, as the arena screen is being
                    // left.
                    return;
                }

                // The screen is redrawn only on a frame that changed mode or level.
                if(made_update) {
                    if(battle_mode_selection == 0)
                    {
                        // Mode 0 fills all seven icons with the shared random icon and shows
                        // RANDOM in both text lines.
                        for(int i = 0; i < 7; i++) {
                            battle_screen_icons[i].GetComponent<SpriteRenderer>().sprite = arena_info.random_icons[10];
                        }
                        battle_screen_text[0].GetComponent<Text>().text = "RANDOM";
                        battle_screen_text[1].GetComponent<Text>().text = "RANDOM";
                        battle_screen_text[1].GetComponent<Gradient>().topColor = Color.yellow;
                        battle_screen_text[1].GetComponent<Gradient>().bottomColor = Color.red;
                        battle_screen_text[2].GetComponent<Text>().text = "Random arena from any type";
                    }
                    else
                    {
                        // gamemode_names is 0-based, so mode 1 shows entry 0.
                        battle_screen_text[0].GetComponent<Text>().text = arena_info.gamemode_names[battle_mode_selection - 1];
                        if(battle_level_selection != 0)
                        {
                            // The arena's name and gradient colours come from arrays indexed by
                            // build index, which is read from the mode and level table.
                            battle_screen_text[1].GetComponent<Text>().text = arena_info.name_by_build_index[arena_info.indexes_by_gamemode[battle_mode_selection - 1, battle_level_selection - 1]];
                            battle_screen_text[1].GetComponent<Gradient>().topColor = arena_info.color_top[arena_info.indexes_by_gamemode[battle_mode_selection - 1, battle_level_selection - 1]];
                            battle_screen_text[1].GetComponent<Gradient>().bottomColor = arena_info.color_bottom[arena_info.indexes_by_gamemode[battle_mode_selection - 1, battle_level_selection - 1]];
                            battle_screen_text[2].GetComponent<Text>().text = string.Empty;
                        }
                        else
                        {
                            battle_screen_text[1].GetComponent<Text>().text = "RANDOM";
                            battle_screen_text[1].GetComponent<Gradient>().topColor = Color.yellow;
                            battle_screen_text[1].GetComponent<Gradient>().bottomColor = Color.red;
                            battle_screen_text[2].GetComponent<Text>().text = "Random arena from " + arena_info.gamemode_names[battle_mode_selection - 1];
                        }
                        // Icons 3 to 6 show the current level and the three after it, wrapping
                        // past 5 to 0, where 0 shows the mode's random icon. For level 4: 4, 5,
                        // random, 1.
                        int posEval = 0;
                        for(int i = 3; i < 7; i++) {
                            posEval = battle_level_selection + (i - 3);
                            if(posEval > 5) {
                                // Subtracting 6 keeps posEval within 0 to 5, e.g. level 5 plus 3
                                // is 8, which becomes 2.
                                posEval -= 6;
                            }
                            if(posEval <= 0) {
                                // posEval is never negative here, so the test only catches 0,
                                // which shows the mode's random icon.
                                battle_screen_icons[i].GetComponent<SpriteRenderer>().sprite = arena_info.random_icons[battle_mode_selection - 1];
                            } else {
                                battle_screen_icons[i].GetComponent<SpriteRenderer>().sprite = arena_info.GetIcon(arena_info.indexes_by_gamemode[battle_mode_selection - 1, posEval - 1], false, 0);
                            }
                        }
                        // Icons 0 to 2 show the three levels before the current one, wrapping
                        // below 0 by adding 6. For level 1: 4, 5, random.
                        for(int i = 0; i < 3; i++) {
                            // For level 0 the three earlier icons come out as 3, 4 and 5, since
                            // -3, -2 and -1 each have 6 added.
                            posEval = battle_level_selection + i - 3;
                            if(posEval < 0) {
                                posEval += 6;
                            }
                            if(posEval == 0) {
                                battle_screen_icons[i].GetComponent<SpriteRenderer>().sprite = arena_info.random_icons[battle_mode_selection - 1];
                            }
                            else {
                                battle_screen_icons[i].GetComponent<SpriteRenderer>().sprite = arena_info.GetIcon(arena_info.indexes_by_gamemode[battle_mode_selection - 1, posEval - 1], false, 0);
                            }
                        }
                    }
                }
            }
            else if(menu == 37) {
                bool made_update = false;
                if (Input.GetAxisRaw("Horizontal1") < 0f || Input.GetAxisRaw("Horizontal_dpad1") < 0f)
                {
                    // Tourney options cycle 0 to 6: 0 random, 1 to 5 a mode's fixed five arenas, 6
                    // custom setup.
                    tourney_selection--;
                    if (tourney_selection < 0) {
                        tourney_selection = 6;
                    }
                    audio.clip = menuSwitchLevelSound;
                    audio.Play();
                    cooldown = 0.16666667f;
                    made_update = true;
                }
                else if (Input.GetAxisRaw("Horizontal1") > 0f || Input.GetAxisRaw("Horizontal_dpad1") > 0f)
                {
                    tourney_selection++;
                    if (tourney_selection > 6) {
                        tourney_selection = 0;
                    }
                    audio.clip = menuSwitchLevelSound;
                    audio.Play();
                    cooldown = 0.16666667f;
                    made_update = true;
                }
                else if (Input.GetButtonDown("taunt1")) {
                    // Back from the tourney screen returns to battle setup with arena -1 and the
                    // cursor on option 2, like the arena screen.
                    Menu_Transition(Menu_Type.tourney, Menu_Type.main);
                    menu = 17;
                    cooldown = 0.25f;
                    Clear_Arena_Select();
                    arena = -1;
                    Play_Menu_Sound2();
                    selection = 2;
                    UpdateSelected();
                    return;
                }

                // The header and the five icons are redrawn only when tourney_selection changes.
                if(made_update) {
                    //update the screen bitch
                    if(tourney_selection == 0) {
                        for (int i = 0; i < 5; i++)
                        {
                            tourney_screen_icons[i].GetComponent<SpriteRenderer>().sprite = arena_info.random_icons[10];
                        }
                        tourney_screen_text[0].GetComponent<Text>().text = "< RANDOM ARENAS >";
                    }
                    else if(tourney_selection == 6) {
                        for(int i = 0; i < 5; i++)
                        {
                            tourney_screen_icons[i].GetComponent<SpriteRenderer>().sprite = arena_info.random_icons[10];
                        }
                        tourney_screen_text[0].GetComponent<Text>().text = "< CUSTOM SETUP >";
                    }
                    else {
                        //display gamemode info in text and show the arenas... somewhere? heands? i dunno
                        tourney_screen_text[0].GetComponent<Text>().text = "< " + arena_info.gamemode_names[tourney_selection - 1] + " >";
                        for(int i = 0; i < 5; i++) {
                            // Each icon shows the mode's arena in that column, so the five icons
                            // preview the exact queue this option builds on confirm.
                            tourney_screen_icons[i].GetComponent<SpriteRenderer>().sprite = arena_info.GetIcon(arena_info.indexes_by_gamemode[tourney_selection-1,i], false, 0);
                        }
                    }
                }
            }
            else if(menu == 39) {
                bool made_update = false;
                // Menu 39 cycles mode and level the same way as menu 36, but shows the choice on
                // the icon of the current queue slot.
                if (Input.GetAxisRaw("Vertical1") < 0f || Input.GetAxisRaw("Vertical_dpad1") < 0f)
                {
                    battle_mode_selection++;
                    if(battle_mode_selection > 5) {
                        battle_mode_selection = 0;
                    }
                    audio.clip = menuSwitchLevelSound;
                    audio.Play();
                    cooldown = 0.16666667f;
                    made_update = true;
                }
                else if (Input.GetAxisRaw("Vertical1") > 0f || Input.GetAxisRaw("Vertical_dpad1") > 0f)
                {
                    battle_mode_selection--;
                    if (battle_mode_selection < 0)
                    {
                        battle_mode_selection = 5;
                    }
                    audio.clip = menuSwitchLevelSound;
                    audio.Play();
                    cooldown = 0.16666667f;
                    made_update = true;
                } else if ((Input.GetAxisRaw("Horizontal1") < 0f || Input.GetAxisRaw("Horizontal_dpad1") < 0f) && battle_mode_selection != 0)
                {
                    battle_level_selection--;
                    if (battle_level_selection < 0)
                    {
                        battle_level_selection = 5;
                    }
                    audio.clip = menuScrollSound;
                    audio.Play();
                    cooldown = 0.16666667f;
                    made_update = true;
                }
                else if ((Input.GetAxisRaw("Horizontal1") > 0f || Input.GetAxisRaw("Horizontal_dpad1") > 0f) && battle_mode_selection != 0)
                {
                    battle_level_selection++;
                    if (battle_level_selection > 5)
                    {
                        battle_level_selection = 0;
                    }
                    audio.clip = menuScrollSound;
                    audio.Play();
                    cooldown = 0.16666667f;
                    made_update = true;
                } else if (Input.GetButtonDown("taunt1")) {
                    //last in queue, go setup
                    if(gm_manager.arena_queue_pos != 0) {
                        // Backing up resets both this slot's icon and the previous slot's to
                        // random and moves the marker back one; the arena already queued in the
                        // earlier slot stays in arena_queue until it is written again.
                        tourney_screen_icons[gm_manager.arena_queue_pos].GetComponent<SpriteRenderer>().sprite = arena_info.random_icons[10];
                        gm_manager.arena_queue_pos--;
                        tourney_screen_text[0].GetComponent<Text>().text = "RANDOM ARENA";
                        tourney_screen_text[0].GetComponent<Gradient>().topColor = Color.yellow;
                        tourney_screen_text[0].GetComponent<Gradient>().bottomColor = Color.red;
                        tourney_screen_icons[gm_manager.arena_queue_pos].GetComponent<SpriteRenderer>().sprite = arena_info.random_icons[10];
                        battle_level_selection = 0;
                        battle_mode_selection = 0;
                        tourney_screen_text[1].GetComponent<RectTransform>().anchoredPosition3D = tourney_screen_icons[gm_manager.arena_queue_pos].GetComponent<RectTransform>().anchoredPosition3D;
                    }
                    else {
                        // From slot 0, back returns to the tourney choice in menu 37 with the
                        // marker hidden.
                        tourney_screen_text[0].GetComponent<Text>().text = "< CUSTOM SETUP >";
                        tourney_screen_text[0].GetComponent<Gradient>().topColor = Color.yellow;
                        tourney_screen_text[0].GetComponent<Gradient>().bottomColor = Color.red;
                        tourney_screen_icons[gm_manager.arena_queue_pos].GetComponent<SpriteRenderer>().sprite = arena_info.random_icons[10];
                        battle_level_selection = 0;
                        battle_mode_selection = 0;
                        menu = 37;
                        tourney_screen_text[1].SetActive(false);
                    }
                    Play_Menu_Sound2();
                    cooldown = 0.25f;
                    // The return skips the display refresh and all later input handling for this
                    // frame.
                    return;
                }

                if(made_update) {
                    //is it random?
                    if(battle_mode_selection == 0) {
                        tourney_screen_text[0].GetComponent<Text>().text = "RANDOM ARENA";
                        tourney_screen_text[0].GetComponent<Gradient>().topColor = Color.yellow;
                        tourney_screen_text[0].GetComponent<Gradient>().bottomColor = Color.red;
                        // Only the icon of the slot being set changes; slots already filled keep
                        // theirs.
                        tourney_screen_icons[gm_manager.arena_queue_pos].GetComponent<SpriteRenderer>().sprite = arena_info.random_icons[10];
                    }
                    else if(battle_level_selection != 0) {
                        // arenaIDEval is the build index for the picked mode and level, used for
                        // the name, icon and colours.
                        int arenaIDEval = arena_info.indexes_by_gamemode[battle_mode_selection-1, battle_level_selection-1];
                        tourney_screen_text[0].GetComponent<Text>().text = arena_info.name_by_build_index[arenaIDEval];
                        tourney_screen_icons[gm_manager.arena_queue_pos].GetComponent<SpriteRenderer>().sprite = arena_info.GetIcon(arenaIDEval, false, 0);
                        tourney_screen_text[0].GetComponent<Gradient>().topColor = arena_info.color_top[arenaIDEval];
                        tourney_screen_text[0].GetComponent<Gradient>().bottomColor = arena_info.color_bottom[arenaIDEval];
                    } else {
                        tourney_screen_text[0].GetComponent<Text>().text = "RANDOM " + arena_info.gamemode_names[battle_mode_selection - 1];
                        tourney_screen_text[0].GetComponent<Gradient>().topColor = Color.yellow;
                        tourney_screen_text[0].GetComponent<Gradient>().bottomColor = Color.red;
                        tourney_screen_icons[gm_manager.arena_queue_pos].GetComponent<SpriteRenderer>().sprite = arena_info.random_icons[battle_mode_selection-1];
                    }
                }
            }
            // --- Main ---
            else if (menu == 1)
            {
                //traverse
                if (Input.GetAxisRaw("Vertical1") < 0f || Input.GetAxisRaw("Vertical_dpad1") < 0f)
                {
                    // With selection 0 the grid ignores all four directions.
                    if (selection != 0)
                    {
                        // The main menu is a 3x3 grid numbered 1 to 9 row by row; down adds 3 and
                        // wraps the bottom row to the top (7 becomes 1).
                        if (selection < 7)
                        {
                            selection += 3;
                        }
                        else
                        {
                            selection -= 6;
                        }
                        //NEW PER FIX TEXT OPTION
                        GameObject buttonObj = menu_items[selection-1];
                        // Setting the timer negative restarts the text effect on the newly
                        // highlighted item.
                        buttonObj.GetComponentInChildren<text_script_new>().timer = -0.5f;
                        audio.clip = menuScrollSound;
                        audio.Play();
                        cooldown = 0.16666667f;
                    }
                }

                // Each direction has its own if rather than else-if, so a diagonal moves twice in
                // one frame, e.g. down then right from 1 goes to 4 and then 5.
                if (Input.GetAxisRaw("Vertical1") > 0f || Input.GetAxisRaw("Vertical_dpad1") > 0f)
                {
                    if (selection != 0)
                    {
                        // Up subtracts 3 and wraps the top row to the bottom (2 becomes 8).
                        if (selection > 3)
                        {
                            selection -= 3;
                        }
                        else
                        {
                            selection += 6;
                        }
                        //NEW PER FIX TEXT OPTION
                        GameObject buttonObj = menu_items[selection - 1];
                        buttonObj.GetComponentInChildren<text_script_new>().timer = -0.5f;
                        audio.clip = menuScrollSound;
                        audio.Play();
                        cooldown = 0.16666667f;
                    }
                }

                if (Input.GetAxisRaw("Horizontal1") < 0f || Input.GetAxisRaw("Horizontal_dpad1") < 0f)
                {
                    if (selection != 0)
                    {
                        // Left and right wrap within a row, e.g. left from 4 goes to 6.
                        if (selection == 1)
                        {
                            selection = 3;
                        }
                        else if (selection == 4)
                        {
                            selection = 6;
                        }
                        else if (selection == 7)
                        {
                            selection = 9;
                        }
                        else
                        {
                            selection--;
                        }
                        //NEW PER FIX TEXT OPTION
                        GameObject buttonObj = menu_items[selection - 1];
                        buttonObj.GetComponentInChildren<text_script_new>().timer = -0.5f;
                        audio.clip = menuScrollSound;
                        audio.Play();
                        cooldown = 0.16666667f;
                    }
                }

                if (Input.GetAxisRaw("Horizontal1") > 0f || Input.GetAxisRaw("Horizontal_dpad1") > 0f)
                {
                    if (selection != 0)
                    {
                        // Right wraps within a row, e.g. from 3 back to 1.
                        if (selection == 3)
                        {
                            selection = 1;
                        }
                        else if (selection == 6)
                        {
                            selection = 4;
                        }
                        else if (selection == 9)
                        {
                            selection = 7;
                        }
                        else
                        {
                            selection++;
                        }
                        //NEW PER FIX TEXT OPTION
                        GameObject buttonObj = menu_items[selection - 1];
                        buttonObj.GetComponentInChildren<text_script_new>().timer = -0.5f;
                        audio.clip = menuScrollSound;
                        audio.Play();
                        cooldown = 0.16666667f;
                    }
                }
            }
            //traverse other menus
            else
            {
                //down
                if (Input.GetAxisRaw("Vertical1") < 0f || Input.GetAxisRaw("Vertical_dpad1") < 0f)
                {
                    // Down adds one and up subtracts one; with selection 0 neither does anything.
                    if (selection != 0)
                    {
                        selection++;
                        // Other menus wrap between their min and max selections, which are looked
                        // up by menu number.
                        if (selection > maxSelection[menu])
                        {
                            // For example, with min 1 and max 4, down from 4 goes to 1.
                            selection = minSelection[menu];
                        }
                        //NEW PER FIX TEXT OPTION
                        GameObject buttonObj = menu_items[selection - 1];
                        buttonObj.GetComponentInChildren<text_script_new>().timer = -0.5f;
                        cooldown = 0.16666667f;
                        audio.clip = menuScrollSound;
                        audio.Play();
                        //costume select?
                        if(menu == 23) {
                            // cust_cost_sel follows the cursor, so it stays 1-based like
                            // selection.
                            cust_cost_sel = selection;
                            GameObject newPod = null;
                            // While scrolling costumes the podium only changes for unlocked ones;
                            // a locked costume leaves the last model in place.
                            if (options_manager.costumes_unlocked[cust_char_sel - 1, cust_cost_sel - 1])
                            {
                                newPod = prefabs_players[cust_char_sel - 1].prefab_crate[cust_cost_sel - 1];
                            }
                            if (newPod)
                            {
                                GameObject target_pod = main_podium;
                                if (target_pod.transform.GetChild(0))
                                {
                                    Destroy(target_pod.transform.GetChild(0).gameObject);
                                }
                                GameObject inst_pod = Instantiate(newPod, target_pod.transform.position, target_pod.transform.rotation);
                                inst_pod.transform.parent = target_pod.transform;
                                // Scroll previews use a fixed Y of 2 rather than podiumYoffset.
                                inst_pod.transform.localPosition = new Vector3(0, 2f, 0);
                                inst_pod.GetComponent<podium_model>().Menu_Setup(1);
                            }
                        }
                        else if(menu == 21) {
                            // On menu 21 the label text is refreshed as the cursor moves between
                            // short and endurance.
                            UpdateLBText();
                        }
                    }
                }

                //up
                if (Input.GetAxisRaw("Vertical1") > 0f || Input.GetAxisRaw("Vertical_dpad1") > 0f)
                {
                    if (selection != 0)
                    {
                        selection--;
                        // For example, with min 1 and max 4, up from 1 goes to 4.
                        if (selection < minSelection[menu])
                        {
                            selection = maxSelection[menu];
                        }
                        //NEW PER FIX TEXT OPTION
                        GameObject buttonObj = menu_items[selection - 1];
                        buttonObj.GetComponentInChildren<text_script_new>().timer = -0.5f;
                        cooldown = 0.16666667f;
                        audio.clip = menuScrollSound;
                        audio.Play();
                        //costume select?
                        if(menu == 23) {
                            cust_cost_sel = selection;
                            GameObject newPod = null;
                            if (options_manager.costumes_unlocked[cust_char_sel - 1, cust_cost_sel - 1])
                            {
                                newPod = prefabs_players[cust_char_sel - 1].prefab_crate[cust_cost_sel - 1];
                            }
                            if (newPod)
                            {
                                GameObject target_pod = main_podium;
                                if (target_pod.transform.GetChild(0))
                                {
                                    Destroy(target_pod.transform.GetChild(0).gameObject);
                                }
                                GameObject inst_pod = Instantiate(newPod, target_pod.transform.position, target_pod.transform.rotation);
                                inst_pod.transform.parent = target_pod.transform;
                                inst_pod.transform.localPosition = new Vector3(0, 2f, 0);
                                inst_pod.GetComponent<podium_model>().Menu_Setup(1);
                            }
                        }
                        else if (menu == 21)
                        {
                            UpdateLBText();
                        }
                    }
                }

                //select
                if (Input.GetButtonDown("taunt1"))
                {
                    // The quarter-second cooldown is set before the branch, so it applies even
                    // when the current menu has no back case.
                    cooldown = 0.25f;
                    //go back
                    if(menu == 17) {
                        // Backing out of battle setup resets mod battle and returns to three CPUs,
                        // the default for one player.
                        gm_manager.playerAI[1] = false;
                        //clear mod battle in case it happened
                        gm_manager.isModBattle = false;
                        modBattle = false;
                        // Backing out of battle setup also puts the CPU count back to three.
                        cpu_count = 3;
                        Play_Menu_Sound2();
                        menu = 15;
                    }
                    else if (menu == 19)
                    {
                        // In menu 19, back leaves adventure entirely when the adventure screen is
                        // active; otherwise it reopens the seed entry in menu 42 with the field
                        // refilled.
                        if (advMenuActive)
                        {
                            // ClearSave runs before the adventure selectors and podium models are
                            // torn down.
                            gm_manager.ClearSave();
                            for (int i = 0; i < 4; i++)
                            {
                                Selectors[i].GetComponent<selector>().Randomize();
                                Selectors[i].SetActive(false);
                                if (podium_models[i])
                                {
                                    Destroy(podium_models[i]);
                                }
                            }
                            CharSel = false;
                            advMenuActive = false;
                            adventureActive = false;
                            Menu_Transition(Menu_Type.adventure, Menu_Type.main);
                            menu = 1;
                            Play_Menu_Sound2();
                            selection = 1;
                            UpdateSelection();
                        }
                        else {
                            Play_Menu_Sound2();
                            // The field shows the seed as it was last set, with the same length
                            // and content limits as when it was first opened.
                            input_single.text = gm_manager.adv_rand_seed.ToString();
                            input_single.characterLimit = 9;
                            input_single.contentType = InputField.ContentType.IntegerNumber;
                            single_input_objects.SetActive(true);
                            menu = 42;
                            // The cursor is put on 4, the option that turns seeding off.
                            selection = 4;
                        }
                        
                    }
                    else if (menu == 15 || menu == 14 || menu == 13 || menu == 18 || menu == 20 || menu == 32)
                    {
                        Play_Menu_Sound2();
                        // Each of these menus returns to the main grid with the cursor on the
                        // option that opened it: 5 or 4 for menu 15, 1 for adventure, 2 for
                        // arcade, 7 for extras and 8 for options.
                        if (menu == 15)
                        {
                            if (!tourneyActive)
                            {
                                selection = 5;
                            }
                            else
                            {
                                selection = 4;
                            }
                            UpdateSelection();
                        }
                        if (menu == 18)
                        {
                            adventureActive = false;
                            selection = 1;
                            UpdateSelection();
                        }
                        if (menu == 20)
                        {
                            selection = 2;
                            UpdateSelection();
                        }
                        if(menu == 32) {
                            selection = 7;
                            UpdateSelection();
                        }
                        if (menu == 13)
                        {
                            selection = 8;
                            UpdateSelection();
                        }
                        if (menu == 14)
                        {
                            //dont click out if typing
                            if((input_player1.isFocused || input_player2.isFocused) && Input.inputString != string.Empty) {
                                audio.Stop();
                                return;
                            }
                            // Backing out of name entry hides the fields without copying or saving
                            // the names.
                            name_input_objects.SetActive(false);
                        }
                        // While the player is typing, the return above leaves menu at 14, so this
                        // line is reached only when the fields are not in use.
                        menu = 1;
                    }
                    //NEW - GO BACK TO OPTIONS
                    else if(menu == 25) {
                        menu = 13;
                        // Back from the player list saves the colours and refreshes the podium
                        // bases, the same as its cancel option.
                        option_saveload.Options_Saver();
                        UpdatePodiumBases();
                        Play_Menu_Sound2();
                    }
                    //CHARACTER SELECT BACK, YOU CAN SPAM OTHERWISE
                    else if(menu == 33 || menu == 22 || menu == 34) {
                        cust_char_sel = 0;
                        menu = 32;
                        // Each of these menus saves the options when left with taunt1.
                        option_saveload.Options_Saver();
                        Play_Menu_Sound2();
                    }
                    //costume select back, WORE CAN SPAM SECRET SELECTION
                    else if(menu == 23) {
                        cust_char_sel = 0;
                        cust_cost_sel = 0;
                        Play_Menu_Sound2();
                        menu = 22;
                    }
                    //arcade select back, YOU CAN SPAM OTHERWISE ALSO
                    else if(menu == 21) {
                        Play_Menu_Sound2();
                        menu = 20;
                        // UpdateLBText runs again once menu 20 is current.
                        UpdateLBText();
                    }
                    //PLAYER SELECT LIKE THIS
                    else if(menu == 26) {
                        menu = 25;
                        option_saveload.Options_Saver();
                        Play_Menu_Sound2();
                    }
                    //NEW - GO BACK TO OPTIONS
                    else if(menu == 30 || menu == 31) {
                        menu = 13;
                        // The effects volume is rebuilt on leaving, as it is on confirm, since
                        // previewing voice or announcer may have changed audio.volume.
                        audio.volume = 0.4f * options_manager.masterVolume * options_manager.sfxVolume;
                        option_saveload.Options_Saver();
                        Play_Menu_Sound2();
                    }
                    //misc options
                    else if (menu == 40)
                    {
                        if (options_manager.holidayMode) {
                            holiday_snow.SetActive(true);
                        } else {
                            holiday_snow.SetActive(false);
                        }
                        music_manager.GetComponent<music_main_menu>().UpdateMusic();
                        option_saveload.Options_Saver();
                        Play_Menu_Sound2();
                        menu = 13;
                    }
                    //mod go back
                    else if(menu == 41) {
                        // Arena 39 marks the trophy setup, so back returns there instead of the
                        // arena select.
                        if(arena == 39) {
                            menu = 51;
                            Play_Menu_Sound2();
                        } else {
                            // Leaving the modifier menu clears isModBattle and returns to arena
                            // select.
                            gm_manager.isModBattle = false;
                            Play_Menu_Sound2();
                            menu = 36;
                            Menu_Transition(Menu_Type.main,Menu_Type.arena_select);
                        }
                    }
                    //single seed go back
                    else if(menu == 42) {
                        //dont click out if typing
                        if(input_single.isFocused && Input.inputString != string.Empty) {
                            audio.Stop();
                            return;
                        }
                        // Backing out of the seed entry turns seeding off and returns to adventure
                        // menu 18.
                        gm_manager.adv_randomized = false;
                        single_input_objects.SetActive(false);
                        menu = 18;
                        Play_Menu_Sound2();
                    }
                    else if(menu == 45) {
                        if(options_manager.profile_ID > 0) {
                            menu = 46;
                        } else {
                            menu = 24;
                        }
                        Play_Menu_Sound2();
                    }
                    else if(menu == 46) {
                        // Back from the profile list reloads the options, as its back option does.
                        option_saveload.Options_Loader();
                        menu = 13;
                        Play_Menu_Sound2();
                    }
                    //cutscene menu master select
                    else if(menu == 49) {
                        menu = 32;
                        Play_Menu_Sound2();
                    }
                    //trophies menu
                    else if(menu == 50) {
                        // Both trophies screens reset arena to 0 when left, which undoes the arena
                        // 39 mark used by menu 41.
                        arena = 0;
                        menu = 32;
                        Play_Menu_Sound2();
                    }
                    //trophies menu
                    else if(menu == 51) {
                        arena = 0;
                        menu = 50;
                        Play_Menu_Sound2();
                    }

                    // UpdateSelected runs for every back press that stays off the main grid; the
                    // paths that return to menu 1 set the cursor themselves.
                    if(menu != 1) {
                        UpdateSelected();
                    }
                }

                //arena battle setup changing
                if (menu == 17)
                {
                    // In battle setup, left and right change the value of the highlighted row: 1
                    // score limit, 2 CPUs, 3 difficulty, 4 teams, 5 duplicates, 6 mod battle or
                    // repeats, 7 timer.
                    if(selection == 1) {
                        //arena battle score limit
                        if(Input.GetAxisRaw("Horizontal1") < 0f || Input.GetAxisRaw("Horizontal_dpad1") < 0f) {
                            score_limit--;
                            if(score_limit < 1) {
                                // Score limit wraps between 1 and 100.
                                score_limit = 100;
                            }
                            cooldown = 0.16666667f;
                            audio.clip = menuScrollSound;
                            audio.Play();
                        }
                        if(Input.GetAxisRaw("Horizontal1") > 0f || Input.GetAxisRaw("Horizontal_dpad1") > 0f) {
                            score_limit++;
                            if(score_limit > 100) {
                                // Right from 100 wraps to 1, and left from 1 wraps to 100.
                                score_limit = 1;
                            }
                            cooldown = 0.16666667f;
                            audio.clip = menuScrollSound;
                            audio.Play();
                        }
                    } else if(selection == 2) {
                        //changing cpu player count with friendly subtractive 
                        if (LocalPlayers == 1)
                        {
                            if (Input.GetAxisRaw("Horizontal1") < 0f || Input.GetAxisRaw("Horizontal_dpad1") < 0f)
                            {
                                // With one local player there is always at least one CPU; any
                                // count but four drops team mode, which needs four players.
                                if (cpu_count > 1)
                                {
                                    cpu_count--;
                                    gm_manager.playerAI[1] = false;
                                    if (cpu_count + LocalPlayers != 4)
                                    {
                                        IsTeamBattle = false;
                                        gm_manager.isTeamBattle = IsTeamBattle;
                                    }
                                    // 0.33333334 s is one third of a second, a slower repeat for
                                    // these settings than for the cursor.
                                    cooldown = 0.33333334f;
                                    audio.clip = menuScrollSound;
                                    audio.Play();
                                }
                            }
                            if (Input.GetAxisRaw("Horizontal1") > 0f || Input.GetAxisRaw("Horizontal_dpad1") > 0f)
                            {
                                if (cpu_count < 4)
                                {
                                    cpu_count++;
                                    // At four CPUs player slot 1 is AI-driven as well.
                                    if (cpu_count == 4)
                                    {
                                        gm_manager.playerAI[1] = true;
                                    } else
                                    {
                                        gm_manager.playerAI[1] = false;
                                    }
                                    cooldown = 0.33333334f;
                                    audio.clip = menuScrollSound;
                                    audio.Play();
                                }
                            }
                        }
                        else
                        {
                            if (Input.GetAxisRaw("Horizontal1") < 0f || Input.GetAxisRaw("Horizontal_dpad1") < 0f)
                            {
                                if (cpu_count > 0)
                                {
                                    cpu_count--;
                                    // Dropping below a total of four ends team mode, e.g. 2 local
                                    // and 2 CPUs going down to 1 CPU sets IsTeamBattle false.
                                    if (cpu_count + LocalPlayers != 4)
                                    {
                                        IsTeamBattle = false;
                                        gm_manager.isTeamBattle = IsTeamBattle;
                                    }
                                    cooldown = 0.33333334f;
                                    audio.clip = menuScrollSound;
                                    audio.Play();
                                }
                            }
                            if (Input.GetAxisRaw("Horizontal1") > 0f || Input.GetAxisRaw("Horizontal_dpad1") > 0f)
                            {
                                // With several local players the total never goes past four, e.g.
                                // 3 local allows 0 or 1 CPU.
                                if (cpu_count < 4 - LocalPlayers)
                                {
                                    cpu_count++;
                                    cooldown = 0.33333334f;
                                    audio.clip = menuScrollSound;
                                    audio.Play();
                                }
                            }
                        }
                    }
                    else if (selection == 3)
                    {
                        if (Input.GetAxisRaw("Horizontal1") < 0f || Input.GetAxisRaw("Horizontal_dpad1") < 0f)
                        {
                            // difficulty stays within 0 to diff_names.Length - 1 and does not wrap
                            // at either end.
                            if (difficulty > 0)
                            {
                                difficulty--;
                                cooldown = 0.33333334f;
                                audio.clip = menuScrollSound;
                                audio.Play();
                            }
                        }
                        if (Input.GetAxisRaw("Horizontal1") > 0f || Input.GetAxisRaw("Horizontal_dpad1") > 0f)
                        {
                            if (difficulty < diff_names.Length - 1)
                            {
                                difficulty++;
                                cooldown = 0.33333334f;
                                audio.clip = menuScrollSound;
                                audio.Play();
                            }
                        }
                    }
                    else if (selection == 4)
                    {
                        // Any horizontal push flips the flag, so left and right both toggle it.
                        if (Input.GetAxisRaw("Horizontal1") != 0f || Input.GetAxisRaw("Horizontal_dpad1") != 0f)
                        {
                            if (IsTeamBattle)
                            {
                                IsTeamBattle = false;
                            }
                            else
                            {
                                //activate only if its possible!
                                if (cpu_count + LocalPlayers >= 4)
                                {
                                    IsTeamBattle = true;
                                }
                            }
                            gm_manager.isTeamBattle = IsTeamBattle;
                            cooldown = 0.33333334f;
                            audio.clip = menuScrollSound;
                            audio.Play();
                        }
                    }
                    else if (selection == 5)
                    {
                        if (Input.GetAxisRaw("Horizontal1") != 0f || Input.GetAxisRaw("Horizontal_dpad1") != 0f)
                        {
                            // allowDupes is read in character select to decide whether teammates
                            // may pick the same character.
                            if (allowDupes) {
                                allowDupes = false;
                            }
                            else {
                                allowDupes = true;
                            }
                            cooldown = 0.33333334f;
                            audio.clip = menuScrollSound;
                            audio.Play();
                        }
                    }
                    else if (selection == 6)
                    {
                        if (Input.GetAxisRaw("Horizontal1") != 0f || Input.GetAxisRaw("Horizontal_dpad1") != 0f)
                        {
                            // Setting 6 toggles mod battle outside tourneys and arena repeats
                            // inside them.
                            if(!tourneyActive) {
                                if(modBattle) {
                                    modBattle = false;
                                    gm_manager.isModBattle = false;
                                } else {
                                    modBattle = true;
                                    gm_manager.isModBattle = true;
                                }
                            } else {
                                // allowRepeats is read by the random tourney queue in menu 37 and
                                // by the custom setup in menu 39.
                                if(allowRepeats) {
                                    allowRepeats = false;
                                }
                                else {
                                    allowRepeats = true;
                                }
                            }
                            cooldown = 0.33333334f;
                            audio.clip = menuScrollSound;
                            audio.Play();
                        }
                    }
                    else if (selection == 7)
                    {
                        if (Input.GetAxisRaw("Horizontal1") != 0f || Input.GetAxisRaw("Horizontal_dpad1") != 0f)
                        {
                            // timerOff is flipped on gm_manager directly; arcade clears it, and a
                            // SCORE CONTEST modifier clears it.
                            if (gm_manager.timerOff)
                            {
                                gm_manager.timerOff = false;
                            } else
                            {
                                gm_manager.timerOff = true;
                            }
                            cooldown = 0.33333334f;
                            audio.clip = menuScrollSound;
                            audio.Play();
                        }
                    }
                }

                //modifier select changing
                if(menu == 41) {
                    if (Input.GetAxisRaw("Horizontal1") != 0f || Input.GetAxisRaw("Horizontal_dpad1") != 0f)
                    {
                        // posMod maps the slot's current value to a list position: 0 is empty or
                        // NONE, -1 is RANDOM, entries of the mode's list are themselves, and
                        // anything else is treated as the crystal modifier at modCore.Length.
                        int posMod = -2;
                        //get gamemode mods list
                        string[] modCore;
                        // modCore is the current mode's list of regular modifiers; any gamemode
                        // not named here uses the crate list.
                        if (gm_manager.gamemode == "crate") {
                            modCore = arcade_info.modifiers_crate;
                        } else if (gm_manager.gamemode == "balls") {
                            modCore = arcade_info.modifiers_balls;
                        } else if(gm_manager.gamemode == "ring" || gm_manager.gamemode == "mallet" || gm_manager.gamemode == "dragon") {
                            modCore = arcade_info.modifiers_medieval;
                        } else if(gm_manager.gamemode == "polar") {
                            modCore = arcade_info.modifiers_polar;
                        } else if (gm_manager.gamemode == "pogo") {
                            modCore = arcade_info.modifiers_pogo;
                        } else if(gm_manager.gamemode == "tank") {
                            modCore = arcade_info.modifiers_tank;
                        } else if(gm_manager.gamemode == "dash") {
                            modCore = arcade_info.modifiers_dash;
                        } else {
                            modCore = arcade_info.modifiers_crate;
                        }
                        //get mod pos and define boundaries in context of other lists
                        for(int i = 0; i < modCore.Length; i++) {
                            if (modifiers[selection-1] == modCore[i]) {
                                posMod = i;
                            }
                        }
                        if (modifiers[selection - 1] == string.Empty || modifiers[selection-1] == "NONE") {
                            posMod = 0;
                        } else if (modifiers[selection-1] == "RANDOM") {
                            posMod = -1;
                        }
                        else if (posMod == -2) {
                            posMod = modCore.Length;
                        }
                        if (Input.GetAxisRaw("Horizontal1") < 0f || Input.GetAxisRaw("Horizontal_dpad1") < 0f) {
                            posMod--;
                            // The cycle runs -1 (random), 0 (none), 1 to Length-1 (regular), then
                            // Length (crystal), wrapping at both ends.
                            if (posMod < -1) {
                                posMod = modCore.Length;
                            }
                        }
                        if(Input.GetAxisRaw("Horizontal1") > 0f || Input.GetAxisRaw("Horizontal_dpad1") > 0f) {
                            posMod++;
                            if (posMod > modCore.Length) {
                                posMod = -1;
                            }
                        }
                        //update selection
                        bool crystalMod = false;
                        // Position 0 stores an empty slot rather than modCore[0].
                        if(posMod > 0) {
                            if(posMod != modCore.Length) {
                                modifiers[selection-1] = modCore[posMod];
                            }
                            else {
                                // The crystal entry is the current arena's own: its column in the
                                // mode's row. posMod becomes that column, so the unlock check
                                // below uses the crystal index.
                                crystalMod = true;
                                // If the arena is not in the mode's row, crystal modifier 1 is the
                                // default.
                                int posModEval = 1;
                                // Each mode scans its own table row for the current arena and
                                // stores the crystal modifier of that column.
                                if (gm_manager.gamemode == "crate")
                                {
                                    for (int i = 0; i < 5; i++)
                                    {
                                        if (arena_info.indexes_by_gamemode[0, i] == arena)
                                        {
                                            posModEval = i;
                                            posMod = i;
                                            // break keeps the first column that matches.
                                            break;
                                        }
                                    }
                                    modifiers[selection - 1] = arcade_info.modifiers_crate_crystal[posModEval];
                                }
                                else if (gm_manager.gamemode == "balls")
                                {
                                    for (int i = 0; i < 5; i++)
                                    {
                                        if (arena_info.indexes_by_gamemode[3, i] == arena)
                                        {
                                            posModEval = i;
                                            posMod = i;
                                            break;
                                        }
                                    }
                                    modifiers[selection - 1] = arcade_info.modifiers_balls_crystal[posModEval];
                                }
                                else if (gm_manager.gamemode == "ring" || gm_manager.gamemode == "mallet" || gm_manager.gamemode == "dragon")
                                {
                                    for (int i = 0; i < 5; i++)
                                    {
                                        if (arena_info.indexes_by_gamemode[4, i] == arena)
                                        {
                                            posModEval = i;
                                            posMod = i;
                                            break;
                                        }
                                    }
                                    modifiers[selection - 1] = arcade_info.modifiers_medieval_crystal[posModEval];
                                }
                                else if (gm_manager.gamemode == "polar")
                                {
                                    for (int i = 0; i < 5; i++)
                                    {
                                        if (arena_info.indexes_by_gamemode[1, i] == arena)
                                        {
                                            posModEval = i;
                                            posMod = i;
                                            break;
                                        }
                                    }
                                    modifiers[selection - 1] = arcade_info.modifiers_polar_crystal[posModEval];
                                }
                                else if (gm_manager.gamemode == "pogo")
                                {
                                    for (int i = 0; i < 5; i++)
                                    {
                                        if (arena_info.indexes_by_gamemode[2, i] == arena)
                                        {
                                            posModEval = i;
                                            posMod = i;
                                            break;
                                        }
                                    }
                                    modifiers[selection - 1] = arcade_info.modifiers_pogo_crystal[posModEval];
                                }
                                else if(gm_manager.gamemode == "tank") {
                                    for(int i = 0; i < 5; i++) {
                                        if(arena_info.indexes_by_gamemode[6,i] == arena) {
                                            posModEval = i;
                                            posMod = i;
                                            break;
                                        }
                                    }
                                    modifiers[selection-1] = arcade_info.modifiers_tank_crystal[posModEval];
                                }
                                else if(gm_manager.gamemode == "dash") {
                                    for(int i = 0; i < 5; i++) {
                                        if(arena_info.indexes_by_gamemode[7,i] == arena) {
                                            posModEval = i;
                                            posMod = i;
                                            break;
                                        }
                                    }
                                    modifiers[selection-1] = arcade_info.modifiers_dash_crystal[posModEval];
                                }
                                else
                                {
                                    // Any other gamemode takes its crystal entry from the crate
                                    // list.
                                    modifiers[selection - 1] = arcade_info.modifiers_crate_crystal[posModEval];
                                }
                            }
                        }
                        else if(posMod == 0)  {
                            modifiers[selection - 1] = string.Empty;
                        }
                        else if(posMod == -1) {
                            modifiers[selection-1] = "RANDOM";
                        }
                        //save lock check
                        bool unLocked = false;
                        if(posMod > 0) {
                            if(gm_manager.gamemode == "crate") {
                                // For a regular modifier, posMod is both its index in modCore and
                                // its index in the matching unlock array.
                                if (!crystalMod && options_manager.modsUnlocked_crate[posMod]) {
                                    unLocked = true;
                                } else if(crystalMod) {
                                    // For crate, an out-of-range crystal index falls back to
                                    // unlock flag 1.
                                    if (posMod < options_manager.modsUnlocked_crate_crystal.Length) {
                                        if (options_manager.modsUnlocked_crate_crystal[posMod]) {
                                            unLocked = true;
                                        }
                                    } else if (options_manager.modsUnlocked_crate_crystal[1]) {
                                        unLocked = true;
                                    }
                                }
                            }
                            else if (gm_manager.gamemode == "balls") {
                                if (!crystalMod && options_manager.modsUnlocked_balls[posMod]) {
                                    unLocked = true;
                                } else if (crystalMod && options_manager.modsUnlocked_balls_crystal[posMod]) {
                                    unLocked = true;
                                }
                             }
                            else if (gm_manager.gamemode == "ring" || gm_manager.gamemode == "mallet" || gm_manager.gamemode == "dragon") {
                                if (!crystalMod && options_manager.modsUnlocked_medieval[posMod]) {
                                    unLocked = true;
                                } else if (crystalMod && options_manager.modsUnlocked_medieval_crystal[posMod]) {
                                    unLocked = true;
                                }
                            }
                            else if (gm_manager.gamemode == "polar") {
                                if (!crystalMod && options_manager.modsUnlocked_polar[posMod]) {
                                    unLocked = true;
                                } else if (crystalMod && options_manager.modsUnlocked_polar_crystal[posMod]) {
                                    unLocked = true;
                                }
                            }
                            else if (gm_manager.gamemode == "pogo") {
                                if (!crystalMod && options_manager.modsUnlocked_pogo[posMod]) {
                                    unLocked = true;
                                } else if (crystalMod && options_manager.modsUnlocked_pogo_crystal[posMod]) {
                                    unLocked = true;
                                }
                            }
                            else if(gm_manager.gamemode == "tank") {
                                if(!crystalMod && options_manager.modsUnlocked_tank[posMod]) {
                                    unLocked = true;
                                } else if(crystalMod && options_manager.modsUnlocked_tank_crystal[posMod]) {
                                    unLocked = true;
                                }
                            }
                            else if(gm_manager.gamemode == "dash") {
                                if(!crystalMod && options_manager.modsUnlocked_dash[posMod]) {
                                    unLocked = true;
                                } else if(crystalMod && options_manager.modsUnlocked_dash_crystal[posMod]) {
                                    unLocked = true;
                                }
                            }
                        }
                        // None and random are never locked.
                        if(posMod == 0 || posMod == -1) {
                            unLocked = true;
                        }
                        if(!unLocked) {
                            // A locked choice is still written to modifiers; it is only greyed out
                            // here, and the confirm check in menu 41 then rejects it.
                            menu_texts[selection-1].GetComponent<Gradient>().topColor = Color.gray;
                            menu_texts[selection-1].GetComponent<Gradient>().bottomColor = Color.gray;
                            if(!crystalMod)
                            {
                                // Locked regular modifiers show only their number, so the name
                                // stays hidden.
                                menu_texts[selection - 1].text = "< LOCKED MODIFIER " + posMod + " >";
                            } else
                            {
                                menu_texts[selection - 1].text = "< LOCKED CRYSTAL MODIFIER >";
                            }
                        } else {
                            menu_texts[selection-1].GetComponent<Gradient>().topColor = Color.yellow;
                            menu_texts[selection-1].GetComponent<Gradient>().bottomColor = Color.red;
                            if(posMod > 0 || crystalMod) {
                                // An unlocked choice shows its stored name between arrows, in the
                                // yellow-to-red gradient.
                                menu_texts[selection-1].text = "< " + modifiers[selection-1] + " >";
                            }
                            else if(posMod == 0) {
                                menu_texts[selection-1].text = "< NONE >";
                            }
                            else if(posMod == -1) {
                                menu_texts[selection-1].text = "< RANDOM >";
                            }
                        }
                        
                        // Each modifier change waits one sixth of a second before the next.
                        cooldown = 0.16666667f;
                        audio.clip = menuScrollSound;
                        audio.Play();
                    }
                }

                //rgb changing
                if(menu == 26 && selection < 4) {
                    if(Input.GetAxisRaw("Horizontal1") < 0f || Input.GetAxisRaw("Horizontal_dpad1") < 0f) {
                        if(selection == 1) {
                            // Each step is 1/255, one 8-bit colour level; the channel wraps to 1
                            // at 0 and to 0 at 1, so neither end is held.
                            options_manager.playerColors[playerSelected].r -= 0.003921569f;
                            // The wrap test runs after the step, e.g. r at 0.003 steps to about
                            // -0.0009 and then becomes 1.
                            if(options_manager.playerColors[playerSelected].r <= 0) {
                                options_manager.playerColors[playerSelected].r = 1f;
                            }
                        } else if(selection == 2) {
                            options_manager.playerColors[playerSelected].g -= 0.003921569f;
                            if(options_manager.playerColors[playerSelected].g <= 0) {
                                options_manager.playerColors[playerSelected].g = 1f;
                            }
                        } else {
                            options_manager.playerColors[playerSelected].b -= 0.003921569f;
                            if(options_manager.playerColors[playerSelected].b <= 0) {
                                options_manager.playerColors[playerSelected].b = 1f;
                            }
                        }
                        // The podium gets a new material copy each step with the edited colour.
                        Material menu_mat = new Material(main_podium.GetComponent<MeshRenderer>().material);
                        menu_mat.color = options_manager.playerColors[playerSelected];
                        main_podium.GetComponent<MeshRenderer>().material = menu_mat;
                        menu_model.GetComponent<menu_spawner_main>().UpdateMaterial();
                        // 0.033333335 s is one thirtieth of a second, a fast repeat for fine
                        // colour steps.
                        cooldown = 0.033333335f;
                        audio.clip = menuScrollSound;
                        audio.Play();
                    } if(Input.GetAxisRaw("Horizontal1") > 0f || Input.GetAxisRaw("Horizontal_dpad1") > 0f) {
                        if(selection == 1) {
                            options_manager.playerColors[playerSelected].r += 0.003921569f;
                            // Upward the wrap triggers at 1 or above, e.g. 0.998 steps to about
                            // 1.002 and becomes 0.
                            if(options_manager.playerColors[playerSelected].r >= 1f) {
                                options_manager.playerColors[playerSelected].r = 0f;
                            }
                        } else if(selection == 2) {
                            options_manager.playerColors[playerSelected].g += 0.003921569f;
                            if(options_manager.playerColors[playerSelected].g >= 1f) {
                                options_manager.playerColors[playerSelected].g = 0f;
                            }
                        } else {
                            options_manager.playerColors[playerSelected].b += 0.003921569f;
                            if(options_manager.playerColors[playerSelected].b >= 1f) {
                                options_manager.playerColors[playerSelected].b = 0f;
                            }
                        }
                        Material menu_mat = new Material(main_podium.GetComponent<MeshRenderer>().material);
                        menu_mat.color = options_manager.playerColors[playerSelected];
                        main_podium.GetComponent<MeshRenderer>().material = menu_mat;
                        menu_model.GetComponent<menu_spawner_main>().UpdateMaterial();
                        cooldown = 0.033333335f;
                        audio.clip = menuScrollSound;
                        audio.Play();
                    }
                }

                //display modifier
                if(menu == 30) {
                    if(selection == 1) {
                        if(Input.GetAxisRaw("Horizontal1") < 0f || Input.GetAxisRaw("Horizontal_dpad1") < 0f) {
                            // Quality level steps rely on Unity's own clamping at the ends.
                            QualitySettings.DecreaseLevel();
                            // Display settings repeat only every half second while a direction is
                            // held.
                            cooldown = 0.5f;
                            audio.clip = menuScrollSound;
                            audio.Play();
                        }
                        if(Input.GetAxisRaw("Horizontal1") > 0f || Input.GetAxisRaw("Horizontal_dpad1") > 0f) {
                            QualitySettings.IncreaseLevel();
                            cooldown = 0.5f;
                            audio.clip = menuScrollSound;
                            audio.Play();
                        }
                    }
                    else if (selection == 2)
                    {
                        if (Input.GetAxisRaw("Horizontal1") < 0f || Input.GetAxisRaw("Horizontal_dpad1") < 0f)
                        {
                            options_manager.outlinesMode--;
                            if (options_manager.outlinesMode < 0)
                            {
                                // outlinesMode cycles through 0, 1 and 2.
                                options_manager.outlinesMode = 2;
                            }
                            cooldown = 0.5f;
                            audio.clip = menuScrollSound;
                            audio.Play();
                        }
                        if (Input.GetAxisRaw("Horizontal1") > 0f || Input.GetAxisRaw("Horizontal_dpad1") > 0f)
                        {
                            options_manager.outlinesMode++;
                            if (options_manager.outlinesMode > 2)
                            {
                                options_manager.outlinesMode = 0;
                            }
                            cooldown = 0.5f;
                            audio.clip = menuScrollSound;
                            audio.Play();
                        }
                    }
                    else if (selection == 3)
                    {
                        if (Input.GetAxisRaw("Horizontal1") < 0f || Input.GetAxisRaw("Horizontal_dpad1") < 0f)
                        {
                            // Left steps the anti-aliasing down by one, so it passes through odd
                            // values; from 0 it wraps to 8.
                            if (QualitySettings.antiAliasing != 0)
                            {
                                QualitySettings.antiAliasing--;
                            }
                            else
                            {
                                QualitySettings.antiAliasing = 8;
                            }
                            cooldown = 0.5f;
                            audio.clip = menuScrollSound;
                            audio.Play();
                        }
                        if (Input.GetAxisRaw("Horizontal1") > 0f || Input.GetAxisRaw("Horizontal_dpad1") > 0f)
                        {
                            // Right goes 0, 2, 4 then 8, and 8 wraps to 0; an odd value from the
                            // left step gets 2 added, e.g. 7 goes to 9.
                            if (QualitySettings.antiAliasing != 8)
                            {
                                if (QualitySettings.antiAliasing != 4)
                                {
                                    QualitySettings.antiAliasing += 2;
                                }
                                else
                                {
                                    QualitySettings.antiAliasing = 8;
                                }
                            }
                            else
                            {
                                QualitySettings.antiAliasing = 0;
                            }
                            cooldown = 0.5f;
                            audio.clip = menuScrollSound;
                            audio.Play();
                        }
                    }
                }
                
                //audio mods
                if(menu == 31 && selection < 6) {
                    // Only rows 1 to 5 change a volume; the rows from 6 up are not handled here.
                    if(Input.GetAxisRaw("Horizontal1") < 0f || Input.GetAxisRaw("Horizontal_dpad1") < 0f) {
                        if(selection == 1) {
                            // Volumes step by 0.01 and wrap: past 0 goes to 1, at or past 1 goes
                            // to 0. Float steps can leave the value a little under 0 or over 1
                            // before it wraps.
                            if(options_manager.masterVolume > 0) {
                                // For example, 0.005 steps to about -0.005; the next left press
                                // then sets 1, since the value is no longer above 0.
                                options_manager.masterVolume -= 0.01f;
                            } else {
                                options_manager.masterVolume = 1;
                            }
                            // Master appears in both the effects and the music formula, so both
                            // sources are updated on this row.
                            audio.volume = 0.4f * options_manager.masterVolume * options_manager.sfxVolume;
                            GameObject music_man = GameObject.Find("music_manager");
                            music_man.GetComponent<AudioSource>().volume = 0.2f * options_manager.masterVolume * options_manager.musicVolume;
                        }
                        else if(selection == 2) {
                            if(options_manager.sfxVolume > 0) {
                                options_manager.sfxVolume -= 0.01f;
                            } else {
                                options_manager.sfxVolume = 1;
                            }
                            audio.volume = 0.4f * options_manager.masterVolume * options_manager.sfxVolume;
                        }
                        else if(selection == 3) {
                            if(options_manager.musicVolume > 0) {
                                options_manager.musicVolume -= 0.01f;
                            } else {
                                options_manager.musicVolume = 1f;
                            }
                            GameObject music_man = GameObject.Find("music_manager");
                            music_man.GetComponent<AudioSource>().volume = 0.2f * options_manager.masterVolume * options_manager.musicVolume;
                        }
                        else if(selection == 4) {
                            if(options_manager.voiceVolume > 0) {
                                options_manager.voiceVolume -= 0.01f;
                            } else {
                                options_manager.voiceVolume = 1f;
                            }
                            // Voice and announcer changes set the menu source to their own level,
                            // so the scroll sound previews that channel.
                            audio.volume = 0.4f * options_manager.masterVolume * options_manager.voiceVolume;
                        }
                        else if(selection == 5) {
                            if(options_manager.announcerVolume > 0) {
                                options_manager.announcerVolume -= 0.01f;
                            } else {
                                options_manager.announcerVolume = 1f;
                            }
                            audio.volume = 0.4f * options_manager.masterVolume * options_manager.announcerVolume;
                        }
                        cooldown = 0.033333335f;
                        audio.clip = menuScrollSound;
                        audio.Play();
                    }
                    if(Input.GetAxisRaw("Horizontal1") > 0f || Input.GetAxisRaw("Horizontal_dpad1") > 0f) {
                        if(selection == 1) {
                            // Upward, a value already at or above 1 wraps to 0 instead of growing
                            // further.
                            if(options_manager.masterVolume < 1) {
                                options_manager.masterVolume += 0.01f;
                            } else {
                                options_manager.masterVolume = 0f;
                            }
                            audio.volume = 0.4f * options_manager.masterVolume * options_manager.sfxVolume;
                            GameObject music_man = GameObject.Find("music_manager");
                            music_man.GetComponent<AudioSource>().volume = 0.2f * options_manager.masterVolume * options_manager.musicVolume;
                        }
                        else if(selection == 2) {
                            if(options_manager.sfxVolume < 1) {
                                options_manager.sfxVolume += 0.01f;
                            } else {
                                options_manager.sfxVolume = 0;
                            }
                            audio.volume = 0.4f * options_manager.masterVolume * options_manager.sfxVolume;
                        }
                        else if(selection == 3) {
                            if(options_manager.musicVolume < 1) {
                                options_manager.musicVolume += 0.01f;
                            } else {
                                options_manager.musicVolume = 0;
                            }
                            GameObject music_man = GameObject.Find("music_manager");
                            music_man.GetComponent<AudioSource>().volume = 0.2f * options_manager.masterVolume * options_manager.musicVolume;
                        }
                        else if(selection == 4) {
                            if(options_manager.voiceVolume < 1) {
                                options_manager.voiceVolume += 0.01f;
                            } else {
                                options_manager.voiceVolume = 0;
                            }
                            audio.volume = 0.4f * options_manager.masterVolume * options_manager.voiceVolume;
                        }
                        else if(selection == 5) {
                            if(options_manager.announcerVolume < 1) {
                                options_manager.announcerVolume += 0.01f;
                            } else {
                                options_manager.announcerVolume = 0;
                            }
                            audio.volume = 0.4f * options_manager.masterVolume * options_manager.announcerVolume;
                        }
                        cooldown = 0.033333335f;
                        audio.clip = menuScrollSound;
                        audio.Play();
                    }
                }

                //misc stuff
                if(menu == 40 && selection < 3) {
                    if(Input.GetAxisRaw("Horizontal1") != 0f || Input.GetAxisRaw("Horizontal_dpad1") != 0f) {
                        //tutorial option
                        if(selection == 1) {
                            // Any horizontal push flips tutorialsEnabled on or off.
                            if(options_manager.tutorialsEnabled) {
                                options_manager.tutorialsEnabled = false;
                            }
                            else {
                                options_manager.tutorialsEnabled = true;
                            }
                        }
                        //XMAS OPTION
                        else if(selection == 2) {
                            bool itemFound = false;
                            //set xmas variable
                            if(options_manager.holidayMode) {
                                options_manager.holidayMode = false;
                            } else {
                                options_manager.holidayMode = true;
                            }

                            //attempt to give item annually if first time for holiday mode
                            //disable / enable xmas overrides if item was given
                            if(item_info.inventory.Count > 0) {
                                for(int i = 0; i < item_info.inventory.Count; i++) {
                                    if(item_info.inventory[i].ID == 36) {
                                        itemFound = true;
                                        for(int k = 0; k < item_info.inventory[i].equipped.Length; k++) {
                                            if(options_manager.holidayMode) {
                                                item_info.inventory[i].equipped[k] = true;
                                            } else {
                                                item_info.inventory[i].equipped[k] = false;
                                            }
                                        }
                                    }
                                }
                            }
                            // An item is given only when none with ID 36 exists, holiday mode has
                            // just been turned on and Give_Item returns true; the && order means
                            // Give_Item is not called otherwise.
                            if(!itemFound && options_manager.holidayMode && item_info.Give_Item()) {
                                // The newest inventory entry is taken as the item just given, then
                                // set to ID 36 with all twelve equipped flags true.
                                item_info.inventory[item_info.inventory.Count-1].ID = 36;
                                for(int j = 0; j < 12; j++) {
                                    item_info.inventory[item_info.inventory.Count-1].equipped[j] = true;
                                }
                            }
                        }
                        // Music is refreshed after either toggle, even though only the holiday row
                        // can change it.
                        music_manager.GetComponent<music_main_menu>().UpdateMusic();
                        cooldown = 0.5f;
                        audio.clip = menuScrollSound;
                        audio.Play();
                    }
                }
            }
        }
        //character selection
        else if(IsLocal)
        {
            //changing local selections
            for(int i = 1; i < LocalPlayers+1; i++) {
                // Player numbers 1 to LocalPlayers build the axis names, e.g. Horizontal2 for
                // player 2, so each player moves only their own selector.
                if(Input.GetAxisRaw("Horizontal" + i) < 0f || Input.GetAxisRaw("Horizontal_dpad" + i) < 0f) //left
                {
                    // A selector moves only while its player has no model on the podium; continue
                    // ends that player's input for this frame after one move.
                    if(!podium_models[i-1])
                    {
                        Selectors[i-1].GetComponent<selector>().PrevSel();
                        cooldown = 0.16666667f;
                        audio.clip = menuScrollSound;
                        audio.Play();
                        continue;
                    }
                }
                if(Input.GetAxisRaw("Horizontal" + i) > 0f || Input.GetAxisRaw("Horizontal_dpad" + i) > 0f)//right
                {
                    if(!podium_models[i-1])
                    {
                        Selectors[i-1].GetComponent<selector>().NextSel();
                        cooldown = 0.16666667f;
                        audio.clip = menuScrollSound;
                        audio.Play();
                        continue;
                    }
                }
                if(Input.GetAxisRaw("Vertical" + i) > 0f || Input.GetAxisRaw("Vertical_dpad" + i) > 0f) //up
                {
                    if(!podium_models[i-1])
                    {
                        Selectors[i-1].GetComponent<selector>().VerSel(false);
                        cooldown = 0.16666667f;
                        audio.clip = menuScrollSound;
                        audio.Play();
                        continue;
                    }
                }
                if(Input.GetAxisRaw("Vertical" + i) < 0f || Input.GetAxisRaw("Vertical_dpad" + i) < 0f) //down
                {
                    if(!podium_models[i-1])
                    {
                        Selectors[i - 1].GetComponent<selector>().VerSel(true);
                        cooldown = 0.16666667f;
                        audio.clip = menuScrollSound;
                        audio.Play();
                        continue;
                    }
                }
                //selecting
                if(Input.GetButtonDown("Jump" + i))
                {
                    // A confirm from a player who already has a model placed is ignored.
                    if(!podium_models[i-1])
                    {
                        //update local selection array
                        int unit = Selectors[i-1].GetComponent<selector>().sel + 1;
                        int spec = i;
                        // The podium is found by name, podium_1 to podium_4, so those objects must
                        // exist in the scene.
                        GameObject target_pod = GameObject.Find("podium_" + i);
                        //sound checks
                        Play_Menu_Sound2();
                        // Selector positions are mapped to character numbers through this table; a
                        // position not listed plays the error sound and ends Update for this
                        // frame.
                        if(unit == 1) {
                            unit = 1;
                        }
                        else if(unit == 6) {
                            unit = 2;
                        }
                        else if(unit == 2) {
                            unit = 3;
                        }
                        else if(unit == 9) {
                            unit = 4;
                        }
                        else if(unit == 10) {
                            unit = 5;
                        }
                        else if(unit == 7) {
                            unit = 6;
                        }
                        else if(unit == 4) {
                            unit = 7;
                        }
                        else if(unit == 3) {
                            unit = 8;
                        }
                        else if(unit == 11) {
                            unit = 11;
                        }
                        else if(unit == 12) {
                            unit = 12;
                        }
                        else {
                            Play_Error_Sound();
                            // This return also skips the remaining players' input for this frame.
                            return;
                        }
                        //picked yourself
                        if(IsTeamBattle)
                        {
                            // In team battles, teammates 1 and 2 cannot share a character in
                            // adventure, arcade or when duplicates are off.
                            if(adventureActive || arcadeActive || !allowDupes)
                            {
                                // For example, if player 2 holds character 3, player 1 picking 3
                                // gets the error sound.
                                if (i == 1 && unit == gm_manager.playerChars[2])
                                {
                                    Play_Error_Sound();
                                    return;
                                }
                                if (i == 2 && unit == gm_manager.playerChars[1])
                                {
                                    Play_Error_Sound();
                                    return;
                                }
                            }
                        }
                        //lets set it up!
                        GameObject newPod = prefabs_players[0].prefab_crate[options_manager.costumes[0]];
                        // Character, prefab and costume are stored per player slot, with the
                        // costume taken from that character's saved choice.
                        gm_manager.playerChars[spec] = unit;
                        newPod = prefabs_players[unit-1].prefab_crate[options_manager.costumes[unit-1]];
                        gm_manager.playerPrefabs[spec] = prefabs_players[unit - 1].prefab_crate[options_manager.costumes[unit - 1]];
                        gm_manager.playerCostumes[spec] = options_manager.costumes[unit - 1];
                        Debug.Log("Player Setup: " + spec);
                        if (podium_models[i - 1])
                        {
                            Destroy(podium_models[i-1]);
                        }
                        // The model is a child of the podium with no rotation, the Y offset and
                        // unit scale, so podium transforms do not skew it.
                        podium_models[i - 1] = Instantiate(newPod, target_pod.transform);
                        podium_models[i-1].transform.localRotation = Quaternion.identity;
                        podium_models[i-1].transform.localPosition = Vector3.zero + new Vector3(0f,podiumYoffset,0f);
                        // The model is marked as a reference and set up for this player slot with
                        // Menu_Setup(spec).
                        podium_models[i - 1].GetComponent<podium_model>().reference = true;
                        podium_models[i - 1].GetComponent<podium_model>().Menu_Setup(spec);
                        podium_models[i - 1].transform.localScale = new Vector3(1f,1f,1f);
                        // Placing a model shows this player's costume menu; the back-out hides all
                        // four again.
                        costume_menus[i-1].SetActive(true);
                        // The quarter-second cooldown stops the next axis input from acting
                        // straight after a model is placed.
                        cooldown = 0.25f;
                    }
                }
            }
        }
        else
        {
            // With a non-local join, only local player 1's controls move the cursor; a placed
            // model ends input.
            if(podium_models[LocalPlayer-1])
            {
                // Once this client's model is placed, all further input for the frame ends here.
                return;
            }
            // Only one direction is taken per frame through this else-if chain, unlike the
            // separate checks in the local loop.
            if(Input.GetAxisRaw("Horizontal" + 1) < 0f || Input.GetAxisRaw("Horizontal_dpad" + 1) < 0f) //left
            {
                Selectors[LocalPlayer-1].GetComponent<selector>().PrevSel();
                cooldown = 0.16666667f;
                audio.clip = menuScrollSound;
                audio.Play();
            }
            else if(Input.GetAxisRaw("Horizontal" + 1) > 0f || Input.GetAxisRaw("Horizontal_dpad" + 1) > 0f)//right
            {
                Selectors[LocalPlayer-1].GetComponent<selector>().NextSel();
                cooldown = 0.16666667f;
                audio.clip = menuScrollSound;
                audio.Play();
            }
            else if (Input.GetAxisRaw("Vertical" + 1) > 0f || Input.GetAxisRaw("Vertical_dpad" + 1) > 0f) //up
            {
                Selectors[LocalPlayer - 1].GetComponent<selector>().VerSel(false);
                cooldown = 0.16666667f;
                audio.clip = menuScrollSound;
                audio.Play();
            }
            else if (Input.GetAxisRaw("Vertical" + 1) < 0f || Input.GetAxisRaw("Vertical_dpad" + 1) < 0f) //down
            {
                Selectors[LocalPlayer - 1].GetComponent<selector>().VerSel(true);
                cooldown = 0.16666667f;
                audio.clip = menuScrollSound;
                audio.Play();
            }
            else if(Input.GetButtonDown("Jump" + 1))
            {
                //REMEMBER PODIUM TAKES FROM OPTIONS MANAGER.COSTUMES
                int unit = Selectors[LocalPlayer-1].GetComponent<selector>().sel + 1;
                // Here only positions 1, 2 and 7 confirm; the rest give an error, and no character
                // is stored.
                if(unit > 2 && unit != 7) {
                    Play_Error_Sound();
                } else {
                    Play_Menu_Sound1();
                }
                // The quarter-second cooldown applies after both the accepted and the rejected
                // confirm.
                cooldown = 0.25f;
            }
        }
    }
}
