/*
 * Passes each collider tagged "Player" that enters this trigger to the linked mask_script's
 * Laser_Touched, after setting its own audio volume from the option volumes.
 */
using UnityEngine;

public class laser_trigger : MonoBehaviour {

    public mask_script mask;

    // Use this for initialization
    void Start () {
        GetComponent<AudioSource>().volume = 0.3f * options_manager.sfxVolume * options_manager.masterVolume;
	}
	
    void OnTriggerEnter(Collider other)
    {
        if(other.gameObject.tag == "Player")
        {
            mask.Laser_Touched(other.gameObject);
        }
    }
}
