/*
 * Runs the arcade hub menu between matches. A run is ten levels: a solo level 1, a solo level 10,
 * and eight path levels in between, each with a left, center and right choice. Start builds the
 * run plan into the shared gamemodes object and draws the board of icons, and Update turns input
 * into restart, quit, path-switch, shuffle and start actions. Arc_Randomize makes the real choices
 * first and starts the scene load, while Arc_RandomStep rerolls only the displayed values every
 * 0.05 seconds. Load_Finished then restores the real choices and writes them into the plan. Return
 * runs after a match: it marks the level played, unlocks content and shows rank and records when
 * the run ends.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Unity calls Start once and Update every frame. Start and Play_Rand_EndSnd are also invoked by
/// name with a delay, and Arc_RandomStep is driven by InvokeRepeating, so renaming any of them
/// breaks those string-based calls.
/// </summary>
public class arc_manager : MonoBehaviour
{
    /// <summary>
    /// Most menu clips play on audio_sfx through the Play_* helpers. The randomizer start clip
    /// plays on menu_audience, and arcMusic and arcWinMusic play on the AudioSource attached to
    /// this object.
    /// </summary>
    [Header("Audio")]
    public AudioClip menuSound1;
    public AudioClip menuSound2;
    public AudioClip menuErrorSound;
    public AudioClip menuScrollSound;

    public AudioClip menuRandomizerStepSound;
    public AudioClip menuRandomizerEndSound;
    public AudioClip menuRandomizerStartSound;

    public AudioClip arcMusic;
    public AudioClip arcWinMusic;

    /// <summary>
    /// Build index of the arena that is selected or about to load; StartLoad hands it to the loader
    /// and to gm_manager. While the randomizer animates, it holds rolling display values, and
    /// Load_Finished restores it from arena_decided.
    /// </summary>
    public int arena;
    /// <summary>
    /// Six working modifier slots for the selected level, mirrored into gm_manager.modifiers. Loops
    /// across the class index 0 to 5, so the array must keep six entries. Load_Finished reads an
    /// empty slot 0 as "no modifiers chosen yet".
    /// </summary>
    public string[] modifiers = new string[] { string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty };
    /// <summary>
    /// Rank names indexed by the 0 to 9 result of CalculateRank. The screen shows them as place 10
    /// minus rank, so index 9 appears as place 1 and index 0 as place 10.
    /// </summary>
    public string[] arc_ranks = new string[] { "GARBAGE", "BOOTLEG", "PLASTIC", "RUSTY", "URANIUM", "SAPPHIRE", "BRONZE", "SILVER", "GOLD", "PLATINUM" };
    /// <summary>
    /// arc_randomizer_activated is true while a shuffle is rolling and blocks the prompts and path
    /// moves in Update. arc_randomizer_finished is set by Load_Finished once the scene is ready,
    /// and it is what lets Jump1 enter the level.
    /// </summary>
    public bool arc_randomizer_activated;
    public bool arc_randomizer_finished;
    public float arc_randomizer_time;
    public GameObject arc_randomizer_arena_text;
    public GameObject arc_randomizer_mod_text;
    public GameObject arc_randomizer_interaction_text;
    public GameObject arc_randomizer_selection_frame;
    public GameObject arc_randomizer_icon_group;
    public GameObject arc_randomizer_lb_group;
    /// <summary>
    /// One split marker per path index 0 to 7. Start shows a marker when the matching
    /// arc_path_split flag is false, which is the same case in which Update lets the player cross
    /// between those two paths.
    /// </summary>
    public GameObject[] arc_splits_left;
    public GameObject[] arc_splits_right;
    /// <summary>
    /// Two solo icons for levels 1 and 10, then eight icons per path indexed by level minus 2.
    /// Child 0 of an icon is hidden by Start and switched on by Return for the slot it marks with
    /// the loader's render texture.
    /// </summary>
    public GameObject[] arc_level_icons_solo;
    public GameObject[] arc_level_icons_left;
    public GameObject[] arc_level_icons_right;
    public GameObject[] arc_level_icons_center;
    /// <summary>
    /// Rank-indexed lookup tables: gradient colors for the rank label, body materials for the
    /// relic, and gem materials for relic renderers named RelicGem. Each table needs ten entries,
    /// because CalculateRank can return any index from 0 to 9.
    /// </summary>
    public Color[] arc_rank_colors_top;
    public Color[] arc_rank_colors_bottom;
    public Material[] arc_rank_materials;
    public Material[] arc_rank_gem_materials;
    public GameObject arc_relic;
    public bool arc_new_record;
    /// <summary>
    /// Labels by fixed index. Indexes 0 and 1 are headings with their values in 3 and 4, 5 holds
    /// the action label on the results screen, and 6 and 7 are the TEAMS and CPU headings with
    /// their values in 8 and 9. Indexes 3, 4, 8 and 9 carry an arc_text_randomizer that is disabled
    /// whenever fixed text is written there.
    /// </summary>
    public Text[] arc_texts;
    public TextPic arc_text_interact;
    public TextPic arc_text_buttons;
    public Sprite[] character_sprites;
    public Image[] character_icons;
    public RectTransform[] character_icon_rect;
    /// <summary>
    /// All four sources get their volume in Start as 0.3 times the master volume times the matching
    /// channel setting from options_manager.
    /// </summary>
    public AudioSource announcer;
    public AudioSource menu_audience;
    public AudioSource audio_sfx;
    public AudioSource audio;
    /// <summary>
    /// This class only writes the camera's target positions and mode number. On the results screen
    /// it also moves the camera's transform directly.
    /// </summary>
    public loadscreen_camera cameraControl;
    public RawImage icon_entry;
    public RawImage icon_exit;

    public tutorial_manager tut_man;

    /// <summary>
    /// The randomizer animation stops once fillAmount reaches 1. This class only resets it to 0 (in
    /// Return and on restart).
    /// </summary>
    public Image progressBar;

    /// <summary>
    /// Gates both Update's input handling and StartLoad. StartLoad clears it, so later StartLoad
    /// calls from the same key press do nothing. Start and Load_Finished set it again, and Return
    /// does so once the first solo level has been recorded.
    /// </summary>
    public bool menuActive = true;

    /// <summary>
    /// The arena picked for a pending load while the display rolls. 0 means nothing is pending, so
    /// Load_Finished only copies it into arena when it is non-zero, and then resets it to 0.
    /// </summary>
    public int arena_decided;

    /// <summary>
    /// Set when leaving arcade mode. It blocks every input branch in Update, makes StartLoad skip
    /// the tutorial page, and makes Load_Finished only switch the camera mode.
    /// </summary>
    public bool arcadeEnding;

    /// <summary>
    /// Seconds left before another path move or restart prompt is accepted. Update counts it down
    /// only while menuActive is set; a path move sets 0.25 and a confirmed restart sets 0.5.
    /// </summary>
    public float path_cooldown;

    /// <summary>
    /// These flags choose which parts Arc_RandomStep rerolls on each tick. Arc_Randomize clears all
    /// four before setting the ones for its type, and type -1 sets all four.
    /// </summary>
    private bool randomizing_arena;
    private bool randomizing_mods;
    private bool randomizing_cpu;
    private bool randomizing_teams;
    /// <summary>
    /// Modifiers decided for a pending load, copied from modifiers before the animation overwrites
    /// them. Load_Finished restores them when slot 0 is not empty, then clears all six.
    /// </summary>
    public string[] mods_decided = new string[] { string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty };
    /// <summary>
    /// -1 means no pending value. When one is set, Load_Finished copies it into gm_manager.skill or
    /// arc_team_mode, replacing whatever the animation last displayed, and resets it to -1.
    /// </summary>
    public int cpu_decided = -1;
    public int teams_decided = -1;
    /// <summary>
    /// The gamemodes component found by object name in Start. It holds the run plan (per-level
    /// arenas, pools, modifiers, CPU and team settings), the current level and path, and the match
    /// settings. Return's cleanup spares the object named gamemode_manager, so this state survives
    /// between matches.
    /// </summary>
    private gamemodes gm_manager;
    /// <summary>
    /// Pending yes/no prompts. Jump1 confirms whichever one is set, restart first, and taunt1
    /// cancels it. While either is set, the interact label shows the question instead of the
    /// shuffle text.
    /// </summary>
    private bool restart_confirmed;
    private bool quit_confirmed;

    /// <summary>
    /// char_storage is a copy of playerChars 0 to 4 taken on the first Start. storage_filled stops
    /// later Start calls (restart, or the delayed Invoke in Return) from overwriting it, so Return
    /// can put back slots 3 and 4 after Update has replaced them.
    /// </summary>
    private bool storage_filled;
    public int[] char_storage;

    // Start is called before the first frame update
    void Start()
    {
        // Looked up by name on every Start. If the object were missing, GetComponent on the null
        // result would throw before any other setup ran.
        gm_manager = GameObject.Find("gamemode_manager").GetComponent<gamemodes>();

        //Audio levels, announcer, effects and music
        audio = GetComponent<AudioSource>();
        // The music clip is only assigned here; playback is not started in this method.
        audio.clip = arcMusic;
        // Example: master 1 and music 0.5 give 0.3 × 1 × 0.5 = 0.15. The audience source uses the
        // sfx setting, the same one as audio_sfx.
        audio.volume = 0.3f * options_manager.masterVolume * options_manager.musicVolume;

        audio_sfx.volume = 0.3f * options_manager.masterVolume * options_manager.sfxVolume;
        announcer.volume = 0.3f * options_manager.masterVolume * options_manager.announcerVolume;
        menu_audience.volume = 0.3f * options_manager.masterVolume * options_manager.sfxVolume;

        // Pending choices are reset so that a restart never reuses the arena or modifiers decided
        // for the previous level.
        arc_randomizer_time = 0.225f;
        arena_decided = 0;
        for (int i = 0; i < mods_decided.Length; i++)
        {
            mods_decided[i] = string.Empty;
        }

        // Index 0 is copied too, although this class only reads indexes 1 to 4 of the stored copy.
        if (!storage_filled)
        {
            char_storage = new int[] { gm_manager.playerChars[0], gm_manager.playerChars[1], gm_manager.playerChars[2], gm_manager.playerChars[3], gm_manager.playerChars[4] };
            storage_filled = true;
        }

        // Camera targets for the start of a run. These are the same values Return sets while the
        // first solo level is still unrecorded.
        cameraControl.cam_pos_main = new Vector3(0.0f, 0.0f, -1240.0f);
        cameraControl.cam_pos_right = new Vector3(0.0f, 0.0f, -778.0f);
        cameraControl.cam_pos_tut_page1 = new Vector3(0.0f, -260.0f, -1240.0f);

        // The entry icon and every slot Return marks all show the loader's shared render texture.
        icon_entry.texture = LoadingScreenManager.rendTex;

        //Arcade: RANDOMIZE THE ARENAS AND MODIFIERS
        if (gm_manager.arc_arenas_solo[0] == -1)
        {
            // The plan is built only while the first solo arena is still -1, that is, before level
            // 1 has been decided; later Start calls keep the existing plan. The eight iterations
            // fill path indexes 0 to 7, which serve levels 2 to 9.
            int rnd;
            for (int i = 0; i < 8; i++)
            {
                // Index 0 is skipped, so the split flags for the first path level keep whatever
                // gm_manager already holds. For the other indexes, each flag is true with
                // probability 1 in 3: Range(0, 3) yields 0, 1 or 2, and only 1 counts. A true flag
                // closes the connection between the two paths it names.
                if (i != 0)
                {
                    rnd = Random.Range(0, 3);
                    if (rnd == 1)
                    {
                        gm_manager.arc_path_split_left[i] = true;
                    }
                    else
                    {
                        gm_manager.arc_path_split_left[i] = false;
                    }
                    rnd = Random.Range(0, 3);
                    if (rnd == 1)
                    {
                        gm_manager.arc_path_split_right[i] = true;
                    }
                    else
                    {
                        gm_manager.arc_path_split_right[i] = false;
                    }
                }
                //Left path
                rnd = Random.Range(0, 9);
                // Range(0, 9) yields 0 to 8. A 0 leaves the slot empty (1 in 9); 1 to 4 fix an
                // arena from gamemode row rnd - 1 (4 in 9); 5 to 8 leave the arena open, with a
                // random pool and starter modifiers (4 in 9).
                if (rnd == 0) //NO LEVEL, FAIL
                {
                    // An empty slot is marked by arena -1 together with an empty modifier slot 0.
                    // The center and right checks below and the icon code test exactly this pair.
                    gm_manager.arc_arenas_left[i] = -1;
                    for (int j = 0; j < 6; j++)
                    {
                        gm_manager.arc_mods_left[i, j] = string.Empty;
                    }
                    gm_manager.arc_cpu_left[i] = -1;
                    gm_manager.arc_teams_left[i] = -1;
                }
                else if (rnd <= 4) //SET ARENA, RANDOM MOD
                {
                    // The candidates are the five entries of row rnd - 1 with duplicates dropped,
                    // so the list holds between 1 and 5 distinct arena indexes.
                    List<int> valid_arenas = new List<int>();
                    for (int j = 0; j < 5; j++)
                    {
                        if (!valid_arenas.Contains(arena_info.indexes_by_gamemode[rnd - 1, j]))
                        {
                            valid_arenas.Add(arena_info.indexes_by_gamemode[rnd - 1, j]);
                        }
                    }
                    //Avoid repeating the same gamemode
                    if (i > 0)
                    {
                        // Removal is skipped when only one candidate is left, so the list can
                        // never become empty. If the previous arena is not among the candidates,
                        // Remove simply returns false and nothing changes.
                        if(valid_arenas.Count > 1)
                        {
                            valid_arenas.Remove(gm_manager.arc_arenas_left[i - 1]);
                        }
                    }
                    gm_manager.arc_arenas_left[i] = valid_arenas[Random.Range(0, valid_arenas.Count)];
                    for (int j = 0; j < 6; j++)
                    {
                        gm_manager.arc_mods_left[i, j] = string.Empty;
                    }
                    gm_manager.arc_cpu_left[i] = -1;
                    gm_manager.arc_teams_left[i] = -1;
                }
                else //RANDOM EVERYTHING
                {
                    // Pools are the numbers 0 to 4. The left path removes at most one of them, the
                    // center at most two and the right at most three, so at least two candidates
                    // always remain to draw from.
                    List<int> valid_pools = new List<int>();
                    for (int j = 0; j < 5; j++)
                    {
                        valid_pools.Add(j);
                    }
                    //Avoid repeating the same pool
                    if (i > 0)
                    {
                        valid_pools.Remove(gm_manager.arc_pools_left[i - 1]);
                    }
                    // The pool is stored before Arc_Randomize_Mods_Starter runs, because that
                    // method reads it back from arc_pools_left[i] to pick its modifier list and
                    // clash rules.
                    gm_manager.arc_pools_left[i] = valid_pools[Random.Range(0,valid_pools.Count)];
                    // The arena stays -1 so that Arc_Randomize draws the actual arena from the
                    // pool when this level is shuffled. The non-empty modifier slot 0 written by
                    // the starter is what tells this slot apart from an empty one.
                    gm_manager.arc_arenas_left[i] = -1;
                    Arc_Randomize_Mods_Starter(i, 0);
                    gm_manager.arc_cpu_left[i] = -1;
                    gm_manager.arc_teams_left[i] = -1;
                }

                //Center path
                rnd = Random.Range(0, 9);
                // If the left slot at this index is empty, rnd is redrawn from 1 to 8 so the
                // center cannot be empty as well. The right path applies the same rule against the
                // center, so every level index ends with at least one path that has a level.
                if (gm_manager.arc_arenas_left[i] == -1 && gm_manager.arc_mods_left[i, 0] == string.Empty)
                {
                    rnd = Random.Range(1, 9); //If the left path leads nowhere, we need to make sure this one doesn't
                }
                if (rnd == 0) //NO LEVEL, FAIL
                {
                    gm_manager.arc_arenas_center[i] = -1;
                    for (int j = 0; j < 6; j++)
                    {
                        gm_manager.arc_mods_center[i, j] = string.Empty;
                    }
                    gm_manager.arc_cpu_center[i] = -1;
                    gm_manager.arc_teams_center[i] = -1;
                }
                else if (rnd <= 4) //SET ARENA, RANDOM MOD
                {
                    List<int> valid_arenas = new List<int>();
                    for (int j = 0; j < 5; j++)
                    {
                        if (!valid_arenas.Contains(arena_info.indexes_by_gamemode[rnd - 1, j]))
                        {
                            valid_arenas.Add(arena_info.indexes_by_gamemode[rnd - 1, j]);
                        }
                    }
                    //Avoid repeating the same gamemode
                    if (valid_arenas.Count > 1)
                    {
                        // Here the same level's left arena is removed, and then the previous
                        // center arena, each only while more than one candidate remains. Example:
                        // with candidates {A, B}, where A is the left arena and B was the previous
                        // center arena, A is removed and B stays because it is now the last one.
                        valid_arenas.Remove(gm_manager.arc_arenas_left[i]);
                    }
                    if(i > 0)
                    {
                        if (valid_arenas.Count > 1)
                        {
                            valid_arenas.Remove(gm_manager.arc_arenas_center[i - 1]);
                        }
                    }
                    gm_manager.arc_arenas_center[i] = valid_arenas[Random.Range(0, valid_arenas.Count)];
                    for (int j = 0; j < 6; j++)
                    {
                        gm_manager.arc_mods_center[i, j] = string.Empty;
                    }
                    gm_manager.arc_cpu_center[i] = -1;
                    gm_manager.arc_teams_center[i] = -1;
                }
                else //RANDOM EVERYTHING
                {
                    List<int> valid_pools = new List<int>();
                    for (int j = 0; j < 5; j++)
                    {
                        valid_pools.Add(j);
                    }
                    // The center never draws the pool value stored for the left path at this
                    // index, nor the one stored for itself at the previous index.
                    valid_pools.Remove(gm_manager.arc_pools_left[i]); //No repeated pools, Center
                    //Avoid repeating the same pool
                    if (i > 0)
                    {
                        valid_pools.Remove(gm_manager.arc_pools_center[i - 1]);
                    }
                    gm_manager.arc_pools_center[i] = valid_pools[Random.Range(0, valid_pools.Count)];
                    gm_manager.arc_arenas_center[i] = -1;
                    Arc_Randomize_Mods_Starter(i, 1);
                    gm_manager.arc_cpu_center[i] = -1;
                    gm_manager.arc_teams_center[i] = -1;
                }

                //Right path
                rnd = Random.Range(0, 9);
                if (gm_manager.arc_arenas_center[i] == -1 && gm_manager.arc_mods_center[i, 0] == string.Empty)
                {
                    rnd = Random.Range(1, 9); //If the center path leads nowhere, we need to make sure this one doesn't
                }
                if (rnd == 0) //NO LEVEL, FAIL
                {
                    gm_manager.arc_arenas_right[i] = -1;
                    for (int j = 0; j < 6; j++)
                    {
                        gm_manager.arc_mods_right[i, j] = string.Empty;
                    }
                    gm_manager.arc_cpu_right[i] = -1;
                    gm_manager.arc_teams_right[i] = -1;
                }
                else if (rnd <= 4) //SET ARENA, RANDOM MOD
                {
                    List<int> valid_arenas = new List<int>();
                    for (int j = 0; j < 5; j++)
                    {
                        if (!valid_arenas.Contains(arena_info.indexes_by_gamemode[rnd - 1, j]))
                        {
                            valid_arenas.Add(arena_info.indexes_by_gamemode[rnd - 1, j]);
                        }
                    }
                    //Avoid same gamemode in the other 2 paths
                    if (valid_arenas.Count > 1)
                    {
                        // The right path drops both other paths' arenas for this level, then its
                        // own previous arena, each step again only while more than one candidate
                        // is left.
                        valid_arenas.Remove(gm_manager.arc_arenas_left[i]);
                    }
                    if (valid_arenas.Count > 1)
                    {
                        valid_arenas.Remove(gm_manager.arc_arenas_center[i]);
                    }
                    //Avoid repeating the same gamemode
                    if (i > 0)
                    {
                        if (valid_arenas.Count > 1)
                        {
                            valid_arenas.Remove(gm_manager.arc_arenas_right[i - 1]);
                        }
                    }
                    gm_manager.arc_arenas_right[i] = valid_arenas[Random.Range(0, valid_arenas.Count)];
                    for(int j=0; j < 6; j++)
                    {
                        gm_manager.arc_mods_right[i, j] = string.Empty;
                    }
                    gm_manager.arc_cpu_right[i] = -1;
                    gm_manager.arc_teams_right[i] = -1;
                }
                else //RANDOM EVERYTHING
                {
                    List<int> valid_pools = new List<int>();
                    for (int j = 0; j < 5; j++)
                    {
                        valid_pools.Add(j);
                    }
                    valid_pools.Remove(gm_manager.arc_pools_left[i]); //No repeated pools, Center
                    valid_pools.Remove(gm_manager.arc_pools_center[i]);
                    //Avoid repeating the same pool
                    if (i > 0)
                    {
                        valid_pools.Remove(gm_manager.arc_pools_right[i - 1]);
                    }
                    gm_manager.arc_pools_right[i] = valid_pools[Random.Range(0, valid_pools.Count)];
                    gm_manager.arc_arenas_right[i] = -1;
                    Arc_Randomize_Mods_Starter(i, 2);
                    gm_manager.arc_cpu_right[i] = -1;
                    gm_manager.arc_teams_right[i] = -1;
                }
            }
        }
        // Solo icons are reset on every Start. Slot 0 gets random_icons[10], the same icon used
        // for empty path slots, and slot 1 gets random_icons[9]; both children stay hidden until
        // Return marks a slot.
        arc_level_icons_solo[0].GetComponent<RawImage>().texture = arena_info.random_icons[10].texture;
        arc_level_icons_solo[0].transform.GetChild(0).gameObject.SetActive(false);
        arc_level_icons_solo[1].GetComponent<RawImage>().texture = arena_info.random_icons[9].texture;
        arc_level_icons_solo[1].transform.GetChild(0).gameObject.SetActive(false);
        // Redraws all 24 path icons and all 16 split markers from the plan. Running Start again,
        // on restart or through the delayed Invoke, refreshes the board even when the plan itself
        // was not rebuilt above.
        for (int i = 0; i < 8; i++)
        {
            // A true split flag hides the marker. The same true flag blocks movement across that
            // edge in Update and removes the matching arrow in the shuffle label.
            if (gm_manager.arc_path_split_left[i])
            {
                arc_splits_left[i].SetActive(false);
            }
            else
            {
                arc_splits_left[i].SetActive(true);
            }
            if (gm_manager.arc_path_split_right[i])
            {
                arc_splits_right[i].SetActive(false);
            }
            else
            {
                arc_splits_right[i].SetActive(true);
            }
            // Icon rule for each slot: a fixed arena shows its own icon, an open pool slot shows
            // random_icons at the pool number, and an empty slot shows the same icon as solo slot
            // 0.
            if (gm_manager.arc_arenas_left[i] != -1) //Set icon depending on arena
            {
                arc_level_icons_left[i].GetComponent<RawImage>().texture = arena_info.GetIcon(gm_manager.arc_arenas_left[i], false, 0).texture;
            }
            else if (gm_manager.arc_mods_left[i,0] != string.Empty) //Set icon depending on type (pick a random arena icon out of the pool)
            {
                arc_level_icons_left[i].GetComponent<RawImage>().texture = arena_info.random_icons[gm_manager.arc_pools_left[i]].texture;
            }
            else //Set icon to missing
            {
                arc_level_icons_left[i].GetComponent<RawImage>().texture = arena_info.random_icons[10].texture;
            }
            arc_level_icons_left[i].transform.GetChild(0).gameObject.SetActive(false);

            if (gm_manager.arc_arenas_center[i] != -1) //Set icon depending on arena
            {
                arc_level_icons_center[i].GetComponent<RawImage>().texture = arena_info.GetIcon(gm_manager.arc_arenas_center[i], false, 0).texture;
            }
            else if (gm_manager.arc_mods_center[i,0] != string.Empty) //Set icon depending on type (pick a random arena icon out of the pool)
            {
                arc_level_icons_center[i].GetComponent<RawImage>().texture = arena_info.random_icons[gm_manager.arc_pools_center[i]].texture;
            }
            else //Set icon to missing
            {
                arc_level_icons_center[i].GetComponent<RawImage>().texture = arena_info.random_icons[10].texture;
            }
            arc_level_icons_center[i].transform.GetChild(0).gameObject.SetActive(false);

            if (gm_manager.arc_arenas_right[i] != -1) //Set icon depending on arena
            {
                arc_level_icons_right[i].GetComponent<RawImage>().texture = arena_info.GetIcon(gm_manager.arc_arenas_right[i], false, 0).texture;
            }
            else if (gm_manager.arc_mods_right[i,0] != string.Empty) //Set icon depending on type (pick a random arena icon out of the pool)
            {
                arc_level_icons_right[i].GetComponent<RawImage>().texture = arena_info.random_icons[gm_manager.arc_pools_right[i]].texture;
            }
            else //Set icon to missing
            {
                arc_level_icons_right[i].GetComponent<RawImage>().texture = arena_info.random_icons[10].texture;
            }
            arc_level_icons_right[i].transform.GetChild(0).gameObject.SetActive(false);
        }

        arc_randomizer_icon_group.SetActive(true);

        // Labels are set for the current run state before menuActive reopens input.
        UpdateText();

        menuActive = true;
    }

    /// <summary>
    /// Sets headings and the action label for the current run state. After a defeat it shows final
    /// level and time with the rolling components frozen. Otherwise it shows arena and modifier
    /// headings and a shuffle label whose arrows point to the neighbouring paths the player can
    /// reach. For a finished victory, Return later overwrites these labels.
    /// </summary>
    private void UpdateText()
    {
        int current = gm_manager.arc_level;
        if (gm_manager.arc_game_over == true) //COMES FROM DEFEAT
        {
            // time_minus is the formatted run time; for example, 65.5 seconds shows as 01:05,50.
            string time_minus = TimeToString(gm_manager.arc_timer);

            arc_texts[0].text = "FINAL LEVEL";
            arc_texts[1].text = "FINAL TIME";
            arc_text_interact.text = "EXIT";
            // The rolling text component is disabled on each label that receives fixed text here.
            arc_texts[3].GetComponent<arc_text_randomizer>().enabled = false;
            arc_texts[3].text = time_minus;
            arc_texts[4].GetComponent<arc_text_randomizer>().enabled = false;
            arc_texts[4].text = gm_manager.arc_level_real.ToString();
            arc_texts[6].text = string.Empty;
            arc_texts[7].text = string.Empty;
            arc_texts[8].text = string.Empty;
            arc_texts[9].text = string.Empty;
            arc_texts[8].GetComponent<arc_text_randomizer>().enabled = false;
            arc_texts[9].GetComponent<arc_text_randomizer>().enabled = false;

            announcer.GetComponent<menu_announcer>().Sound_Game_Over();
        }
        else
        {
            arc_texts[0].text = "ARENA";
            // The plural heading appears once arc_level_real is above 10. This matches
            // Arc_Randomize_Mods, which adds a second modifier only above that level.
            if (gm_manager.arc_level_real > 10)
            {
                arc_texts[1].text = "MODIFIERS";
            }
            else
            {
                arc_texts[1].text = "MODIFIER";
            }
            if (gm_manager.arc_victory == true) //YOU WIN
            {
                arc_text_interact.text = "EXIT";
            }
            else if (current > 1 && current < 10)
            {
                // Path 0 is left, 1 is center and 2 is right, as the camera x offsets of -400, 0
                // and 400 in Return also show. Splits exist only for levels 2 to 9, indexed by
                // arc_level - 2.
                int path = gm_manager.arc_path;
                if (path == 0)
                {
                    if (gm_manager.arc_path_split_left[gm_manager.arc_level - 2] == false)
                    {
                        arc_text_interact.text = "SHUFFLE >";
                    }
                    else
                    {
                        arc_text_interact.text = "SHUFFLE";
                    }
                }
                else if (path == 1)
                {
                    if (gm_manager.arc_path_split_left[gm_manager.arc_level - 2] == false)
                    {
                        if (gm_manager.arc_path_split_right[gm_manager.arc_level - 2] == false)
                        {
                            arc_text_interact.text = "< SHUFFLE >";
                        }
                        else
                        {
                            arc_text_interact.text = "< SHUFFLE";
                        }
                    }
                    else
                    {
                        if (gm_manager.arc_path_split_right[gm_manager.arc_level - 2] == false)
                        {
                            arc_text_interact.text = "SHUFFLE >";
                        }
                        else
                        {
                            arc_text_interact.text = "SHUFFLE";
                        }
                    }
                }
                else
                {
                    if (gm_manager.arc_path_split_right[gm_manager.arc_level - 2] == false)
                    {
                        arc_text_interact.text = "< SHUFFLE";
                    }
                    else
                    {
                        arc_text_interact.text = "SHUFFLE";
                    }
                }
            }
            else
            {
                arc_text_interact.text = "SHUFFLE";
            }
            // Re-enables the rolling components and resets the gradient of label 3 to green over
            // red, because a finished run may have given it rank colors.
            arc_texts[3].GetComponent<arc_text_randomizer>().enabled = true;
            arc_texts[3].GetComponent<Gradient>().topColor = Color.green;
            arc_texts[3].GetComponent<Gradient>().bottomColor = Color.red;
            arc_texts[4].GetComponent<arc_text_randomizer>().enabled = true;
            arc_texts[6].text = "TEAMS";
            arc_texts[7].text = "CPU";
            arc_texts[8].GetComponent<arc_text_randomizer>().enabled = true;
            arc_texts[9].GetComponent<arc_text_randomizer>().enabled = true;
        }
    }

    /// <summary>
    /// Restores the menu after a match scene. It resets the progress bar, restores swapped
    /// characters, moves camera targets, destroys leftover root objects and marks the slot of the
    /// previous level. It also unlocks the modifiers used in that match, copies the next level's
    /// planned values, and on a finished run shows rank and records and saves them.
    /// </summary>
    public void Return()
    {
        progressBar.fillAmount = 0.0f;

        if (gm_manager.arena == 34) //If going back to tutorial, reset secret chars 4 (boss) and 5
        {
            // The restore happens only when stored slots 1 and 2 are both 10 or lower. This is the
            // same test Update uses before it overwrites slots 3 and 4 when entering that arena.
            if (char_storage[1] <= 10 && char_storage[2] <= 10)
            {
                gm_manager.playerChars[3] = char_storage[3];
                gm_manager.playerChars[4] = char_storage[4];
                LoadPrefabsIntoGamemode(false);
            }
        }

        if (gm_manager.arc_arenas_solo[0] == -1) //Only do this if we are on the first solo level
        {
            cameraControl.cam_pos_main = new Vector3(0.0f, 0.0f, -1240.0f);
            cameraControl.cam_pos_right = new Vector3(0.0f, 0.0f, -778.0f);
            cameraControl.cam_pos_tut_page1 = new Vector3(0.0f, -260.0f, -1240.0f);
            // Because arc_arenas_solo[0] is still -1, the Start invoked after 3.5 seconds rebuilds
            // the path plan and icons. It also sets menuActive, which the assignment further down
            // skips in this case. The end sound is timed to the same delay.
            cameraControl.mode = 1;
            Invoke("Start", 3.5f);
            Invoke("Play_Rand_EndSnd", 3.5f);
        }
        else
        {
            if (!gm_manager.arc_game_over)
            {
                // Each return normally moves the main target 250 units above the camera's current
                // height. After a defeat the current height is kept.
                cameraControl.cam_pos_main = new Vector3(0.0f, cameraControl.gameObject.transform.position.y + 250.0f, -1240.0f);
            }
            else
            {
                cameraControl.cam_pos_main = new Vector3(0.0f, cameraControl.gameObject.transform.position.y, -1240.0f);
            }           
            cameraControl.cam_pos_right = new Vector3(0.0f, cameraControl.gameObject.transform.position.y + 250.0f, -778.0f);
            cameraControl.cam_pos_tut_page1 = new Vector3(0.0f, cameraControl.gameObject.transform.position.y - 10.0f, -1240.0f);
            cameraControl.mode = 1;
            // The side view's x position follows the chosen path: -400 for left, 0 for center and
            // 400 for right.
            if (gm_manager.arc_path == 0)
            {
                cameraControl.cam_pos_right = new Vector3(-400.0f, cameraControl.cam_pos_right.y, cameraControl.cam_pos_right.z);
            }
            else if (gm_manager.arc_path == 2)
            {
                cameraControl.cam_pos_right = new Vector3(400.0f, cameraControl.cam_pos_right.y, cameraControl.cam_pos_right.z);
            }
            else
            {
                cameraControl.cam_pos_right = new Vector3(0.0f, cameraControl.cam_pos_right.y, cameraControl.cam_pos_right.z);
            }
        }        
        UpdateText();

        // Destroys every root object except wrapper and gamemode_manager; comparing
        // transform.parent with false uses Unity's object-to-bool conversion, which is false when
        // there is no parent. FindObjectsOfType only returns active objects, so inactive roots
        // survive this pass. Destroy takes effect at the end of the frame.
        GameObject[] allObjects = FindObjectsOfType(typeof(GameObject)) as GameObject[];
        foreach (var item in allObjects)
        {
            if (item.transform.parent == false)
            {
                if(item.name != "wrapper" && item.name != "gamemode_manager")
                {
                    Destroy(item);
                }
            }
        }

        tut_man.Reset();
        if (gm_manager.arc_arenas_solo[0] != -1)
        {
            menuActive = true;
        }
        // Randomizer state is cleared so the next level starts from a fresh shuffle prompt.
        arc_randomizer_finished = false;
        arc_randomizer_activated = false;
        arc_randomizer_selection_frame.SetActive(true);

        int current = gm_manager.arc_level;
        if (gm_manager.arc_game_over || gm_manager.arc_victory) //Come back with extra level in case we are on a game over scenario or victory
        {
            current++;
        }
        // Level L from 2 to 9 uses path index L - 2, so current - 3 addresses the level before
        // current. For example, current 5 marks index 2, which is level 4's slot. A current of 2
        // or less marks solo slot 0, and 11 or more marks solo slot 1.
        if (current <= 2 || current >= 11) //Solo levels
        {
            if (current <= 2) //First solo level, set the icon on the first solo position
            {
                // The marked slot shows the loader's render texture and has its child 0 switched
                // on.
                arc_level_icons_solo[0].GetComponent<RawImage>().texture = LoadingScreenManager.rendTex;
                arc_level_icons_solo[0].transform.GetChild(0).gameObject.SetActive(true);
            }
            else //Second solo level, set the icon on the second solo position
            {
                arc_level_icons_solo[1].GetComponent<RawImage>().texture = LoadingScreenManager.rendTex;
                arc_level_icons_solo[1].transform.GetChild(0).gameObject.SetActive(true);
            }
        }
        else //Path levels, set the icons depending on the current path
        {
            int id = current - 3;
            if (gm_manager.arc_path == 0)
            {
                arc_level_icons_left[id].GetComponent<RawImage>().texture = LoadingScreenManager.rendTex;
                arc_level_icons_left[id].transform.GetChild(0).gameObject.SetActive(true);
            }
            else if (gm_manager.arc_path == 1)
            {
                arc_level_icons_center[id].GetComponent<RawImage>().texture = LoadingScreenManager.rendTex;
                arc_level_icons_center[id].transform.GetChild(0).gameObject.SetActive(true);
            }
            else
            {
                arc_level_icons_right[id].GetComponent<RawImage>().texture = LoadingScreenManager.rendTex;
                arc_level_icons_right[id].transform.GetChild(0).gameObject.SetActive(true);
            }
        }

        int path = gm_manager.arc_path;
        arc_randomizer_interaction_text.GetComponentInChildren<arc_menu_control>().timer = 1;
        // Icons on the interact label and on its first child's TextPic are reset before the label
        // text changes.
        arc_text_interact.ResetIcons();
        arc_text_interact.transform.GetChild(0).gameObject.GetComponent<TextPic>().ResetIcons();

        // The shuffle label is rebuilt only while the run continues. Finished runs get their
        // labels from UpdateText and from the victory branch below.
        if (!gm_manager.arc_game_over && !gm_manager.arc_victory)
        {
            //MUSIC
            audio.clip = arcMusic;
            //SHUFFLE STATUSES
            if (gm_manager.arc_level > 1 && gm_manager.arc_level < 10)
            {
                if (path == 0)
                {
                    if (gm_manager.arc_path_split_left[gm_manager.arc_level - 2] == false)
                    {
                        arc_text_interact.text = "SHUFFLE >";
                    }
                    else
                    {
                        arc_text_interact.text = "SHUFFLE";
                    }
                }
                else if (path == 1)
                {
                    if (gm_manager.arc_path_split_left[gm_manager.arc_level - 2] == false)
                    {
                        if (gm_manager.arc_path_split_right[gm_manager.arc_level - 2] == false)
                        {
                            arc_text_interact.text = "< SHUFFLE >";
                        }
                        else
                        {
                            arc_text_interact.text = "< SHUFFLE";
                        }
                    }
                    else
                    {
                        if (gm_manager.arc_path_split_right[gm_manager.arc_level - 2] == false)
                        {
                            arc_text_interact.text = "SHUFFLE >";
                        }
                        else
                        {
                            arc_text_interact.text = "SHUFFLE";
                        }
                    }
                }
                else
                {
                    if (gm_manager.arc_path_split_right[gm_manager.arc_level - 2] == false)
                    {
                        arc_text_interact.text = "< SHUFFLE";
                    }
                    else
                    {
                        arc_text_interact.text = "SHUFFLE";
                    }
                }
            }
            else
            {
                arc_text_interact.text = "SHUFFLE";
            }
        }

        //SAVE
        if (gm_manager.arc_game_over == false && gm_manager.arc_level < 10)
        {
            if(gm_manager.arc_victory == false || gm_manager.arc_mode != "endurance") //No need to save if we've completed an endurance run
            {
                //NOTE: BEWARE THE END OF ENDURANCE NOT BEING A +1 LEVEL, WE STRUCTURE THE UNLOCKING OF MODIFIERS BEFORE LEVEL UPDATES
                gm_manager.gamemode = arena_info.gamemode_by_build_index[gm_manager.arena];
                int mod_id = -1;
                string[] mod_list;
                // Picks the modifier list by gamemode. Ring, mallet and dragon share the medieval
                // list, and any other gamemode falls back to the crate list.
                if (gm_manager.gamemode == "crate")
                {
                    mod_list = arcade_info.modifiers_crate;
                }
                else if (gm_manager.gamemode == "balls")
                {
                    mod_list = arcade_info.modifiers_balls;
                }
                else if (gm_manager.gamemode == "ring" || gm_manager.gamemode == "mallet" || gm_manager.gamemode == "dragon")
                {
                    mod_list = arcade_info.modifiers_medieval;
                }
                else if (gm_manager.gamemode == "polar")
                {
                    mod_list = arcade_info.modifiers_polar;
                }
                else if (gm_manager.gamemode == "pogo")
                {
                    mod_list = arcade_info.modifiers_pogo;
                }
                else if (gm_manager.gamemode == "rave")
                {
                    mod_list = arcade_info.modifiers_rave;
                }
                else if (gm_manager.gamemode == "dash")
                {
                    mod_list = arcade_info.modifiers_dash;
                }
                else if (gm_manager.gamemode == "tank")
                {
                    mod_list = arcade_info.modifiers_tank;
                }
                else
                {
                    mod_list = arcade_info.modifiers_crate;
                }
                bool unlockedStuff = false;
                // For each of the match's modifier slots, mod_id becomes the index of a matching
                // list entry, or the last match if the list repeats a name; NONE never counts.
                // mod_id is reset to -1 after each slot, so a slot without a match unlocks
                // nothing.
                for (int i = 0; i < gm_manager.modifiers.Length; i++)
                {
                    for (int j = 0; j < mod_list.Length; j++)
                    {
                        if (gm_manager.modifiers[i] == mod_list[j] && gm_manager.modifiers[i] != "NONE")
                        {
                            mod_id = j;
                        }
                    }
                    if (mod_id != -1)
                    {
                        // The unlock array is chosen by the same gamemode test. The gamemode_names
                        // indexes used here (0 crate, 1 polar, 2 pogo, 3 balls, 4 medieval, 5
                        // rave, 6 tank, 7 dash) follow the pool-key numbering in
                        // Arc_Randomize_Mods_Starter. Each popup fires only while the flag is
                        // still false, so an unlock is announced once.
                        if (gm_manager.gamemode == "crate")
                        {
                            if (options_manager.modsUnlocked_crate[mod_id] == false)
                            {
                                options_manager.modsUnlocked_crate[mod_id] = true;
                                gm_manager.PopUp(arena_info.gamemode_names[0] + " MODIFIER UNLOCKED: " + mod_list[mod_id], 22);
                                unlockedStuff = true;
                            }
                        }
                        else if (gm_manager.gamemode == "balls")
                        {
                            if (options_manager.modsUnlocked_balls[mod_id] == false)
                            {
                                options_manager.modsUnlocked_balls[mod_id] = true;
                                gm_manager.PopUp(arena_info.gamemode_names[3] + " MODIFIER UNLOCKED: " + mod_list[mod_id], 22);
                                unlockedStuff = true;
                            }
                        }
                        else if (gm_manager.gamemode == "ring" || gm_manager.gamemode == "mallet" || gm_manager.gamemode == "dragon")
                        {
                            if (options_manager.modsUnlocked_medieval[mod_id] == false)
                            {
                                options_manager.modsUnlocked_medieval[mod_id] = true;
                                gm_manager.PopUp(arena_info.gamemode_names[4] + " MODIFIER UNLOCKED: " + mod_list[mod_id], 22);
                                unlockedStuff = true;
                            }
                        }
                        else if (gm_manager.gamemode == "polar")
                        {
                            if (options_manager.modsUnlocked_polar[mod_id] == false)
                            {
                                options_manager.modsUnlocked_polar[mod_id] = true;
                                gm_manager.PopUp(arena_info.gamemode_names[1] + " MODIFIER UNLOCKED: " + mod_list[mod_id], 22);
                                unlockedStuff = true;
                            }
                        }
                        else if (gm_manager.gamemode == "pogo")
                        {
                            if (options_manager.modsUnlocked_pogo[mod_id] == false)
                            {
                                options_manager.modsUnlocked_pogo[mod_id] = true;
                                gm_manager.PopUp(arena_info.gamemode_names[2] + " MODIFIER UNLOCKED: " + mod_list[mod_id], 22);
                                unlockedStuff = true;
                            }
                        }
                        else if (gm_manager.gamemode == "rave")
                        {
                            if (options_manager.modsUnlocked_rave[mod_id] == false)
                            {
                                options_manager.modsUnlocked_rave[mod_id] = true;
                                gm_manager.PopUp(arena_info.gamemode_names[5] + " MODIFIER UNLOCKED: " + mod_list[mod_id], 22);
                                unlockedStuff = true;
                            }
                        }
                        else if (gm_manager.gamemode == "tank")
                        {
                            if (options_manager.modsUnlocked_tank[mod_id] == false)
                            {
                                options_manager.modsUnlocked_tank[mod_id] = true;
                                gm_manager.PopUp(arena_info.gamemode_names[6] + " MODIFIER UNLOCKED: " + mod_list[mod_id], 22);
                                unlockedStuff = true;
                            }
                        }
                        else if (gm_manager.gamemode == "dash")
                        {
                            if (options_manager.modsUnlocked_dash[mod_id] == false)
                            {
                                options_manager.modsUnlocked_dash[mod_id] = true;
                                gm_manager.PopUp(arena_info.gamemode_names[7] + " MODIFIER UNLOCKED: " + mod_list[mod_id], 22);
                                unlockedStuff = true;
                            }
                        }
                    }
                    mod_id = -1;
                }
                // Options are saved once, after the loop, and only when at least one modifier was
                // newly unlocked.
                if (unlockedStuff)
                {
                    option_saveload.Options_Saver();
                }
                gm_manager.gamemode = string.Empty;
            }
        }

        arc_randomizer_selection_frame.GetComponent<arc_levelselect_flicker>().Reset();
        //INIT THE LEVEL INFO on record
        if (gm_manager.arc_level > 1 && gm_manager.arc_level < 10)
        {
            // Copies the planned arena, modifiers, CPU skill and team mode of the next level's
            // slot into this class and gm_manager. A -1 or empty entry means the randomizer still
            // has to fill that part.
            if (path == 0)
            {
                arena = gm_manager.arc_arenas_left[gm_manager.arc_level - 2];
                for (int i = 0; i < 6; i++)
                {
                    modifiers[i] = gm_manager.arc_mods_left[gm_manager.arc_level - 2, i];
                    gm_manager.modifiers[i] = modifiers[i];
                }
                gm_manager.arc_team_mode = gm_manager.arc_teams_left[gm_manager.arc_level - 2];
                gm_manager.skill = gm_manager.arc_cpu_left[gm_manager.arc_level - 2];
            }
            else if (path == 1)
            {
                arena = gm_manager.arc_arenas_center[gm_manager.arc_level - 2];
                for (int i = 0; i < 6; i++)
                {
                    modifiers[i] = gm_manager.arc_mods_center[gm_manager.arc_level - 2, i];
                    gm_manager.modifiers[i] = modifiers[i];
                }
                gm_manager.arc_team_mode = gm_manager.arc_teams_center[gm_manager.arc_level - 2];
                gm_manager.skill = gm_manager.arc_cpu_center[gm_manager.arc_level - 2];
            }
            else if (path == 2)
            {
                arena = gm_manager.arc_arenas_right[gm_manager.arc_level - 2];
                for (int i = 0; i < 6; i++)
                {
                    modifiers[i] = gm_manager.arc_mods_right[gm_manager.arc_level - 2, i];
                    gm_manager.modifiers[i] = modifiers[i];
                }
                gm_manager.arc_team_mode = gm_manager.arc_teams_right[gm_manager.arc_level - 2];
                gm_manager.skill = gm_manager.arc_cpu_right[gm_manager.arc_level - 2];
            }
        }
        else
        {
            // Solo levels have no stored entry here. Only modifier slot 0 is cleared, which is the
            // slot Load_Finished checks before it generates modifiers.
            arena = 0;
            modifiers[0] = string.Empty;
            gm_manager.arc_team_mode = -1;
            gm_manager.skill = -1;
        }

        if(gm_manager.arc_mode == "endurance" && gm_manager.arc_level_real >= 21) //Secret costume unlock for reaching level 21 in endurance
        {
            int charid = 1;
            int ub = 1;
            // ub is how many players get the costume: playerChars[1] alone, or playerChars[2] as
            // well in coop. The costume table is indexed by charid - 1; column 4 is used for this
            // unlock and column 3 for the victory unlock below.
            if(gm_manager.arc_coop == true)
            {
                ub = 2;
            }
            for (int i = 1; i < ub + 1; i++)
            {
                charid = gm_manager.playerChars[i];
                if (options_manager.costumes_unlocked[charid - 1, 4] == false)
                {
                    options_manager.costumes_unlocked[charid - 1, 4] = true;
                    gm_manager.PopUp(costume_info.name[charid - 1, 4] + " COSTUME UNLOCKED!", charid - 1);
                    announcer.GetComponent<menu_announcer>().Sound_Costume_Unlock();
                }
            }           
        }

        // A finished run branches on mode. Timed runs get win music, a time-based rank, the column
        // 3 costume and the short-mode record. Endurance gets a level-based rank and the
        // best-level record.
        if (gm_manager.arc_victory == true)
        {
            string mode = gm_manager.arc_mode;
            string time_minus = TimeToString(gm_manager.arc_timer);
            if(mode != "endurance")
            {
                audio.clip = arcWinMusic;
                audio.Play();

                arc_texts[0].text = "FINAL TIME";
                arc_texts[1].text = "RANK";
                arc_text_interact.text = "EXIT";

                arc_texts[3].GetComponent<arc_text_randomizer>().enabled = false;

                // Example: a timer of 200 seconds is above 180 and within 210, so rank is 8. The
                // label reads "2. - GOLD", and the gradient and relic use entry 8 of each table.
                int rank = CalculateRank(mode, gm_manager.arc_timer);

                arc_texts[3].text = (10 - rank) + ". - " + arc_ranks[rank];
                arc_texts[3].GetComponent<Gradient>().topColor = arc_rank_colors_top[rank];
                arc_texts[3].GetComponent<Gradient>().bottomColor = arc_rank_colors_bottom[rank];

                arc_relic.SetActive(true);
                // Every mesh under the relic is recolored: renderers on objects named RelicGem get
                // the gem material, and all others get the body material for the same rank.
                foreach (var item in arc_relic.GetComponentsInChildren<MeshRenderer>())
                {
                    if (item.gameObject.name == "RelicGem")
                    {
                        item.material = arc_rank_gem_materials[rank];
                    }
                    else
                    {
                        item.material = arc_rank_materials[rank];
                    }
                }

                announcer.GetComponent<menu_announcer>().Sound_Congrats();

                arc_texts[4].GetComponent<arc_text_randomizer>().enabled = false;
                arc_texts[4].text = time_minus;

                arc_texts[6].text = string.Empty;
                arc_texts[7].text = string.Empty;
                arc_texts[8].text = string.Empty;
                arc_texts[9].text = string.Empty;

                arc_texts[8].GetComponent<arc_text_randomizer>().enabled = false;
                arc_texts[9].GetComponent<arc_text_randomizer>().enabled = false;

                string s = "MAIN MENU";

                int charid = 1;
                int ub = 1;
                if (gm_manager.arc_coop == true)
                {
                    ub = 2;
                }
                for (int i = 1; i < ub + 1; i++)
                {
                    charid = gm_manager.playerChars[i];
                    if (options_manager.costumes_unlocked[charid - 1, 3] == false)
                    {
                        options_manager.costumes_unlocked[charid - 1, 3] = true;
                        gm_manager.PopUp(costume_info.name[charid - 1, 3] + " COSTUME UNLOCKED!", charid - 1);
                        announcer.GetComponent<menu_announcer>().Sound_Costume_Unlock();
                    }
                }

                arc_texts[5].text = s;

                //S2 UNLOCK
                if (options_manager.secretChar_2_unlocked == false)
                {
                    options_manager.secretChar_2_unlocked = true;
                    gm_manager.PopUp("The Assistant unlocked!", 11);
                }

                //SCORES
                int addition = 0;
                // Record slots in arcade_records: 0 for short solo and 2 for short coop (via
                // addition), 1 for endurance solo and 3 for endurance coop. A stored 0 means no
                // record yet, so the first finished short run always sets one.
                if (gm_manager.arc_coop == true)
                {
                    addition = 2;
                }
                if (mode == "short")
                {
                    if (gm_manager.arc_timer < options_manager.arcade_records[0 + addition] || options_manager.arcade_records[0 + addition] == 0)
                    {
                        options_manager.arcade_records[0 + addition] = gm_manager.arc_timer;
                        announcer.GetComponent<menu_announcer>().Sound_New_Record();
                        gm_manager.PopUp("NEW RECORD - " + time_minus, 22);
                        arc_new_record = true;
                    }
                }
                //SAVE
                option_saveload.Options_Saver();
            }
            else
            {
                arc_texts[0].text = "FINAL TIME";
                arc_texts[1].text = "RANK";
                arc_text_interact.text = "EXIT";

                arc_texts[3].GetComponent<arc_text_randomizer>().enabled = false;

                // The endurance rank comes from arc_level_real in bands of five levels. For
                // example, level 23 gives rank 4, URANIUM, shown as place 6.
                int rank = CalculateRank(mode, gm_manager.arc_timer);

                arc_texts[3].text = (10 - rank) + ". - " + arc_ranks[rank];
                arc_texts[3].GetComponent<Gradient>().topColor = arc_rank_colors_top[rank];
                arc_texts[3].GetComponent<Gradient>().bottomColor = arc_rank_colors_bottom[rank];

                arc_relic.SetActive(true);
                foreach (var item in arc_relic.GetComponentsInChildren<MeshRenderer>())
                {
                    if (item.gameObject.name == "RelicGem")
                    {
                        item.material = arc_rank_gem_materials[rank];
                    }
                    else
                    {
                        item.material = arc_rank_materials[rank];
                    }
                }

                arc_texts[4].GetComponent<arc_text_randomizer>().enabled = false;
                arc_texts[4].text = time_minus;

                announcer.GetComponent<menu_announcer>().Sound_Game_Over();

                arc_texts[6].text = string.Empty;
                arc_texts[7].text = "FINAL LEVEL";
                arc_texts[8].text = string.Empty;
                arc_texts[9].text = gm_manager.arc_level_real.ToString();

                arc_texts[8].GetComponent<arc_text_randomizer>().enabled = false;
                arc_texts[9].GetComponent<arc_text_randomizer>().enabled = false;

                string s = "EXIT";
                arc_texts[5].text = s;

                //SCORES
                if (gm_manager.arc_coop == true)
                {
                    // A new endurance record needs a higher level, or the same level in less time.
                    // Example: with level 12 at 500 seconds stored, level 12 at 480 seconds
                    // replaces it, while level 11 never does. A stored level of 0 counts as no
                    // record.
                    if (gm_manager.arc_level_real >= options_manager.arcade_record_level_coop || options_manager.arcade_record_level_coop == 0)
                    {
                        if (gm_manager.arc_level_real != options_manager.arcade_record_level_coop || (gm_manager.arc_level_real == options_manager.arcade_record_level_coop && gm_manager.arc_timer < options_manager.arcade_records[3]))
                        {
                            options_manager.arcade_records[3] = gm_manager.arc_timer;
                            options_manager.arcade_record_level_coop = gm_manager.arc_level_real;
                            announcer.GetComponent<menu_announcer>().Sound_New_Record();
                            gm_manager.PopUp("NEW RECORD - LEVEL " + gm_manager.arc_level_real + ", " + time_minus, 22);
                            arc_new_record = true;
                        }
                    }
                }
                else
                {
                    if (gm_manager.arc_level_real >= options_manager.arcade_record_level || options_manager.arcade_record_level == 0)
                    {
                        if (gm_manager.arc_level_real != options_manager.arcade_record_level || (gm_manager.arc_level_real == options_manager.arcade_record_level && gm_manager.arc_timer < options_manager.arcade_records[1]))
                        {
                            options_manager.arcade_records[1] = gm_manager.arc_timer;
                            options_manager.arcade_record_level = gm_manager.arc_level_real;
                            announcer.GetComponent<menu_announcer>().Sound_New_Record();
                            gm_manager.PopUp("NEW RECORD - LEVEL " + gm_manager.arc_level_real + ", " + time_minus, 22);
                            arc_new_record = true;
                        }
                    }
                }
                //SAVE
                option_saveload.Options_Saver();
            }
            // The leaderboard post is skipped for the username Debug. Otherwise the panel is
            // shown, and the arc_leaderboards component on the object named arcade_lb_text
            // receives mode, names, time, level, characters and costumes for both players.
            if(options_manager.username != "Debug")
            {
                arc_randomizer_lb_group.SetActive(true);
                GameObject tf = GameObject.Find("arcade_lb_text");
                tf.GetComponent<arc_leaderboards>().Time_Poster(mode, options_manager.username, time_minus, gm_manager.arc_timer, gm_manager.playerChars[1], gm_manager.arc_level_real.ToString(), gm_manager.arc_coop, options_manager.username_player2, gm_manager.playerChars[2], gm_manager.playerCostumes[1], gm_manager.playerCostumes[2]);
            }
        }
    }

    /// <summary>
    /// Handles at most one menu action per frame while menuActive is set, in priority order:
    /// confirm a pending prompt, cancel it, open the quit or restart prompt, enter a loaded level,
    /// start the randomizer, scroll the results, switch path. The confirm and cancel blocks return
    /// early, so a single press never reaches a later block.
    /// </summary>
    void Update()
    {
        if (menuActive == true)
        {
            // Counts down by frame time and can end slightly below zero; every check against it
            // uses <= 0.
            if(path_cooldown > 0.0f)
            {
                path_cooldown -= Time.deltaTime;
            }

            if (Input.GetButtonDown("Jump1") && !arcadeEnding) //Confirm a pending restart or quit
            {
                if (restart_confirmed) //We HAVE TO CONFIRM THE RESTART
                {
                    // Restart calls gm_manager.Arc_Clear and marks arcade as active, then hides
                    // the result objects and reruns Start and UpdateText to rebuild the board.
                    gm_manager.Arc_Clear();
                    gm_manager.arcActive = true;

                    arc_new_record = false;                   

                    arc_randomizer_activated = false;

                    // A finished randomizer means a scene is already loaded, so that load is
                    // cancelled through the loader and the frame, bar and menu timer are reset.
                    if (arc_randomizer_finished == true)
                    {
                        GameObject lm = GameObject.Find("loading_manager");
                        lm.GetComponent<LoadingScreenManager>().Load_Cancel();

                        arc_randomizer_selection_frame.GetComponent<arc_levelselect_flicker>().Reset();

                        progressBar.fillAmount = 0.0f;
                        arc_randomizer_interaction_text.GetComponentInChildren<arc_menu_control>().timer = 1;
                    }

                    arc_randomizer_finished = false;
                    arc_randomizer_lb_group.SetActive(false);
                    arc_relic.SetActive(false);

                    Start();
                    UpdateText();

                    arena = 0;
                    // A fresh six-slot array replaces the old one instead of clearing it in place.
                    modifiers = new string[] { string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty };
                    cameraControl.mode = 1;

                    // The 0.5-second cooldown delays both path moves and a new restart prompt
                    // after this restart.
                    path_cooldown = 0.5f;
                    Play_Menu_Sound2();

                    arc_text_buttons.ResetIcons();
                    arc_text_buttons.text = ":x: CONFIRM  :square: RESTART  :triangle: QUIT";
                    restart_confirmed = false;
                    return;
                }
                else if(quit_confirmed) //We HAVE TO CONFIRM THE QUIT
                {
                    // Quit follows the same exit route as leaving a finished run further down:
                    // camera mode 6 with targets at height 3250, arcadeEnding set, and a
                    // single-mode load of arena 0 with isArcade cleared. Because arcadeEnding is
                    // already set, StartLoad skips the tutorial page.
                    GameObject lm = GameObject.Find("loading_manager");

                    if (arc_randomizer_finished == true)
                    {                        
                        lm.GetComponent<LoadingScreenManager>().Load_Cancel();

                        arc_randomizer_selection_frame.GetComponent<arc_levelselect_flicker>().Reset();

                        progressBar.fillAmount = 0.0f;
                        arc_randomizer_interaction_text.GetComponentInChildren<arc_menu_control>().timer = 1;
                    }

                    arc_new_record = false;

                    arc_randomizer_activated = false;
                    arc_randomizer_finished = false;
                    arc_randomizer_lb_group.SetActive(false);
                    arc_relic.SetActive(false);

                    gm_manager.Arc_Clear();

                    Play_Menu_Sound2();

                    arena = 0;
                    gm_manager.arena = 0;

                    // Height 3250 for both targets and camera mode 6 are the exit values shared
                    // with the finished-run exit below.
                    cameraControl.cam_pos_right = new Vector3(0.0f, 3250, -778.0f);
                    cameraControl.cam_pos_top = new Vector3(0.0f, 3250, -1240.0f);
                    cameraControl.mode = 6;
                    arcadeEnding = true;
                    lm.GetComponent<LoadingScreenManager>().loadSceneMode = LoadSceneMode.Single;
                    lm.GetComponent<LoadingScreenManager>().isArcade = false;
                    StartLoad();

                    quit_confirmed = false;
                    return;
                }
            }

            if (Input.GetButtonDown("taunt1") && !arcadeEnding) //Cancel a pending restart or quit
            {
                if (restart_confirmed) //Cancel RESTART
                {
                    // Cancelling restores the button hints and puts back the label the prompt
                    // replaced: the shuffle label before a load, or READY! after it.
                    restart_confirmed = false;

                    arc_text_buttons.ResetIcons();
                    arc_text_buttons.text = ":x: CONFIRM  :square: RESTART  :triangle: QUIT";

                    if (arc_randomizer_finished == false)
                    {
                        SetShuffleText();
                    }
                    else
                    {
                        arc_text_interact.text = "READY!";
                    }
                    return;
                }
                else if(quit_confirmed) //Cancel QUIT
                {
                    quit_confirmed = false;

                    arc_text_buttons.ResetIcons();
                    arc_text_buttons.text = ":x: CONFIRM  :square: RESTART  :triangle: QUIT";

                    if (arc_randomizer_finished == false)
                    {
                        SetShuffleText();
                    }
                    else
                    {
                        arc_text_interact.text = "READY!";
                    }
                    return;
                }   
            }

            // A quit prompt can open whenever nothing is rolling. A restart prompt also waits for
            // path_cooldown. Both replace the interact label until they are confirmed or
            // cancelled.
            if (Input.GetButtonDown("taunt1") && !arc_randomizer_activated && !arcadeEnding)
            {
                if (quit_confirmed == false)
                {
                    quit_confirmed = true;                    

                    arc_text_buttons.ResetIcons();
                    arc_text_buttons.text = ":x: YES   :triangle: NO";
                    arc_text_interact.text = "DO YOU WANT TO QUIT?";
                }
            }
            else if (Input.GetButtonDown("attack1") && !arc_randomizer_activated && !arcadeEnding)
            {
                if (path_cooldown <= 0 && restart_confirmed == false)
                {
                    restart_confirmed = true;

                    arc_text_buttons.ResetIcons();
                    arc_text_buttons.text = ":x: YES   :triangle: NO";
                    arc_text_interact.text = "DO YOU WANT TO RESTART?";
                }
            }
            else if (Input.GetButtonDown("Jump1") && arc_randomizer_finished && !arcadeEnding) //START LEVEL, IF THE RANDOMIZER IS FINISHED
            {
                if (gm_manager.arena == 34) //Reset secret chars 4 (boss) and 5
                {
                    if (char_storage[1] <= 10 && char_storage[2] <= 10)
                    {
                        // Slots 3 and 4 are overwritten under the same condition Return uses to
                        // restore them from char_storage, and the prefabs are then reloaded.
                        gm_manager.playerChars[3] = 11;
                        gm_manager.playerChars[4] = 11;
                        LoadPrefabsIntoGamemode(false);
                    }
                }
                // Entering only moves the camera and closes the menu. The scene was already loaded
                // before arc_randomizer_finished was set.
                Move_Camera();
                Play_Menu_Sound1();
                arc_randomizer_interaction_text.GetComponentInChildren<arc_menu_control>().timer = 1;
                menuActive = false;
            }
            else if (Input.GetButtonDown("Jump1") && !arc_randomizer_activated && !arc_randomizer_finished && !arcadeEnding) //ACTIVATE RANDOMIZER
            {
                // leads records whether a complete planned level was loaded directly. In that case
                // the rolling-state setup at the end of this branch is skipped.
                int current = gm_manager.arc_level;
                int path = gm_manager.arc_path;
                bool leads = false;

                if(gm_manager.arc_victory || gm_manager.arc_game_over)
                {
                    //Exit arcade
                    arc_new_record = false;

                    arc_randomizer_activated = false;
                    arc_randomizer_finished = false;
                    arc_randomizer_lb_group.SetActive(false);
                    arc_relic.SetActive(false);

                    gm_manager.Arc_Clear();

                    Play_Menu_Sound2();

                    arena = 0;
                    gm_manager.arena = 0;

                    cameraControl.cam_pos_right = new Vector3(0.0f, 3250, -778.0f);
                    cameraControl.cam_pos_top = new Vector3(0.0f, 3250, -1240.0f);
                    cameraControl.mode = 6;
                    arcadeEnding = true;
                    GameObject lm = GameObject.Find("loading_manager");
                    lm.GetComponent<LoadingScreenManager>().loadSceneMode = LoadSceneMode.Single;
                    lm.GetComponent<LoadingScreenManager>().isArcade = false;
                    StartLoad();
                    return;
                }
                else if (current == 1 || current == 10) //Solo levels, no need to randomize, just load
                {
                    Arc_Randomize(-1);
                }
                else //Else, check if data is prefilled before loading
                {

                    // For a path level, each missing part gets its own Arc_Randomize call. Only
                    // the first call that reaches StartLoad actually starts a load, because
                    // StartLoad clears menuActive.
                    if(path == 0)
                    {
                        // This tests slot 1 (the second modifier), not slot 0. A fixed-arena slot
                        // from Start has an arena but empty modifiers, so it goes through
                        // Arc_Randomize(1). An open pool slot has arena -1, so it goes through
                        // Arc_Randomize(0).
                        if(gm_manager.arc_arenas_left[current - 2] != -1 && gm_manager.arc_mods_left[current-2,1] != string.Empty)
                        {
                            leads = true;
                            StartLoad();
                        }
                        if(gm_manager.arc_arenas_left[current - 2] == -1)
                        {
                            Arc_Randomize(0);
                        }
                        if(gm_manager.arc_mods_left[current - 2, 1] == string.Empty)
                        {
                            Arc_Randomize(1);
                        }
                        if (gm_manager.arc_cpu_left[current - 2] == -1)
                        {
                            Arc_Randomize(2);
                        }
                        if (gm_manager.arc_teams_left[current - 2] == -1)
                        {
                            Arc_Randomize(3);
                        }
                    }
                    else if(path == 1)
                    {
                        if (gm_manager.arc_arenas_center[current - 2] != -1 && gm_manager.arc_mods_center[current - 2, 1] != string.Empty)
                        {
                            leads = true;
                            StartLoad();
                        }
                        if (gm_manager.arc_arenas_center[current - 2] == -1)
                        {
                            Arc_Randomize(0);
                        }
                        if (gm_manager.arc_mods_center[current - 2, 1] == string.Empty)
                        {
                            Arc_Randomize(1);
                        }
                        if (gm_manager.arc_cpu_center[current - 2] == -1)
                        {
                            Arc_Randomize(2);
                        }
                        if (gm_manager.arc_teams_center[current - 2] == -1)
                        {
                            Arc_Randomize(3);
                        }
                    }
                    else if (path == 2)
                    {
                        if (gm_manager.arc_arenas_right[current - 2] != -1 && gm_manager.arc_mods_right[current - 2, 1] != string.Empty)
                        {
                            leads = true;
                            StartLoad();
                        }
                        if (gm_manager.arc_arenas_right[current - 2] == -1)
                        {
                            Arc_Randomize(0);
                        }
                        if (gm_manager.arc_mods_right[current - 2, 1] == string.Empty)
                        {
                            Arc_Randomize(1);
                        }
                        if (gm_manager.arc_cpu_right[current - 2] == -1)
                        {
                            Arc_Randomize(2);
                        }
                        if (gm_manager.arc_teams_right[current - 2] == -1)
                        {
                            Arc_Randomize(3);
                        }
                    }
                }
                // Without a direct load, the rolling state is shown: the flag blocks further
                // actions, the frame stops flickering, and the start clip plays on the audience
                // source.
                if (!leads)
                {
                    arc_randomizer_activated = true;
                    arc_randomizer_interaction_text.GetComponentInChildren<arc_menu_control>().timer = 1;
                    arc_randomizer_interaction_text.GetComponent<TextPic>().text = "LOADING...";
                    arc_randomizer_selection_frame.GetComponent<arc_levelselect_flicker>().StopFlickering();
                    menu_audience.clip = menuRandomizerStartSound;
                    menu_audience.Play();
                }
            }
            else if ((Input.GetAxisRaw("Vertical1") < 0 || Input.GetAxisRaw("Vertical_dpad1") < 0) && !arcadeEnding)
            {
                // Results screen only: holding down or up scrolls the camera target at 800 units
                // per second between heights 0 and 2250, and moves the camera transform to match.
                if(gm_manager.arc_game_over || gm_manager.arc_victory)
                {
                    if(cameraControl.cam_pos_main.y >= 0)
                    {
                        cameraControl.cam_pos_main += Vector3.up * -800.0f * Time.deltaTime;
                        cameraControl.transform.position = cameraControl.cam_pos_main;
                    }                    
                }
            }
            else if ((Input.GetAxisRaw("Vertical1") > 0 || Input.GetAxisRaw("Vertical_dpad1") > 0) && !arcadeEnding)
            {
                if (gm_manager.arc_game_over || gm_manager.arc_victory)
                {
                    if (cameraControl.cam_pos_main.y <= 2250)
                    {
                        cameraControl.cam_pos_main += Vector3.up * 800.0f * Time.deltaTime;
                        cameraControl.transform.position = cameraControl.cam_pos_main;
                    }
                }
            }
            else if ((Input.GetAxisRaw("Horizontal1") != 0 || Input.GetAxisRaw("Horizontal_dpad1") != 0) && !arcadeEnding && !arc_randomizer_activated && !arc_randomizer_finished && path_cooldown <= 0 && gm_manager.arc_level != 1 && gm_manager.arc_level != 10 && gm_manager.arc_game_over == false && gm_manager.arc_victory == false) //LEFT JOY
            {
                // Path switching needs levels 2 to 9, a run still in progress, nothing rolling or
                // loaded, and an expired cooldown. A move to either side needs the split flag
                // between the current path and that neighbour to be false. Example: from the
                // center, split_right false allows a move to path 2.
                int path = gm_manager.arc_path;
                bool setIcon = false;
                if (Input.GetAxisRaw("Horizontal1") > 0 || Input.GetAxisRaw("Horizontal_dpad1") > 0)
                {
                    if (path == 0 && !gm_manager.arc_path_split_left[gm_manager.arc_level - 2])
                    {
                        path++;
                        setIcon = true;
                    }
                    else if(path == 1 && !gm_manager.arc_path_split_right[gm_manager.arc_level - 2])
                    {
                        path++;
                        setIcon = true;
                    }
                }
                else if (Input.GetAxisRaw("Horizontal1") < 0 || Input.GetAxisRaw("Horizontal_dpad1") < 0)
                {
                    if (path == 1 && !gm_manager.arc_path_split_left[gm_manager.arc_level - 2])
                    {
                        path--;
                        setIcon = true;
                    }
                    else if(path == 2 && !gm_manager.arc_path_split_right[gm_manager.arc_level - 2])
                    {
                        path--;
                        setIcon = true;
                    }
                }

                if (setIcon)
                {
                    arc_text_interact.ResetIcons();
                    arc_text_interact.transform.GetChild(0).gameObject.GetComponent<TextPic>().ResetIcons();
                    gm_manager.arc_path = path;
                    if (gm_manager.arc_path == 0)
                    {
                        cameraControl.cam_pos_right = new Vector3(-400.0f, cameraControl.cam_pos_right.y, cameraControl.cam_pos_right.z);
                    }
                    else if (gm_manager.arc_path == 2)
                    {
                        cameraControl.cam_pos_right = new Vector3(400.0f, cameraControl.cam_pos_right.y, cameraControl.cam_pos_right.z);
                    }
                    else
                    {
                        cameraControl.cam_pos_right = new Vector3(0.0f, cameraControl.cam_pos_right.y, cameraControl.cam_pos_right.z);
                    }
                    SetShuffleText();
                    arc_randomizer_selection_frame.GetComponent<arc_levelselect_flicker>().Reset();

                    // Copies the new path's planned arena, modifiers, CPU skill and team mode for
                    // the current level, the same way Return does for the path it comes back on.
                    if (path == 0)
                    {
                        arena = gm_manager.arc_arenas_left[gm_manager.arc_level - 2];
                        for (int i = 0; i < 6; i++)
                        {
                            modifiers[i] = gm_manager.arc_mods_left[gm_manager.arc_level - 2, i];
                            gm_manager.modifiers[i] = modifiers[i];
                        }
                        gm_manager.skill = gm_manager.arc_cpu_left[gm_manager.arc_level - 2];
                        gm_manager.arc_team_mode = gm_manager.arc_teams_left[gm_manager.arc_level - 2];
                    }
                    else if (path == 1)
                    {
                        arena = gm_manager.arc_arenas_center[gm_manager.arc_level - 2];
                        for (int i = 0; i < 6; i++)
                        {
                            modifiers[i] = gm_manager.arc_mods_center[gm_manager.arc_level - 2, i];
                            gm_manager.modifiers[i] = modifiers[i];
                        }
                        gm_manager.skill = gm_manager.arc_cpu_center[gm_manager.arc_level - 2];
                        gm_manager.arc_team_mode = gm_manager.arc_teams_center[gm_manager.arc_level - 2];
                    }
                    else if (path == 2) //Right
                    {
                        arena = gm_manager.arc_arenas_right[gm_manager.arc_level - 2];
                        for (int i = 0; i < 6; i++)
                        {
                            modifiers[i] = gm_manager.arc_mods_right[gm_manager.arc_level - 2, i];
                            gm_manager.modifiers[i] = modifiers[i];
                        }
                        gm_manager.skill = gm_manager.arc_cpu_right[gm_manager.arc_level - 2];
                        gm_manager.arc_team_mode = gm_manager.arc_teams_right[gm_manager.arc_level - 2];
                    }

                    //Arcade team mode
                    //0 - COOP FFA
                    //1 - COOP 1 VS 3
                    //2 - COOP 1 VS 1
                    //3 - COOP TEAMS
                    //4 - COOP 3 VS 1
                    //5 - COOP FFA - BOSS
                    //6 - COOP TEAMS - BOSS
                    if (gm_manager.arc_team_mode == 0 || gm_manager.arc_team_mode == 5)
                    {
                        // Team mode sets the player count, team battle and playerAdvantage[3].
                        // Modes 0 and 5 give four players without teams, 1 three players, 2 two
                        // players, 3 and 6 four players in teams, and 4 three players in teams
                        // with the advantage flag. A -1 entry, as Start stores, matches no branch
                        // and keeps the previous settings.
                        gm_manager.playerCount = 4;
                        gm_manager.isTeamBattle = false;
                        gm_manager.playerAdvantage[3] = false;
                    }
                    else if (gm_manager.arc_team_mode == 1)
                    {
                        gm_manager.playerCount = 3;
                        gm_manager.isTeamBattle = false;
                        gm_manager.playerAdvantage[3] = false;
                    }
                    else if (gm_manager.arc_team_mode == 2)
                    {
                        gm_manager.playerCount = 2;
                        gm_manager.isTeamBattle = false;
                        gm_manager.playerAdvantage[3] = false;
                    }
                    else if (gm_manager.arc_team_mode == 3 || gm_manager.arc_team_mode == 6)
                    {
                        gm_manager.playerCount = 4;
                        gm_manager.isTeamBattle = true;
                        gm_manager.playerAdvantage[3] = false;
                    }
                    else if (gm_manager.arc_team_mode == 4) //Arcade
                    {
                        gm_manager.playerCount = 3;
                        gm_manager.isTeamBattle = true;
                        gm_manager.playerAdvantage[3] = true;
                    }
                    // The scroll clip plays on audio_sfx. The 0.25-second cooldown limits
                    // switching to one path per quarter second while the stick is held.
                    path_cooldown = 0.25f;
                    audio_sfx.clip = menuScrollSound;
                    audio_sfx.Play();
                }
            }
        }
    }

    /// <summary>
    /// Builds the interact label from the current path and the two split flags at arc_level - 2; an
    /// arrow points to each side the player can move to. Example: on the center with split_left
    /// false and split_right true, the label is "&lt; SHUFFLE". Finished runs show EXIT.
    /// </summary>
    private void SetShuffleText()
    {
        if (gm_manager.arc_game_over || gm_manager.arc_victory)
        {
            arc_text_interact.text = "EXIT";
        }
        else if (gm_manager.arc_level >= 2 && gm_manager.arc_level < 10)
        {
            if (gm_manager.arc_path == 0)
            {
                if (gm_manager.arc_path_split_left[gm_manager.arc_level - 2] == false)
                {
                    arc_text_interact.text = "SHUFFLE >";
                }
                else
                {
                    arc_text_interact.text = "SHUFFLE";
                }
            }
            else if (gm_manager.arc_path == 1)
            {
                if (gm_manager.arc_path_split_left[gm_manager.arc_level - 2] == false)
                {
                    if (gm_manager.arc_path_split_right[gm_manager.arc_level - 2] == false)
                    {
                        arc_text_interact.text = "< SHUFFLE >";
                    }
                    else
                    {
                        arc_text_interact.text = "< SHUFFLE";
                    }
                }
                else
                {
                    if (gm_manager.arc_path_split_right[gm_manager.arc_level - 2] == false)
                    {
                        arc_text_interact.text = "SHUFFLE >";
                    }
                    else
                    {
                        arc_text_interact.text = "SHUFFLE";
                    }
                }
            }
            else
            {
                if (gm_manager.arc_path_split_right[gm_manager.arc_level - 2] == false)
                {
                    arc_text_interact.text = "< SHUFFLE";
                }
                else
                {
                    arc_text_interact.text = "SHUFFLE";
                }
            }
        }
        else
        {
            arc_text_interact.text = "SHUFFLE";
        }
    }

    /// <summary>
    /// Same pass as in Return: destroys every active root object other than wrapper and
    /// gamemode_manager.
    /// </summary>
    public void Leftover_Cleanup()
    {
        GameObject[] allObjects = FindObjectsOfType(typeof(GameObject)) as GameObject[];
        foreach (var item in allObjects)
        {
            if (item.transform.parent == false)
            {
                if (item.name != "wrapper" && item.name != "gamemode_manager")
                {
                    Destroy(item);
                }
            }
        }
    }

    /// <summary>
    /// Decides part of the next level and starts both the scene load and the rolling display. The
    /// real choice is made first and kept in arena_decided, mods_decided, cpu_decided or
    /// teams_decided. Arc_RandomStep then rerolls only what is shown, until Load_Finished restores
    /// the kept values. Type 0 is the arena, 1 modifiers, 2 CPU skill, 3 team mode, and -1 all four
    /// for solo levels.
    /// </summary>
    private void Arc_Randomize(int type)
    {
        // All four flags are cleared first, so no animation state carries over from an earlier
        // call.
        randomizing_arena = false;
        randomizing_mods = false;
        randomizing_cpu = false;
        randomizing_teams = false;
        if (type == 0) //ARENA
        {
            int pool = -1;
            int current = gm_manager.arc_level;
            int path = gm_manager.arc_path;
            // Level 1 draws any gamemode row and a column from 0 to 4. Level 10 draws one of
            // indexes_bosses. A path level uses its stored pool row.
            if (current == 1)
            {
                int rand_gamemode = Random.Range(0, arena_info.indexes_by_gamemode.GetLength(0));
                arena = arena_info.indexes_by_gamemode[rand_gamemode, Random.Range(0, 5)];
                arc_level_icons_solo[0].GetComponent<RawImage>().texture = arena_info.GetIcon(arena, false, 0).texture;
            }
            else if (current == 10)
            {
                arena = arena_info.indexes_bosses[Random.Range(0, arena_info.indexes_bosses.Length)];
                arc_level_icons_solo[1].GetComponent<RawImage>().texture = arena_info.GetIcon(arena, false, 0).texture;
            }
            else
            {
                if (path == 0)
                {
                    pool = gm_manager.arc_pools_left[current - 2];
                }
                else if (path == 1)
                {
                    pool = gm_manager.arc_pools_center[current - 2];
                }
                else if (path == 2)
                {
                    pool = gm_manager.arc_pools_right[current - 2];
                }
                // Pool -1 means no pool was recorded for this slot, so any gamemode row is used,
                // as for level 1.
                if (pool != -1)
                {
                    arena = arena_info.indexes_by_gamemode[pool, Random.Range(0, 5)];
                }
                else
                {
                    int rand_gamemode = Random.Range(0, arena_info.indexes_by_gamemode.GetLength(0));
                    arena = arena_info.indexes_by_gamemode[rand_gamemode, Random.Range(0, 5)];
                }
                if (path == 0)
                {
                    arc_level_icons_left[current - 2].GetComponent<RawImage>().texture = arena_info.GetIcon(arena, false, 0).texture;
                }
                else if (path == 1)
                {
                    arc_level_icons_center[current - 2].GetComponent<RawImage>().texture = arena_info.GetIcon(arena, false, 0).texture;
                }
                else if (path == 2)
                {
                    arc_level_icons_right[current - 2].GetComponent<RawImage>().texture = arena_info.GetIcon(arena, false, 0).texture;
                }
            }
            // arena_decided is taken before StartLoad. The loader and Load_Finished both use this
            // value, even though Arc_RandomStep_Arena overwrites arena on every tick.
            arena_decided = arena;
            StartLoad();
            randomizing_arena = true;
            InvokeRepeating("Arc_RandomStep", 0.05f, 0.05f);
        }
        else if (type == 1) //MODS
        {
            // modifiers is filled for the current arena and copied into mods_decided. Later step
            // calls reroll modifiers for display only.
            Arc_Randomize_Mods();
            for (int i = 0; i < mods_decided.Length; i++)
            {
                mods_decided[i] = modifiers[i];
            }
            StartLoad();
            randomizing_mods = true;
            InvokeRepeating("Arc_RandomStep", 0.05f, 0.05f);
        }
        else if (type == 2) //CPU
        {
            // cpu_decided and the displayed skill are separate draws from 0 to 2; Load_Finished
            // replaces skill with cpu_decided.
            cpu_decided = Random.Range(0, 3);
            gm_manager.skill = Random.Range(0, 3);
            StartLoad();
            randomizing_cpu = true;
            InvokeRepeating("Arc_RandomStep", 0.05f, 0.05f);
        }
        else if (type == 3) //TEAMS
        {
            //Arcade team mode IDs
            //0 - COOP FFA
            //1 - COOP 1 VS 3
            //2 - COOP 1 VS 1
            //3 - COOP TEAMS
            //4 - COOP 3 VS 1
            //5 - COOP FFA - BOSS
            //6 - COOP TEAMS - BOSS
            if (gm_manager.arc_coop == false)
            {
                // Solo runs draw team modes 0 to 4 and coop runs 3 or 4, because Range's upper
                // bound is exclusive. The value put into gm_manager is only shown until
                // Load_Finished applies teams_decided.
                teams_decided = Random.Range(0, 5);
                gm_manager.arc_team_mode = Random.Range(0, 5);
            }
            else
            {
                teams_decided = Random.Range(3, 5);
                gm_manager.arc_team_mode = Random.Range(3, 5);
            }
            // Level 10 always ends with mode 5 solo or 6 coop, whatever was drawn above.
            if (gm_manager.arc_level == 10)
            {
                if (gm_manager.arc_coop == false)
                {
                    gm_manager.arc_team_mode = 5;
                    teams_decided = 5;
                }
                else
                {
                    gm_manager.arc_team_mode = 6;
                    teams_decided = 6;
                }
            }
            StartLoad();
            randomizing_teams = true;
            InvokeRepeating("Arc_RandomStep", 0.05f, 0.05f);
        }
        else if (type == -1) //Solo levels, no need to slow scroll, just load
        {
            // Solo levels make every decision in one call and then animate all four parts
            // together. The arena is drawn first, because Arc_Randomize_Mods picks its list from
            // the gamemode of arena.
            int current = gm_manager.arc_level;
            if (current == 1)
            {
                int rand_gamemode = Random.Range(0, arena_info.indexes_by_gamemode.GetLength(0));
                arena = arena_info.indexes_by_gamemode[rand_gamemode, Random.Range(0, 5)];
                arc_level_icons_solo[0].GetComponent<RawImage>().texture = arena_info.GetIcon(arena, false, 0).texture;
            }
            else if (current == 10)
            {
                arena = arena_info.indexes_bosses[Random.Range(0, arena_info.indexes_bosses.Length)];
                arc_level_icons_solo[1].GetComponent<RawImage>().texture = arena_info.GetIcon(arena, false, 0).texture;
            }
            arena_decided = arena;

            Arc_Randomize_Mods();
            for (int i = 0; i < mods_decided.Length; i++)
            {
                mods_decided[i] = modifiers[i];
            }

            cpu_decided = Random.Range(0, 3);
            gm_manager.skill = Random.Range(0, 3);

            //Arcade team mode IDs
            //0 - COOP FFA
            //1 - COOP 1 VS 3
            //2 - COOP 1 VS 1
            //3 - COOP TEAMS
            //4 - COOP 3 VS 1
            //5 - COOP FFA - BOSS
            //6 - COOP TEAMS - BOSS
            if (gm_manager.arc_coop == false)
            {
                teams_decided = Random.Range(0, 5);
                gm_manager.arc_team_mode = Random.Range(0, 5);
            }
            else
            {
                teams_decided = Random.Range(3, 5);
                gm_manager.arc_team_mode = Random.Range(3, 5);
            }
            if (gm_manager.arc_level == 10)
            {
                if (gm_manager.arc_coop == false)
                {
                    gm_manager.arc_team_mode = 5;
                    teams_decided = 5;
                }
                else
                {
                    gm_manager.arc_team_mode = 6;
                    teams_decided = 6;
                }
            }
            StartLoad();

            randomizing_arena = true;
            randomizing_mods = true;
            randomizing_cpu = true;
            randomizing_teams = true;
            InvokeRepeating("Arc_RandomStep", 0.05f, 0.05f);
        }
    }

    /// <summary>
    /// Runs every 0.05 seconds through InvokeRepeating. Each tick plays the step sound and rerolls
    /// the flagged display values. The arena and modifier helpers also write the decided values
    /// into the plan once the bar is full, and the tick cancels itself once progressBar.fillAmount
    /// reaches 1.
    /// </summary>
    void Arc_RandomStep()
    {
        Play_Rand_StepSnd();
        if (randomizing_arena == true)
        {
            Arc_RandomStep_Arena();
        }
        if (randomizing_mods == true)
        {
            Arc_RandomStep_Mod();
        }
        if (randomizing_cpu == true)
        {
            gm_manager.skill = Random.Range(0, 3);
        }
        if (randomizing_teams == true)
        {
            //Arcade team mode
            //0 - COOP FFA
            //1 - COOP 1 VS 3
            //2 - COOP 1 VS 1
            //3 - COOP TEAMS
            //4 - COOP 3 VS 1
            //5 - COOP FFA - BOSS
            //6 - COOP TEAMS - BOSS

            if (gm_manager.arc_coop == false)
            {
                // These rolling team values are for display only; the decided mode comes from
                // teams_decided in Load_Finished.
                gm_manager.arc_team_mode = Random.Range(0, 4);
            }
            else
            {
                gm_manager.arc_team_mode = Random.Range(0, 3);
            }
            if (gm_manager.arc_level == 10)
            {
                if (gm_manager.arc_coop == false)
                {
                    gm_manager.arc_team_mode = 5;
                }
                else
                {
                    gm_manager.arc_team_mode = 6;
                }
            }
        }
        // CancelInvoke by name stops every pending repeat of this method. Load_Finished cancels it
        // as well.
        if (progressBar.fillAmount >= 1)
        {
            CancelInvoke("Arc_RandomStep");
        }
    }

    /// <summary>
    /// Shows a new arena icon on the current level's slot on each tick, drawn from the same source
    /// as Arc_Randomize. Once the bar is full, it writes arena_decided into the plan, not the last
    /// arena displayed.
    /// </summary>
    private void Arc_RandomStep_Arena()
    {
        int current = gm_manager.arc_level;
        int path = gm_manager.arc_path;
        int pool = -1;
        if (current == 1)
        {
            int rand_gamemode = Random.Range(0, arena_info.indexes_by_gamemode.GetLength(0));
            arena = arena_info.indexes_by_gamemode[rand_gamemode, Random.Range(0, 5)];
            arc_level_icons_solo[0].GetComponent<RawImage>().texture = arena_info.GetIcon(arena, false, 0).texture;
        }
        else if (current == 10)
        {
            arena = arena_info.indexes_bosses[Random.Range(0, arena_info.indexes_bosses.Length)];
            arc_level_icons_solo[1].GetComponent<RawImage>().texture = arena_info.GetIcon(arena, false, 0).texture;
        }
        else
        {
            if(path == 0)
            {
                pool = gm_manager.arc_pools_left[current - 2];
            }
            else if(path == 1)
            {
                pool = gm_manager.arc_pools_center[current - 2];
            }
            else if(path == 2)
            {
                pool = gm_manager.arc_pools_right[current - 2];
            }
            if(pool == -1)
            {
                int rand_gamemode = Random.Range(0, arena_info.indexes_by_gamemode.GetLength(0));
                arena = arena_info.indexes_by_gamemode[rand_gamemode, Random.Range(0, 5)];
            }         
            else
            {
                arena = arena_info.indexes_by_gamemode[pool, Random.Range(0, 5)];
            }

            if (path == 0)
            {
                arc_level_icons_left[current - 2].GetComponent<RawImage>().texture = arena_info.GetIcon(arena, false, 0).texture;
            }
            else if (path == 1)
            {
                arc_level_icons_center[current - 2].GetComponent<RawImage>().texture = arena_info.GetIcon(arena, false, 0).texture;
            }
            else if(path == 2)
            {
                arc_level_icons_right[current - 2].GetComponent<RawImage>().texture = arena_info.GetIcon(arena, false, 0).texture;
            }
        }
        if (progressBar.fillAmount >= 1)
        {
            CancelInvoke("Arc_RandomStep");
            if (current == 1 || current == 10)
            {
                if (current == 1)
                {
                    gm_manager.arc_arenas_solo[0] = arena_decided;
                }
                else
                {
                    gm_manager.arc_arenas_solo[1] = arena_decided;
                }
            }
            else
            {
                if (path == 0)
                {
                    gm_manager.arc_arenas_left[current - 2] = arena_decided;
                }
                else if (path == 1)
                {
                    gm_manager.arc_arenas_center[current - 2] = arena_decided;
                }
                else if (path == 2)
                {
                    gm_manager.arc_arenas_right[current - 2] = arena_decided;
                }
            }
        }
    }

    /// <summary>
    /// Rerolls modifiers for display. Once the bar is full, it copies mods_decided into
    /// gm_manager.modifiers and into the plan row for the current level: solo row 0 or 1, or the
    /// path row at current - 2.
    /// </summary>
    private void Arc_RandomStep_Mod()
    {
        Arc_Randomize_Mods();
        if (progressBar.fillAmount >= 1)
        {
            int current = gm_manager.arc_level;
            int path = gm_manager.arc_path;
            CancelInvoke("Arc_RandomStep");
            for (int i = 0; i < 6; i++)
            {
                gm_manager.modifiers[i] = mods_decided[i];
            }
            if (current == 1 || current == 10)
            {
                if (current == 1)
                {
                    for (int i = 0; i < 6; i++)
                    {
                        gm_manager.arc_mods_solo[0, i] = mods_decided[i];
                    }
                }
                else
                {
                    for (int i = 0; i < 6; i++)
                    {
                        gm_manager.arc_mods_solo[1, i] = mods_decided[i];
                    }
                }
            }
            else
            {
                if (path == 0)
                {
                    for (int i = 0; i < 6; i++)
                    {
                        gm_manager.arc_mods_left[current - 2, i] = mods_decided[i];
                    }
                }
                else if (path == 1)
                {
                    for (int i = 0; i < 6; i++)
                    {
                        gm_manager.arc_mods_center[current - 2, i] = mods_decided[i];
                    }
                }
                else if (path == 2)
                {
                    for (int i = 0; i < 6; i++)
                    {
                        gm_manager.arc_mods_right[current - 2, i] = mods_decided[i];
                    }
                }
            }
        }
    }

    /// <summary>
    /// Fills modifiers for the gamemode of the current arena. An empty gamemode counts as crate,
    /// and arenas 11, 12, 22 and 34 take their own modifiers_boss list. Slot 0 is any entry. Each
    /// further slot removes the previous pick and every entry that clashes with it, then draws from
    /// what is left.
    /// </summary>
    private void Arc_Randomize_Mods()
    {
        List<string> mods_valid = new List<string>();        
        int mods_length;
        string actual_mode = arena_info.gamemode_by_build_index[arena];
        if (actual_mode == string.Empty || actual_mode == "crate")
        {
            if (arena != 11)
            {
                mods_length = arcade_info.modifiers_crate.Length;
                for (int i = 0; i < mods_length; i++)
                {
                    mods_valid.Add(arcade_info.modifiers_crate[i]);
                }
            }
            else
            {
                mods_length = arcade_info.modifiers_boss_papu.Length;
                for (int i = 0; i < mods_length; i++)
                {
                    mods_valid.Add(arcade_info.modifiers_boss_papu[i]);
                }
            }
        }
        else if (actual_mode == "balls")
        {
            if (arena != 12)
            {
                mods_length = arcade_info.modifiers_balls.Length;
                for (int i = 0; i < mods_length; i++)
                {
                    mods_valid.Add(arcade_info.modifiers_balls[i]);
                }
            }
            else
            {
                mods_length = arcade_info.modifiers_boss_oxide.Length;
                for (int i = 0; i < mods_length; i++)
                {
                    mods_valid.Add(arcade_info.modifiers_boss_oxide[i]);
                }
            }
        }
        else if (actual_mode == "polar")
        {
            if (arena != 22)
            {
                mods_length = arcade_info.modifiers_polar.Length;
                for (int i = 0; i < mods_length; i++)
                {
                    mods_valid.Add(arcade_info.modifiers_polar[i]);
                }
            }
            else
            {
                mods_length = arcade_info.modifiers_boss_bearminator.Length;
                for (int i = 0; i < mods_length; i++)
                {
                    mods_valid.Add(arcade_info.modifiers_boss_bearminator[i]);
                }
            }           
        }
        else if (actual_mode == "pogo")
        {
            mods_length = arcade_info.modifiers_pogo.Length;
            for (int i = 0; i < mods_length; i++)
            {
                mods_valid.Add(arcade_info.modifiers_pogo[i]);
            }
        }
        else if (actual_mode == "ring" || actual_mode == "mallet" || actual_mode == "dragon")
        {
            mods_length = arcade_info.modifiers_medieval.Length;
            for (int i = 0; i < mods_length; i++)
            {
                mods_valid.Add(arcade_info.modifiers_medieval[i]);
            }
        }
        else if (actual_mode == "rave")
        {
            if (arena != 34)
            {
                mods_length = arcade_info.modifiers_rave.Length;
                for (int i = 0; i < mods_length; i++)
                {
                    mods_valid.Add(arcade_info.modifiers_rave[i]);
                }
            }
            else
            {
                mods_length = arcade_info.modifiers_boss_safe.Length;
                for (int i = 0; i < mods_length; i++)
                {
                    mods_valid.Add(arcade_info.modifiers_boss_safe[i]);
                }
            }
            
        }
        else if (actual_mode == "tank")
        {
            mods_length = arcade_info.modifiers_tank.Length;
            for (int i = 0; i < mods_length; i++)
            {
                mods_valid.Add(arcade_info.modifiers_tank[i]);
            }
        }
        else if (actual_mode == "dash")
        {
            mods_length = arcade_info.modifiers_dash.Length;
            for (int i = 0; i < mods_length; i++)
            {
                mods_valid.Add(arcade_info.modifiers_dash[i]);
            }
        }
        //First mod is random from the overall list
        bool extra_mods = true;
        // Worked count: arc_level_real 15 adds slot 1 (15 > 10) and stops at slot 2 (15 is not
        // above 20), giving two modifiers. Level 10 gives one. Level 51 or more fills all six,
        // because ex_id < 6 ends the loop after slot 5.
        int ex_id = 1;
        long level = gm_manager.arc_level_real;
        int rand_mod = Random.Range(0, mods_valid.Count);
        modifiers[0] = mods_valid[rand_mod]; 
        string current_mod = modifiers[0];
        while (extra_mods)
        {
            current_mod = modifiers[ex_id - 1];
            if (level > ex_id*10 && ex_id < 6) //Append another mod (10 + 20 + ... + 60, up to max before ending loop, endurance support
            {
                // rand_mod still points at the previous pick, because the list has not changed
                // since that draw, so this removes the pick and prevents duplicates.
                mods_valid.Remove(mods_valid[rand_mod]);
                if (actual_mode == string.Empty || actual_mode == "crate")
                {
                    // Crate clash rules, keyed on the pick just made. For example, after STONE
                    // RAIN the NITRO ONLY, TNT ONLY and POWERUP ONLY entries are dropped. Remove
                    // on a name not in the list does nothing, so a rule may name entries that are
                    // already gone.
                    if (current_mod == "STONE RAIN")
                    {
                        mods_valid.Remove("NITRO ONLY");
                        mods_valid.Remove("TNT ONLY");
                        mods_valid.Remove("POWERUP ONLY");
                    }
                    else if (current_mod == "TNT RAIN")
                    {
                        mods_valid.Remove("NITRO ONLY");
                        mods_valid.Remove("STONE ONLY");
                        mods_valid.Remove("POWERUP ONLY");
                    }
                    else if (current_mod == "NITRO RAIN")
                    {
                        mods_valid.Remove("NITRO ONLY");
                        mods_valid.Remove("STONE ONLY");
                        mods_valid.Remove("TNT ONLY");
                        mods_valid.Remove("NITRO PICKUP");
                    }
                    else if (current_mod == "NO ATTACK")
                    {
                        mods_valid.Remove("NO PICKUP");
                    }
                    else if (current_mod == "NO PICKUP")
                    {
                        mods_valid.Remove("NO ATTACK");
                        mods_valid.Remove("NITRO PICKUP");
                    }
                    else if (current_mod == "NO JUMP")
                    {
                        mods_valid.Remove("LOW GRAVITY");
                        mods_valid.Remove("RANDOM FLIPS");
                    }
                    else if (current_mod == "LOW GRAVITY")
                    {
                        mods_valid.Remove("NO JUMP");
                    }
                    else if (current_mod == "MINI SIZE")
                    {
                        mods_valid.Remove("BIG SIZE");
                    }
                    else if (current_mod == "BIG SIZE")
                    {
                        mods_valid.Remove("MINI SIZE");
                    }
                    else if (current_mod == "BIG CRATES")
                    {
                        mods_valid.Remove("MINI CRATES");
                    }
                    else if (current_mod == "MINI CRATES")
                    {
                        mods_valid.Remove("BIG CRATES");
                    }
                    else if (current_mod == "NITRO ONLY")
                    {
                        mods_valid.Remove("STONE ONLY");
                        mods_valid.Remove("TNT ONLY");
                        mods_valid.Remove("POWERUP ONLY");
                        mods_valid.Remove("STONE RAIN");
                        mods_valid.Remove("TNT RAIN");
                    }
                    else if (current_mod == "TNT ONLY")
                    {
                        mods_valid.Remove("STONE ONLY");
                        mods_valid.Remove("NITRO ONLY");
                        mods_valid.Remove("POWERUP ONLY");
                        mods_valid.Remove("STONE RAIN");
                        mods_valid.Remove("NITRO RAIN");
                        mods_valid.Remove("NITRO PICKUP");
                    }
                    else if (current_mod == "POWERUP ONLY")
                    {
                        mods_valid.Remove("STONE ONLY");
                        mods_valid.Remove("TNT ONLY");
                        mods_valid.Remove("NITRO ONLY");
                        mods_valid.Remove("STONE RAIN");
                        mods_valid.Remove("TNT RAIN");
                        mods_valid.Remove("NITRO RAIN");
                        mods_valid.Remove("NITRO PICKUP");
                    }
                    else if (current_mod == "STONE ONLY")
                    {
                        mods_valid.Remove("NITRO ONLY");
                        mods_valid.Remove("TNT ONLY");
                        mods_valid.Remove("POWERUP ONLY");
                        mods_valid.Remove("TNT RAIN");
                        mods_valid.Remove("NITRO RAIN");
                        mods_valid.Remove("NITRO PICKUP");
                    }
                    else if (current_mod == "NITRO PICKUP")
                    {
                        mods_valid.Remove("TNT ONLY");
                        mods_valid.Remove("POWERUP ONLY");
                        mods_valid.Remove("STONE ONLY");
                        mods_valid.Remove("NITRO RAIN");
                    }
                    else if (current_mod == "RANDOM FLIPS")
                    {
                        mods_valid.Remove("NO JUMP");
                    }
                }
                else if (actual_mode == "balls")
                {
                    if (current_mod == "MINI SIZE")
                    {
                        mods_valid.Remove("BIG SIZE");
                    }
                    else if (current_mod == "BIG SIZE")
                    {
                        mods_valid.Remove("MINI SIZE");
                    }
                    else if (current_mod == "RAINBOW ONLY" || current_mod == "RED ONLY" || current_mod == "BLUE ONLY" || current_mod == "GREEN ONLY" || current_mod == "CYAN ONLY" || current_mod == "PURPLE ONLY" || current_mod == "PINK ONLY" || current_mod == "ORANGE ONLY" || current_mod == "SPECIALS ONLY")
                    {
                        // Any single-colour or specials ONLY pick removes the whole ONLY group, so
                        // at most one of them appears per level.
                        mods_valid.Remove("RED ONLY");
                        mods_valid.Remove("GREEN ONLY");
                        mods_valid.Remove("PURPLE ONLY");
                        mods_valid.Remove("CYAN ONLY");
                        mods_valid.Remove("ORANGE ONLY");
                        mods_valid.Remove("PINK ONLY");
                        mods_valid.Remove("BLUE ONLY");
                        mods_valid.Remove("RAINBOW ONLY");
                        mods_valid.Remove("SPECIALS ONLY");
                    }
                    else if (current_mod == "MINI BALLS")
                    {
                        mods_valid.Remove("BIG BALLS");
                    }
                    else if (current_mod == "BIG BALLS")
                    {
                        mods_valid.Remove("MINI BALLS");
                    }
                    else if (current_mod == "NO KICK")
                    {
                        mods_valid.Remove("2x KICK RANGE");
                        mods_valid.Remove("GREEN ONLY");
                    }
                    else if (current_mod == "2x KICK RANGE")
                    {
                        mods_valid.Remove("NO KICK");
                    }
                    else if (current_mod == "2x BALLS")
                    {
                        mods_valid.Remove("4x BALLS");
                    }
                    else if (current_mod == "4x BALLS")
                    {
                        mods_valid.Remove("2x BALLS");
                    }
                }
                else if (actual_mode == "ring" || actual_mode == "mallet" || actual_mode == "dragon")
                {
                    if (current_mod == "MINI SIZE")
                    {
                        mods_valid.Remove("BIG SIZE");
                    }
                    else if (current_mod == "BIG SIZE")
                    {
                        mods_valid.Remove("MINI SIZE");
                    }
                }
                else if (actual_mode == "polar")
                {
                    if (current_mod == "MINI SIZE")
                    {
                        mods_valid.Remove("BIG SIZE");
                    }
                    else if (current_mod == "BIG SIZE")
                    {
                        mods_valid.Remove("MINI SIZE");
                    }
                }
                else if (actual_mode == "pogo")
                {
                    if (current_mod == "MINI SIZE")
                    {
                        mods_valid.Remove("BIG SIZE");
                    }
                    else if (current_mod == "BIG SIZE")
                    {
                        mods_valid.Remove("MINI SIZE");
                    }
                    else if (current_mod == "ROCKETS ONLY")
                    {
                        mods_valid.Remove("SHOES ONLY");
                        mods_valid.Remove("RING ONLY");
                    }
                    else if (current_mod == "SHOES ONLY")
                    {
                        mods_valid.Remove("RING ONLY");
                        mods_valid.Remove("ROCKETS ONLY");
                    }
                    else if (current_mod == "RING ONLY")
                    {
                        mods_valid.Remove("SHOES ONLY");
                        mods_valid.Remove("ROCKETS ONLY");
                    }
                    else if (current_mod == "GOOD ARROWS")
                    {
                        mods_valid.Remove("EVIL ARROWS");
                    }
                    else if (current_mod == "EVIL ARROWS")
                    {
                        mods_valid.Remove("GOOD ARROWS");
                    }
                }
                // The list must still hold an entry here: Random.Range(0, 0) returns 0, and
                // indexing an empty List throws ArgumentOutOfRangeException.
                rand_mod = Random.Range(0, mods_valid.Count);
                modifiers[ex_id] = mods_valid[rand_mod];
            }
            else
            {
                extra_mods = false;
            }
            ex_id++;
        }
        mods_valid.Clear();
    }

    //STARTERS!
    private void Arc_Randomize_Mods_Starter(int id, int path)
    {
        // Plan-time counterpart of Arc_Randomize_Mods, used by Start. It writes straight into plan
        // row id of the given path (0 left, 1 center, 2 right) and picks its list from the stored
        // pool key instead of an arena. Keys map to 0 crate, 1 polar, 2 pogo, 3 balls, 4 medieval,
        // 5 rave, 6 tank and 7 dash, and Start only draws keys 0 to 4.
        List<string> mods_valid = new List<string>();
        int key;
        if(path == 0)
        {
            key = gm_manager.arc_pools_left[id];
        }
        else if(path == 1)
        {
            key = gm_manager.arc_pools_center[id];
        }
        else
        {
            key = gm_manager.arc_pools_right[id];
        }
        // A negative or unknown key only logs, and the candidate list stays empty.
        if (key < 0)
        {
            Debug.Log("ERROR: WRONG POOL GENERATED! " + id);
        }
        else
        {
            int mods_length;
            if (key == 0)
            {
                mods_length = arcade_info.modifiers_crate.Length;
                for (int i = 0; i < mods_length; i++)
                {
                    mods_valid.Add(arcade_info.modifiers_crate[i]);
                }
            }
            else if (key == 1)
            {
                mods_length = arcade_info.modifiers_polar.Length;
                for (int i = 0; i < mods_length; i++)
                {
                    mods_valid.Add(arcade_info.modifiers_polar[i]);
                }
            }
            else if (key == 2)
            {
                mods_length = arcade_info.modifiers_pogo.Length;
                for (int i = 0; i < mods_length; i++)
                {
                    mods_valid.Add(arcade_info.modifiers_pogo[i]);
                }
            }
            else if (key == 3)
            {
                mods_length = arcade_info.modifiers_balls.Length;
                for (int i = 0; i < mods_length; i++)
                {
                    mods_valid.Add(arcade_info.modifiers_balls[i]);
                }
            }
            else if (key == 5)
            {
                mods_length = arcade_info.modifiers_rave.Length;
                for (int i = 0; i < mods_length; i++)
                {
                    mods_valid.Add(arcade_info.modifiers_rave[i]);
                }
            }
            else if (key == 4)
            {
                mods_length = arcade_info.modifiers_medieval.Length;
                for (int i = 0; i < mods_length; i++)
                {
                    mods_valid.Add(arcade_info.modifiers_medieval[i]);
                }
            }
            else if (key == 6)
            {
                mods_length = arcade_info.modifiers_tank.Length;
                for (int i = 0; i < mods_length; i++)
                {
                    mods_valid.Add(arcade_info.modifiers_tank[i]);
                }
            }
            else if (key == 7)
            {
                mods_length = arcade_info.modifiers_dash.Length;
                for (int i = 0; i < mods_length; i++)
                {
                    mods_valid.Add(arcade_info.modifiers_dash[i]);
                }
            }
            else
            {
                Debug.Log("ERROR: WRONG POOL GENERATED! " + id + " " + key);
            }
        }

        //avoid repeating modifiers when a mod is already there for the same pool
        if (path == 1)
        {
            // Center and right remove the left path's second modifier at this level from the slot
            // 0 candidates, and right also removes the center's. An empty entry is skipped.
            if (gm_manager.arc_mods_left[id, 1] != string.Empty)
            {
                mods_valid.Remove(gm_manager.arc_mods_left[id, 1]);
            }
        }
        else if (path == 2)
        {
            if (gm_manager.arc_mods_left[id, 1] != string.Empty)
            {
                mods_valid.Remove(gm_manager.arc_mods_left[id, 1]);
            }
            if (gm_manager.arc_mods_center[id, 1] != string.Empty)
            {
                mods_valid.Remove(gm_manager.arc_mods_center[id, 1]);
            }
        }

        //First mod is random from the overall list
        int rand_mod = Random.Range(0, mods_valid.Count);
        // Slot 0 of the chosen row is written first, because the loop below reads slot ex_id - 1
        // back from that row.
        if(path == 0)
        {
            gm_manager.arc_mods_left[id, 0] = mods_valid[rand_mod];
        }
        else if(path == 1)
        {
            gm_manager.arc_mods_center[id, 0] = mods_valid[rand_mod];
        }
        else
        {
            gm_manager.arc_mods_right[id, 0] = mods_valid[rand_mod];
        }
        

        // current_mod is reread from the plan row at the top of each pass, so it names the pick of
        // the previous slot.
        string current_mod = mods_valid[rand_mod];

        bool extra_mods = true;
        int ex_id = 1;

        long level = gm_manager.arc_level_real;

        while (extra_mods)
        {
            if(path == 0)
            {
                current_mod = gm_manager.arc_mods_left[id, ex_id - 1];
            }
            else if(path == 1)
            {
                current_mod = gm_manager.arc_mods_center[id, ex_id - 1];
            }
            else
            {
                current_mod = gm_manager.arc_mods_right[id, ex_id - 1];
            }
            // Append rule for the run plan: extra slot ex_id is filled while floor(level / 10) >=
            // ex_id, so level 9 gives one modifier, level 10 gives two and level 20 gives three.
            // Past level 60 every slot is filled, and ex_id < 6 caps the row at six entries.
            if ((Mathf.FloorToInt(level / 10) >= ex_id || level > 60) && ex_id < 6) //Append another mod (10 + 20 + ... + 60, up to max before ending loop, endurance support
            {
                // The previous pick is removed by name here, whereas Arc_Randomize_Mods removes it
                // by index.
                mods_valid.Remove(current_mod);
                // Clash rules exist for keys 0, 3, 4, 1 and 2. Keys 5 to 7 have none, so for them
                // only the previous pick is removed.
                if(key == 0)
                {
                    if (current_mod == "STONE RAIN")
                    {
                        mods_valid.Remove("NITRO ONLY");
                        mods_valid.Remove("TNT ONLY");
                        mods_valid.Remove("POWERUP ONLY");
                    }
                    else if (current_mod == "TNT RAIN")
                    {
                        mods_valid.Remove("NITRO ONLY");
                        mods_valid.Remove("STONE ONLY");
                        mods_valid.Remove("POWERUP ONLY");
                    }
                    else if (current_mod == "NITRO RAIN")
                    {
                        mods_valid.Remove("NITRO ONLY");
                        mods_valid.Remove("STONE ONLY");
                        mods_valid.Remove("TNT ONLY");
                        mods_valid.Remove("NITRO PICKUP");
                    }
                    else if (current_mod == "NO ATTACK")
                    {
                        mods_valid.Remove("NO PICKUP");
                    }
                    else if (current_mod == "NO PICKUP")
                    {
                        mods_valid.Remove("NO ATTACK");
                        mods_valid.Remove("NITRO PICKUP");
                    }
                    else if (current_mod == "NO JUMP")
                    {
                        mods_valid.Remove("LOW GRAVITY");
                        mods_valid.Remove("RANDOM FLIPS");
                    }
                    else if (current_mod == "LOW GRAVITY")
                    {
                        mods_valid.Remove("NO JUMP");
                    }
                    else if (current_mod == "MINI SIZE")
                    {
                        mods_valid.Remove("BIG SIZE");
                    }
                    else if (current_mod == "BIG SIZE")
                    {
                        mods_valid.Remove("MINI SIZE");
                    }
                    else if (current_mod == "BIG CRATES")
                    {
                        mods_valid.Remove("MINI CRATES");
                    }
                    else if (current_mod == "MINI CRATES")
                    {
                        mods_valid.Remove("BIG CRATES");
                    }
                    else if (current_mod == "NITRO ONLY")
                    {
                        mods_valid.Remove("STONE ONLY");
                        mods_valid.Remove("TNT ONLY");
                        mods_valid.Remove("POWERUP ONLY");
                        mods_valid.Remove("STONE RAIN");
                        mods_valid.Remove("TNT RAIN");
                    }
                    else if (current_mod == "TNT ONLY")
                    {
                        mods_valid.Remove("STONE ONLY");
                        mods_valid.Remove("NITRO ONLY");
                        mods_valid.Remove("POWERUP ONLY");
                        mods_valid.Remove("STONE RAIN");
                        mods_valid.Remove("NITRO RAIN");
                        mods_valid.Remove("NITRO PICKUP");
                    }
                    else if (current_mod == "POWERUP ONLY")
                    {
                        mods_valid.Remove("STONE ONLY");
                        mods_valid.Remove("TNT ONLY");
                        mods_valid.Remove("NITRO ONLY");
                        mods_valid.Remove("STONE RAIN");
                        mods_valid.Remove("TNT RAIN");
                        mods_valid.Remove("NITRO RAIN");
                        mods_valid.Remove("NITRO PICKUP");
                    }
                    else if (current_mod == "STONE ONLY")
                    {
                        mods_valid.Remove("NITRO ONLY");
                        mods_valid.Remove("TNT ONLY");
                        mods_valid.Remove("POWERUP ONLY");
                        mods_valid.Remove("TNT RAIN");
                        mods_valid.Remove("NITRO RAIN");
                        mods_valid.Remove("NITRO PICKUP");
                    }
                    else if (current_mod == "NITRO PICKUP")
                    {
                        mods_valid.Remove("TNT ONLY");
                        mods_valid.Remove("POWERUP ONLY");
                        mods_valid.Remove("STONE ONLY");
                        mods_valid.Remove("NITRO RAIN");
                    }
                    else if (current_mod == "RANDOM FLIPS")
                    {
                        mods_valid.Remove("NO JUMP");
                    }
                }
                else if (key == 3)
                {
                    if (current_mod == "MINI SIZE")
                    {
                        mods_valid.Remove("BIG SIZE");
                    }
                    else if (current_mod == "BIG SIZE")
                    {
                        mods_valid.Remove("MINI SIZE");
                    }
                    else if (current_mod == "RAINBOW ONLY" || current_mod == "RED ONLY" || current_mod == "BLUE ONLY" || current_mod == "GREEN ONLY" || current_mod == "CYAN ONLY" || current_mod == "PURPLE ONLY" || current_mod == "PINK ONLY" || current_mod == "ORANGE ONLY" || current_mod == "SPECIALS ONLY")
                    {
                        mods_valid.Remove("RED ONLY");
                        mods_valid.Remove("GREEN ONLY");
                        mods_valid.Remove("PURPLE ONLY");
                        mods_valid.Remove("CYAN ONLY");
                        mods_valid.Remove("ORANGE ONLY");
                        mods_valid.Remove("PINK ONLY");
                        mods_valid.Remove("BLUE ONLY");
                        mods_valid.Remove("RAINBOW ONLY");
                        mods_valid.Remove("SPECIALS ONLY");
                    }
                    else if (current_mod == "MINI BALLS")
                    {
                        mods_valid.Remove("BIG BALLS");
                    }
                    else if (current_mod == "BIG BALLS")
                    {
                        mods_valid.Remove("MINI BALLS");
                    }
                    else if (current_mod == "NO KICK")
                    {
                        mods_valid.Remove("2x KICK RANGE");
                        mods_valid.Remove("GREEN ONLY");
                    }
                    else if (current_mod == "2x KICK RANGE")
                    {
                        mods_valid.Remove("NO KICK");
                    }
                    else if (current_mod == "2x BALLS")
                    {
                        mods_valid.Remove("4x BALLS");
                    }
                    else if (current_mod == "4x BALLS")
                    {
                        mods_valid.Remove("2x BALLS");
                    }
                }
                else if(key == 4)
                {
                    if (current_mod == "MINI SIZE")
                    {
                        mods_valid.Remove("BIG SIZE");
                    }
                    else if (current_mod == "BIG SIZE")
                    {
                        mods_valid.Remove("MINI SIZE");
                    }
                }
                else if (key == 1)
                {
                    if (current_mod == "MINI SIZE")
                    {
                        mods_valid.Remove("BIG SIZE");
                    }
                    else if (current_mod == "BIG SIZE")
                    {
                        mods_valid.Remove("MINI SIZE");
                    }
                }
                else if (key == 2)
                {
                    if (current_mod == "MINI SIZE")
                    {
                        mods_valid.Remove("BIG SIZE");
                    }
                    else if (current_mod == "BIG SIZE")
                    {
                        mods_valid.Remove("MINI SIZE");
                    }
                    else if (current_mod == "ROCKETS ONLY")
                    {
                        mods_valid.Remove("SHOES ONLY");
                        mods_valid.Remove("RING ONLY");
                    }
                    else if (current_mod == "SHOES ONLY")
                    {
                        mods_valid.Remove("RING ONLY");
                        mods_valid.Remove("ROCKETS ONLY");
                    }
                    else if (current_mod == "RING ONLY")
                    {
                        mods_valid.Remove("SHOES ONLY");
                        mods_valid.Remove("ROCKETS ONLY");
                    }
                    else if (current_mod == "GOOD ARROWS")
                    {
                        mods_valid.Remove("EVIL ARROWS");
                    }
                    else if (current_mod == "EVIL ARROWS")
                    {
                        mods_valid.Remove("GOOD ARROWS");
                    }
                }
                // The new pick goes into slot ex_id of the row chosen by path, where the next pass
                // reads it back as current_mod.
                rand_mod = Random.Range(0, mods_valid.Count);
                if (path == 0)
                {
                    gm_manager.arc_mods_left[id, ex_id] = mods_valid[rand_mod];
                }
                else if (path == 1)
                {
                    gm_manager.arc_mods_center[id, ex_id] = mods_valid[rand_mod];
                }
                else
                {
                    gm_manager.arc_mods_right[id, ex_id] = mods_valid[rand_mod];
                }
            }
            else
            {
                extra_mods = false;
            }
            ex_id++;
        }
        mods_valid.Clear();
    }

    /// <summary>
    /// Starts loading the scene for arena at most once per menu opening, because menuActive guards
    /// it and is cleared at the end. It also stores arena in gm_manager, builds the tutorial page
    /// unless arcade is ending, calls the static LoadScene with gm_manager.time_at_start and the
    /// arena's name, and calls Load_Starter on the object named loading_manager.
    /// </summary>
    private void StartLoad()
    {
        if (menuActive)
        {
            arc_randomizer_interaction_text.GetComponent<TextPic>().text = "LOADING...";
            gm_manager.GetComponent<gamemodes>().arena = arena;
            if (!arcadeEnding)
            {
                tut_man.GeneratePage();
            }
            LoadingScreenManager.LoadScene(arena, gm_manager.GetComponent<gamemodes>().time_at_start, arena_info.name_by_build_index[arena]);
            GameObject lm = GameObject.Find("loading_manager");
            lm.GetComponent<LoadingScreenManager>().Load_Starter();
            LoadPrefabsIntoGamemode(false);
            Play_Menu_Sound1();
            menuActive = false;
        }
    }

    /// <summary>
    /// Finishes the shuffle once the load is ready. When leaving arcade, it only switches the
    /// camera to mode 2. Otherwise it stops the animation and restores the decided arena,
    /// modifiers, CPU skill and team mode over the rolling values. It then applies the team
    /// settings and records arena, modifiers and skill in the plan for the current level before
    /// reopening the menu.
    /// </summary>
    public void Load_Finished()
    {
        if (arcadeEnding)
        {
            cameraControl.mode = 2;
        }
        else
        {
            CancelInvoke("Arc_RandomStep");
            arc_randomizer_activated = false;
            arc_randomizer_finished = true;
            arc_randomizer_interaction_text.GetComponent<TextPic>().text = "READY!";
            arc_randomizer_interaction_text.GetComponentInChildren<arc_menu_control>().timer = 1;

            // Zero means no new arena was drawn, so arena keeps the planned value copied earlier
            // by Return or the path switch.
            if (arena_decided != 0)
            {
                arena = arena_decided;
            }
            if (mods_decided[0] != string.Empty)
            {
                for (int i = 0; i < mods_decided.Length; i++)
                {
                    modifiers[i] = mods_decided[i];
                }
            }

            // If neither the plan nor the randomizer produced modifiers, they are generated now
            // for the current arena.
            if (modifiers[0] == string.Empty)
            {
                Arc_Randomize_Mods();
            }

            // Pending values go back to their sentinels (0, empty and -1) so the next load starts
            // clean.
            arena_decided = 0;
            for (int i = 0; i < mods_decided.Length; i++)
            {
                mods_decided[i] = string.Empty;
            }

            // Skill and team mode are overwritten only when a value was decided. A planned level
            // that skipped these randomizers keeps the values copied from the plan.
            if (cpu_decided != -1)
            {
                gm_manager.skill = cpu_decided;
                cpu_decided = -1;
            }
            if (teams_decided != -1)
            {
                gm_manager.arc_team_mode = teams_decided;
                teams_decided = -1;
                //Arcade team mode
                //0 - COOP FFA
                //1 - COOP 1 VS 3
                //2 - COOP 1 VS 1
                //3 - COOP TEAMS
                //4 - COOP 3 VS 1
                //5 - COOP FFA - BOSS
                //6 - COOP TEAMS - BOSS
                if (gm_manager.arc_team_mode == 0 || gm_manager.arc_team_mode == 5)
                {
                    gm_manager.playerCount = 4;
                    gm_manager.isTeamBattle = false;
                    gm_manager.playerAdvantage[3] = false;
                }
                else if (gm_manager.arc_team_mode == 1)
                {
                    gm_manager.playerCount = 3;
                    gm_manager.isTeamBattle = false;
                    gm_manager.playerAdvantage[3] = false;
                }
                else if (gm_manager.arc_team_mode == 2)
                {
                    gm_manager.playerCount = 2;
                    gm_manager.isTeamBattle = false;
                    gm_manager.playerAdvantage[3] = false;
                }
                else if (gm_manager.arc_team_mode == 3 || gm_manager.arc_team_mode == 6)
                {
                    gm_manager.playerCount = 4;
                    gm_manager.isTeamBattle = true;
                    gm_manager.playerAdvantage[3] = false;
                }
                else if (gm_manager.arc_team_mode == 4) //Arcade
                {
                    gm_manager.playerCount = 3;
                    gm_manager.isTeamBattle = true;
                    gm_manager.playerAdvantage[3] = true;
                }
            }
            Play_Rand_EndSnd();
            int current = gm_manager.arc_level;
            int path = gm_manager.arc_path;
            // Levels 1 and 10 use solo rows 0 and 1; path levels use the arrays of the current
            // path at current - 2.
            if (current == 1 || current == 10)
            {
                if (current == 1)
                {
                    gm_manager.arc_arenas_solo[0] = arena;
                    arc_level_icons_solo[0].GetComponent<RawImage>().texture = arena_info.GetIcon(arena, false, 0).texture;
                }
                else
                {
                    gm_manager.arc_arenas_solo[1] = arena;
                    arc_level_icons_solo[1].GetComponent<RawImage>().texture = arena_info.GetIcon(arena, false, 0).texture;
                }
            }
            else
            {
                if (path == 0)
                {
                    gm_manager.arc_arenas_left[current - 2] = arena;
                }
                else if (path == 1)
                {
                    gm_manager.arc_arenas_center[current - 2] = arena;
                }
                else if (path == 2)
                {
                    gm_manager.arc_arenas_right[current - 2] = arena;
                }
                if (path == 0)
                {
                    arc_level_icons_left[current - 2].GetComponent<RawImage>().texture = arena_info.GetIcon(arena, false, 0).texture;
                }
                else if (path == 1)
                {
                    arc_level_icons_center[current - 2].GetComponent<RawImage>().texture = arena_info.GetIcon(arena, false, 0).texture;
                }
                else if (path == 2)
                {
                    arc_level_icons_right[current - 2].GetComponent<RawImage>().texture = arena_info.GetIcon(arena, false, 0).texture;
                }
            }
            // gm_manager.modifiers gets all six slots, so the match sees exactly the restored set.
            for (int i = 0; i < 6; i++)
            {
                gm_manager.modifiers[i] = modifiers[i];
            }
            if (current == 1 || current == 10)
            {
                if (current == 1)
                {
                    for (int i = 0; i < 6; i++)
                    {
                        gm_manager.arc_mods_solo[0, i] = modifiers[i];
                    }
                }
                else
                {
                    for (int i = 0; i < 6; i++)
                    {
                        gm_manager.arc_mods_solo[1, i] = modifiers[i];
                    }
                }
            }
            else
            {
                if (path == 0)
                {
                    for (int i = 0; i < 6; i++)
                    {
                        gm_manager.arc_mods_left[current - 2, i] = modifiers[i];
                    }
                }
                else if (path == 1)
                {
                    for (int i = 0; i < 6; i++)
                    {
                        gm_manager.arc_mods_center[current - 2, i] = modifiers[i];
                    }
                }
                else if (path == 2)
                {
                    for (int i = 0; i < 6; i++)
                    {
                        gm_manager.arc_mods_right[current - 2, i] = modifiers[i];
                    }
                }
            }
            if (current == 1 || current == 10)
            {
                if (current == 1)
                {
                    gm_manager.arc_cpu_solo[0] = gm_manager.skill;
                }
                else
                {
                    gm_manager.arc_cpu_solo[1] = gm_manager.skill;
                }
            }
            else
            {
                if (path == 0)
                {
                    gm_manager.arc_cpu_left[current - 2] = gm_manager.skill;
                }
                else if (path == 1)
                {
                    gm_manager.arc_cpu_center[current - 2] = gm_manager.skill;
                }
                else if (path == 2)
                {
                    gm_manager.arc_cpu_right[current - 2] = gm_manager.skill;
                }
            }
            menuActive = true;
        }
    }

    /// <summary>
    /// The camera route into the level depends on options_manager.tutorialsEnabled: Mid_To_Tut when
    /// tutorials are on, Start_To_End when they are off.
    /// </summary>
    private void Move_Camera()
    {        
        if (options_manager.tutorialsEnabled)
        {
            cameraControl.Mid_To_Tut();
        }
        else
        {
            cameraControl.Start_To_End();
        }
    }

    /// <summary>
    /// Hides the level-selection frame; Return shows it again.
    /// </summary>
    public void PreEnterLevel()
    {
        arc_randomizer_selection_frame.SetActive(false);
    }

    /// <summary>
    /// Returns 0 to 9, with 9 best. Timed modes lose one rank per 30 seconds above 180: 180 or less
    /// is 9, up to 210 is 8, and so on down to 420 for 1; anything slower falls through to 0.
    /// Endurance uses arc_level_real in bands of five: up to 5 is 0, 6 to 10 is 1, and 46 or more
    /// is 9.
    /// </summary>
    private int CalculateRank(string mode, float timer)
    {
        if(mode != "endurance")
        {
            float a = 180.0f;
            if (timer <= a) //3 minutes
            {
                return 9;
            }
            else if (timer <= a + 30.0f)
            {
                return 8;
            }
            else if (timer <= a + 60.0f) //4 minutes
            {
                return 7;
            }
            else if (timer <= a + 90.0f)
            {
                return 6;
            }
            else if (timer <= a + 120.0f) //5 minutes
            {
                return 5;
            }
            else if (timer <= a + 150.0f)
            {
                return 4;
            }
            else if (timer <= a + 180.0f) //6 minutes
            {
                return 3;
            }
            else if (timer <= a + 210.0f)
            {
                return 2;
            }
            else if (timer <= a + 240.0f) //7 minutes
            {
                return 1;
            }
        }
        else
        {
            if (gm_manager.arc_level_real <= 5)
            {
                return 0;
            }
            else if (gm_manager.arc_level_real <= 10 && gm_manager.arc_level_real >= 6)
            {
                return 1;
            }
            else if (gm_manager.arc_level_real <= 15 && gm_manager.arc_level_real >= 11)
            {
                return 2;
            }
            else if (gm_manager.arc_level_real <= 20 && gm_manager.arc_level_real >= 16)
            {
                return 3;
            }
            else if (gm_manager.arc_level_real <= 25 && gm_manager.arc_level_real >= 21)
            {
                return 4;
            }
            else if (gm_manager.arc_level_real <= 30 && gm_manager.arc_level_real >= 26)
            {
                return 5;
            }
            else if (gm_manager.arc_level_real <= 35 && gm_manager.arc_level_real >= 31)
            {
                return 6;
            }
            else if (gm_manager.arc_level_real <= 40 && gm_manager.arc_level_real >= 36)
            {
                return 7;
            }
            else if (gm_manager.arc_level_real <= 45 && gm_manager.arc_level_real >= 41)
            {
                return 8;
            }
            else if (gm_manager.arc_level_real >= 46)
            {
                return 9;
            }
        }
        return 0; //If no result
    }

    /// <summary>
    /// Formats seconds as MM:SS,CC, with centiseconds after a comma and each part zero-padded to
    /// two digits. Example: 65.5 gives 6550 centiseconds, minutes 6550 / 6000 = 1, seconds
    /// floor(65.5 - 60) = 5, cents floor(6550 - 500 - 6000) = 50, so "01:05,50".
    /// </summary>
    private string TimeToString(float time)
    {
        float totalCentiseconds = time * 100;
        // The cast applies before the division, so this is integer division on whole centiseconds.
        // Minutes of 100 or more print all their digits.
        int minutes = (int)totalCentiseconds / 6000;
        int seconds = (int)Mathf.Floor(totalCentiseconds / 100 - minutes * 60);
        int cent = (int)Mathf.Floor(totalCentiseconds - seconds * 100 - minutes * 6000);

        string m_minutes;
        if(minutes > 9)
        {
            if(seconds > 9)
            {
                if(cent > 9)
                {
                    m_minutes = minutes + ":" + seconds + "," + cent;
                }
                else
                {
                    m_minutes = minutes + ":" + seconds + ",0" + cent;
                }
            }
            else
            {
                if (cent > 9)
                {
                    m_minutes = minutes + ":0" + seconds + "," + cent;
                }
                else
                {
                    m_minutes = minutes + ":0" + seconds + ",0" + cent;
                }
            }
        }
        else
        {
            if (seconds > 9)
            {
                if (cent > 9)
                {
                    m_minutes = "0" + minutes + ":" + seconds + "," + cent;
                }
                else
                {
                    m_minutes = "0" + minutes + ":" + seconds + ",0" + cent;
                }
            }
            else
            {
                if (cent > 9)
                {
                    m_minutes = "0" + minutes + ":0" + seconds + "," + cent;
                }
                else
                {
                    m_minutes = "0" + minutes + ":0" + seconds + ",0" + cent;
                }
            }
        }
        return m_minutes;
    }

    /// <summary>
    /// Forwards to gm_manager.LoadPrefabsIntoGamemode with an empty string.
    /// </summary>
    private void LoadPrefabsIntoGamemode(bool mode)
    {
        gm_manager.LoadPrefabsIntoGamemode(string.Empty);
    }

    private void Play_Error_Sound()
    {
        audio_sfx.clip = menuErrorSound;
        audio_sfx.Play();
    }

    /// <summary>
    /// Each sound helper sets the clip on the shared audio_sfx source and plays it, so a new sound
    /// stops the one before it.
    /// </summary>
    private void Play_Menu_Sound2()
    {
        audio_sfx.clip = menuSound2;
        audio_sfx.Play();
    }

    private void Play_Menu_Sound1()
    {
        audio_sfx.clip = menuSound1;
        audio_sfx.Play();
    }

    /// <summary>
    /// Besides its direct calls, Return invokes this by name after 3.5 seconds, together with the
    /// delayed Start.
    /// </summary>
    private void Play_Rand_EndSnd()
    {
        audio_sfx.clip = menuRandomizerEndSound;
        audio_sfx.Play();
    }

    private void Play_Rand_StepSnd()
    {
        audio_sfx.clip = menuRandomizerStepSound;
        audio_sfx.Play();
    }
}
