/*
 * Runs a Unity main menu scene: it shows one panel group at a time, plays out-animations before a
 * panel change, sets or resets the player-progress globals, summarises the saved profile slots,
 * and on scene start colours the podiums and fills the per-menu selection bounds. Start branches
 * on options_manager.profile_ID: a nonzero value reuses the existing "gamemode_manager" object and
 * opens the main list, while zero creates that manager from a prefab, applies defaults, reads
 * profile slots 1 to 4 and opens the intro menu. Menu_Transition does not switch panels itself; it
 * only animates the old one out and stores menuTo and menuTimer. Most shared state sits in the
 * static fields of options_manager, item_info, option_saveload and save_load_handling.
 */
using UnityEngine;

using UnityEngine.UI;


using System;

public partial class menu_manager : MonoBehaviour {

	/// <summary>
	/// Fetched in Awake, which runs before Start, so Start can scale this source's volume by the
	/// saved sfx and master levels.
	/// </summary>
	private AudioSource audio;

    [Header("Main Menus")]
    public string buildNumber;

	/// <summary>
	/// Selection index is 1-based: Start reads menu_items[selection - 1], so a selection of 1 is
	/// the first item. Its allowed range for the current menu is minSelection[menu] to
	/// maxSelection[menu].
	/// </summary>
	public int selection=2;
	/// <summary>
	/// Numeric menu id, used as the index into minSelection and maxSelection. Start sets 1 for the
	/// main list and 24 for the intro.
	/// </summary>
	public int menu=1;
    private float cooldown = 0.0f;
    /// <summary>
    /// Both bound arrays are created with 70 entries in Start, but only indices 0 to 51 are given
    /// values; every higher index stays 0.
    /// </summary>
    private int[] maxSelection;
    private int[] minSelection;

    [Header("Important Stuff")]
    public Prefabs_Chars[] prefabs_players;
	public bool IsLocal=false;
    public bool IsTeamBattle = false;
	bool CharSel=false;

    public bool adventureActive = false;
    public bool advMenuActive = false;
    bool advDelay = false;
    public bool arcadeActive = false;
    public bool arcMenuActive = false;
    public bool tourneyActive = false;

    int LocalPlayers = 1;
    int ReadyPlayers = 0;
    int LocalPlayer = 0;
    public int score_limit = 3;
    public int cpu_count = 2;
    public int difficulty = 1;
    public int playerCount = 1;
    public int arena = 0;

    public GameObject gamemode_manager_prefab;
    private GameObject podium_adv_model;
    private GameObject podium_adv_model1;
    public Color[] arc_rank_colors_top;
    public Color[] arc_rank_colors_bottom;

    [Header("Menu Objects")]
    public GameObject cam;
    public GameObject menu_mainlist;
    public GameObject menu_character;
    public GameObject credits;
    public GameObject menu_model;
    public GameObject announcer;

    public GameObject menu_intro;

    public GameObject main_podium;

	public GameObject[] Selectors;
    private GameObject[] podium_models;
    public GameObject[] podium_bases;

    public Text menu_caption;
    public GameObject[] menu_items;
    public Text[] menu_texts;
    public GameObject net_menu_objects;
    public GameObject arena_select_objects;
    public GameObject tourney_select_objects;
    public GameObject[] battle_screen_icons;
    public GameObject[] battle_screen_text;
    public GameObject[] tourney_screen_icons;
    public GameObject[] tourney_screen_text;

    public GameObject tourney_end_objects;
    public GameObject[] tourney_end_text;
    public GameObject[] tourney_end_icons;
    public GameObject[] tourney_end_podiums;

    public Sprite[] character_icons;

    public GameObject menu_audience;

    public GameObject menu_input_1;

    public GameObject char_select_secret1;
    public GameObject char_select_secret2;

    public GameObject menu_lboard_txt;
    public arc_leaderboards menu_lboard_code;

    [Header("Audio")]
    public AudioClip menuSound1;
	public AudioClip menuSound2;
	public AudioClip menuErrorSound;
    public AudioClip menuScrollSound;
    public AudioClip menuSwitchLevelSound;
    public AudioClip menuLongSwitchSound;
    public AudioClip menuRandomizerStepSound;
    public AudioClip menuRandomizerEndSound;
    public AudioClip menuRandomizerStartSound;
    public AudioClip[] podiumSpotsSounds;

    [Header("Legacy Stuff")]
	int action = 0;
    float endTimer = 0.0f;

    [Header("Other")]
    public string[] diff_names;
    [Header("Modifiers")]
    public string[] modifiers = { "", "", "", "", "", "" };

    public int cust_char_sel = 0;
    public int cust_cost_sel = 0;
    private bool intro_forced_stop = false;
    public GameObject[] costume_menus;
    private GameObject options;
    private GameObject music_manager;
    private int pref_char_sel;

    public GameObject[] menu_icons;

    private int battle_level_selection = 0;
    private int battle_mode_selection = 0;

    public bool allowDupes = false;
    public bool modBattle = false;
    public bool allowRepeats = false;

    bool loadingStuff = false;
    /// <summary>
    /// Menu_Transition sets this to 0.5 seconds at the same moment it records menuTo.
    /// </summary>
    float menuTimer = 0.0f;
    /// <summary>
    /// Destination panel recorded by Menu_Transition while the old panel animates out.
    /// </summary>
    Menu_Type menuTo;

    private int tourney_selection = 0;

    private int maxPlayers = 2;
    /// <summary>
    /// Load_Temp_Saves writes only indices 1 to 4, one per profile slot, so index 0 keeps its
    /// initial text here.
    /// </summary>
    private string[] profile_names = { "(EMPTY)", "(EMPTY)", "(EMPTY)", "(EMPTY)", "(EMPTY)" };

    public int playerSelected = 1;

    public GameObject holiday_snow;

    public GameObject name_input_objects;
    public InputField input_player1;
    public InputField input_player2;

    public GameObject single_input_objects;
    public InputField input_single;

    /// <summary>
    /// Five slots, which lines up with the five entries of options_manager.playerColors.
    /// </summary>
    public bool[] player_ready = new bool[5];
    private float podiumYoffset = 2.01f;

    gamemodes gm_manager;

    void Awake ()
	{
		audio = GetComponent<AudioSource>();
	}

	/// <summary>
	/// Activates the one panel group that matches type and deactivates the other seven, so at most
	/// one group is visible afterwards. A type with no group here, such as Menu_Type.main's
	/// neighbours not listed, is not possible to show; any unmatched type leaves all eight hidden.
	/// Each of the eight GameObject fields must be assigned, because every call touches all of
	/// them.
	/// </summary>
	private void Menu_Set(Menu_Type type)
    {
        if (type == Menu_Type.main)
        {
            menu_mainlist.SetActive(true);
        } else
        {
            menu_mainlist.SetActive(false);
        }

        if (type == Menu_Type.character)
        {
            menu_character.SetActive(true);
        } else
        {
            menu_character.SetActive(false);
        }

        if (type == Menu_Type.arena_select)
        {
            arena_select_objects.SetActive(true);
        } else
        {
            arena_select_objects.SetActive(false);
        }

        if (type == Menu_Type.online)
        {
            net_menu_objects.SetActive(true);
        }
        else
        {
            net_menu_objects.SetActive(false);
        }

        if (type == Menu_Type.tourney)
        {
            tourney_select_objects.SetActive(true);
        }
        else
        {
            tourney_select_objects.SetActive(false);
        }

        if (type == Menu_Type.credits)
        {
            credits.SetActive(true);
        }
        else
        {
            credits.SetActive(false);
        }

        if (type == Menu_Type.intro)
        {
            menu_intro.SetActive(true);
        }
        else
        {
            menu_intro.SetActive(false);
        }

        if (type == Menu_Type.tourney_end)
        {
            tourney_end_objects.SetActive(true);
        }
        else
        {
            tourney_end_objects.SetActive(false);
        }
    }

    /// <summary>
    /// Only the first branch whose type matches and whose group is active runs, and it calls
    /// AnimOut on every anim_menu_rect under that group. Online and intro have no branch, so
    /// leaving them plays no animation, yet the timer and target below are still set.
    /// </summary>
    private void Menu_Transition(Menu_Type type_from, Menu_Type type_to)
    {
        if (type_from == Menu_Type.main && menu_mainlist.activeSelf)
        {
            // GetComponentsInChildren without an argument skips inactive children, so only rects
            // that are visible at this moment animate out.
            anim_menu_rect[] anim_list = menu_mainlist.GetComponentsInChildren<anim_menu_rect>();

            foreach (anim_menu_rect c in anim_list)
            {
                c.AnimOut();
            }
        } else if (type_from == Menu_Type.character && menu_character.activeSelf)
        {
            anim_menu_rect[] anim_list = menu_character.GetComponentsInChildren<anim_menu_rect>();

            foreach (anim_menu_rect c in anim_list)
            {
                c.AnimOut();
            }
        }
        else if (type_from == Menu_Type.arena_select && arena_select_objects.activeSelf)
        {
            anim_menu_rect[] anim_list = arena_select_objects.GetComponentsInChildren<anim_menu_rect>();

            foreach (anim_menu_rect c in anim_list)
            {
                c.AnimOut();
            }
        }
        else if (type_from == Menu_Type.tourney && tourney_select_objects.activeSelf)
        {
            anim_menu_rect[] anim_list = tourney_select_objects.GetComponentsInChildren<anim_menu_rect>();

            foreach (anim_menu_rect c in anim_list)
            {
                c.AnimOut();
            }
        }
        else if (type_from == Menu_Type.credits && credits.activeSelf)
        {
            anim_menu_rect[] anim_list = credits.GetComponentsInChildren<anim_menu_rect>();

            foreach (anim_menu_rect c in anim_list)
            {
                c.AnimOut();
            }
        }

        else if (type_from == Menu_Type.tourney_end && tourney_end_objects.activeSelf)
        {
            anim_menu_rect[] anim_list = tourney_end_objects.GetComponentsInChildren<anim_menu_rect>();

            foreach (anim_menu_rect c in anim_list)
            {
                c.AnimOut();
            }
        }

        // Set whether or not any animation ran, so every call starts a fresh half-second wait
        // toward menuTo.
        menuTimer = 0.5f;
        menuTo = type_to;
    }

	/// <summary>
	/// Puts the static progress and settings globals into a fresh-profile state. Start calls it
	/// only on the first entry, when profile_ID is 0.
	/// </summary>
	private void UnlockDefaults()
    {
        item_info.inventory.Clear();

        // Twelve characters; each gets costume 0 selected and only the first two of its five
        // costumes unlocked.
        for (int i = 0; i < 12; i++) //CHARACTERS
        {
            options_manager.costumes[i] = 0;

            options_manager.costumes_unlocked[i, 0] = true;
            options_manager.costumes_unlocked[i, 1] = true;
            options_manager.costumes_unlocked[i, 2] = false;
            options_manager.costumes_unlocked[i, 3] = false;
            options_manager.costumes_unlocked[i, 4] = false;
        }
        
        // Eight arcade record slots, each cleared to 0.
        for (int i = 0; i < 8; i++)
        {
            options_manager.arcade_records[i] = 0.0f;
        }

        for (int i = 0; i < 4; i++)
        {
            options_manager.pref_chars[i] = -1;
        }

        // Index 0 is black and indices 1 to 4 hold one colour per player; UpdatePodiumBases and
        // the selectors read only indices 1 to 4.
        options_manager.playerColors = new Color[5];

        options_manager.playerColors[0] = Color.black;
        options_manager.playerColors[1] = Color.red;
        options_manager.playerColors[2] = Color.blue;
        options_manager.playerColors[3] = Color.green;
        options_manager.playerColors[4] = Color.yellow;

        options_manager.masterVolume = 1.0f;
        options_manager.sfxVolume = 1.0f;
        options_manager.voiceVolume = 1.0f;
        options_manager.musicVolume = 1.0f;
        options_manager.announcerVolume = 1.0f;

        // The int overload of Random.Range excludes its upper bound, so the suffix runs from 0 to
        // 9998, e.g. "PLAYER417". The suffix is not zero-padded.
        options_manager.username = "PLAYER" + UnityEngine.Random.Range(0, 9999);
        options_manager.username_player2 = "PARTNER" + UnityEngine.Random.Range(0, 9999);
        options_manager.outlinesMode = 1;
        options_manager.tutorialsEnabled = true;

        options_manager.pref_chars = new int[4];
        options_manager.arcade_record_level = 0;
        options_manager.arcade_record_level_coop = 0;

        // True for December, January and February only; in March the month is 3, which fails both
        // tests.
        if (System.DateTime.Now.Month == 12 || System.DateTime.Now.Month <= 2)
        {
            options_manager.holidayMode = true;

            // The next lines address the last inventory entry, which relies on Give_Item having
            // appended the new item at the end. That item gets ID 36 and is marked equipped for
            // all 12 characters.
            item_info.Give_Item();
            item_info.inventory[item_info.inventory.Count - 1].ID = 36;

            for (int i = 0; i < 12; i++)
            {
                item_info.inventory[item_info.inventory.Count - 1].equipped[i] = true;
            }
        } else
        {
            options_manager.holidayMode = false;
        }

        // Each unlock array is sized to match its arcade_info modifier list, and a new bool array
        // starts all false, so every modifier begins locked.
        options_manager.modsUnlocked_crate = new bool[arcade_info.modifiers_crate.Length];
        options_manager.modsUnlocked_balls = new bool[arcade_info.modifiers_balls.Length];
        options_manager.modsUnlocked_pogo = new bool[arcade_info.modifiers_pogo.Length];
        options_manager.modsUnlocked_polar = new bool[arcade_info.modifiers_polar.Length];
        options_manager.modsUnlocked_rave = new bool[arcade_info.modifiers_rave.Length];
        options_manager.modsUnlocked_tank = new bool[arcade_info.modifiers_tank.Length];
        options_manager.modsUnlocked_dash = new bool[arcade_info.modifiers_dash.Length];
        options_manager.modsUnlocked_medieval = new bool[arcade_info.modifiers_medieval.Length];

        options_manager.modsUnlocked_crate_crystal = new bool[arcade_info.modifiers_crate_crystal.Length];
        options_manager.modsUnlocked_balls_crystal = new bool[arcade_info.modifiers_balls_crystal.Length];
        options_manager.modsUnlocked_pogo_crystal = new bool[arcade_info.modifiers_pogo_crystal.Length];
        options_manager.modsUnlocked_polar_crystal = new bool[arcade_info.modifiers_polar_crystal.Length];
        options_manager.modsUnlocked_rave_crystal = new bool[arcade_info.modifiers_rave_crystal.Length];
        options_manager.modsUnlocked_tank_crystal = new bool[arcade_info.modifiers_tank_crystal.Length];
        options_manager.modsUnlocked_dash_crystal = new bool[arcade_info.modifiers_dash_crystal.Length];
        options_manager.modsUnlocked_medieval_crystal = new bool[arcade_info.modifiers_medieval_crystal.Length];

        options_manager.secretChar_1_unlocked = false;
        options_manager.secretChar_2_unlocked = false;
        options_manager.playTime = 0.0f;
    }

    /// <summary>
    /// Unlocks all five costumes of all 12 characters and sets every modifier flag true. It loops
    /// over the lengths of the existing arrays and never allocates them, so UnlockDefaults (or a
    /// load) must have created them first.
    /// </summary>
    private void UnlockAll()
    {
        for (int i = 0; i < 12; i++) //CHARACTERS
        {
            options_manager.costumes_unlocked[i, 0] = true;
            options_manager.costumes_unlocked[i, 1] = true;
            options_manager.costumes_unlocked[i, 2] = true;
            options_manager.costumes_unlocked[i, 3] = true;
            options_manager.costumes_unlocked[i, 4] = true;
        }

        for (int i = 0; i < options_manager.modsUnlocked_crate.Length; i++)
        {
            options_manager.modsUnlocked_crate[i] = true;
        }

        for (int i = 0; i < options_manager.modsUnlocked_balls.Length; i++)
        {
            options_manager.modsUnlocked_balls[i] = true;
        }

        for (int i = 0; i < options_manager.modsUnlocked_medieval.Length; i++)
        {
            options_manager.modsUnlocked_medieval[i] = true;
        }

        for (int i = 0; i < options_manager.modsUnlocked_pogo.Length; i++)
        {
            options_manager.modsUnlocked_pogo[i] = true;
        }

        for (int i = 0; i < options_manager.modsUnlocked_polar.Length; i++)
        {
            options_manager.modsUnlocked_polar[i] = true;
        }

        for (int i = 0; i < options_manager.modsUnlocked_rave.Length; i++)
        {
            options_manager.modsUnlocked_rave[i] = true;
        }

        for (int i = 0; i < options_manager.modsUnlocked_dash.Length; i++)
        {
            options_manager.modsUnlocked_dash[i] = true;
        }

        for (int i = 0; i < options_manager.modsUnlocked_tank.Length; i++)
        {
            options_manager.modsUnlocked_tank[i] = true;
        }

        for (int i = 0; i < options_manager.modsUnlocked_crate_crystal.Length; i++)
        {
            options_manager.modsUnlocked_crate_crystal[i] = true;
        }

        for (int i = 0; i < options_manager.modsUnlocked_balls_crystal.Length; i++)
        {
            options_manager.modsUnlocked_balls_crystal[i] = true;
        }

        for (int i = 0; i < options_manager.modsUnlocked_medieval_crystal.Length; i++)
        {
            options_manager.modsUnlocked_medieval_crystal[i] = true;
        }

        for (int i = 0; i < options_manager.modsUnlocked_pogo_crystal.Length; i++)
        {
            options_manager.modsUnlocked_pogo_crystal[i] = true;
        }

        for (int i = 0; i < options_manager.modsUnlocked_polar_crystal.Length; i++)
        {
            options_manager.modsUnlocked_polar_crystal[i] = true;
        }

        for (int i = 0; i < options_manager.modsUnlocked_rave_crystal.Length; i++)
        {
            options_manager.modsUnlocked_rave_crystal[i] = true;
        }

        for (int i = 0; i < options_manager.modsUnlocked_dash_crystal.Length; i++)
        {
            options_manager.modsUnlocked_dash_crystal[i] = true;
        }

        for (int i = 0; i < options_manager.modsUnlocked_tank_crystal.Length; i++)
        {
            options_manager.modsUnlocked_tank_crystal[i] = true;
        }

        options_manager.secretChar_1_unlocked = true;
        options_manager.secretChar_2_unlocked = true;
    }

    /// <summary>
    /// Scans profile slots 1 to 4. For each slot with saved options it records the username and, if
    /// a game save also loads, a progress score. initialLoad additionally takes the master volume
    /// from a save and resets profile_ID to 0.
    /// </summary>
    private void Load_Temp_Saves(bool initialLoad)
    {
        bool setOptions = false;

        for (int i = 1; i < 5; i++)
        {
            if (option_saveload.Load_Options(i))
            {
                // savedOptions is cleared at the end of every pass, so index 0 always holds the
                // slot that was just loaded.
                profile_names[i] = option_saveload.savedOptions[0].username;

                float profileProgress = 0.0f;
                bool done = false;

                done = save_load_handling.Load_Game(i);

                if (done)
                {
                    int[,] items = save_load_handling.savedGames[0].Items;

                    // Walks 51 item rows across five categories. Each entry whose value is at
                    // least 2 adds 0.01 to the score and bumps that category's counter for slot i.
                    // For example, 10 trophies and 5 gems give 0.15, and all 255 entries give
                    // 2.55.
                    for (int j = 0; j < 51; j++)
                    {
                        if (items[j, 0] >= 2)
                        {
                            profileProgress += 0.01f;
                            options_manager.profile_progress_trophy[i]++;
                        }

                        if (items[j, 1] >= 2)
                        {
                            profileProgress += 0.01f;
                            options_manager.profile_progress_gem[i]++;
                        }

                        if (items[j, 2] >= 2)
                        {
                            profileProgress += 0.01f;
                            options_manager.profile_progress_crystal[i]++;
                        }

                        if (items[j, 3] >= 2)
                        {
                            profileProgress += 0.01f;
                            options_manager.profile_progress_medal[i]++;
                        }

                        if (items[j, 4] >= 2)
                        {
                            profileProgress += 0.01f;
                            options_manager.profile_progress_relic[i]++;
                        }
                    }

                    options_manager.profile_progress[i] = profileProgress;
                    // Cleared so the next slot's load again lands at index 0.
                    save_load_handling.savedGames.Clear();
                }
                else
                {
                    options_manager.profile_progress[i] = -1;
                }


                // setOptions makes the lowest-numbered slot with saved options supply the master
                // volume; the later slots are ignored for this.
                if (!setOptions && initialLoad)
                {
                    options_manager.masterVolume = option_saveload.savedOptions[0].masterVolume;
                    setOptions = true;
                }                
            }
            else
            {
                options_manager.profile_progress[i] = -1;
            }

            option_saveload.savedOptions.Clear();
        }

        // Only on the first load; profile_ID 0 means no profile is chosen yet, which is the value
        // Start tests.
        if (initialLoad)
        {
            options_manager.profile_ID = 0;
        }
    }

    /// <summary>
    /// Podium base i takes player i+1's colour, and the main podium takes player 1's. Each
    /// selector's first child sprite takes colour i+1, so Selectors may hold at most four entries
    /// before the index passes the end of the five-entry playerColors.
    /// </summary>
    private void UpdatePodiumBases()
    {
        for (int i = 0; i < podium_bases.Length; i++)
        {
            UpdatePodiumBaseSingle(podium_bases[i], i + 1);
        }

        UpdatePodiumBaseSingle(main_podium, 1);

        for (int i = 0; i < Selectors.Length; i++)
        {
            GameObject new_sprite = Selectors[i].transform.GetChild(0).gameObject;
            new_sprite.GetComponent<SpriteRenderer>().color = options_manager.playerColors[i + 1];
        }
    }
    
    /// <summary>
    /// Leaves the intro by clearing its forced-stop flag and showing the main list. It does not
    /// change menu or selection.
    /// </summary>
    public void Remote_Starter()
    {
        intro_forced_stop = false;
        Menu_Set(Menu_Type.main);
    }

    private void UpdatePodiumBaseSingle(GameObject bas, int player)
    {
        // Builds a new material from the renderer's current one, recolours it, and assigns it
        // back, so the original material object is not recoloured.
        Material new_material = new Material(bas.GetComponent<MeshRenderer>().material);

        new_material.color = options_manager.playerColors[player];

        bas.GetComponent<MeshRenderer>().material = new_material;
    }

    void Start ()
	{
        // A nonzero profile_ID means a profile was already chosen earlier, so the existing
        // manager, model and colours are reused rather than rebuilt.
        if (options_manager.profile_ID != 0)
        {
            gm_manager = GameObject.Find("gamemode_manager").GetComponent<gamemodes>();
            menu_model.GetComponent<menu_spawner_main>().Spawn_Model();

            UpdatePodiumBases();

            if (options_manager.holidayMode)
            {
                holiday_snow.SetActive(true);
            }
            else
            {
                holiday_snow.SetActive(false);
            }
        }
        else
        {
            GameObject gm_manager_temp = Instantiate(gamemode_manager_prefab, Vector3.zero, Quaternion.identity);
            gm_manager_temp.name = "gamemode_manager";

            gm_manager_temp.GetComponent<gamemodes>().globalPlayerPrefabs = prefabs_players;
            gm_manager = gm_manager_temp.GetComponent<gamemodes>();        
            UnlockDefaults();

            // GameObject.Find only sees active objects, so gui_frame must be active in the scene
            // for this call to find it and hide it.
            GameObject gui_frame = GameObject.Find("gui_frame");
            gui_frame.SetActive(false);

            Load_Temp_Saves(true);
        }

        announcer.GetComponent<menu_announcer>().CheckVolume();

        // Multiplies the inspector volume by both saved levels. For example, 1.0 × 0.5 sfx × 0.8
        // master gives 0.4. On a first entry masterVolume may just have come from a save in
        // Load_Temp_Saves.
        audio.volume *= options_manager.sfxVolume * options_manager.masterVolume;
        music_manager = GameObject.Find("music_manager");

        music_manager.GetComponent<music_main_menu>().CheckVolume();
        music_manager.GetComponent<music_main_menu>().UpdateMusic();
        menu_audience.GetComponent<main_menu_audience>().CheckVolume();

        Application.targetFrameRate = 60;
        Application.runInBackground = true;

        podium_models = new GameObject[4];

        // Hides four selectors, so Selectors must hold at least four entries.
        for (int i = 0; i < 4; i++)
        {
            Selectors[i].SetActive(false);
        }

        // Every Start resets to one active player and a maximum of two.
        playerCount = 1;
        maxPlayers = 2;

        // A returning visit opens the main list (menu 1) with item 5 selected. A first visit
        // forces the intro (menu 24), and only that path calls UpdateMenu here.
        if (options_manager.profile_ID != 0)
        {
            Menu_Set(Menu_Type.main);
            menu = 1;
            selection = 5;
        }
        else
        {
            intro_forced_stop = true;
            Menu_Set(Menu_Type.intro);
            menu = 24;
            UpdateMenu();
        }

        action = 0;        

        // Pairs of bounds per menu id. For example, menu 1 allows selections 1 to 9, while menus
        // with equal bounds, such as 23 (1 to 1), have a single choice. Ids 0, 16 and 27 to 29 are
        // 0 to 0.
        maxSelection = new int[70];
        minSelection = new int[70];

        minSelection[0] = 0;
        maxSelection[0] = 0;

        minSelection[1] = 1;
        maxSelection[1] = 9;

        minSelection[2] = 1;
        maxSelection[2] = 3;

        minSelection[3] = 3;
        maxSelection[3] = 3;

        minSelection[4] = 2;
        maxSelection[4] = 3;

        minSelection[5] = 2;
        maxSelection[5] = 2;

        minSelection[6] = 3;
        maxSelection[6] = 3;

        minSelection[7] = 2;
        maxSelection[7] = 3;

        minSelection[8] = 2;
        maxSelection[8] = 2;

        minSelection[9] = 2;
        maxSelection[9] = 3;

        minSelection[10] = 2;
        maxSelection[10] = 4;

        minSelection[11] = 2;
        maxSelection[11] = 2;

        minSelection[12] = 2;
        maxSelection[12] = 2;

        minSelection[13] = 1;
        maxSelection[13] = 8;

        minSelection[14] = 6;
        maxSelection[14] = 6;

        minSelection[15] = 3;
        maxSelection[15] = 6;

        minSelection[16] = 0;
        maxSelection[16] = 0;

        minSelection[17] = 1;
        maxSelection[17] = 7;

        minSelection[18] = 4;
        maxSelection[18] = 5;

        minSelection[19] = 4;
        maxSelection[19] = 5;

        minSelection[20] = 4;
        maxSelection[20] = 5;

        minSelection[21] = 2;
        maxSelection[21] = 3;

        minSelection[22] = 1;
        maxSelection[22] = 8;

        minSelection[23] = 1;
        maxSelection[23] = 1;

        minSelection[24] = 2;
        maxSelection[24] = 7;

        minSelection[25] = 1;
        maxSelection[25] = 5;

        minSelection[26] = 1;
        maxSelection[26] = 4;

        minSelection[27] = 0;
        maxSelection[27] = 0;

        minSelection[28] = 0;
        maxSelection[28] = 0;

        minSelection[29] = 0;
        maxSelection[29] = 0;

        minSelection[30] = 1;
        maxSelection[30] = 4;

        minSelection[31] = 1;
        maxSelection[31] = 6;

        minSelection[32] = 1;
        maxSelection[32] = 7;

        minSelection[33] = 3;
        maxSelection[33] = 7;

        minSelection[34] = 1;
        maxSelection[34] = 8;

        minSelection[35] = 1;
        maxSelection[35] = 1;

        minSelection[36] = 1;
        maxSelection[36] = 1;

        minSelection[37] = 1;
        maxSelection[37] = 1;

        minSelection[38] = 1;
        maxSelection[38] = 1;

        minSelection[39] = 1;
        maxSelection[39] = 1;

        minSelection[40] = 1;
        maxSelection[40] = 3;

        minSelection[41] = 1;
        maxSelection[41] = 6;

        minSelection[42] = 4;
        maxSelection[42] = 5;

        minSelection[43] = 4;
        maxSelection[43] = 5;

        minSelection[44] = 1;
        maxSelection[44] = 5;

        minSelection[45] = 2;
        maxSelection[45] = 6;

        minSelection[46] = 2;
        maxSelection[46] = 7;

        minSelection[47] = 1;
        maxSelection[47] = 7;

        minSelection[48] = 1;
        maxSelection[48] = 7;

        minSelection[49] = 1;
        maxSelection[49] = 2;

        minSelection[50] = 1;
        maxSelection[50] = 2;

        minSelection[51] = 3;
        maxSelection[51] = 6;

        // Only the first-visit path snaps the selection to the menu's minimum, giving 2 for the
        // intro menu 24. A returning visit keeps the 5 set above.
        if (options_manager.profile_ID == 0)
        {
            selection = minSelection[menu];
        } 

		// Converts the 1-based selection to an array index: selection 5 reads menu_items[4], and
		// selection 2 reads menu_items[1].
		GameObject temp=menu_items[selection-1];
		temp.GetComponentInChildren<text_script_new>().timer=-0.5f;
    }
}
