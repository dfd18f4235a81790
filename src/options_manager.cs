/*
 * Holds game-wide settings and progress as static fields shared by every scene and script. Scripts
 * read them directly: angel_script scales its audio by sfxVolume and masterVolume, and
 * player_shadow takes tint colors from playerColors. All values start at the defaults here. Array
 * sizes are fixed at type initialization. The modifier unlock arrays take their lengths from
 * arcade_info, so each flag shares an index with its modifier entry.
 */
using UnityEngine;

public static class options_manager 
{

// AUDIO INFO //
public static float masterVolume = 1f;
public static float sfxVolume = 1f;
public static float musicVolume = 1f;
public static float voiceVolume = 1f;
public static float announcerVolume = 1f;

// NAME INFO //
public static string username = "PLAYER";
public static string username_player2 = "PARTNER";

// CHARACTER INFO //
public static int[] costumes = new int[12];
/// <summary>
/// The 12 rows match the length of costumes, with 6 unlock flags per row.
/// </summary>
public static bool[,] costumes_unlocked = new bool[12,6];
public static int[] pref_chars = new int[4];

// ARCADE RELATED INFO //
public static float[] arcade_records = new float[8];
public static long arcade_record_level = 0;
public static long arcade_record_level_coop = 0;
/// <summary>
/// player_shadow indexes this by player number and uses index 1 upward. Entries stay at default
/// transparent black until something assigns them.
/// </summary>
public static Color [] playerColors = new Color [5];

// PROFILE INFO //
public static int profile_ID = 0;
public static float[] profile_progress = new float[5];
public static int[] profile_progress_trophy = new int[5];
public static int[] profile_progress_gem = new int[5];
public static int[] profile_progress_crystal = new int[5];
public static int[] profile_progress_medal = new int[5];
public static int[] profile_progress_relic = new int[5];

// MODIFIER INFO //
public static bool[] modsUnlocked_crate = new bool[arcade_info.modifiers_crate.Length];
public static bool[] modsUnlocked_balls = new bool[arcade_info.modifiers_balls.Length];
public static bool[] modsUnlocked_pogo = new bool[arcade_info.modifiers_pogo.Length];
public static bool[] modsUnlocked_polar = new bool[arcade_info.modifiers_polar.Length];
public static bool[] modsUnlocked_rave = new bool[arcade_info.modifiers_rave.Length];
public static bool[] modsUnlocked_tank = new bool[arcade_info.modifiers_tank.Length];
public static bool[] modsUnlocked_dash = new bool[arcade_info.modifiers_dash.Length];
public static bool[] modsUnlocked_medieval = new bool[arcade_info.modifiers_medieval.Length];
public static bool[] modsUnlocked_crate_crystal = new bool[arcade_info.modifiers_crate_crystal.Length];
public static bool[] modsUnlocked_balls_crystal = new bool[arcade_info.modifiers_balls_crystal.Length];
public static bool[] modsUnlocked_pogo_crystal = new bool[arcade_info.modifiers_pogo_crystal.Length];
public static bool[] modsUnlocked_polar_crystal = new bool[arcade_info.modifiers_polar_crystal.Length];
public static bool[] modsUnlocked_rave_crystal = new bool[arcade_info.modifiers_rave_crystal.Length];
public static bool[] modsUnlocked_tank_crystal = new bool[arcade_info.modifiers_tank_crystal.Length];
public static bool[] modsUnlocked_dash_crystal = new bool[arcade_info.modifiers_dash_crystal.Length];
public static bool[] modsUnlocked_medieval_crystal = new bool[arcade_info.modifiers_medieval_crystal.Length];

// GAME SETTINGS //
public static int outlinesMode = 0;
public static string[] outlineSettings = {"OFF","BLACK","COLOR"};

/// <summary>
/// Index 0 means off and index n is labelled n-times MSAA, giving nine entries (0 to 8).
/// </summary>
public static string[] aaSettings = {"OFF","1x MSAA",
                                        "2x MSAA",
                                        "3x MSAA",
                                        "4x MSAA",
                                        "5x MSAA",
                                        "6x MSAA",
                                        "7x MSAA",
                                        "8x MSAA"};
public static bool tutorialsEnabled = true;

public static bool holidayMode = false;

public static bool secretChar_1_unlocked = false;
public static bool secretChar_2_unlocked = false;

// GAME RELATED INFO //
public static float playTime = 0f;
}
