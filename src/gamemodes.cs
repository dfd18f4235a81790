/*
 * Keeps one object alive across scene loads that holds the match rules, adventure save data,
 * arcade route state and a five-arena tournament queue. Start fills default progress and copies
 * the inspector voice, icon, announcer and arena assets into the static char_info and arena_info
 * tables. In each non-menu scene, Update binds the round manager and the camera's UI objects, then
 * runs pausing, the transition wipe, play-time counters and the end-of-match fade.
 * DisplayScoreboard awards each round point and decides whether the match is over; Item_Get and
 * Update_ItemCount turn adventure results into saved progress; QuitArena and ForceQuit pick the
 * next scene and start the coroutine loaders.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// The per-player arrays have five entries. The scoreboard, prefab and save code read slots 1 to 4,
/// while ResetScore and the tournament sum also touch slot 0.
/// </summary>
public class gamemodes : MonoBehaviour {

	//LEVEL// (global)
	[Header("Globals")]
	public Prefabs_Chars[] globalPlayerPrefabs;
	/// <summary>
	/// Start copies each bank into row i of the char_info sound tables: Classic lines go to variant
	/// 0, Modern to 1 and Alt to 2. A bank's position in this array is the character row it fills.
	/// </summary>
	public VoiceBank[] globalVoiceBanks;
	/// <summary>
	/// Start copies icons[0] of each entry into char_info.icon variant 0, and icons[1] into variant
	/// 1 only when a second icon exists, so every entry needs at least one icon.
	/// </summary>
	public CharIconBank[] globalCharIcons;
	public AnnouncerBank globalAnnouncerBank;
	public ArenaIconBank[] globalArenaIcons;
	public Sprite[] globalArenaRandomIcons;
	public Color[] globalArenaColorTop;
	public Color[] globalArenaColorBottom;
	public CosmeticItem[] Cosmetics;

	//GAME SETTINGS//
	[Header("Game Settings")]
	public int[] playerChars;
	/// <summary>
	/// In playerChars just above, 0 leaves a slot empty. Any other value minus one indexes
	/// globalPlayerPrefabs, so character 3 uses entry 2. This array holds each slot's prefab for
	/// the current gamemode; empty slots keep what they held before.
	/// </summary>
	public GameObject[] playerPrefabs;
	public CosmeticItem[] playerCosmetics = new CosmeticItem[5];
	/// <summary>
	/// In DisplayScoreboard a team battle pairs slots 1 with 2 and 3 with 4, and each point is
	/// credited to slot 1 or 3. The flag is saved as isCoop and restored by Load_Setter.
	/// </summary>
	public bool isTeamBattle;
	public bool isModBattle;
	/// <summary>
	/// Load_Setter makes slot 1 human, slot 2 AI unless the save is co-op, and slots 3 and 4 AI.
	/// The recap step in Update makes slot 1 human again.
	/// </summary>
	public bool[] playerAI;
	/// <summary>
	/// Points per slot for the current match. DisplayScoreboard raises them and ResetScore zeroes
	/// them on every quit path.
	/// </summary>
	public int[] playerScore;
	public int[] playerCostumes;
	public bool[] playerAdvantage;

	/// <summary>
	/// Update binds this to the first object found from a fixed list of names. While it holds a
	/// live object, the search is skipped. After a scene change, Unity's destroyed-object check
	/// makes it read as null, so the binding runs again.
	/// </summary>
	public GameObject round_manager;
	/// <summary>
	/// These UI objects come from the Main Camera's Camera_script during the binding step in
	/// Update.
	/// </summary>
	public GameObject scoreboard_objects;
	public GameObject pause_objects;
	public GameObject fail_objects;
	public GameObject force_objects;

	bool exec_scoring = false;

	//Gamemode Rules//
	public string gamemode;

	/// <summary>
	/// DisplayScoreboard reports the match finished once the credited slot reaches this many
	/// points. SetChallenge sets it to 1 or 2 by gamemode, item type and arena.
	/// </summary>
	public int score_limit;
	public int skill;
	public int playerCount;
	/// <summary>
	/// Slot that took the last point; team battles fold it to 1 or 3. Scoreboard_End and
	/// Scoreboard_Fader use it to choose which trophy to highlight.
	/// </summary>
	public int winner;

	public Material medal_bronze;
	public Material medal_silver;
	public Material medal_gold;

	//Spawn Settings//
	public int time_limit;

	/// <summary>
	/// SetChallenge writes these crate caps only for arenas 2 to 6 and 11; any other arena keeps
	/// the previous values.
	/// </summary>
	public int maxBoxes;
	public int maxTNT;
	public int maxNormal;
	public int maxNitro;

	/// <summary>
	/// Balls health is written only for arenas 7 to 10, 12 and 13. The health cap is switched on
	/// only for arena 13 with item type 2, which gives 50 health capped at 40.
	/// </summary>
	public float maxHealth;
	public bool maxHealthCap;
	public float maxHealthAdvCap;
	public bool constantBalls;

	/// <summary>
	/// hideCPU makes DisplayScoreboard hide every row except slot 1's. Both flags are set per
	/// challenge and cleared by ClearSave.
	/// </summary>
	public bool instaFail;
	public bool hideCPU;

	//Sounds//
	public AudioClip failSound;
	/// <summary>
	/// Played through this object's AudioSource at half of master times sfx volume. Scoreboard_End
	/// also plays failSound for trophy challenges.
	/// </summary>
	public AudioClip menuAcceptSound;
	public AudioClip menuBackSound;
	public AudioClip menuNextSound;

	//SAVE FILE//
	public int[,] items = new int[51, 5];
	/// <summary>
	/// Together with items just above, this forms the adventure save. items has 51 rows by 5
	/// columns: 0 makes Arena_ItemCheck false, 1 is the starting value, and 2 to 4 count as
	/// obtained. medal_records holds slot 1's best score per arena and starts at 0.
	/// </summary>
	public int[] medal_records = new int[51];
	/// <summary>
	/// Best relic time per arena in seconds. Start and ClearSave fill it with infinity, so any
	/// finite first time beats it.
	/// </summary>
	public float[] relic_records = new float[51];
	public bool[] Warps_Unlocked = new bool[] {true, false, false, false, false, false}; //0: START; 1: GEM; 2: CRYSTAL; 3: SLASH; 4: MEDAL; 5: RELIC

	/// <summary>
	/// Scoreboard_End sets gameEnding with a 2 second timer. Update calls Scoreboard_Fader each
	/// frame while the timer stays above zero.
	/// </summary>
	private bool gameEnding;
	private float gameEndTimer;

	public bool advActive;
	public bool arcActive;
	/// <summary>
	/// Current challenge type, 0 to 4, which is also the items column that Item_Get writes. Type 3
	/// is the only one for which DisplayScoreboard adds no point.
	/// </summary>
	public int advItemType;

	public bool handicapThrow;
	/// <summary>
	/// When set, Update waits for a menu_manager object. It then passes the team flag, ends
	/// adventure and arcade, finishes an ended tournament, clears the save data and drops the flag.
	/// </summary>
	public bool recapFrame;
	public bool timerOff;
	public float fail_count;
	public int item_count;
	GameObject adv_item_manager;
	/// <summary>
	/// Saved and loaded with the slot; ClearSave restores these defaults. While adv_team_1[0] is
	/// -1, Update does not advance adv_playtime.
	/// </summary>
	public int[] adv_team_1 = new int[] {-1, 2, 3, 4, 5};
	public int[] adv_team_2 = new int[] {2, 3, 4, 5, 6};
	public int adv_morality = 0;
	public bool adv_randomized;
	public int adv_rand_seed;
	/// <summary>
	/// Seconds spent in adventure scenes, added in Update and saved as playTime. ClearSave leaves
	/// it as it is.
	/// </summary>
	public float adv_playtime;

	//ARCADE//
	//When saving: [0] is end AND [1] is to save.
	public int arena;
	/// <summary>
	/// arena just above is a build index. It indexes relic_records, medal_records and the
	/// arena_info goal tables directly, while Item_Get maps it to an items row. These route arrays
	/// hold eight stages per path plus two solo stages, with -1 for empty. Start and Arc_Clear both
	/// rebuild them, so a new array must be added in both.
	/// </summary>
	public int[] arc_arenas_left = new int[8];
	public int[] arc_arenas_right = new int[8];
	public int[] arc_arenas_center = new int[8];
	public int[] arc_arenas_solo = new int[2];
	public int[] arc_cpu_left = new int[8];
	public int[] arc_cpu_right = new int[8];
	public int[] arc_cpu_center = new int[8];
	public int[] arc_cpu_solo = new int[2];
	public int[] arc_teams_left = new int[8];
	public int[] arc_teams_right = new int[8];
	public int[] arc_teams_center = new int[8];
	public int[] arc_teams_solo = new int[2];
	public int[] arc_pools_left = new int[8];
	public int[] arc_pools_right = new int[8];
	public int[] arc_pools_center = new int[8];
	/// <summary>
	/// arc_level counts stages within a run and wraps to 1 in endurance after stage 10;
	/// arc_level_real keeps counting every stage won.
	/// </summary>
	public int arc_level = 1;
	public long arc_level_real = 1;

	// "Star", "Star", "Score = 7", "Score = 7, Time < 10:00.00" , etc.
	public string[,] arc_mods_solo = new string[2,6];
	/// <summary>
	/// Six modifier strings per stage. Arc_Clear recreates these with null entries, and an
	/// endurance wrap blanks the solo ones.
	/// </summary>
	public string[,] arc_mods_left = new string[8,6];
	public string[,] arc_mods_right = new string[8,6];
	public string[,] arc_mods_center = new string[8,6];
	public bool[] arc_path_split_left = new bool[8];
	public bool[] arc_path_split_right = new bool[8];
	/// <summary>
	/// Arcade_Progress forces the center path once arc_level reaches 10, and again on an endurance
	/// wrap.
	/// </summary>
	public int arc_path = 1; // 0 = left; 1 = center; 2 = right path

	public bool arc_game_over;
	public float arc_timer;
	public bool arc_victory;
	/// <summary>
	/// Only "endurance" is tested: it makes runs wrap after stage 10 and turns a loss into
	/// arc_victory instead of arc_game_over.
	/// </summary>
	public string arc_mode;
	public bool arc_coop;
	public string[] modifiers = new string[6];
	public int arc_team_mode = -1; //-1 none // 0 Random // 1 Adv // 2 Arc

	//QUEUE//
	public string time_at_start;

	/// <summary>
	/// In a tournament, QuitArena adds each match's scores into playerScore_tourney, advances
	/// arena_queue_pos and loads the next arena. After the fifth arena it sets end_tourney.
	/// Queue_Reset clears all of it.
	/// </summary>
	public bool queue_active;
	public int arena_queue_pos;
	public int[] arena_queue = new int[5];
	public string[] arena_queue_names = new string[5];
	public int[] playerScore_tourney = new int[5];
	bool end_tourney = false;

	//TROPHY//

	MeshRenderer trophy_tr;

	Color trophy_target_color = new Color(1f, 200f/255f, 0f);

	//TRANSITION//
	public GameObject canvas;
	/// <summary>
	/// Update steps its material's _Cutoff during a transition and sets it back to -0.25 when the
	/// wipe ends.
	/// </summary>
	public RawImage canvas_overlay;
	public bool RoundEnding;
	public float fadeSpeed = 2f;

	/// <summary>
	/// When set, the loading scene is added to the current scene rather than replacing it, and
	/// ShittyFix then makes it active. Load_Starter also uses the standard loader during arcade
	/// while this is set.
	/// </summary>
	bool fakeLoad = false;

	//INTERNAL
	public int player_warp_room;
	public bool isLocal = true;

	//POPUP//
	public GameObject popup_canvas;
	public GameObject popup_prefab;
	public Sprite[] popup_icons;
	List<string> popup_queue_string;
	/// <summary>
	/// Parallel queues: entry k of each list belongs to the same waiting popup, so both lists must
	/// be added to and removed from together.
	/// </summary>
	List<int> popup_queue_int;

	/// <summary>
	/// Sets every item cell to 2, which the &gt;= 2 counting tests treat as obtained, and opens all
	/// six warps. Nothing is saved until Update_ItemCount runs.
	/// </summary>
	public void UnlockAll () {
		for (int r = 0; r < 51; r++) {
			items[r, 0] = 2;
			items[r, 1] = 2;
			items[r, 2] = 2;
			items[r, 3] = 2;
			items[r, 4] = 2;
		}
		Warps_Unlocked = new bool[] {true, true, true, true, true, true};
	}

	/// <summary>
	/// The popup lists are built first so PopUp can queue at any time. The player arrays are
	/// allocated before ResetScore clears them. The inspector banks are copied into the static
	/// tables last.
	/// </summary>
	void Start () {
		popup_queue_int = new List<int>();
		popup_queue_string = new List<string>();

		time_at_start = System.DateTime.Now.ToString("HH:mm");

		playerPrefabs = new GameObject[5];
		playerChars = new int[5];
		playerAI = new bool[5];
		playerScore = new int[5];
		playerCostumes = new int[5];
		playerAdvantage = new bool[5];

		Warps_Unlocked = new bool[] {true, false, false, false, false, false};

		for (int i = 0; i < relic_records.Length; i++) {
			relic_records[i] = Mathf.Infinity;
		}

		// Column 0 starts at 1 except rows 9, 10, 19, 30 and 50, which start at 0. Item_Get later
		// raises rows 9, 10, 19 and 30 to 1 once the progress counts meet
		// arena_info.adv_requirements.
		for (int r = 0; r < 51; r++) {
			items[r, 0] = 1;
		}

		items[9, 0] = 0;
		items[10, 0] = 0;
		items[19, 0] = 0;
		items[30, 0] = 0;
		items[50, 0] = 0;

		// Same route reset as Arc_Clear, except that the modifier tables and the counters keep
		// their declared values.
		arc_path = 1;
		arc_arenas_left = new int[8];
		arc_arenas_right = new int[8];
		arc_arenas_solo = new int[2];
		arc_arenas_center = new int[8];
		arc_pools_left = new int[8];
		arc_pools_right = new int[8];
		arc_pools_center = new int[8];
		arc_path_split_left = new bool[8];
		arc_path_split_right = new bool[8];
		arc_cpu_left = new int[8];
		arc_cpu_right = new int[8];
		arc_cpu_center = new int[8];
		arc_cpu_solo = new int[2];
		arc_teams_left = new int[8];
		arc_teams_right = new int[8];
		arc_teams_center = new int[8];
		arc_teams_solo = new int[2];
		for (int i = 0; i < 8; i++) {
			arc_arenas_left[i] = -1;
			arc_arenas_right[i] = -1;
			arc_arenas_center[i] = -1;
			arc_pools_left[i] = -1;
			arc_pools_right[i] = -1;
			arc_pools_center[i] = -1;
			arc_cpu_left[i] = -1;
			arc_cpu_right[i] = -1;
			arc_cpu_center[i] = -1;
			arc_teams_left[i] = -1;
			arc_teams_right[i] = -1;
			arc_teams_center[i] = -1;
			arc_path_split_left[i] = false;
			arc_path_split_right[i] = false;
			if (i < 2) {
				arc_arenas_solo[i] = -1;
				arc_cpu_solo[i] = -1;
				arc_teams_solo[i] = -1;
			}
		}

		ResetScore();
		// Because this object survives scene loads, Update must find the round manager and camera
		// UI again in each new scene.
		DontDestroyOnLoad(this);

		//LOAD VOICES
		for (int i = 0; i < globalVoiceBanks.Length; i++) {
			// The second index is the voice variant. Modern and Alt have no spawn-mode lines, so
			// spawnModeSound is filled only for variant 0. Each list must fit the third dimension
			// of its target table.
			for (int j = 0; j < globalVoiceBanks[i].Classic_Damaged.Length; j++) {
				char_info.damagedSound[i,0,j] = globalVoiceBanks[i].Classic_Damaged[j];
			}
			for (int j = 0; j < globalVoiceBanks[i].Classic_Bad.Length; j++) {
				char_info.badItemSound[i,0,j] = globalVoiceBanks[i].Classic_Bad[j];
			}
			for (int j = 0; j < globalVoiceBanks[i].Classic_Good.Length; j++) {
				char_info.goodItemSound[i,0,j] = globalVoiceBanks[i].Classic_Good[j];
			}
			for (int j = 0; j < globalVoiceBanks[i].Classic_Fall.Length; j++) {
				char_info.fallSound[i,0,j] = globalVoiceBanks[i].Classic_Fall[j];
			}
			for (int j = 0; j < globalVoiceBanks[i].Classic_Win.Length; j++) {
				char_info.winSound[i,0,j] = globalVoiceBanks[i].Classic_Win[j];
			}
			for (int j = 0; j < globalVoiceBanks[i].Classic_Taunt.Length; j++) {
				char_info.tauntSound[i,0,j] = globalVoiceBanks[i].Classic_Taunt[j];
			}
			for (int j = 0; j < globalVoiceBanks[i].Classic_SpawnMode.Length; j++) {
				char_info.spawnModeSound[i,0,j] = globalVoiceBanks[i].Classic_SpawnMode[j];
			}
			for (int j = 0; j < globalVoiceBanks[i].Modern_Damaged.Length; j++) {
				char_info.damagedSound[i,1,j] = globalVoiceBanks[i].Modern_Damaged[j];
			}
			for (int j = 0; j < globalVoiceBanks[i].Modern_Fall.Length; j++) {
				char_info.fallSound[i,1,j] = globalVoiceBanks[i].Modern_Fall[j];
			}
			for (int j = 0; j < globalVoiceBanks[i].Modern_Bad.Length; j++) {
				char_info.badItemSound[i,1,j] = globalVoiceBanks[i].Modern_Bad[j];
			}
			for (int j = 0; j < globalVoiceBanks[i].Modern_Good.Length; j++) {
				char_info.goodItemSound[i,1,j] = globalVoiceBanks[i].Modern_Good[j];
			}
			for (int j = 0; j < globalVoiceBanks[i].Modern_Win.Length; j++) {
				char_info.winSound[i,1,j] = globalVoiceBanks[i].Modern_Win[j];
			}
			for (int j = 0; j < globalVoiceBanks[i].Modern_Taunt.Length; j++) {
				char_info.tauntSound[i,1,j] = globalVoiceBanks[i].Modern_Taunt[j];
			}
			for (int j = 0; j < globalVoiceBanks[i].Alt_Damaged.Length; j++) {
				char_info.damagedSound[i,2,j] = globalVoiceBanks[i].Alt_Damaged[j];
			}
			for (int j = 0; j < globalVoiceBanks[i].Alt_Fall.Length; j++) {
				char_info.fallSound[i,2,j] = globalVoiceBanks[i].Alt_Fall[j];
			}
			for (int j = 0; j < globalVoiceBanks[i].Alt_Bad.Length; j++) {
				char_info.badItemSound[i,2,j] = globalVoiceBanks[i].Alt_Bad[j];
			}
			for (int j = 0; j < globalVoiceBanks[i].Alt_Good.Length; j++) {
				char_info.goodItemSound[i,2,j] = globalVoiceBanks[i].Alt_Good[j];
			}
			for (int j = 0; j < globalVoiceBanks[i].Alt_Win.Length; j++) {
				char_info.winSound[i,2,j] = globalVoiceBanks[i].Alt_Win[j];
			}
			for (int j = 0; j < globalVoiceBanks[i].Alt_Taunt.Length; j++) {
				char_info.tauntSound[i,2,j] = globalVoiceBanks[i].Alt_Taunt[j];
			}
		}
		for (int i = 0; i < globalCharIcons.Length; i++) {
			char_info.icon[i,0] = globalCharIcons[i].icons[0];
			if (globalCharIcons[i].icons.Length > 1) {
				char_info.icon[i,1] = globalCharIcons[i].icons[1];
			}
		}
		// Announcer clips are copied as single references. Per-character lines go into row i of
		// char_info.ann_character, one column per line.
		char_info.ann_1 = globalAnnouncerBank.ann_1;
		char_info.ann_2 = globalAnnouncerBank.ann_2;
		char_info.ann_3 = globalAnnouncerBank.ann_3;
		for (int i = 0; i < globalAnnouncerBank.ann_character.Length; i++) {
			for (int j = 0; j < globalAnnouncerBank.ann_character[i].line.Length; j++) {
				char_info.ann_character[i,j] = globalAnnouncerBank.ann_character[i].line[j];
			}
		}
		char_info.ann_fail = globalAnnouncerBank.ann_fail;
		char_info.ann_go = globalAnnouncerBank.ann_go;
		char_info.ann_perfect_win = globalAnnouncerBank.ann_perfect_win;
		char_info.ann_team = globalAnnouncerBank.ann_team;
		char_info.ann_tie = globalAnnouncerBank.ann_tie;
		char_info.ann_time_out = globalAnnouncerBank.ann_time_out;
		char_info.ann_win = globalAnnouncerBank.ann_win;
		char_info.ann_win_one = globalAnnouncerBank.ann_win_one;

		//LOAD ARENA INFO
		arena_info.icon = globalArenaIcons;
		// arena_info receives these inspector arrays themselves rather than copies, so both sides
		// share the same elements.
		arena_info.random_icons = globalArenaRandomIcons;

		arena_info.color_top = globalArenaColorTop;
		arena_info.color_bottom = globalArenaColorBottom;
	}

	/// <summary>
	/// Per-frame work runs in this order: scene binding, transition wipe, pending recap, pause
	/// toggle, play-time counters, end fade. The binding and recap steps can return early, which
	/// skips everything after them that frame.
	/// </summary>
	void Update () {
		if (SceneManager.GetActiveScene().buildIndex != 0) {
			if (!round_manager) {
				//FIND CAMERA OBJECTS
				GameObject temp_cam = GameObject.Find("Main Camera");
				// Binding waits for a Main Camera that has a Camera_script. Until one exists, the
				// rest of Update is skipped every frame.
				if (!temp_cam) {
					return;
				}
				if (!temp_cam.GetComponent<Camera_script>()) {
					return;
				}
				// The names are tried in this order and the first match is kept.
				round_manager = GameObject.Find("game_manager");
				if (!round_manager) {
					round_manager = GameObject.Find("round_manager_balls");
				}
				if (!round_manager) {
					round_manager = GameObject.Find("game_manager_boss");
				}
				if (!round_manager) {
					round_manager = GameObject.Find("game_manager_boss_oxide");
				}
				if (!round_manager) {
					round_manager = GameObject.Find("round_manager_ring");
				}
				if (!round_manager) {
					round_manager = GameObject.Find("round_manager_mallet");
				}
				if (!round_manager) {
					round_manager = GameObject.Find("warp_room_manager");
				}
				if (!round_manager) {
					round_manager = GameObject.Find("round_manager_polar");
				}
				if (!round_manager) {
					round_manager = GameObject.Find("round_manager_boss_bearminator");
				}
				if (!round_manager) {
					round_manager = GameObject.Find("round_manager_pogo");
				}
				if (!round_manager) {
					round_manager = GameObject.Find("round_manager_rave");
				}
				if (!round_manager) {
					round_manager = GameObject.Find("round_manager_dragon");
				}
				if (!round_manager) {
					round_manager = GameObject.Find("round_manager_royale");
				}

				scoreboard_objects = temp_cam.GetComponent<Camera_script>().scoreboard_objects;

				adv_item_manager = temp_cam.GetComponent<Camera_script>().adv_objects;

				pause_objects = temp_cam.GetComponent<Camera_script>().pause_objects;
				force_objects = temp_cam.GetComponent<Camera_script>().force_objects;
				// Arcade and tournaments lose restart in the pause menu. Arcade, item types above
				// 1, and the listed arenas lose the score option.
				if (arcActive || queue_active) {
					pause_objects.GetComponent<pause_menu>().DisableRestart();
				}
				if (arcActive || (advActive && (advItemType > 1))) {
					pause_objects.GetComponent<pause_menu>().DisableScore(false);
				}
				if (advActive && (arena == 11 || arena == 12 || arena == 22 || arena == 34)) {
					pause_objects.GetComponent<pause_menu>().DisableScore(false);
				}
				if (arena == 39) {
					pause_objects.GetComponent<pause_menu>().DisableScore(false);
				}
				if (round_manager.GetComponent<wr_manager>()) {
					pause_objects.GetComponent<pause_menu>().DisableRestart();
					pause_objects.GetComponent<pause_menu>().DisableScore(true);
					pause_objects.GetComponent<pause_menu>().DisableRules();
				} else {
					fadeSpeed = 2f;
				}

				fail_objects = temp_cam.GetComponent<Camera_script>().fail_objects;

				if (scoreboard_objects) {
					scoreboard_objects.SetActive(false);
				}
			}
		}

		// The wipe raises _Cutoff by 3 per second, so it goes from -0.25 to 1.25 in about half a
		// second. The canvas is then hidden and the value reset for the next RoundTransition.
		if (RoundEnding) {
			if (canvas_overlay.material.GetFloat("_Cutoff") < 1.25f) {
				canvas_overlay.material.SetFloat("_Cutoff", canvas_overlay.material.GetFloat("_Cutoff") + (Time.deltaTime * 3f));
			} else {
				RoundEnding = false;
				canvas.SetActive(false);
				canvas_overlay.material.SetFloat("_Cutoff", -0.25f);
			}
		}

		// Until a menu_manager exists, the recap is retried on the next frame.
		if (recapFrame) {
			RoundEnding = false;
			playerAI[1] = false;
			if (!GameObject.Find("menu_manager")) {
				return;
			}
			menu_manager menu = GameObject.Find("menu_manager").GetComponent<menu_manager>();
			menu.GetComponent<menu_manager>().IsTeamBattle = isTeamBattle;

			// Both mode flags are cleared before the test below, so every completed recap also
			// runs ClearSave.
			if (advActive) {
				advActive = false;
				advItemType = 0;
				player_warp_room = 0;
			}
			if (arcActive) {
				arcActive = false;
			}
			if (end_tourney) {
				end_tourney = false;
				menu.playerCount = playerCount;
				menu.TourneyEndActivate();
				queue_active = false;
			}
			if (!arcActive && !advActive) {
				ClearSave();
			}
			recapFrame = false;
		}

		if (SceneManager.GetActiveScene().buildIndex != 0) {
			// Any of the four pause buttons toggles the pause menu. It opens only while a bound
			// manager is mid-round, and it won't close while the menu reports itself frozen.
			if (Input.GetButtonDown("pause1") || Input.GetButtonDown("pause2") ||  Input.GetButtonDown("pause3") ||  Input.GetButtonDown("pause4")) { 
				if (!pause_objects.activeSelf) {
					bool opmode = false;
					if (!round_manager) {
						return;
					}
					// A manager counts as mid-round when won is 0 and neither roundEnding nor
					// gameEnding is set. The warp room instead needs adv_sel_active off. Any one
					// matching component is enough.
					if (round_manager.GetComponent<round_behaviour>()) {
						if ((round_manager.GetComponent<round_behaviour>().won == 0) && (!round_manager.GetComponent<round_behaviour>().roundEnding) && (!round_manager.GetComponent<round_behaviour>().gameEnding)) {
							opmode = true;
						}
					}
					if (round_manager.GetComponent<round_manager_balls>()) {
						if ((round_manager.GetComponent<round_manager_balls>().won == 0) && (!round_manager.GetComponent<round_manager_balls>().roundEnding) && (!round_manager.GetComponent<round_manager_balls>().gameEnding)) {
							opmode = true;
						}
					}
					if (round_manager.GetComponent<game_manager_boss>()) {
						if ((round_manager.GetComponent<game_manager_boss>().won == 0) && (!round_manager.GetComponent<game_manager_boss>().roundEnding) && (!round_manager.GetComponent<game_manager_boss>().gameEnding)) {
							opmode = true;
						}
					}
					if (round_manager.GetComponent<game_manager_boss_oxide>()) {
						if ((round_manager.GetComponent<game_manager_boss_oxide>().won == 0) && (!round_manager.GetComponent<game_manager_boss_oxide>().roundEnding) && (!round_manager.GetComponent<game_manager_boss_oxide>().gameEnding)) {
							opmode = true;
						}
					}
					if (round_manager.GetComponent<round_manager_ring>()) {
						if ((round_manager.GetComponent<round_manager_ring>().won == 0) && (!round_manager.GetComponent<round_manager_ring>().roundEnding) && (!round_manager.GetComponent<round_manager_ring>().gameEnding)) {
							opmode = true;
						}
					}
					if (round_manager.GetComponent<round_manager_mallet>()) {
						if ((round_manager.GetComponent<round_manager_mallet>().won == 0) && (!round_manager.GetComponent<round_manager_mallet>().roundEnding) && (!round_manager.GetComponent<round_manager_mallet>().gameEnding)) {
							opmode = true;
						}
					}
					if (round_manager.GetComponent<wr_manager>()) {
						if (!round_manager.GetComponent<wr_manager>().adv_sel_active) {
							opmode = true;
						}
					}
					if (round_manager.GetComponent<round_manager_polar>()) {
						if ((round_manager.GetComponent<round_manager_polar>().won == 0) && (!round_manager.GetComponent<round_manager_polar>().roundEnding) && (!round_manager.GetComponent<round_manager_polar>().gameEnding)) {
							opmode = true;
						}
					}
					if (round_manager.GetComponent<round_manager_boss_bearminator>()) {
						if ((round_manager.GetComponent<round_manager_boss_bearminator>().won == 0) && (!round_manager.GetComponent<round_manager_boss_bearminator>().roundEnding) && (!round_manager.GetComponent<round_manager_boss_bearminator>().gameEnding)) {
							opmode = true;
						}
					}
					if (round_manager.GetComponent<round_manager_pogo>()) {
						if ((round_manager.GetComponent<round_manager_pogo>().won == 0) && (!round_manager.GetComponent<round_manager_pogo>().roundEnding) && (!round_manager.GetComponent<round_manager_pogo>().gameEnding)) {
							opmode = true;
						}
					}
					if (round_manager.GetComponent<round_manager_rave>()) {
						if ((round_manager.GetComponent<round_manager_rave>().won == 0) && (!round_manager.GetComponent<round_manager_rave>().roundEnding) && (!round_manager.GetComponent<round_manager_rave>().gameEnding)) {
							opmode = true;
						}
					}
					if (round_manager.GetComponent<round_manager_dragon>()) {
						if ((round_manager.GetComponent<round_manager_dragon>().won == 0) && (!round_manager.GetComponent<round_manager_dragon>().roundEnding) && (!round_manager.GetComponent<round_manager_dragon>().gameEnding)) {
							opmode = true;
						}
					}
					if (round_manager.GetComponent<round_manager_royale>()) {
						if ((round_manager.GetComponent<round_manager_royale>().won == 0) && (!round_manager.GetComponent<round_manager_royale>().roundEnding) && (!round_manager.GetComponent<round_manager_royale>().gameEnding)) {
							opmode = true;
						}
					}

					// A running transition wipe keeps the pause menu from opening.
					if (RoundEnding) {
						opmode = false;
					}
					if (opmode) {
						Remote_MenuSound();
						pause_objects.SetActive(true);
						if (force_objects.activeSelf) {
							force_objects.SetActive(false);
						}
					}
				} else {
					if (!pause_objects.GetComponent<pause_menu>().frozen) {
						pause_objects.GetComponent<pause_menu>().UnPauseGame();
						pause_objects.SetActive(false);
					}
				}
			}
		}

		// Adventure time grows only outside build indexes 0 and 1, only while timeScale is above
		// 0, only while adv_team_1[0] isn't -1, and only if the new total stays above zero.
		if (advActive) {
			if (SceneManager.GetActiveScene().buildIndex > 1 && adv_team_1[0] != -1 && Time.timeScale > 0 && adv_playtime+Time.deltaTime > 0) {
				adv_playtime += Time.deltaTime;
			}
		}

		// Same rule for the global play time, but without the team check and with or without an
		// adventure running.
		if (SceneManager.GetActiveScene().buildIndex > 1 && Time.timeScale > 0 && options_manager.playTime+Time.deltaTime > 0) {
			options_manager.playTime += Time.deltaTime;
		}

		// The fade runs until gameEndTimer reaches zero, about two seconds after Scoreboard_End.
		if (gameEnding && gameEndTimer > 0) {
			gameEndTimer -= Time.deltaTime;
			Scoreboard_Fader();
		}
	}
	/// <summary>
	/// Saves adventure progress first, because the forced path never calls Update_ItemCount itself.
	/// </summary>
	public void ForceQuit () {
		if (advActive) {
			Update_ItemCount();
		}
		QuitArena_Forced();
	}
	/// <summary>
	/// Marks an arcade run over and leaves through LoadScreen_Load. Scores are cleared, a recap is
	/// requested outside adventure and arcade, and any tournament is dropped.
	/// </summary>
	void QuitArena_Forced () {
		if (arcActive) {
			arc_game_over = true;
		}
		LoadScreen_Load(false);
		isModBattle = false;

		time_at_start = System.DateTime.Now.ToString("HH:mm");
		ResetScore();
		if (!advActive && !arcActive) {
			recapFrame = true;
		}
		Queue_Reset();
	}
	/// <summary>
	/// With mode false: an adventure goes to build index 16 with crate prefabs, or, from index 16
	/// itself, to the hub with a recap; anything else goes to the hub. With mode true it sets
	/// fakeLoad and opens the rules screen for the current arena. Either way, Load_Starter then
	/// runs the load.
	/// </summary>
	public void LoadScreen_Load (bool mode) {
		if (!mode) {
			if (advActive) {
				if (SceneManager.GetActiveScene().buildIndex != 16) {
					LoadingScreenManager.LoadScene(16, time_at_start, "WARP STAGE");
					arena = 16;
					LoadPrefabsIntoGamemode("crate");
				} else {
					LoadingScreenManager.LoadScene(0, time_at_start, "MAIN HUB");
					recapFrame = true;
				}
			} else {
				LoadingScreenManager.LoadScene(0, time_at_start, "MAIN HUB");
			}
		} else {
			fakeLoad = true;
			LoadingScreenManager.LoadRules(arena, time_at_start, arena_info.name_by_build_index[arena]);
		}
		Load_Starter();
	}
	/// <summary>
	/// Runs ClearSave and then returns every arcade field to its starting state. Route arrays go
	/// back to -1, the modifier tables are recreated, skill becomes -1, and both level counters
	/// return to 1.
	/// </summary>
	public void Arc_Clear () {
		ClearSave();

		arc_path = 1;
		arc_arenas_left = new int[8];
		arc_arenas_center = new int[8];
		arc_arenas_right = new int[8];
		arc_arenas_solo = new int[2];
		arc_mods_solo = new string[2,6];
		arc_mods_left = new string[8,6];
		arc_mods_right = new string[8,6];
		arc_mods_center = new string[8,6];
		arc_pools_left = new int[8];
		arc_pools_center = new int[8];
		arc_pools_right = new int[8];
		arc_path_split_left = new bool[8];
		arc_path_split_right = new bool[8];
		arc_cpu_left = new int[8];
		arc_cpu_right = new int[8];
		arc_cpu_center = new int[8];
		arc_cpu_solo = new int[2];
		arc_teams_left = new int[8];
		arc_teams_right = new int[8];
		arc_teams_center = new int[8];
		arc_teams_solo = new int[2];
		for (int i = 0; i < 8; i++) {
			arc_arenas_left[i] = -1;
			arc_arenas_right[i] = -1;
			arc_arenas_center[i] = -1;
			arc_pools_left[i] = -1;
			arc_pools_right[i] = -1;
			arc_pools_center[i] = -1;
			arc_cpu_left[i] = -1;
			arc_cpu_right[i] = -1;
			arc_cpu_center[i] = -1;
			arc_teams_left[i] = -1;
			arc_teams_right[i] = -1;
			arc_teams_center[i] = -1;
			arc_path_split_left[i] = false;
			arc_path_split_right[i] = false;
			if (i < 2) {
				arc_arenas_solo[i] = -1;
				arc_cpu_solo[i] = -1;
				arc_teams_solo[i] = -1;
			}
		}
		arc_team_mode = -1;
		skill = -1;
		arc_timer = 0;
		arc_game_over = false;
		arc_victory = false;
		arcActive = false;
		arc_level = 1;
		arc_level_real = 1;
		playerAdvantage = new bool[5];
	}

	/// <summary>
	/// Each branch writes only the fields it names, so other values carry over from the previous
	/// challenge. Example: crate, type 0, arena 2 in a team battle gives score_limit 2, skill 2, a
	/// 90 second limit, and caps of 10 normal, 6 TNT, 3 nitro and 12 boxes, with CPU rows shown and
	/// instaFail off.
	/// </summary>
	public void SetChallenge (int type) {
		advItemType = type;
		playerCount = 4;

		timerOff = false;

		// An empty gamemode is handled as crate.
		if (gamemode == string.Empty || gamemode == "crate") {
			handicapThrow = false;
			//Item Setter//
			score_limit = 1;
			// Type 0 is the only crate type that shows CPU rows and allows failing. Arena 11 keeps
			// score_limit at 1.
			if (type == 0) {
				score_limit = 2;
				skill = 1;
				if (isTeamBattle) {
					skill = 2;
				}
				time_limit = 90;
				if (arena == 3) {
					maxNormal = 12;
					maxTNT = 3;
					maxNitro = 3;
					maxBoxes = 14;
				} else if (arena == 2) {
					maxNormal = 10;
					maxTNT = 6;
					maxNitro = 3;
					maxBoxes = 12;
				} else if (arena == 4) {
					maxNormal = 8;
					maxTNT = 3;
					maxNitro = 6;
					maxBoxes = 12;
				} else if (arena == 5) {
					maxNormal = 10;
					maxTNT = 5;
					maxNitro = 5;
					maxBoxes = 10;
				} else if (arena == 6) {
					maxNormal = 3;
					maxTNT = 3;
					maxNitro = 3;
					maxBoxes = 8;
				} else if (arena == 11) {
					maxNormal = 5;
					maxTNT = 3;
					maxNitro = 0;
					maxBoxes = 6;
					score_limit = 1;
				}
				hideCPU = false;
				instaFail = false;
				timerOff = false;
			} else if (type == 1) {
				score_limit = 2;
				skill = 2;
				time_limit = 90;
				if (arena == 3) {
					maxNormal = 10;
					maxTNT = 3;
					maxNitro = 3;
					maxBoxes = 14;
				} else if (arena == 2) {
					maxNormal = 6;
					maxTNT = 6;
					maxNitro = 3;
					maxBoxes = 12;
				} else if (arena == 4) {
					maxNormal = 8;
					maxTNT = 3;
					maxNitro = 6;
					maxBoxes = 12;
				} else if (arena == 5) {
					maxNormal = 10;
					maxTNT = 5;
					maxNitro = 5;
					maxBoxes = 10;
				} else if (arena == 6) {
					maxNormal = 3;
					maxTNT = 3;
					maxNitro = 3;
					maxBoxes = 8;
				} else if (arena == 11) {
					score_limit = 1;
					maxNormal = 5;
					maxTNT = 3;
					maxNitro = 0;
					maxBoxes = 6;
				}
				instaFail = true;
				hideCPU = true;
			} else if (type == 2) {
				// Type 2 keeps score_limit 1 from above. In arena 2 it has no normal crates and
				// sets handicapThrow.
				skill = 1;
				time_limit = 90;
				if (arena == 3) {
					maxNormal = 7;
					maxTNT = 2;
					maxNitro = 8;
					maxBoxes = 14;
				} else if (arena == 2) {
					maxNormal = 0;
					maxTNT = 9;
					maxNitro = 4;
					maxBoxes = 12;
					handicapThrow = true;
				} else if (arena == 4) {
					maxNormal = 8;
					maxTNT = 3;
					maxNitro = 8;
					maxBoxes = 14;
				} else if (arena == 5) {
					maxNormal = 10;
					maxTNT = 5;
					maxNitro = 5;
					maxBoxes = 10;
				} else if (arena == 6) {
					maxNormal = 3;
					maxTNT = 3;
					maxNitro = 3;
					maxBoxes = 8;
				} else if (arena == 11) {
					maxNormal = 5;
					maxTNT = 3;
					maxNitro = 0;
					maxBoxes = 6;
				}
				instaFail = true;
				hideCPU = true;
			} else if (type == 3) {
				// Type 3 leaves skill and time_limit unchanged and turns the timer off.
				if (arena == 3) {
					maxNormal = 12;
					maxTNT = 3;
					maxNitro = 3;
					maxBoxes = 14;
				} else if (arena == 2) {
					maxNormal = 10;
					maxTNT = 6;
					maxNitro = 3;
					maxBoxes = 12;
				} else if (arena == 4) {
					maxNormal = 8;
					maxTNT = 3;
					maxNitro = 6;
					maxBoxes = 12;
				} else if (arena == 5) {
					maxNormal = 10;
					maxTNT = 5;
					maxNitro = 5;
					maxBoxes = 10;
				} else if (arena == 6) {
					maxNormal = 3;
					maxTNT = 3;
					maxNitro = 3;
					maxBoxes = 8;
				} else if (arena == 11) {
					maxNormal = 5;
					maxTNT = 3;
					maxNitro = 0;
					maxBoxes = 6;
				}
				timerOff = true;
				instaFail = true;
				hideCPU = true;
			} else if (type == 4) {
				// Type 4 takes its time limit from the first relic goal, truncated by the int
				// cast, so 45.7 becomes 45.
				skill = 1;
				if (isTeamBattle) {
					skill = 2;
				}
				time_limit = (int)arena_info.relic_goals[arena,0];
				if (arena == 3) {
					maxNormal = 4;
					maxTNT = 6;
					maxNitro = 6;
					maxBoxes = 14;
				} else if (arena == 2) {
					maxNormal = 4;
					maxTNT = 9;
					maxNitro = 6;
					maxBoxes = 12;
				} else if (arena == 4) {
					maxNormal = 4;
					maxTNT = 6;
					maxNitro = 8;
					maxBoxes = 12;
				} else if (arena == 5) {
					maxNormal = 4;
					maxTNT = 8;
					maxNitro = 4;
					maxBoxes = 10;
				} else if (arena == 6) {
					maxNormal = 4;
					maxTNT = 4;
					maxNitro = 4;
					maxBoxes = 8;
				} else if (arena == 11) {
					maxNormal = 4;
					maxTNT = 5;
					maxNitro = 0;
					maxBoxes = 6;
					score_limit = 1;
				}
				hideCPU = true;
				instaFail = true;
				timerOff = true;
			}
		} else if (gamemode == "balls") {
			// Balls starts from score_limit 1, skill 1, 180 seconds and no health cap before the
			// type branches.
			score_limit = 1;
			skill = 1;
			maxHealthCap = false;
			constantBalls = false;
			time_limit = 180;
			if (type == 4) {
				time_limit = (int)arena_info.relic_goals[arena,0];
			}
			if (arena == 7) {
				maxHealth = 15f;
			} else if (arena == 8) {
				maxHealth = 12f;
			} else if (arena == 9) {
				maxHealth = 20f;
			} else if (arena == 10) {
				maxHealth = 15f;
			} else if (arena == 12) {
				maxHealth = 10f;
			} else if (arena == 13) {
				maxHealth = 40f;
			}

			// In this shared branch, type 4 hides CPU rows, allows no failing and turns the timer
			// off. Type 0 undoes hideCPU and instaFail and needs 2 points.
			if (type == 0 || type == 4) {
				hideCPU = true;
				instaFail = true;
				if (type == 4) {
					timerOff = true;
				}
				if (type == 0) {
					instaFail = false;
					hideCPU = false;
					score_limit = 2;
				}
			} else if (type == 1) {
				time_limit = 150;
				if (arena != 12) {
					score_limit = 2;
				} else {
					score_limit = 1;
				}
				skill = 2;
				instaFail = true;
				hideCPU = true;
			} else if (type == 2) {
				// Arena 7 gets a 60 second limit, 30 health and constantBalls. Arena 13 gets 50
				// health capped at 40.
				time_limit = 150;
				if (arena == 7) {
					time_limit = 60;
				}
				if (arena == 7) {
					maxHealth = 30f;
					constantBalls = true;
				}
				if (arena == 13) {
					maxHealth = 50f;
					maxHealthAdvCap = 40f;
					maxHealthCap = true;
				}
				instaFail = true;
				hideCPU = true;
			} else if (type == 3) {
				// Type 3 cuts the match to 2 players, or 3 in a team battle.
				playerCount = 2;
				timerOff = true;
				instaFail = true;
				hideCPU = true;
				if (isTeamBattle) {
					playerCount = 3;
				}
			}
		} else if (gamemode == "ring" || gamemode == "mallet" || gamemode == "dragon") {
			// Ring, mallet and dragon share one rule set. Unlike crate and polar, type 3 here
			// keeps the timer on.
			score_limit = 1;
			time_limit = 90;
			skill = 1;
			if (isTeamBattle) {
				skill = 2;
			}
			if (type == 0 || type == 4) {
				instaFail = true;
				hideCPU = true;
				if (type == 4) {
					timerOff = true;
				}
				if (type == 0) {
					hideCPU = false;
					instaFail = false;
					score_limit = 2;
				}
			} else if (type == 1) {
				score_limit = 2;
				time_limit = 60;
				skill = 2;
				instaFail = true;
				hideCPU = true;
			} else if (type == 2) {
				time_limit = 60;
				skill = 1;
				instaFail = true;
				hideCPU = true;
			} else if (type == 3) {
				timerOff = false;
				skill = 2;
				instaFail = true;
				hideCPU = true;
			}
		} else if (gamemode == "polar") {
			// Polar uses the same pattern, but arena 22 needs only 1 point in types 0 and 1.
			score_limit = 1;
			time_limit = 90;
			skill = 1;
			if (isTeamBattle) {
				skill = 2;
			}
			if (type == 0 || type == 4) {
				instaFail = true;
				hideCPU = true;
				if (type == 4) {
					timerOff = true;
				}
				if (type == 0) {
					hideCPU = false;
					instaFail = false;
					score_limit = 2;
					if (arena == 22) {
						score_limit = 1;
					}
				}
			} else if (type == 1) {
				score_limit = 2;
				if (arena == 22) {
					score_limit = 1;
				}
				time_limit = 60;
				skill = 2;
				instaFail = true;
				hideCPU = true;
			} else if (type == 2) {
				time_limit = 60;
				skill = 1;
				instaFail = true;
				hideCPU = true;
			} else if (type == 3) {
				timerOff = true;
				skill = 2;
				instaFail = true;
				hideCPU = true;
			}
		} else if (gamemode == "pogo" || gamemode == "rave") {
			// In pogo and rave, arena 34 forces score_limit 1 and instaFail in every type. For
			// type 0 this overrides the instaFail false set just before.
			score_limit = 1;
			time_limit = 90;
			skill = 1;
			if (isTeamBattle) {
				skill = 2;
			}
			if (type == 0 || type == 4) {
				instaFail = true;
				hideCPU = true;
				if (type == 4) {
					timerOff = true;
				}
				if (type == 0) {
					hideCPU = false;
					instaFail = false;
					score_limit = 2;
				}
				if (arena == 34) {
					score_limit = 1;
					instaFail = true;
				}
			} else if (type == 1) {
				score_limit = 2;
				time_limit = 60;
				skill = 2;
				instaFail = true;
				hideCPU = true;
				if (arena == 34) {
					score_limit = 1;
					instaFail = true;
				}
			} else if (type == 2) {
				time_limit = 60;
				skill = 1;
				instaFail = true;
				hideCPU = true;
				if (arena == 34) {
					score_limit = 1;
					instaFail = true;
				}
			} else if (type == 3) {
				timerOff = false;
				skill = 2;
				instaFail = true;
				hideCPU = true;
				if (arena == 34) {
					score_limit = 1;
					instaFail = true;
				}
			}
		}
	}

	/// <summary>
	/// Resets adventure progress to the Start defaults, ends adventure mode and sets arena to 0.
	/// adv_playtime and all arcade fields are left as they are.
	/// </summary>
	public void ClearSave () {
		arena = 0;
		item_count = 0;
		fail_count = 0f;

		items = new int[51, 5];
		for (int r = 0; r < 51; r++) {
			items[r, 0] = 1;
		}
		items[9, 0] = 0;
		items[10, 0] = 0;
		items[19, 0] = 0;
		items[30, 0] = 0;
		items[50, 0] = 0;

		medal_records = new int[51];
		relic_records = new float[51];
		Warps_Unlocked = new bool[] {true, false, false, false, false, false};

		for (int i = 0; i < relic_records.Length; i++) {
			relic_records[i] = Mathf.Infinity;
		}

		adv_team_1 = new int[] {-1, 2, 3, 4, 5};
		adv_team_2 = new int[] {2, 3, 4, 5, 6};

		adv_morality = 0;

		adv_randomized = false;
		adv_rand_seed = 0;

		playerScore = new int[5];
		playerAdvantage = new bool[5];
		advActive = false;

		instaFail = false;
		hideCPU = false;
		handicapThrow = false;
		advItemType = 0;
	}

	/// <summary>
	/// Invoke finds QuitArena by its name, so renaming that method silently stops this delayed
	/// call.
	/// </summary>
	public void FailExit () {
		Invoke("QuitArena", 0.5f);
	}

	public void FailMenu_Starter () {
		Invoke("FailMenu_Start", 2.0f);
	}

	/// <summary>
	/// Volume is half of master times sfx, so 0.8 and 0.5 give 0.2.
	/// </summary>
	public void Remote_MenuSound () {
		GetComponent<AudioSource>().volume = (options_manager.masterVolume * options_manager.sfxVolume) * 0.5f;
		GetComponent<AudioSource>().clip = menuAcceptSound;
		GetComponent<AudioSource>().Play();
	}

	public void Remote_MenuSound_Back () {
		GetComponent<AudioSource>().volume = (options_manager.masterVolume * options_manager.sfxVolume) * 0.5f;
		GetComponent<AudioSource>().clip = menuBackSound;
		GetComponent<AudioSource>().Play();
	}

	void FailMenu_Start () {
		fail_objects.SetActive(true);
		GetComponent<AudioSource>().volume = (options_manager.masterVolume * options_manager.sfxVolume) * 0.5f;
		GetComponent<AudioSource>().clip = failSound;
		GetComponent<AudioSource>().Play();
	}

	/// <summary>
	/// Saves adventure progress and copies the arcade timer before scores are touched. In a
	/// tournament the match scores are added to playerScore_tourney before ResetScore at the end
	/// clears them.
	/// </summary>
	public void QuitArena () {
		if (advActive) {
			Update_ItemCount();
		}
		if (arcActive) {
			GameObject timer = GameObject.Find("gui_arcade_timer");
			if (timer) {
				arc_timer = timer.GetComponent<arc_timer>().game_time;
			}
		}
		if (queue_active) {
			for (int i = 0; i < 5; i++) {
				playerScore_tourney[i] += playerScore[i];
			}
			// Example: after the third arena, arena_queue_pos goes from 2 to 3 and arena_queue[3]
			// loads, with arena, gamemode and prefabs set before the load. After the fifth, the
			// position reaches 5, and the hub loads with end_tourney and a recap.
			arena_queue_pos++;
			if (arena_queue_pos < 5) {
				arena = arena_queue[arena_queue_pos];
				gamemode = arena_info.gamemode_by_build_index[arena];
				LoadPrefabsIntoGamemode();
				LoadingScreenManager.LoadScene(arena_queue[arena_queue_pos], time_at_start, arena_queue_names[arena_queue_pos]);
				Load_Starter();
			} else {
				Debug.Log("Tourney End");
				end_tourney = true;
				LoadingScreenManager.LoadScene(0, time_at_start, "MAIN HUB");
				Load_Starter();
				recapFrame = true;
			}
		} else {
			// Outside a tournament, an adventure returns to build index 16 with crate prefabs and
			// no recap. Anything else goes to the hub, with a recap unless arcade is running.
			if (advActive) {
				LoadingScreenManager.LoadScene(16, time_at_start, "WARP STAGE");
				Load_Starter();
				recapFrame = false;
				arena = 16;
				LoadPrefabsIntoGamemode("crate");
			} else {
				LoadingScreenManager.LoadScene(0, time_at_start, "MAIN HUB");
				Load_Starter();
				if (!arcActive) {
					recapFrame = true;
				}
			}
		}
		isModBattle = false;

		time_at_start = System.DateTime.Now.ToString("HH:mm");
		ResetScore();
	}

	public void Queue_Reset () {
		queue_active = false;
		arena_queue_pos = 0;
		arena_queue = new int[5];
		arena_queue_names = new string[5];
		playerScore_tourney = new int[5];
		end_tourney = false;
	}
	public void ResetScore () {
		for (int i = 0; i < 5; i++) {
			playerScore[i] = 0;
		}
	}
	public void FlushScoreboard () {
		scoreboard_objects.SetActive(false);
		if (advActive) {
			adv_item_manager.GetComponent<adv_item_manager>().DeactivateItem(advItemType);
		}
		exec_scoring = false;
	}

	/// <summary>
	/// Decides whether the scoreboard shows (opmode) and whether an item can be earned
	/// (will_score), then adds the point. It lays out the scoreboard with any adventure award, then
	/// compares the credited slot's score with score_limit. With the scoreboard off, it grants the
	/// item and returns true at once.
	/// </summary>
	public bool DisplayScoreboard (int won) {
		// Team fold: won 2 becomes 1 and won 4 becomes 3; any other value stays as it is.
		winner = won;
		if (isTeamBattle) {
			if (won == 1 || won == 2) {
				winner = 1;
			} else if (won == 3 || won == 4) {
				winner = 3;
			}
		}

		// new_item is the tier that Item_Get saves: 2 by default, raised to 3 or 4 by a better
		// relic time or medal score.
		int new_item = 2;
		bool opmode = true;
		bool will_score = true;
		// In the listed arenas, type 0 skips the scoreboard. Arena 39 skips both the scoreboard
		// and the item.
		if (arena == 11 || arena == 12 || arena == 22 || arena == 34) {
			if (advItemType == 0) {
				opmode = false;
			}
		}
		if (arena == 39) {
			opmode = false;
			will_score = false;
		}
		// A relic run slower than the first relic goal ends with neither scoreboard nor item.
		if (advActive) {
			if (advItemType == 4) {
				arc_timer timer = GameObject.Find("gui_arcade_timer").GetComponent<arc_timer>();
				float new_time = timer.game_time;
				if (new_time > arena_info.relic_goals[arena,0]) {
					opmode = false;
					will_score = false;
				}
			}
		}

		if (advItemType != 3) {
			playerScore[winner]++;
		}
		if (opmode) {
			scoreboard_objects.SetActive(true);
			scoreboard_objects.GetComponent<scoreboard_visual>().PosReset();
			// Parts are found by prefix plus slot number, such as scoreb_p3. j indexes this array,
			// so j 0 is the trophy and j 3 the icon.
			string[] types = new string[4] {"trophy_mini_", "scoreb_x", "scoreb_p", "icon_score_p"};
			for (int i = 1; i < 5; i++) {
				for (int j = 0; j < types.Length; j++) {
					GameObject tr = GameObject.Find(types[j] + i);
					if (tr) {

						//DEACTIVATION DELETION
						if (arena == 11 || arena == 12 || arena == 22 || arena == 34) {
							tr.SetActive(false);
						}
						// Team layout: slots 2 and 4 keep only their icons. Slots 1 and 3 move
						// their rows to y -40 and their trophies to -75. Icons sit at y 10 for
						// slots 1 and 3 and at -95 for slots 2 and 4.
						if (isTeamBattle) {
							if (i == 2 || i == 4) {
								if (j != 3) {
									tr.SetActive(false);
								}
							}
						}
						if (isTeamBattle) {
							if (i == 1 || i == 3) {
								if (j != 3) {
									Vector3 temp = tr.transform.localPosition;
									temp.y = -40;
									if (j == 0) {
										temp.y = -75;
									}
									tr.transform.localPosition = temp;
								}
							}
						}
						if (isTeamBattle) {
							if (j == 3) {
								Vector3 temp = tr.transform.localPosition;
								if (i == 1 || i == 3) {
									temp.y = 10;
								} else {
									temp.y = -95;
								}
								tr.transform.localPosition = temp;
							}
						}
						// With hideCPU only slot 1 stays, moved to fixed spots. In a team battle
						// this step doesn't hide slot 2, whose icon (all that survived the team
						// step) moves to (-121, -100).
						if (hideCPU && (i != 1)) {
							if (!isTeamBattle || (isTeamBattle && i != 2)) {
								tr.SetActive(false);
							}
							if (isTeamBattle && i == 2 && j == 3) {
								Vector3 temp = tr.transform.localPosition;
								temp.y = -100;
								temp.x = -121;
								tr.transform.localPosition = temp;
							}
						} else if (hideCPU && (i == 1)) {
							Vector3 temp = tr.transform.localPosition;
							if (j == 0) {
								temp.y = -68;
								temp.x = 79;
							} else if (j == 1) {
								temp.y = -38;
								temp.x = 19;
							} else if (j == 2) {
								temp.y = -43;
								temp.x = -41;
							} else if (j == 3) {
								if (isTeamBattle) {
									temp.y = 20;
								} else {
									temp.y = -38;
								}
								temp.x = -121;
							}
							tr.transform.localPosition = temp;
						}
						// Every part is hidden for: combo once slot 1 has 2 points, no-fail
						// always, types 4 and up once slot 1 reaches score_limit, and medal
						// always.
						if ((advItemType == 1 && playerScore[1] >= 2) || (advItemType == 2)) {
							tr.SetActive(false);
						}
						if ((advItemType >= 4) && playerScore[1] >= score_limit) {
							tr.SetActive(false);
						}
						if (advItemType == 3) {
							tr.SetActive(false);
						}
					}
				}
			}
			// Combo shows its item once slot 1 reaches score_limit, and no-fail shows it at once.
			// Relic and medal pick a tier first.
			if (advActive) {
				if ((advItemType == 1 && (playerScore[1] >= score_limit)) || advItemType == 2) { //COMBO || NO FAIL
					adv_item_manager.GetComponent<adv_item_manager>().ActivateItem(advItemType);
				} else if (advItemType == 4) {
					arc_timer timer = GameObject.Find("gui_arcade_timer").GetComponent<arc_timer>();
					float new_time = timer.game_time;
					GameObject new_item_object = adv_item_manager.GetComponent<adv_item_manager>().item_relic_sap;
					// Example: with relic goals 60, 45 and 30, a time of 40 passes the first two
					// but not the third, so item 5 shows and new_item is 3.
					if (new_time <= arena_info.relic_goals[arena,0]) {
						if (new_time <= arena_info.relic_goals[arena,1]) {
							if (new_time <= arena_info.relic_goals[arena,2]) {
								adv_item_manager.GetComponent<adv_item_manager>().ActivateItem(6);
								new_item = 4;
							} else {
								adv_item_manager.GetComponent<adv_item_manager>().ActivateItem(5);
								new_item = 3;
							}
						} else {
							adv_item_manager.GetComponent<adv_item_manager>().ActivateItem(4);
							new_item = 2;
						}
					}
					// A time faster than the stored record replaces it, and the popup shows the
					// time formatted by Time_To_String.
					if (new_time < relic_records[arena]) {
						relic_records[arena] = new_time;
						PopUp("NEW RECORD: " + Time_To_String(new_time), 24, false, 5.0f);
					}
				} else if (advItemType == 3) {
					adv_item_manager.GetComponent<adv_item_manager>().ActivateItem(advItemType);
					GameObject new_item_object = adv_item_manager.GetComponent<adv_item_manager>().item_medal;
					// Example: with medal goals 5, 10 and 15, a score of 12 gives silver and
					// new_item 3. A score under 5 leaves the material alone and new_item at 2.
					if (playerScore[1] >= arena_info.medal_goals[arena,0]) {
						if (playerScore[1] >= arena_info.medal_goals[arena,1]) {
							if (playerScore[1] >= arena_info.medal_goals[arena,2]) {
								new_item_object.GetComponent<MeshRenderer>().material = new Material(medal_gold);
								new_item = 4;
							} else {
								new_item_object.GetComponent<MeshRenderer>().material = new Material(medal_silver);
								new_item = 3;
							}
						} else {
							new_item_object.GetComponent<MeshRenderer>().material = new Material(medal_bronze);
							new_item = 2;
						}
					}
					if (playerScore[1] > medal_records[arena]) {
						medal_records[arena] = playerScore[1];
						PopUp("NEW RECORD: " + medal_records[arena], 22, false, 5.0f);
					}
				}
			}
		} else {
			// Without a scoreboard, the item is granted and saved straight away, whether or not
			// adventure is active.
			if (will_score) {
				Item_Get(new_item);
				Update_ItemCount();
			}
			return true;
		}
		// The limit is checked on the slot that took the point, which in team battles is the
		// team's slot 1 or 3.
		if (playerScore[winner] >= score_limit) {
			// Only a slot 1 win grants and saves an item. In adventure, a win by any other slot
			// returns false even at the limit.
			if (winner == 1) {
				if (advActive) {
					Item_Get(new_item);
					Update_ItemCount();
				}
			}
			if (advActive && winner != 1) {
				return false;
			} else {
				return true;
			}
		} else {
			return false;
		}
	}

	/// <summary>
	/// The items row comes from arena_info.indexes_adventure: the last match wins, and 0 is used
	/// when none matches. The cell only ever rises, so a stored 3 stays 3 when target_value is 2.
	/// </summary>
	void Item_Get (int target_value) {
		//GET INDEX
		int arena_index = 0;
		for (int i = 0; i < arena_info.indexes_adventure.Length; i++) {
			if (arena == arena_info.indexes_adventure[i]) {
				arena_index = i;
			}
		}
		//SAVE ITEM
		if (items[arena_index,advItemType] < target_value) {
			items[arena_index,advItemType] = target_value;
		}

		//SAVE MODS
		if (advItemType == 0) { //TROPHIES
			// Raising a side column from 0 to 1 makes Arena_ItemCheck report it as available.
			if (items[arena_index,1] == 0) { //GEMS
				items[arena_index,1] = 1;
			}
			if (items[arena_index,3] == 0) { //THROWS
				items[arena_index,3] = 1;
			}
		} else if (advItemType == 1) { //COMBOS
			if (items[arena_index,2] == 0) { //CRYSTALS
				items[arena_index,2] = 1;
			}
		} else if (advItemType == 2) { //NONFAILS
			// Outside the listed arenas, a no-fail win unlocks a crystal modifier. The row found
			// in indexes_by_gamemode picks the options_manager list and the column picks the
			// entry, so the popup appears only the first time.
			bool valid_mod = true;
			if (arena == 11 || arena == 22 || arena == 45 || arena == 12 || arena == 34) {
				valid_mod = false;
			}
			if (valid_mod) {
				int found_arena = -1;
				int found_gamemode = 0;
				for (int i = 0; i < arena_info.indexes_by_gamemode.GetLength(0); i++) {
					for (int j = 0; j < arena_info.indexes_by_gamemode.GetLength(1); j++) {
						if (arena == arena_info.indexes_by_gamemode[i,j]) {
							found_gamemode = i;
							found_arena = j;
							// This break leaves only the inner loop; the found_arena check below
							// ends the outer one.
							break;
						}
					}
					if (found_arena != -1) {
						break;
					}
				}
				if (found_arena != -1) {
					if (found_gamemode == 0) {
						if (!options_manager.modsUnlocked_crate_crystal[found_arena]) {
							options_manager.modsUnlocked_crate_crystal[found_arena] = true;
							PopUp("MODIFIER UNLOCKED: " + arcade_info.modifiers_crate_crystal[found_arena], 22, false, 5.0f);
						}
					} else if (found_gamemode == 3) {
						if (!options_manager.modsUnlocked_balls_crystal[found_arena]) {
							options_manager.modsUnlocked_balls_crystal[found_arena] = true;
							PopUp("MODIFIER UNLOCKED: " + arcade_info.modifiers_balls_crystal[found_arena], 22, false, 5.0f);
						}
					} else if (found_gamemode == 1) {
						if (!options_manager.modsUnlocked_polar_crystal[found_arena]) {
							options_manager.modsUnlocked_polar_crystal[found_arena] = true;
							PopUp("MODIFIER UNLOCKED: " + arcade_info.modifiers_polar_crystal[found_arena], 22, false, 5.0f);
						}
					} else if (found_gamemode == 2) {
						if (!options_manager.modsUnlocked_pogo_crystal[found_arena]) {
							options_manager.modsUnlocked_pogo_crystal[found_arena] = true;
							PopUp("MODIFIER UNLOCKED: " + arcade_info.modifiers_pogo_crystal[found_arena], 22, false, 5.0f);
						}
					} else if (found_gamemode == 7) {
						if (!options_manager.modsUnlocked_dash_crystal[found_arena]) {
							options_manager.modsUnlocked_dash_crystal[found_arena] = true;
							PopUp("MODIFIER UNLOCKED: " + arcade_info.modifiers_dash_crystal[found_arena], 22, false, 5.0f);
						}
					} else if (found_gamemode == 6) {
						if (!options_manager.modsUnlocked_tank_crystal[found_arena]) {
							options_manager.modsUnlocked_tank_crystal[found_arena] = true;
							PopUp("MODIFIER UNLOCKED: " + arcade_info.modifiers_tank_crystal[found_arena], 22, false, 5.0f);
						}
					} else if (found_gamemode == 4) {
						if (!options_manager.modsUnlocked_medieval_crystal[found_arena]) {
							options_manager.modsUnlocked_medieval_crystal[found_arena] = true;
							PopUp("MODIFIER UNLOCKED: " + arcade_info.modifiers_medieval_crystal[found_arena], 22, false, 5.0f);
						}
					}
				}
			}
		} else if (advItemType == 3) { //MEDALS
			if (items[arena_index,4] == 0) { //RELICS
				items[arena_index,4] = 1;
			}
		}

		// While any of rows 9, 10, 19 or 30 is still 0, obtained cells are counted per column and
		// compared with adv_requirements rows 0, 1, 3 and 4. With a requirement of 5 trophies, the
		// fifth trophy raises items[9,0] to 1.
		if (items[9, 0] == 0 || items[10, 0] == 0 || items[19, 0] == 0 || items[30, 0] == 0) {
			int[] start_count = new int[5] {0,0,0,0,0};
			for (int i = 0; i < items.GetLength(0); i++) {
				if (items[i,0] >= 2) {
					start_count[0] += 1;
				}
				if (items[i,1] >= 2) {
					start_count[1] += 1;
				}
				if (items[i,2] >= 2) {
					start_count[2] += 1;
				}
				if (items[i,3] >= 2) {
					start_count[3] += 1;
				}
				if (items[i,4] >= 2) {
					start_count[4] += 1;
				}
			}

			if (items[9, 0] == 0) {
				if (start_count[0] >= arena_info.adv_requirements[0,0]) { //ARENA WARP || TROPHY COUNT
					items[9, 0] = 1;
				}
			}

			if (items[19, 0] == 0) {
				if (start_count[0] >= arena_info.adv_requirements[1,0] && start_count[1] >= arena_info.adv_requirements[1,1]) {
					items[19, 0] = 1;
				}
			}

			if (items[10, 0] == 0) {
				if (start_count[0] >= arena_info.adv_requirements[3,0] && start_count[1] >= arena_info.adv_requirements[3,1] && start_count[2] >= arena_info.adv_requirements[3,2] && start_count[3] >= arena_info.adv_requirements[3,3]) {
					items[10, 0] = 1;
				}
			}

			if (items[30, 0] == 0) {
				if (start_count[0] >= arena_info.adv_requirements[4,0] && start_count[1] >= arena_info.adv_requirements[4,1] && start_count[2] >= arena_info.adv_requirements[4,2] && start_count[3] >= arena_info.adv_requirements[4,3] && start_count[4] >= arena_info.adv_requirements[4,4]) {
					items[30, 0] = 1;
				}
			}
		}

		// A trophy at row 9 opens warp 1, row 10 warp 4, and row 19 warps 2 and 3. Row 30 opens
		// warp 5 and the secret character, whose unlock is written through option_saveload at
		// once.
		if (advItemType == 0) { //WARP UNLOCKS
			if (arena_index == 9) {
				if (!Warps_Unlocked[1]) {
					Warps_Unlocked[1] = true;
				}
			}
			if (arena_index == 10) {
				if (!Warps_Unlocked[4]) {
					Warps_Unlocked[4] = true;
				}
			}
			if (arena_index == 19) {
				if (!Warps_Unlocked[2]) {
					Warps_Unlocked[2] = true;
				}
				if (!Warps_Unlocked[3]) {
					Warps_Unlocked[3] = true;
				}
			}
			if (arena_index == 30) {
				if (!Warps_Unlocked[5]) {
					Warps_Unlocked[5] = true;
				}
				if (!options_manager.secretChar_1_unlocked) {
					options_manager.secretChar_1_unlocked = true;
					PopUp("The Viscount unlocked!", 10, false, 5.0f);
					option_saveload.Options_Saver();
				}
			}
		}
	}

	/// <summary>
	/// Each cell at 2 or above adds 1 to item_count, 1 to that column's profile counter and 0.01 to
	/// profile_progress, so 40 cells give 0.4 and all 255 give 2.55. Then a SaveSlot is built,
	/// saved for the current profile, and removed again, so savedGames holds only it during
	/// Save_Game.
	/// </summary>
	public void Update_ItemCount () {
		item_count = 0;
		for (int i = 0; i < 51; i++) {
			for (int j = 0; j < 5; j++) {
				if (items[i,j] >= 2) {
					item_count++;
				}
			}
		}

		// temp_item names the same array as items, not a copy.
		int[,] temp_item = items;

		float temp_total_gets = 0;

		options_manager.profile_progress_trophy[options_manager.profile_ID] = 0;
		options_manager.profile_progress_gem[options_manager.profile_ID] = 0;
		options_manager.profile_progress_crystal[options_manager.profile_ID] = 0;
		options_manager.profile_progress_medal[options_manager.profile_ID] = 0;
		options_manager.profile_progress_relic[options_manager.profile_ID] = 0;
		for (int i = 0; i < 51; i++) {
			if (temp_item[i,0] >= 2) {
				temp_total_gets += 0.01f;
				options_manager.profile_progress_trophy[options_manager.profile_ID] += 1;
			}
			if (temp_item[i,1] >= 2) {
				temp_total_gets += 0.01f;
				options_manager.profile_progress_gem[options_manager.profile_ID] += 1;
			}
			if (temp_item[i,2] >= 2) {
				temp_total_gets += 0.01f;
				options_manager.profile_progress_crystal[options_manager.profile_ID] += 1;
			}
			// Column 3 counts toward the medal total and column 4 toward the relic total.
			if (temp_item[i,3] >= 2) {
				temp_total_gets += 0.01f;
				options_manager.profile_progress_medal[options_manager.profile_ID] += 1;
			}
			if (temp_item[i,4] >= 2) {
				temp_total_gets += 0.01f;
				options_manager.profile_progress_relic[options_manager.profile_ID] += 1;
			}
		}

		options_manager.profile_progress[options_manager.profile_ID] = temp_total_gets;
		SaveSlot tempSave = new SaveSlot();
		tempSave.Character_1 = playerChars[1];
		tempSave.Character_2 = playerChars[2];
		tempSave.Character_3 = playerChars[3];
		tempSave.Character_4 = playerChars[4];
		tempSave.Items = items;
		tempSave.Medal_Records = medal_records;
		tempSave.Relic_Records = relic_records;
		tempSave.isCoop = isTeamBattle;
		tempSave.failCount = fail_count;

		tempSave.Warp_Unlocked = Warps_Unlocked;

		tempSave.Team1 = adv_team_1;
		tempSave.Team2 = adv_team_2;
		tempSave.Morality = adv_morality;
		tempSave.isRandomized = adv_randomized;
		tempSave.randomSeed = adv_rand_seed;

		tempSave.playTime = adv_playtime;

		save_load_handling.savedGames.Add(tempSave);
		save_load_handling.Save_Game(options_manager.profile_ID);
		save_load_handling.savedGames.Clear();
	}

	/// <summary>
	/// On success, copies the profile's save into the fields, sets the AI layout and adventure
	/// mode, empties the list and returns true. On failure nothing changes and it returns false.
	/// </summary>
	public bool Load_Setter () {
		bool success = save_load_handling.Load_Game(options_manager.profile_ID);
		if (success) {
			playerChars[1] = save_load_handling.savedGames[0].Character_1;
			playerChars[2] = save_load_handling.savedGames[0].Character_2;
			playerChars[3] = save_load_handling.savedGames[0].Character_3;
			playerChars[4] = save_load_handling.savedGames[0].Character_4;

			items = save_load_handling.savedGames[0].Items;

			medal_records = save_load_handling.savedGames[0].Medal_Records;
			relic_records = save_load_handling.savedGames[0].Relic_Records;

			isTeamBattle = save_load_handling.savedGames[0].isCoop;

			fail_count = save_load_handling.savedGames[0].failCount;
			Warps_Unlocked = save_load_handling.savedGames[0].Warp_Unlocked;

			adv_team_1 = save_load_handling.savedGames[0].Team1;
			adv_team_2 = save_load_handling.savedGames[0].Team2;

			adv_morality = save_load_handling.savedGames[0].Morality;

			adv_randomized = save_load_handling.savedGames[0].isRandomized;
			adv_rand_seed = save_load_handling.savedGames[0].randomSeed;

			adv_playtime = save_load_handling.savedGames[0].playTime;
			playerAI[1] = false;
			if (!isTeamBattle) {
				playerAI[2] = true;
			} else {
				playerAI[2] = false;
			}
			playerAI[3] = true;
			playerAI[4] = true;

			playerCount = 4;

			advActive = true;
			save_load_handling.savedGames.Clear();
			return true;
		} else {
			return false;
		}
	}

	/// <summary>
	/// Gives the winner's trophy its own material copy so Scoreboard_Fader can tint it alone.
	/// Trophy challenges also play failSound.
	/// </summary>
	public void Scoreboard_End () {
		gameEnding = true;
		gameEndTimer = 2f;

		if (advItemType == 0) {
			GetComponent<AudioSource>().volume = (options_manager.masterVolume * options_manager.sfxVolume) * 0.5f;
			GetComponent<AudioSource>().clip = failSound;
			GetComponent<AudioSource>().Play();
		}
		GameObject temp = GameObject.Find("trophy_mini_" + winner);
		if (temp) {
			trophy_tr = temp.GetComponent<MeshRenderer>();
			Material temp_mat = new Material(trophy_tr.material);
			trophy_tr.material = temp_mat;
		}
	}

	//ADVENTURE//
	
	public bool Arena_ItemCheck (int lev, int sel) {
		// Any nonzero value passes, so the starting value 1 counts along with obtained tiers.
		if (items[lev, sel] == 0) {
			return false;
		} else {
			return true;
		}
	}

	/// <summary>
	/// Example: a win at stage 10 gives 11. Endurance then wraps to 1 and clears the solo stages
	/// while arc_level_real stays 11; other modes set arc_victory. A loss ends the run either way,
	/// then QuitArena leaves the arena.
	/// </summary>
	public void Arcade_Progress (bool won) {
		if (won) {
			arc_level++;
			arc_level_real++;

			if (arc_level >= 10) {
				arc_path = 1;
			}

			if (arc_mode == "endurance" && arc_level > 10) {
				arc_level = 1;
				arc_path = 1;

				for (int i = 0; i < 2; i++) {
					arc_arenas_solo[i] = -1;
					for (int j = 0; j < 6; j++) {
						arc_mods_solo[i,j] = string.Empty;
					}
				}
			} else if (arc_mode != "endurance" && arc_level > 10) {
				arc_victory = true;
			}
		} else {
			if (arc_mode != "endurance") {
				arc_game_over = true;
			} else {
				arc_victory = true;
			}
		} 
		QuitArena();
	}

	/// <summary>
	/// One frame of the end fade, stepping by 50 times deltaTime, about 0.83 at 60 fps. Losing
	/// trophies shrink and are hidden once their x scale is at most 0.5. The winner grows toward 50
	/// and moves toward (0, -135, -115) at three times the step. Text alpha is (gameEndTimer - 1) /
	/// 2: 0.5 at the start, 0 with one second left.
	/// </summary>
	public void Scoreboard_Fader () {
		GameObject temp;
		float temp_alpha = 50f * Time.deltaTime;
		Vector3 temp_goal = new Vector3(0f, -135f, -115f);

		for (int i = 1; i < 5; i++) {
			if (i != winner) {
				temp = GameObject.Find("trophy_mini_" + i);
				if (temp) {
					if (temp.transform.localScale.x > 0.5f) {
						temp.transform.localScale += new Vector3(-temp_alpha, -temp_alpha, -temp_alpha);
					} else {
						temp.SetActive(false);
					}
				}
			} else {
				temp = GameObject.Find("trophy_mini_" + i);
				if (temp) {
					if (temp.transform.localScale.x < 50f) {
						temp.transform.localScale += new Vector3(temp_alpha, temp_alpha, temp_alpha);
					}
					temp.transform.localPosition = Vector3.MoveTowards(temp.transform.localPosition, temp_goal, temp_alpha*3);
					trophy_tr.material.color = trophy_target_color;
				}
			}
		}

		for (int i = 1; i < 5; i++) {
			temp = GameObject.Find("scoreb_x" + i);
			if (temp) {
				temp.GetComponent<Text>().color = new Color(temp.GetComponent<Text>().color.r, temp.GetComponent<Text>().color.g, temp.GetComponent<Text>().color.b, (gameEndTimer-1f)/2f);
			}
		}
		for (int i = 1; i < 5; i++) {
			temp = GameObject.Find("scoreb_p" + i);
			if (temp) {
				temp.GetComponent<Text>().color = new Color(temp.GetComponent<Text>().color.r, temp.GetComponent<Text>().color.g, temp.GetComponent<Text>().color.b, (gameEndTimer-1f)/2f);
			}
		}
		for (int i = 1; i < 5; i++) {
			temp = GameObject.Find("icon_score_p" + i);
			if (temp) {
				temp.GetComponent<SpriteRenderer>().color = new Color(temp.GetComponent<SpriteRenderer>().color.r, temp.GetComponent<SpriteRenderer>().color.g, temp.GetComponent<SpriteRenderer>().color.b, (gameEndTimer-1f)/2f);
			}
		}
	}

	/// <summary>
	/// Picks each slot's prefab for a mode, defaulting to the current arena's mode. Crate, ring,
	/// mallet and empty share the crate set, and polar and dragon share the polar set. Any other
	/// mode leaves the prefabs unchanged.
	/// </summary>
	public void LoadPrefabsIntoGamemode (string mode = "") {
		if (mode == string.Empty) {
			mode = arena_info.gamemode_by_build_index[arena];
		}
		for (int i = 1; i <= 4; i++) {
			int char_0 = playerChars[i];
			if (char_0 != 0) {
				if (mode == string.Empty || mode == "crate" || mode == "ring" || mode == "mallet") {
					playerPrefabs[i] = globalPlayerPrefabs[char_0-1].prefab_crate[playerCostumes[i]];
				}
				if (mode == "balls") {
					playerPrefabs[i] = globalPlayerPrefabs[char_0-1].prefab_balls[playerCostumes[i]];
				}
				if (mode == "polar" || mode == "dragon") {
					playerPrefabs[i] = globalPlayerPrefabs[char_0-1].prefab_polar[playerCostumes[i]];
				}
				if (mode == "pogo") {
					playerPrefabs[i] = globalPlayerPrefabs[char_0-1].prefab_pogo[playerCostumes[i]];
				}
				if (mode == "rave") {
					playerPrefabs[i] = globalPlayerPrefabs[char_0-1].prefab_rave[playerCostumes[i]];
				}
			}
		}
	}

	/// <summary>
	/// Outside arcade, and for an arcade rules screen, the standard loader runs; otherwise the
	/// arcade loader does.
	/// </summary>
	public void Load_Starter () {
		if (!(arcActive)) {
			StartCoroutine(Loadscreen_Loader());
		} else {
			if (!fakeLoad) {
				StartCoroutine(Arcade_Loadscreen_Loader());
			} else {
				StartCoroutine(Loadscreen_Loader());
			}
		}
	}
	AsyncOperation operation;
	Scene currentScene;
	/// <summary>
	/// Loads build index 1, replacing the current scene or, for a rules screen, adding to it.
	/// Activation is held until progress reaches 0.9, where Unity waits while activation is off.
	/// One more frame passes before activation and the camera freeze.
	/// </summary>
	IEnumerator Loadscreen_Loader () {
		currentScene = SceneManager.GetActiveScene();
		Application.backgroundLoadingPriority = ThreadPriority.Normal;
		if (!fakeLoad) {
			operation = SceneManager.LoadSceneAsync(1, LoadSceneMode.Single);
		} else {
			operation = SceneManager.LoadSceneAsync(1, LoadSceneMode.Additive);
		}
		operation.allowSceneActivation = false;

		while (!(DoneLoading ())) {
			yield return null;
		}
		yield return null;
		operation.allowSceneActivation = true;
		
		LoadingScreenManager.FreezeCam(true);
		if (fakeLoad) {
			// The added scene becomes active inside ShittyFix, and fakeLoad is cleared for the
			// next load.
			StartCoroutine(ShittyFix(SceneManager.GetSceneByBuildIndex(1)));
			fakeLoad = false;
		}
	}

	public Scene arcloadScene;
	public GameObject arcloadWrapper;
	GameObject temp_camera;
	/// <summary>
	/// Waits until the scene has loaded, turns off the current main camera (kept for Exit_Rules to
	/// restore), then makes the scene active.
	/// </summary>
	IEnumerator ShittyFix (Scene scene_to_check) {
		while (!scene_to_check.isLoaded) {
			yield return null;
		}
		temp_camera = Camera.main.gameObject;
		temp_camera.SetActive(false);
		bool status = SceneManager.SetActiveScene(scene_to_check);
		if (!status) {
			Debug.LogError("SCENE NOT LOADED!");
		}
	}
	
	/// <summary>
	/// From build index 0 it loads 28 alone. From 28 it adds the arena on top. From any other scene
	/// it unloads the current scene, shows arcloadWrapper and hands control to arc_manager.Return
	/// without loading anything.
	/// </summary>
	IEnumerator Arcade_Loadscreen_Loader () {
		currentScene = SceneManager.GetActiveScene();
		Application.backgroundLoadingPriority = ThreadPriority.Normal;
		if (currentScene.buildIndex == 0) {
			operation = SceneManager.LoadSceneAsync(28, LoadSceneMode.Single);
		} else if (currentScene.buildIndex == 28) {
			operation = SceneManager.LoadSceneAsync(arena, LoadSceneMode.Additive);
		} else {
			arcloadWrapper.SetActive(true);
			SceneManager.UnloadSceneAsync(currentScene);
			LoadingScreenManager.FreezeCam(true);
			GameObject.Find("arcade_manager").GetComponent<arc_manager>().Return();
			yield break;
		}
		operation.allowSceneActivation = false;

		while (!(DoneLoading ())) {
			yield return null;
		}
		yield return null;
		operation.allowSceneActivation = true;

		LoadingScreenManager.FreezeCam(true);
		if (fakeLoad) {
			fakeLoad = false;
		} 
	}

	/// <summary>
	/// True once progress reaches 0.9, the furthest it goes while allowSceneActivation is false.
	/// </summary>
	bool DoneLoading () {
		return (operation.progress >= 0.9f);
	}

	/// <summary>
	/// Puts the loading render texture on the canvas, picks wipe mode 0 to 3 (the int Random.Range
	/// excludes its upper bound), and starts the wipe that Update runs.
	/// </summary>
	public void RoundTransition () {
		LoadingScreenManager.FreezeCam(false);

		canvas.GetComponent<RawImage>().texture = LoadingScreenManager.rendTex;
		canvas.SetActive(true);
		canvas_overlay.material.SetInt("_Mode", Random.Range(0, 4));

		RoundEnding = true;
	}

	/// <summary>
	/// Uses temp_camera set by ShittyFix, so it needs a rules screen to have loaded first.
	/// </summary>
	public void Exit_Rules () {
		temp_camera.SetActive(true);
		pause_objects.GetComponent<pause_menu>().UnFreeze();
	}

	/// <summary>
	/// A popup shows at once if none is on screen or over is set; otherwise its text and icon are
	/// queued. The length isn't queued, so queued popups last the 7 seconds Done_PopUp passes. The
	/// lookup matches the name Unity gives instances, with a (Clone) suffix.
	/// </summary>
	public void PopUp (string main_text, int iconType = 0, bool over = false, float length = 7.0f) {
		if (!popup_canvas.transform.Find("popup(Clone)") || over) {
			popup_canvas.GetComponent<Canvas>().worldCamera = Camera.main;
			popup_canvas.GetComponent<Canvas>().planeDistance = 1f;
			GameObject new_popup = Instantiate(popup_prefab, popup_canvas.transform);
			new_popup.GetComponent<popup_script>().Setup(main_text, popup_icons[iconType], length);
			new_popup.GetComponent<popup_script>().manager = gameObject.GetComponent<gamemodes>();
		} else {
			popup_queue_string.Add(main_text);
			popup_queue_int.Add(iconType);
		}
	}

	/// <summary>
	/// Shows the oldest queued popup with over set, so it can't be queued again, then removes it
	/// from both lists.
	/// </summary>
	public void Done_PopUp () {
		if (popup_queue_string.Count > 0) {
			PopUp(popup_queue_string[0], popup_queue_int[0], true, 7.0f);
			popup_queue_int.RemoveAt(0);
			popup_queue_string.RemoveAt(0);
		}
	}

	/// <summary>
	/// Formats seconds as mm:ss,hh. The int cast applies before the division, so minutes use
	/// integer division. For 75.456: temp_time is 7545.6, mins 1, secs floor(75.456 - 60) = 15,
	/// mils floor(45.6) = 45, giving 01:15,45.
	/// </summary>
	string Time_To_String (float time) {
		float temp_time = time * 100;
		int mins = (int)temp_time / 6000; //rounds down
		int secs = (int)Mathf.Floor((temp_time / 100f) - (mins * 60));
		int mils = (int)Mathf.Floor((temp_time) - (secs * 100) - (mins * 6000));

		string final_time;

		if (mins > 9) {
			if (secs > 9) {
				if (mils > 9) {
					final_time = mins + ":" + secs + "," + mils;
				} else {
					final_time = mins + ":" + secs + ",0" + mils;
				}
			} else {
				if (mils > 9) {
					final_time = mins + ":0" + secs + "," + mils;
				} else {
					final_time = mins + ":0" + secs + ",0" + mils;
				}
			}
		} else {
			if (secs > 9) {
				if (mils > 9) {
					final_time = "0" + mins + ":" + secs + "," + mils;
				} else {
					final_time = "0" + mins + ":" + secs + ",0" + mils;
				}
			} else {
				if (mils > 9) {
					final_time = "0" + mins + ":0" + secs + "," + mils;
				} else {
					final_time = "0" + mins + ":0" + secs + ",0" + mils;
				}
			}
		}
		return final_time;
	}
}
