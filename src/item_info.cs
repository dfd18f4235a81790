/*
 * Keeps one shared inventory list of items and writes it to, or reads it from, a binary save file
 * for each profile number. Loading uses a binder that accepts only the inventory's own types and
 * replaces the whole list. Give_Item appends a default item until the count limit is reached.
 * UnEquip_All clears every item's twelve equipped flags.
 */
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public static class item_info
{
    public static List<InventoryItem> inventory = new List<InventoryItem>();

    public static int inventory_limit = 100;

    private sealed class InventoryBinder : SerializationBinder
    {
        public override System.Type BindToType(string assemblyName, string typeName)
        {
            System.Type t = System.Type.GetType(typeName + ", " + assemblyName);
            // Only these four types resolve; any other type named in the stream throws, ending the
            // load before the inventory is assigned.
            if (t == typeof(List<InventoryItem>) || t == typeof(InventoryItem) || t == typeof(InventoryItem[]) || t == typeof(bool[]))
                return t;
            throw new SerializationException("Unexpected type in save file: " + typeName);
        }
    }

    public static void Save_Items(int profile)
    {
        BinaryFormatter bf = new BinaryFormatter();

        // For profile 2 this creates or overwrites ".../saves/inventory_2.sav", and it throws if
        // the saves folder does not exist.
        FileStream saveFile = File.Create(Application.dataPath + "/saves/inventory_" + profile + ".sav");

        bf.Serialize(saveFile, inventory);

        saveFile.Close();
    }

    public static bool Load_Items(int profile)
    {
        if (File.Exists(Application.dataPath + "/saves/inventory_" + profile + ".sav"))
        {
            BinaryFormatter bf = new BinaryFormatter();

            bf.Binder = new InventoryBinder();

            FileStream loadFile = File.Open(Application.dataPath + "/saves/inventory_" + profile + ".sav", FileMode.Open);

            // This assigns a new list object, so code still holding the old list will not see the
            // loaded items.
            inventory = (List<InventoryItem>)bf.Deserialize(loadFile);

            loadFile.Close();

            // False means only that no file exists; read errors throw instead.
            return true;
        }
        else
            return false;
    }

    public static bool Give_Item()
    {
        // With the limit at 100, the 101st call returns false and adds nothing.
        if (inventory.Count >= inventory_limit)
        {
            return false;
        }
        else
        {
            inventory.Add(new InventoryItem());

            return true;
        }
    }

    public static void UnEquip_All()
    {
        foreach (InventoryItem item in inventory)
        {
            // The bound of 12 assumes every item's equipped array has the default length.
            for (int i = 0; i < 12; i++)
            {
                item.equipped[i] = false;
            }
        }
    }
}

[System.Serializable]
public class InventoryItem
{
    public int ID;

    public bool isUnusual;
    public int UnusualEffect;

    public bool[] equipped = new bool[12];
    public bool origColor = true;
    public float color_r = 1f;
    public float color_g = 1f;
    public float color_b = 1f;
}


[System.Serializable]
public class CosmeticItem
{
    public string name;
    public string origin_desc;

    public GameObject[] prefab = new GameObject[12];
    public bool[] restrict = new bool[12];
    public ItemTransform[] transform = new ItemTransform[12];

    [System.Serializable]
    public class ItemTransform
    {
        public string name;
        public Vector3[] offset = new Vector3[5];
        public Vector3[] rot = new Vector3[5];
        /// <summary>
        /// Scale entries start at one and offset and rot entries start at zero, so an unset entry
        /// leaves the size unchanged.
        /// </summary>
        public Vector3[] scale = { Vector3.one, Vector3.one, Vector3.one, Vector3.one, Vector3.one };
    }
}
