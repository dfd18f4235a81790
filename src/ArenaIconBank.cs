/*
 * Serializable record pairing a name string with an array of sprites.
 */
using UnityEngine;

[System.Serializable]
public class ArenaIconBank
{
    public string name;

    public Sprite[] icons;
}
