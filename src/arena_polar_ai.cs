/*
 * Drives one arena fighter in place of a player by writing the input signals on its controller
 * (cont) every frame. Start tunes target weights, fall recovery and reaction delay from boss mode,
 * the skill in gamemodes and the player slot. Each Update steers, handles falling, counts down
 * timers, fires any queued action, then picks a new task or checks progress on the current one,
 * and finally looks ahead with a raycast. Tasks chase a fighter picked by DecideTarget, walk near
 * the arena centre, or walk onto the laser.
 */
using UnityEngine;

/// <summary>
/// Serializable data for one grid tile: scene references, row and column, colours, owner and flip
/// state, with no behaviour of its own.
/// </summary>
[System.Serializable]
public class Pogo_Tile
{
	public GameObject obj;
	public Transform transform;
	public MeshRenderer renderer;
	public Color flip_color = Color.white;
	public bool accessible = true; // whether or not a tile has blocked access
	public int row;
	public int col;
	public Color orig_color = Color.white;
	public int owner;
	public bool locked;
	public bool flipping;
	public int flips_left;
	public int type;
}

public class arena_polar_ai : MonoBehaviour {

	/// <summary>
	/// Queued action, fired by Update once action_cooldown runs out; React and DecideAction queue
	/// 2.
	/// </summary>
	public int action;
	//0 = no action
	//1 = tauntwait
	//2 = attack
	//3 = O
	//4 = XdNoMotion

	public float cooldown;
	public int task;
	//0 = no task
	//1 = attack the other guy
	//2 = get in the middle
	//3 = get on the laser

	private int Char;
	public GameObject targetObject;
	public GameObject prevTarget;
	public int skill;

	/// <summary>
	/// Time limit on the current task. When it runs out, Update calls ClearTask even if the task is
	/// unfinished. Boss attack tasks never set it.
	/// </summary>
	private float task_cooldown;

	public arena_polar_controller cont;
	/// <summary>
	/// Only skill 0 sets this; when true, falling presses X instead of timed attack presses.
	/// </summary>
	private bool canJump;

	/// <summary>
	/// DecideTarget draws dec from 0 to the sum minus one, and values at or below
	/// human_target_factor pick a human. With 30/70 that is 31 of 100 draws.
	/// </summary>
	public int human_target_factor = 30;
	public int ai_target_factor = 70;

	public bool EvilMode;

	public bool BossMode;

	/// <summary>
	/// Base wait before a queued attack fires, jittered by up to 0.1 s either way.
	/// </summary>
	private float reaction_delay;
	private float action_cooldown;

	private Vector3 react_offset = new Vector3(0, 1, 0);

	/// <summary>
	/// Direct treats Vector3.zero as no destination, and ClearTask resets it to that.
	/// </summary>
	public Vector3 target_position = Vector3.zero;

	public float recovery_timer;
	public float recovery_speed = 0.1f;

	public bool ignoreHumans;

	public bool isTeamBattle;

	// Use this for initialization
	void Start () {
		target_position = cont.arena_center.transform.position;
		Char = cont.Char;
		gamemodes g = GameObject.Find("gamemode_manager").GetComponent<gamemodes>();
		skill = g.skill;
		isTeamBattle = g.isTeamBattle;

		if(BossMode)
		{
			human_target_factor = 100;
			ai_target_factor = 0;
			recovery_speed = 0.0f;
			// A boss with advItemType 2 reacts twice as fast.
			if(g.advItemType != 2)
				reaction_delay = 5.0f;
			else
				reaction_delay = 2.5f;
		}
		else if(skill == 0)
		{
			//low hatedom
			human_target_factor = 30;
			ai_target_factor = 70;
			recovery_speed = 0.2f;
			reaction_delay = 2.0f;
			canJump = true;
		}
		else if(skill == 1)
		{
			//mid hatedom
			human_target_factor = 50;
			ai_target_factor = 50;
			recovery_speed = 0.1f;
			reaction_delay = 1.0f;
		}
		else if(skill == 2)
		{
			//high hatedom
			human_target_factor = 80;
			ai_target_factor = 20;
			recovery_speed = 0.05f;
			reaction_delay = 0.25f;
		}
		else if(skill == 3)
		{
			//PERMA-DOOM
			human_target_factor = 100;
			ai_target_factor = 0;
			recovery_speed = 0.0f;
			reaction_delay = 5.0f;
		}

		// Slot 2 sets weights of -1 and 101, so dec (0 to 99) is never at or below -1. When both
		// kinds are present, only AI fighters are chosen.
		if(cont.playerUsing == 2)
		{
			human_target_factor = -1;
			ai_target_factor = 101;
			ignoreHumans = true;
		}
	}
	
	/// <summary>
	/// Leaves action_cooldown, task_cooldown and target_position as they were.
	/// </summary>
	public void Reset()
	{
		action = 0;
		cooldown = 0.0f;
		task = 0;
		targetObject = null;
	}
	
	/// <summary>
	/// A zero timer makes the next fall press attack on its first frame.
	/// </summary>
	public void StopFalling()
	{
		cont.signal_attack = false;

		recovery_timer = 0.0f;
	}

	// Update is called once per frame
	void Update () {

		//handle falling action
		Direct();
		// Without canJump, attack is true on one frame every recovery_timer seconds. For skill 1
		// the gap is 0.09 to 0.17 s.
		if(cont.falling)
		{
			if(!canJump)
			{
				cont.signal_attack = false;
				

				if(recovery_timer > 0.0f)
				{
					recovery_timer -= Time.deltaTime;
				}
				else
				{
					cont.signal_attack = true;
					if(skill < 2)
						recovery_timer = recovery_speed + Random.Range(-0.01f, 0.07f);
					else
						recovery_timer = recovery_speed + Random.Range(-0.015f, 0.02f);
				}
			}
			else
			{
				// X stays held because the cooldown branch only releases it when the cooldown
				// expires, and every falling frame restarts that cooldown.
				cont.signal_x = true;
				cooldown = 0.1f;
			}
		}

		// While the cooldown runs, taunt, attack and O are cleared each frame, so a fired press
		// lasts one frame. X, by contrast, is held until expiry. Returning here also skips
		// decisions and React.
		if(cooldown > 0.0f)
		{
			cont.signal_taunt = false;
			cont.signal_attack = false;
			cont.signal_o = false;
			cooldown -= Time.deltaTime;
			if(cooldown <= 0.0f)
			{
				cont.signal_x = false;
				cont.signal_attack = false;
				action = 0;
			}
			return;
		}

		if(task_cooldown > 0.0f)
		{
			task_cooldown -= Time.deltaTime;
			if(task_cooldown <= 0.0f)
				ClearTask();
		}

		if(action_cooldown > 0.0f)
		{
			action_cooldown -= Time.deltaTime;
			if(action_cooldown <= 0.0f)
			{
				// Taunt and X block decisions for 1 s; attack and O block them for 0.1 s.
				if(action == 1)
				{
					cont.signal_taunt = true;
					cooldown = 1.0f;
				}
				else if(action == 2)
				{
					cont.signal_attack = true;
					cooldown = 0.1f;
				}
				else if(action == 3)
				{
					cont.signal_o = true;
					cooldown = 0.1f;
				}
				else if(action == 4)
				{
					cont.signal_x = true;
					cooldown = 1.0f;
				}
			}
		}

		// Still at zero only if nothing fired this frame.
		if(cooldown <= 0.0f)
		{
			if(task == 0)
				DecideTask();
			else
				DecideAction();
		}

		React();
	}

	private void React()
	{
		RaycastHit hit;

		// The ray starts one unit above the pivot and reaches 4 units times the scale.
		if(Physics.Raycast(transform.position + react_offset, transform.forward, out hit, 4.0f * transform.localScale.x))
		{
			// Hits on the current target are left to the chase in DecideAction.
			if(targetObject && hit.collider.gameObject.GetInstanceID() == targetObject.GetInstanceID())
				return;
			
			if(hit.collider.gameObject.tag == "Player")
			{
				action = 2;

				// An already pending delay is not restarted.
				if(action_cooldown <= 0.0f)
					action_cooldown = reaction_delay + Random.Range(-0.1f, 0.1f);
				// The hit is never the target here, so CheckTask is true only when there is no
				// target.
				if(CheckTask(hit.collider.gameObject))
					ClearTask();
			}
		}
	}

	private void DecideTask() //get or do something
	{
		// Integer range 0 to 4, so dec is 0 on one draw in five. Boss mode always attacks, with no
		// time limit.
		int dec = Random.Range(0,5);

		//20 percent attack
		//otherwise get on the laser if it is active, or go near the middle
		if(dec == 0 || BossMode)
		{
			task = 1;
			DecideTarget();
			if(!BossMode)
				task_cooldown = Random.Range(2.0f, 7.0f);
		}
		else
		{
			bool found_laser = false;
			GameObject mask = GameObject.Find("mask");
			if(mask)
			{
				mask_script script = mask.GetComponent<mask_script>();
				// Only a mask whose action is 3 and whose laser is active sends the fighter to the
				// laser, kept at the fighter's own height.
				if(script.action == 3 && script.laser.activeSelf)
				{
					found_laser = true;
					
					task = 3;
					
					target_position = new Vector3(script.laser.transform.position.x, transform.position.y, script.laser.transform.position.z);
				}
			}		
			
			if(!found_laser)
			{			
				task = 2;
				
				Vector3 transformed = new Vector3(cont.arena_center.transform.position.x, transform.position.y, cont.arena_center.transform.position.z);
				if(!EvilMode)
				{
					float offs = Random.Range(1.0f, 20.0f);
					
					float off = Random.Range(-4.0f, 4.0f);
					// Both vectors have length offs and maxMagnitudeDelta is 0, so out_diff stays
					// offs long and is only turned by up to off radians. The destination is
					// therefore 1 to 20 units from the centre, or 1 to 5 in EvilMode.
					Vector3 out_diff = Vector3.RotateTowards(new Vector3(offs, 0,0), new Vector3(-offs, 0, 0), off, 0);
					target_position = transformed + out_diff;
				}
				else
				{
					float offs = Random.Range (1.0f, 5.0f);
					float off = Random.Range(-4.0f, 4.0f);
					Vector3 out_diff = Vector3.RotateTowards(new Vector3(offs, 0,0), new Vector3(-offs, 0, 0), off, 0);
					target_position = transformed + out_diff;
				}
				task_cooldown = Random.Range(2.0f, 7.0f);
			}
		}
	}

	private void DecideAction() //do the task, decide the most approapriate distance or action to take on it.
	{
		if(task == 1)
		{
			if(!targetObject) //something removed the object (it was a character)
			{
				ClearTask();
				return;
			}

			// Assumes the target carries an arena_polar_controller.
			if(targetObject.GetComponent<arena_polar_controller>().dying) //if the target object is dying, stop chasing it 
			{
				ClearTask();
				return;
			}

			Vector2 target_loc2D = new Vector2(targetObject.transform.position.x, targetObject.transform.position.z);
			Vector2 diff = target_loc2D - new Vector2(transform.position.x, transform.position.z);
			// This is squared distance compared with 6 times the scale. At scale 1 an attack is
			// queued within about 2.45 units.
			float dist = diff.sqrMagnitude;

			float maxDist = 6.0f * transform.localScale.x;

			//check if in close proximity to the target
			if(dist < maxDist)
			{
				action = 2;

				if(action_cooldown <= 0.0f)
					action_cooldown = reaction_delay + Random.Range(-0.1f, 0.1f);
				// Clearing the task lets the next frame choose a new one while the attack waits
				// out its delay.
				ClearTask();
			}
		}
		else if(task == 2)
		{
			//only moves but this move action should not be interrupted

			if(Vector2.Distance(new Vector2(transform.position.x, transform.position.z), 
			                    new Vector2(target_position.x, target_position.z)) < 4.0f)
				ClearTask();
		}
		else if(task == 3)
		{
			if(Vector2.Distance(new Vector2(transform.position.x, transform.position.z), 
			                    new Vector2(target_position.x, target_position.z)) < 2.0f)
				ClearTask();
		}
	}

	private bool CheckTask(GameObject check)
	{
		// With no target, any object counts as a match.
		if(!targetObject)
			return true;
		if(targetObject.GetInstanceID() == check.GetInstanceID())
			return true;
		return false;
	}

	private void ClearTask()
	{
		task = 0;
		targetObject = null;
		// Direct writes no movement while this is zero, so the movement signals keep their last
		// values until a new task sets them.
		target_position = Vector3.zero;
	}

	private void DecideTarget() //chase after a target
	{
		int dec = Random.Range(0, ai_target_factor + human_target_factor);

		GameObject[] players;
		
		// Round managers are tried by name in order: polar, then boss, then dragon. The player
		// array is read from whichever one exists.
		GameObject rounder = GameObject.Find("round_manager_polar");
		
		//get array
		if(!rounder)
		{
			rounder = GameObject.Find("round_manager_boss_bearminator");
			if(!rounder)
			{
				rounder = GameObject.Find("round_manager_dragon");
				players = rounder.GetComponent<round_manager_dragon>().playerObjects;
			}
			else
			{
				players = rounder.GetComponent<round_manager_boss_bearminator>().playerObjects;
			}
		}
		else
		{
			players = rounder.GetComponent<round_manager_polar>().playerObjects;
		}

		// Slots are 1 to 4, so each list holds at most 4 entries.
		int[] aippl = new int[5];
		int aic = 0;

		int[] humans = new int[5];
		int hc = 0;

		int my_team = -1;

		// Slots 1 and 2 form team 0, and 3 and 4 form team 1. Only fighters from the other team
		// are collected.
		if(isTeamBattle)
		{
			if(cont.playerUsing == 1 || cont.playerUsing == 2)
				my_team = 0;
			if(cont.playerUsing == 3 || cont.playerUsing == 4)
				my_team = 1;
		}

		int p_using = 0;
		for(int i = 1; i < 5; i++)
		{
			// Index 0 and the fighter's own slot are skipped, as are fighters with no health or
			// that are dying.
			if(players[i] && i != cont.playerUsing)
			{
				if(players[i].GetComponent<arena_polar_controller>().Health > 0.0f 
				   && !players[i].GetComponent<arena_polar_controller>().dying)
				{
					if(!isTeamBattle)
					{
						if(players[i].GetComponent<arena_polar_controller>().isAI)
						{
							aippl[aic] = i;
							aic++;
						}
						else
						{
							humans[hc] = i;
							hc++;
						}
					}
					else
					{
						//if I know my team, populate from the other team
						p_using = players[i].GetComponent<arena_polar_controller>().playerUsing;
						if(my_team == 0)
						{
							if(p_using == 3 || p_using == 4)
							{
								if(players[i].GetComponent<arena_polar_controller>().isAI) {
									aippl[aic] = i;
									aic++;
								} else {
									humans[hc] = i;
									hc++;
								}
							}
						}
						else
						{
							if(p_using == 1 || p_using == 2)
							{
								if(players[i].GetComponent<arena_polar_controller>().isAI) {
									aippl[aic] = i;
									aic++;
								} else {
									humans[hc] = i;
									hc++;
								}
							}
						}
					}
				}
			}
		}

		int r;
		// With no candidates at all, Random.Range(0, 0) gives 0 and humans[0] is 0, so players[0]
		// is chosen. The check at the end catches it if empty.
		if(aic == 0)
		{
			r = Random.Range(0, hc);
			targetObject = players[humans[r]];
		}
		else if(hc == 0)
		{
			r = Random.Range(0, aic);
			targetObject = players[aippl[r]];
		}
		else
		{
			if(aippl.Length == 0 && humans.Length == 0)
				return;
			if(dec <= human_target_factor)
			{
				//prioritize human targets
				r = Random.Range(0, hc);
				targetObject = players[humans[r]];
			}
			else
			{
				r = Random.Range(0, aic);
				targetObject = players[aippl[r]];
			}
		}

		// Unity's null check also catches destroyed objects. Task 0 makes the next decision start
		// over.
		if(!targetObject)
		{
			targetObject = null;
			task = 0;
		}
	}

	private void Direct()
	{
		//direct the figure to capture a target in the arena
		if(action < 0)
			return;

		if(!targetObject) //nothing near to chase so return
		{
			if(task == 2 || task == 3)
			{
				if(target_position != Vector3.zero)
				{
					// Each axis gets the offset clamped to -1 to 1, so movement slows near the
					// goal. A target 0.4 units left gives -0.4, and one 3 units left gives -1.
					if(target_position.x < transform.position.x)
						cont.signal_horizontal = Mathf.Max(-1, target_position.x - transform.position.x);
					else
						cont.signal_horizontal = Mathf.Min(1, target_position.x - transform.position.x);

					if(target_position.z < transform.position.z)
						cont.signal_vertical = Mathf.Max(-1, target_position.z - transform.position.z);
					else
						cont.signal_vertical = Mathf.Min(1, target_position.z - transform.position.z);
				}
			}
			return;
		}

		if(task == 1)
		{
			//get close to a player through X and Z axis
			
			if(cont.robo_rocket)
				transform.LookAt(targetObject.transform);
			
			if(targetObject.transform.position.x < transform.position.x)
				cont.signal_horizontal = Mathf.Max(-1, targetObject.transform.position.x - transform.position.x);
			else
				cont.signal_horizontal = Mathf.Min(1, targetObject.transform.position.x - transform.position.x);
			
			if(targetObject.transform.position.z < transform.position.z)
				cont.signal_vertical = Mathf.Max(-1, targetObject.transform.position.z - transform.position.z);
			else
				cont.signal_vertical = Mathf.Min(1, targetObject.transform.position.z - transform.position.z);
		}
	}
}
