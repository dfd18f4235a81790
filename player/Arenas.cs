using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using static Build;

/// <summary>
/// The arena scenes and the other scenes past the hub, registered under their build indexes: the
/// objects each round manager looks up, its prefabs with blank art.
/// </summary>
public static class Arenas
{
    /// <summary>Registers a builder for every build index past the hub that the game loads (1 to 39).</summary>
    public static void Register()
    {
        Engine.Register(1, "loading", Rigs.Loading);
        int[] crate = { 3, 2, 4, 5, 6 };
        for (int t = 0; t < crate.Length; t++) { int type = t; Engine.Register(crate[t], "crate", () => Crate(type)); }
        int[] balls = { 7, 8, 9, 10, 13 };
        for (int t = 0; t < balls.Length; t++) { int type = t; Engine.Register(balls[t], "balls", () => Balls(type)); }
        Engine.Register(11, "boss_papu", () => Papu());
        Engine.Register(12, "boss_oxide", () => Oxide());
        Engine.Register(14, "ring", () => RingDing());
        Engine.Register(15, "mallet", () => Mallet(false));
        Engine.Register(16, "warp_room", Rigs.WarpRoom);
        for (int t = 0; t < 5; t++) { int type = t; Engine.Register(17 + t, "polar", () => Polar(type)); }
        Engine.Register(22, "boss_bearminator", () => Bearminator());
        for (int t = 0; t < 5; t++) { int type = t; Engine.Register(23 + t, "pogo", () => Pogo(type)); }
        Engine.Register(28, "arcade_hub", () => ArcadeHub());
        for (int t = 0; t < 5; t++) { int type = t; Engine.Register(29 + t, "rave", () => Rave(type)); }
        Engine.Register(34, "boss_viscount", () => Viscount());
        Engine.Register(35, "dragon", () => Dragon(false));
        Engine.Register(36, "joust", () => Dragon(true));
        Engine.Register(37, "knight", () => Mallet(true));
        Engine.Register(38, "cutscene", () => Cutscene());
        Engine.Register(39, "royale", () => Royale());
    }

    /// <summary>
    /// Gives a script the blank art a scene holds for it: clips, textures, materials and sprites,
    /// and an empty prefab for each prefab field left unset (explosions carry explosion_script).
    /// </summary>
    public static void Art(object script)
    {
        Prefabs.Fill(script);
        foreach (FieldInfo f in script.GetType().GetFields())
        {
            if (f.GetValue(script) != null && !(f.GetValue(script) is Array a && a.Length == 0)) continue;
            Type t = f.FieldType;
            if (t == typeof(AudioClip[])) f.SetValue(script, Clips(f.Name, 5));
            else if (t == typeof(Texture) || t == typeof(Texture2D)) f.SetValue(script, new Texture2D(1, 1));
            else if (t == typeof(Texture[])) f.SetValue(script, new Texture[] { new Texture(), new Texture(), new Texture() });
            else if (t == typeof(Material)) f.SetValue(script, new Material((Material)null));
            else if (t == typeof(Sprite)) f.SetValue(script, new Sprite());
            else if (t == typeof(Sprite[])) f.SetValue(script, Sprites(12));
            else if (t == typeof(GameObject) && f.Name.ToLower().Contains("expl")) f.SetValue(script, Explosion(f.Name));
            else if (t == typeof(GameObject) && (f.Name.ToLower().Contains("score_pop") || f.Name.ToLower().Contains("scorepop") || f.Name == "scorePrefab")) f.SetValue(script, ScorePop());
            else if (t == typeof(GameObject) && f.Name.ToLower().Contains("prefab") && (f.Name.Contains("shield") || f.Name.Contains("magnet"))) f.SetValue(script, Glued(f.Name));
            else if (t == typeof(GameObject) && f.Name == "angelPrefab") f.SetValue(script, Angel());
            else if (t == typeof(GameObject) && f.Name == "pulsePrefab") f.SetValue(script, Pulse());
            else if (t == typeof(GameObject) && f.Name == "ballPrefab") f.SetValue(script, Ball());
            else if (t == typeof(GameObject) && f.Name.ToLower().Contains("prefab")) f.SetValue(script, Engine.Prefab(f.Name));
            else if (t == typeof(GameObject) && script is Component c) f.SetValue(script, Obj(f.Name, c.transform, typeof(MeshRenderer)));
            else if (typeof(Component).IsAssignableFrom(t) && script is Component own && own.GetComponent(t) != null) f.SetValue(script, own.GetComponent(t));
            else if (typeof(Component).IsAssignableFrom(t) && !t.IsAbstract && t.Assembly == typeof(Component).Assembly && script is Component holder) f.SetValue(script, Obj(f.Name, holder.transform).AddComponent(t));
        }
    }

    /// <summary>The pickups that power-up crates release, named as the fighters' code compares them.</summary>
    public static GameObject[] Powerups()
    {
        return new[] { "powerup_rocket", "powerup_weight", "powerup_shoes", "powerup_ring", "powerup_aku", "powerup_glove", "powerup_slomo" }.Select(Powerup).ToArray();
    }

    /// <summary>The shoes, rocket and ring that the POGO and JAM boards hand out, in the order their code picks them.</summary>
    static GameObject[] BoardPowerups() { return new[] { Powerup("powerup_shoes"), Powerup("powerup_rocket"), Powerup("powerup_ring") }; }

    /// <summary>A pickup with what it deploys: rockets (the ring pickup's are rings) and the big weight.</summary>
    public static GameObject Powerup(string kind)
    {
        GameObject p = Prefab<powerup_pickup>(kind, "wumpa");
        powerup_pickup pk = p.GetComponent<powerup_pickup>();
        pk.isHoover = kind == "powerup_hoover";
        pk.rocketPrefab = kind == "powerup_ring" ? Ring("ring") : Rocket();
        pk.bigweightPrefab = Engine.Prefab("weight");
        pk.bigweightPrefab.AddComponent<MeshRenderer>();
        pk.bigweightPrefab.AddComponent<AudioSource>();
        Art(pk.bigweightPrefab.AddComponent<weight_deployed>());
        return p;
    }

    static GameObject Rocket()
    {
        GameObject r = Engine.Prefab("rocket");
        r.AddComponent<MeshRenderer>();
        r.AddComponent<Rigidbody>().isKinematic = true;
        Rocket(r);
        return r;
    }

    /// <summary>Makes the object a rocket: its sound, trigger, script and laser, the laser off.</summary>
    static rocket_deployed Rocket(GameObject r)
    {
        r.AddComponent<AudioSource>();
        r.AddComponent<CapsuleCollider>().isTrigger = true;
        rocket_deployed d = r.AddComponent<rocket_deployed>();
        d.lifeTimer = 3f;
        Art(d);
        d.laser.SetActive(false);
        return d;
    }

    /// <summary>A ring that spreads out from its source; its "ring_visual" grows until the ring ends.</summary>
    public static GameObject Ring(string name)
    {
        GameObject r = Engine.Prefab(name);
        r.AddComponent<AudioSource>();
        r.AddComponent<SphereCollider>().isTrigger = true;
        r.AddComponent<Rigidbody>().isKinematic = true;
        Prefabs.Fill(r.AddComponent<ring_deployed>());
        Obj("ring_visual", r.transform, typeof(MeshRenderer)).AddComponent<ring_visual>();
        return r;
    }

    static GameObject Glued(string name)
    {
        GameObject p = Engine.Prefab(name);
        p.AddComponent<MeshRenderer>();
        p.AddComponent<SphereCollider>().isTrigger = true;
        p.AddComponent<AudioSource>();
        Art(p.AddComponent<glue_script>());
        return p;
    }

    static GameObject ScorePop()
    {
        GameObject p = Engine.Prefab("score_pop");
        p.AddComponent<TextMesh>();
        p.AddComponent<MeshRenderer>();
        Art(p.AddComponent<score_pop>());
        return p;
    }

    static GameObject Explosion(string name)
    {
        GameObject p = Engine.Prefab(name);
        p.AddComponent<AudioSource>();
        p.AddComponent<SphereCollider>().isTrigger = true;
        explosion_script e = p.AddComponent<explosion_script>();
        e.gibs = Obj("gibs", p.transform, typeof(ParticleSystem), typeof(ParticleSystemRenderer));
        e.smoke = Obj("smoke", p.transform, typeof(SpriteRenderer));
        e.smoke1 = Obj("smoke1", p.transform, typeof(SpriteRenderer));
        Art(e);
        return p;
    }

    /// <summary>A prefab with the usual physical parts and the script, its art filled.</summary>
    public static GameObject Prefab<T>(string name, string tag) where T : MonoBehaviour
    {
        GameObject p = Engine.Prefab(name);
        p.tag = tag;
        p.AddComponent<MeshRenderer>();
        if (typeof(T) == typeof(wumpa_pickup)) p.AddComponent<SphereCollider>().isTrigger = true;
        else if (typeof(T) == typeof(ball_behaviour)) { p.AddComponent<SphereCollider>(); p.AddComponent<TrailRenderer>(); }
        else if (typeof(T) == typeof(powerup_pickup)) { p.AddComponent<CapsuleCollider>().isTrigger = true; Obj("shadow", p.transform, typeof(Projector)); }
        else p.AddComponent<BoxCollider>();
        // A pickup drops to the floor by its own script.
        p.AddComponent<Rigidbody>().useGravity = typeof(T) != typeof(powerup_pickup);
        p.AddComponent<AudioSource>();
        p.AddComponent<NetworkView>();
        Art(p.AddComponent<T>());
        return p;
    }

    /// <summary>A grid of floor tiles tagged "Floor", 5 units each, tops at height 0.</summary>
    public static void FloorGrid(int n)
    {
        for (int x = 0; x < n; x++)
            for (int z = 0; z < n; z++)
            {
                GameObject tile = Rigs.Floor("floor_" + x + "_" + z, new Vector3((x - n / 2f + 0.5f) * 5f, 0f, (z - n / 2f + 0.5f) * 5f), 5f);
                tile.tag = "Floor";
                tile.GetComponent<BoxCollider>().size = new Vector3(1f, 1f, 1f);
                tile.transform.localScale = new Vector3(5f, 1f, 5f);
            }
    }

    public static void Spawns(string prefix, float spread)
    {
        Vector3[] at = { new Vector3(-spread, 1f, -spread), new Vector3(spread, 1f, spread), new Vector3(-spread, 1f, spread), new Vector3(spread, 1f, -spread) };
        for (int i = 0; i < 4; i++) Obj(prefix + (i + 1), null).transform.position = at[i];
    }

    public static GameObject Timer()
    {
        GameObject t = Obj("gui_time", null, typeof(Text), typeof(Outline), typeof(AudioSource));
        Art(t.AddComponent<game_timer_new>());
        return t;
    }

    /// <summary>The 3, 2, 1 and GO models, then the FAIL model.</summary>
    public static GameObject[] Countdown(bool royale = false)
    {
        GameObject[] c = Many("countdown_", null, 5);
        for (int i = 0; i < 4; i++)
            if (royale) c[i].AddComponent<countdown_model_royale>(); else c[i].AddComponent<countdown_model>();
        if (royale) c[4].AddComponent<countdown_fail_royale>(); else c[4].AddComponent<countdown_fail_model>();
        return c;
    }

    /// <summary>The floor, the spawns, the clock, the death plane and the camera rig of an arena.</summary>
    static void Stage(GameObject manager)
    {
        FloorGrid(8);
        Spawns("charspawn", 10f);
        Timer();
        Rigs.Floor("Death_plane", new Vector3(0f, -30f, 0f), 400f);
        Hud(manager, Rigs.CameraRig(manager).transform);
    }

    /// <summary>
    /// The arena's HUD on its camera: each player's icon, and the life bar where the manager is one
    /// that the bar reads; the modifier or goal rows; the arcade timer.
    /// </summary>
    static void Hud(GameObject manager, Transform cam)
    {
        int bar = manager.GetComponent<round_behaviour>() ? 2 : manager.GetComponent<round_manager_polar>() ? 3 : manager.GetComponent<round_manager_royale>() ? 5 : 0;
        // OXIDE RIDE's manager has players 1 and 2 only (2 in a team battle); the boss has its own bar.
        int icons = manager.GetComponent<game_manager_boss_oxide>() ? 2 : 4;
        for (int i = 1; i <= icons; i++)
        {
            Obj("hudicon_" + i, cam, typeof(SpriteRenderer)).AddComponent<hudicon_sprites>().playerDisplay = i;
            if (bar == 0) continue;
            lifebar_stuff_sprites l = Obj("lifebar_" + i, cam, typeof(SpriteRenderer)).AddComponent<lifebar_stuff_sprites>();
            l.playerDisplay = i;
            l.hudType = bar;
        }
        for (int i = 1; i <= 6; i++) Obj("arc_mod_text_" + i, cam, typeof(Text), typeof(Gradient)).AddComponent<arc_mod_text>().count_ID = i;
        Art(Obj("gui_arcade_timer", cam, typeof(Text), typeof(Gradient), typeof(AudioSource)).AddComponent<arc_timer>());
    }

    /// <summary>BASH: round_behaviour on game_manager with its crates, wumpa and the camera rig.</summary>
    public static round_behaviour Crate(int arenaType = 0)
    {
        GameObject go = Obj("game_manager", null, typeof(AudioSource));
        round_behaviour r = go.AddComponent<round_behaviour>();
        r.ArenaType = arenaType;
        r.crate_norm_prefab = Prefab<crate_behaviour>("crate_basic", "crate");
        r.crate_TNT_prefab = Prefab<crate_TNT_script>("crate_TNT", "crate");
        r.crate_nitro_prefab = Prefab<crate_nitro_script>("crate_nitro", "crate");
        r.crate_powerup_prefab = PowerupCrate();
        r.prefab_wumpa = Prefab<wumpa_pickup>("wumpa", "wumpa");
        r.prefab_wumpa_gold = Prefab<wumpa_pickup>("wumpa_gold", "wumpa");
        r.countdown_objects = Countdown();
        Art(r);
        r.maxBoxes = 6; r.maxBasicBoxes = 3; r.maxTNTBoxes = 2; r.maxNitroBoxes = 1;
        Stage(go);
        if (arenaType == 0) NitroLauncher();
        if (arenaType == 1)
            foreach (GameObject tile in GameObject.FindGameObjectsWithTag("Floor"))
            {
                tile.name = "floor_metal_test";
                tile.AddComponent<floor_script>();
            }
        if (arenaType == 2) Penguin();
        if (arenaType == 3) Factory();
        if (arenaType == 4) Obj("lava", null, typeof(MeshRenderer)).AddComponent<ashbash_lava>().transform.position = new Vector3(0f, -20f, 0f);
        return r;
    }

    static GameObject PowerupCrate()
    {
        GameObject c = Prefab<crate_powerup>("crate_powerup", "crate");
        c.GetComponent<crate_powerup>().powerup_prefabs = Powerups();
        return c;
    }

    /// <summary>The fighter's angel that rises when it is out.</summary>
    public static GameObject Angel()
    {
        GameObject a = Engine.Prefab("angel");
        a.AddComponent<AudioSource>();
        Art(a.AddComponent<angel_script>());
        return a;
    }

    /// <summary>JUNGLE BASH's idol, which lobs nitro crates in its challenge and with NITRO LAUNCH.</summary>
    static void NitroLauncher()
    {
        GameObject n = Obj("nitro_launcher", null, typeof(AudioSource));
        n.transform.position = new Vector3(0f, 1f, 24f);
        nitro_launcher l = n.AddComponent<nitro_launcher>();
        l.crate_prefab = Prefab<crate_nitro_script>("crate_nitro", "crate");
        Art(l);
    }

    /// <summary>FACTORY BASH: the two belts over the floor, the warning lights, the middle of the floor that opens, and Pinstripe.</summary>
    static void Factory()
    {
        gimmick_manager g = Obj("gimmick_manager", null, typeof(AudioSource)).AddComponent<gimmick_manager>();
        GameObject[] belts = new GameObject[2];
        for (int i = 0; i < 2; i++)
        {
            belts[i] = Obj("conveyor", null, typeof(BoxCollider), typeof(MeshRenderer));
            belts[i].tag = "Floor";
            belts[i].transform.position = new Vector3(0f, -0.45f, i == 0 ? -12.5f : 12.5f);
            belts[i].transform.localScale = new Vector3(40f, 1f, 5f);
            belts[i].AddComponent<conveyor_script>().direction = i == 0 ? "up" : "down";
        }
        g.factory_conveyor1 = belts[0];
        g.factory_conveyor2 = belts[1];
        g.factory_warning_lights = Many("warning_light_", g.transform, 2, typeof(MeshRenderer));
        g.factory_platforms = new[] { "floor_3_3", "floor_3_4", "floor_4_3", "floor_4_4" }.Select(GameObject.Find).ToArray();
        Art(g);
        GameObject pin = Obj("pinstripe_target", null, typeof(AudioSource), typeof(Projector), typeof(SphereCollider));
        pin.GetComponent<SphereCollider>().isTrigger = true;
        Art(pin.AddComponent<pinstripe_manager>());
    }

    /// <summary>A HUD score text per player on the arena's camera, of the given counter script.</summary>
    static void Counters<T>(string name, Action<T, int> player) where T : MonoBehaviour
    {
        Transform cam = GameObject.Find("Main Camera").transform;
        for (int i = 1; i <= 4; i++) player(Obj(name + i, cam, typeof(Text), typeof(Gradient), typeof(Outline)).AddComponent<T>(), i);
    }

    /// <summary>RING DING: the spinning ring the fighters ride, its balloons and crate spawns, each player's count.</summary>
    public static round_manager_ring RingDing()
    {
        round_manager_ring r = Family<round_manager_ring>("round_manager_ring");
        GameObject ring = Obj("ring", null, typeof(AudioSource));
        Art(ring.AddComponent<ring_spinner>());
        GameObject floor = Obj("ring_visual", ring.transform, typeof(BoxCollider), typeof(MeshRenderer));
        floor.tag = "Floor";
        floor.transform.position = new Vector3(0f, -0.4f, 0f);
        floor.GetComponent<BoxCollider>().size = new Vector3(30f, 1f, 30f);
        r.level_base = ring;
        r.level_boxspawn = Many("boxspawn_", ring.transform, 5).Select(b => b.transform).ToArray();
        for (int i = 1; i < 5; i++) r.level_boxspawn[i].position = Goal(i) * 0.5f;
        Obj("sound_balloons", null, typeof(AudioSource));
        // The hoover pulls in its holder's balloons round the ring: RING DING's crates alone hold it.
        crate_powerup crates = r.cratePrefab.GetComponent<crate_powerup>();
        crates.powerup_prefabs = crates.powerup_prefabs.Concat(new[] { Powerup("powerup_hoover") }).ToArray();
        Counters<ring_score_counter>("ring_score_", (c, i) => c.display_player = i);
        return r;
    }

    /// <summary>DRAGON DROP and JOUST DESSERTS: the turning target, the scoring zone's two materials, each player's count.</summary>
    public static round_manager_dragon Dragon(bool joust)
    {
        GameObject rotator = Obj("dd_target_rotator", null);
        GameObject target = Obj("dd_target", rotator.transform, typeof(MeshRenderer));
        target.transform.localPosition = new Vector3(0f, 1f, 12f);
        GameObject zone = Obj("dd_zone", null, typeof(MeshRenderer));
        zone.GetComponent<MeshRenderer>().materials = new[] { new Material((Material)null), new Material((Material)null) };
        round_manager_dragon r = Family<round_manager_dragon>("round_manager_dragon");
        r.isJoust = joust;
        r.dd_target_rotator = rotator.transform;
        r.dd_target = target.transform;
        r.dd_zone_rend = zone.GetComponent<MeshRenderer>();
        Counters<dragon_score_count>("dragon_score_", (c, i) => c.display_player = i);
        return r;
    }

    /// <summary>MALLET MASH and FIGHT KNIGHT: the mallet round with each player's count.</summary>
    public static round_manager_mallet Mallet(bool knight)
    {
        round_manager_mallet r = Family<round_manager_mallet>("round_manager_mallet");
        r.isKnight = knight;
        Counters<mallet_score_counter>("mallet_score_", (c, i) => c.display_player = i);
        return r;
    }

    /// <summary>SNOW BASH's penguin, asleep at its spot until a hit wakes it; its spinning model hurts.</summary>
    static void Penguin()
    {
        GameObject p = Obj("penguin", null, typeof(AudioSource), typeof(CapsuleCollider), typeof(MeshRenderer));
        p.tag = "Player";
        p.AddComponent<Rigidbody>().useGravity = false;
        penguin_script s = p.AddComponent<penguin_script>();
        Art(s);
        foreach (GameObject model in new[] { s.idle_model1, s.idle_model2, s.spin_model }) model.transform.localPosition = new Vector3(0f, 4f, 0f);
        s.col.height = 10f;
        s.spin_model.AddComponent<CapsuleCollider>();
        s.spin_model.AddComponent<penguin_col>().col = s.spin_model.GetComponent<CapsuleCollider>();
    }

    static GameObject[] Icons(string name, Transform parent, int n)
    {
        GameObject[] icons = Many(name, parent, n, typeof(RawImage));
        foreach (GameObject i in icons) Obj("mark", i.transform);
        return icons;
    }

    /// <summary>The arcade hub (build 28): arc_manager on arcade_manager, its plan's icons and texts, the
    /// arcade loading screen and the leaderboard text.</summary>
    public static arc_manager ArcadeHub()
    {
        Rigs.Loading();
        LoadingScreenManager l = GameObject.Find("loading_manager").GetComponent<LoadingScreenManager>();
        l.isArcade = true;
        l.loadSceneMode = UnityEngine.SceneManagement.LoadSceneMode.Additive;
        loadscreen_camera lc = GameObject.Find("loader_cam").GetComponent<loadscreen_camera>();
        lc.isArcade = true;
        lc.arc_bottom = Add<RectTransform>(Obj("arc_bottom", null));
        lc.arc_top = Add<RectTransform>(Obj("arc_top", null));

        GameObject go = Obj("arcade_manager", null, typeof(AudioSource));
        arc_manager a = go.AddComponent<arc_manager>();
        a.cameraControl = lc;
        a.tut_man = GameObject.Find("tutorial").GetComponent<tutorial_manager>();
        a.arc_randomizer_interaction_text = Obj("arc_interaction", go.transform, typeof(TextPic));
        Obj("arc_menu_control", a.arc_randomizer_interaction_text.transform, typeof(TextPic)).AddComponent<arc_menu_control>().game_manager = go;
        a.arc_text_interact = a.arc_randomizer_interaction_text.GetComponent<TextPic>();
        a.arc_randomizer_selection_frame = Obj("arc_frame", go.transform, typeof(SpriteRenderer));
        a.arc_randomizer_selection_frame.AddComponent<arc_levelselect_flicker>().menu_manager = a;
        a.arc_splits_left = Many("split_left_", go.transform, 8);
        a.arc_splits_right = Many("split_right_", go.transform, 8);
        a.arc_level_icons_solo = Icons("icon_solo_", go.transform, 2);
        a.arc_level_icons_left = Icons("icon_left_", go.transform, 8);
        a.arc_level_icons_right = Icons("icon_right_", go.transform, 8);
        a.arc_level_icons_center = Icons("icon_center_", go.transform, 8);
        a.arc_texts = new Text[10];
        for (int i = 0; i < 10; i++)
        {
            GameObject t = Obj("arc_text_" + i, go.transform, typeof(TextPic), typeof(Gradient));
            a.arc_texts[i] = t.GetComponent<TextPic>();
            if (i == 3 || i == 4 || i == 8 || i == 9)
            {
                arc_text_randomizer r = t.AddComponent<arc_text_randomizer>();
                r.game_manager = a;
                r.content_type = i == 3 ? 0 : i == 4 ? 1 : i - 6;
            }
        }
        a.character_icons = new Image[4];
        a.character_icon_rect = new RectTransform[4];
        for (int i = 0; i < 4; i++)
        {
            a.character_icons[i] = Obj("char_icon_" + i, go.transform).AddComponent<Image>();
            a.character_icon_rect[i] = a.character_icons[i].rectTransform;
        }
        a.arc_rank_colors_top = new Color[10];
        a.arc_rank_colors_bottom = new Color[10];
        a.arc_rank_materials = new Material[10];
        a.arc_rank_gem_materials = new Material[10];
        for (int i = 0; i < 10; i++) { a.arc_rank_materials[i] = new Material((Material)null); a.arc_rank_gem_materials[i] = new Material((Material)null); }
        a.announcer = Obj("announcer", null, typeof(AudioSource)).GetComponent<AudioSource>();
        Prefabs.Fill(a.announcer.gameObject.AddComponent<menu_announcer>());
        a.arc_relic = Obj("arc_relic", go.transform, typeof(MeshRenderer));
        a.arc_randomizer_lb_group = Obj("arc_lb_group", go.transform, false);
        Obj("arcade_lb_text", a.arc_randomizer_lb_group.transform, typeof(Text)).AddComponent<arc_leaderboards>();
        Art(a);
        Label("arc_caption_level", go.transform).gameObject.AddComponent<arc_caption>().content_type = 0;
        Label("arc_caption_time", go.transform).gameObject.AddComponent<arc_caption>().content_type = 1;
        // The arcade hub keeps its objects under "wrapper": arc_manager clears any other root but the
        // gamemode_manager, which outlives scene loads and stays out of the wrapper.
        Transform wrapper = GameObject.Find("wrapper").transform;
        foreach (Transform t in UnityEngine.Object.FindObjectsOfType<Transform>())
            if (t.parent == null && t != wrapper && t.name != "gamemode_manager") t.SetParent(wrapper, true);
        return a;
    }

    /// <summary>The cutscene viewer's scene (build 38): its manager and camera with the pause page.</summary>
    public static cutscene_manager Cutscene()
    {
        GameObject go = Obj("cutscene_manager", null);
        cutscene_manager m = go.AddComponent<cutscene_manager>();
        Art(m);
        m.cs_flashback_video.clip = new UnityEngine.Video.VideoClip { length = 43.0 };
        GameObject cam = Obj("Main Camera", null, typeof(Camera), typeof(AudioSource));
        cam.tag = "MainCamera";
        cutscene_camera c = cam.AddComponent<cutscene_camera>();
        c.manager = m;
        c.pause_object = Obj("pause_objects", cam.transform, false);
        c.pause_object.AddComponent<AudioSource>();
        pause_menu p = c.pause_object.AddComponent<pause_menu>();
        p.is_cutscene = true;
        p.cs_manager = m;
        Rigs.PausePages(p, c.pause_object.transform);
        Art(p);
        Art(c);
        return m;
    }

    /// <summary>
    /// An arena of the crate family around the given round manager: its prefabs and art, the
    /// countdown, the floor, the spawns, the clock, the death plane and the camera rig.
    /// </summary>
    public static T Family<T>(string managerName) where T : MonoBehaviour
    {
        GameObject go = Obj(managerName, null, typeof(AudioSource));
        T r = go.AddComponent<T>();
        FieldInfo mods = typeof(T).GetField("Arc_Mods");
        if (mods != null && ((string[])mods.GetValue(r)).Length == 0) mods.SetValue(r, new string[6]);
        FieldInfo countdown = typeof(T).GetField("countdown_objects");
        if (countdown != null) countdown.SetValue(r, Countdown(typeof(T) == typeof(round_manager_royale)));
        foreach (FieldInfo f in typeof(T).GetFields())
        {
            if (f.FieldType != typeof(GameObject) || f.GetValue(r) != null) continue;
            string n = f.Name.ToLower();
            if (n.Contains("crate") && n.Contains("tnt")) f.SetValue(r, Prefab<crate_TNT_script>("crate_TNT", "crate"));
            else if (n.Contains("crate") && n.Contains("nitro")) f.SetValue(r, Prefab<crate_nitro_script>("crate_nitro", "crate"));
            else if (n.Contains("crate") && n.Contains("power") || n == "crateprefab") f.SetValue(r, PowerupCrate());
            else if (n.Contains("crate")) f.SetValue(r, Prefab<crate_behaviour>("crate_basic", "crate"));
            else if (n.Contains("mush")) f.SetValue(r, Prefab<mush_object>("mush", "wumpa"));
            else if (n.Contains("jewel")) f.SetValue(r, Prefab<powerup_pickup>("powerup_jewel", "wumpa"));
            else if (n.Contains("pulse")) f.SetValue(r, Ring("pulse"));
            else if (n.Contains("balloon")) { GameObject b = Prefab<wumpa_pickup>("balloon", "wumpa"); b.GetComponent<wumpa_pickup>().isBalloon = true; f.SetValue(r, b); }
            else if (n.Contains("wumpa")) f.SetValue(r, Prefab<wumpa_pickup>(f.Name, "wumpa"));
        }
        Art(r);
        Stage(go);
        return r;
    }

    /// <summary>A polar fighter's rideable bear, with the "attach" point and the centre its rig rides on.</summary>
    public static void Bear(GameObject fighter)
    {
        arena_polar_controller c = fighter.GetComponent<arena_polar_controller>();
        c.rig = Obj("rig", fighter.transform).transform;
        c.rig_holder = Obj("rig_holder", fighter.transform).transform;
        GameObject bear = Obj("bear", fighter.transform, typeof(BoxCollider), typeof(AudioSource), typeof(MeshRenderer));
        bear.GetComponent<BoxCollider>().enabled = false;
        bear_script b = bear.AddComponent<bear_script>();
        Obj("attach", bear.transform).transform.localPosition = new Vector3(0f, 1f, 0f);
        b.center = Obj("center", bear.transform).transform;
        Art(b);
        c.bear = bear;
        c.bear_solo = b;
    }

    /// <summary>A fighter prefab of another mode: its controller and CPU script with their parts and art.</summary>
    public static GameObject Fighter<TController, TAi>(string name, int character, int costume = 0) where TController : MonoBehaviour where TAi : MonoBehaviour
    {
        GameObject p = Prefabs.Body(name);
        p.AddComponent<NetworkView>();
        TController c = p.AddComponent<TController>();
        typeof(TController).GetField("Char").SetValue(c, character);
        typeof(TController).GetField("Costume").SetValue(c, costume);
        foreach (FieldInfo f in typeof(TController).GetFields())
            if (f.FieldType == typeof(GameObject) && f.GetValue(c) == null && (f.Name.StartsWith("ship") || f.Name == "shield"))
            {
                GameObject part = Obj(f.Name, p.transform, typeof(MeshRenderer), typeof(Animation));
                f.SetValue(c, part);
            }
        Art(c);
        Art(p.AddComponent<TAi>());
        return p;
    }

    static GameObject Ball() { return Prefab<ball_behaviour>("ball", "ball"); }

    /// <summary>A balls fighter's kick: the pulse that spreads from it and strikes the balls it meets.</summary>
    static GameObject Pulse()
    {
        GameObject p = Engine.Prefab("pulse");
        p.tag = "explosion";
        p.AddComponent<SphereCollider>().isTrigger = true;
        p.AddComponent<MeshRenderer>();
        Art(p.AddComponent<pulse_script>());
        return p;
    }

    /// <summary>The HUD's health bar of each player and of the boss (slot 3).</summary>
    static void BossBars<T>(Action<T, int> slot) where T : MonoBehaviour
    {
        Transform cam = GameObject.Find("Main Camera").transform;
        for (int i = 1; i <= 3; i++) slot(Obj("lifebar_boss_" + i, cam, typeof(SpriteRenderer), typeof(RectTransform)).AddComponent<T>(), i);
    }

    /// <summary>BALLISTIX: round_manager_balls, the four goals and arrows, the ball spawns.</summary>
    public static round_manager_balls Balls(int arenaType = 0)
    {
        round_manager_balls r = Family<round_manager_balls>("round_manager_balls");
        r.ArenaType = arenaType;
        r.ball_prefab = r.ballPrefab;
        // Spawn n launches its balls at goal n + 1.
        r.ball_spawns = Many("ball_spawn_", null, 4);
        float[] toGoal = { 180f, 0f, 270f, 90f };
        for (int i = 0; i < 4; i++) r.ball_spawns[i].transform.rotation = Quaternion.Euler(0f, toGoal[i], 0f);
        r.barriers = new GameObject[4];
        for (int i = 1; i <= 4; i++)
        {
            GameObject goal = Obj("goal_" + i, null, typeof(BoxCollider), typeof(AudioSource));
            goal.tag = "trigger1";
            goal.GetComponent<BoxCollider>().isTrigger = true;
            goal.transform.position = Goal(i);
            goal.transform.localScale = i < 3 ? new Vector3(30f, 2f, 1f) : new Vector3(1f, 2f, 30f);
            goal_behaviour g = goal.AddComponent<goal_behaviour>();
            g.goal_owner = i;
            // The goal's electric barrier, which the round manager also raises and drops.
            g.goal_barrier = r.barriers[i - 1] = Obj("barrier", goal.transform, typeof(MeshRenderer), typeof(AudioSource), typeof(BoxCollider));
            g.goal_barrier.AddComponent<elec_behaviour>();
            // On the arena's side of the goal: a ball bounces off it (trigger2) before it reaches the goal.
            g.goal_barrier.tag = "trigger2";
            g.goal_barrier.transform.position = Goal(i) * 0.9f;
            g.goal_barrier.SetActive(false);
            Art(g);
            Art(Obj("arrow_" + i, null, typeof(MeshRenderer)).AddComponent<crashballs_arrow>());
        }
        Walls();
        Counters<arena_balls_score_count>("balls_score_", (c, i) => c.display_player = i);
        if (arenaType == 2 || arenaType == 3)
        {
            // N. BALLISM's N.Gin, who sweeps the middle and fires from a fifth spawn; SEWER BALL's
            // floor, whose eels stun.
            gimmick_manager g = Obj("gimmick_manager", null, typeof(AudioSource)).AddComponent<gimmick_manager>();
            g.round_manager = r.gameObject;
            g.floor_obj = Obj("floor_obj", null, typeof(MeshRenderer));
            if (arenaType == 2)
            {
                g.bumper = Obj("nb_middle", null, typeof(AudioSource), typeof(MeshRenderer));
                Art(g.bumper.AddComponent<nb_middle>());
                g.bumper.GetComponent<nb_middle>().manager = r.gameObject;
                g.bumper.SetActive(false);
                GameObject middle = Obj("ball_spawn_middle", null);
                middle.transform.position = new Vector3(0f, 0f, 5f);
                r.ball_spawns = r.ball_spawns.Concat(new[] { middle }).ToArray();
            }
            Art(g);
        }
        return r;
    }

    /// <summary>The walls tagged "Walls" behind the four sides, that the balls bounce off.</summary>
    static void Walls()
    {
        for (int i = 1; i <= 4; i++)
        {
            GameObject wall = Obj("wall_" + i, null, typeof(BoxCollider));
            wall.tag = "Walls";
            wall.transform.position = Goal(i) * 1.1f;
            wall.transform.localScale = i < 3 ? new Vector3(48f, 4f, 1f) : new Vector3(1f, 4f, 48f);
        }
    }

    /// <summary>Where goal n stands: a side of the stage each.</summary>
    static Vector3 Goal(int n) { return new[] { new Vector3(0f, 1f, -20f), new Vector3(0f, 1f, 20f), new Vector3(-20f, 1f, 0f), new Vector3(20f, 1f, 0f) }[n - 1]; }

    /// <summary>POLAR PANIC: round_manager_polar on its ice floor over the water (trigger1), with the mask.</summary>
    public static round_manager_polar Polar(int arenaType = 0)
    {
        round_manager_polar r = Family<round_manager_polar>("round_manager_polar");
        // The ice: the floor's tiles under one object, which the mask shrinks, tilts or melts.
        GameObject ice = Obj("ice", null, typeof(MeshRenderer));
        ice.transform.localScale = new Vector3(40f, 1f, 40f);
        foreach (GameObject tile in GameObject.FindGameObjectsWithTag("Floor")) tile.transform.SetParent(ice.transform, true);
        r.arena_floor = ice;
        r.TiltingArena = arenaType == 1;
        r.WindyArena = arenaType == 3;
        r.SplittingArena = arenaType == 4;
        r.prefab_bomb = Powerup("powerup_bomb");
        r.arena_walls = Many("arena_wall_", null, 4, typeof(BoxCollider));
        GameObject mask = Obj("mask", null, typeof(AudioSource), typeof(MeshRenderer));
        mask_script m = mask.AddComponent<mask_script>();
        m.type = arenaType;
        m.floor = ice;
        m.powerup_prefabs = new[] { Powerup("powerup_weight"), Powerup("powerup_lightning") };
        m.laser = Obj("laser", mask.transform, typeof(MeshRenderer), typeof(BoxCollider), typeof(AudioSource));
        m.laser.GetComponent<BoxCollider>().isTrigger = true;
        m.laser.AddComponent<laser_trigger>().mask = m;
        m.laser.SetActive(false);
        if (arenaType == 0)
        {
            m.earth_walls = Many("earth_wall_", null, 4, typeof(AudioSource), typeof(MeshRenderer), typeof(BoxCollider));
            foreach (GameObject wall in m.earth_walls) wall.SetActive(false);
        }
        if (arenaType == 1) ice.AddComponent<tilting_floor>();
        if (arenaType == 2)
        {
            m.melt_material = ice.GetComponent<MeshRenderer>();
            m.melt_material.materials = new[] { new Material((Material)null), new Material((Material)null) };
        }
        if (arenaType == 4)
        {
            r.assist_floors = m.assist_floors = Many("assist_floor_", ice.transform, 4, typeof(BoxCollider));
            foreach (GameObject f in r.assist_floors) f.tag = "Floor";
        }
        Art(m);
        r.arena_mask = mask;
        GameObject water = Obj("water", null);
        water.tag = "trigger1";
        BoxCollider w = water.AddComponent<BoxCollider>();
        w.isTrigger = true;
        w.size = new Vector3(400f, 1f, 400f);
        water.transform.position = new Vector3(0f, -6f, 0f);
        return r;
    }

    /// <summary>Tile i of a 10 by 10 board, 5 units a tile. Row 0 is the far side (+z), as forward lowers
    /// the row. The stage's floor under the inner 8 by 8 tiles is their solid top, half a unit below
    /// them, where a fighter made at a tile's position + 0.5 up stands.</summary>
    static GameObject BoardTile(int i)
    {
        GameObject t = Obj("tile_" + i, null, typeof(MeshRenderer), typeof(AudioSource));
        t.tag = "Floor";
        t.transform.position = new Vector3((i % 10 - 4.5f) * 5f, 0.5f, (4.5f - i / 10) * 5f);
        t.transform.localScale = new Vector3(5f, 1f, 5f);
        return t;
    }

    /// <summary>The inner 8 by 8 tiles are the board; the outer ring is blocked.</summary>
    static bool Inner(int i) { return i / 10 > 0 && i / 10 < 9 && i % 10 > 0 && i % 10 < 9; }

    static Transform[] BoardSpawns()
    {
        Transform[] spawns = new Transform[5];
        for (int i = 1; i <= 4; i++) spawns[i] = GameObject.Find("charspawn" + i).transform;
        spawns[0] = spawns[1];
        return spawns;
    }

    /// <summary>POGO: round_manager_pogo with its 8 by 8 tiles, spawns and box spawns.</summary>
    public static round_manager_pogo Pogo(int arenaType = 0)
    {
        round_manager_pogo r = Family<round_manager_pogo>("round_manager_pogo");
        r.arenaType = arenaType;
        r.ripper_roo = null;
        r.tile_gogo_dir = Enumerable.Range(0, 16).Select(i => new Texture()).ToArray();
        // An 8 by 8 board inside a ring of blocked tiles, as the painting rules need every
        // painted tile to have four neighbours. The board's 64 tiles come first, then the ring
        // in order around it, which POGO-A-GOGO's border turns.
        int[] ring = Enumerable.Range(0, 10).Concat(Enumerable.Range(1, 9).Select(i => i * 10 + 9))
            .Concat(Enumerable.Range(0, 9).Select(i => 98 - i)).Concat(Enumerable.Range(1, 8).Select(i => (9 - i) * 10)).ToArray();
        int[] order = Enumerable.Range(0, 100).Where(Inner).Concat(ring).ToArray();
        r.tiles = new Pogo_Tile[100];
        for (int k = 0; k < 100; k++)
        {
            int i = order[k];
            GameObject t = BoardTile(i);
            t.AddComponent<pogo_dynamic_tile>().pogoManager = r;
            r.tiles[k] = new Pogo_Tile { obj = t, transform = t.transform, renderer = t.GetComponent<MeshRenderer>(), row = i / 10, col = i % 10, accessible = Inner(i) };
        }
        r.borderChain = Enumerable.Range(64, 36).ToArray();
        r.borderSounds = r.GetComponent<AudioSource>();
        r.spawns = BoardSpawns();
        r.level_boxspawn = Many("boxspawn_", null, 4).Select(g => g.transform).ToArray();
        r.powerupPrefabs = BoardPowerups();
        r.arrowPrefabs = new[] { Prefab<arrow_script>("arrow", "trigger1") };
        Counters<arena_pogo_score_count>("pogo_score_", (c, i) => c.display_player = i);
        if (arenaType == 1)
        {
            GameObject roo = UnityEngine.Object.Instantiate(Fighter<arena_pogo_controller, arena_pogo_ai>("ripper_roo", 1), Vector3.zero, Quaternion.identity);
            roo.name = "ripper_roo";
            roo.GetComponent<arena_pogo_controller>().isRipperRoo = true;
            roo.GetComponent<arena_pogo_controller>().isAI = true;
            roo.GetComponent<arena_pogo_controller>().pogoManager = r;
            roo.GetComponent<arena_pogo_ai>().isRipperRoo = true;
            roo.GetComponent<arena_pogo_ai>().pogoManager = r;
            // Ripper Roo holds his rocket launcher for good.
            GameObject bazooka = UnityEngine.Object.Instantiate(Powerup("powerup_rocket"), roo.transform);
            bazooka.GetComponent<powerup_pickup>().fell = true;
            bazooka.GetComponent<powerup_pickup>().isForever = true;
            roo.GetComponent<arena_pogo_controller>().powerup_type = bazooka.name;
            r.ripper_roo = roo;
        }
        if (arenaType == 2)
        {
            r.padlockPrefab = Prefab<powerup_pickup>("padlock", "wumpa");
            r.padlockPrefab.GetComponent<powerup_pickup>().isPadlock = true;
        }
        if (arenaType == 4) r.blackout_aud = Obj("blackout", null, typeof(AudioSource)).GetComponent<AudioSource>();
        return r;
    }

    /// <summary>JAM: round_manager_rave with its tiles, and rave_music on the Main Camera taking the beat from its track.</summary>
    public static round_manager_rave Rave(int arenaType = 0)
    {
        round_manager_rave r = Family<round_manager_rave>("round_manager_rave");
        r.arenaType = arenaType;
        r.boss_healthbar_1 = null;
        // The Viscount's announcer is VISCOUNT BOUT's alone.
        r.visc_ann = null;
        r.tiles = new Rave_Tile[100];
        for (int i = 0; i < 100; i++)
        {
            GameObject t = BoardTile(i);
            rave_dynamic_tile dyn = t.AddComponent<rave_dynamic_tile>();
            dyn.raveManager = r;
            Art(dyn);
            r.tiles[i] = new Rave_Tile { obj = t, transform = t.transform, renderer = t.GetComponent<MeshRenderer>(), dyn = dyn, row = i / 10, col = i % 10, accessible = Inner(i) };
        }
        r.spawns = BoardSpawns();
        r.powerupPrefabs = BoardPowerups();
        r.arrowPrefabs = new[] { Prefab<arrow_script>("arrow", "Untagged") };
        Counters<arena_rave_score_count>("rave_score_", (c, i) => c.display_player = i);
        GameObject cam = GameObject.Find("Main Camera");
        rave_music m = cam.AddComponent<rave_music>();
        m.source = cam.GetComponent<AudioSource>();
        m.track = Clip("jam_" + arenaType, 240f);
        m.intro_track = Clip("intro", 12f);
        m.ending_track = Clip("ending", 10f);
        r.raveMusic = m;
        return r;
    }

    /// <summary>OXIDE RIDE: game_manager_boss_oxide with the boss (a balls fighter), his and the players' goals, the rocket towers.</summary>
    public static game_manager_boss_oxide Oxide()
    {
        game_manager_boss_oxide r = Family<game_manager_boss_oxide>("game_manager_boss_oxide");
        r.ball_prefab = r.ballPrefab;
        // The spawns launch at the players' goal and at Oxide's in turn.
        r.ball_spawns = Many("ball_spawn_", null, 4);
        for (int i = 0; i < 4; i++) r.ball_spawns[i].transform.rotation = Quaternion.Euler(0f, i % 2 == 0 ? 180f : 0f, 0f);
        r.barriers = Many("barrier_", null, 4, typeof(MeshRenderer), typeof(BoxCollider));
        r.spawns = new[] { GameObject.Find("charspawn1").transform, GameObject.Find("charspawn1").transform, GameObject.Find("charspawn2").transform };
        GameObject boss = UnityEngine.Object.Instantiate(Fighter<arena_balls_controller, arena_balls_ai>("oxide", 12), new Vector3(0f, 1f, 20f), Quaternion.identity);
        boss.name = "oxide";
        // Not tagged "Player": a new round destroys those and keeps the boss.
        boss.tag = "Untagged";
        boss.GetComponent<arena_balls_controller>().isAI = true;
        Art(boss.AddComponent<oxide_object>());
        r.bossObject = r.bossObject_phase1 = boss;
        r.bossCont = boss.GetComponent<arena_balls_controller>();
        GameObject rocket = Engine.Prefab("rocket_oxide");
        rocket.AddComponent<AudioSource>();
        rocket.AddComponent<CapsuleCollider>().isTrigger = true;
        rocket.AddComponent<Rigidbody>().isKinematic = true;
        rocket_oxide ro = rocket.AddComponent<rocket_oxide>();
        ro.lifeTimer = 5f;
        Art(ro);
        r.launchers = new GameObject[2];
        for (int i = 0; i < 2; i++)
        {
            r.launchers[i] = Obj("launcher_" + i, null, typeof(AudioSource));
            // Outside the side walls and above them, so the rocket that waits under a tower is out of the fighters' way.
            r.launchers[i].transform.position = new Vector3(i == 0 ? -26f : 26f, 6f, 0f);
            rocket_tower t = r.launchers[i].AddComponent<rocket_tower>();
            t.manager = r.gameObject;
            t.rocket_prefab = rocket;
            Art(t);
        }
        foreach (bool owner in new[] { true, false })
        {
            GameObject goal = Obj(owner ? "goal_player" : "goal_oxide", null, typeof(BoxCollider), typeof(AudioSource));
            goal.tag = "trigger1";
            goal.GetComponent<BoxCollider>().isTrigger = true;
            goal.transform.position = Goal(owner ? 1 : 2);
            goal.transform.localScale = new Vector3(10f, 2f, 1f);
            goal.AddComponent<goal_oxide>().owner_player = owner;
        }
        Walls();
        BossBars<lifebar_boss_oxide>((b, i) => b.playerDisplay = i);
        Obj("oxide_score", GameObject.Find("Main Camera").transform, typeof(Text), typeof(Gradient), typeof(Outline)).AddComponent<oxide_score_count>();
        return r;
    }

    /// <summary>BEARMINATOR RISE: the boss manager with both phases and their hitboxes, over the ice.</summary>
    public static round_manager_boss_bearminator Bearminator()
    {
        // The sub patrols the water behind the ice and fires its robots over it. It starts before
        // the manager, which sends it back to where its Start found it.
        GameObject boss = Obj("bearminator", null, typeof(AudioSource));
        boss.transform.position = new Vector3(0f, 0f, 45f);
        bearm_object b = boss.AddComponent<bearm_object>();
        round_manager_boss_bearminator r = Family<round_manager_boss_bearminator>("round_manager_boss_bearminator");
        b.manager = r;
        Art(b);
        GameObject boss2 = Obj("bearminator_phase2", null, typeof(AudioSource));
        boss2.transform.position = new Vector3(0f, -10f, 30f);
        boss2.transform.rotation = Quaternion.Euler(0f, 180f, 0f);
        bearm_phase2_object b2 = boss2.AddComponent<bearm_phase2_object>();
        b2.manager = r;
        b2.cannons = Many("cannon_", boss2.transform, 3, typeof(AudioSource));
        for (int i = 0; i < 3; i++) b2.cannons[i].transform.localPosition = new Vector3(10f * (i - 1), 0f, 0f);
        Art(b2);
        r.boss = boss;
        r.boss_phase2 = boss2;
        r.robo_polar_prefab = Fighter<arena_polar_controller, arena_polar_ai>("robo_polar", -1);
        Bear(r.robo_polar_prefab);
        // A rocket flies along its up: the robot's lies along its facing.
        GameObject carried = r.robo_polar_prefab.GetComponent<arena_polar_controller>().robo_rocket;
        carried.transform.localRotation = Quaternion.Euler(90f, 0f, 0f);
        carried.AddComponent<Rigidbody>().isKinematic = true;
        Rocket(carried).deployed = false;
        r.prefab_tnt = Prefab<bearm_tnt_rigid>("tnt", "crate");
        BossBars<lifebar_boss_bear>((bar, i) => bar.playerDisplay = i);
        Obj("bearm_score", GameObject.Find("Main Camera").transform, typeof(Text), typeof(Gradient), typeof(Outline)).AddComponent<bearm_score_count>();
        r.boss_hitbox = Obj("hitbox", boss.transform, typeof(BoxCollider));
        r.boss_hitbox.transform.localScale = new Vector3(8f, 8f, 4f);
        r.boss_hitbox.tag = "trigger1";
        r.boss_hitbox.AddComponent<bearm_hitbox>().boss = b;
        r.boss_phase2_hitbox = Obj("hitbox_phase2", null, typeof(BoxCollider));
        r.boss_phase2_hitbox.transform.position = boss2.transform.position;
        r.boss_phase2_hitbox.transform.localScale = r.boss_hitbox.transform.localScale;
        r.boss_phase2_hitbox.tag = "trigger1";
        r.boss_phase2_hitbox.AddComponent<bearm_hitbox>().boss_phase2 = b2;
        b2.hitbox = r.boss_phase2_hitbox;
        boss2.SetActive(false);
        r.boss_phase2_hitbox.SetActive(false);
        r.water_renderer = Obj("water", null).AddComponent<MeshRenderer>();
        r.arena_floor = GameObject.Find("floor_0_0");
        return r;
    }

    /// <summary>PAPU PUMMEL: game_manager_boss with Papu, his shield and totem, the flipping floor columns and the summon spawns.</summary>
    public static game_manager_boss Papu()
    {
        game_manager_boss r = Family<game_manager_boss>("game_manager_boss");
        foreach (GameObject tile in GameObject.FindGameObjectsWithTag("Floor")) FloorPiece(tile);
        r.prefab_summoned_crash = Prefabs.CrateFighter("summoned_crash", 1, 0);
        GameObject papu = Obj("papu", null, typeof(AudioSource), typeof(BoxCollider));
        papu.GetComponent<BoxCollider>().isTrigger = true;
        boss_papu_object b = papu.AddComponent<boss_papu_object>();
        b.game_manager = r;
        b.shieldObject = Obj("shield", papu.transform, typeof(MeshRenderer));
        b.totemObject = Obj("totem", null, typeof(MeshRenderer), typeof(AudioSource));
        Art(b.totemObject.AddComponent<papu_totem_object>());
        floor_script[][] columns = new floor_script[7][];
        for (int c = 0; c < 7; c++)
        {
            columns[c] = new floor_script[7];
            for (int i = 0; i < 7; i++)
            {
                GameObject tile = Obj("papu_floor_" + c + "_" + i, null, typeof(BoxCollider));
                tile.tag = "Floor";
                columns[c][i] = FloorPiece(tile);
            }
        }
        b.column_1 = columns[0]; b.column_2 = columns[1]; b.column_3 = columns[2]; b.column_4 = columns[3];
        b.column_5 = columns[4]; b.column_6 = columns[5]; b.column_7 = columns[6];
        b.summon_spawns = Many("summon_", null, 4).Select(g => g.transform).ToArray();
        b.summon_encore = Many("encore_", null, 4).Select(g => g.transform).ToArray();
        Art(b);
        r.bossObject = b;
        BossBars<lifebar_player_boss>((bar, i) => { bar.playerDisplay = i; bar.hudType = 2; });
        Obj("papu_score", GameObject.Find("Main Camera").transform, typeof(Text), typeof(Gradient), typeof(Outline)).AddComponent<papu_score_count>();
        return r;
    }

    /// <summary>A piece of PAPU PUMMEL's floor that flips and sounds.</summary>
    static floor_script FloorPiece(GameObject tile)
    {
        floor_script f = tile.AddComponent<floor_script>();
        f.aud = tile.AddComponent<AudioSource>();
        f.rend = tile.AddComponent<MeshRenderer>();
        Art(f);
        return f;
    }

    /// <summary>BASH ROYALE: round_manager_royale with its rank and fighters-left texts, its clock and gravity.</summary>
    public static round_manager_royale Royale()
    {
        round_manager_royale r = Family<round_manager_royale>("round_manager_royale");
        // The fighters spawn up to 118 units out from the centre, all over the stage.
        Rigs.Floor("royale_floor", Vector3.zero, 240f).tag = "Floor";
        r.gui_rank_txt = Many("rank_", null, 4, typeof(Text)).Select(g => g.GetComponent<Text>()).ToArray();
        r.gui_left_txt = Label("left", null);
        r.game_timer = GameObject.Find("gui_time").GetComponent<game_timer_new>();
        r.grav_set = Obj("gravity", null).AddComponent<gravity_setter>();
        // A camera per human player (the rig's follows player 0; those past the player count turn
        // themselves off), and the listener between them.
        Transform[] cams = new Transform[4];
        cams[0] = GameObject.Find("Main Camera").transform;
        for (int i = 1; i < 4; i++)
        {
            GameObject cam = Obj("Camera_p" + (i + 1), null, typeof(Camera));
            Camera_script c = cam.AddComponent<Camera_script>();
            c.manager = r.gameObject;
            c.thisCamera = cam.GetComponent<Camera>();
            c.playerFollowing = i;
            cams[i] = cam.transform;
        }
        split_listener l = Obj("listener", null, typeof(AudioListener)).AddComponent<split_listener>();
        l.Cam1 = cams[0]; l.Cam2 = cams[1]; l.Cam3 = cams[2]; l.Cam4 = cams[3];
        return r;
    }

    /// <summary>VISCOUNT BOUT: the jam in boss mode on its own track, with the Viscount's health bar.</summary>
    public static round_manager_rave Viscount()
    {
        round_manager_rave r = Rave(5);
        r.BossMode = true;
        r.visc_ann = Obj("visc_ann", null, typeof(AudioSource)).GetComponent<AudioSource>();
        r.boss_healthbar_1 = Obj("boss_healthbar", null);
        viscount_healthbars bar = r.boss_healthbar_1.AddComponent<viscount_healthbars>();
        bar.rave_manager = r;
        bar.playerDisplay = 3;
        Art(bar);
        return r;
    }
}
