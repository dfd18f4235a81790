/*
 * Persists a profile's adventure progress: Save_Game writes the shared savedGames list to
 * adventure_<n>.sav in the saves folder with BinaryFormatter, overwriting any earlier file, and
 * Load_Game replaces the list from that file, returning false when it is missing.
 */
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public static class save_load_handling
{
    /// <summary>
    /// Unlike the options list, nothing here clears it, so it keeps its contents between saves and
    /// loads.
    /// </summary>
    public static List<SaveSlot> savedGames = new List<SaveSlot>();


    public static void Save_Game(int profile)
    {
        BinaryFormatter bf = new BinaryFormatter();

        FileStream saveFile = File.Create(Application.dataPath + "/saves/adventure_" + profile + ".sav");

        bf.Serialize(saveFile, savedGames);

        saveFile.Close();
    }

    public static bool Load_Game(int profile)
    {
        if (File.Exists(Application.dataPath + "/saves/adventure_" + profile + ".sav"))
        {
            BinaryFormatter bf = new BinaryFormatter();

            FileStream loadFile = File.Open(Application.dataPath + "/saves/adventure_" + profile + ".sav", FileMode.Open);

            savedGames = (List<SaveSlot>)bf.Deserialize(loadFile);

            loadFile.Close();

            return true;
        }
        else
            return false;
    }
}

[System.Serializable]
public class SaveSlot
{
    public static SaveSlot Save_Slot;

    public int Character_1;
    public int Character_2;
    public int Character_3;
    public int Character_4;
    public int[,] Items;
    public int[] Medal_Records;
    public float[] Relic_Records;
    public bool isCoop;
    public float failCount;
    public bool[] Warp_Unlocked;
    public int[] Team1;
    public int[] Team2;
    public int Morality;
    public bool isRandomized;
    public int randomSeed;
    public float playTime;

    /// <summary>
    /// These sizes apply only to newly built slots; a loaded slot keeps the array sizes stored in
    /// its file, since BinaryFormatter skips constructors.
    /// </summary>
    public SaveSlot()
    {
        Items = new int[51, 7];

        Relic_Records = new float[51];

        Medal_Records = new int[51];

        Warp_Unlocked = new bool[6];

        Team1 = new int[5];
        Team2 = new int[5];
    }
}
