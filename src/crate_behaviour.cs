/*
 * Controls a basic crate with the same rise, spin, pickup and throw flow as the TNT crate. It also
 * supports time-trial variants that change its texture and freeze the arcade timer when one
 * carried by a human explodes. Update lifts the crate into place while scaled is false, adds extra
 * fall force over the death plane, and ends a spin after a fixed number of frames once the crate
 * has slowed. Collisions turn thrown and spun crates into explosions and set off or prime TNT and
 * nitro crates. Explode, guarded by isGone, deals 2 damage to players in range except the thrower.
 */
using UnityEngine;

public class crate_behaviour : MonoBehaviour {
	
	public bool armed, spun, reference;
    public AudioClip ex_snd1, ex_snd2;
    public bool thrown;
    /// <summary>
    /// Frame counter for a spin. SpunIt sets it to 61 and Update counts it down to 1, so a spin
    /// lasts at least 60 rendered frames before it may end.
    /// </summary>
    public int spunTimer;
    public GameObject attackSource;
    public GameObject explosion_prefab;
    public float throw_drag, spin_drag;
    private bool isLocal;
    /// <summary>
    /// False while Update is still moving the crate toward target_pos; true once it has arrived, or
    /// at once when dropped by MakeItRain.
    /// </summary>
    private bool scaled;
	public Texture normalTexture, ashTexture;
	public GameObject target;
	private float target_scale;
    private Vector3 target_pos;
    private GameObject playerCarrying;
    private bool isGone;

    public Texture ttTexture_1, ttTexture_2, ttTexture_3;
    public bool isTT;
    /// <summary>
    /// Which time-trial variant this crate is, as passed to Set_TT.
    /// </summary>
    private int TT_value;
    /// <summary>
    /// Set when a non-AI player picks up a time-trial crate; only then does its explosion freeze
    /// the arcade timer.
    /// </summary>
    public bool primed_by_player;

    /// <summary>
    /// True for every crate spawned in arena 4, whether or not it got the ash texture, so pickup
    /// and spin always reset its texture there.
    /// </summary>
    private bool isAsh;

    public Rigidbody body;
    public int ArenaType;
	
	private void Start() {

        isLocal = true;

        // The spawn point becomes the rise target and the crate starts 3 units lower; at 12 units
        // per second the rise takes 0.25 seconds.
        target_pos = transform.position;
        transform.position = new Vector3(transform.position.x, transform.position.y - 3, transform.position.z);

        // On arena 3 a crate that was not thrown in cannot move vertically or rotate during the
        // rise.
        if (ArenaType == 3 && !thrown) // Classic
            body.constraints = RigidbodyConstraints.FreezePositionY | RigidbodyConstraints.FreezeRotation;

        if(ArenaType == 2) //Science
        {
            // Arena 2 halves the spin drag, and with advActive and item type 2 or 5 divides it
            // again by 1.5, so 3 becomes 1.5 and then 1.
            spin_drag = spin_drag / 2;
            var gamemode_man = GameObject.Find("gamemode_manager");

            if (gamemode_man)
                if (gamemode_man.GetComponent<gamemodes>().advActive && (gamemode_man.GetComponent<gamemodes>().advItemType == 2 || gamemode_man.GetComponent<gamemodes>().advItemType == 5))
                    spin_drag = spin_drag / 1.5f;
        }
        else if(ArenaType == 4) //Temple
        {
            isAsh = true;

            if (Random.Range(0, 2) == 1)
            {
                // A roll of 0 or 1 gives half of the arena 4 crates the ash texture on a fresh
                // copy of their material.
                Material mat = new Material(GetComponent<MeshRenderer>().material);
                mat.mainTexture = ashTexture;
                GetComponent<MeshRenderer>().material = mat;
            }
        }

        if (!thrown)
            target.SetActive(false);
	}

    public void Set_TT(int value)
    {
        // Applies the variant texture to a copy of the material. A value other than 1 to 3 keeps
        // the current texture but still marks the crate as time-trial with that value.
        Material mat = new Material(GetComponent<MeshRenderer>().material);

        if (value == 1)
            mat.mainTexture = ttTexture_1;
        else if (value == 2)
            mat.mainTexture = ttTexture_2;
        else if (value == 3)
            mat.mainTexture = ttTexture_3;

        isTT = true;
        TT_value = value;
        GetComponent<MeshRenderer>().material = mat;
    }

    public void ThrowItUp()
    {
        // Aims 7 units up and clears scaled, so Update lifts the crate at 16 units per second
        // (about 0.44 seconds) while frozen. After that only rotation stays locked, so it falls.
        target_pos = transform.position;
        target_pos = new Vector3(target_pos.x, target_pos.y + 7, target_pos.z);
        this.scaled = false;
        body.constraints = RigidbodyConstraints.FreezeAll;
        thrown = true;
        spun = false;
        spunTimer = 0;
        body.drag = throw_drag;
    }

    public void MakeItRain()
    {
        // Moves the crate 40 to 80 units up; scaled is set so the rise is skipped, and only Y
        // movement stays free so it drops onto the shown target marker.
        transform.position = new Vector3(transform.position.x, transform.position.y + Random.Range(40f, 80f), transform.position.z);
        thrown = true;
        scaled = true;
        body.constraints = (RigidbodyConstraints.FreezeRotation | RigidbodyConstraints.FreezePositionX | RigidbodyConstraints.FreezePositionZ);
        target.SetActive(true);
    }
	
	private void Update() {

		// Nothing advances while the game is paused with a zero time scale.
		if(Time.timeScale == 0)
            return;

		if(!scaled)
		{
            // Rise animation at 12 units per second, or 16 when thrown; the early return holds
            // back every later check until the crate arrives.
            float speed = 12 * Time.deltaTime;

            if (thrown)
                speed = 16 * Time.deltaTime;

            transform.position = Vector3.MoveTowards(transform.position, target_pos, speed);
            if(transform.position == target_pos)
            {
                // On arrival, arena 3 crates and thrown crates keep only rotation locked so they
                // can fall; all others are frozen.
                if (ArenaType == 3 || thrown) //Classic
                    body.constraints = RigidbodyConstraints.FreezeRotation;
                else
                    body.constraints = RigidbodyConstraints.FreezeAll;
                scaled = true;
            }

            return;
		}

        RaycastHit _hit;

        // When the crate has not been picked up and is over the death plane, its movement is freed
        // and an extra downward force of Physics.gravity.y is added every frame.
        if (!armed && Physics.Raycast(transform.position, -Vector3.up, out _hit) &&  _hit.collider.gameObject.name == "Death_plane") // Temple death symbol
		{
            body.constraints = RigidbodyConstraints.FreezeRotation;
            body.AddForce(0, Physics.gravity.y, 0);
		}

        // Counts down by one per frame while above 1, so it stops at 1; the check below then runs
        // every frame until X and Z speed are both 1.25 or less.
        if (spunTimer > 1)
            spunTimer--;

        if(spunTimer == 1)
		{
            if (Mathf.Abs(body.velocity.x) <= 1.25f && Mathf.Abs(body.velocity.z) <= 1.25f)
            {
                spunTimer = 0;
                spun = false;

                // Ends the spin: frozen in place, or on arena 3 left free in X and Z.
                if (ArenaType != 3) // Not classic arena
                    body.constraints = RigidbodyConstraints.FreezeAll;
                else
                    body.constraints = (RigidbodyConstraints.FreezeRotation | RigidbodyConstraints.FreezePositionY);
            }
		}
	}

    private void OnCollisionEnter(Collision collision)
    {
        GameObject other = collision.gameObject;

        if (this.thrown)
        {
            // A thrown crate detonates any nitro, power-up or parented basic crate it hits, then
            // explodes itself unless it hit wumpa fruit.
            if (other.name == "crate_nitro(Clone)")
                other.GetComponent<crate_nitro_script>().Explode(other.transform.position);

            if (other.name == "crate_TNT(Clone)")
            {
                // An idle TNT crate hit by a thrown basic crate only starts its countdown. This
                // crate then vanishes with an explosion effect but no area damage. A TNT crate
                // that is already counting down explodes at once.
                if (other.GetComponent<crate_TNT_script>().countdown == 0)
                {
                    other.GetComponent<crate_TNT_script>().StartCountdown();
                    if (!isGone)
                        Exploded();
                    Destroy(gameObject);
                    return;
                }

                other.GetComponent<crate_TNT_script>().Explode(other.transform.position);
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
            // A spun crate hitting a wall, crate or player explodes. A nitro crate hit this way is
            // exploded and its object destroyed, and a TNT crate is primed with a half-second
            // delay.
            if (other.tag != "Floor" && (other.tag == "Walls" || other.tag == "crate" || other.tag == "Player"))
            {
                if (other.name == "crate_nitro(Clone)")
                {
                    other.GetComponent<crate_nitro_script>().Explode(other.transform.position);
                    Destroy(other);
                }

                if (other.name == "crate_TNT(Clone)")
                    other.GetComponent<crate_TNT_script>().Waiter();

                Explode(transform.position);
            }
            else if (transform.position.y < -2)
            {
                // A spun crate touching anything else after sinking below y = -2 explodes.
                Explode(transform.position);
                return;
            }
        }

        // After the rise is done, touching the death plane detonates the crate.
        if (scaled && collision.gameObject.name == "Death_plane")
            Explode(gameObject.transform.position);
    }

    private void OnCollisionStay(Collision collision)
    {
        // Handles contacts that already existed when the crate became spun or thrown, but only
        // where isLocal is true or on the network server.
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

    public void Explode(Vector3 place)
    {
        // Re-entry guard, because explosions reach this crate from collisions and from other
        // crates.
        if (isGone)
            return;

        // Only a time-trial crate armed by a human player freezes the arcade timer, passing
        // TT_value to FreezeTimer.
        if (isTT && primed_by_player)
        {
            GameObject TT_display = GameObject.Find("gui_arcade_timer");
            TT_display.GetComponent<arc_timer>().FreezeTimer(TT_value);
        }

        Exploded();

        // Two passes over the same 3.5-unit sphere: the first primes every TNT and nitro crate in
        // range with Waiter, the second damages players.
        Collider[] _colliders = Physics.OverlapSphere(transform.position, 3.5f);
        foreach (Collider c in _colliders)
        {
            if (c.gameObject.tag == "crate")
            {
                if (c.gameObject.name == "crate_TNT(Clone)")
                    c.gameObject.GetComponent<crate_TNT_script>().Waiter();
                else if (c.gameObject.name == "crate_nitro(Clone)")
                    c.gameObject.GetComponent<crate_nitro_script>().Waiter();
            }
        }

        _colliders = Physics.OverlapSphere(transform.position, 3.5f);
        foreach (Collider c in _colliders)
        {
            if (c.gameObject.tag == "Player")
            {
                // A penguin is only woken, and the thrower recorded by ThrowSetup is spared. Every
                // other player takes 2 damage, and with no attackSource every player in range is
                // hit.
                if (c.gameObject.name == "penguin")
                {
                    if (!c.gameObject.GetComponent<penguin_script>().wokenUp)
                        c.gameObject.GetComponent<penguin_script>().WakeUp();
                }
                else if(attackSource)
                {
                    if (c.gameObject.GetInstanceID() != attackSource.GetInstanceID())
                        c.gameObject.GetComponent<arena_crate_controller>().DamagePlayer(2, transform.position, false);
                }
                else
                    c.gameObject.GetComponent<arena_crate_controller>().DamagePlayer(2, transform.position, false);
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

        // Instantiates explosion and sets up it's values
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
        // In arena 4, pickup restores the variant texture for a time-trial crate, or the normal
        // one otherwise.
        if(isAsh)
        {
            if(isTT)
            {
                if (TT_value == 1) // Wumpa
                    GetComponent<MeshRenderer>().material.mainTexture = ttTexture_1;
                else if (TT_value == 2) // Iron
                    GetComponent<MeshRenderer>().material.mainTexture = ttTexture_2;
                else if (TT_value == 3) // Nitro
                    GetComponent<MeshRenderer>().material.mainTexture = ttTexture_3;
                else
                    GetComponent<MeshRenderer>().material.mainTexture = normalTexture;
            }
            else
                GetComponent<MeshRenderer>().material.mainTexture = normalTexture;
        }

        if(isTT)
        {
            // Only a human carrier primes a time-trial crate to freeze the timer.
            if (!player.GetComponent<arena_crate_controller>().isAI) // P1 Controlled by player
                primed_by_player = true;
        }

        // Arms the crate, parents it to the carrier's bone with zeroed local rotation and freezes
        // it; playerCarrying is kept for the throw direction.
        this.armed = true;
        this.spun = false;
        playerCarrying = player;
        this.transform.parent = bone;
        this.transform.localRotation = Quaternion.Euler(0, 0, 0);
        body.constraints = RigidbodyConstraints.FreezeAll;
        
        //Disables collider so the player won't hit himself while holding the crate
        GetComponent<BoxCollider>().enabled = false;
        // Turns the collider back on 0.4 seconds later.
        Invoke("Collider_Return", 0.4f);
    }

    public void ThrowSetup(GameObject player)
    {
        // Records the thrower so Explode spares them, and disables the collider for 0.25 seconds
        // so the crate does not hit them on release.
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
        if(isAsh)
        {
            if(isTT)
            {
                if (TT_value == 1) // Wumpa
                    GetComponent<MeshRenderer>().material.mainTexture = ttTexture_1;
                else if (TT_value == 2) // Iron
                    GetComponent<MeshRenderer>().material.mainTexture = ttTexture_2;
                else if (TT_value == 3) // Nitro
                    GetComponent<MeshRenderer>().material.mainTexture = ttTexture_3;
                else
                    GetComponent<MeshRenderer>().material.mainTexture = normalTexture;
            }
            else
                GetComponent<MeshRenderer>().material.mainTexture = normalTexture;
        }

        this.spun = true;
        // A counter of 61 frames keeps Update from ending the spin too early; Y and rotation are
        // locked so the push slides the crate along the floor.
        spunTimer = 61;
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
        // Detaches the crate and aims 4 units up with scaled cleared, so Update lifts it at 16
        // units per second (0.25 seconds). Because it is marked as thrown, only rotation stays
        // locked afterwards and it falls.
        this.transform.parent = null;
        target_pos = transform.position;
        target_pos = new Vector3(target_pos.x, target_pos.y + 4, target_pos.z);
        this.scaled = false;
        this.body.constraints = (RigidbodyConstraints.FreezeRotation | RigidbodyConstraints.FreezePositionX | RigidbodyConstraints.FreezePositionZ);
        thrown = true;
        this.body.drag = throw_drag;
    }
}
