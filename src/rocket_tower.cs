/*
 * Launches waves of rockets from a tower that turns each frame toward the second player listed by
 * the boss manager. Prepare sizes a wave from ammo_cap, then raises ammo_cap by one for the next
 * wave. It spawns a held rocket 3 units below and schedules Fire after 3 seconds. Each Fire
 * launches the held rocket and, while ammo remains, spawns another one and reschedules itself
 * after 1.5 seconds, or 0.5 with fastWaves. Reset puts ammo_cap back to 3, cancels the pending
 * Fire and removes the held rocket.
 */
using UnityEngine;

public class rocket_tower : MonoBehaviour {

    public GameObject rocket_prefab;
    public GameObject manager;
    public int ammo_cap = 3;

    GameObject rocket_current;
    int ammo;

    public bool fastRockets = false;
    public bool fastWaves = false;

	// Use this for initialization
	void Start () {
        GetComponent<AudioSource>().volume = GetComponent<AudioSource>().volume * options_manager.sfxVolume * options_manager.masterVolume;
	}

    public void Reset() {
        ammo_cap = 3;
        CancelInvoke("Fire");
        if (rocket_current) {
            Destroy(rocket_current);
        }
    }

    public void Prepare() {
        ammo = ammo_cap;
        ammo_cap++;
        GetComponent<AudioSource>().Play();
        rocket_current = (GameObject)Instantiate(rocket_prefab, new Vector3(transform.position.x, transform.position.y - 3f, transform.position.z), transform.rotation);
        // Parenting keeps the waiting rocket turning with the tower until rocket_oxide.Fire
        // detaches it.
        rocket_current.transform.parent = transform;
        rocket_current.transform.localRotation = Quaternion.Euler(90f, 0f, 0f);
        if (fastRockets) {
            rocket_current.GetComponent<rocket_oxide>().speed *= 2f;
            rocket_current.GetComponent<rocket_oxide>().maxSpeed *= 2f;
        }
        Invoke("Fire", 3f);
    }

    void Fire() {
        if (rocket_current) {
            rocket_current.GetComponent<rocket_oxide>().Fire();
        }
        // With ammo_cap 3, ammo drops to 2, 1, then 0, giving three launches; at 0 no rocket is
        // spawned and the chain stops.
        ammo--;
        if (ammo > 0) {
            rocket_current = (GameObject)Instantiate(rocket_prefab, new Vector3(transform.position.x, transform.position.y - 3f, transform.position.z), transform.rotation);
            rocket_current.transform.parent = transform;
            rocket_current.transform.localRotation = Quaternion.Euler(90f, 0f, 0f);
            if (fastRockets) {
                rocket_current.GetComponent<rocket_oxide>().speed *= 2f;
                rocket_current.GetComponent<rocket_oxide>().maxSpeed *= 2f;
            }
            if (!fastWaves) {
                Invoke("Fire", 1.5f);
            } else {
                Invoke("Fire", 0.5f);
            }
        }
    }
	
	// Update is called once per frame
	void Update () {
        if (manager.GetComponent<game_manager_boss_oxide>().playerObjects[1]) {
            transform.LookAt(manager.GetComponent<game_manager_boss_oxide>().playerObjects[1].transform);
        }
	}
}
