/*
 * Persists a profile's settings and unlocks with BinaryFormatter to profile_<n>.sav in the saves
 * folder under Application.dataPath. Options_Saver copies options_manager's static fields into one
 * OptionSlot, puts it in the shared savedOptions list, writes the list, then saves items through
 * item_info; Options_Loader reads the list back, copies slot 0 into options_manager, then loads
 * items. savedOptions is only a staging area that both wrappers clear after use. Delete_Options
 * removes a profile's files.
 */
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public static class option_saveload
{
    /// <summary>
    /// Staging list shared by every method here; it must be empty before Options_Saver runs, or the
    /// older slot stays at index 0 and is the one Options_Loader later reads.
    /// </summary>
    public static List<OptionSlot> savedOptions = new List<OptionSlot>();

    /// <summary>
    /// Writes whatever savedOptions holds. File.Create overwrites an existing file for the profile
    /// and throws if the saves folder does not exist.
    /// </summary>
    public static void Save_Options(int profile)
    {
        BinaryFormatter bf = new BinaryFormatter();

        FileStream saveFile = File.Create(Application.dataPath + "/saves/profile_" + profile + ".sav");

        bf.Serialize(saveFile, savedOptions);

        saveFile.Close();
    }

    /// <summary>
    /// Returns false and leaves savedOptions untouched when the file is missing; on success the
    /// list is replaced, not merged. A present file that cannot be deserialized as
    /// List&lt;OptionSlot&gt; throws instead of returning false.
    /// </summary>
    public static bool Load_Options(int profile)
    {
        if (File.Exists(Application.dataPath + "/saves/profile_" + profile + ".sav"))
        {
            BinaryFormatter bf = new BinaryFormatter();

            FileStream loadFile = File.Open(Application.dataPath + "/saves/profile_" + profile + ".sav", FileMode.Open);

            savedOptions = (List<OptionSlot>)bf.Deserialize(loadFile);

            loadFile.Close();

            return true;
        }
        else
            return false;
    }
    /// <summary>
    /// The adventure and inventory files are removed only when the profile file exists; with no
    /// profile file nothing is deleted and the result is false. Example: profile 2 deletes
    /// profile_2.sav, then adventure_2.sav and inventory_2.sav if present.
    /// </summary>
    public static bool Delete_Options(int profile)
    {
        if (File.Exists(Application.dataPath + "/saves/profile_" + profile + ".sav"))
        {
            File.Delete(Application.dataPath + "/saves/profile_" + profile + ".sav");
            if (File.Exists(Application.dataPath + "/saves/adventure_" + profile + ".sav"))
                File.Delete(Application.dataPath + "/saves/adventure_" + profile + ".sav");
            if (File.Exists(Application.dataPath + "/saves/inventory_" + profile + ".sav"))
                File.Delete(Application.dataPath + "/saves/inventory_" + profile + ".sav");
            return true;
        }
        else
            return false;
    }

    /// <summary>
    /// Loads the file for options_manager.profile_ID; the result reports only whether that file
    /// existed. The loaded list must hold at least one slot, since slot 0 is read without a check.
    /// </summary>
    public static bool Options_Loader()
    {
        bool b = Load_Options(options_manager.profile_ID);

        if (b)
        {
            options_manager.username = savedOptions[0].username;
            options_manager.username_player2 = savedOptions[0].username_player2;
            // Arrays keep the lengths stored in the file.
            options_manager.costumes = savedOptions[0].costumes;
            options_manager.costumes_unlocked = savedOptions[0].costumes_unlocked;
            options_manager.arcade_records = savedOptions[0].arcade_records;
            options_manager.arcade_record_level = savedOptions[0].arcade_record_level;
            options_manager.arcade_record_level_coop = savedOptions[0].arcade_record_level_coop;
            options_manager.pref_chars = savedOptions[0].pref_chars;
            // Each saved colour is a float[4] in r, g, b, a order, the order Options_Saver writes;
            // player colours use indices 1 to 4, and index 0 is not touched.
            options_manager.playerColors[1] = new Color(savedOptions[0].playercolor1[0], savedOptions[0].playercolor1[1], savedOptions[0].playercolor1[2], savedOptions[0].playercolor1[3]);
            options_manager.playerColors[2] = new Color(savedOptions[0].playercolor2[0], savedOptions[0].playercolor2[1], savedOptions[0].playercolor2[2], savedOptions[0].playercolor2[3]);
            options_manager.playerColors[3] = new Color(savedOptions[0].playercolor3[0], savedOptions[0].playercolor3[1], savedOptions[0].playercolor3[2], savedOptions[0].playercolor3[3]);
            options_manager.playerColors[4] = new Color(savedOptions[0].playercolor4[0], savedOptions[0].playercolor4[1], savedOptions[0].playercolor4[2], savedOptions[0].playercolor4[3]);
            // Volumes are restored as saved, with no range check here.
            options_manager.masterVolume = savedOptions[0].masterVolume;
            options_manager.musicVolume = savedOptions[0].musicVolume;
            options_manager.sfxVolume = savedOptions[0].sfxVolume;
            options_manager.voiceVolume = savedOptions[0].voiceVolume;
            options_manager.announcerVolume = savedOptions[0].announcerVolume;
            options_manager.outlinesMode = savedOptions[0].outlinesMode;
            options_manager.tutorialsEnabled = savedOptions[0].tutorialsEnabled;
            options_manager.holidayMode = savedOptions[0].holidayMode;
            options_manager.modsUnlocked_crate = savedOptions[0].modsUnlocked_crate;
            options_manager.modsUnlocked_balls = savedOptions[0].modsUnlocked_balls;
            options_manager.modsUnlocked_pogo = savedOptions[0].modsUnlocked_pogo;
            options_manager.modsUnlocked_polar = savedOptions[0].modsUnlocked_polar;
            options_manager.modsUnlocked_rave = savedOptions[0].modsUnlocked_rave;
            options_manager.modsUnlocked_tank = savedOptions[0].modsUnlocked_tank;
            options_manager.modsUnlocked_dash = savedOptions[0].modsUnlocked_dash;
            options_manager.modsUnlocked_medieval = savedOptions[0].modsUnlocked_medieval;
            options_manager.modsUnlocked_crate_crystal = savedOptions[0].modsUnlocked_crate_crystal;
            options_manager.modsUnlocked_balls_crystal = savedOptions[0].modsUnlocked_balls_crystal;
            options_manager.modsUnlocked_pogo_crystal = savedOptions[0].modsUnlocked_pogo_crystal;
            options_manager.modsUnlocked_polar_crystal = savedOptions[0].modsUnlocked_polar_crystal;
            options_manager.modsUnlocked_rave_crystal = savedOptions[0].modsUnlocked_rave_crystal;
            options_manager.modsUnlocked_tank_crystal = savedOptions[0].modsUnlocked_tank_crystal;
            options_manager.modsUnlocked_dash_crystal = savedOptions[0].modsUnlocked_dash_crystal;
            options_manager.modsUnlocked_medieval_crystal = savedOptions[0].modsUnlocked_medieval_crystal;
            options_manager.secretChar_1_unlocked = savedOptions[0].secretChar_1_unlocked;
            options_manager.secretChar_2_unlocked = savedOptions[0].secretChar_2_unlocked;
            options_manager.playTime = savedOptions[0].playTime;
            // Empties the staging list so a later save starts from no slots.
            savedOptions.Clear();

            // Items are loaded only when the profile file was found.
            item_info.Load_Items(options_manager.profile_ID);

            return true;

        }
        else
        {
            return false;
        }
    }

    /// <summary>
    /// Gathers the current options_manager values into one slot, writes it for
    /// options_manager.profile_ID, then saves items for the same profile.
    /// </summary>
    public static void Options_Saver()
    {
        OptionSlot slot = new OptionSlot();
        slot.username = options_manager.username;
        slot.username_player2 = options_manager.username_player2;
        slot.pref_chars = options_manager.pref_chars;
        slot.costumes = options_manager.costumes;
        slot.costumes_unlocked = options_manager.costumes_unlocked;
        slot.arcade_records = options_manager.arcade_records;
        slot.arcade_record_level = options_manager.arcade_record_level;
        slot.arcade_record_level_coop = options_manager.arcade_record_level_coop;
        // Colours are split into r, g, b, a floats, read back in that order by Options_Loader.
        slot.playercolor1 = new float[] { options_manager.playerColors[1].r, options_manager.playerColors[1].g, options_manager.playerColors[1].b, options_manager.playerColors[1].a };
        slot.playercolor2 = new float[] { options_manager.playerColors[2].r, options_manager.playerColors[2].g, options_manager.playerColors[2].b, options_manager.playerColors[2].a };
        slot.playercolor3 = new float[] { options_manager.playerColors[3].r, options_manager.playerColors[3].g, options_manager.playerColors[3].b, options_manager.playerColors[3].a };
        slot.playercolor4 = new float[] { options_manager.playerColors[4].r, options_manager.playerColors[4].g, options_manager.playerColors[4].b, options_manager.playerColors[4].a };
        slot.masterVolume = options_manager.masterVolume;
        slot.sfxVolume = options_manager.sfxVolume;
        slot.voiceVolume = options_manager.voiceVolume;
        slot.announcerVolume = options_manager.announcerVolume;
        slot.musicVolume = options_manager.musicVolume;
        slot.outlinesMode = options_manager.outlinesMode;
        slot.tutorialsEnabled = options_manager.tutorialsEnabled;
        slot.holidayMode = options_manager.holidayMode;
        slot.modsUnlocked_crate = options_manager.modsUnlocked_crate;
        slot.modsUnlocked_balls = options_manager.modsUnlocked_balls;
        slot.modsUnlocked_pogo = options_manager.modsUnlocked_pogo;
        slot.modsUnlocked_polar = options_manager.modsUnlocked_polar;
        slot.modsUnlocked_rave = options_manager.modsUnlocked_rave;
        slot.modsUnlocked_tank = options_manager.modsUnlocked_tank;
        slot.modsUnlocked_dash = options_manager.modsUnlocked_dash;
        slot.modsUnlocked_medieval = options_manager.modsUnlocked_medieval;
        slot.modsUnlocked_crate_crystal = options_manager.modsUnlocked_crate_crystal;
        slot.modsUnlocked_balls_crystal = options_manager.modsUnlocked_balls_crystal;
        slot.modsUnlocked_pogo_crystal = options_manager.modsUnlocked_pogo_crystal;
        slot.modsUnlocked_polar_crystal = options_manager.modsUnlocked_polar_crystal;
        slot.modsUnlocked_rave_crystal = options_manager.modsUnlocked_rave_crystal;
        slot.modsUnlocked_tank_crystal = options_manager.modsUnlocked_tank_crystal;
        slot.modsUnlocked_dash_crystal = options_manager.modsUnlocked_dash_crystal;
        slot.modsUnlocked_medieval_crystal = options_manager.modsUnlocked_medieval_crystal;
        slot.secretChar_1_unlocked = options_manager.secretChar_1_unlocked;
        slot.secretChar_2_unlocked = options_manager.secretChar_2_unlocked;
        slot.playTime = options_manager.playTime;
        // Order matters: add, write, then clear. Save_Options writes the list as it stands, so
        // clearing first would save an empty list and a later Options_Loader would fail on slot 0.
        savedOptions.Add(slot);
        Save_Options(options_manager.profile_ID);
        savedOptions.Clear();

        // Items are saved after the options file, so an exception while writing the options file
        // stops before items are saved.
        item_info.Save_Items(options_manager.profile_ID);
    }
}

/// <summary>
/// BinaryFormatter needs this attribute and stores fields by name and type, so changing the set of
/// fields or their types can stop existing profile files from loading.
/// </summary>
[System.Serializable]
public class OptionSlot
{
    public static OptionSlot Option_Slot;

    public string username;
    public string username_player2;
    public int[] pref_chars;
    public int[] costumes;
    public bool[,] costumes_unlocked;
    public float[] arcade_records;
    public long arcade_record_level;
    public long arcade_record_level_coop;
    /// <summary>
    /// Four floats each, r, g, b, a, for player colours 1 to 4.
    /// </summary>
    public float[] playercolor1;
    public float[] playercolor2;
    public float[] playercolor3;
    public float[] playercolor4;
    public float masterVolume;
    public float sfxVolume;
    public float musicVolume;
    public float voiceVolume;
    public float announcerVolume;

    public int outlinesMode;
    public bool tutorialsEnabled;
    public bool holidayMode;
    public bool[] modsUnlocked_crate;
    public bool[] modsUnlocked_balls;
    public bool[] modsUnlocked_polar;
    public bool[] modsUnlocked_pogo;
    public bool[] modsUnlocked_medieval;
    public bool[] modsUnlocked_rave;
    public bool[] modsUnlocked_tank;
    public bool[] modsUnlocked_dash;
    public bool[] modsUnlocked_crate_crystal;
    public bool[] modsUnlocked_balls_crystal;
    public bool[] modsUnlocked_polar_crystal;
    public bool[] modsUnlocked_pogo_crystal;
    public bool[] modsUnlocked_medieval_crystal;
    public bool[] modsUnlocked_rave_crystal;
    public bool[] modsUnlocked_tank_crystal;
    public bool[] modsUnlocked_dash_crystal;
    public bool secretChar_1_unlocked;
    public bool secretChar_2_unlocked;
    public float playTime;

    /// <summary>
    /// Loading through BinaryFormatter does not call this constructor, so a loaded slot's fields
    /// come only from the file.
    /// </summary>
    public OptionSlot()
    {
        float[] nuff = new float[8];
        float[] nuff1 = new float[4];
        float[] nuff2 = new float[4];
        float[] nuff3 = new float[4];
        float[] nuff4 = new float[4];
        int[] nuff5 = new int[4];
        int[] nuff6 = new int[12];
        bool[,] nuff7 = new bool[12, 6];
        bool[] nuff8 = new bool[arcade_info.modifiers_crate.Length];
        bool[] nuff9 = new bool[arcade_info.modifiers_balls.Length];
        bool[] nuff10 = new bool[arcade_info.modifiers_polar.Length];
        bool[] nuff11 = new bool[arcade_info.modifiers_pogo.Length];
        bool[] nuff12 = new bool[arcade_info.modifiers_medieval.Length];
        bool[] nuff13 = new bool[arcade_info.modifiers_rave.Length];
        bool[] nuff14 = new bool[arcade_info.modifiers_tank.Length];
        bool[] nuff16 = new bool[arcade_info.modifiers_dash.Length];
        bool[] nuff17 = new bool[arcade_info.modifiers_crate_crystal.Length];
        bool[] nuff18 = new bool[arcade_info.modifiers_balls_crystal.Length];
        bool[] nuff19 = new bool[arcade_info.modifiers_polar_crystal.Length];
        bool[] nuff20 = new bool[arcade_info.modifiers_pogo_crystal.Length];
        bool[] nuff21 = new bool[arcade_info.modifiers_medieval_crystal.Length];
        bool[] nuff22 = new bool[arcade_info.modifiers_rave_crystal.Length];
        bool[] nuff23 = new bool[arcade_info.modifiers_tank_crystal.Length];
        bool[] nuff24 = new bool[arcade_info.modifiers_dash_crystal.Length];

        //Pretty sure none of these lines do anything
    }


}
