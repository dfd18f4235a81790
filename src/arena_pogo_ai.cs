/*
 * Drives one computer-controlled pogo racer by writing input signals into the
 * arena_pogo_controller on the same object each frame. Update first steers, using either a fixed
 * board-walking pattern for a Ripper Roo or the Direct chase of targetObject. It then runs a
 * cooldown-gated action step that presses taunt, spin or jump for a single frame. When idle,
 * DecideTask picks a tile, crate or pickup as targetObject with a five-second limit, and
 * DecideAction drops it once it is reached or gone. Reset clears the task state and re-rolls the
 * Ripper Roo timers.
 */
using System;
using UnityEngine;
using UnityEngine.Rendering;

public class arena_pogo_ai : MonoBehaviour
{
	/// <summary>
	/// Action codes: 0 none, 1 taunt, 2 spin, 3 jump. Update presses the action only when no
	/// cooldown is running, and resets it to 0 when the cooldown that action started runs out.
	/// </summary>
	public int action;
	/// <summary>
	/// Seconds left in the current action; while positive, the button signals are released and no
	/// new task is chosen.
	/// </summary>
	public float cooldown;
	/// <summary>
	/// Task codes: 0 idle, 1 chase a player, 2 reach a tile, 3 reach a crate or pickup;
	/// DecideAction decides when each one ends.
	/// </summary>
	public int task;
	int Char;
	public GameObject targetObject;
	public GameObject prevTarget;
	public int skill;
	public bool forgetNitros;
	/// <summary>
	/// Seconds before the current task is abandoned; DecideTask sets it to 5 whenever it picks one.
	/// </summary>
	float task_cooldown;
	/// <summary>
	/// Weights for DecideTarget: a random int in [0, ai+human) that is at or below
	/// human_target_factor picks a human. Start overrides both values from the skill level.
	/// </summary>
	public int human_target_factor = 30;
	public int ai_target_factor = 70;
	Vector3 react_offset = new Vector3(0,1,0);
	arena_pogo_controller cont;
	public bool constJump;
	public round_manager_pogo pogoManager;
	public bool isRipperRoo;
	public bool ripperClockwise = true;
	public bool crossToggle;
	public bool paintToggle = true;
	public float crossTimer;
	public float clockwiseTimer;
	public bool rocketMode;
	public int rocketCount;
	public float rocketTimer;
	public bool dirSwitch;
	public bool ignoreHumans;
	public bool isTeamBattle;
	
	void Start ()
	{
		cont = gameObject.GetComponent<arena_pogo_controller>();
		Char = cont.Char;

		gamemodes gm_manager = GameObject.Find("gamemode_manager").GetComponent<gamemodes>();
		skill = gm_manager.skill;
		isTeamBattle = gm_manager.isTeamBattle;

		// The int overload of Random.Range excludes its max, so this gives 8 to 11 whole seconds,
		// and clockwiseTimer gets 5 to 14.
		crossTimer = UnityEngine.Random.Range(8, 12);
		clockwiseTimer = UnityEngine.Random.Range(5, 15);

		if(skill == 0)
		{
			human_target_factor = 30; ai_target_factor = 70;
		}else if(skill == 1)
		{
			human_target_factor = 50; ai_target_factor = 50;
		}else if(skill == 2)
		{
			human_target_factor = 80; ai_target_factor = 20;
		}else if(skill == 3)
		{
			human_target_factor = 100; ai_target_factor = 0;
		}

		// With -1 and 101 the draw in DecideTarget runs 0 to 99 and is never at or below -1, so a
		// human is never picked when both kinds are present.
		if(cont.playerUsing == 2)
		{
			human_target_factor = -1; ai_target_factor = 101; //for the n.brio, don't target humans
			ignoreHumans = true;
		}
	}
	
	public void Reset()
	{
		action = 0;
		cooldown = 0;
		task = 0;
		targetObject = null;
		
		crossTimer = UnityEngine.Random.Range(8, 12);
		clockwiseTimer = UnityEngine.Random.Range(5, 15);
		
		crossToggle = false;
		ripperClockwise = true;
		paintToggle = true;
		
		rocketMode = false;
		rocketCount = 0;
		// 50 to 69 whole seconds until a rocket burst may start; Update counts it down whenever
		// rocket mode is off.
		rocketTimer = UnityEngine.Random.Range(50, 70);
	}
	
	void ToggleCross()
	{
		crossToggle = !crossToggle;
		cont.TauntSound();
	}
	
	/// <summary>
	/// Fires one rocket of a burst: it sets action 2 so Update presses spin, and it turns the racer
	/// 30 degrees about y, which adds up to 180 degrees over a burst of six. When rocketCount is
	/// spent, it leaves rocket mode and picks a random direction instead.
	/// </summary>
	public void Fire_Rocket()
	{
		if(rocketCount <= 0)
		{
			rocketMode = false;
			// Int Random.Range(-1, 1) yields only -1 or 0 per axis; the check below forces a move
			// when both come out 0.
			cont.signal_vertical = UnityEngine.Random.Range(-1, 1);
			cont.signal_horizontal = UnityEngine.Random.Range(-1, 1);
			if(cont.signal_vertical == 0 && cont.signal_horizontal == 0)
			{
				cont.signal_vertical = -1;
			}
			return;
		}
		action = 2;
		transform.rotation = Quaternion.Euler(transform.rotation.eulerAngles.x, transform.rotation.eulerAngles.y + 30, transform.rotation.eulerAngles.z);
		rocketCount--;
	}
	
	void Update()
	{
		//DIRECTING
		if(isRipperRoo)
		{
			// Rocket mode holds the racer still; it ends only when Fire_Rocket finds rocketCount
			// spent.
			if(rocketMode)
			{
				cont.signal_horizontal = 0;
				cont.signal_vertical = 0;
			}else{
				//RIPPER ROO BEHAVIOR
				DirectRipperRoo();
				
				crossTimer -= Time.deltaTime;
				if(crossTimer <= 0)
				{
					ToggleCross();
					// Entering the crossToggle pattern paints on a coin flip and lasts 1 to 4 s.
					// Leaving it stops painting and waits 8 to 11 s before the next switch.
					if(crossToggle)
					{
						if(UnityEngine.Random.Range(0, 2) == 0)
						{
							paintToggle = true;
						}else{
							paintToggle = false;
						}
						crossTimer = UnityEngine.Random.Range(1, 5);
					}else{
						paintToggle = false;
						crossTimer = UnityEngine.Random.Range(8, 12);
					}
				}
				
				rocketTimer -= Time.deltaTime;
				// The direction flips only during the back-and-forth pattern, every 2 to 9 s.
				if(!crossToggle)
				{
					clockwiseTimer -= Time.deltaTime;
					if(clockwiseTimer <= 0)
					{
						if(ripperClockwise)
						{
							ripperClockwise = false;
						}else{
							ripperClockwise = true;
						}
						clockwiseTimer = UnityEngine.Random.Range(2, 10);
					}
				}else{
					// A burst may begin only during the crossToggle pattern and only while the
					// racer's tile is an interior one (indices 1 to 8 on both axes). Until both
					// hold, rocketTimer stays at or below zero and the check repeats each frame. A
					// burst queues six rockets, and the next one waits 30 to 49 s.
					if(rocketTimer <= 0)
					{
						//ROCKET BEHAVIOR
						int x_index = (int)pogoManager.ripper_roo_tile.x;
						int y_index = (int)pogoManager.ripper_roo_tile.y;
						if(x_index >= 1 && x_index <= 8
							&& y_index >= 1 && y_index <= 8)
						{
							rocketMode = true;
							paintToggle = false;
							rocketCount = 6;
							rocketTimer = UnityEngine.Random.Range(30, 50);
						}
					}
				}
			}
		}else
		{
			Direct();
		}
		
		//ACTION
		if(cooldown > 0)
		{
			// These signals are released on every frame of the cooldown, so a press set by the
			// action step below lasts exactly one frame.
			cont.signal_taunt = false;
			cont.signal_attack = false;
			cont.signal_o = false;
			
			cooldown -= Time.deltaTime;
			if(cooldown <= 0)
			{
				cont.signal_x = false;
				cont.signal_attack = false;
				action = 0;
				
				if(!isRipperRoo)
				{
				// Range(0,6) yields 0 to 5, so an idle non-Ripper racer taunts after a finished
				// action one time in six.
				if(task == 0){
				//he can't taunt if he's doing any other task
				int rand = UnityEngine.Random.Range(0,6);
				if(rand == 2){
					//taunt
					action = 1;
				}
				}
				}
			}
		}else{
			//start task
			//decide task if not busy
			if(task_cooldown > 0)
			{
				task_cooldown -= Time.deltaTime;
				//clear task after this time, this is so he doesn't get consumed chasing one thing.
				if(task_cooldown <= 0)
				{
					task = 0;
					targetObject = null;
					ClearTask();
				}
			}
			// Starting an action sets cooldown, which makes the task step below skip this frame.
			if(action == 1)
			{
				cont.signal_taunt = true;
				cooldown = 1.5f;
			}else if(action == 2) //neutral spin
			{
				cont.signal_attack = true;
				cooldown = 0.1f;
			}else if(action == 3) //neutral jump
			{
				cont.signal_o = true;
				cooldown = 0.1f;
			}
			
			//TASK CODE
			if(!isRipperRoo)
			{
			// A held powerup other than the shoes makes the racer spin. The press lands on a later
			// frame because this frame's dispatch has already run.
			if(cont.powerup_active && cont.powerup_type != "powerup_shoes(Clone)")
			{
				action = 2;
			}
			//only overwrite the ai's task while he's not doing anything
			if(cooldown <= 0)
			{
			if(task == 0)
			{
				DecideTask();
			}
			// DecideAction runs in the same frame a task is chosen, so a target already within
			// range is dropped at once.
			if(task != 0)
			{
				DecideAction();
			}
			}
			}
		}
		
	}

	/// <summary>
	/// True when there is no current target, or when check is the same object (compared by instance
	/// ID).
	/// </summary>
	bool CheckTask(GameObject check)
	{
		//if theres no target object, use anything.
		if(!targetObject)return true;
		if(targetObject.GetInstanceID() == check.GetInstanceID())return true;
		//change task if target doesn't match the object.
		return false;
	}
	
	void ClearTask()
	{
		task = 0;
		targetObject = null;
	}
	
	void DecideAction()
	{
		// Task 1 issues one spin if the target still exists and then clears the task, so each
		// chase ends after a single spin.
		if(task == 1)
		{
			//chasing a player
			if(!targetObject)
			{
				targetObject = null;
				task = 0;
				return;
			}
			action = 2;
			targetObject = null;
			task = 0;
		}else if(task == 2)
		{
			//seeking a tile
			if(!targetObject)
			{
				targetObject = null;
				task = 0;
				return;
			}
			// sqrMagnitude avoids a square root: 8 means within about 2.83 units, and the crate
			// check below uses 2, about 1.41 units.
			Vector3 desiredVector = targetObject.transform.position - transform.position;
			float desiredVectorMagnitude = desiredVector.sqrMagnitude;
			float check = 8f;
			if(desiredVectorMagnitude < check)
			{
				targetObject = null;
				task = 0;
			}
		}else if(task == 3)
		{
			//seeking a box
			if(!targetObject)
			{
				targetObject = null;
				task = 0;
				return;
			}
			// A target that has been parented under another object is dropped.
			if(targetObject.transform.parent)
			{
				targetObject = null;
				task = 0;
				return;
			}
			Vector3 desiredVector = targetObject.transform.position - transform.position;
			float desiredVectorMagnitude = desiredVector.sqrMagnitude;
			float check = 2f;
			if(desiredVectorMagnitude < check)
			{
				targetObject = null;
				task = 0;
			}
		}else{
		}
	}
	
	void StopJump()
	{
		cont.signal_o = false;
		CancelInvoke("StopJump");
	}
	
	/// <summary>
	/// A coin flip decides whether crates or pickups are tried first, and a random tile from
	/// pogoManager.tiles is the fallback; crates and pickups both use task 3. Both helpers write
	/// targetObject as they search, so a later call can replace an earlier pick. DecideBox also
	/// reports success whenever any target is set, including one left by DecidePower when no crate
	/// exists.
	/// </summary>
	void DecideTask()
	{
		if(UnityEngine.Random.Range(0,2) == 0)
		{
			//decide task between tile and box FIRST!
			if(!DecideBox())
			{
				//decide task between tile and power
				if(!DecidePower() || cont.powerup_active)
				{
					task = 2;
					task_cooldown = 5f;
					targetObject = pogoManager.tiles[UnityEngine.Random.Range(0, pogoManager.tiles.Length)].obj;
				}else{
					task = 3;
					task_cooldown = 5f;
				}
			}else{
				task = 3;
				task_cooldown = 5f;
			}
		}else
		{
			//decide task between tile and power
			if(!DecidePower() || cont.powerup_active)
			{
				//decide task between tile and box
				if(!DecideBox())
				{
					task = 2;
					task_cooldown = 5f;
					targetObject = pogoManager.tiles[UnityEngine.Random.Range(0, pogoManager.tiles.Length)].obj;
				}else{
					task = 3;
					task_cooldown = 5f;
				}
			}else{
				task = 3;
				task_cooldown = 5f;
			}
		}
	}
	
	/// <summary>
	/// Picks a pickup from the objects tagged "wumpa" or "trigger1", with a coin flip for which
	/// list is tried first. If both lists are empty, targetObject keeps its current value. A target
	/// that has a parent is cleared, and the method returns false.
	/// </summary>
	bool DecidePower()
	{
		GameObject[] wumpas, boxes;
		
		//check for things in the scene
		string tag = "wumpa";
		wumpas = GameObject.FindGameObjectsWithTag(tag);
		tag = "trigger1";
		boxes = GameObject.FindGameObjectsWithTag(tag);
		
		if(UnityEngine.Random.Range(0,2) == 0)
		{
			//try wumpa first
			if(wumpas.Length > 0)
			{
				targetObject = wumpas[UnityEngine.Random.Range(0, wumpas.Length)];
			}else if(boxes.Length > 0)
			{
				targetObject = boxes[UnityEngine.Random.Range(0, boxes.Length)];
			}
		}else{
			//try power
			if(boxes.Length > 0)
			{
				targetObject = boxes[UnityEngine.Random.Range(0, boxes.Length)];
			}else if(wumpas.Length > 0)
			{
				targetObject = wumpas[UnityEngine.Random.Range(0, wumpas.Length)];
			}
		}
		
		//CHECK the target object, see if its dumb
		if(!targetObject || targetObject.transform.parent)
		{
			targetObject = null;
			return false;
		}
		
		prevTarget = targetObject;
		
		return true;
	}
	
	/// <summary>
	/// Picks a random "crate"-tagged object. It returns true whenever targetObject is non-null
	/// afterwards, even if no crate was found.
	/// </summary>
	bool DecideBox()
	{
		GameObject[] crates;
		
		//check for box in the scene
		string tag = "crate";
		crates = GameObject.FindGameObjectsWithTag(tag);
		
		if(crates.Length > 0)
		{
			targetObject = crates[UnityEngine.Random.Range(0, crates.Length)];
		}
		
		if(!targetObject)
		{
			return false;
		}
		
		prevTarget = targetObject;
		
		return true;
	}
	
	/// <summary>
	/// Chooses an opponent as targetObject from slots 1 to 4 of the round manager's playerObjects.
	/// It skips the racer's own slot and, in team battles, its teammates. Teams pair players 1 and
	/// 2 against 3 and 4, and a playerUsing of 0 counts on the second team. The weighted draw
	/// matters only when both humans and AIs are among the opponents.
	/// </summary>
	void DecideTarget()
	{
		// Example: skill 1 gives 50 and 50, so rand runs 0 to 99 and the values 0 to 50 (51 of
		// 100) pick a human. Skill 3 gives 0 to 99 against a threshold of 100, so a human is
		// always picked.
		int rand = UnityEngine.Random.Range(0, ai_target_factor+human_target_factor);
		//using skill, prioritize humans more.
		GameObject[] playerObjects;
		GameObject gm = GameObject.Find("round_manager_pogo");
		playerObjects = gm.GetComponent<round_manager_pogo>().playerObjects;
		// Five entries per array hold at most four opponents.
		int[] hums = new int[5];
		int hums_count = 0;
		int[] ais = new int[5];
		int ais_count = 0;
		int teamOf = -1; //0=1&2, 1=3&4
		if(isTeamBattle){
			if(cont.playerUsing == 1 || cont.playerUsing == 2){
				teamOf = 0;
			}
			if(cont.playerUsing == 3 || cont.playerUsing == 4 || cont.playerUsing == 0){
				teamOf = 1;
			}
		}
		int teamCompare = 0;
		for(int i = 1; i < 5; i++)
		{
			if(playerObjects[i] && i != cont.playerUsing)
			{
				if(!isTeamBattle)
				{
					if(playerObjects[i].GetComponent<arena_pogo_controller>().isAI)
					{
						ais[ais_count] = i;
						ais_count++;
					}else{
						hums[hums_count] = i;
						hums_count++;
					}
				}else{
					//ignore team members
					teamCompare = playerObjects[i].GetComponent<arena_pogo_controller>().playerUsing;
					if(teamOf == 0)
					{
						if(teamCompare == 3 || teamCompare == 4)
						{
							if(playerObjects[i].GetComponent<arena_pogo_controller>().isAI)
							{
								ais[ais_count] = i;
								ais_count++;
							}else{
								hums[hums_count] = i;
								hums_count++;
							}
						}
					}else
					{
						if(teamCompare == 1 || teamCompare == 2)
						{
							if(playerObjects[i].GetComponent<arena_pogo_controller>().isAI)
							{
								ais[ais_count] = i;
								ais_count++;
							}else{
								hums[hums_count] = i;
								hums_count++;
							}
						}
					}
				}
			}
		}
		//if there's only one species in its list, use the same one no matter what.
		int randindex;
		// With no opponents both counts are zero. Range(0, 0) returns 0 and hums[0] is still 0, so
		// slot 0 is read, and the check at the end clears the task if that slot is empty.
		if(ais_count == 0)
		{
			randindex = UnityEngine.Random.Range(0, hums_count);
			targetObject = playerObjects[hums[randindex]];
		}else if(hums_count == 0)
		{
			randindex = UnityEngine.Random.Range(0, ais_count);
			targetObject = playerObjects[ais[randindex]];
		}else{
			//if there's more than one of a species in its list, try both equally!
			if(hums.Length == 0 && ais.Length == 0)
			{
				//Just standby
				return;
			}
			if(rand <= human_target_factor)
			{
				randindex = UnityEngine.Random.Range(0, hums_count);
				targetObject = playerObjects[hums[randindex]];
			}else{
				randindex = UnityEngine.Random.Range(0, ais_count);
				targetObject = playerObjects[ais[randindex]];
			}
		}
		
		//error check, weird glitchy bug where he gets nothing and goes feral sometimes
		if(!targetObject)
		{
			targetObject = null;
			task = 0;
		}
	}
	
	/// <summary>
	/// Steers toward targetObject on one axis per frame, alternating x and z through dirSwitch,
	/// with a one-unit dead zone on each axis; the other axis is zeroed that frame. Example: a
	/// target 3 units left and 0.5 units ahead gives horizontal -1 on one frame and vertical 0 on
	/// the next. Above skill 0, signal_x is held while the racer is within one unit of the target
	/// on x.
	/// </summary>
	void Direct()
	{
		if(!targetObject)
		{
			cont.signal_horizontal = 0;
			cont.signal_vertical = 0;
			return;
		}
		//position check
		if(skill > 0)
		{
			if(Mathf.Abs(targetObject.transform.position.x - transform.position.x) < 1f)
			{
				cont.signal_x = true;
			}else{
				cont.signal_x = false;
			}
		}else
		{
			cont.signal_x = false;
		}
		
		if(!dirSwitch){
		if(targetObject.transform.position.x < transform.position.x)
			{if(Mathf.Abs(targetObject.transform.position.x - transform.position.x) > 1){
				cont.signal_horizontal = -1;
			}else{
				cont.signal_horizontal = 0;
			}}
		else if(targetObject.transform.position.x > transform.position.x)
			{if(Mathf.Abs(targetObject.transform.position.x - transform.position.x) > 1){
				cont.signal_horizontal = 1;
			}else{
				cont.signal_horizontal = 0;
			}}
		else{cont.signal_horizontal = 0;}
		cont.signal_vertical = 0;
		dirSwitch = true;
		}else{
		if(targetObject.transform.position.z < transform.position.z)
			{if(Mathf.Abs(targetObject.transform.position.z - transform.position.z) > 1){
				cont.signal_vertical = -1;
			}else{
				cont.signal_vertical = 0;
			}}
		else if(targetObject.transform.position.z > transform.position.z)
			{if(Mathf.Abs(targetObject.transform.position.z - transform.position.z) > 1){
				cont.signal_vertical = 1;
			}else{
				cont.signal_vertical = 0;
			}}
		else{cont.signal_vertical = 0;}
		cont.signal_horizontal = 0;
		dirSwitch = false;
		}
	}
	
	/// <summary>
	/// Walks the board by the tile indices in pogoManager.ripper_roo_tile, where 0 and 9 mark the
	/// outer ring. The conditions are tested in order and the first match wins; a tile that matches
	/// none leaves the previous signals in place. Example: clockwise at x 0, y 4 gives horizontal
	/// 1. In the crossToggle pattern, a corner such as x 0, y 0 matches nothing, so the racer keeps
	/// its last direction.
	/// </summary>
	void DirectRipperRoo()
	{
		int x_index = (int)pogoManager.ripper_roo_tile.x;
		int y_index = (int)pogoManager.ripper_roo_tile.y;
		if(!crossToggle)
		{
			//BACK AND FORTH PATTERN
			if(ripperClockwise)
			{
				//move right
				if(x_index < 1 && y_index < 9)
				{
					cont.signal_horizontal = 1;
					cont.signal_vertical = 0;
				}else if(x_index < 9 && y_index > 8){ //move back
					cont.signal_horizontal = 0;
					cont.signal_vertical = -1;
				}else if(x_index > 8 && y_index > 0){ //move left
					cont.signal_horizontal = -1;
					cont.signal_vertical = 0;
				}else if(x_index > 0 && y_index < 1){ //move forward
					cont.signal_horizontal = 0;
					cont.signal_vertical = 1;
				}
			}else{
				//move left
				if(x_index < 1 && y_index > 0)
				{
					cont.signal_horizontal = -1;
					cont.signal_vertical = 0;
				}else if(x_index < 9 && y_index < 1){ //move forward
					cont.signal_horizontal = 0;
					cont.signal_vertical = -1;
				}else if(x_index > 8 && y_index < 9){ //move right
					cont.signal_horizontal = 1;
					cont.signal_vertical = 0;
				}else if(x_index > 0 && y_index > 8){ //move back
					cont.signal_horizontal = 0;
					cont.signal_vertical = 1;
				}
			}
		}else{
			//ALL AROUND THE BOARD PATTERN
			if(x_index == 0 && y_index < 9 && y_index > 0)
			{
				cont.signal_vertical = -1;
				cont.signal_horizontal = 0;
			}else if(x_index == 9 && y_index < 9 && y_index > 0)
			{
				cont.signal_vertical = 1;
				cont.signal_horizontal = 0;
			}else if(y_index == 0 && x_index < 9 && x_index > 0)
			{
				cont.signal_vertical = 0;
				cont.signal_horizontal = 1;
			}else if(y_index == 9 && x_index < 9 && x_index > 0)
			{
				cont.signal_vertical = 0;
				cont.signal_horizontal = -1;
			}
		}
	}
}
