/*
 * Builds the object graphs of the scenes after the hub out of named GameObjects, wiring each
 * script's fields to the objects and components it looks up. Loading sets up the loading screen
 * manager, its camera and the tutorial manager, and links them to one another. CameraRig hangs the
 * pause, fail, scoreboard and adventure-item groups under the Main Camera and returns its
 * Camera_script. WarpRoom passes its own manager object to CameraRig, then adds the camera
 * placements, spawns, doors, arena pads and selection UI whose trigger ids and indexes wr_manager
 * reads back. PausePages and Floor are helpers used here and in other scene builders.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using static Build;

/// <summary>
/// Builders for the scenes past the hub, holding the objects their scripts look up, as the scene
/// files would: the loading screen (build 1), an arena's camera rig and the warp room (build 16).
/// </summary>
public static class Rigs
{
    public static void Loading()
    {
        GameObject lm = Obj("loading_manager", null, typeof(AudioSource));
        LoadingScreenManager l = lm.AddComponent<LoadingScreenManager>();
        l.loadSceneMode = LoadSceneMode.Single;
        l.timefromText = Label("time_from", null);
        l.timetoText = Label("time_to", null);
        l.levelfromText = Label("level_from", null);
        // Both level labels get a Gradient component next to their Text, so the scene has the same
        // components the manager's labels have in the other scenes.
        l.levelfromText.gameObject.AddComponent<Gradient>();
        l.leveltoText = Label("level_to", null);
        l.leveltoText.gameObject.AddComponent<Gradient>();
        l.progressBar = Obj("progress", null).AddComponent<Image>();
        l.left_level = Obj("left_level", null).AddComponent<RawImage>();
        l.right_level = Obj("right_level", null).AddComponent<RawImage>();
        l.ann_snds = Clips("loading", 2);
        l.ann_texts = new[] { "LOADING", "GET READY" };
        l.text_loading = Label("text_loading", null);
        l.text_assist = Label("text_assist", null, false);
        l.ribbon_1 = Obj("ribbon_1", null).AddComponent<Image>();
        l.ribbon_2 = Obj("ribbon_2", null).AddComponent<Image>();
        l.ribbon_3 = Obj("ribbon_3", null).AddComponent<Image>();
        l.crate_mat = Obj("crate_mat", null, typeof(MeshRenderer));
        l.crate_maps = new Texture[] { new Texture() };
        l.boss_icons = Sprites(5);
        l.player_icons = new Image[4];
        // Four icons, indexes 0 to 3, each on its own object named by its index.
        for (int i = 0; i < 4; i++) l.player_icons[i] = Obj("player_icon_" + i, null).AddComponent<Image>();
        l.text_starring = Label("text_starring", null);
        l.assistCam = Obj("assist_cam", null).AddComponent<Camera>();
        l.assistRenderImage = Obj("assist_image", null).AddComponent<RawImage>();
        l.targetOverlay = Obj("target_overlay", null, false);
        l.wrapper = Obj("wrapper", null);

        GameObject cam = Obj("loader_cam", null, typeof(Camera), typeof(AudioSource));
        // Unity's Camera.main finds the camera tagged MainCamera, so this tag makes the loader
        // camera the scene's main camera.
        cam.tag = "MainCamera";
        loadscreen_camera lc = cam.AddComponent<loadscreen_camera>();
        // Each placement sits 100 units from cam_pos_main along its own axis, so every view is at
        // a different point.
        lc.cam_pos_left = new Vector3(-100f, 0f, 0f);
        lc.cam_pos_main = Vector3.zero;
        lc.cam_pos_right = new Vector3(100f, 0f, 0f);
        lc.cam_pos_tut_page1 = new Vector3(0f, -100f, 0f);
        lc.cam_pos_top = new Vector3(0f, 100f, 0f);
        lc.altCam = Obj("alt_cam", null).transform;
        // mainCam is the Camera on the same object as the loadscreen_camera, so both scripts drive
        // one camera.
        l.mainCam = cam.GetComponent<Camera>();

        GameObject tut = Obj("tutorial", null);
        tutorial_manager t = tut.AddComponent<tutorial_manager>();
        // The tutorial and the camera refer to each other: t.cam here and lc.tut_man below. Each
        // side needs its link set, or the calls it makes to the other have no target.
        t.cam = lc;
        t.title = Obj("tut_title", null).AddComponent<TextPic>();
        t.alt_title = Label("tut_alt_title", null);
        t.main_text = Obj("tut_text", null).AddComponent<TextPic>();
        t.text_next = Obj("tut_next", null);
        t.text_next.AddComponent<TextPic>();
        t.text_prev = Obj("tut_prev", null);
        t.text_prev.AddComponent<TextPic>();
        lc.tut_man = t;
    }

    /// <summary>The arena's Main Camera with its menus: pause, fail, scoreboard, adventure items.</summary>
    public static Camera_script CameraRig(GameObject manager)
    {
        GameObject cam = Obj("Main Camera", null, typeof(Camera), typeof(AudioSource));
        cam.tag = "MainCamera";
        cam.GetComponent<AudioSource>().clip = Clip("music", 60f);
        Camera_script c = cam.AddComponent<Camera_script>();
        // WarpRoom passes the warp_room_manager object here, and scoreboard entries below get the
        // same object as gm_manager.
        c.manager = manager;
        c.thisCamera = cam.GetComponent<Camera>();

        c.pause_objects = Obj("pause_objects", cam.transform, false);
        c.pause_objects.AddComponent<AudioSource>();
        pause_menu p = c.pause_objects.AddComponent<pause_menu>();
        p.menuScrollSound = Clip("scroll"); p.menuAcceptSound = Clip("accept"); p.menuErrorSound = Clip("error");
        // PausePages creates p.menus and the entry labels under the pause group. The pause texts
        // and score objects are added after it.
        PausePages(p, c.pause_objects.transform);
        p.texts = Many("pause_text_", c.pause_objects.transform, 6, typeof(Text));
        p.score_icons = Many("pause_score_icon_", c.pause_objects.transform, 4, typeof(SpriteRenderer), typeof(RectTransform));
        p.score_text = Many("pause_score_text_", c.pause_objects.transform, 4, typeof(Text), typeof(Gradient));
        p.score_bg = Obj("pause_score_bg", c.pause_objects.transform, typeof(SpriteRenderer), typeof(RectTransform));
        p.item_icons = Sprites(5);
        p.big_score_menu = new Sprite();
        p.score_full_transform = Add<RectTransform>(Obj("pause_score_full", c.pause_objects.transform));

        c.fail_objects = Obj("fail_objects", cam.transform, false);
        c.fail_objects.AddComponent<AudioSource>();
        fail_menu f = c.fail_objects.AddComponent<fail_menu>();
        f.menuScrollSound = Clip("scroll");
        string[] choices = { "RETRY", "EXIT" };
        // Label i pairs with menuItem i on its glow child, so item 0 is RETRY and item 1 is EXIT.
        // Each glow's fail_menu_text points back to this fail_menu.
        for (int i = 0; i < 2; i++)
        {
            Text label = Label("fail_text_" + i, c.fail_objects.transform);
            label.text = choices[i];
            fail_menu_text t = Label("glow", label.transform).gameObject.AddComponent<fail_menu_text>();
            t.manager = f;
            t.menuItem = i;
        }

        c.scoreboard_objects = Obj("scoreboard_objects", cam.transform, false);
        c.scoreboard_objects.AddComponent<AudioSource>();
        scoreboard_visual sv = c.scoreboard_objects.AddComponent<scoreboard_visual>();
        sv.roundSnd = Clip("round"); sv.itemSnd = Clip("item");
        sv.animator = Obj("scoreboard_animator", c.scoreboard_objects.transform);
        // Loops over players 1 to 4, not 0 to 3. The same number goes into the object names,
        // ScoreText.playerDisplay and player_checker.playerDisplay.
        for (int i = 1; i < 5; i++)
        {
            Obj("trophy_mini_" + i, c.scoreboard_objects.transform, typeof(MeshRenderer));
            GameObject score = Obj("scoreb_p" + i, c.scoreboard_objects.transform, typeof(Text), typeof(Outline));
            score.AddComponent<ScoreText>().playerDisplay = i;
            player_checker pc = score.AddComponent<player_checker>();
            pc.playerDisplay = i;
            pc.gm_manager = manager;
        }

        c.adv_objects = Obj("adv_objects", cam.transform);
        adv_item_manager items = c.adv_objects.AddComponent<adv_item_manager>();
        items.item_gem = Obj("item_gem", c.adv_objects.transform, false);
        items.item_crystal = Obj("item_crystal", c.adv_objects.transform, false);
        // The medal's renderer takes the bronze, silver or gold material it is won in.
        items.item_medal = Obj("item_medal", c.adv_objects.transform, false);
        // The medal object gets a MeshRenderer so that a material can be set on it.
        items.item_medal.AddComponent<MeshRenderer>();
        items.item_relic_sap = Obj("item_relic_sap", c.adv_objects.transform, false);
        items.item_relic_gold = Obj("item_relic_gold", c.adv_objects.transform, false);
        items.item_relic_plat = Obj("item_relic_plat", c.adv_objects.transform, false);
        c.force_objects = Obj("force_objects", cam.transform, false);
        return c;
    }

    /// <summary>The warp room: the manager, its camera placements, doors, pads and selection UI.</summary>
    public static void WarpRoom()
    {
        GameObject go = Obj("warp_room_manager", null, typeof(AudioSource));
        wr_manager w = go.AddComponent<wr_manager>();
        w.errorSound = Clip("locked");
        w.cam = CameraRig(go);
        // Eleven placements for trigger ids 1 to 11, which wr_manager reads at id - 1. Placement i
        // + 1 sits at x = 10(i + 1), so id 1 is at x 10 and id 11 at x 110.
        w.cam_placements = new Transform[11];
        for (int i = 0; i < 11; i++)
        {
            w.cam_placements[i] = Obj("cam_placement_" + (i + 1), null).transform;
            w.cam_placements[i].position = new Vector3(10f * (i + 1), 5f, 0f);
        }
        Floor("floor", Vector3.zero, 400f);
        // Spawn i is indexed by gamemodes.player_warp_room and sits at z = 20i.
        w.spawns = new Transform[6];
        for (int i = 0; i < 6; i++)
        {
            w.spawns[i] = Obj("spawn_" + i, null).transform;
            w.spawns[i].position = new Vector3(0f, 0f, 20f * i);
        }
        // Door i gets trigger id 6 + i, and Call_Trigger sets player_warp_room to id - 6. For
        // example, door 2 has id 8 and records warp 2, the warp of spawn 2 at the same z of 40.
        w.doors = new wr_trigger[6];
        for (int i = 0; i < 6; i++)
        {
            GameObject door = Obj("door_" + i, null, typeof(BoxCollider), typeof(AudioSource));
            door.GetComponent<BoxCollider>().isTrigger = true;
            door.transform.position = new Vector3(-20f, 1f, 20f * i);
            door.GetComponent<AudioSource>().clip = Clip("door");
            w.doors[i] = door.AddComponent<wr_trigger>();
            w.doors[i].trigger_ID = 6 + i;
            w.doors[i].man = w;
        }
        // One pad per adventure arena with trigger id 12 + i, which Call_Trigger maps back to pad
        // i. The pads sit in rows of ten: pad 13 falls in row 1, slot 3, at x 50 and z 20.
        for (int i = 0; i < arena_info.indexes_adventure.Length; i++)
        {
            GameObject padObject = Obj("pad_" + i, null, typeof(BoxCollider));
            padObject.GetComponent<BoxCollider>().isTrigger = true;
            padObject.transform.position = new Vector3(20f + 10f * (i % 10), 1f, 20f * (i / 10));
            wr_trigger pad = padObject.AddComponent<wr_trigger>();
            pad.trigger_ID = 12 + i;
            pad.man = w;
        }
        w.selection_objects = Obj("adv_selection", null, false);
        Obj("adv_level_bg", w.selection_objects.transform, typeof(SpriteRenderer)).AddComponent<adv_level_bg>().level_bg = Sprites(Prefabs.Arenas);
        adv_selector sel = Obj("adv_selector", w.selection_objects.transform).AddComponent<adv_selector>();
        sel.manager = w;
        // Five items numbered 0 to 4, the same range wr_manager keeps adv_selection in. Each item
        // gets its five materials.
        for (int i = 0; i < 5; i++)
        {
            adv_item item = Obj("adv_item_" + i, w.selection_objects.transform, typeof(MeshRenderer)).AddComponent<adv_item>();
            item.item = i;
            item.obtainableMaterial = new Material((Material)null); item.lockedMaterial = new Material((Material)null);
            item.normMaterial = new Material((Material)null); item.silverMaterial = new Material((Material)null); item.goldMaterial = new Material((Material)null);
        }
    }

    /// <summary>The pause menu's pages: the main entries and the quit page, each label with the overlay that blinks while it is selected.</summary>
    public static void PausePages(pause_menu p, Transform parent)
    {
        p.menus = Many("pause_page_", parent, 3);
        // Page 0 holds the main entries and page 1 holds the quit page. Each entry's label goes
        // under p.menus of its page index.
        string[][] entries = { new[] { "resume", "restart", "rules", "options", "quit" }, new[] { "quit", "back" } };
        for (int page = 0; page < entries.Length; page++)
            for (int i = 0; i < entries[page].Length; i++)
            {
                GameObject label = Obj("text_" + entries[page][i], p.menus[page].transform, typeof(Text), typeof(Gradient));
                // The label shows the entry in capitals, so "resume" reads RESUME.
                label.GetComponent<Text>().text = entries[page][i].ToUpper();
                pause_menu_text t = Label("glow", label.transform).gameObject.AddComponent<pause_menu_text>();
                t.manager = p;
                // menuItem is the entry's position within its own page, so quit is item 4 on page
                // 0 and item 0 on page 1.
                t.menuItem = i;
            }
    }

    /// <summary>A flat solid floor whose top is at the given point.</summary>
    public static GameObject Floor(string name, Vector3 top, float size)
    {
        GameObject f = Obj(name, null);
        f.AddComponent<BoxCollider>().size = new Vector3(size, 1f, size);
        // The box is 1 unit high and centred on the object, so lowering it by 0.5 puts its top
        // face at top. For a top at y 0, the centre is at -0.5 and the box spans -1 to 0.
        f.transform.position = top - new Vector3(0f, 0.5f, 0f);
        return f;
    }
}
