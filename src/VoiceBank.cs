/*
 * Serializable, named set of voice clip arrays, one array per kind of event in each of three
 * groups: Classic, Modern and Alt.
 */
using UnityEngine;

[System.Serializable]
public class VoiceBank
{
    public string name;

    public AudioClip[] Classic_Damaged;
    public AudioClip[] Classic_Fall;
    public AudioClip[] Classic_Taunt;
    public AudioClip[] Classic_Win;
    public AudioClip[] Classic_Good;
    public AudioClip[] Classic_Bad;
    /// <summary>
    /// Only the Classic group carries a SpawnMode array; the Modern and Alt groups stop at Bad.
    /// </summary>
    public AudioClip[] Classic_SpawnMode;

    public AudioClip[] Modern_Damaged;
    public AudioClip[] Modern_Fall;
    public AudioClip[] Modern_Taunt;
    public AudioClip[] Modern_Win;
    public AudioClip[] Modern_Good;
    public AudioClip[] Modern_Bad;

    public AudioClip[] Alt_Damaged;
    public AudioClip[] Alt_Fall;
    public AudioClip[] Alt_Taunt;
    public AudioClip[] Alt_Win;
    public AudioClip[] Alt_Good;
    public AudioClip[] Alt_Bad;
}
