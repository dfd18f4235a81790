/*
 * Runs a wumpa fruit or balloon pickup. Start plays a spawn sound and raycasts down for a Floor or
 * trigger1 object. Update spins the pickup, drops it to a fixed height above that object, then
 * bobs it between min_y and max_y. Touching a Player awards or removes score through
 * arena_crate_controller; black balloons instead trigger a timer freeze or one of three random
 * effects on other balloons or the ring. The pickup then hides itself, and Destroyer removes it
 * once the pickup sound has finished.
 */
using UnityEngine;

public class wumpa_pickup : MonoBehaviour {
    /// <summary>
    /// Stays false while falling; once true, Update switches to bobbing.
    /// </summary>
    private bool fell = false;
    /// <summary>
    /// Reference instances skip the spawn sound.
    /// </summary>
    public bool IsReference;
    public AudioClip[] pickupSnd;

    public AudioClip spawnSnd,pickup_black_snd, black_clr_change, black_pop_others;
    public AudioClip blink_snd;
    public bool isGold, isBalloon, isBalloonScore, isBalloonBlack;
    /// <summary>
    /// Guards Color_Switch so a second invert during an active one does not reschedule the timers.
    /// </summary>
    bool isChanged;
    public int playerLoon; //which player's balloon? 0 (default) is all players so anyone can pop.
    /// <summary>
    /// oldColor and oldPlayer are restored by Switch_Back. The invert effect fills them only when
    /// oldPlayer is 0, so repeated inverts keep the first owner.
    /// </summary>
    public Color oldColor;
    public int oldPlayer;

    /// <summary>
    /// These are local-space bob limits, set on landing.
    /// </summary>
    float min_y, max_y;
    /// <summary>
    /// false means the pickup is heading to min_y, and true means it is heading to max_y.
    /// </summary>
    bool floatMode;
    public GameObject expl_prefab;

    bool blinkMode;
    Color tmpColor;
    public GameObject shadow;

    /// <summary>
    /// This is the y of the hit object's transform, not the ray's hit point. If no floor is found,
    /// it keeps its assigned value.
    /// </summary>
    public float target_y;
    /// <summary>
    /// Once set, the per-frame raycast in Update stops.
    /// </summary>
    bool foundFloor;


    // Use this for initialization
    void Start ()
    {
        // The volume is set absolutely to half of the global sfx × master, ignoring the inspector
        // value.
        GetComponent<AudioSource>().volume = 0.5f * options_manager.sfxVolume * options_manager.masterVolume;
        if(!IsReference)
        {
            AudioSource sound = gameObject.GetComponent<AudioSource>();
            sound.clip = spawnSnd;
            sound.Play();
        }
        RaycastHit hit;
        // Objects named Death_plane are ignored, so nothing lands on the kill plane.
        if (Physics.Raycast(this.transform.position, -Vector3.up, out hit) && hit.collider.gameObject.name != "Death_plane")
        {
            if (hit.collider.gameObject.tag == "Floor" || hit.collider.gameObject.tag == "trigger1")
            {
                target_y = hit.collider.gameObject.transform.position.y;
                foundFloor = true;
            }
        }
        // These two powerups settle 4.5 units lower than other pickups.
        if (this.gameObject.name == "powerup_wumpa(Clone)" || this.gameObject.name == "powerup_slomo(Clone)")
        {
            target_y -= 4.5f;
        }
    }

    // Update is called once per frame
    void Update () {
        if (Time.timeScale == 0f) { return; }
        // Balloons turn slowly at 10°/s; other pickups turn at 400°/s.
        if(!isBalloon)
        {
            transform.Rotate(new Vector3(0, 400f * Time.deltaTime, 0));
        }
        else
        {
            transform.Rotate(new Vector3(0, 10f * Time.deltaTime, 0));
        }

        if (!fell)
        {
            RaycastHit hit;
            // This retries the floor search each falling frame until Start or an earlier frame has
            // found one.
            if (!foundFloor && Physics.Raycast(this.transform.position, -Vector3.up, out hit) && hit.collider.gameObject.name != "Death_plane")
            {
                if (hit.collider.gameObject.tag == "Floor" || hit.collider.gameObject.tag == "trigger1")
                {
                    target_y = hit.collider.gameObject.transform.position.y;
                    foundFloor = true;
                }
            }

            float speed = 20f * Time.deltaTime;
            if (isBalloon)
            {
                speed = 15f * Time.deltaTime;
            }
            this.transform.position = new Vector3(transform.position.x, transform.position.y - speed, transform.position.z);
            float add_v = 3f;
            if (isBalloon)
            {
                add_v = 10f;
            }
            // Landing height is target_y + 3, or + 10 for balloons; the position is snapped to it
            // so the fall never overshoots.
            if (this.transform.position.y <= target_y + add_v)
            {
                this.transform.position = new Vector3(transform.position.x, target_y + add_v, transform.position.z);
                fell = true;
                if (isBalloon)
                {
                    min_y = transform.localPosition.y - 1f;
                    max_y = transform.localPosition.y + 2f;
                }
                else
                {
                    // For example, a fruit landing at local y 5 then bobs between 4.25 and 5.75 at
                    // 3 units per second. Balloons use -1 to +2 at 0.5 per second.
                    min_y = transform.localPosition.y - 0.75f;
                    max_y = transform.localPosition.y + 0.75f;
                }
            }
        }
        else
        { //float up and down now
            // The bob first moves down to min_y, then up to max_y, flipping floatMode at each
            // exact arrival, which MoveTowards guarantees.
            if (!floatMode)
            {
                Vector3 target = new Vector3(transform.localPosition.x, min_y, transform.localPosition.z);
                if (isBalloon)
                {
                    transform.localPosition = Vector3.MoveTowards(transform.localPosition, target, 0.5f * Time.deltaTime);
                }
                else
                {
                    transform.localPosition = Vector3.MoveTowards(transform.localPosition, target, 3f * Time.deltaTime);
                }
                if (transform.localPosition == target)
                {
                    floatMode = true;
                }
            }
            else
            {
                Vector3 target = new Vector3(transform.localPosition.x, max_y, transform.localPosition.z);
                if (isBalloon)
                {
                    transform.localPosition = Vector3.MoveTowards(transform.localPosition, target, 0.5f * Time.deltaTime);
                }
                else
                {
                    transform.localPosition = Vector3.MoveTowards(transform.localPosition, target, 3f * Time.deltaTime);
                }
                if (transform.localPosition == target)
                {
                    floatMode = false;
                }
            }
        }
    }

    public void PickedUp()
    {
        if(!isBalloonBlack)
        { 
            // The integer Random.Range excludes its upper bound, so every pickupSnd entry can be
            // picked.
            this.GetComponent<AudioSource>().clip = pickupSnd[UnityEngine.Random.Range(0, pickupSnd.Length)];
        }
        else
        {
            this.GetComponent<AudioSource>().clip = pickup_black_snd;
        }
        GetComponent<AudioSource>().Play();
    }

    public void Color_Switch()
    {
        if (!isChanged)
        {
            Invoke("Switch_Back", 10f);
            // Switch_Back runs after 10 s. Blink starts 1.125 s earlier and repeats every 0.125 s
            // as a warning.
            InvokeRepeating("Blink", 10f - 1.125f, 0.125f);
            isChanged = true;
            // The first blink then shows oldColor.
            tmpColor = oldColor;
        }
    }

    void Blink()
    {
        // Swaps the current material colour with tmpColor, so successive calls alternate between
        // the two colours. The blink sound plays on every other call.
        Color new_c = tmpColor;
        tmpColor = GetComponent<MeshRenderer>().material.color;
        GetComponent<MeshRenderer>().material.color = new_c;
        if (!blinkMode)
        {
            GetComponent<AudioSource>().clip = blink_snd;
            GetComponent<AudioSource>().Play();
            blinkMode = true; //off
        }
        else
        {
            blinkMode = false;
        }
    }

    void Switch_Back()
    {
        GetComponent<MeshRenderer>().material.color = oldColor;
        // Ownership returns with the colour, and the blinking stops.
        playerLoon = oldPlayer;
        isChanged = false;
        CancelInvoke("Blink");
    }

    void OnTriggerEnter(Collider col)
    {
        GameObject other = col.gameObject;
        // Destroy is deferred, so the checks below still run this frame.
        if(other.name == "Death_plane")
        {
            Destroy(this.gameObject);
        }

        // Touching a floor ends the fall immediately, even before the target height is reached.
        if(other.tag == "Floor") //mush and wumpa code
        {
            fell = true;
        }

        if (other.tag == "Player")
        {
            PickedUp();
            // A plain pickup gives 1, gold gives 3, and a non-score balloon gives -1.
            int heal = 1;
            if(isGold)
            {
                heal = 3;
            }
            if(isBalloon && !isBalloonScore)
            {
                heal = -1;
            }

            if(!isBalloon)
            {
                other.GetComponent<arena_crate_controller>().Heal_Player(heal);
            }
            else //balloon
            {
                if (!isBalloonBlack)
                {
                    // A balloon owned by another player deals a zero-damage hit instead of its
                    // value. Unowned (0) balloons score for anyone.
                    if (playerLoon != 0 && other.GetComponent<arena_crate_controller>().playerUsing != playerLoon)
                    {
                        other.GetComponent<arena_crate_controller>().DamagePlayer(0, this.transform.position, false);
                    }
                    else
                    {
                        other.GetComponent<arena_crate_controller>().Heal_Player(heal);
                    }
                }
                else
                { //black balloon, 3 cases
                    gamemodes gm = GameObject.Find("gamemode_manager").GetComponent<gamemodes>();
                    // In adventure item type 4, a human picking this up freezes the arcade timer
                    // for 3, and an AI gets +1 instead of a random effect.
                    if (gm.advActive && gm.advItemType == 4)
                    {
                        //cases don't matter for advItem 4 since it's potentially an AI winning.
                        //and all other things are dependent upon the human player
                        if(!gm.playerAI[other.GetComponent<arena_crate_controller>().playerUsing])
                        {
                            GameObject timer = GameObject.Find("gui_arcade_timer");
                            timer.GetComponent<arc_timer>().FreezeTimer(3f);
                        }
                        else
                        {
                            other.GetComponent<arena_crate_controller>().Heal_Player(1);
                        }
                    }
                    else
                    {
                        // Range(0, 3) picks 0, 1 or 2 with equal chance.
                        int randNum = UnityEngine.Random.Range(0, 3);
                        if (randNum == 0)
                        { //invert
                            Color loonColor = options_manager.playerColors[other.GetComponent<arena_crate_controller>().playerUsing];
                            loonColor = new Color(loonColor.r, loonColor.g, loonColor.b, 0.85f);
                            
                            GameObject[] wumpas = GameObject.FindGameObjectsWithTag("wumpa");
                            foreach(GameObject wump in wumpas)
                            {
                                if(!wump.GetComponent<powerup_pickup>() && wump.GetComponent<wumpa_pickup>().playerLoon != 0)
                                {
                                    // oldPlayer and oldColor are saved only when no earlier switch
                                    // has saved them.
                                    if (wump.GetComponent<wumpa_pickup>().oldPlayer == 0)
                                    {
                                        wump.GetComponent<wumpa_pickup>().oldPlayer = wump.GetComponent<wumpa_pickup>().playerLoon;
                                        wump.GetComponent<wumpa_pickup>().oldColor = wump.GetComponent<MeshRenderer>().material.color;
                                    }
                                    wump.GetComponent<wumpa_pickup>().Color_Switch();
                                    // For 10 seconds every owned balloon belongs to the picker and
                                    // shows the picker's colour at alpha 0.85.
                                    wump.GetComponent<wumpa_pickup>().playerLoon = other.GetComponent<arena_crate_controller>().playerUsing;
                                    wump.GetComponent<MeshRenderer>().material.color = loonColor;
                                }
                            }
                            AudioSource sound = GameObject.Find("sound_balloons").GetComponent<AudioSource>();
                            sound.volume = 0.75f * options_manager.sfxVolume * options_manager.masterVolume;
                            sound.clip = black_clr_change;
                            sound.Play();
                        }
                        else if (randNum == 1)
                        { //pop balloons of race
                            GameObject[] wumpas = GameObject.FindGameObjectsWithTag("wumpa");
                            foreach (GameObject wump in wumpas)
                            {
                                // Unowned balloons and the picker's own balloons survive; every
                                // other balloon bursts and is destroyed.
                                if (!wump.GetComponent<powerup_pickup>() && wump.GetComponent<wumpa_pickup>().playerLoon != 0
                                    && wump.GetComponent<wumpa_pickup>().playerLoon != other.GetComponent<arena_crate_controller>().playerUsing)
                                {
                                    wump.GetComponent<wumpa_pickup>().Explode();
                                    Destroy(wump);
                                }
                            }
                            AudioSource sound = GameObject.Find("sound_balloons").GetComponent<AudioSource>();
                            sound.volume = 0.75f * options_manager.sfxVolume * options_manager.masterVolume;
                            sound.clip = black_pop_others;
                            sound.Play();
                        }
                        else
                        { //reverse ring direction
                            GameObject ring = GameObject.Find("ring");
                            ring.GetComponent<ring_spinner>().Switch_Dir();
                        }
                    }
                }
            }


            // The collider is disabled first, so the same pickup cannot fire again while its sound
            // plays.
            if (this.GetComponent<SphereCollider>())
            {
                this.GetComponent<SphereCollider>().enabled = false;
            }
            else
            {
                this.GetComponent<CapsuleCollider>().enabled = false;
            }
            this.GetComponent<MeshRenderer>().enabled = false;

            if(isBalloon)
            { 
                Explode();
            }
            if(!isBalloon)
            {
                // The first child is destroyed here for non-balloons.
                Destroy(this.transform.GetChild(0).gameObject); //particle
            }

            // Destruction waits for the clip chosen in PickedUp, so the sound is not cut off.
            Invoke("Destroyer", GetComponent<AudioSource>().clip.length);
        }
    }

    void Destroyer()
    {
        Destroy(this.gameObject);
    }

    public void Explode()
    {
        // Spawns the burst 3 units up and tints its gibs with the current material colour, so an
        // inverted balloon bursts in the picker's colour. The pickup itself is not destroyed here;
        // callers do that.
        GameObject expl = Instantiate(expl_prefab, this.transform.position + new Vector3(0f, 3f, 0f), this.transform.rotation);
        expl.GetComponent<explosion_script>().gibs.GetComponent<ParticleSystem>().startColor = GetComponent<MeshRenderer>().material.color;
        if(shadow)
        {
            Destroy(shadow);
        }
    }
}
