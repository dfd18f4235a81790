using UnityEngine;

/// <summary>
/// HUD bar that starts 150 units above its slot and slides down, scaling its width to a player's
/// charge or to the boss's health.
/// </summary>
public class lifebar_boss_bear : MonoBehaviour {

    //0 = bear, 1 = polar, 2 = polar2
    public int playerDisplay;

    //0 = small bars, 1 = big bar, 2 = big ebb/charge bar
    public int hudType;

    //reference
    private float orig_x; //orig transform scale
    private float orig_y;
    private Vector3 orig_pos;
    private round_manager_boss_bearminator manager;
    private gamemodes gm_man;

    //for some animation stuff thats supposed t0 happen above screen first and then go down
    private bool anim_state = true;

    // Use this for initialization
    void Start () {

        manager = GameObject.Find("round_manager_boss_bearminator").GetComponent<round_manager_boss_bearminator>();
        gm_man = GameObject.Find("gamemode_manager").GetComponent<gamemodes>();

        //if this is polar2's bar and it's not a team battle, deactivate this gameobject
        if (playerDisplay == 2 && !gm_man.isTeamBattle)
        {
            gameObject.SetActive(false);
            return;
        }

        // playerDisplay 3 is the boss bar. It is hidden when advItemType is 3.
        if(playerDisplay == 3 && gm_man.advItemType == 3)
        {
            gameObject.SetActive(false);
            return;
        }

        //if its the main bar color, fiddle with that too, if its the charge bar, just leave as it be
        if (hudType == 0)
        {
            if (!gm_man)
            {
                if (playerDisplay == 1)
                {
                    GetComponent<SpriteRenderer>().color = new Color(1, 0, 0);
                }
                else if (playerDisplay == 2)
                {
                    this.GetComponent<SpriteRenderer>().color = new Color(0, 0, 1);
                }
            } else
            {
                // This guard keeps the boss bar (3) out of the player colour lookup.
                if(playerDisplay < 3)
                {
                    GetComponent<SpriteRenderer>().color = options_manager.playerColors[playerDisplay];
                }
            }
        }

        //if theres 2 players, and this is polar 2's bar, move it to the right
        if(manager.players == 2 && playerDisplay == 2)
        {
            // hudType 2 bars need a different x offset than the others when moved to the right
            // side.
            if(hudType == 2)
            {
                transform.localPosition = new Vector3(355, this.transform.localPosition.y, this.transform.localPosition.z);
            } else
            {
                transform.localPosition = new Vector3(400, this.transform.localPosition.y, this.transform.localPosition.z);
            }
            
        }

        // The full width and the resting position are captured before the upward offset, so the
        // slide-down ends exactly at the configured spot.
        orig_x = transform.GetComponent<RectTransform>().localScale.x;
        orig_y = transform.GetComponent<RectTransform>().localScale.y;
        orig_pos = this.transform.localPosition;
        // The bar starts 150 units above its slot and moves down in Update.
        this.transform.localPosition = new Vector3(this.transform.localPosition.x, this.transform.localPosition.y + 150, this.transform.localPosition.z);
    }
	

	// Update is called once per frame
	void Update () {

        if (hudType == 2)
        {
            //ebb charge. We need to track the bear combie bar for this one

            if(playerDisplay != 3)
            {
                GameObject go = manager.playerObjects[playerDisplay];
                if (!go)
                {
                    // With no player object, the bar collapses to zero width instead of keeping
                    // its last value.
                    transform.GetComponent<RectTransform>().localScale = new Vector3(0, orig_y, 1);
                    return;
                }
                arena_polar_controller p_script = go.GetComponent<arena_polar_controller>();
                float charge = p_script.charge;
                if (charge < 0)
                {
                    charge = 0;
                }
                // Charge is already normalized to 0..1, so the width is orig_x × charge; for
                // example, charge 0.4 gives 40% of the full width.
                float maxHealth = 1;
                if (charge > maxHealth)
                {
                    charge = maxHealth;
                }

                //set the scale variable
                float newScale_x = orig_x * (charge / maxHealth);

                //then finally set it
                transform.GetComponent<RectTransform>().localScale = new Vector3(newScale_x,transform.GetComponent<RectTransform>().localScale.y,transform.GetComponent<RectTransform>().localScale.z);
            } else
            {
                // Before the checkpoint this follows the phase-one boss; after it, the phase-two
                // object.
                if(!manager.checkpoint)
                {
                    GameObject go = manager.boss;
                    if (!go)
                    {
                        transform.GetComponent<RectTransform>().localScale = new Vector3(0, orig_y, 1);
                        return;
                    }
                    bearm_object b_script = go.GetComponent<bearm_object>();
                    float charge = b_script.Health;
                    if (charge < 0)
                    {
                        charge = 0;
                    }
                    float maxHealth = b_script.MaxHealth;
                    if (charge > maxHealth)
                    {
                        charge = maxHealth;
                    }

                    //set the scale variable
                    float newScale_x = orig_x * (charge / maxHealth);

                    //then finally set it
                    transform.GetComponent<RectTransform>().localScale = new Vector3(newScale_x, transform.GetComponent<RectTransform>().localScale.y, transform.GetComponent<RectTransform>().localScale.z);
                }
                else
                {
                    GameObject go = manager.boss_phase2;
                    if (!go)
                    {
                        transform.GetComponent<RectTransform>().localScale = new Vector3(0, orig_y, 1);
                        return;
                    }
                    bearm_phase2_object b_script = go.GetComponent<bearm_phase2_object>();
                    float charge = b_script.Health;
                    if (charge < 0)
                    {
                        charge = 0;
                    }
                    float maxHealth = b_script.MaxHealth;
                    if (charge > maxHealth)
                    {
                        charge = maxHealth;
                    }

                    //set the scale variable
                    float newScale_x = orig_x * (charge / maxHealth);

                    //then finally set it
                    transform.GetComponent<RectTransform>().localScale = new Vector3(newScale_x, transform.GetComponent<RectTransform>().localScale.y, transform.GetComponent<RectTransform>().localScale.z);
                }
            }

            
        }

        if (anim_state)
        {
            // The bar slides at 250 units per second, so the 150-unit drop takes 0.6 s.
            // MoveTowards lands exactly on orig_pos, so the equality check ends the slide.
            transform.localPosition = Vector3.MoveTowards(transform.localPosition, orig_pos, 250 * Time.deltaTime);
            if (transform.localPosition == orig_pos)
            {
                anim_state = false;
            }
        }

    }
}
