// The prefab assets the boot scene hands to the game (gamemode_manager and the characters), made
// as the editor would hold them: blank clips, sprites and materials stand in for the art.
using UnityEngine;
using UnityEngine.UI;
using static Build;

public static class Prefabs
{
    public const int Arenas = 41;

    /// <summary>The gamemode_manager prefab that menu_manager instantiates on a fresh launch.</summary>
    public static GameObject GamemodeManager()
    {
        GameObject go = Engine.Prefab("gamemode_manager");
        Add<AudioSource>(go);
        gamemodes gm = go.AddComponent<gamemodes>();
        gm.globalVoiceBanks = new VoiceBank[12];
        gm.globalCharIcons = new CharIconBank[12];
        for (int i = 0; i < 12; i++)
        {
            gm.globalVoiceBanks[i] = new VoiceBank { name = char_info.name[i] };
            foreach (System.Reflection.FieldInfo f in typeof(VoiceBank).GetFields())
                // The mode announcements: one for each pair of characters a reroll can land on.
                if (f.FieldType == typeof(AudioClip[])) f.SetValue(gm.globalVoiceBanks[i], Clips(f.Name, f.Name.EndsWith("SpawnMode") ? 6 : 2));
            gm.globalCharIcons[i] = new CharIconBank { name = char_info.name[i], icons = Sprites(2) };
        }
        AnnouncerBank ann = new AnnouncerBank();
        Engine.FillSerialized(ann, 0);
        ann.ann_character = new AnnouncerCharacter[12];
        for (int i = 0; i < 12; i++) ann.ann_character[i] = new AnnouncerCharacter { name = char_info.name[i], line = Clips("ann", 5) };
        ann.ann_fail = Clips("fail", 2); ann.ann_win_one = Clips("win", 2); ann.ann_team = Clips("team", 2); ann.ann_time_out = Clips("timeout", 2);
        ann.ann_win = Clip("win"); ann.ann_tie = Clip("tie"); ann.ann_go = Clip("go"); ann.ann_you = Clip("you");
        ann.ann_1 = Clip("1"); ann.ann_2 = Clip("2"); ann.ann_3 = Clip("3"); ann.ann_perfect_win = Clip("perfect");
        gm.globalAnnouncerBank = ann;
        gm.globalArenaIcons = new ArenaIconBank[Arenas];
        gm.globalArenaColorTop = new Color[Arenas];
        gm.globalArenaColorBottom = new Color[Arenas];
        for (int i = 0; i < Arenas; i++)
        {
            gm.globalArenaIcons[i] = new ArenaIconBank { name = arena_info.name_by_build_index[i], icons = Sprites(4) };
            gm.globalArenaColorTop[i] = Color.yellow;
            gm.globalArenaColorBottom[i] = Color.red;
        }
        gm.globalArenaRandomIcons = Sprites(12);
        gm.Cosmetics = new CosmeticItem[60];
        GameObject blank = Engine.Prefab("cosmetic");
        for (int i = 0; i < gm.Cosmetics.Length; i++)
        {
            gm.Cosmetics[i] = new CosmeticItem { name = "ITEM " + i };
            for (int c = 0; c < 12; c++) { gm.Cosmetics[i].prefab[c] = blank; gm.Cosmetics[i].transform[c] = new CosmeticItem.ItemTransform(); }
        }
        gm.failSound = Clip("fail"); gm.menuAcceptSound = Clip("accept"); gm.menuBackSound = Clip("back"); gm.menuNextSound = Clip("next");
        gm.medal_bronze = new Material((Material)null); gm.medal_silver = new Material((Material)null); gm.medal_gold = new Material((Material)null);

        gm.canvas = Obj("canvas", go.transform, false);
        gm.canvas.AddComponent<RawImage>();
        gm.canvas_overlay = Obj("canvas_overlay", go.transform).AddComponent<RawImage>();
        gm.canvas_overlay.material = new Material((Material)null);
        gm.canvas_overlay.material.SetFloat("_Cutoff", -0.25f);
        gm.popup_canvas = Obj("popup_canvas", go.transform);
        gm.popup_canvas.AddComponent<Canvas>();
        gm.popup_prefab = Popup();
        gm.popup_icons = Sprites(30);
        return go;
    }

    static GameObject Popup()
    {
        GameObject p = Engine.Prefab("popup");
        popup_script s = p.AddComponent<popup_script>();
        s.rect = Add<RectTransform>(p);
        s.text_main = Label("text_main", p.transform);
        GameObject icon = Obj("icon_main", p.transform);
        s.icon_main = icon.AddComponent<Image>();
        icon.AddComponent<Canvas>();
        return p;
    }

    /// <summary>The twelve characters' prefab sets; each mode's array holds one prefab per costume.</summary>
    public static Prefabs_Chars[] Characters()
    {
        Prefabs_Chars[] all = new Prefabs_Chars[12];
        for (int c = 0; c < 12; c++)
        {
            all[c] = new Prefabs_Chars { name = char_info.name[c] };
            Engine.FillSerialized(all[c], 0);
            all[c].prefab_crate = new GameObject[5];
            for (int k = 0; k < 5; k++) all[c].prefab_crate[k] = CrateFighter(char_info.name[c] + "_" + k, c + 1, k);
            all[c].prefab_balls = Mode<arena_balls_controller, arena_balls_ai>(c, "balls");
            all[c].prefab_polar = Mode<arena_polar_controller, arena_polar_ai>(c, "polar");
            foreach (GameObject p in all[c].prefab_polar)
            {
                p.GetComponent<arena_polar_controller>().robo_rocket = null;
                global::Arenas.Bear(p);
            }
            all[c].prefab_pogo = Mode<arena_pogo_controller, arena_pogo_ai>(c, "pogo");
            all[c].prefab_rave = Mode<arena_rave_controller, arena_rave_ai>(c, "rave");
            // No arena of the tank and dash modes is in the build: their slots keep the crate fighters.
            all[c].prefab_tank = all[c].prefab_dash = all[c].prefab_crate;
        }
        return all;
    }

    /// <summary>A mode's fighter of one character, one per costume, with that mode's controller and CPU script.</summary>
    static GameObject[] Mode<TController, TAi>(int c, string mode) where TController : MonoBehaviour where TAi : MonoBehaviour
    {
        GameObject[] p = new GameObject[5];
        for (int k = 0; k < 5; k++) p[k] = global::Arenas.Fighter<TController, TAi>(char_info.name[c] + "_" + mode + "_" + k, c + 1, k);
        return p;
    }

    /// <summary>Blank placeholder clips for each animation and sound a script holds.</summary>
    public static void Fill(object script)
    {
        foreach (System.Reflection.FieldInfo f in script.GetType().GetFields())
        {
            if (f.FieldType == typeof(AnimationClip) && f.GetValue(script) == null) f.SetValue(script, new AnimationClip { name = f.Name });
            if (f.FieldType == typeof(AudioClip) && f.GetValue(script) == null) f.SetValue(script, Clip(f.Name));
        }
    }

    /// <summary>A crate-arena fighter as the menus and the crate arenas use it.</summary>
    static readonly string[] bones = { "Bip001 R Forearm", "Bip001 R Hand", "Bip001 L Forearm", "Bip001 L Hand", "Bip001 Head", "Head",
        "RH2", "RH2_1", "RH3", "LH2", "LH2_1", "LH3", "HD2", "HD2_1" };

    /// <summary>A fighter's body as every mode's prefab has it: controller, sound, animation, shadow and mesh.</summary>
    public static GameObject Body(string name)
    {
        GameObject p = Engine.Prefab(name);
        p.tag = "Player";
        p.AddComponent<CharacterController>();
        p.AddComponent<AudioSource>();
        p.AddComponent<Animation>();
        GameObject shadow = Obj("playershadow", p.transform);
        shadow.AddComponent<Projector>().material = new Material((Material)null);
        shadow.AddComponent<player_shadow>().textures = new Texture[] { new Texture(), new Texture(), new Texture(), new Texture(), new Texture() };
        Obj("mesh", p.transform).AddComponent<SkinnedMeshRenderer>();
        return p;
    }

    public static GameObject CrateFighter(string name, int character, int costume)
    {
        GameObject p = Body(name);
        arena_crate_controller cont = p.AddComponent<arena_crate_controller>();
        cont.Char = character;
        cont.Costume = costume;
        // The push a spin or strike gives a crate, per character as Awake sets it when the assistant rerolls.
        cont.AttackForce = character == 2 || character == 6 ? 2800 : character == 5 || character == 10 ? 2600 : character == 11 ? 3000 : 3200;
        cont.voice = Obj("voice", p.transform).AddComponent<AudioSource>();
        foreach (string b in bones) Obj(b, p.transform);
        cont.malletPrefab = Engine.Prefab("mallet");
        cont.shieldPrefab = Engine.Prefab("shield");
        cont.shieldPrefab.AddComponent<shield_script>();
        cont.angelPrefab = global::Arenas.Angel();
        cont.pulsePrefab = global::Arenas.Ring("pulse");
        if (character == 7 || character == 8 || character == 12)
        {
            // The punching characters' fist and the arm that stretches out to it; the assistant can play as either.
            cont.fist = Obj("fist", p.transform, typeof(MeshRenderer), typeof(CapsuleCollider));
            fist_col f = cont.fist.AddComponent<fist_col>();
            f.col = cont.fist.GetComponent<CapsuleCollider>();
            f.col.isTrigger = true;
            f.sourcePlayer = p;
            f.playerTransform = p.transform;
            cont.fist.SetActive(false);
            cont.arm_extension = Obj("arm_extension", p.transform, typeof(MeshRenderer));
            cont.arm_extension.SetActive(false);
        }
        Fill(cont);
        p.GetComponent<Animation>().clip = cont.idleAnimation;
        p.AddComponent<arena_crate_ai>();
        p.AddComponent<podium_model>();
        return p;
    }
}
