/*
 * Drives one rocket. Before firing it drifts toward its parent's origin. Fire detaches it, shows
 * its trail and plays the launch sound; after that it climbs along its local up axis, spins,
 * speeds up each frame and explodes when lifeTimer runs out. Hitting an object tagged Walls or
 * Player spawns an explosion with IsReference false and removes the rocket, and a player also
 * takes 2 damage.
 */
using UnityEngine;

public class rocket_oxide : MonoBehaviour {

    public int source_player;

    public float speed = 0.5f;
    public float maxSpeed;
    public float lifeTimer;
    public AudioClip fireSnd, explSnd;

    bool isLocal = false;

    public GameObject explosion_prefab;

    public bool fired = false;
    public Vector3 target_pos;

    public GameObject particles;

    // Use this for initialization
    void Start()
    {
        // Scales the inspector volume by the global levels, so 1.0 × 0.5 × 0.8 gives 0.4.
        GetComponent<AudioSource>().volume = GetComponent<AudioSource>().volume * options_manager.sfxVolume * options_manager.masterVolume;
    }

    public void Fire() {
        transform.parent = null;
        fired = true;
        particles.SetActive(true);
        GetComponent<AudioSource>().clip = fireSnd;
        GetComponent<AudioSource>().Play();
    }

    // Update is called once per frame
    void Update()
    {
        // Movement here is per frame, not per second, so this check is what keeps rockets still
        // while time scale is zero.
        if (Time.timeScale == 0f) {
            return;
        }
        if (fired) {
            transform.Translate(Vector3.up * speed);
            transform.Rotate(0f, speed * 5f, 0f);
            // Speed grows by 0.1 per frame until it is no longer below maxSpeed, so the last step
            // can pass maxSpeed by less than 0.1.
            if (speed < maxSpeed) {
                speed += 0.1f;
            }
            lifeTimer -= Time.deltaTime;
            if (lifeTimer <= 0f) {
                Destroy(gameObject);
                GameObject tmpobj = (GameObject)Instantiate(explosion_prefab, transform.position, transform.rotation);
                tmpobj.GetComponent<explosion_script>().IsReference = false;
            }
        } else {
            if (transform.position != target_pos) {
                // Changing localPosition toward zero moves the rocket toward its parent's origin
                // by 0.1 per frame while it waits.
                transform.localPosition = Vector3.MoveTowards(transform.localPosition, Vector3.zero, 0.1f);
            }
        }
    }

    void OnTriggerEnter(Collider col) {
        GameObject col_obj = col.gameObject;
        if (col_obj.tag == "Walls") {
            Destroy(gameObject);
            GameObject tmpobj = (GameObject)Instantiate(explosion_prefab, transform.position, transform.rotation);
            tmpobj.GetComponent<explosion_script>().IsReference = false;
            Destroy(gameObject);
        } else if (col_obj.tag == "Player") {
            col_obj.GetComponent<arena_balls_controller>().DamagePlayer(2);
            GameObject tmpobj = (GameObject)Instantiate(explosion_prefab, transform.position, transform.rotation);
            tmpobj.GetComponent<explosion_script>().IsReference = false;
            Destroy(gameObject);
        }
    }
}
