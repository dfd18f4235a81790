/*
 * Moves, times and removes a pushable explosive crate in the boss arena. TakeDamage sets a speed
 * and direction that Update drains each frame, and contact with walls, players or trigger1 objects
 * stops the crate. A downward raycast that finds no floor, or hits trigger2, makes the crate sink
 * for 1.5 seconds before it is removed. StartCountdown or NitroSetup schedule CountdownStep, which
 * steps the shared countdown field and calls Explode at zero. Both the sinking path and Explode
 * report the removal to the phase-two boss object through Box_Gone before destroying the crate.
 */
using UnityEngine;
using UnityEngine.UI;

public class bearm_tnt_rigid : MonoBehaviour
{
    public bool armed;
    public bool spun;
    public AudioClip ex_snd1;
    public AudioClip ex_snd2;
    public AudioClip beep;
    public int countdown;
    public Texture count_3;
    public Texture count_2;
    public Texture count_1;
    public Texture nitro_tex;
    public GameObject explosion_prefab;
    public GameObject explosion_nitro_prefab;

    /// <summary>
    /// Set by Exploded so that a second Explode call does nothing, for example a collision and a
    /// countdown step landing before the deferred Destroy takes effect.
    /// </summary>
    private bool isGone;

    public Rigidbody body;
    public float moveSpeed;
    public Vector3 moveDirection = Vector3.zero;
    public bool dying;
    public float death_timer;
    public bool isNitro;

    void Start()
    {
        this.GetComponent<AudioSource>().volume = options_manager.masterVolume * options_manager.sfxVolume * 0.25f;
    }

    public void NitroSetup()
    {
        gameObject.GetComponent<Renderer>().material.SetTexture("_MainTex", nitro_tex);
        isNitro = true;
        // StartCountdown accepts this 0. If it is called before the first step runs, it cancels
        // that step and starts a three-step countdown instead.
        countdown = 0;
        Invoke("CountdownStep", 1.0f);
    }

    public void TakeDamage(float damage, Transform source)
    {
        // Pushes only when the crate is slower than both the incoming damage and 30, so a hit
        // cannot redirect a crate that is already moving fast. Speed is damage times 2.75, capped
        // at 80: damage 10 gives 27.5 and damage 40 gives 80.
        if(moveSpeed < damage && moveSpeed < 30)
        {
            this.moveDirection = source.forward;
            this.moveSpeed = Mathf.Clamp(damage * 2.75f, 0, 80);
        }
    }

    public void ResetSpeed()
    {
        this.moveSpeed = 0;
        this.moveDirection = Vector3.zero;
    }

    void Update()
    {

        if(Time.timeScale == 0)
        {
            return;
        }

        if(dying)
        {
            transform.localPosition += -Vector3.up * 15 * Time.deltaTime;

            if (death_timer > 0)
            {
                death_timer -= Time.deltaTime;
                if (death_timer <= 0)
                {
                    round_manager_boss_bearminator rm = GameObject.Find("round_manager_boss_bearminator").GetComponent<round_manager_boss_bearminator>();
                    rm.boss_phase2.GetComponent<bearm_phase2_object>().Box_Gone();

                    Destroy(gameObject);
                }
            }
        }

        if (this.moveSpeed > 0)
        {
            // Speed drains by 120 per second, so a crate pushed at 80 stops after about two thirds
            // of a second.
            this.moveSpeed -= (120) * Time.deltaTime;
            Vector3 deltaPosition = this.moveDirection * this.moveSpeed;
            deltaPosition *= Time.deltaTime;
            transform.localPosition += deltaPosition;
        }
        if(!dying)
        {
            // A downward ray that hits nothing means the crate has left the floor. It then sinks
            // at 15 units per second and is removed when the 1.5-second timer runs out.
            if(!Physics.Raycast(transform.position, -Vector3.up))
            {
                dying = true;
                death_timer = 1.5f;
            } else
            {
                RaycastHit hit;
                if (Physics.Raycast(transform.position, -Vector3.up, out hit))
                {
                    if (hit.collider.tag == "trigger2")
                    {
                        dying = true;
                        death_timer = 1.5f;
                    }
                }
            }

        }
    }

    public void StartCountdown()
    {
        // The check on countdown being 0 keeps repeated calls from restarting a running countdown,
        // and CancelInvoke drops a pending nitro step. Trace: count_3 shows at once, then the
        // repeating steps lower the count to 2 and 1 with their textures. The third step, three
        // seconds in, reaches 0 and explodes.
        if (countdown == 0)
        {
            CancelInvoke("CountdownStep");
            countdown = 3;
            CountdownSendStart();
            InvokeRepeating("CountdownStep", 1.0f, 1.0f);
            CountdownTexture3();
        }
    }

    void OnCollisionEnter(Collision collision)
    {
        GameObject go = collision.gameObject;

        if (go.tag == "trigger1")
        {
            moveSpeed = 0;
            return;
        }

        if (go.tag == "Player")
        {
            // Nitro crates blow up on touching a non-AI player. Any other player contact just
            // stops the crate.
            if (isNitro && !go.GetComponent<arena_polar_controller>().isAI)
            {
                Explode(transform.position);
                return;
            }
            
            moveSpeed = 0;
            return;
        }

        if(go.tag == "Walls")
        {
            moveSpeed = 0;
            return;
        }

    }

    /// <summary>
    /// PRIVATE FUNCS
    /// </summary>
    void CountdownStep()
    {
        // Nitro crates without a started countdown never decrement, so their countdown stays 0
        // and the first step explodes them after one second.
        if(!isNitro || countdown > 0)
        {
            CountdownTexture();
        }
        if (countdown == 0)
        {
            Explode(gameObject.transform.position);
        }
    }

    void CountdownSendStart()
    {
        countdown = 3;
    }

    void CountdownTexture()
    {
        countdown--;

        AudioSource audio = gameObject.GetComponent<AudioSource>();
        audio.clip = this.beep;
        audio.Play();
        if (countdown == 3)
        {
            gameObject.GetComponent<Renderer>().material.SetTexture("_MainTex", count_3);
        }
        else if (countdown == 2)
        {
            gameObject.GetComponent<Renderer>().material.SetTexture("_MainTex", count_2);
        }
        else if (countdown == 1)
        {
            gameObject.GetComponent<Renderer>().material.SetTexture("_MainTex", count_1);
        }
        
    }

    void CountdownTexture3()
    {
        AudioSource audio = gameObject.GetComponent<AudioSource>();
        audio.clip = this.beep;
        audio.Play();
        gameObject.GetComponent<Renderer>().material.SetTexture("_MainTex", count_3);
    }

    public void Explode(Vector3 place)
    {
        if (isGone == true) { return; }

        Exploded();

        // Everything within 5 units of the crate's own position is checked: players are smoked out
        // and trigger1 objects receive GotHit.
        Collider[] playersToLaunch = Physics.OverlapSphere(transform.position, 5);
        for (int i = 0; i < playersToLaunch.Length; i++)
        {
            if (playersToLaunch[i].gameObject.tag == "Player")
            {
                playersToLaunch[i].gameObject.GetComponent<arena_polar_controller>().SmokeOut();
            }
            else if (playersToLaunch[i].gameObject.tag == "trigger1")
            {
                playersToLaunch[i].gameObject.GetComponent<bearm_hitbox>().GotHit();
            }
        }

        round_manager_boss_bearminator rm = GameObject.Find("round_manager_boss_bearminator").GetComponent<round_manager_boss_bearminator>();
        rm.boss_phase2.GetComponent<bearm_phase2_object>().Box_Gone();

        Destroy(gameObject);
    }

    void Exploded()
    {
        isGone = true;
        GameObject prefab;
        if (!isNitro)
        {
            prefab = (GameObject)Instantiate(explosion_prefab, transform.position, Quaternion.identity);
        } else
        {
            prefab = (GameObject)Instantiate(explosion_nitro_prefab, transform.position, Quaternion.identity);
        }

        prefab.GetComponent<explosion_script>().IsReference = false;
    }
}
