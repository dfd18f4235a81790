/*
 * Runs the in-game pause overlay, which has three pages: a main list, a quit confirmation and a
 * volume options page. The field menu picks the page, and the matching entry of menus is the only
 * one kept active. Enabling the object pauses play and fills a score panel, either from
 * gamemode_manager or, in a warp room, with the active profile's progress counts. Choosing resume,
 * restart or quit calls UnPauseGame before the object deactivates itself. Update reads player
 * one's buttons and axes each frame, and cooldown holds back repeated moves. DisableScore is read
 * only in OnEnable, so it takes effect the next time the menu opens, and frozen is cleared only by
 * an outside call to UnFreeze.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Video;

public class pause_menu : MonoBehaviour {

/// <summary>
/// Highlighted row on the current page; each pause_menu_text compares its own menuItem against this
/// value to decide whether to pulse.
/// </summary>
public int selection;
/// <summary>
/// Current page: 0 is the main list, 1 the quit confirmation, 2 the volume options. It also indexes
/// menus and maxSelection.
/// </summary>
public int menu;
/// <summary>
/// Frames left before stick or d-pad input is read again. Update lowers it by one per call and
/// keeps running while Time.timeScale is 0, so it counts frames, not seconds.
/// </summary>
public float cooldown;
/// <summary>
/// Highest selectable row per page; moving past either end wraps. The main list has rows 0 to 4
/// (resume, restart, rules, options, quit), the quit page 0 to 1, and options 0 to 2. Start cuts
/// the main list to 0 to 1 in a cutscene.
/// </summary>
int[] maxSelection = new int[] {4,1,2};
public AudioClip menuScrollSound, menuAcceptSound, menuErrorSound;
/// <summary>
/// Page roots indexed by menu; after each confirm press only menus[menu] stays active.
/// </summary>
public GameObject[] menus;
/// <summary>
/// Entries 0 to 4 are the volume labels in the order master, music, sfx, voice, announcer. Entry 5
/// is the header that a warp room rewrites with the progress percentage.
/// </summary>
public GameObject[] texts;
/// <summary>
/// Score panel slots, zero-based, while the gamemodes player arrays are one-based. The warp room
/// layout uses five slots, other layouts four.
/// </summary>
public GameObject[] score_icons;
public GameObject[] score_text;
public GameObject score_bg;
public Sprite[] item_icons;
public Sprite big_score_menu;
/// <summary>
/// Cleared by DisableRestart; choosing restart then only plays the error sound.
/// </summary>
bool restartAllowed = true;
/// <summary>
/// Cleared by DisableScore. It gates both the score panel built in OnEnable and the taunt1 score
/// toggle in Update.
/// </summary>
bool score_allowed = true;
/// <summary>
/// Which score the next taunt1 press shows: false means round plus tourney totals, true means the
/// round score alone.
/// </summary>
bool score_mode;
/// <summary>
/// Set when the rules screen opens; while it is set, Update ignores all input.
/// </summary>
public bool frozen;
/// <summary>
/// Stops the two-player slot shuffle in OnEnable from running more than once.
/// </summary>
bool first_setup;
/// <summary>
/// Set by DisableScore(true) and never cleared in this class. With scores off, it chooses the
/// progress panel over hiding the panel.
/// </summary>
bool warp_room;
public RectTransform score_full_transform;
/// <summary>
/// Volumes when the options page was opened. Leaving the page divides every source by these
/// when they are non-zero.
/// </summary>
float oldMaster = 1;
float oldMusic = 1;
bool rules_allowed = true;

/// <summary>
/// Cutscene mode: OnEnable skips the score panel, the main list is cut to two rows, and restart
/// ends the cutscene.
/// </summary>
public bool is_cutscene;
public cutscene_manager cs_manager;
/// <summary>
/// Set when the rules screen is shown, so that UnPauseGame resets the rave_music beat.
/// </summary>
public bool showed_rules;

/// <summary>
/// Writes the five volume labels from the stored settings, floored to whole percent (0.756 shows
/// 75%). The menu's own AudioSource is set to half of sfx times master, the same rule the sound
/// helpers use.
/// </summary>
void Start () {
    if (!is_cutscene) {
        for (int i=0;i<5;i++) {
            if (i == 0) {
                texts[i].GetComponent<Text>().text = "< MASTER VOLUME: "+Mathf.FloorToInt((options_manager.masterVolume)*100)+"% >";
            } else if (i == 1) {
                texts[i].GetComponent<Text>().text = "< MUSIC VOLUME: "+Mathf.FloorToInt((options_manager.musicVolume)*100)+"% >";
            } else if (i == 2) {
                texts[i].GetComponent<Text>().text = "< SFX VOLUME: "+Mathf.FloorToInt((options_manager.sfxVolume)*100)+"% >";
            } else if (i == 3) {
                texts[i].GetComponent<Text>().text = "< VOICE VOLUME: "+Mathf.FloorToInt((options_manager.voiceVolume)*100)+"% >";
            } else if (i == 4) {
                texts[i].GetComponent<Text>().text = "< ANNOUNCER VOL.: "+Mathf.FloorToInt((options_manager.announcerVolume)*100)+"% >";
            }
        }
    } else {
        // In a cutscene only resume and restart stay selectable.
        maxSelection[0] = 1;
    }

    selection = 0;
    GetComponent<AudioSource>().volume = 0.5f*options_manager.sfxVolume*options_manager.masterVolume;
}

/// <summary>
/// Runs every time the menu is shown. It resets to row 0 of the main page, pauses play, and then,
/// outside cutscenes, lays out the score panel.
/// </summary>
void OnEnable() {
    for (int i=0;i<menus.Length;i++) {
        if (i == 0) {
            menus[i].SetActive(true);
        } else {
            menus[i].SetActive(false);
        }
    }
    selection = 0;
    cooldown = 0;
    menu = 0;
    PauseGame();
    if (is_cutscene) {
        return;
    }

    if (score_allowed) {
        // This branch needs a gamemode_manager object that carries a gamemodes component.
        gamemodes gamemodesScript = GameObject.Find("gamemode_manager").GetComponent<gamemodes>();
        for (int j=0;j<gamemodesScript.playerCount;j++) {
            int scoreToShow;
            // Slot j shows player j+1, because the gamemodes arrays are indexed from 1.
            scoreToShow = gamemodesScript.playerScore[j+1];
            // Pads to two digits: 7 shows "07", 12 shows "12".
            if (scoreToShow < 10) {
                score_text[j].GetComponent<Text>().text = "0"+scoreToShow.ToString();
            } else {
                score_text[j].GetComponent<Text>().text = scoreToShow.ToString();
            }
            score_text[j].GetComponent<Gradient>().topColor = options_manager.playerColors[j+1];
            score_text[j].GetComponent<Gradient>().bottomColor = options_manager.playerColors[j+1];
            // The character ID is passed to GetIcon minus one; the costume is passed as it stands.
            score_icons[j].GetComponent<SpriteRenderer>().sprite = char_info.GetIcon(gamemodesScript.playerChars[j+1]-1, gamemodesScript.playerCostumes[j+1]);
        }
        // Three players: the fourth slot is hidden.
        if (gamemodesScript.playerCount == 3) {
            score_text[3].SetActive(false);
            score_icons[3].SetActive(false);
        } else if (gamemodesScript.playerCount == 2) {
            // Two players move into the middle two slot positions. The guard matters: on a second
            // pass slot 0 would copy slot 1's already-moved position, which is slot 2's original
            // place, so both slots would end up stacked there.
            if (!first_setup) {
                score_icons[0].transform.localPosition = score_icons[1].transform.localPosition;
                score_icons[1].transform.localPosition = score_icons[2].transform.localPosition;
                score_text[0].transform.localPosition = score_text[1].transform.localPosition;
                score_text[1].transform.localPosition = score_text[2].transform.localPosition;
                score_icons[2].SetActive(false);
                score_icons[3].SetActive(false);
                score_text[2].SetActive(false);
                score_text[3].SetActive(false);
                first_setup = true;
            } else {
            }
        } else if (gamemodesScript.isTeamBattle) {
            score_text[1].SetActive(false);
            score_text[3].SetActive(false);
            score_text[2].GetComponent<RectTransform>().anchoredPosition3D = new Vector3(240, 50,0);
            score_icons[2].GetComponent<RectTransform>().anchoredPosition3D = new Vector3(145, 60,0);
            score_icons[3].GetComponent<RectTransform>().anchoredPosition3D = new Vector3(335, 60,0);
        }
    } else {
        // Scores off outside a warp room: the background and all four slots are hidden.
        if (!warp_room) {
            score_bg.SetActive(false);
            for (int j=0;j<4;j++) {
                score_text[j].SetActive(false);
                score_icons[j].SetActive(false);
            }
        } else {
            // Warp room: swaps in the larger background sprite and shifts the whole panel and its
            // background to new anchored positions.
            score_bg.GetComponent<SpriteRenderer>().sprite = big_score_menu;
            score_full_transform.GetComponent<RectTransform>().anchoredPosition3D = new Vector3(-80, 0,0);
            score_bg.GetComponent<RectTransform>().anchoredPosition3D = new Vector3(90, 60,0);

            // The active profile's progress fraction, rounded up, so 0.421 shows "PAUSED - 43%".
            texts[5].GetComponent<Text>().text = "PAUSED - "+Mathf.Ceil(options_manager.profile_progress[options_manager.profile_ID]*100f)+"%";
            int item_amount = 0;
            // Slot 0 shows crystals with item_icons[2], slot 1 gems with item_icons[1], slot 2
            // trophies with item_icons[0], slot 3 medals and slot 4 relics. Gem and trophy icons
            // are drawn at scale 15, the rest at 8. score_text and score_icons need at least five
            // entries here.
            for (int j=0;j<5;j++) {
                if (j == 2) {
                    item_amount = options_manager.profile_progress_trophy[options_manager.profile_ID];
                    score_icons[j].transform.localScale = Vector3.one*15;
                    score_icons[j].GetComponent<SpriteRenderer>().sprite = item_icons[0];
                } else if (j == 1) {
                    item_amount = options_manager.profile_progress_gem[options_manager.profile_ID];
                    score_icons[j].transform.localScale = Vector3.one*15;
                    score_icons[j].GetComponent<SpriteRenderer>().sprite = item_icons[1];
                } else if (j == 0) {
                    item_amount = options_manager.profile_progress_crystal[options_manager.profile_ID];
                    score_icons[j].transform.localScale = Vector3.one*8;
                    score_icons[j].GetComponent<SpriteRenderer>().sprite = item_icons[2];
                } else if (j == 3) {
                    item_amount = options_manager.profile_progress_medal[options_manager.profile_ID];
                    score_icons[j].transform.localScale = Vector3.one*8;
                    score_icons[j].GetComponent<SpriteRenderer>().sprite = item_icons[3];
                } else if (j == 4) {
                    item_amount = options_manager.profile_progress_relic[options_manager.profile_ID];
                    score_icons[j].transform.localScale = Vector3.one*8;
                    score_icons[j].GetComponent<SpriteRenderer>().sprite = item_icons[4];
                }
                // Slots may have been hidden by an earlier layout, so each one is switched back
                // on.
                score_text[j].SetActive(true);
                if (item_amount < 10) {
                    score_text[j].GetComponent<Text>().text = "0"+item_amount.ToString();
                } else {
                    score_text[j].GetComponent<Text>().text = item_amount.ToString();
                }
                score_icons[j].SetActive(true);
            }
        }
    }
}

/// <summary>
/// Pauses the main camera's music, sets time scale to 0 and video playback speed to 0 for every
/// VideoPlayer. It also tells a cutscene_manager to pause if one exists in the scene.
/// </summary>
void PauseGame() {
    Camera.main.GetComponent<AudioSource>().Pause();
    Time.timeScale = 0;
    foreach (VideoPlayer player in FindObjectsOfType<VideoPlayer>()) {
        player.playbackSpeed = 0;
    }
    if (GameObject.Find("cutscene_manager")) {
        GameObject.Find("cutscene_manager").GetComponent<cutscene_manager>().Toggle_Pause(true);
    }
}

/// <summary>
/// Reverses PauseGame. Time scale and video speed go back to exactly 1, not to whatever values they
/// held before the pause.
/// </summary>
public void UnPauseGame() {
    // Camera music at time 0 is started with Play; otherwise the paused clip resumes where it
    // stopped.
    if (Camera.main.GetComponent<AudioSource>().time > 0) {
        Camera.main.GetComponent<AudioSource>().UnPause();
    } else {
        Camera.main.GetComponent<AudioSource>().Play();
    }

    // If no rave_music exists, showed_rules stays set and is checked again on the next unpause.
    if (showed_rules) {
        if (FindObjectOfType<rave_music>()) {
            FindObjectOfType<rave_music>().ResetBeat();
            showed_rules = false;
        }
    }
    Time.timeScale = 1;
    foreach (VideoPlayer player in FindObjectsOfType<VideoPlayer>()) {
        player.playbackSpeed = 1;
    }
    if (GameObject.Find("cutscene_manager")) {
        GameObject.Find("cutscene_manager").GetComponent<cutscene_manager>().Toggle_Pause(false);
    }
}

/// <summary>
/// Greys the restart label. restartAllowed is checked only when restart is chosen, so this takes
/// effect even while the menu is open.
/// </summary>
public void DisableRestart() {
    restartAllowed = false;
    menus[0].transform.Find("text_restart").gameObject.GetComponent<Gradient>().topColor = Color.grey;
    menus[0].transform.Find("text_restart").gameObject.GetComponent<Gradient>().bottomColor = Color.grey;
}

/// <summary>
/// Can only switch warp room mode on, never off. Both flags are read in OnEnable, so the panel
/// changes the next time the menu is enabled.
/// </summary>
public void DisableScore(bool isWarpRoom) {
    if (isWarpRoom) {
        warp_room = true;
    }
    score_allowed = false;
}

/// <summary>
/// Greys the rules label; choosing rules then plays the error sound.
/// </summary>
public void DisableRules() {
    rules_allowed = false;
    menus[0].transform.Find("text_rules").gameObject.GetComponent<Gradient>().topColor = Color.grey;
    menus[0].transform.Find("text_rules").gameObject.GetComponent<Gradient>().bottomColor = Color.grey;
}

/// <summary>
/// Clears the input lock set when rules are opened; no code in this class calls it.
/// </summary>
public void UnFreeze() {
    frozen = false;
}
	
/// <summary>
/// One frame of input, in order: the taunt1 score toggle, a Jump1 confirm on the current page,
/// then, once cooldown is spent, cursor movement or volume changes.
/// </summary>
void Update () {
    if (frozen) {
        return;
    }
    if (Input.GetButtonDown("taunt1")) {
        if (score_allowed) {
            gamemodes gamemodesScript = GameObject.Find("gamemode_manager").GetComponent<gamemodes>();
            // The toggle works only while gamemodes.queue_active is set.
            if (gamemodesScript.queue_active) {
                for (int i=0;i<gamemodesScript.playerCount;i++) {
                    int scoreToShow;
                    if (!score_mode) {
                        // Example: round score 3 and tourney score 5 show "08" on the first press
                        // and "03" on the next.
                        scoreToShow = gamemodesScript.playerScore[i+1]+gamemodesScript.playerScore_tourney[i+1];
                    } else {
                        scoreToShow = gamemodesScript.playerScore[i+1];
                    }
                    if (scoreToShow < 10) {
                        score_text[i].GetComponent<Text>().text = "0"+scoreToShow.ToString();
                    } else {
                        score_text[i].GetComponent<Text>().text = scoreToShow.ToString();
                    }
                }
                if (!score_mode) {
                    score_mode = true;
                } else {
                    score_mode = false;
                }
                AcceptSound();
            }
        }
    }
    if (Input.GetButtonDown("Jump1")) {
        if (menu == 0) {
            if (selection == 0) {
                GameObject gamemodes = GameObject.Find("gamemode_manager");
                if (gamemodes) {
                    gamemodes.GetComponent<gamemodes>().Remote_MenuSound();
                }
                // Play resumes before the object deactivates itself.
                UnPauseGame();
                gameObject.SetActive(false);
            }
            if (selection == 1) {
                //RESTART
                GameObject gamemodes =  GameObject.Find("gamemode_manager");
                GameObject game_manager = GameObject.Find("game_manager");

                // In a cutscene, restart ends the cutscene instead. End_Cutscene runs only when
                // gamemode_manager exists, but the menu closes either way.
                if (is_cutscene) {
                    UnPauseGame();
                    if (gamemodes) {
                        gamemodes.GetComponent<gamemodes>().Remote_MenuSound();
                        cs_manager.End_Cutscene();
                    }
                    gameObject.SetActive(false);
                    return;
                }
                if (!restartAllowed) {
                    ErrorSound();
                    return;
                }
                // Time scale is back at 1 before RestartRound runs.
                UnPauseGame();
                // Restart goes to the first manager found: round_behaviour on game_manager,
                // otherwise the named managers in the order listed. If none is found, an error is
                // logged and the menu still closes.
                if (game_manager) {
                    game_manager.GetComponent<round_behaviour>().RestartRound();
                } else {
                    if (GameObject.Find("round_manager_balls")) {
                        GameObject.Find("round_manager_balls").GetComponent<round_manager_balls>().RestartRound();
                    } else if (GameObject.Find("game_manager_boss")) {
                        GameObject.Find("game_manager_boss").GetComponent<game_manager_boss>().RestartRound();
                    } else if (GameObject.Find("game_manager_boss_oxide")) {
                        GameObject.Find("game_manager_boss_oxide").GetComponent<game_manager_boss_oxide>().RestartRound();
                    } else if (GameObject.Find("round_manager_ring")) {
                        GameObject.Find("round_manager_ring").GetComponent<round_manager_ring>().RestartRound();
                    } else if (GameObject.Find("round_manager_mallet")) {
                        GameObject.Find("round_manager_mallet").GetComponent<round_manager_mallet>().RestartRound();
                    } else if (GameObject.Find("round_manager_polar")) {
                        GameObject.Find("round_manager_polar").GetComponent<round_manager_polar>().RestartRound();
                    } else if (GameObject.Find("round_manager_boss_bearminator")) {
                        GameObject.Find("round_manager_boss_bearminator").GetComponent<round_manager_boss_bearminator>().RestartRound();
                    }  else if (GameObject.Find("round_manager_pogo")) {
                        GameObject.Find("round_manager_pogo").GetComponent<round_manager_pogo>().RestartRound();
                    }  else if (GameObject.Find("round_manager_rave")) {
                        GameObject.Find("round_manager_rave").GetComponent<round_manager_rave>().RestartRound();
                    }  else if (GameObject.Find("round_manager_dragon")) {
                        GameObject.Find("round_manager_dragon").GetComponent<round_manager_dragon>().RestartRound();
                    } else if ((GameObject.Find("round_manager_royale"))) {
                        GameObject.Find("round_manager_royale").GetComponent<round_manager_royale>().RestartRound();
                    }else {
                        Debug.LogError("ADD NEW MANAGER TO PAUSE MENU!");
                    }
                }
                if (gamemodes) {
                    gamemodes.GetComponent<gamemodes>().Remote_MenuSound();
                }

                gameObject.SetActive(false);
            }
            if (selection == 2) {
                //RULES
                if (!rules_allowed) {
                    ErrorSound();
                    return;
                }
                // Rules leave the menu open: the load screen is shown, input is frozen, and
                // showed_rules makes the next UnPauseGame reset the rave beat. Without a
                // gamemode_manager nothing happens and no sound plays.
                GameObject gamemodes =  GameObject.Find("gamemode_manager");
                if (gamemodes) {
                    gamemodes.GetComponent<gamemodes>().Remote_MenuSound();
                    gamemodes.GetComponent<gamemodes>().LoadScreen_Load(true);
                    frozen = true;
                    showed_rules = true;
                }
            }
            if (selection == 3) {
                //OPTIONS
                AcceptSound();
                // Opens the options page and records the current master and music volumes so they
                // can be rescaled on exit. The cursor starts on row 2.
                menu = 2;
                oldMaster = options_manager.masterVolume;
                oldMusic = options_manager.musicVolume;
                selection = 2;
            }
            if (selection == 4) {
                // Opens the quit confirmation with the cursor on row 1, the back entry, so a
                // second quick press does not quit.
                AcceptSound();
                selection = 1;
                menu = 1;
            }
        } else if (menu == 1) {
            if (selection == 0) {
                //QUIT
                GameObject gamemodes = GameObject.Find("gamemode_manager");
                // Time is restored before ForceQuit runs. Without a gamemode_manager the menu just
                // closes.
                UnPauseGame();
                if (gamemodes) {
                    gamemodes.GetComponent<gamemodes>().Remote_MenuSound();
                    gamemodes.GetComponent<gamemodes>().ForceQuit();
                }
                gameObject.SetActive(false);
            } else {
                //BACK
                AcceptSound();
                // Back returns to row 0 of the main page, not to the quit row.
                menu = 0;
                selection = 0;
            }
        } else if (menu == 2) {
            // Any confirm press leaves the options page; moving between rows and changing values
            // are handled by the axis code below.
            AcceptSound();
            menu = 0;
            selection = 0;

            // A master change is applied to every AudioSource in the scene. Example: old 0.5 and
            // new 0.8 turn a source at 0.25 into 0.25 / 0.5 * 0.8 = 0.4. With an old master of 0
            // the source is only multiplied, so a source at 0 stays at 0.
            if (oldMaster != options_manager.masterVolume) {
                AudioSource[] audioSources = FindObjectsOfType<AudioSource>();
                for (int i=0;i<audioSources.Length;i++) {
                    if (oldMaster > 0) {
                        audioSources[i].volume = audioSources[i].volume/oldMaster;
                    }
                    audioSources[i].volume = audioSources[i].volume*options_manager.masterVolume;
                }
                // The settings are saved once for each changed setting, so leaving the page can
                // save twice.
                option_saveload.Options_Saver();
            }
            if (oldMusic != options_manager.musicVolume) {
                // The camera music gets this rescale on top of the master one above; for example,
                // music going from 0.5 to 1 doubles its volume.
                AudioSource temp_audioSources = Camera.main.GetComponent<AudioSource>();
                if (oldMusic > 0) {
                    temp_audioSources.volume = temp_audioSources.volume/oldMusic;
                }
                temp_audioSources.volume = temp_audioSources.volume*options_manager.musicVolume;
                option_saveload.Options_Saver();
            }
        }
		// Runs after every confirm that did not return early. It blocks navigation for 5 frames
		// and activates only the page in menu, even if the object was just deactivated.
		cooldown = 5;
		for (int i=0;i<menus.Length;i++) {
			if (i == menu) {
				menus[i].SetActive(true);
			} else {
				menus[i].SetActive(false);
			}
		}
    }
    if (cooldown > 0) {
        cooldown--;
    } else {

        // On the list pages either axis moves the cursor: up or right goes back a row, down or
        // left goes forward, wrapping at both ends. Example: on the quit page, up on row 0 moves
        // to row 1.
        if (menu != 2) {

            if (Input.GetAxisRaw("Vertical1") > 0 || Input.GetAxisRaw("Vertical_dpad1") > 0
                || Input.GetAxisRaw("Horizontal1") > 0 || Input.GetAxisRaw("Horizontal_dpad1") > 0) {
                if (selection > 0) {
                    selection--;
                } else {
                    selection = maxSelection[menu];
                }
                // While a direction is held, the cursor moves once every 11 frames: 10 frames of
                // cooldown, then the move.
                cooldown = 10;
                ScrollSound();
            } else if (Input.GetAxisRaw("Vertical1") < 0 || Input.GetAxisRaw("Vertical_dpad1") < 0
                || Input.GetAxisRaw("Horizontal1") < 0 || Input.GetAxisRaw("Horizontal_dpad1") < 0) {
                if (selection < maxSelection[menu]) {
                    selection++;

                } else {
                    selection = 0;
                }
                cooldown = 10;
                ScrollSound();
            }
        } else {
            // On the options page only vertical input changes the row; horizontal input changes
            // the selected volume.
            if (Input.GetAxisRaw("Vertical1") > 0 || Input.GetAxisRaw("Vertical_dpad1") > 0) {
                if (selection > 0) {
                    selection--;
                } else {
                    selection = maxSelection[menu];
                }
                cooldown = 10;
                ScrollSound();
            } else if (Input.GetAxisRaw("Vertical1") < 0 || Input.GetAxisRaw("Vertical_dpad1") < 0) {
                if (selection < maxSelection[menu]) {
                    selection++;

                } else {
                    selection = 0;
                }
                cooldown = 10;
                ScrollSound();
            }
            // Left lowers the selected volume by 0.01 and wraps to 1 once it is at or below 0.
            // Right raises it by 0.01 and wraps to 0 once it is at or above 1.
            if (Input.GetAxisRaw("Horizontal1") < 0 || Input.GetAxisRaw("Horizontal_dpad1") < 0) {
                if (selection == 0) {
                    if (options_manager.masterVolume > 0) {
                        options_manager.masterVolume -= 0.01f;
                    } else {
                        options_manager.masterVolume = 1;
                    }
                    // The label floors the value, so 0.999 shows 99%.
                    texts[selection].GetComponent<Text>().text = "< MASTER VOLUME: "+Mathf.FloorToInt((options_manager.masterVolume)*100)+"% >";
                }
                if (selection == 1) {
                    if (options_manager.musicVolume > 0) {
                        options_manager.musicVolume -= 0.01f;
                    } else {
                        options_manager.musicVolume = 1;
                    }
                    texts[selection].GetComponent<Text>().text = "< MUSIC VOLUME: "+Mathf.FloorToInt((options_manager.musicVolume)*100)+"% >";
                }
                if (selection == 5) {
                    if (options_manager.sfxVolume > 0) {
                        options_manager.sfxVolume -= 0.01f;
                    } else {
                        options_manager.sfxVolume = 1;
                    }
                    texts[selection].GetComponent<Text>().text= "< SFX VOLUME: "+Mathf.FloorToInt((options_manager.sfxVolume)*100)+"% >";
                }
                if (selection == 3) {
                    if (options_manager.voiceVolume > 0) {
                        options_manager.voiceVolume -= 0.01f;
                    } else {
                        options_manager.voiceVolume = 1;
                    }
                    texts[selection].GetComponent<Text>().text= "< VOICE VOLUME: "+Mathf.FloorToInt((options_manager.voiceVolume)*100)+"% >";
                }
                if (selection == 4) {
                    if (options_manager.announcerVolume > 0) {
                        options_manager.announcerVolume -= 0.01f;
                    } else {
                        options_manager.announcerVolume = 1;
                    }
                    texts[selection].GetComponent<Text>().text = "< ANNOUNCER VOLUME: "+Mathf.FloorToInt((options_manager.announcerVolume)*100)+"% >";
                }
                if (selection != 2) {
                    // A held direction repeats every third frame: the next two frames spend the
                    // cooldown of 2, and the value changes again on the one after.
                    cooldown = 2;
                    ScrollSound();
                }
            } else if (Input.GetAxisRaw("Horizontal1") > 0 || Input.GetAxisRaw("Horizontal_dpad1") > 0) {
                if (selection == 0) {
                    if (options_manager.masterVolume < 1) {
                        options_manager.masterVolume += 0.01f;
                    } else {
                        options_manager.masterVolume = 0;
                    }
                    texts[selection].GetComponent<Text>().text = "< MASTER VOLUME: "+Mathf.FloorToInt((options_manager.masterVolume)*100)+"% >";
                }
                if (selection == 1) {
                    if (options_manager.musicVolume < 1) {
                        options_manager.musicVolume += 0.01f;
                    } else {
                        options_manager.musicVolume = 0;
                    }
                    texts[selection].GetComponent<Text>().text = "< MUSIC VOLUME: "+Mathf.FloorToInt((options_manager.musicVolume)*100)+"% >";
                }
                if (selection == 5) {
                    if (options_manager.sfxVolume < 1) {
                        options_manager.sfxVolume += 0.01f;
                    } else {
                        options_manager.sfxVolume = 0;
                    }
                    texts[selection].GetComponent<Text>().text = "< SFX VOLUME: "+Mathf.FloorToInt((options_manager.sfxVolume)*100)+"% >";
                }
                if (selection == 3) {
                    if (options_manager.voiceVolume < 1) {
                        options_manager.voiceVolume += 0.01f;
                    } else {
                        options_manager.voiceVolume = 0;
                    }
                    texts[selection].GetComponent<Text>().text = "< VOICE VOLUME: "+Mathf.FloorToInt((options_manager.voiceVolume)*100)+"% >";
                }
                if (selection == 4) {
                    if (options_manager.announcerVolume < 1) {
                        options_manager.announcerVolume += 0.01f;
                    } else {
                        options_manager.announcerVolume = 0;
                    }
                    texts[selection].GetComponent<Text>().text = "< ANNOuNCER VOLUME: "+Mathf.FloorToInt((options_manager.announcerVolume)*100)+"% >";
                }
                if (selection != 2) {
                    cooldown = 2;
                    ScrollSound();
                }
            }
        }
    }
}

/// <summary>
/// Volume is recomputed before each play so option changes apply at once: half of sfx times master,
/// so 0.8 and 0.5 give 0.2.
/// </summary>
void AcceptSound() {
    GetComponent<AudioSource>().volume = options_manager.masterVolume*options_manager.sfxVolume*0.5f;
    GetComponent<AudioSource>().clip = menuAcceptSound;
    GetComponent<AudioSource>().Play();
}

/// <summary>
/// Same volume rule as AcceptSound, with the error clip.
/// </summary>
void ErrorSound() {
    GetComponent<AudioSource>().volume = options_manager.masterVolume*options_manager.sfxVolume*0.5f;
    GetComponent<AudioSource>().clip = menuErrorSound;
    GetComponent<AudioSource>().Play();
}

/// <summary>
/// Same volume rule as AcceptSound, with the scroll clip.
/// </summary>
void ScrollSound() {
    GetComponent<AudioSource>().volume = options_manager.masterVolume*options_manager.sfxVolume*0.5f;
    GetComponent<AudioSource>().clip = menuScrollSound;
    GetComponent<AudioSource>().Play();
}

}
