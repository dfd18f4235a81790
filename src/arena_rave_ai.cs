using UnityEngine;

/// <summary>
/// Drives one character by setting input signals on its arena_rave_controller each frame; it never
/// moves the character itself.
/// </summary>
public class arena_rave_ai : MonoBehaviour {

	//STATE VARS
    public int action, task;
    public float cooldown;
    private int Char;

    //DESTINATIONS
    public GameObject targetObject, prevTarget; 
    
    //SKILL VARS
    public int skill;
    /// <summary>
    /// These two weights set how often DecideTarget picks each pool and are overwritten in Start
    /// from the game mode skill level.
    /// </summary>
    public int human_target_factor = 30, ai_target_factor = 70;
    public bool forgetNitros = false;
    /// <summary>
    /// Counts down only while no action cooldown is running; reaching zero drops the task so the AI
    /// cannot chase one target forever.
    /// </summary>
    private float task_cooldown = 0;

    //CHARACTER CONTROLLER AND EXTERIOR SCRIPTS
    private arena_rave_controller cont;
    public bool constJump, dirSwitch, ignoreHumans;
    public round_manager_rave raveManager;

    //SHADOW VECTORS
    private Vector3 react_offset = new Vector3(0, 1, 0);

    //TEAM BATTLE VARS
    public bool isTeamBattle;

    void Start(){
        cont = gameObject.GetComponent<arena_rave_controller>();
        Char = cont.Char;

        // Start throws if no object named "gamemode_manager" with a gamemodes component is in the
        // scene.
        gamemodes gm = GameObject.Find("gamemode_manager").GetComponent<gamemodes>();

        //calculate target distribution based on skill level
        //note: human_target_factor + ai_target_factor should equal 100        
        skill = gm.skill;
        isTeamBattle = gm.isTeamBattle;

        // A skill outside 0 to 3 keeps the field defaults of 30 and 70.
        if (skill == 0)
        {
            human_target_factor = 30;
            ai_target_factor = 70;
        }
        else if (skill == 1)
        {
            human_target_factor = 50;
            ai_target_factor = 50;
        }
        else if (skill == 2)
        {
            human_target_factor = 80;
            ai_target_factor = 20;
        }
        else if (skill == 3)
        {
            human_target_factor = 100;
            ai_target_factor = 0;
        }

        //if AI GODS MODE enabled, ignore humans and set all powerups as targets
        if (cont.playerUsing == 2){
            // The -1 and 101 weights still sum to 100, as the weighting in DecideTarget expects.
            human_target_factor = -1;
            ai_target_factor = 101;
            ignoreHumans = true;
        }
    }

    //resets AI state - also used to clean when switching rounds
    public void Reset()
    {
        action = 0;
        cooldown = 0;
        task = 0;
        targetObject = null;
    }

    /// <summary>
    /// Direct runs before the cooldown logic, so steering continues during a taunt or attack.
    /// </summary>
    void Update(){

        //adjust movement direction to targetObject
        Direct();

        // While an action is cooling down, the one-shot signals are held low so each fires for
        // only one frame.
        if (cooldown > 0)
        { 
            //if performing speical action (attack and jump)
            cont.signal_taunt = false;
            cont.signal_attack = false;
            cont.signal_o = false;

            cooldown = cooldown - Time.deltaTime;
            if (cooldown <= 0)
            {
                cont.signal_x = false;
                cont.signal_attack = false;
                action = 0;
                //check to see if AI should taunt or not
                if (task == 0 && Random.Range(0, 20) == 2)
                {
                    action = 1;
                }
            }
        }
        else
        {
            //clear task if timed-out
            if (task_cooldown > 0){
                task_cooldown -= Time.deltaTime;
                if (task_cooldown <= 0){
                    ClearTask();
                }
            }
            //get current category depending on action
            if (action == 1)
            {
                cont.signal_taunt = true;
                // A taunt blocks new decisions for 1.5 seconds, while attack, o and x allow the
                // next decision after 0.1 seconds.
                cooldown = 1.5f;
            }
            else if (action == 2)
            {
                cont.signal_attack = true;
                cooldown = 0.1f;
            }
            else if (action == 3)
            {
                cont.signal_o = true;
                cooldown = 0.1f;
            }
            else if (action == 4)
            {
                cont.signal_x = true;
                cooldown = 0.1f;
            }

            //check for attack condition (for bowling shoe mainly)
            if (cont.powerup_active && cont.powerup_type != "powerup_shoes(Clone)")
            {
                action = 2;
            }

            //begin performing action if cooldown is over
            if (cooldown <= 0){
                // assign new task if AI isn't doing something already
                // (NOTE: DO NOT CHANGE TASK IF CURRENTLY DOING TASK)
                if (task == 0){
                    DecideTask();
                }
                // keep doing current task
                if (task != 0){
                    DecideAction();
                }
            }
        }
    }

    //check if passed object is current task destination
    //used when destroying/collecting objects
    private bool CheckTask(GameObject check){
        // With no current target any object counts as a match.
        if (!targetObject){
            return true;
        }
        if (targetObject.GetInstanceID() == check.GetInstanceID()){
            return true;
        }

        //otherwise, return false
        return false;
    }

    //resets tasks and target objecth stuff
    private void ClearTask(){
        task = 0;
        targetObject = null;
    }

    //chnage action depending on task
    private void DecideAction(){
        //if action needed to collect powerup
        if (task == 1){
            if (!targetObject){
                targetObject = null;
                task = 0;
                return;
            }
            // Task 1 attacks once and then drops the target, so the next cycle picks a new task.
            action = 2; targetObject = null; task = 0;
        }
        //if action needed to destroy box
        else if (task == 2){
            //if target doesn't exist
            if (!targetObject){
                targetObject = null;
                task = 0;
                return;
            }
            Vector3 relativePos = targetObject.transform.position - transform.position;
            float dist = relativePos.sqrMagnitude;
            // The distances are compared as squared magnitudes, so 8 means about 2.83 units and
            // the 2 below about 1.41 units.
            float y_dist = 8;

            //if close enough, reset task
            if (dist < y_dist){
                targetObject = null;
                task = 0;
            }
            // The x signal is sent even in the cycle that clears the task for being close enough.
            action = 4;
        }
        //if action needed to defeat other player
        else if (task == 3){
            //if target doesn't exist
            if (!targetObject){
                targetObject = null;
                task = 0;
                return;
            }
            //if target is in the air then change target
            if (targetObject.transform.parent){
                targetObject = null;
                task = 0;
                return;
            }

            Vector3 relativePos = targetObject.transform.position - transform.position;
            float dist = relativePos.sqrMagnitude;
            float y_dist = 2;

            //if close enough, change task
            if (dist < y_dist){
                targetObject = null;
                task = 0;
            }
        }
    }
    

    //use o to knock the AI off their axis for a moment - used to throw off AI using +1
    void StopJump(){
        cont.signal_o = false;
        // Cancels any pending Invoke so the o signal is not released again later.
        CancelInvoke("StopJump");
    }

    //get a new random task to do as long as aren't doing a current task
    //1) powerup; 2) box; or 3) player
    //only assigns targets - will be decided later
    private void DecideTask()
    {
        // A coin flip decides whether crates or power-ups are checked first; if neither gives a
        // target, a random floor tile from the rave manager is the goal with task 2.
        if (Random.Range(0, 2) == 0)
        {
            if (DecideBox())
            {
                task = 3;
                task_cooldown = 5;
            }
            else
            {
                // A power-up is not taken while one is already active, so the tile fallback is
                // used instead.
                if (!DecidePower() || cont.powerup_active)
                {
                    task = 2;
                    task_cooldown = 5;
                    // Throws if raveManager is unassigned or its tiles array is empty.
                    targetObject = raveManager.tiles[Random.Range(0, raveManager.tiles.Length)].obj;
                }
                else
                {
                    task = 3;
                    task_cooldown = 5;
                }
            }
        }
        else
        {
            if (DecidePower() && !cont.powerup_active)
            {
                task = 3;
                task_cooldown = 5;
            }
            else
            {
                if (!DecideBox())
                {
                    task = 2;
                    task_cooldown = 5;
                    targetObject = raveManager.tiles[Random.Range(0, raveManager.tiles.Length)].obj;
                }
                else
                {
                    task = 3;
                    task_cooldown = 5;
                }
            }
        }
    }

    //assign hunt for powerup
    private bool DecidePower(){
        // Pool "wumpa" and pool "trigger1" are tried in a random order, falling back to the other
        // when one is empty.
        GameObject[] wumpas;
        GameObject[] aku;

        //initialize vars
        bool targetBox = true; string wumpaTag = "wumpa";
        
        //find gameobject array of all powerups
        wumpas = GameObject.FindGameObjectsWithTag(wumpaTag);
        wumpaTag = "trigger1";
        aku = GameObject.FindGameObjectsWithTag(wumpaTag);

        //assign target based on random
        if (Random.Range(0, 2) == 0){

            if (wumpas.Length > 0){
                targetObject = wumpas[Random.Range(0, wumpas.Length)];
            }
            else if (aku.Length > 0){
                targetObject = aku[Random.Range(0, aku.Length)];
            }
        }
        else if (aku.Length > 0){
            targetObject = aku[Random.Range(0, aku.Length)];
        }
        else if (wumpas.Length > 0){
            targetObject = wumpas[Random.Range(0, wumpas.Length)];
        }

        //check to see if AI isn't stupid
        // - AI should also avoid falling powerups
        if (!targetObject || targetObject.transform.parent){
            targetObject = null;
            return false;
        }

        prevTarget = targetObject;
        return true;
    }

    //assign hunt for box
    private bool DecideBox(){
        GameObject[] boxes; 

        //initialize vars
        bool targetBox = true; string wumpaTag = "crate"; 
        
        //find gameobject array of all boxes
        boxes = GameObject.FindGameObjectsWithTag(wumpaTag);
        float closestDist = Mathf.Infinity;
        Vector3 pos = transform.position;

        //get random box to target
        if (boxes.Length > 0){
            // A random crate, not the nearest; with no crates, targetObject keeps whatever it held
            // before.
            targetObject = boxes[Random.Range(0, boxes.Length)];
        }

        //check to see if AI isn't stupid
        if (!targetObject){
            return false;
        }

        prevTarget = targetObject;
        return true;
    }
    

    //get a random target from the pool of targets (human/AI)
    private void DecideTarget(){
        // Drawn from 0 up to the sum of the two factors, exclusive, and compared with
        // human_target_factor below.
        int weightedPool = Random.Range(0, ai_target_factor + human_target_factor);
        GameObject[] targetPool;

        GameObject rave_man = GameObject.Find("round_manager_rave");
        targetPool = rave_man.GetComponent<round_manager_rave>().playerObjects;

        // Slots 1 to 4 are scanned and the self slot is skipped, so at most four entries are ever
        // used out of five.
        int[] humanTargets = new int[5];
        int humanCounter = 0;

        int[] aiTargets = new int[5];
        int aiCounter = 0;

        //if in team battle, set enemy temas
        int t1 = -1;
        if (isTeamBattle){
            // Players 1 and 2 form team 0 and players 3 and 4 form team 1; any other player number
            // falls into the team 1 branch below.
            if (cont.playerUsing == 1 || cont.playerUsing == 2) t1 = 0;
            if (cont.playerUsing == 3 || cont.playerUsing == 4) t1 = 1;
        }
        //else, assume all enemies
        int t2 = 0;

        //don't reset targetPool, just categorize them temporarily 
        for (int i = 1; i < 5; i++)
        {

            // Index 0 of playerObjects is never considered; empty slots and this AI's own slot are
            // skipped.
            if (targetPool[i] && i != cont.playerUsing)
            {
                if (!isTeamBattle)
                {
                    if (targetPool[i].GetComponent<arena_rave_controller>().isAI)
                    {
                        humanTargets[humanCounter] = i;
                        humanCounter++;
                    }
                    else
                    {
                        aiTargets[aiCounter] = i;
                        aiCounter++;
                    }
                }
                else
                {
                    //check if other targets are the enemies
                    t2 = targetPool[i].GetComponent<arena_rave_controller>().playerUsing;
                    //check if this AI is team 1
                    if (t1 == 0){
                        //check if other player is team 2
                        if (t2 == 3 || t2 == 4){
                            if (targetPool[i].GetComponent<arena_rave_controller>().isAI)
                            {
                                humanTargets[humanCounter] = i;
                                humanCounter++;
                            }
                            else
                            {
                                aiTargets[aiCounter] = i;
                                aiCounter++;
                            }   
                        }
                    }
                    //else if this AI is team 2
                    else
                    {
                        //check if other player is team 1
                        if (t2 == 1 || t2 == 2){
                            if (targetPool[i].GetComponent<arena_rave_controller>().isAI)
                            {
                                humanTargets[humanCounter] = i;
                                humanCounter++;
                            }
                            else
                            {
                                aiTargets[aiCounter] = i;
                                aiCounter++;
                            }   
                        }
                    }
                }
            }
        }

        //if there's no human targets, skip weighting
        if (humanCounter == 0)
        {
            // When both counters are zero, Random.Range(0, 0) returns 0 and slot 0 of targetPool
            // is read, which the scan never filled.
            weightedPool = Random.Range(0, aiCounter);
            targetObject = targetPool[aiTargets[weightedPool]];
        }
        //if there's no AI targets, skip weighting
        else if (aiCounter == 0)
        {
            weightedPool = Random.Range(0, humanCounter);
            targetObject = targetPool[humanTargets[weightedPool]];
        }
        //assign target based on random - ASSUMES human/ai weighting sum = 100
        else
        {
            if (humanTargets.Length == 0 && aiTargets.Length == 0)
            {
                return;
            }
            // With factors 30 and 70, draws 0 to 30 take the aiTargets branch, 31 of 100 chances.
            if (weightedPool <= human_target_factor)
            {
                weightedPool = Random.Range(0, aiCounter);
                targetObject = targetPool[aiTargets[weightedPool]];
            }
            else
            {
                weightedPool = Random.Range(0, humanCounter);
                targetObject = targetPool[humanTargets[weightedPool]];
            }
        }

        //set task to 0 again if targetObject was destroyed
        if (!targetObject)
        {
            targetObject = null;
            task = 0;
        }
    }


    //adjust movement direction to targetObject
    //this function has been altered due to physics bug
    private void Direct(){

        // With no target both axes go to zero, so the character stands still.
        if (!targetObject){
            cont.signal_horizontal = 0;
            cont.signal_vertical = 0;
            return;
        }

        //for x direction
        if (targetObject.transform.position.x < transform.position.x){
            // A dead zone of 1 unit on each axis stops the character jittering around a target it
            // has nearly reached.
            if (Mathf.Abs(targetObject.transform.position.x - transform.position.x) > 1){
                cont.signal_horizontal = -1;
            }
            else{
                cont.signal_horizontal = 0;
            }
        }
        else if(targetObject.transform.position.x > transform.position.x){
            if (Mathf.Abs(targetObject.transform.position.x - transform.position.x) > 1){
                cont.signal_horizontal = 1;
            }
            else{
                cont.signal_horizontal = 0;
            }
        }
         else
         {
             cont.signal_horizontal = 0;
         }

        //for z direction
        if (targetObject.transform.position.z < transform.position.z)
         {
             if (Mathf.Abs(targetObject.transform.position.z - transform.position.z) > 1)
             {
                 cont.signal_vertical = -1;
             }
             else
             {
                 cont.signal_vertical = 0;
             }
         }
         else if (targetObject.transform.position.z > transform.position.z)
         {
             if (Mathf.Abs(targetObject.transform.position.z - transform.position.z) > 1)
             {
                 cont.signal_vertical = 1;
             }
             else
             {
                 cont.signal_vertical = 0;
             }
         }
         else
         {
             cont.signal_vertical = 0;
         }
    }
}
