// Builder for build 0, MAIN HUB: the objects that the hub's scripts look up and bind, as the scene
// file would hold them (names, components and inspector references).
using UnityEngine;
using UnityEngine.UI;
using static Build;

public static class Hub
{
    public static void Register()
    {
        Engine.Register(0, "main_hub", Scene);
    }

    public static void Scene()
    {
        // Nothing keeps a reference to gui_frame, so it matters only by its name.
        Obj("gui_frame");
        // The announcer and music objects come first: their Start runs before menu_manager's,
        // which uses them (Unity's script execution order for this scene).
        GameObject announcer = Obj("announcer", null, typeof(AudioSource));
        menu_announcer ann = announcer.AddComponent<menu_announcer>();
        // title_name and end_line each hold two clips, named title0/title1 and end0/end1.
        ann.title_presents = Clip("presents"); ann.title_name = Clips("title", 2); ann.end_line = Clips("end", 2);
        ann.costume_unlcoked = Clip("costume"); ann.new_item = Clip("item"); ann.game_over = Clip("over");
        ann.congrats = Clip("congrats"); ann.new_record = Clip("record"); ann.world_record = Clip("world");

        GameObject music = Obj("music_manager");
        music_main_menu mm = music.AddComponent<music_main_menu>();
        // The music script's audio field points at the AudioSource on its own object, which is
        // added after the script itself.
        mm.audio = music.AddComponent<AudioSource>();
        // Clip lengths are in seconds: the menu, credits, win, loop and holiday tracks are a
        // minute long, the start track is five seconds and the intro is ten.
        mm.main_menu_music = Clip("main", 60f); mm.credits_music = Clip("credits", 60f); mm.arcade_win_music = Clip("arcwin", 60f);
        mm.start_track = Clip("start", 5f); mm.loop_track = Clip("loop", 60f); mm.intro_track = Clip("intro", 10f); mm.holiday_track = Clip("holiday", 60f);

        GameObject audience = Obj("menu_audience", null, typeof(AudioSource));
        main_menu_audience aud = audience.AddComponent<main_menu_audience>();
        aud.clip_claps = Clip("claps"); aud.clip_cheer = Clip("cheer"); aud.clip_boo = Clip("boo");

        GameObject mgo = Obj("menu_manager", null, typeof(AudioSource));
        menu_manager m = mgo.AddComponent<menu_manager>();
        // menu_manager is made after the music and audience objects, so their game_manager
        // references can only be set here, once it exists.
        mm.game_manager = m;
        aud.game_manager = m;
        m.announcer = announcer;
        m.menu_audience = audience;
        m.gamemode_manager_prefab = Prefabs.GamemodeManager();
        m.prefabs_players = Prefabs.Characters();
        m.diff_names = new[] { "EASY", "MEDIUM", "HARD" };
        // The six rank colours in both arrays stay at the struct default, transparent black.
        m.arc_rank_colors_top = new Color[6];
        m.arc_rank_colors_bottom = new Color[6];
        m.menuSound1 = Clip("menu1"); m.menuSound2 = Clip("menu2"); m.menuErrorSound = Clip("error");
        m.menuScrollSound = Clip("scroll"); m.menuSwitchLevelSound = Clip("switch"); m.menuLongSwitchSound = Clip("longswitch");
        m.menuRandomizerStepSound = Clip("step"); m.menuRandomizerEndSound = Clip("end"); m.menuRandomizerStartSound = Clip("rstart");
        m.podiumSpotsSounds = Clips("spot", 3);
        // Twelve icons, one slot for each of the twelve character sets that Prefabs.Characters
        // returns.
        m.character_icons = Sprites(12);

        GameObject canvas = Obj("Canvas", null, typeof(Canvas));
        Transform ui = canvas.transform;
        m.cam = Obj("Main Camera", null, typeof(Camera));
        // The MainCamera tag is what lets Camera.main return this camera.
        m.cam.tag = "MainCamera";

        m.menu_caption = Label("menu_caption", ui);
        m.menu_mainlist = Obj("menu_mainlist", ui, false);
        m.menu_items = new GameObject[10];
        m.menu_texts = new Text[10];
        // Ten menu rows, each a Text with a Gradient and a child glow whose text_script_new
        // reports back to menu_manager.
        for (int i = 0; i < 10; i++)
        {
            GameObject item = m.menu_items[i] = Obj("menu_item_" + i, ui);
            m.menu_texts[i] = item.AddComponent<Text>();
            item.AddComponent<Gradient>();
            GameObject glow = Obj("glow", item.transform);
            glow.AddComponent<Text>();
            glow.AddComponent<text_script_new>().manager = m;
            // menuItem is one-based: row 0 gets 1 and row 9 gets 10.
            glow.GetComponent<text_script_new>().menuItem = i + 1;
        }
        // With no component types given, the ten icons are empty objects named menu_icon_0 to
        // menu_icon_9.
        m.menu_icons = Many("menu_icon_", ui, 10);
        m.menu_character = Obj("menu_character", ui, false);
        m.credits = Obj("credits", ui, false);
        m.menu_intro = Intro(ui, ann, mm, m);
        m.net_menu_objects = Obj("net_menu_objects", ui, false);
        m.arena_select_objects = Obj("arena_select_objects", ui, false);
        m.tourney_select_objects = Obj("tourney_select_objects", ui, false);
        // These sets live under their hidden panels, so they show and hide with them: seven battle
        // icons and three texts here, five icons and two texts for tourneys, and four of each end
        // object.
        m.battle_screen_icons = Many("battle_icon_", m.arena_select_objects.transform, 7, typeof(SpriteRenderer));
        m.battle_screen_text = Many("battle_text_", m.arena_select_objects.transform, 3, typeof(Text), typeof(Gradient));
        m.tourney_screen_icons = Many("tourney_icon_", m.tourney_select_objects.transform, 5, typeof(SpriteRenderer));
        m.tourney_screen_text = Many("tourney_text_", m.tourney_select_objects.transform, 2, typeof(Text), typeof(Gradient));
        m.tourney_end_objects = Obj("tourney_end_objects", ui, false);
        m.tourney_end_text = Many("tourney_end_text_", m.tourney_end_objects.transform, 4, typeof(Text), typeof(Gradient));
        m.tourney_end_icons = Many("tourney_end_icon_", m.tourney_end_objects.transform, 4, typeof(SpriteRenderer));
        m.tourney_end_podiums = Many("tourney_end_podium_", m.tourney_end_objects.transform, 4, typeof(MeshRenderer), typeof(RectTransform));
        m.char_select_secret1 = Obj("char_select_secret1", ui);
        m.char_select_secret2 = Obj("char_select_secret2", ui);
        m.menu_lboard_txt = Obj("menu_lboard_txt", ui, false);
        m.menu_lboard_txt.AddComponent<Text>();
        // The leaderboard script shares its object with the Text added just before it.
        m.menu_lboard_code = m.menu_lboard_txt.AddComponent<arc_leaderboards>();
        // The snow sits at the scene root rather than under the canvas, and it starts inactive.
        m.holiday_snow = Obj("holiday_snow", null, false);
        m.menu_input_1 = Obj("menu_input_1", ui);

        m.name_input_objects = Obj("name_input_objects", ui, false);
        // The input fields sit on children of hidden containers, so they show only when their
        // container is activated.
        m.input_player1 = Obj("input_player1", m.name_input_objects.transform).AddComponent<InputField>();
        m.input_player2 = Obj("input_player2", m.name_input_objects.transform).AddComponent<InputField>();
        m.single_input_objects = Obj("single_input_objects", ui, false);
        m.input_single = Obj("input_single", m.single_input_objects.transform).AddComponent<InputField>();

        // The panels that menu_manager slides out when it leaves their menu.
        foreach (GameObject panel in new[] { m.menu_mainlist, m.menu_character, m.arena_select_objects, m.tourney_select_objects, m.credits, m.tourney_end_objects })
        {
            // Each of the six panels gets its own child object carrying the animation, all with
            // the same offset of -600 on y and a speed of 2200.
            anim_menu_rect a = Obj("panel", panel.transform, typeof(RectTransform)).AddComponent<anim_menu_rect>();
            a.offset = new Vector3(0f, -600f, 0f);
            a.speed = 2200f;
        }

        m.menu_model = Obj("menu_model", null);
        m.menu_model.AddComponent<menu_spawner_main>().gm_man = m;
        // menu_model starts with a plain Transform, so Add puts a RectTransform on it and rect
        // points at that.
        m.menu_model.GetComponent<menu_spawner_main>().rect = Add<RectTransform>(m.menu_model);
        m.main_podium = Obj("main_podium", null, typeof(MeshRenderer));
        m.main_podium.AddComponent<menu_spawner_main>().gm_man = m;
        m.main_podium.GetComponent<menu_spawner_main>().rect = Add<RectTransform>(m.main_podium);
        Obj("model", m.main_podium.transform);
        // Both menumodel scripts start disabled, so their per-frame code stays off until something
        // enables them.
        m.menu_model.AddComponent<menumodel>().enabled = false;
        m.main_podium.AddComponent<menumodel>().enabled = false;
        m.podium_bases = new GameObject[4];
        m.Selectors = new GameObject[4];
        m.costume_menus = new GameObject[4];
        for (int i = 0; i < 4; i++)
        {
            // Podium objects are named from 1, and no field keeps them.
            GameObject podium = Obj("podium_" + (i + 1), null);
            // x = -6 + 4i places the four podiums at -6, -2, 2 and 6, four apart and centred on
            // zero.
            podium.transform.position = new Vector3(-6f + 4f * i, 0f, 0f);
            m.podium_bases[i] = Obj("podium_base_" + (i + 1), null, typeof(MeshRenderer));
            GameObject sel = Obj("selector_" + (i + 1), ui);
            Obj("sprite", sel.transform, typeof(SpriteRenderer));
            selector s = sel.AddComponent<selector>();
            // The selector gets the manager's GameObject, not the menu_manager component.
            s.manager = mgo;
            // type counts from 0, whereas the costume menu's menu_type below counts from 1, so the
            // first slot has type 0 and menu_type 1.
            s.type = i;
            // Twelve spots, all left at the zero vector.
            s.spots = new Vector3[12];
            m.Selectors[i] = sel;
            GameObject cm = Obj("costume_menu_" + (i + 1), ui, false);
            cm.AddComponent<SpriteRenderer>();
            cm.AddComponent<AudioSource>();
            mini_costume_select mc = cm.AddComponent<mini_costume_select>();
            mc.menu_manager = mgo;
            mc.menu_type = i + 1;
            // Each costume menu gets its own scroll and error clips rather than sharing
            // menu_manager's.
            mc.menuScrollSound = Clip("scroll"); mc.menuErrorSound = Clip("error");
            mc.text_objects = Many("costume_text_", cm.transform, 5, typeof(Text), typeof(Gradient));
            for (int k = 0; k < 5; k++)
            {
                // Each of the five costume texts gets a glow child with mini_cs_text; its menuItem
                // counts from 0, unlike the main menu's glows.
                mini_cs_text t = Label("glow", mc.text_objects[k].transform).gameObject.AddComponent<mini_cs_text>();
                // The glow reports to its costume menu object, not to menu_manager.
                t.manager = cm;
                t.menuItem = k;
            }
            m.costume_menus[i] = cm;
        }
    }

    static GameObject Intro(Transform ui, menu_announcer ann, music_main_menu mm, menu_manager m)
    {
        // The intro starts inactive, as does its logo below.
        GameObject intro = Obj("menu_intro", ui, false);
        intro_handling h = intro.AddComponent<intro_handling>();
        h.announcer = ann;
        h.music_manager = mm;
        h.menu_manager = m;
        h.intro_logo = Obj("intro_logo", intro.transform, false);
        // The skybox is at the scene root, so deactivating the intro does not hide it.
        h.skybox = Obj("skybox", null);
        h.txt_team_t = Label("txt_team", intro.transform);
        h.txt_team_t.text = "TEAM";
        // The handler keeps the Text and its RectTransform, plus an Outline added to the same
        // object.
        h.txt_team = h.txt_team_t.rectTransform;
        h.txt_team_o = h.txt_team.gameObject.AddComponent<Outline>();
        h.txt_ntro_t = Label("txt_ntro", intro.transform);
        h.txt_ntro_t.text = "INTRO";
        h.txt_ntro = h.txt_ntro_t.rectTransform;
        h.txt_ntro_o = h.txt_ntro.gameObject.AddComponent<Outline>();
        // For PRESENTS the handler keeps only the RectTransform, with no Outline and no Text
        // reference.
        Text pres = Label("txt_pres", intro.transform);
        pres.text = "PRESENTS";
        h.txt_pres = pres.rectTransform;
        return intro;
    }
}
