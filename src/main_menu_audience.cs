using UnityEngine;

/// <summary>
/// Plays crowd sounds for menu states read from menu_manager every frame. With the arcade menu
/// active, the victory flag on the gamemodes object starts the claps. Menu 38 plays claps while no
/// clip is loaded, and menu 16 plays them unless claps is already set. CancelAll stops playback and
/// clears the clip, which lets these checks start a sound again.
/// </summary>
public class main_menu_audience : MonoBehaviour {
    public AudioClip clip_claps;
    public AudioClip clip_cheer;
    public AudioClip clip_boo;

    public menu_manager game_manager;

    AudioSource audio;


	// Use this for initialization
	void Start () {
        audio = this.gameObject.GetComponent<AudioSource>();
	}

    public void CheckVolume()
    {
        // Base volume 0.1 is scaled by the sfx and master option multipliers.
        this.GetComponent<AudioSource>().volume = 0.1f * options_manager.sfxVolume * options_manager.masterVolume;
    }

	// Update is called once per frame
	void Update () {
        if (game_manager.arcMenuActive)
        {
            GameObject gm = GameObject.Find("gamemode_manager");
            // Comparing the clip keeps the claps from restarting every frame while the victory
            // flag stays set.
            if (gm.GetComponent<gamemodes>().arc_victory && audio.clip != clip_claps)
            {
                CancelAll();
                audio.clip = clip_claps;
                audio.Play();
            }
        }
        else if (game_manager.menu == 38)
        {
            if (!audio.clip)
            {
                CancelAll();
                audio.clip = clip_claps;
                audio.Play();
            }
        }
        else if (game_manager.menu == 16)
        {
            if (audio.clip != clip_claps)
            {
                CancelAll();
                audio.clip = clip_claps;
                audio.Play();
            }
        }
        
	}

    public void CancelAll()
    {
        audio.Stop();
        audio.clip = null;
    }


}
