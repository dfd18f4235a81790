/*
 * Moves a fired rocket or bomb. It drifts along its local up axis while spinning, accelerates up
 * to maxSpeed, and explodes when lifeTimer runs out. While deployed, trigger contacts with walls,
 * crates, opposing players of the crate, pogo or polar kind, and bear hitboxes decide whether it
 * explodes. Explode replaces it with explosion_prefab. Deploy and Activate_Laser switch between
 * the laser and the first child's visual.
 */
using UnityEngine;

public class rocket_deployed : MonoBehaviour
{
    public float speed;
    private bool isLocal = true;
    /// <summary>
    /// lifeTimer is the seconds left before self-detonation and is counted down only while
    /// deployed.
    /// </summary>
    public float maxSpeed,lifeTimer;
    public GameObject explosion_prefab;
    public GameObject laser;
    public int source_player;
    public AudioClip explSnd;
    /// <summary>
    /// Gates both movement and collisions. Deploy sets it again and swaps the laser for the first
    /// child.
    /// </summary>
    public bool deployed = true;
    public bool isBomb, isInstant;

    // Use this for initialization
    void Start()
    {
        if (GetComponent<AudioSource>())
        { 
            GetComponent<AudioSource>().volume *= options_manager.masterVolume * options_manager.sfxVolume;
        }
        // Plain rockets start slow and accelerate, instant rockets fly at a fixed 30, and bombs
        // fly at a fixed 15. These values override any inspector speeds.
        if (!isBomb)
        {
            if (!isInstant)
            {
                speed = 3f;
                maxSpeed = 45f;
            }
            else
            {
                speed = 30f;
                maxSpeed = 30f;
            }
        }
        else
        {
            speed = 15f;
            maxSpeed = 15f;
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (Time.timeScale == 0f) { return; }
        if (deployed)
        {
            transform.Translate(Vector3.up * speed * Time.deltaTime);
            // Spin and acceleration are per frame, not scaled by deltaTime, so they depend on
            // frame rate.
            transform.Rotate(0f, speed * 5f, 0f);
            // Grows 10% per frame. From 3, it takes 29 frames to pass 45, and the last step goes
            // from about 43.3 to about 47.6.
            if (speed < maxSpeed)
            {
                speed = speed * 1.1f;
            }
            lifeTimer -= Time.deltaTime;
            if (lifeTimer <= 0f)
            {
                Explode();
            }
        }
    }

    public void Activate_Laser()
    {
        laser.SetActive(true);
    }

    void OnTriggerEnter(Collider col)
    {
        // Undeployed rockets ignore all contacts.
        if (!deployed) { return; }

        GameObject other = col.gameObject;
        if (other.tag == "Walls")
        {
            Explode();
        }
        else if (other.tag == "crate")
        {
            // Pushes the crate opposite to the rocket's forward axis, with a horizontal magnitude
            // of 2000.
            Vector3 dir = new Vector3(-this.transform.forward.x * 2000f, 0f, -this.transform.forward.z * 2000f);
            //spin this object around in a little mock explosion by adding velocity to it
            if (other.name == "crate_basic(Clone)")
            {
                other.GetComponent<crate_behaviour>().JustSpun(dir);
            }
            else if (other.name == "crate_powerup(Clone)")
            {
                other.GetComponent<crate_powerup>().JustSpun(dir, null);
            }
            else if (other.name == "crate_TNT(Clone)")
            {
                other.GetComponent<crate_TNT_script>().JustSpun(dir);
            }
            else if (other.name == "crate_nitro(Clone)")
            {
                other.GetComponent<crate_nitro_script>().Explode(other.transform.position);
            }
            // Only bombs destroy the crate and detonate; other rockets pass through crates after
            // spinning them.
            if (isBomb)
            {
                Destroy(other);
                Explode();
            }
        }
        else if (other.tag == "Player" && other.GetComponent<arena_crate_controller>() && other.GetComponent<arena_crate_controller>().playerUsing != source_player)
        {
            other.GetComponent<arena_crate_controller>().DamagePlayer(4, this.transform.position, false);
            Explode();
        }
        else if (other.tag == "Player" && other.GetComponent<arena_pogo_controller>() && other.GetComponent<arena_pogo_controller>().playerUsing != source_player)
        {
            arena_pogo_controller otherController = other.GetComponent<arena_pogo_controller>();
            if(GameObject.Find("round_manager_pogo"))
            {
                round_manager_pogo RoundP = GameObject.Find("round_manager_pogo").GetComponent<round_manager_pogo>();
                // In arena type 2 a rocket hit also steals tiles from the victim for the owner.
                if (RoundP.arenaType == 2)
                {
                    int sourceP = source_player;
                    RoundP.Steal_Tiles(otherController.playerUsing, sourceP);
                }
                if (RoundP.CheckMod("SCORE STEAL") || RoundP.CheckMod("NO PAINT"))
                {
                    RoundP.playerObjects[source_player].GetComponent<arena_pogo_controller>().Heal_Player(-5);
                    otherController.Heal_Player(5);
                }
            }
            otherController.DamagePlayer(4, this.transform.position, false);
            Explode();
        }
        else if (other.tag == "Player" && other.GetComponent<arena_polar_controller>() && other.GetComponent<arena_polar_controller>().playerUsing != source_player)
        {
            // Non-bomb rockets pass through AI polar players without exploding. Against humans
            // they apply a 7-second freeze with smoke visuals instead of damage.
            if(!isBomb && other.GetComponent<arena_polar_controller>().isAI)
            {
                return;
            }
            if (!isBomb)
            {
                other.GetComponent<arena_polar_controller>().powerup_active = true;
                other.GetComponent<arena_polar_controller>().powerup_timer = 7f;
                other.GetComponent<arena_polar_controller>().powerup_type = "freeze";
                other.GetComponent<arena_polar_controller>().Smoking_Visuals(true);
            }
            else
            {
                other.GetComponent<arena_polar_controller>().BombDamage();
            }
            Explode();
        }

        else if (other.tag == "trigger1" && other.GetComponent<bearm_hitbox>())
        {
            other.GetComponent<bearm_hitbox>().GotHit();
            Explode();
        }
    }

    /// <summary>
    /// Destroy takes effect at the end of the frame, so the transform can still be read for the
    /// explosion's placement.
    /// </summary>
    void Explode()
    {
        Destroy(this.gameObject);
        GameObject expl = Instantiate(explosion_prefab, this.transform.position, this.transform.rotation);
        expl.GetComponent<explosion_script>().IsReference = false;
    }

    /// <summary>
    /// Used when the rocket leaves its held state: the laser is switched off and the first child
    /// made visible.
    /// </summary>
    public void Deploy()
    {
        deployed = true;
        this.transform.GetChild(0).gameObject.SetActive(true);
        laser.SetActive(false);
    }
}
