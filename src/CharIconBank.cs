/*
 * Serializable record that groups an array of sprites under one name string.
 */
using UnityEngine;

[System.Serializable]
public class CharIconBank
{
    public string name;

    public Sprite[] icons;
}
