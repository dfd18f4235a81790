/*
 * Runs an expanding ring hitbox for a player's ring attack. It destroys itself once its child
 * visual's x scale reaches max_scale, and on each trigger contact it acts on what it touched.
 * Non-mash rings knock crates away from the ring's centre. Opposing players of the crate, pogo or
 * polar kind take damage, and under score modifiers Heal_Player amounts pass from the ring's owner
 * to the victim. Powered mash rings also burst wumpa-tagged mush objects and turn each one's timer
 * and gold, silver, relic and medieval flags into a Heal_Player amount for source_player. Round
 * managers are looked up by name on every hit.
 */
using UnityEngine;

public class ring_deployed : MonoBehaviour
{
    private Transform vis; //ring visual
    /// <summary>
    /// Compared with vis.localScale.x every frame; once the child reaches it, the whole ring object
    /// is destroyed.
    /// </summary>
    public float max_scale;
    /// <summary>
    /// Index into the round managers' playerObjects. Hits on the player whose playerUsing equals it
    /// are ignored, and a value of 0 skips the score-steal transfers.
    /// </summary>
    public int source_player;
    /// <summary>
    /// When false, a relic gold hit also freezes the arcade timer.
    /// </summary>
    public bool sourceAI = true;

    public bool isMash;
    public bool isPowered;
    public bool isMedal;
    public bool isRelic;
    public bool isMedieval;
    public GameObject source_player_obj;

    // Use this for initialization
    void Start ()
    {
        // Found by name; if no such child exists, vis stays null and Update never destroys the
        // ring.
        vis = transform.Find("ring_visual");
        if(GetComponent<AudioSource>())
        {
            // Scales the inspector volume once by the global sfx and master settings.
            GetComponent<AudioSource>().volume *= options_manager.sfxVolume * options_manager.masterVolume;
        }
    }
	
	// Update is called once per frame
	void Update ()
    {
        if(vis)
        {
            // If the child carries ring_visual, which adds 30 per second to x and z scale, a start
            // of 1 reaches a max_scale of 16 after half a second of unpaused time.
            if(vis.localScale.x >= max_scale)
            {
                Destroy(this.gameObject);
            }
        }
	}

    void OnTriggerEnter (Collider col)
    {
        GameObject obj = col.gameObject;
        // Mash rings skip crates. Because the later branches need the Player tag, a mash ring
        // touching a crate does nothing here.
        if(!isMash && obj.tag == "crate")
        {
            float x, z;
            x = this.transform.position.x - obj.transform.position.x;
            z = this.transform.position.z - obj.transform.position.z;
            // Points from the ring's centre to the crate. For example, a ring at (0,0,0) and a
            // crate at (2,0,1) give (200,0,100).
            Vector3 dir = new Vector3(-x * 100f, 0f, -z * 100f);
            // Dispatch is by exact clone name, so crate-tagged objects with any other name are
            // ignored. Nitro crates explode where they stand instead of spinning.
            if(obj.name == "crate_basic(Clone)")
            {
                obj.GetComponent<crate_behaviour>().JustSpun(dir);
            }
            else if(obj.name == "crate_powerup(Clone)")
            {
                obj.GetComponent<crate_powerup>().JustSpun(dir, null);
            }
            else if(obj.name == "crate_TNT(Clone)")
            {
                obj.GetComponent<crate_TNT_script>().JustSpun(dir);
            }
            else if(obj.name == "crate_nitro(Clone)")
            {
                obj.GetComponent<crate_nitro_script>().Explode(obj.transform.position);
            }
        }
        else if(obj.tag == "Player" && obj.GetComponent<arena_crate_controller>() && obj.GetComponent<arena_crate_controller>().playerUsing != source_player)
        {
            // The crate controller is checked first, so an object with several controllers is
            // handled only as a crate player.
            arena_crate_controller crateMan = obj.GetComponent<arena_crate_controller>();
            // A mash score steal: victim +1 Health, owner -1, skipped for player 0 and for
            // invincible victims.
            if(isMash && crateMan.scoreSteal && source_player != 0 && !crateMan.invinc)
            {
                round_manager_mallet roundM = GameObject.Find("round_manager_mallet").GetComponent<round_manager_mallet>();
                crateMan.Health++;
                roundM.playerObjects[source_player].GetComponent<arena_crate_controller>().Health--;
            }
            if(isMash && crateMan.isKnight && !crateMan.invinc)
            {
                round_manager_mallet roundM = GameObject.Find("round_manager_mallet").GetComponent<round_manager_mallet>();
                // This is the ring owner's controller. Its hitCombo grows by one per knight hit
                // and is capped at 5.
                arena_crate_controller vicController = roundM.playerObjects[source_player].GetComponent<arena_crate_controller>();
                vicController.hitCombo += 1;
                if (vicController.hitCombo > 5)
                {
                    vicController.hitCombo = 5;
                }
                // For example, on the third hit hitCombo is 3 and heal is -3, which becomes +3 in
                // medal mode. With SCORE STEAL the victim gets the opposite of heal.
                int heal = -vicController.hitCombo;
                if (roundM.medalMode) { heal = -heal; }
                if (roundM.CheckMod("SCORE STEAL"))
                {
                    crateMan.Heal_Player(-heal);
                }
                vicController.Heal_Player(heal);
                crateMan.DamagePlayer(1, this.transform.position, false);

                roundM.SpawnScore(source_player, heal, crateMan.playerUsing);
            }
            // Every opposing crate player takes 5 damage, in addition to the knight branch's 1.
            crateMan.DamagePlayer(5, this.transform.position, false);
        }
        else if(obj.tag == "Player" && obj.GetComponent<arena_pogo_controller>() && obj.GetComponent<arena_pogo_controller>().playerUsing != source_player)
        {
            arena_pogo_controller pogoMan = obj.GetComponent<arena_pogo_controller>();
            round_manager_pogo roundP = GameObject.Find("round_manager_pogo").GetComponent<round_manager_pogo>();
            // Either modifier moves 5 from the owner to the victim, except when source_player is
            // 0.
            if(roundP.CheckMod("SCORE STEAL") || roundP.CheckMod("NO PAINT"))
            {
                if (source_player != 0)
                {
                    pogoMan.Heal_Player(5);
                    roundP.playerObjects[source_player].GetComponent<arena_pogo_controller>().Heal_Player(-5);
                }
            }
            pogoMan.DamagePlayer(5, this.transform.position, false);
        }
        else if(obj.tag == "Player" && obj.GetComponent<arena_polar_controller>() && obj.GetComponent<arena_polar_controller>().playerUsing != source_player)
        {
            arena_polar_controller polarMan = obj.GetComponent<arena_polar_controller>();
            round_manager_dragon roundD = GameObject.Find("round_manager_dragon").GetComponent<round_manager_dragon>();
            if (roundD.CheckMod("SCORE STEAL") && source_player != 0)
            {
                polarMan.Heal_Player(1);
                roundD.playerObjects[source_player].GetComponent<arena_polar_controller>().Heal_Player(-1);
            }
            // This overload takes the ring's transform rather than its position.
            polarMan.DamagePlayer(2f, this.transform, false);
        }

        // Only powered mash rings harvest these. The three powerup names are excluded, and every
        // other wumpa-tagged object is read as a mush_object.
        if(isMash && isPowered && obj.tag == "wumpa" && obj.name != "powerup_shoes(Clone)" 
                && obj.name != "powerup_ring(Clone)" && obj.name != "powerup_jewel(Clone)")
        {
            int heal = -2;
            float lifeTimer = obj.GetComponent<mush_object>().lifeTimer;
            bool isGold = obj.GetComponent<mush_object>().isGold;
            bool isSilver = obj.GetComponent<mush_object>().isSilver;

            if(!isMedieval)
            {
                // Worked cases: lifeTimer 3.0 on a plain object gives -3; 2.0 on a non-relic gold
                // gives -20; 5.0 on a relic gold gives -1.
                heal = -2;
                if(lifeTimer < 4.5f)
                {
                    heal = -3;
                    if (isGold)
                    {
                        if(isRelic)
                        {
                            heal = -2;
                        }
                        else
                        {
                            heal = -15;
                        }
                    }
                    if (lifeTimer < 2.5f)
                    {
                        heal = -5;
                        if (isGold)
                        {
                            if (isRelic)
                            {
                                heal = -3;
                            }
                            else
                            {
                                heal = -20;
                            }
                        }
                    }
                }
                else if (isGold)
                {
                    if (isRelic)
                    {
                        heal = -1;
                    }
                    else
                    {
                        heal = -10;
                    }
                }
                // Silver overrides every timer result.
                if (isSilver)
                {
                    if (isRelic)
                    {
                        heal = -3;
                    }
                    else
                    {
                        heal = -5;
                    }
                }
            }   
            else //medieval medal code
            {
                // Each medieval hit raises the owner's charge_combo, capped at 5, and heal is its
                // negative. Non-relic gold forces -10, and silver forces -5.
                arena_polar_controller Polar = source_player_obj.GetComponent<arena_polar_controller>();
                if(Polar.charge_combo < 5)
                {
                    Polar.charge_combo++;
                }
                heal = -Polar.charge_combo;
                if (isGold && !isRelic){ heal = -10; }
                if (isSilver) { heal = -5; }
                // In crystal mode the first hit of a combo (charge_combo 1) scores nothing.
                if(Polar.crystalMode && Polar.charge_combo < 2)
                {
                    heal = 0;
                }
            }
            // This runs before the medal sign flip, so FreezeTimer gets a positive amount; for
            // example, heal -3 freezes for 3.
            if (isRelic && isGold && !sourceAI)
            {
                GameObject timer = GameObject.Find("gui_arcade_timer");
                timer.GetComponent<arc_timer>().FreezeTimer(-heal);
            }
            // In medal modes the sign is flipped, so -3 is passed on as +3.
            if(isMedal) //medals: dragon medal, fish medal, relic medal
            {
                heal = -heal;
            }

            // The mallet manager takes precedence; otherwise a dragon manager must exist, and the
            // owner is treated as a polar controller.
            if(GameObject.Find("round_manager_mallet"))
            {
                round_manager_mallet RoundM = GameObject.Find("round_manager_mallet").GetComponent<round_manager_mallet>();
                RoundM.playerObjects[source_player].GetComponent<arena_crate_controller>().Heal_Player(heal);
            }
            else // means we're playing dragon medal
            {
                round_manager_dragon RoundD = GameObject.Find("round_manager_dragon").GetComponent<round_manager_dragon>();
                RoundD.playerObjects[source_player].GetComponent<arena_polar_controller>().Heal_Player(heal);
            }
            // The score popup shows the same final heal that was applied.
            obj.GetComponent<mush_object>().SpawnScore(source_player, heal);
            obj.GetComponent<mush_object>().Explode(false, source_player);
        }
    }
}
