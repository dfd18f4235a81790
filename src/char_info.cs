/*
 * Global static tables of character names, icons, announcer clips and per-character voice clips,
 * which nothing in this file fills, read through two helpers. LoadVoices maps a character and
 * costume to a voice variant row and returns the non-null clips of one event kind for it; GetIcon
 * maps them to an icon column. The helpers index characters differently: LoadVoices takes a
 * 1-based character number, GetIcon a 0-based index into the same 12-row tables.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public static class char_info
{
    /// <summary>
    /// Chooses which voice table LoadVoices reads; a value outside 1 to 7 matches no branch, so no
    /// table is read and the result is an empty array.
    /// </summary>
    public enum snd_id
    {
        dmg = 1,
        fall = 2,
        taunt = 3,
        win = 4,
        good = 5,
        bad = 6,
        mode = 7
    }

    /// <summary>
    /// Twelve entries, matching the first dimension (12) of the icon and sound tables below.
    /// </summary>
    public static string[] name = { "CRASH", "CORTEX", "COCO", "TINY", "DINGODILE", "BRIO", "NINA", "CRUNCH", "KONG", "RILLA", "VISCOUNT", "ASSISTANT" };

    /// <summary>
    /// Indexed [character, icon variant]; GetIcon reads only columns 0 and 1 of the five.
    /// </summary>
    public static Sprite[,] icon = new Sprite[12,5];
    //AUDIO
    public static AudioClip ann_win;
    public static AudioClip ann_tie;
    public static AudioClip ann_3;
    public static AudioClip ann_2;
    public static AudioClip ann_1;
    public static AudioClip ann_go;
    public static AudioClip ann_you;
    public static AudioClip[] ann_fail;
    public static AudioClip[] ann_win_one;
    public static AudioClip ann_perfect_win;
    public static AudioClip[] ann_team;
    public static AudioClip[] ann_time_out;

    /// <summary>
    /// Each voice table is [character, variant 0 to 2, clip slot], with thirty slots per list and
    /// six for spawn-mode clips; unset slots stay null and LoadVoices skips them.
    /// </summary>
    public static AudioClip[,,] damagedSound = new AudioClip[12,3,30];
    public static AudioClip[,,] fallSound = new AudioClip[12, 3, 30];
    public static AudioClip[,,] tauntSound = new AudioClip[12, 3, 30];
    public static AudioClip[,,] winSound = new AudioClip[12, 3, 30];
    public static AudioClip[,,] goodItemSound = new AudioClip[12, 3, 30];
    public static AudioClip[,,] badItemSound = new AudioClip[12, 3, 30];
    public static AudioClip[,,] spawnModeSound = new AudioClip[12, 3, 6];

    public static AudioClip[,] ann_character = new AudioClip[12, 5];

    /// <summary>
    /// Precondition: char_id is 1-based, 1 to 12; any other value indexes outside the tables and
    /// throws as soon as a slot is read.
    /// </summary>
    public static void LoadVoices(ref AudioClip[] clips, snd_id id, int char_id, int cost_id)
    {
        List<AudioClip> tempClips = new List<AudioClip>();

        char_id -= 1;

        // Voice variant row; any costume not listed below for a character stays on variant 0.
        // Example: Brio is char_id 6, so row 5, and cost_id 2 gives variant 2, while Tiny with
        // cost_id 2 falls back to variant 0.
        int c = 0;

        if (char_id == 0) //Crash
        {
            if (cost_id == 1 || cost_id == 2)
            {
                c = 1;
            }
            else if (cost_id == 3)
            {
                c = 2;
            }
        }
        else if (char_id == 1) //Cortex
        {
            if (cost_id == 1 || cost_id == 2)
            {
                c = 1;
            }
        }
        else if (char_id == 2) //Coco
        {
        }
        else if (char_id == 3) //Tiny
        {
            if (cost_id == 1)
            {
                c = 1;
            }
        }
        else if (char_id == 4) //Dingodile
        {
        }
        else if (char_id == 5) //Brio
        {
            if (cost_id == 1)
            {
                c = 1;
            }
            else if (cost_id == 2)
            {
                c = 2;
            }
        }
        else if (char_id == 6) //Nina
        {
            if (cost_id == 2)
            {
                c = 2;
            }
        }
        else if (char_id == 7) //Crunch
        {
        }
        else if (char_id == 8) //Kong
        {
        }
        else if (char_id == 9) //Rilla
        {
        }
        else if (char_id == 10) //Viscount
        {
            if (cost_id == 3)
            {
                c = 1;
            }
        }
        else if (char_id == 11) //Assistant
        {
        }

        // Each branch scans every slot of the chosen table for this row and variant, keeping
        // non-null clips in slot order, so gaps between filled slots are closed up.
        if (id == snd_id.dmg)
        {
            for (int i = 0; i < damagedSound.GetLength(2); i++)
            {
                if (damagedSound[char_id, c, i] != null)
                    tempClips.Add(damagedSound[char_id, c, i]);
            }
        }
        else if (id == snd_id.fall)
        {
            for (int i = 0; i < fallSound.GetLength(2); i++)
            {
                if (fallSound[char_id, c, i] != null)
                    tempClips.Add(fallSound[char_id, c, i]);
            }
        }
        else if (id == snd_id.taunt)
        {
            for (int i = 0; i < tauntSound.GetLength(2); i++)
            {
                if (tauntSound[char_id, c, i] != null)
                    tempClips.Add(tauntSound[char_id, c, i]);
            }
        }
        else if (id == snd_id.win)
        {
            for (int i = 0; i < winSound.GetLength(2); i++)
            {
                if (winSound[char_id, c, i] != null)
                    tempClips.Add(winSound[char_id, c, i]);
            }
        }
        else if (id == snd_id.good)
        {
            for (int i = 0; i < goodItemSound.GetLength(2); i++)
            {
                if (goodItemSound[char_id, c, i] != null)
                    tempClips.Add(goodItemSound[char_id, c, i]);
            }
        }
        else if (id == snd_id.bad)
        {
            for (int i = 0; i < badItemSound.GetLength(2); i++)
            {
                if (badItemSound[char_id, c, i] != null)
                    tempClips.Add(badItemSound[char_id, c, i]);
            }
        }
        else if (id == snd_id.mode)
        {
            for (int i = 0; i < spawnModeSound.GetLength(2); i++)
            {
                if (spawnModeSound[char_id, c, i] != null)
                    tempClips.Add(spawnModeSound[char_id, c, i]);
            }
        }

        // The result's length equals the number of clips found and it holds no nulls; it is an
        // empty array, not null, when none are set.
        AudioClip[] tempArray = new AudioClip[tempClips.Count];

        for (int i = 0; i < tempClips.Count; i++)
            tempArray[i] = tempClips[i];

        // Replaces the caller's reference; the array the caller passed in is not modified.
        clips = tempArray;

        tempClips.Clear();
    }

    /// <summary>
    /// Here char_id is 0-based, and the defaults give Crash's first icon. Column 1 is returned only
    /// for characters 0, 2, 4, 5 and 10, each on one cost_id: GetIcon(4, 2) returns icon[4, 1],
    /// GetIcon(4, 3) returns icon[4, 0]. An index outside 0 to 11 throws.
    /// </summary>
    public static Sprite GetIcon(int char_id = 0, int cost_id = 0)
    {
        if (char_id == 0) //Crash
        {
            if (cost_id == 3)
                return icon[char_id, 1];
            return icon[char_id, 0];
        }
        else if (char_id == 2) //Coco
        {
            if (cost_id == 3)
                return icon[char_id, 1];
            return icon[char_id, 0];
        }
        else if (char_id == 4) //Dingodile
        {
            if (cost_id == 2)
                return icon[char_id, 1];
            return icon[char_id, 0];
        }
        else if (char_id == 5) //Brio
        {
            if (cost_id == 2)
                return icon[char_id, 1];
            return icon[char_id, 0];
        }
        else if (char_id == 10) //Viscount
        {
            if (cost_id == 3)
                return icon[char_id, 1];
            return icon[char_id, 0];
        }
        else
            return icon[char_id, 0];
    }
}
