/*
 * Chooses and plays the menu's background music from which menu screens are active. Start begins
 * the normal or holiday track. Update then switches each frame to the tournament-win, credits or
 * intro clip while that screen's object is active, and otherwise returns to the normal or holiday
 * clip on loop. CancelAll runs before each switch so that a pending Loop invoke cannot swap the
 * clip back.
 */
using UnityEngine;

public class music_main_menu : MonoBehaviour {

	public AudioClip main_menu_music;
	public AudioClip credits_music;
	public AudioClip arcade_win_music;
	public menu_manager game_manager;
	public AudioClip start_track;
	public AudioClip loop_track;
	public AudioClip intro_track;
	public AudioClip holiday_track;
	public	AudioSource audio;
	public bool intro_override;

	// Use this for initialization
	void Start () {
		if(!options_manager.holidayMode)
			audio.clip = start_track;
		else
			audio.clip = holiday_track;

		audio.Play();
	}
	
	public void CheckVolume(){
		// Scales a fixed 0.2 base by both sliders, so music volume 0.5 and master volume 0.5 give
		// 0.05.
		audio.volume = 0.2f * options_manager.musicVolume * options_manager.masterVolume;
	}

	// Update is called once per frame
	void Update () {
		if(game_manager.tourney_end_objects.activeSelf)
		{
			// Comparing the current clip stops the track from restarting every frame while the
			// screen stays active.
			if(audio.clip != arcade_win_music)
			{
				CancelAll();
				audio.clip = arcade_win_music;
				audio.Play();
			}
		}  
		else if(game_manager.credits.activeSelf)
		{
			if(audio.clip != credits_music)
			{
				CancelAll();
				audio.clip = credits_music;
				audio.Play();
			}
		}
		else if(game_manager.menu_intro.activeSelf && !intro_override)
		{ 
			if(audio.clip != intro_track)
			{
				audio.clip = intro_track;
				CancelAll();
				audio.Play();
				// The intro plays once rather than looping.
				audio.loop = false;
			}
		}  
		else
			if(audio.clip != start_track &&  audio.clip != loop_track && audio.clip != holiday_track)
			{
				CancelAll();
				if(!options_manager.holidayMode)
					audio.clip = start_track;
				else
					audio.clip = holiday_track;
				
				audio.Play();
				audio.loop = true;
			}
			else if(audio.time >= 40.47f)
			{
				audio.time = 5.18f;
			}
	}
	
	void CancelAll()
	{
		CancelInvoke("Loop");
		CancelInvoke("Loop_WarpRoom");
	}
	
	public void UpdateMusic()
	{
		float tempTime = audio.time;
		audio.Stop();
		
		if(!options_manager.holidayMode)
			audio.clip = start_track;
		else
			audio.clip = holiday_track;
		
		// Setting time before Play makes the new track resume at the old track's position.
		audio.time = tempTime;
		audio.Play();
	}
	
	void Loop()
	{
		audio.clip = loop_track;
		audio.Play();
	}
}
