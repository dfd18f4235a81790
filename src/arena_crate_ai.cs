using System.Collections.Generic; //For using Lists
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Computer player for the crate arena. It picks a task (1 wumpa or target, 2 crate, 3 enemy),
/// steers toward targetObject and turns each decision into one of the action codes read below.
/// </summary>
public class arena_crate_ai : MonoBehaviour {

    /// <summary>
    /// 0 nothing, 1 taunt or spin jump, 2 attack, 3 O (grab or throw), 4 X (jump).
    /// </summary>
    public int action;
    public float cooldown;
    public int task;
    private int Char;
    public GameObject targetObject;
    public GameObject prevTarget;
    private Vector3 react_offset = new Vector3(0f, 1f, 0f);

    public int skill;
    public bool forgetNitros;
    public bool isDing;
    public bool isMash;
    /// <summary>
    /// Weights for choosing a human or a bot target in DecideTarget; together they set the chance
    /// range.
    /// </summary>
    public int human_target_factor = 30;
    public int ai_target_factor = 70;
    private float task_cooldown;

    private arena_crate_controller cont;

    public bool constJump;
    public bool ignoreHumans;
    public bool isTeamBattle;
    public GameObject[] otherPlayers;


    // Use this for initialization
    void Start()
    {
        cont = gameObject.GetComponent<arena_crate_controller>();
        Char = cont.Char;

        gamemodes gm_manager = GameObject.Find("gamemode_manager").GetComponent<gamemodes>();
        skill = gm_manager.skill;
        isTeamBattle = gm_manager.isTeamBattle; 

        //Set the human to AI factors for targeting.

        //Kern, human = 30
        if (skill == 0)
        {
            human_target_factor = 30;
            ai_target_factor = 70;
        }
        //Norm, human = 50
        else if (skill == 1)
        {
            human_target_factor = 50;
            ai_target_factor = 50;
        }
        //Ace, human = 80
        else if (skill == 2)
        {
            human_target_factor = 80;
            ai_target_factor = 20;
        }
        //Super N. Tropy human = 100
        else if (skill == 3)
        {
            human_target_factor = 100;
            ai_target_factor = 0;
        }
        //Lab Rat human = 1, factor = 99
        else if (skill == 4)
        {
            human_target_factor = 1;
            ai_target_factor = 99;
        }

        //HANDICAP Stop this bot from targeting humans at all
        if (cont.playerUsing == 2 && isTeamBattle)
        {
            human_target_factor = -1;
            ai_target_factor = 101;
            ignoreHumans = true;
        }
    }

    /// <summary>
    /// Public, so the owner can clear the AI between rounds. prevTarget is kept, so the last crate
    /// is still avoided.
    /// </summary>
    public void Reset()
    {
        action = 0;
        cooldown = 0;
        task = 0;
        targetObject = null;
    }

    // Update is called once per frame
    void Update()
    {
        Direct();

        // While a cooldown runs, the one-frame signals stay off so each action fires as a single
        // press. In mash mode attack stays held for the whole cooldown.
        if (cooldown > 0)
        {
            cont.signal_taunt = false;
            if (!isMash)
            {
                cont.signal_attack = false;
            }
            cont.signal_o = false;

            cooldown = cooldown - Time.deltaTime;
            if (cooldown <= 0f)
            {
                // X and attack are released only when the cooldown ends, so jump and mash attack
                // count as held for their full duration.
                cont.signal_x = false;
                cont.signal_attack = false;
                action = 0;

                //Even when not executing a task, the ai will idle spin jump if cooldown is over
                if (task == 0)
                {
                    // A one-in-six idle spin jump when nothing is tasked.
                    int chance = Random.Range(0, 6);
                    if (chance == 2)
                    {
                        action = 1; //Taunt, but used for the spin jump
                    }
                }
            }

            // No new task or reaction is evaluated during a cooldown.
            return;
        }

        if (task_cooldown > 0)
        {
            task_cooldown = task_cooldown - Time.deltaTime;
            // Task timeout, set only for Ding and Mash, so a chase ends after 5 to 10 s.
            if (task_cooldown <= 0)
            {
                ClearTask();
            }
        }

        //0 = Nothing
        if (action == 1)
        {
            cont.signal_taunt = true;

            cooldown = 1.5f;
        }
        //2 = Attack
        else if (action == 2)
        {
            cont.signal_attack = true;

            //Mash runs attack every frame whiel held, pushing the crates away, but crate mash fast pushes crate away
            if (!isMash)
            {
                cooldown = 0.1f;
            }
            else
            {
                if (Random.Range(0, 2) == 0)
                {
                    // Mash holds attack for a random 0.1 to 0.8 s, split evenly between short and
                    // long holds.
                    cooldown = Random.Range(0.1f, 0.4f);
                }
                else
                {
                    cooldown = Random.Range(0.4f, 0.8f);
                }
            }
        }
        //3 = O button
        else if (action == 3)
        {
            cont.signal_o = true;

            cooldown = 0.1f;
        }
        //4 = X button
        else if (action == 4)
        {
            cont.signal_x = true;

            cooldown = 1f;
        }

        //If a cooldown is over and a task has not been decided yet, decide on one

        if (cooldown <= 0f)
        {
            if (task == 0)
            {
                DecideTask();
            }

            // Holding something always means targeting an enemy, whatever DecideTask picked.
            if (cont.grabbing)
            {
                task = 3; //set to enemy
            }

            if (task != 0)
            {
                // React runs after this, so its choices overwrite the action DecideAction just
                // set.
                DecideAction();
            }
        }

        //React to surroundings
        React();
    }

    /// <summary>
    /// True when nothing is targeted yet or check is the current target.
    /// </summary>
    bool CheckTask(GameObject check)
    {
        if (!targetObject)
        {
            return true;
        }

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
        //Raycast forward to see if anything is infront

        RaycastHit hit;
        // Forward probe length scales with character size: 4 units at scale 1.
        if (Physics.Raycast(transform.position + react_offset, transform.forward, out hit, 4f * transform.localScale.x))
        {
            // When the current target is what was hit, React leaves it to DecideAction.
            if (targetObject && hit.collider.gameObject.GetInstanceID() == targetObject.GetInstanceID())
            {
                //Do nothing
            }
            //If its a human, attack it if its within range
            else if (hit.collider.gameObject.tag == "Player")
            {
                action = 2;
                if(Char == 11)
                {
                    // Char 11 picks attack or O with equal odds against players, since the upper
                    // bound is exclusive.
                    action = Random.Range(2, 4);
                }

                if (CheckTask(hit.collider.gameObject))
                {
                    ClearTask();
                }
            }
            //If its a crate, decide if to approach it in a task, or whether to just attack it
            else if (hit.collider.gameObject.tag == "crate")
            {
                //If Ding, this ai will only attack and gather wumpa, dont go near boxes
                if (isDing || isMash)
                {
                    action = 2;
                }
                else
                {
                    //Don't pick up nitro crates unless specified to avoid using them early
                    if ((forgetNitros && skill < 2) || hit.collider.gameObject.name != "crate_nitro(Clone)")
                    { 
                        //These characters mostly pick the crate up instead of attacking it
                        if (Char == 2 || Char == 4 || Char == 6 || Char == 9)
                        {
                            // These characters grab 7 times in 8; the others attack 4 times in 5.
                            int chance = Random.Range(0, 8);
                            if (chance != 0)
                            {
                                action = 3;
                            }
                            else
                            {
                                action = 2;
                            }
                        }
                        else
                        {
                            int chance = Random.Range(0, 5);
                            if (chance != 0)
                            {
                                action = 2;
                            }
                            else
                            {
                                action = 3;
                            }
                        }

                        // Attacking drops the current aim; grabbing turns the next task into
                        // throwing at an enemy.
                        if (CheckTask(hit.collider.gameObject))
                        {
                            if(action == 2)
                            {
                                ClearTask();
                            }
                            else if (action == 3)
                            {
                                task = 3;

                                DecideTarget();
                            }
                        }
                    }
                    //If box is a nitro, jump
                    else
                    {
                        action = 4;
                    }
                }
            }
        }

        //If about to run off a ledge, act on purpose
        Vector3 check_pos = new Vector3(transform.position.x + transform.forward.x * 2f, transform.position.y, transform.position.z + transform.forward.z * 2);
        // Samples the ground 2 units ahead, up to 7 units down, to spot the death plane.
        if(Physics.Raycast(check_pos, -Vector3.up, out hit, 7f))
        {
            if (hit.collider.gameObject.name == "Death_plane")
            {
                //Throw if targeting an enemy or holding something, otherwise jump
                if (task == 3 || cont.grabbing)
                {
                    // Near a drop, throwing drops the task so the AI does not follow an enemy over
                    // the edge.
                    action = 3;
                    ClearTask();
                }
                else
                {
                    action = 4;
                }
            }
        }


        //Forced constant jump, override all other actions
        if (constJump)
        {
            action = 4;
        }

        //End wumpa task for Ding if parent is found
        if (isDing && targetObject && targetObject.transform.parent)
        {
            targetObject = null;
            task = 0;
            return;
        }
    }

    //The task has been decided, one of the movement options have been chosen, now how is best to act on it?
    void DecideAction()
    {
        //If task is close to me -> attack
        if(task == 1)
        {
            //targetObject can sometimes become lost without the game, so do this quick fix
            if (!targetObject)
            {
                targetObject = null;
                task = 0;
                return;
            }

            //If not Ding and target is on a seperate level to me, reset task
            if (!isDing && Mathf.Abs(targetObject.transform.position.y - transform.position.y) > 3.5f)
            {
                targetObject = null;
                task = 0;
                return;
            }

            // Distance is measured flat on the ground, ignoring height.
            Vector3 pos2 = new Vector3(targetObject.transform.position.x, transform.position.y, targetObject.transform.position.z);

            Vector3 delta = pos2 - transform.position;
            float dist = delta.sqrMagnitude;

            // sqrMagnitude is compared with the threshold, so 8 at scale 1 means a radius of about
            // 2.8; 16 for Char 4 and 9 means about 4. The scale factor grows linearly on a squared
            // distance.
            float threshold = 8f;
            if(Char == 4 || Char == 9)
            {
                threshold = 16f * transform.localScale.x;
            }
            else
            {
                threshold = 8f * transform.localScale.x;
            }

            if (dist < threshold)
            {
                action = 2;
                task = 0;
            }
        }
        //If task is crate, go near it and pick it up. Attack if there are still crates. If no crates left, go for
        //the enemy
        else if (task == 2)
        {
            //If AI picks up a crate, set target to the enemies and begin throwing
            if (cont.grabbing)
            {
                task = 3;
                if(!targetObject || targetObject.tag == "crate")
                {
                    DecideTarget();
                }
                return;
            }

            //If crate dissappears, set task to wait to pick a new one
            if (!targetObject || targetObject.GetComponent<arena_crate_controller>())
            {
                targetObject = null;
                task = 0;
                return;
            }

            if (isDing)
            {
                //Dont go near boxes if ding is on
                return;
            }

            //Basic crates: drop the target if it is armed, thrown or spun
            if (targetObject.GetComponent<crate_behaviour>())
            {
                // Crates already armed, thrown or spun are dropped as targets so the AI does not
                // reach for a live one.
                if (targetObject.GetComponent<crate_behaviour>().armed 
                    || targetObject.GetComponent<crate_behaviour>().thrown
                    || targetObject.GetComponent<crate_behaviour>().spun)
                {
                    targetObject = null;
                    task = 0;
                    return;
                }
            }
            //TNT crates
            if (targetObject.GetComponent<crate_TNT_script>())
            {
                if (targetObject.GetComponent<crate_TNT_script>().armed
                    || targetObject.GetComponent<crate_TNT_script>().thrown
                    || targetObject.GetComponent<crate_TNT_script>().spun)
                {
                    targetObject = null;
                    task = 0;
                    return;
                }
            }
            //Nitro crates
            if (targetObject.GetComponent<crate_nitro_script>())
            {
                if (targetObject.GetComponent<crate_nitro_script>().armed
                    || targetObject.GetComponent<crate_nitro_script>().thrown)
                {
                    targetObject = null;
                    task = 0;
                    return;
                }
            }
            //Powerup crates
            if (targetObject.GetComponent<crate_powerup>())
            {
                if (targetObject.GetComponent<crate_powerup>().armed
                    || targetObject.GetComponent<crate_powerup>().thrown
                    || targetObject.GetComponent<crate_powerup>().spun)
                {
                    targetObject = null;
                    task = 0;
                    return;
                }
            }

            //If Crate and human are on different levels by +- 3.5, reset task
            if (Mathf.Abs(targetObject.transform.position.y - transform.position.y) > 3.5f)
            {
                targetObject = null;
                task = 0;
                return;
            }

            // Full 3D squared distance: 12 means a radius of about 3.5 at scale 1, and 9 for Char
            // 5 and 10 about 3.
            Vector3 whole = targetObject.transform.position - transform.position;
            float dist = whole.sqrMagnitude;

            float threshold = 12f;
            if (Char == 5 || Char == 10)
            {
                threshold = 9f * transform.localScale.x;
            }
            else
            {
                threshold = 12f * transform.localScale.x;
            }

            if (dist < threshold)
            {
                task = 0;

                if (isMash)
                {
                    action = 2;
                }
                else
                {
                    if (Char == 2 || Char == 4 || Char == 6 || Char == 9)
                    {
                        int chance = Random.Range(0, 8);
                        // isMash is always false in this branch, so the check has no effect.
                        if (chance != 0 && !isMash)
                        {
                            action = 3;

                            DecideTarget();
                            task = 3;
                        }
                        else
                        {
                            action = 2;
                        }
                    }
                    else
                    {
                        int chance = Random.Range(0, 5);
                        if (chance != 0 || isMash)
                        {
                            action = 2;
                        }
                        else
                        {
                            action = 3;

                            DecideTarget();
                            task = 3;
                        }
                    }
                }
            }
        }
        //Task is enemy player, go and throw box at them if they're close enough
        else if (task == 3)
        {
            if (!targetObject)
            {
                targetObject = null;
                task = 0;
                return;
            }

            //Temp fix, during TNT crate countdown, focus on moving away from the crate and not throwing
            if(skill > 0 && cont.held_object && cont.held_object.GetComponent<crate_TNT_script>() && cont.held_object.GetComponent<crate_TNT_script>().countdown < 2)
            {
                action = 3;
                task = 0;
                return;
            }

            //If Human is on a different level by +- 3.5, reset task
            if (Mathf.Abs(targetObject.transform.position.y - transform.position.y) > 3.5f)
            {
                targetObject = null;
                task = 0;
                return;
            }

            //If enemy within range, throw
            Vector3 diff = targetObject.transform.position - transform.position;
            float dist = diff.sqrMagnitude;

            // Throw range squared: 160 is about 12.6 units and 100 is 10 units.
            float threshold = 50f;
            if (Char == 4 || Char == 2 || Char == 6 || Char == 7 || Char == 8 || Char == 9)
            {
                threshold = 160f;
            }
            else
            {
                threshold = 100f;
            }

            if (dist < threshold)
            {
                action = 3;
            }

            // The task always resets after one check, so the AI chooses again on the next free
            // frame.
            task = 0;
        }
        //Nothing, do nothing
        else
        {
            return;
        }
    }


    /// <summary>
    /// Releases a jump press; cancelling makes extra scheduled calls no-ops.
    /// </summary>
    void StopJump()
    {
        cont.signal_o = false;

        CancelInvoke("StopJump");
    }

    //Used to find the next objective, based on probability
    void DecideTask()
    {
        // Refreshed from the controller in case the character changed since Start.
        Char = cont.Char;

        if (!cont.grabbing)
        {
            // Outside top skill, 1 in 10 goes for a target and the rest look for crates.
            int chance = Random.Range(0, 10);

            // Top skill always looks for crates first and falls back to a target.
            if (skill == 3)
            {
                task = 2;

                bool crate_search = DecideBox();

                if (!crate_search)
                {
                    task = 1;

                    DecideTarget();
                }

                if (isDing || isMash)
                {
                    //If ding, wumpa chasing may be worth spending extra time on as wumpa prefers closer targets over far
                    task_cooldown = Random.Range(5f, 10f);
                }

                return;
            }

            //Wumpa
            if(chance == 0)
            {
                task = 1;

                DecideTarget();
            }
            //Crate
            else
            {
                task = 2;

                bool crate_search = DecideBox();

                if (!crate_search)
                {
                    task = 1;

                    DecideTarget();
                }
            }


            if (isDing || isMash)
            {
                //If ding, wumpa chasing may be worth spending extra time on as wumpa prefers closer targets over far
                task_cooldown = Random.Range(5f, 10f);
            }
        }
        else
        {
            task = 3;

            if (isDing)
            {
                task_cooldown = Random.Range(5f, 10f);
            }

            //If grab is held but no enemy is targeted, search for an enemy
            if (!targetObject || targetObject.tag == "crate")
            {
                DecideTarget();
            }
        }
    }

    //Find an ajacent crate
    //return true if found, false if not found
    bool DecideBox()
    {
        GameObject[] boxes_sceme;
        bool not_armed = true;
        //Ding and Mash chase wumpa instead of crates
        string find_tag = "crate";
        if (isDing || isMash)
        {
            find_tag = "wumpa";
        }
        boxes_sceme = GameObject.FindGameObjectsWithTag(find_tag);

        float curD = Mathf.Infinity;
        Vector3 position = transform.position;

        if (isDing)
        {
            //Chance to prefer wumpa that belongs to this player
            int[] fear = new int[] { 30, 20, 10, 20 };
            if (Random.Range(0, fear[Mathf.Min(skill, fear.Length - 1)]) < 8)
            {
                //Find a wumpa with the same loon, if none pick any wumpa
                bool config = false;
                for (int i = 0; i < boxes_sceme.Length; i++)
                {
                    // Pickups that also have powerup_pickup are skipped, since only wumpa have
                    // playerLoon.
                    if (!boxes_sceme[i].GetComponent<powerup_pickup>())
                    {
                        if (boxes_sceme[i].GetComponent<wumpa_pickup>().playerLoon == cont.playerUsing || boxes_sceme[i].GetComponent<wumpa_pickup>().playerLoon == 0)
                        {
                            targetObject = boxes_sceme[i];
                            config = true;
                            break;
                        }
                    }
                }
                if (!config && boxes_sceme.Length > 0)
                {
                    targetObject = boxes_sceme[Random.Range(0, boxes_sceme.Length)];
                }
            }
            else
            {
                //Pick any wumpa to chase
                if (boxes_sceme.Length > 0)
                {
                    targetObject = boxes_sceme[Random.Range(0, boxes_sceme.Length)];
                }
            }
        }
        else if (isMash)
        {
            //Pick any wumpa to chase
            if (boxes_sceme.Length > 0)
            {
                targetObject = boxes_sceme[Random.Range(0, boxes_sceme.Length)];
            }
        }
        else
        {
            // Nearest-crate search within 12 height units that skips armed crates and the last
            // target.
            foreach (GameObject go in boxes_sceme)
            {
                //Only consider boxes

                if (go.name == "crate_basic(Clone)" || go.name == "crate_TNT(Clone)" || go.name == "crate_powerup(Clone)" 
                    || (forgetNitros && skill < 2 && go.name == "crate_nitro(Clone)"))
                {
                    //Only consider nearer boxes aroudn the same level

                    if (Mathf.Abs(go.transform.position.y - transform.position.y) < 12f)
                    {
                        Vector3 diff = go.transform.position - position;
                        float curD2 = diff.sqrMagnitude;

                        if (curD2 < curD)
                        {
                            //never consider armed boxes due to tendancy to throw them when they do, only exception are unarmed TNT and nitros
                            if (go.name == "crate_basic(Clone)" && go.GetComponent<crate_behaviour>().armed)
                            {
                                not_armed = false;
                            }
                            if (go.name == "crate_TNT(Clone)" && go.GetComponent<crate_TNT_script>().armed)
                            {
                                not_armed = false;
                            }
                            if (go.name == "crate_powerup(Clone)" && go.GetComponent<crate_powerup>().armed)
                            {
                                not_armed = false;
                            }
                            if (not_armed)
                            {
                                // The last chosen crate is skipped, so the AI does not keep
                                // returning to one it just lost.
                                if (prevTarget && go.GetInstanceID() != prevTarget.GetInstanceID())
                                {
                                    targetObject = go;
                                    curD = curD2;
                                }
                                else if (!prevTarget)
                                {
                                    targetObject = go;
                                    curD = curD2;
                                }
                            }
                            // The flag is reset for each candidate, since a match only rejects
                            // that one crate.
                            not_armed = true;
                        }
                    }
                }
            }
        }

        // targetObject may still hold an earlier object, so a stale target can report success
        // here.
        if (!targetObject)
        {
            return false;
        }
        else
        {
            prevTarget = targetObject;
            return true;
        }
    }

    //Find an ajacent human
    void DecideTarget()
    {
        //Find a relevant human to target out of all available
        //Base targeting style decision
        int chance = Random.Range(0, ai_target_factor + human_target_factor);

        int[] aiMalePlayers = new int[otherPlayers.Length];
        int aiTotal = 0;

        int[] humanMalePlayers = new int[otherPlayers.Length];
        int humanTotal = 0;

        //THE CODE BELOW IS JUST FOR NITRO TEAM WARS
        int team = -1;
        if (isTeamBattle)
        {
            if (cont.playerUsing == 1 || cont.playerUsing == 2)
            {
                team = 0;
            }
            if (cont.playerUsing == 3 || cont.playerUsing == 4)
            {
                team = 1;
            }
        }
        int Ptype = 0;

        for (int i = 0; i < otherPlayers.Length; i++)
        {
            // The array index is compared with playerUsing, so slots are assumed to match player
            // numbers, and the AI skips itself.
            if (otherPlayers[i] && i != cont.playerUsing && !otherPlayers[i].GetComponent<arena_crate_controller>().dying)
            {
                if (isTeamBattle)
                {
                    Ptype = otherPlayers[i].GetComponent<arena_crate_controller>().playerUsing;

                    //ignore allies
                    if (team == 0)
                    {
                        if (Ptype == 3 || Ptype == 4)
                        {
                            //filter AI
                            if (otherPlayers[i].GetComponent<arena_crate_controller>().isAI)
                            {
                                aiMalePlayers[aiTotal] = i;
                                aiTotal++;
                            }
                            else
                            {
                                humanMalePlayers[humanTotal] = i;
                                humanTotal++;
                            }
                        }
                    }
                    else
                    {
                        if (Ptype == 1 || Ptype == 2)
                        {
                            //filter AI
                            if (otherPlayers[i].GetComponent<arena_crate_controller>().isAI)
                            {
                                aiMalePlayers[aiTotal] = i;
                                aiTotal++;
                            }
                            else
                            {
                                humanMalePlayers[humanTotal] = i;
                                humanTotal++;
                            }
                        }
                    }
                }
                else
                {
                    //default, no teams
                    //Filter AI from human players, skipping the ai that this script is attached to
                    if (otherPlayers[i].GetComponent<arena_crate_controller>().isAI)
                    {
                        aiMalePlayers[aiTotal] = i;
                        aiTotal++;
                    }
                    else
                    {
                        humanMalePlayers[humanTotal] = i;
                        humanTotal++;
                    }
                }
            }
        }

        //Pick the target object based on chance. if one ctegory doesnt contain any playable characters, target the only other existing one

        int lotto;
        // With no bots, a human is picked even if the weights say otherwise, unless ignoreHumans
        // is set.
        if (aiTotal == 0 && !ignoreHumans)
        {
            // If both lists are empty, Random.Range(0, 0) returns 0, which reads an unset slot
            // (player 0).
            lotto = Random.Range(0, humanTotal);
            targetObject = otherPlayers[humanMalePlayers[lotto]];
        }
        else if (humanTotal == 0)
        {
            lotto = Random.Range(0, aiTotal);
            targetObject = otherPlayers[aiMalePlayers[lotto]];
        }
        else
        {
            // These arrays have length otherPlayers.Length, not the collected counts.
            if (aiMalePlayers.Length == 0 && humanMalePlayers.Length == 0)
            {
                return;
            }

            if (chance <= human_target_factor)
            {
                lotto = Random.Range(0, humanTotal);
                targetObject = otherPlayers[humanMalePlayers[lotto]];
            }
            else
            {
                lotto = Random.Range(0, aiTotal);
                targetObject = otherPlayers[aiMalePlayers[lotto]];
            }
        }

        //JUST IN CASE
        if (!targetObject)
        {
            targetObject = null;
            task = 0;
        }
    }

    //The ai has picked an object, now direct to it through movement, this is the same for all tasks
    void Direct()
    {
        //Special movement above basic ones, like performing tasks and changing direction

        if (action >= 0)
        {
            if (!targetObject)
            {
                return;
            }

            // Steering is the axis difference clamped to -1 to 1, so the AI eases off within one
            // unit of the target.
            if (targetObject.transform.position.x < transform.position.x)
            {
                cont.signal_horizontal = Mathf.Max(-1, targetObject.transform.position.x - transform.position.x);
            }
            else
            {
                cont.signal_horizontal = Mathf.Min(1, targetObject.transform.position.x - transform.position.x);
            }

            if (targetObject.transform.position.z < transform.position.z)
            {
                cont.signal_vertical = Mathf.Max(-1, targetObject.transform.position.z - transform.position.z);
            }
            else
            {
                cont.signal_vertical = Mathf.Min(1, targetObject.transform.position.z - transform.position.z);
            }

            //If Ding, if wumpa is on a higher platform, perform a constant spin hop directly below it
            if (isDing)
            {
                if(targetObject.transform.position.y > transform.position.y)
                {
                    if(Mathf.Abs(targetObject.transform.position.x - transform.position.x) < 2f)
                    {
                        if (Mathf.Abs(targetObject.transform.position.z - transform.position.z) < 2f)
                        {
                            action = 4;
                        }
                    }
                }
            }
        }
    }
}
