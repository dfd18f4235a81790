/*
 * Runs a powerup crate that, once destroyed, leaves one powerup chosen at random from
 * powerup_prefabs 3 units above a point, at most once per crate. Start moves the crate 3 units
 * down, and Update raises it back in local space, then watches for holes and ends spins by a frame
 * counter. Collisions while thrown or spun, a spin request and the death plane all end in Explode.
 * Explode runs once, because of isGone. It gives nearby TNT and nitro crates a fuse, hurts players
 * only when the crate was not spun, spawns the powerup and destroys the crate. Set_TT gives the
 * crate one of three textures and records the chosen value.
 */
using UnityEngine;

public class crate_powerup : MonoBehaviour
{

    public bool armed = false;
    public bool spun = false;

    public AudioClip ex_snd1;
    public AudioClip ex_snd2;

    public bool reference = false;

    public bool thrown = false;
    /// <summary>
    /// Counted in frames: Update lowers it once per frame while above 1, and runs the settle check
    /// when it equals 1.
    /// </summary>
    public int spunTimer = 0;

    //player attacking
    public GameObject attackSource = null;

    public GameObject explosion_prefab;


    //motion
    bool scaled = false;

    public GameObject[] powerup_prefabs;
    /// <summary>
    /// Makes Spawn_Powerup create at most one powerup, even when several paths reach it.
    /// </summary>
    bool spawned = false;

    public float throw_drag;
    public float spin_drag;
    public Texture normalTexture;

    //ash levels
    public Texture ashTexture;

    private Vector3 target_pos;
    private bool anim_state = false;

    private GameObject playerCarrying;

    private bool isLocal = true;
    private bool isGone = false;
    /// <summary>
    /// Together with isScore, this picks the early exit in Explode, which spawns at place and skips
    /// player damage.
    /// </summary>
    public bool isDing = false;
    public Rigidbody body;

    //TPP test.
    public bool isScore = false;

    //arena_specific
    public int ArenaType = 0;

    public Texture ttTexture_1;
    public Texture ttTexture_2;
    public Texture ttTexture_3;
    public bool isTT = false;
    public int TT_value = 0;

    void Start()
    {
        GameObject g_m = GameObject.Find("game_manager");
        if (g_m)
        {
            if (g_m.GetComponent<round_behaviour>().isLocal == false)
            {
                isLocal = false;
            }
        }
        else if (!g_m)
        {
            isLocal = true;
        }


        // The rise uses localPosition, so the 3-unit drop and target are relative to any parent
        // the crate spawns under.
        target_pos = transform.localPosition;
        transform.localPosition = new Vector3(transform.localPosition.x, transform.localPosition.y - 3, transform.localPosition.z);

        if (ArenaType == 3 && !thrown)
        {
            body.constraints = RigidbodyConstraints.FreezeRotation | RigidbodyConstraints.FreezePositionY;
        }
        // Arena 2 halves spin drag, and divides it by 1.5 more for advanced item types 2 or 5; for
        // example 6 becomes 3, then 2.
        if (ArenaType == 2)
        {
            spin_drag = spin_drag / 2f;
            GameObject G_M = GameObject.Find("gamemode_manager");

            if (G_M)
            {
                if (G_M.GetComponent<gamemodes>().advActive)
                {
                    if (G_M.GetComponent<gamemodes>().advItemType == 2 || G_M.GetComponent<gamemodes>().advItemType == 5)
                    {
                        spin_drag = spin_drag / 1.5f;
                    }
                }
            }
        }
        else if (ArenaType == 4)
        {
            // The integer Random.Range gives 0 or 1, so about half the crates get a separate ash
            // material.
            if (Random.Range(0, 2) == 1)
            {
                //turn into an ash crate.
                Material material_2 = new Material(GetComponent<MeshRenderer>().material);
                material_2.mainTexture = ashTexture;
                GetComponent<MeshRenderer>().material = material_2;
            }
        }
    }

    /// <summary>
    /// Values 1–3 pick a texture; any other value keeps the copied material's texture but still
    /// sets isTT and TT_value.
    /// </summary>
    public void Set_TT(int value)
    {
        Material material_2 = new Material(GetComponent<MeshRenderer>().material);

        if (value == 1)
        {
            material_2.mainTexture = ttTexture_1;
        }

        if (value == 2)
        {
            material_2.mainTexture = ttTexture_2;
           
        }
        if (value == 3)
        {
            material_2.mainTexture = ttTexture_3;
        }

        isTT = true;
        TT_value = value;

        GetComponent<MeshRenderer>().material = material_2;
    }

    // Update is called once per frame
    void Update()
    {
        if (Time.timeScale == 0)
        {
            return;
        }
        if (!anim_state)
        {
            // Movement is in local space, matching the target recorded in Start; MoveTowards lands
            // exactly on it.
            transform.localPosition = Vector3.MoveTowards(transform.localPosition, target_pos, (11f + 1f) * Time.deltaTime);
            if (transform.localPosition == target_pos)
            {
                anim_state = true;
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

            // The hole check is skipped while the crate is armed, that is, after it has been
            // picked up.
            if (!armed)
            {
                if (!armed)
                {
                    //check if theyre above a hole.
                    RaycastHit hit;
                    if (Physics.Raycast(transform.position, -Vector3.up, out hit))
                    {
                        if (hit.collider.gameObject.name == "Death_plane")
                        {
                            //dont let them fly off.
                            body.constraints = RigidbodyConstraints.FreezeRotation;
                            body.AddForce(0f, Physics.gravity.y, 0);
                        }
                    }
                }
            }

            if (spunTimer > 1)
            {
                spunTimer--;
            }

            // At 1, the spin ends once both horizontal speeds are at most 1.25; otherwise the
            // counter stays at 1 and the check repeats each frame.
            if (spunTimer == 1)
            {
                if (Mathf.Abs(body.velocity.x) <= 1.25f)
                {
                    if (Mathf.Abs(body.velocity.z) <= 1.25f)
                    {
                        spunTimer = 0;
                        spun = false;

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

    void OnCollisionEnter(Collision collision)
    {
        
        GameObject col = collision.gameObject;
        // A thrown crate detonates explosive and powerup crates it strikes, then explodes itself
        // unless the object is tagged wumpa.
        if (thrown)
        {
            if (col.name == "crate_nitro(Clone)")
            {
                col.GetComponent<crate_nitro_script>().Explode(col.transform.position);
            }

            if (col.name == "crate_TNT(Clone)")
            {
                // An idle TNT crate only has its countdown started. This crate then leaves a
                // powerup above itself and shows the explosion effect, but skips the area checks
                // in Explode before it is destroyed.
                if (col.GetComponent<crate_TNT_script>().countdown == 0)
                {
                    col.GetComponent<crate_TNT_script>().StartCountdown();
                    Spawn_Powerup(false, Vector3.zero);
                    if (!isGone)
                    {
                        Exploded();
                    }
                    Destroy(gameObject);
                    return;
                }
                else
                {
                    col.GetComponent<crate_TNT_script>().Explode(col.transform.position);
                }
            }

            if (col.name == "crate_basic(Clone)")
            {
                // Basic crates are only exploded when they sit under a parent.
                if (col.transform.parent)
                {
                    col.GetComponent<crate_behaviour>().Explode(col.transform.position);
                }
            }

            if (col.name == "crate_powerup(Clone)")
            {
                col.GetComponent<crate_powerup>().Explode(col.transform.position);
            }

            if (col.tag != "wumpa")
            {
                Explode(transform.position);
            }
        }

        else if (spun)
        {
            // A spun crate blows up on walls, crates and players; a nitro it hits is exploded and
            // its GameObject destroyed, and a TNT gets a fuse.
            if (col.tag == "Walls" || col.tag == "crate" || col.tag == "Player")
            {
                if (col.name == "crate_nitro(Clone)")
                {
                    col.GetComponent<crate_nitro_script>().Explode(col.transform.position);
                    Destroy(col);
                }
                if (col.name == "crate_TNT(Clone)")
                {
                    col.GetComponent<crate_TNT_script>().Waiter();
                }

                Explode(transform.position);
            }

            else
            {
                // Any other contact only matters once the crate has dropped below y = -2.
                if (transform.position.y < -2)
                {
                    Explode(transform.position);
                }
            }
        }

        else
        {
            // A crate that is neither thrown nor spun only reacts to the death plane, and only
            // after its rise has finished.
            if (anim_state)
            {
                if (collision.gameObject.name == "Death_plane")
                {
                    //lets get rid of this!
                    Explode(gameObject.transform.position);
                }
            }
        }
    }
  
    /// <summary>
    /// Sustained contact triggers the same blasts as a new collision; the isGone check in Explode
    /// makes the repeats harmless.
    /// </summary>
    void OnCollisionStay(Collision collision)
    {
        if (spun)
        {
            if (collision.gameObject.tag == "crate")
            {
                Explode(transform.position);
            }

            else if (collision.gameObject.tag == "Player")
            {
                Explode(transform.position);
            }
        }

        else if (thrown)
        {
            if (collision.gameObject.tag != "wumpa")
            {
                Explode(transform.position);
            }
        }
    }

    public void Explode(Vector3 place)
    {

        if (isGone)
        {
            return;
        }
        // isGone is set before anything else, so Explode calls from other crates' blasts during
        // this one return at once.
        isGone = true;

        Exploded();

        //See what you can hit with the actual explosion.

        Collider[] Col = Physics.OverlapSphere(transform.position, 3.5f);
        // The sphere is centred on the crate, not on place; TNT and nitro inside it get a fuse
        // rather than an immediate blast.
        for (int i = 0; i < Col.Length; i++)
        {
            if (Col[i].gameObject.tag == "crate")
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

        // This reads as (!thrown && isDing) || isScore, so a score crate always exits here, while
        // a ding crate exits here only if it was never thrown.
        if (!thrown && isDing || isScore)
        {
            Spawn_Powerup(true, place);
            Destroy(gameObject);
            return;
        }

        // A spun crate reaches Explode through SpunIt with spun true, so spinning it never damages
        // players; otherwise each player in 3.5 units except attackSource takes 4 damage.
        if (!spun)
        {
            //hit nearby players.
            Col = Physics.OverlapSphere(transform.position, 3.5f);
            for (int i = 0; i < Col.Length; i++)
            {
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
                        if (attackSource)
                        {
                            if (Col[i].gameObject.GetInstanceID() != attackSource.GetInstanceID())
                            {
                                Col[i].gameObject.GetComponent<arena_crate_controller>().DamagePlayer(4, transform.position, false);
                            }
                        }
                        else
                        {
                            Col[i].gameObject.GetComponent<arena_crate_controller>().DamagePlayer(4, transform.position, false);
                        }
                    }
                }
            }
        }
        // The powerup goes 3 units above place; for a crate spun from a source, that is above the
        // source's position.
        Spawn_Powerup(true, place);
        Destroy(gameObject);
    }

    void Exploded()
    {
        isGone = true;
        // The spawned explosion is marked as not a reference copy.
        GameObject explode = Instantiate(explosion_prefab, transform.position, Quaternion.identity) as GameObject;
        explode.GetComponent<explosion_script>().IsReference = false;
    }

    public void Pickup(GameObject player, Transform bone)
    {
        PickedUp(player, bone);
    }

    /// <summary>
    /// Carrying resets an ash crate to its normal texture, marks it armed and ends any spin.
    /// </summary>
    void PickedUp(GameObject player, Transform bone)
    {

        if (ArenaType == 4)
        {
            GetComponent<MeshRenderer>().material.mainTexture = normalTexture;
        }
        armed = true; //stop anything from exploding.
        spun = false;
        playerCarrying = player;
        // The crate is attached to the carrier's bone with zero local rotation and frozen; its
        // collider is off for 0.4 s, then Collider_Return enables it.
        transform.parent = bone;

        transform.localRotation = Quaternion.Euler(0, 0, 0);

        body.constraints = RigidbodyConstraints.FreezeAll;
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

    public void JustSpun(Vector3 forces, Transform source)
    {
        // Spin requests are ignored once the crate has been thrown or picked up.
        if (!thrown)
        {
            if (!armed)
            {
                SpunIt(forces, source);
            }
        }
    }

    /// <summary>
    /// Spinning does not move this crate; it explodes at once, with place set to the source's
    /// position when a source is given.
    /// </summary>
    void SpunIt(Vector3 forces, Transform source)
    {
        spun = true;
        if (source != null)
        {
            Explode(source.position);
        }
        else
        {
            Explode(transform.position);
        }
    }

    public void JustThrown(int Char)
    {
        ThrownIt(Char);
    }

    /// <summary>
    /// The crate is turned to the carrier's yaw, which needs PickedUp to have set playerCarrying,
    /// so the local +z force points where the carrier faces. Char picks the strength; values
    /// outside 1–10 add no force.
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
            //free.
            body.AddRelativeForce(0, 150, 1400);
        }

        else if (Char == 2 || Char == 6)
        {
            //free.
            body.AddRelativeForce(0, 0, 1600);
        }

        else if (Char == 4 || Char == 9)
        {
            //free
            body.AddRelativeForce(0, 0, 2000);
        }

        else if (Char == 5 || Char == 10)
        {
            //free
            body.AddRelativeForce(0, 0, 1600);
        }

        else if (Char == 7 || Char == 8)
        {
            //free
            body.AddRelativeForce(0, 0, 1800);
        }


    }

    public void SetPos(Vector3 pos)
    {
        SetPos1(pos);
    }

    /// <summary>
    /// custom puts the powerup 3 units above pos; otherwise it goes 3 units above the crate. The
    /// prefab keeps its own rotation.
    /// </summary>
    void Spawn_Powerup(bool custom, Vector3 pos)
    {
        if (isScore)
        {
            return;
        }
        //spawn a random powerup.
        if (spawned == false)
        {
            spawned = true;
            // The integer Random.Range excludes its upper bound, so any index from 0 to Length − 1
            // may be chosen.
            int i = Random.Range(0, powerup_prefabs.Length);
            Vector3 new_pos = new Vector3(transform.position.x, transform.position.y + 3, transform.position.z);
            if (custom)
            {
                new_pos = pos + Vector3.up * 3;
            }
            Instantiate(powerup_prefabs[i], new_pos, powerup_prefabs[i].transform.rotation);
        }
    }

    void SetPos1(Vector3 pos)
    {
        transform.position = pos;
    }

    public void FallDown()
    {
        FallDown1();
    }

    void FallDown1()
    {
        // After detaching, localPosition equals the world position, so the recorded target sits 4
        // units above where the crate was dropped. The crate is locked to vertical movement and
        // marked thrown, so its next contact with anything not tagged wumpa explodes it.
        transform.parent = null;

        target_pos = transform.localPosition;
        target_pos = new Vector3(target_pos.x, target_pos.y + 4, target_pos.z);

        scaled = false;
        body.constraints = RigidbodyConstraints.FreezeRotation | RigidbodyConstraints.FreezePositionX | RigidbodyConstraints.FreezePositionZ;
        thrown = true;

        body.drag = throw_drag;
    }
}
