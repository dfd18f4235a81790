/*
 * Scales the barrier's sound by the volume settings, restarts the clip every 0.75 s once
 * StartSound has been called, and scrolls the texture 0.05 to the side each frame.
 */
using UnityEngine;

public class elec_behaviour : MonoBehaviour
{	
	void Start ()
	{
		GetComponent<AudioSource>().volume = GetComponent<AudioSource>().volume * options_manager.sfxVolume * options_manager.masterVolume;
	}
	
	public void StartSound ()
	{
		InvokeRepeating("SoundLoop", 0.75f, 0.75f);
	}
	
	void SoundLoop ()
	{
		GetComponent<AudioSource>().Stop();
		GetComponent<AudioSource>().Play();
	}
	
	void Update ()
	{	
		GetComponent<MeshRenderer>().material.mainTextureOffset = new Vector2(GetComponent<MeshRenderer>().material.mainTextureOffset.x + 0.05f, 0f);
	}
}
