/*
 * Serializable groups of announcer audio clips: fixed callouts as single clips, callouts with
 * alternatives as arrays, and named per-character clip lists.
 */
using UnityEngine;

[System.Serializable]
public class AnnouncerBank
{
	public AnnouncerCharacter[] ann_character;
	public AudioClip ann_win;
	public AudioClip ann_tie;
	public AudioClip ann_3;
	public AudioClip ann_2;
	public AudioClip ann_1;
	public AudioClip ann_go;
	public AudioClip ann_you;
	public AudioClip[] ann_fail;
	public AudioClip[] ann_win_one;
	public AudioClip ann_perfect_win;
	public AudioClip[] ann_team;
	public AudioClip[] ann_time_out;
}

/// <summary>
/// Pairs a name with its own list of announcer clips.
/// </summary>
[System.Serializable]
public class AnnouncerCharacter
{
	public string name;
	public AudioClip[] line;
}
