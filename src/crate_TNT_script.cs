/*
 * Drives a TNT crate from spawn to explosion. It rises into place from 3 units below its spawn
 * point. It can then be spun along the floor, picked up and thrown, or dropped from the sky.
 * Update runs the rise animation, adds extra fall force over the death plane and ends a spin,
 * while the collision handlers decide when a thrown or spun crate blows up. Spinning or picking
 * the crate up starts a three-step countdown driven by InvokeRepeating. Explode is guarded by
 * isGone, damages players in range and primes nearby TNT and nitro crates.
 */
using UnityEngine;

public class crate_TNT_script : MonoBehaviour {

    public bool armed, spun, reference;
    public AudioClip ex_snd1, ex_snd2, beep;
    public int countdown;
    public Texture count_3, count_2, count_1;
    /// <summary>
    /// Seconds left before a delayed explosion set by Waiter; zero or below means none is pending.
    /// </summary>
    private float DeathClock;
    /// <summary>
    /// Seconds a spin must last before Update may end it, even if the crate has already slowed
    /// down.
    /// </summary>
    public float spunTimer;
    public bool thrown;
    private bool scaled;
    public GameObject attackSource;
    private bool isLocal, canBreakFloor;
    public float throw_drag, spin_drag;
    public GameObject explosion_prefab;
    public Texture normalTexture, ashTexture;
    public GameObject target;
    private float target_scale;
    private Vector3 target_pos;
    /// <summary>
    /// False while Update is still moving the crate toward target_pos; true once it has arrived,
    /// after which the spin, fall and death plane checks run.
    /// </summary>
    private bool anim_state;
    private GameObject playerCarrying;
    /// <summary>
    /// Set by Exploded so that later Explode calls from chain reactions or repeated collisions
    /// return at once.
    /// </summary>
    private bool isGone;
    public Rigidbody body;
    public int ArenaType;

    /// <summary>
    /// Lets a neighbouring explosion set this crate off half a second later instead of calling
    /// Explode from inside the other crate's Explode loop.
    /// </summary>
    public void Waiter()
    {
        DeathClock = 0.5f;
    }

	private void Start()
    {
        isLocal = true;

        // The spawn point becomes the rise target and the crate starts 3 units lower; Update lifts
        // it at 12 units per second, so the rise takes 0.25 seconds.
        target_pos = transform.position;
        transform.position = new Vector3(transform.position.x, transform.position.y - 3, transform.position.z);

        // On arena 3 a crate that was not thrown in cannot move vertically or rotate during the
        // rise.
        if (ArenaType == 3 && !thrown) // Classic
            body.constraints = RigidbodyConstraints.FreezePositionY | RigidbodyConstraints.FreezeRotation;

        if (ArenaType == 1) // Sand
            canBreakFloor = true;
        else if (ArenaType == 2) // Science
        {
            // Arena 2 halves the spin drag, and with advActive and item type 2 or 5 it is divided
            // again by 1.5, so a drag of 3 becomes 1.5 and then 1.
            spin_drag = spin_drag / 2;
            GameObject gamemode_man = GameObject.Find("gamemode_manager");

            if (gamemode_man)
            {
                if ((gamemode_man.GetComponent<gamemodes>().advActive &&
                    (gamemode_man.GetComponent<gamemodes>().advItemType == 2 || gamemode_man.GetComponent<gamemodes>().advItemType == 5)))
                    spin_drag = spin_drag / 1.5f;
            }
        }
        else if(ArenaType == 4 && Random.Range(0,2) == 1) //Temple
        {
            // On arena 4, a roll of 0 or 1 gives half of the crates the ash texture on a fresh
            // copy of their material; PickedUp and SpunIt swap it back to normalTexture.
            Material mat = new Material(GetComponent<MeshRenderer>().material);
            mat.mainTexture = ashTexture;
            GetComponent<MeshRenderer>().material = mat;
        }

        // The target marker stays hidden unless the crate is already marked as thrown.
        if (!thrown)
            target.SetActive(false);
	}

    public void ThrowItUp()
    {
        // Aims 7 units above the current position and clears anim_state, so Update lifts the crate
        // at 16 units per second (about 0.44 seconds) with all motion frozen. On arrival only
        // rotation stays locked, so it falls.
        target_pos = transform.position;
        target_pos = new Vector3(target_pos.x, target_pos.y + 7, target_pos.z);
        body.constraints = RigidbodyConstraints.FreezeAll;
        thrown = true;
        anim_state = false;
        spun = false;
        spunTimer = 0;
        body.drag = throw_drag;
    }
    public void MakeItRain()
    {
        // Moves the crate 40 to 80 units up and sets anim_state so the rise animation is skipped;
        // only Y movement stays free, so it falls straight down onto the shown target marker.
        transform.position = new Vector3(transform.position.x, transform.position.y + Random.Range(40f, 80f), transform.position.z);
        thrown = true;
        anim_state = true;
        body.constraints = (RigidbodyConstraints.FreezeRotation | RigidbodyConstraints.FreezePositionX | RigidbodyConstraints.FreezePositionZ);
        target.SetActive(true);
    }

    private void Update()
    {
        // Nothing advances while the game is paused with a zero time scale.
        if (Time.timeScale == 0)
            return;

        // A pending Waiter delay counts down here and detonates the crate when it runs out.
        if(DeathClock > 0)
        {
            DeathClock -= Time.deltaTime;
            if (DeathClock <= 0)
                Explode(transform.position);
        }

        if (!anim_state)
        {
            // Rise animation at 12 units per second, or 16 when thrown; the early return keeps
            // every later check off until the crate arrives.
            var speed = 12 * Time.deltaTime;

            if (thrown)
                speed = 16 * Time.deltaTime;

            transform.position = Vector3.MoveTowards(transform.position, target_pos, speed);
            if (transform.position == target_pos)
            {
                anim_state = true;
                // On arrival, arena 3 crates and thrown crates keep only rotation locked so they
                // can fall; all others are frozen in place.
                if (ArenaType == 3 || thrown) //Classic
                    body.constraints = RigidbodyConstraints.FreezeRotation;
                else
                    body.constraints = RigidbodyConstraints.FreezeAll;
            }

            return;
        }

        // Makes sure a spun crate has a countdown running; StartCountdown ignores the call once
        // one has begun.
        if (spun && countdown == 0)
            StartCountdown();

        RaycastHit _hit;

        // Temple death symbol
        if (!armed && Physics.Raycast(transform.position, -Vector3.up, out _hit) && _hit.collider.gameObject.name == "Death_plane")
        {
            // When the crate has not been picked up and is over the death plane, its movement is
            // freed and an extra downward force of Physics.gravity.y is added every frame.
            body.constraints = RigidbodyConstraints.FreezeRotation;
            body.AddForce(0, Physics.gravity.y, 0);
        }

        if (spunTimer > 0)
            spunTimer -= Time.deltaTime;

        // The spin ends once the one second timer has run out and the x and z velocity have
        // dropped to 1.25 or less; the check is on speed in either direction.
        if (spun && spunTimer <= 0 && Mathf.Abs(body.velocity.x) <= 1.25f && Mathf.Abs(body.velocity.z) <= 1.25f)
        {
            // Ends the spin. The crate is frozen in place, or on arena 3 keeps X and Z free with Y
            // and rotation locked.
            spunTimer = 0;
            spun = false;

            if (ArenaType != 3)
                body.constraints = RigidbodyConstraints.FreezeAll;
            else
                body.constraints = (RigidbodyConstraints.FreezeRotation | RigidbodyConstraints.FreezePositionY);
        }
    }

    public void StartCountdown()
    {
        // Only starts when no countdown is running, so repeated pickups or spins cannot restart
        // it.
        if (countdown == 0)
        {
            // Clears any leftover repeating call before scheduling a new one, so only one
            // CountdownStep chain ticks at a time.
            CancelInvoke("CountdownStep");
            countdown = 3;
            CountdownSendStart();
            // The first step comes one second from now and then one every second. With count_3
            // shown now, the crate shows 2 at 1 s, 1 at 2 s, and explodes at 3 s.
            InvokeRepeating("CountdownStep", 1, 1);
            CountdownTexture3();
        }
    }

    private void OnCollisionEnter(Collision collision)
    {
        // Collision outcomes are decided only where isLocal is true or on the network server.
        if (!isLocal && !Network.isServer)
            return;

        GameObject other = collision.gameObject;

        // A thrown crate detonates any TNT, nitro or power-up crate it hits, and a basic crate
        // only while that crate has a parent. It then explodes itself unless it hit wumpa fruit.
        if (this.thrown)
        {
            if (other.name == "crate_TNT(Clone)" || other.name == "crate_nitro(Clone)")
            {
                if (other.name == "crate_TNT(Clone)")
                    other.GetComponent<crate_TNT_script>().Explode(other.transform.position);
                else
                    other.GetComponent<crate_nitro_script>().Explode(other.transform.position);
            }

            if (other.name == "crate_basic(Clone)" && other.transform.parent)
                other.GetComponent<crate_behaviour>().Explode(other.transform.position);

            if (other.name == "crate_powerup(Clone)")
                other.GetComponent<crate_powerup>().Explode(other.transform.position);

            // Prevents hitting wumpa fruit from exploding
            if (other.tag != "wumpa")
                Explode(transform.position);
                
        }
        else if (spun)
        {
            if (other.tag == "Walls")
            {
                // A spun crate that hits a wall stops dead instead of exploding.
                body.velocity = Vector3.zero;
                return;
            }
            else if (other.tag == "Floor")
            {
                // On arena 1, a spun crate that has sunk below y = -2 onto a floor_script tile
                // hides that tile and explodes.
                if (canBreakFloor && transform.position.y < -2 && other.GetComponent<floor_script>())
                {
                    other.SetActive(false);
                    Explode(transform.position);
                    return;
                }
            }
            else if(other.tag == "crate" || other.tag == "Player")
            {
                // Hitting a crate or player ends the spin in an explosion; TNT and nitro crates
                // hit this way explode at once rather than after a delay.
                if (other.name == "crate_TNT(Clone)" || other.name == "crate_nitro(Clone)")
                {
                    if (other.name == "crate_TNT(Clone)")
                        other.GetComponent<crate_TNT_script>().Explode(other.transform.position);
                    else
                        other.GetComponent<crate_nitro_script>().Explode(other.transform.position);
                }

                Explode(gameObject.transform.position);
            }
        }

        // After the rise is done, touching the death plane detonates the crate.
        if (anim_state && collision.gameObject.name == "Death_plane")
            Explode(gameObject.transform.position);
    }
    
    /// <summary>
    /// Catches contacts that already existed when the crate became spun or thrown, since
    /// OnCollisionEnter does not fire again for them.
    /// </summary>
    private void OnCollisionStay(Collision collision)
    {
        if (!isLocal && !Network.isServer)
            return;

        if (spun)
        {
            if (collision.gameObject.tag == "crate")
                Explode(transform.position);
            else if (collision.gameObject.tag == "Player")
                Explode(transform.position);
        }
        else if (thrown && collision.gameObject.tag != "wumpa")
            Explode(transform.position);
    }

    private void CountdownStep()
    {
        // CountdownTexture decrements first, so the explosion happens on the step that brings the
        // count to 0.
        CountdownTexture();
        if (countdown == 0)
            Explode(gameObject.transform.position);
    }

    private void CountdownSendStart()
    {
        countdown = 3;
    }

    private void CountdownTexture()
    {
        // Decrements, beeps and shows the face for the new value; at 0 only the beep plays before
        // CountdownStep calls Explode.
        countdown--;
        AudioSource aSource = gameObject.GetComponent<AudioSource>();
        aSource.clip = beep;
        aSource.Play();

        if (countdown == 3)
            gameObject.GetComponent<Renderer>().material.SetTexture("_MainTex", count_3);
        else if (countdown == 2)
            gameObject.GetComponent<Renderer>().material.SetTexture("_MainTex", count_2);
        else if (countdown == 1)
            gameObject.GetComponent<Renderer>().material.SetTexture("_MainTex", count_1);
    }

    private void CountdownTexture3()
    {
        AudioSource aSource = gameObject.GetComponent<AudioSource>();
        aSource.clip = beep;
        aSource.Play();
        gameObject.GetComponent<Renderer>().material.SetTexture("_MainTex", count_3);
    }
    
    public void Explode(Vector3 place)
    {
        // Re-entry guard, because explosions reach this crate from collisions, other crates and
        // the countdown.
        if (isGone)
            return;
        // Instantiates explosion
        Exploded();

        // Destroys the floor tile below
        RaycastHit _hit;

        // On arena 1, a floor_metal_test tile within 2.5 units below the blast point is hidden.
        if (canBreakFloor && Physics.Raycast(place, -Vector3.up, out _hit, 2.5f) && _hit.collider.gameObject.name == "floor_metal_test")
        {
            _hit.collider.gameObject.SetActive(false);
        }

        // The 3.5-unit blast radius is centred on the crate itself, not on place.
        Collider[] _colliders = Physics.OverlapSphere(transform.position, 3.5f);

        foreach (Collider c in _colliders)
        {
            if (c.gameObject.tag == "Player")
            {
                // A penguin is only woken and never damaged; every other player in range takes 4
                // damage.
                if(c.gameObject.name == "penguin")
                {
                    if (!c.gameObject.GetComponent<penguin_script>().wokenUp)
                        c.gameObject.GetComponent<penguin_script>().WakeUp();
                    continue;
                }
                c.gameObject.GetComponent<arena_crate_controller>().DamagePlayer(4, transform.position, false);
            }
            else if(c.gameObject.tag == "crate")
            {
                // TNT and nitro crates in range are primed with Waiter, which spreads chain
                // reactions over half-second steps.
                if (c.gameObject.name == "crate_TNT(Clone)")
                    c.gameObject.GetComponent<crate_TNT_script>().Waiter();
                else if (c.gameObject.name == "crate_nitro(Clone)")
                    c.gameObject.GetComponent<crate_nitro_script>().Waiter();
            }
        }

        // After creating the explosion and hurting the player, destroys itself
        if (!isLocal)
            Network.Destroy(gameObject.GetComponent<NetworkView>().viewID);
        else
            Destroy(gameObject);
    }

    private void Exploded()
    {
        isGone = true;

        GameObject explosion;
        explosion = Instantiate(explosion_prefab, transform.position, Quaternion.identity) as GameObject;
        explosion.GetComponent<explosion_script>().IsReference = false;
    }

    public void Pickup(GameObject guy, Transform bone)
    {
        PickedUp(guy, bone);
    }

    private void PickedUp(GameObject player, Transform bone)
    {
        // Picking up an ash crate in arena 4 restores its normal texture.
        if (this.ArenaType == 4) //Temple Ruins
        {
            if (GetComponent<MeshRenderer>().material.mainTexture == ashTexture)
                GetComponent<MeshRenderer>().material.mainTexture = normalTexture;
        }

        // Holding the crate arms it and starts the countdown if none is running.
        if (countdown == 0)
            StartCountdown();

        this.spun = false;
        this.armed = true;

        // The crate is parented to the carrier's bone with zeroed local rotation and frozen;
        // playerCarrying is kept for the throw direction.
        this.transform.parent = bone;
        this.transform.localRotation = Quaternion.Euler(0, 0, 0);
        playerCarrying = player;
        body.constraints = RigidbodyConstraints.FreezeAll;

        //Disables collider so the player won't hit himself while holding the crate
        GetComponent<BoxCollider>().enabled = false;
        // Turns the collider back on 0.4 seconds later.
        Invoke("Collider_Return", 0.4f);
    }

    public void ThrowSetup(GameObject player)
    {
        // Records the thrower and disables the collider for 0.25 seconds so the crate does not hit
        // them on release.
        attackSource = player;
        GetComponent<BoxCollider>().enabled = false;
        Invoke("Collider_Return", 0.25f);
    }

    void Collider_Return()
    {
        GetComponent<BoxCollider>().enabled = true;
    }

    public void JustSpun(Vector3 forces)
    {
        // A thrown or held crate ignores spins.
        if (thrown || this.armed)
            return;

        SpunIt(forces);
    }

    private void SpunIt(Vector3 forces)
    {
        if (this.ArenaType == 4) //Temple Ruins
        {
            if (GetComponent<MeshRenderer>().material.mainTexture == ashTexture)
                GetComponent<MeshRenderer>().material.mainTexture = normalTexture;
        }

        // A spunTimer of 1 second keeps Update from ending the spin too early; Y and rotation are
        // locked so the push slides the crate along the floor.
        this.spun = true;
        spunTimer = 1f;

        if (countdown == 0)
            StartCountdown();

        body.constraints = (RigidbodyConstraints.FreezeRotation | RigidbodyConstraints.FreezePositionY);
        body.drag = spin_drag;
        body.AddRelativeForce(forces.x, forces.y, forces.z);
    }

    public void JustThrown(int Char)
    {
        ThrownIt(Char);
    }

    private void ThrownIt(int Char) // 1 = Crash, 2 = Coco, 3 = Cortex, 4 = Doctor Nitrus, 5 = Dr N. Gin, 6 = Fake Coco, 7 = Pinstripe, 8 = Ripper Roo, 9 = Uka Uka, 10 = Clumsy
    {

        this.thrown = true;
        this.body.constraints = RigidbodyConstraints.FreezeRotation;
        // Clears velocity, detaches from the bone and takes the carrier's yaw, so the relative
        // force below points where the carrier faces; playerCarrying must already be set by
        // PickedUp.
        this.body.velocity = Vector3.zero;
        this.body.drag = throw_drag;
        this.transform.parent = null;
        this.transform.rotation = Quaternion.Euler(0, playerCarrying.transform.rotation.eulerAngles.y, 0);

        // Each character id sets a forward (Z) force, plus an upward force of 150 for ids 1 and 3;
        // an id outside 1 to 10 adds no force.
        switch (Char)
        {
            case 1: // Crash
                this.body.AddRelativeForce(0, 150, 1400);
                break;
            case 2: // Coco
                this.body.AddRelativeForce(0, 0, 1600);
                break;
            case 3: // Cortex
                this.body.AddRelativeForce(0, 150, 1400);
                break;
            case 4: // Nitrus
                this.body.AddRelativeForce(0, 0, 2000);
                break;
            case 5: // N. Gin
                this.body.AddRelativeForce(0, 0, 1600);
                break;
            case 6: // Fake Coco
                this.body.AddRelativeForce(0, 0, 1600);
                break;
            case 7: // Pinstripe
            case 8: // Ripper
                this.body.AddRelativeForce(0, 0, 1800);
                break;
            case 9: // Uka Uka
                this.body.AddRelativeForce(0, 0, 2000);
                break;
            case 10: // Clumsy
                this.body.AddRelativeForce(0, 0, 1600);
                break;
        }
    }

    public void SetPos(Vector3 pos)
    {
        SetPos1(pos);
    }

    private void SetPos1(Vector3 pos)
    {
        this.transform.position = pos;
    }

    public void FallDown() // Used for the item swap power up!
    {
        FallDown1();
    }

    private void FallDown1()
    {
        // Detaches the crate, aims target_pos 4 units above it, leaves only Y movement free and
        // marks it as thrown with throw drag.
        this.transform.parent = null;
        target_pos = transform.position;
        target_pos = new Vector3(target_pos.x, target_pos.y + 4, target_pos.z);
        this.scaled = false;
        this.body.constraints = (RigidbodyConstraints.FreezeRotation | RigidbodyConstraints.FreezePositionX | RigidbodyConstraints.FreezePositionZ);
        thrown = true;
        this.body.drag = throw_drag;
    }
}
