/*
 * Drives a computer-controlled player by writing input signals into the sibling
 * arena_balls_controller. Every frame, Direct steers toward either a chosen crate or a random
 * wander point. Update runs a small action state machine: a pending action sets one signal and
 * starts a cooldown, and when idle, React sphere-casts ahead and picks the next action from any
 * crate in front. On a repeating timer set up in Start, DecideBox chooses again between chasing a
 * random crate and wandering. The skill level, read once at startup, sets the chase odds, the aim
 * spread, the reaction range and the decision interval.
 */
using UnityEngine;

public class arena_balls_ai : MonoBehaviour {

    /// <summary>
    /// Threshold for DecideBox: higher values make chasing a crate more likely. Start overwrites it
    /// for skills 0 to 3.
    /// </summary>
    public int human_target_factor = 30;
    public int ai_target_factor = 70;

    /// <summary>
    /// Pending action: 0 none, 1 taunt, 2 attack, 3 hold x, 4 the o signal. Update issues it once
    /// the cooldown has run out.
    /// </summary>
    public int action = 0;
    /// <summary>
    /// Seconds left before another action may be issued. Update counts it down.
    /// </summary>
    public float cooldown = 0;
    public int task = 0;
    int Char;
    public GameObject targetObject;
    public GameObject prevTarget;
    public int skill = 0;
    public bool magnetAllowed = false;
    public bool shootAllowed = false;
    public bool kickAllowed = false;
    /// <summary>
    /// Wander destination up to 30 units off on x and z from where the AI stood when it was rolled.
    /// The y value is kept.
    /// </summary>
    Vector3 randomSpot;
    float movement_cooldown = 0;
    /// <summary>
    /// Half-width of the random aim shift added to a crate's position.
    /// </summary>
    float offset = 1;
    float targetPos = 0;
    arena_balls_controller cont;
	// Use this for initialization
	void Start () {
        cont = gameObject.GetComponent<arena_balls_controller>();
        Char = cont.Char;
        // Find returns null when no gamemode_manager exists; skill then keeps its default.
        GameObject gmObject = GameObject.Find("gamemode_manager");
        gamemodes gm = gmObject ? gmObject.GetComponent<gamemodes>() : null;
        if(gm)
        {
            skill = gm.skill;
        }

        // Skill values outside 0 to 3 keep the field values, an offset of 1 and a 0.5 s interval.
        float time = 0.5f;
        if(skill == 0)
        {
            human_target_factor = 30;
            ai_target_factor = 70;
            offset = 7;
            cont.signal_r1 = true;
            time = 0.75f;
        }
        else if (skill == 1)
        {
            human_target_factor = 50;
            ai_target_factor = 50;
            offset = 5;
            time = 0.5f;
        }
        else if(skill == 2)
        {
            human_target_factor = 80;
            ai_target_factor = 20;
            offset = 2;
            time = 0.25f;
        }
        else if (skill == 3)
        {
            human_target_factor = 80;
            ai_target_factor = 20;
            offset = 2;
            time = 0.5f;
        }

        randomSpot = new Vector3(transform.position.x + Random.Range(-30f, 30f), transform.position.y, transform.position.z + Random.Range(-30f, 30f));
        // DecideTask first runs after time seconds and then every time seconds, e.g. every 0.25 s
        // at skill 2.
        InvokeRepeating("DecideTask", time, time);
	}

    /// <summary>
    /// Returns to idle with no pending action, no cooldown and no target. The wander point is left
    /// as it is.
    /// </summary>
    public void Reset()
    {
        action = 0;
        cooldown = 0;
        task = 0;
        targetObject = null;
    }
	
	// Update is called once per frame
	void Update () {
        // Steering runs every frame, whether or not a cooldown is running.
        Direct();
        if(cooldown > 0)
        {
            // While x is held, the wander point is rolled again on about one frame in six, so the
            // direction keeps changing.
            if(action == 3 && Random.Range(0, 6) == 3)
            {
                randomSpot = new Vector3(transform.position.x + Random.Range(-30f, 30f), transform.position.y, transform.position.z + Random.Range(-30f, 30f));
            }
            // Taunt, attack and o are cleared on the next cooldown frame, so each stays true for a
            // single frame. The x signal lasts until the cooldown ends.
            cont.signal_taunt = false;
            cont.signal_attack = false;
            cont.signal_o = false;
            cooldown -= Time.deltaTime;
            if(cooldown <= 0)
            {
                cont.signal_x = false;
                action = 0;
                // When task is 0, about one expiry in 25 queues a taunt, and only if fewer than 3
                // crates exist.
                if(task == 0 && Random.Range(0, 25) == 2)
                {
                    GameObject[] targetBox = GameObject.FindGameObjectsWithTag("crate");
                    if(targetBox.Length < 3)
                    {
                        action = 1;
                    }

                }
            }
        }
        else
        {

            // The pending action is issued and its cooldown started. React may then set action
            // again, but action is reset to 0 when that cooldown ends.
            if (action == 1)
            {
                cont.signal_taunt = true;
                cooldown = 1.5f;
            }
            else if (action == 2)
            {
                cont.signal_attack = true;
                cooldown = 0.1f;
            }
            else if (action == 3)
            {
                cont.signal_x = true;
                cooldown = Random.Range(1f, 4f);

            }
            else if (action == 4)
            {
                cont.signal_o = true;
                cooldown = 0.1f;
            }

            React();


        }

	}

    /// <summary>
    /// Returns true when there is no target or when the given object is the current target,
    /// compared by instance ID.
    /// </summary>
    bool CheckTask(GameObject check)
    {
        if(!targetObject) { return true; }
        if(targetObject.GetInstanceID() == check.GetInstanceID())
        {
            return true;
        }
        return false;
    }

    void ClearTask()
    {
        task = 0;
        targetObject = null;
    }

    void React()
    {
        RaycastHit hit;
        // This value is both the sphere radius and the cast distance: 5 by default, 5 or 6 by
        // skill, or 7 or 10 when shooting is allowed.
        float range = 5;

        if(shootAllowed)
        {
            if(skill == 1)
            {
                range = 7;
            }
            else
            {
                range = 10;
            }
        }
        else if(skill == 1)
        {
            range = 5;
        }
        else if(skill >= 2)
        {
            range = 6;
        }

        // Only a crate hit by the cast leads to a choice. Any other hit, or no hit, leaves action
        // unchanged.
        if(Physics.SphereCast(transform.position, range, transform.forward, out hit, range))
        {
            if(hit.collider.gameObject.tag == "crate")
            {
                // Without magnet, shooting picks o, or a coin flip between o and attack when
                // kicking is also allowed. Otherwise it picks attack. Either way a new wander
                // point is rolled.
                if(!magnetAllowed)
                {
                    if(shootAllowed)
                    {
                        if (!kickAllowed)
                        {
                            action = 4;
                        }
                        else
                        {
                            if(Random.Range(0, 2) == 1)
                            {
                                action = 4;
                            }
                            else
                            {
                                action = 2;
                            }
                        }
                        randomSpot = new Vector3(transform.position.x + Random.Range(-30f, 30f), transform.position.y, transform.position.z + Random.Range(-30f, 30f));
                    }
                    else
                    {
                        action = 2;
                        randomSpot = new Vector3(transform.position.x + Random.Range(-30f, 30f), transform.position.y, transform.position.z + Random.Range(-30f, 30f));
                    }
                }
                else
                {
                    // With magnet, a coin flip chooses between holding x toward a fresh wander
                    // point and attacking.
                    if(Random.Range(0, 2) == 1)
                    {
                        randomSpot = new Vector3(transform.position.x + Random.Range(-30f, 30f), transform.position.y, transform.position.z + Random.Range(-30f, 30f));
                        action = 3;
                    }
                    else
                    {
                        action = 2;
                    }

                }



            }
        }

    }

    void DecideTask()
    {
        DecideBox();
    }

    void DecideBox()
    {
        GameObject[] target_boxes = GameObject.FindGameObjectsWithTag("crate");
        // Draws 0 to 100 inclusive. With a factor of 30, draws 0 to 29 (30 of 101) chase a crate
        // and the rest wander.
        int pick_random = Random.Range(0, 100 + 1);
        if(pick_random >= human_target_factor)
        {
            ClearTask();
            randomSpot = new Vector3(transform.position.x + Random.Range(-30f, 30f), transform.position.y, transform.position.z + Random.Range(-30f, 30f));
        }
        else if(target_boxes.Length > 0)
        {
            // Reached only when at least one crate exists. With no crates, the current target and
            // wander point stay unchanged.
            targetObject = target_boxes[Random.Range(0, target_boxes.Length)];
            targetPos = Random.Range(-offset, offset);
        }
    }

    void Direct()
    {
        Vector3 target = transform.position;
        // While x is held and the target is parented to this object, steering heads for the wander
        // point instead of the target.
        if(!targetObject || (action == 3 && targetObject.transform.parent == transform))
        {
            target = randomSpot;
        }
        else
        {
            // The same shift goes on all three axes, so a targetPos of 2 aims 2 units off on both
            // x and z.
            target = targetObject.transform.position + Vector3.one * targetPos;
        }

        // Each axis gives 0 within 0.5 units: a target x of 10 against an own x of 9.7 gives
        // horizontal 0.
        if (target.x < transform.position.x - 0.5f)
        {
            cont.signal_horizontal = -1;
        }
        else if (target.x > transform.position.x + 0.5f)
        {
            cont.signal_horizontal = 1;
        }
        else
        {
            cont.signal_horizontal = 0;
        }

        if (target.z < transform.position.z - 0.5f)
        {
            cont.signal_vertical = -1;
        }
        else if (target.z > transform.position.z + 0.5f)
        {
            cont.signal_vertical = 1;
        }
        else
        {
            cont.signal_vertical = 0;
        }
    }
}
