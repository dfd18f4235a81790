/*
 * Runs a dropped weight. It lifts itself 20 units above its spawn height and falls 1 unit per
 * unpaused frame while fallSound plays. On reaching the spawn height it plays impactSound and
 * removes itself 90 frames later.
 */
using UnityEngine;

public class weight_deployed : MonoBehaviour {

    float orig_y;
    public AudioClip fallSound, impactSound;
    int killTimer;

	// Use this for initialization
	void Start () {
        GetComponent<AudioSource>().volume *= options_manager.sfxVolume * options_manager.masterVolume;
        killTimer = -1;
        this.orig_y = transform.position.y;
        this.transform.position = new Vector3(transform.position.x, orig_y + 20f, transform.position.z);
        GetComponent<AudioSource>().clip = fallSound;
        GetComponent<AudioSource>().Play();
	}
	
	void Update () {
        if (Time.timeScale == 0f) { return; }

        if(this.transform.position.y > orig_y)
        {
            this.transform.position = new Vector3(transform.position.x, transform.position.y - 1f, transform.position.z);
        }
        else if(killTimer == -1)
        {
            GetComponent<AudioSource>().clip = impactSound;
            GetComponent<AudioSource>().Play();
            // killTimer leaves -1 here, so the impact sound is played only once.
            killTimer = 90;
        }
        if(killTimer > 0)
        {
            killTimer -= 1;
        }
        else if(killTimer == 0)
        {
            Destroy(this.gameObject);
        }
	}
}
