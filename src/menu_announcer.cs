using UnityEngine;

/// <summary>
/// Plays announcer lines on one AudioSource; each Sound_ method loads a clip and plays it, cutting
/// off any line already playing. Start must run before these methods and before CheckVolume,
/// because it fetches the source and records its starting volume. The new-record line plays two
/// seconds after the request. Sound_World_Record cancels that pending line and plays the
/// world-record clip only if the arcade manager reports a new record.
/// </summary>
public class menu_announcer : MonoBehaviour {
    public AudioClip costume_unlcoked;
    public AudioClip new_item;
    public AudioClip[] end_line;
    public AudioClip game_over;
    public AudioClip congrats;
    public AudioClip new_record;
    public AudioClip world_record;
    public AudioClip[] title_name;
    public AudioClip title_presents;

    AudioSource snd;
    float baseVolume;

	// Use this for initialization
	void Start () {
        snd = GetComponent<AudioSource>();
        baseVolume = snd.volume;
	}

    public void CheckVolume()
    {
        // Scales the starting volume recorded in Start, so repeated calls give the same level.
        snd.volume = baseVolume * options_manager.announcerVolume * options_manager.masterVolume;
    }

    public void Sound_Costume_Unlock()
    {
        snd.clip = costume_unlcoked;
        snd.Play();
    }

    public void Sound_New_Item()
    {
        snd.clip = new_item;
        snd.Play();
    }

    public void Sound_Game_Over()
    {
        snd.clip = game_over;
        snd.Play();
    }

    public void Sound_Congrats()
    {
        snd.clip = congrats;
        snd.Play();
    }

    public void Sound_New_Record()
    {
        // The delay goes through Invoke so that Sound_World_Record can still cancel the line
        // within the two seconds.
        Invoke("NewRecordDelayed", 2.0f);
    }

    void NewRecordDelayed()
    {
        snd.clip = new_record;
        snd.Play();
    }

    public void Sound_World_Record()
    {
        CancelInvoke("NewRecordDelayed");
        arc_manager arcManager = GameObject.Find("arcade_manager").GetComponent<arc_manager>();
        if (arcManager.arc_new_record)
        {
            snd.clip = world_record;
            snd.Play();
        }
    }


    public void Sound_Title()
    {
        // The int overload of Random.Range excludes the upper bound, so the index stays in 0 to
        // Length - 1. With an empty array the index 0 is out of range.
        int index = Random.Range(0, title_name.Length);
        snd.clip = title_name[index];
        snd.Play();
    }

    public void Sound_Presents()
    {
        snd.clip = title_presents;
        snd.Play();
    }

    public void Sound_End_Line()
    {
        // Picks the same way as Sound_Title: an array of three clips gives an index of 0, 1 or 2.
        int index = Random.Range(0, end_line.Length);
        snd.clip = end_line[index];
        snd.Play();
    }


	// Update is called once per frame
	void Update () {
	
	}
}
