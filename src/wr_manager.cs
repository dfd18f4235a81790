using UnityEngine;

/// <summary>
/// Runs the adventure warp room (WARP STAGE) on the object "warp_room_manager". It spawns player 1,
/// moves the camera between the room's placements as wr_trigger reports the player's steps, and
/// runs the challenge selection of an arena pad: trophy, combo, no-fail, medal and relic, as
/// gamemodes.SetChallenge numbers them.
/// </summary>
public class wr_manager : MonoBehaviour {
    public GameObject playerObject;
    /// <summary>
    /// Camera placements for trigger ids 1 to 11, read at id - 1; 6 to 11 are the warp doors.
    /// </summary>
    public Transform[] cam_placements;
    /// <summary>
    /// Player spawn per warp, indexed by gamemodes.player_warp_room.
    /// </summary>
    public Transform[] spawns;
    /// <summary>
    /// The doors of warps 0 to 5 (trigger ids 6 to 11); a warp still shut keeps its door solid.
    /// </summary>
    public wr_trigger[] doors;
    public Camera_script cam;
    public GameObject selection_objects;
    public AudioClip errorSound;
    public bool adv_sel_active;
    public int selected_arena;
    public int adv_selection;
    public int team_selection;

    gamemodes gm;
    int[] arenas;
    int pad;
    float cooldown;

	void Start () {
        gm = GameObject.Find("gamemode_manager").GetComponent<gamemodes>();
        GetComponent<AudioSource>().volume = options_manager.masterVolume * options_manager.sfxVolume * 0.5f;

        // Pads follow the adventure order. A randomized adventure shuffles the arenas by its seed;
        // bosses keep their pads, and the item rows, and so the requirements, stay with the arena.
        arenas = (int[])arena_info.indexes_adventure.Clone();
        if (gm.adv_randomized) {
            System.Random rand = new System.Random(gm.adv_rand_seed);
            for (int i = arenas.Length - 1; i > 0; i--) {
                int j = rand.Next(i + 1);
                if (System.Array.IndexOf(arena_info.indexes_bosses, arenas[i]) < 0 && System.Array.IndexOf(arena_info.indexes_bosses, arenas[j]) < 0) {
                    int t = arenas[i];
                    arenas[i] = arenas[j];
                    arenas[j] = t;
                }
            }
        }

        for (int i = 0; i < doors.Length; i++) {
            doors[i].isSolidDoor = !gm.Warps_Unlocked[i];
        }

        Transform spawn = spawns[gm.player_warp_room];
        playerObject = (GameObject)Instantiate(gm.playerPrefabs[1], spawn.position, spawn.rotation);
        arena_crate_controller controller = playerObject.GetComponent<arena_crate_controller>();
        controller.isLocal = true;
        controller.isAI = false;
        controller.SetPlayer(1);
        controller.isControllable = true;
        cam.instaMove = true;
	}

	void Update () {
        if (!adv_sel_active || Time.timeScale == 0.0f) {
            return;
        }
        if (cooldown > 0f) {
            cooldown -= Time.deltaTime;
            return;
        }
        if (Input.GetAxisRaw("Horizontal1") < 0f || Input.GetAxisRaw("Horizontal_dpad1") < 0f) {
            if (adv_selection > 0) {
                adv_selection--;
            }
            cooldown = 0.25f;
        } else if (Input.GetAxisRaw("Horizontal1") > 0f || Input.GetAxisRaw("Horizontal_dpad1") > 0f) {
            if (adv_selection < 4) {
                adv_selection++;
            }
            cooldown = 0.25f;
        } else if (Input.GetButtonDown("Jump1")) {
            // Only an item that Arena_ItemCheck reports open can be played.
            if (gm.Arena_ItemCheck(selected_arena, adv_selection)) {
                StartChallenge();
            } else {
                GetComponent<AudioSource>().clip = errorSound;
                GetComponent<AudioSource>().Play();
            }
        } else if (Input.GetButtonDown("taunt1")) {
            CloseSelection();
            gm.Remote_MenuSound_Back();
        }
	}

    /// <summary>
    /// Ids 0 to 11 move the camera: 0 orbits, 1 to 11 go to their placement, and a warp door (6
    /// to 11) also records the warp the player is in. Ids 12 and up are the arena pads in
    /// adventure order and open the challenge selection.
    /// </summary>
    public void Call_Trigger(int id) {
        if (id >= 12) {
            pad = id - 12;
            gm.arena = arenas[pad];
            selected_arena = System.Array.IndexOf(arena_info.indexes_adventure, gm.arena);
            adv_selection = 0;
            adv_sel_active = true;
            selection_objects.SetActive(true);
            playerObject.GetComponent<arena_crate_controller>().isControllable = false;
            gm.Remote_MenuSound();
            return;
        }
        cam.modeOverride = id;
        if (id > 0) {
            cam.targetOverride = cam_placements[id - 1].position;
        }
        if (id >= 6) {
            gm.player_warp_room = id - 6;
        }
    }

    /// <summary>
    /// The door of a warp that gamemodes.Warps_Unlocked still has shut refuses the player.
    /// </summary>
    public void LockedDoor(int door) {
        GetComponent<AudioSource>().clip = errorSound;
        GetComponent<AudioSource>().Play();
    }

    public void End_Trigger(int id) {
        if (adv_sel_active && id - 12 == pad) {
            CloseSelection();
        }
    }

    void CloseSelection() {
        adv_sel_active = false;
        selection_objects.SetActive(false);
        playerObject.GetComponent<arena_crate_controller>().isControllable = true;
    }

    /// <summary>
    /// Sets the arena, its mode and the challenge's rules, then loads the arena through the
    /// loading screen as the hub's menus do.
    /// </summary>
    void StartChallenge() {
        adv_sel_active = false;
        gm.Remote_MenuSound();
        gm.arena = arenas[pad];
        gm.gamemode = arena_info.gamemode_by_build_index[gm.arena];
        gm.SetChallenge(adv_selection);
        // VISCOUNT BOUT's boss slots hold character 11, as the arcade sets them before arena 34.
        if (gm.arena == 34 && gm.playerChars[1] <= 10 && gm.playerChars[2] <= 10) {
            gm.playerChars[3] = 11;
            gm.playerChars[4] = 11;
        }
        gm.LoadPrefabsIntoGamemode();
        LoadingScreenManager.LoadScene(gm.arena, gm.time_at_start, arena_info.name_by_build_index[gm.arena]);
        gm.Load_Starter();
        gm.time_at_start = System.DateTime.Now.ToString("HH:mm");
    }
}
