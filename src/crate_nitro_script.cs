/*
 * Runs a nitro crate that rises 3 units into its spawn spot, then waits, and explodes on contact
 * once it is thrown, or when it is spun into crates or players. Update drives the rise while
 * anim_state is false, counts down the delayed blast set by Waiter, pulls the crate into holes
 * over the death plane, and ends a spin once the crate slows. Explode runs once per crate because
 * of isGone. It creates the explosion prefab, damages or wakes players within 3.5 units, starts a
 * half-second Waiter on nearby TNT and nitro crates, and removes the object. JustThrown reads the
 * carrier recorded by Pickup, so Pickup must come first.
 */
using UnityEngine;

public class crate_nitro_script : MonoBehaviour {
    public AudioClip explosion_sound;
    public bool reference = false;
    public GameObject explosion_prefab;
    /// <summary>
    /// Seconds left before a delayed blast; 0 means none is pending. Update counts it down and
    /// calls Explode when it reaches 0 or below.
    /// </summary>
    private float DeathClock = 0;
    /// <summary>
    /// Start sets this true, so Explode goes through Destroy; the Network.Destroy branch runs only
    /// when it is false.
    /// </summary>
    private bool isLocal = false;
    /// <summary>
    /// Set only for ArenaType 1; it lets a spun crate break a floor_script tile and lets Explode
    /// disable a floor_metal_test tile beneath it.
    /// </summary>
    private bool canBreakFloor = false;

    //carryable
    public bool thrown = false;
    public float throw_drag;
    public float spin_drag;
    public Texture normalTexture;

    //ash levels
    public Texture ashTexture;
    public GameObject target;
    private float target_scale;

    //player attacking
    public GameObject target_player = null;
    public GameObject attackSource = null;
    public bool spun = false;
    /// <summary>
    /// Set by PickedUp; while true, JustSpun ignores spin requests.
    /// </summary>
    public bool armed = false; //prevents any further collisions.

    /// <summary>
    /// False while the crate moves toward target_pos; once true, collisions with the death plane
    /// explode it and the hole and spin checks in Update run.
    /// </summary>
    private bool anim_state = false;
    private Vector3 target_pos;
    /// <summary>
    /// Carrier recorded by PickedUp; ThrownIt reads its yaw, so it must be set before JustThrown.
    /// </summary>
    private GameObject playerCarrying;

    //failsafe
    private bool isGone = false;
    public Rigidbody body;

    //arena_specific
    public float spunTimer = 0;
    public int ArenaType = 0;

    public void Waiter()
    {
        // Starts or restarts a 0.5 s fuse, so a crate caught in a blast explodes half a second
        // later in Update rather than in the same frame. Calling it again while the fuse is
        // running sets it back to 0.5.
        DeathClock = .5f;
    }

    public void MakeItRain()
    {
        // Drops the crate from 40 to 80 units above its spot. It is marked thrown and settled, so
        // its first contact with anything not tagged wumpa explodes it, and locking X and Z makes
        // it fall straight down.
        transform.position = new Vector3(transform.position.x, transform.position.y + Random.Range(40f, 80f), transform.position.z);
        thrown = true;
        anim_state = true;
        body.constraints = RigidbodyConstraints.FreezeRotation | RigidbodyConstraints.FreezePositionX | RigidbodyConstraints.FreezePositionZ;
        target.SetActive(true);
    }

    // Use this for initialization
    void Start () {
        isLocal = true;
        // The spawn spot becomes the rise target, and the crate starts 3 units lower; at 12 units
        // per second Update brings it up in 0.25 s.
        target_pos = transform.position;
        transform.position = new Vector3(transform.position.x, transform.position.y -3, transform.position.z);

        // In arena 3 an unthrown crate stays level but can slide along X and Z.
        if (ArenaType == 3 && !thrown)
        {
            body.constraints = RigidbodyConstraints.FreezeRotation | RigidbodyConstraints.FreezePositionY;
        }

        if (ArenaType == 1)
        {
            canBreakFloor = true;
        }    
        else if(ArenaType == 4)
        {
            // The integer Random.Range excludes its upper bound, so this is a 50% roll between 0
            // and 1. A new material is built from the renderer's, so only this crate shows the ash
            // texture.
            if(Random.Range(0,2) == 1)
            {
                //turn into an ash crate.
                Material material_2 = new Material(GetComponent<MeshRenderer>().material);
                material_2.mainTexture = ashTexture;
                GetComponent<MeshRenderer>().material = material_2;
            }
        }
        // The target marker shows only for a crate that arrives already thrown.
        if(!thrown)
        {
            target.SetActive(false);
        }
    }
	
    void Update()
    {
        // While paused, neither the fuse nor the rise advances.
        if     (Time.timeScale == 0)
        {
            return;
        }
 
		if(DeathClock > 0)
        {
            DeathClock-=Time.deltaTime;
            if(DeathClock <= 0)
            {
                Explode(transform.position);
            }
        }

        if (!anim_state)
        {
            // MoveTowards never overshoots and lands exactly on target_pos, so the equality test
            // below does become true.
            transform.position = Vector3.MoveTowards(transform.position, target_pos, (11f + 1f) * Time.deltaTime);
            if (transform.position == target_pos)
            {
                anim_state = true;
                // Once settled, an arena 3 crate keeps free position and every other crate is
                // frozen solid.
                if (ArenaType == 3)
                {
                    body.constraints = RigidbodyConstraints.FreezeRotation;
                }
                else
                {
                    body.constraints = RigidbodyConstraints.FreezeAll;
                }
            }
        }
        else
        {
            //check if theyre above a hole.
            RaycastHit hit;
            // The ray has no length limit and reports the first collider below. If that is the
            // death plane, the position locks come off and an extra gravity-sized push drags the
            // crate down until it touches the plane and explodes.
            if (Physics.Raycast(transform.position, -Vector3.up, out hit))
            {
                if (hit.collider.gameObject.name == "Death_plane")
                {
                    //dont let them fly off.
                    body.constraints = RigidbodyConstraints.FreezeRotation;
                    body.AddForce(0f, Physics.gravity.y, 0);
                }
            }

            if (spunTimer > 0)
            {
                spunTimer -= Time.deltaTime;
            }

            // The spin ends only after spunTimer runs out and both horizontal speeds are at most
            // 1.25. A velocity of (1.0, y, -1.3) fails on z, so the crate stays spun.
            if (spun)
            {
                if (spunTimer <= 0)
                {
                    // The speed along x and z is tested in both directions.
                    if (Mathf.Abs(body.velocity.x) <= 1.25f)
                    {
                        if (Mathf.Abs(body.velocity.z) <= 1.25f)
                        {
                            spunTimer = 0;
                            spun = false;

                            // Both branches lock the crate again; arena 3 keeps X and Z free.
                            if (ArenaType != 3)
                            {
                                body.constraints = RigidbodyConstraints.FreezeAll;
                            }
                            else
                            {
                                body.constraints = RigidbodyConstraints.FreezeRotation | RigidbodyConstraints.FreezePositionY;
                            }
                        }
                    }
                }
            }
        }
	}
    
    public void RemoteExplode()
    {
        Explode(transform.position);
    }

    void OnCollisionEnter(Collision collision)
    {
        GameObject col = collision.gameObject;
        if (anim_state)
        {
            if (col.name == "Death_plane")
            {
                //lets get rid of this!
                Explode(transform.position);
            }
        }

        // A thrown crate explodes on anything not tagged wumpa; because of the else below, this
        // takes precedence over the spun rules.
        if(thrown)
        {
            if (col.tag != "wumpa")
            {
                Explode(transform.position);
            }
        }

        else if(spun)
        {
            // A spun crate stops dead against walls without exploding.
            if (col.tag == "Walls")
            {
                body.velocity = Vector3.zero;
                return;
            }

            else if(col.tag == "Floor")
            {
                if(canBreakFloor)
                {
                    // The floor breaks only once the crate has sunk below y = -2 and the collider
                    // carries a floor_script; the tile is disabled and the crate explodes.
                    if (transform.position.y < -2)
                    {
                        if(col.GetComponent<floor_script>() != false)
                        {
                            col.SetActive(false);
                            Explode(transform.position);
                            return;
                        }
                    }
                }                
            }

            else if (col.tag == "crate" || col.tag == "Player")
            {
                // TNT and nitro crates that are hit blow up at once; any crate or player hit also
                // makes this crate explode.
                if (col.name == "crate_TNT(Clone)" || col.name == "crate_nitro(Clone)")
                {

                    if (col.name == "crate_TNT(Clone)")
                    {
                        col.GetComponent<crate_TNT_script>().Explode(col.transform.position);
                    }

                    else
                    {
                        col.GetComponent<crate_nitro_script>().Explode(col.transform.position);
                    }
                }

                Explode(gameObject.transform.position);
            }
        }
    }
    
    public void Explode(Vector3 place)
    {
        if(isGone)
        {
            return;
        }

        Exploded();

        RaycastHit hit;
        // This 2.5-unit downward ray starts at place, but the damage sphere below is centred on
        // the crate's own position.
        if(canBreakFloor)
        {
            if (Physics.Raycast(place, -Vector3.up, out hit, 2.5f))
            {
                if (hit.collider.gameObject.name == "floor_metal_test")
                {
                    hit.collider.gameObject.SetActive(false);
                }
            }
        }

        //end break floor

        Collider[] Col = Physics.OverlapSphere(transform.position, 3.5f);
        for (int i = 0; i < Col.Length; i++)
        {
            // The penguin is only woken if still asleep; every other player takes 5 damage from
            // the crate's position, with no exemption for attackSource.
            if (Col[i].gameObject.tag == "Player")
            {
              if (Col[i].gameObject.name == "penguin")
                {
                    if (Col[i].gameObject.GetComponent<penguin_script>().wokenUp == false)
                    {
                        Col[i].gameObject.GetComponent<penguin_script>().WakeUp();
                    }
                }
                else
                {
                    Col[i].gameObject.GetComponent<arena_crate_controller>().DamagePlayer(5, transform.position, false);
                }
            }

            else if (Col[i].gameObject.tag == "crate")
            {
                if (Col[i].gameObject.name == "crate_TNT(Clone)")
                {
                    Col[i].gameObject.GetComponent<crate_TNT_script>().Waiter();
                }

                else if (Col[i].gameObject.name == "crate_nitro(Clone)")
                {
                    Col[i].gameObject.GetComponent<crate_nitro_script>().Waiter();
                }
            }
        }

        if (isLocal == false)
        {
            Network.Destroy(gameObject.GetComponent<NetworkView>().viewID);
        }
        else
        {
            Destroy(gameObject);
        }
    }

    void Exploded()
    {
        isGone = true;
        // The spawned explosion is marked as not a reference copy.
        GameObject explode = Instantiate(explosion_prefab, transform.position, Quaternion.identity) as GameObject;
        explode.GetComponent<explosion_script>().IsReference = false;
    }

    //time to get the hell outta here.
    public void Launched()
    {
        // Only Y rotation is locked, velocity is cleared, and throw drag applies before the force
        // below.
        thrown = true;
        body.constraints = RigidbodyConstraints.FreezeRotationY;
        body.velocity = Vector3.zero;
        body.drag = throw_drag;

        //no one cares if this is network synced, really.
        if (target_player)
        {
            // The force is in the crate's local axes: 70 per unit of gap and a fixed 800 upward. A
            // target 5 units along +x and 2 along -z gives (350, 800, -140).
            float f_1 = target_player.transform.position.x - transform.position.x;
            float f_2 = target_player.transform.position.z - transform.position.z;

            // Sideways force grows with the x gap to the target. The z term pushes toward the
            // side the target is on.
            body.AddRelativeForce(f_1 * 70, 800, f_2 * 70);
        }
        else
        {
            // With no target the crate is removed; Destroy takes effect at the end of the frame,
            // so the unparenting below still runs.
            Destroy(gameObject);
        }

        transform.parent = null;
    }
    
    public void Pickup(GameObject player, Transform bone)
    {
        PickedUp(player, bone);
    }

    /// <summary>
    /// Carrying resets an ash crate to its normal texture, ends any spin and marks it armed.
    /// </summary>
    void PickedUp(GameObject player, Transform bone)
    {
        //return to normal.
       if (ArenaType == 4)
        {
            GetComponent<MeshRenderer>().material.mainTexture = normalTexture;
        }

        spun = false;
        armed = true; //stop anything from exploding.
        playerCarrying = player;
        // The crate is attached to the carrier's bone with zero local rotation and is frozen, so
        // it follows the bone rather than physics.
        transform.parent = bone;
     
		transform.localRotation = Quaternion.Euler(0, 0, 0);

        body.constraints = RigidbodyConstraints.FreezeAll;
        // The collider is off for 0.4 s, then Collider_Return turns it back on. ThrowSetup does
        // the same for 0.25 s, and whichever Invoke fires first re-enables it.
        GetComponent<BoxCollider>().enabled = false;
        Invoke("Collider_Return", .4f);
    }

    public void ThrowSetup(GameObject player)
    {
        //just setup who the crate should not hit if spun.
        attackSource = player;
        GetComponent<BoxCollider>().enabled = false;
        Invoke("Collider_Return", .25f);
    }
    void Collider_Return()
    {
        GetComponent<BoxCollider>().enabled = true;
    }

    public void FallDown()
    {
        FallDown1();
    }

    void FallDown1()
    {
        // The crate is detached and sent back to the rise animation, with a target 4 units above
        // where it was dropped. At 12 per second that takes about 0.33 s, and thrown makes its
        // next non-wumpa contact explode it.
        transform.parent = null;
       
        target_pos = transform.position;
        target_pos = new Vector3(target_pos.x, target_pos.y + 4, target_pos.z);

        anim_state = false;
        body.constraints = RigidbodyConstraints.FreezeRotation | RigidbodyConstraints.FreezePositionX | RigidbodyConstraints.FreezePositionZ;
        thrown = true;

        body.drag = throw_drag;
    }



    //spinning - throwing.
    public void JustThrown(int Char)
    {
        ThrownIt(Char);
    }

    /// <summary>
    /// The crate is turned to the carrier's yaw, so the local +z force points where the carrier
    /// faces. Char picks the strength; for example 4 or 9 give 2000 forward. Values outside 1–10
    /// add no force and leave the crate to fall under throw drag.
    /// </summary>
    void ThrownIt(int Char)
    {
        thrown = true;
        body.constraints = RigidbodyConstraints.FreezeRotation;
        body.velocity = Vector3.zero; //resets velocity.
        body.drag = throw_drag;
        transform.parent = null;

        transform.rotation = Quaternion.Euler(0, playerCarrying.transform.rotation.eulerAngles.y, 0);

        //left or right
        if (Char == 1 || Char == 3)
        {
            body.AddRelativeForce(0, 150, 1400);
        }
        else if (Char == 2 || Char == 6)
        {
            body.AddRelativeForce(0, 0, 1600);
        }
        else if (Char == 4 || Char == 9)
        {
            body.AddRelativeForce(0, 0, 2000);
        }

        else if (Char == 5 || Char == 10)
        {
            body.AddRelativeForce(0, 0, 1600);
        }

        else if (Char == 7 || Char == 8)
        {
            body.AddRelativeForce(0, 0, 1800);
        }


    }

    public void JustSpun(Vector3 forces)
    {
        // Spin requests are ignored once the crate has been thrown or picked up.
        if (!thrown)
        {
            if (!armed)
            {
                SpunIt(forces);
            }
        }
    }

    /// <summary>
    /// Any ash look is cleared, then the crate slides flat with Y locked for at least one second
    /// under spin drag, pushed by forces in its local axes.
    /// </summary>
    void SpunIt(Vector3 forces)
    {
       if (ArenaType == 4)
        {
            if (GetComponent<MeshRenderer>().material.mainTexture == ashTexture)
            {
                GetComponent<MeshRenderer>().material.mainTexture = normalTexture;
            }
        }
        spun = true;
        spunTimer = 1;
        body.constraints = RigidbodyConstraints.FreezeRotation | RigidbodyConstraints.FreezePositionY;
        body.drag = spin_drag;
        body.AddRelativeForce(forces.x, forces.y, forces.z);
    }

    public void SetPos(Vector3 pos)
    {
        SetPos1(pos);
    }

    void SetPos1(Vector3 pos)
    {
        transform.position = pos;
    }
}
