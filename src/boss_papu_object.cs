/*
 * Runs a boss fight as a per-frame state machine keyed on phase and sub_phase. Update starts each
 * step's attack, floor flips or minion summons when sub_phase is even. It then makes sub_phase odd
 * right away and schedules Invoke calls that make it even again later, so each step runs only
 * once. MinionKilled moves past the odd wait steps once a wave is cleared, and finally drops the
 * shield for a timed window. A thrown or spun crate hitting the unshielded boss calls Damage,
 * which moves to the next phase. Starter must be called to leave phase 0, which Update ignores.
 */
using UnityEngine;
using System.Collections.Generic;

public class boss_papu_object : MonoBehaviour 
{
	//Audio
	public AudioClip damagedSound;
	/// <summary>
	/// All sounds share the one AudioSource in aud, so playing any clip cuts off the clip that was
	/// playing.
	/// </summary>
	public AudioClip tauntSound;
	public AudioClip summonSound;
	public AudioClip attackSound;
	public AudioClip impactSound;
	public AudioClip failSound;
	public AudioClip[] entrySounds;

	/// <summary>
	/// With the default of 4 in normal mode, phases 1 to 3 each take one hit (4 to 1), and the
	/// phase 4 totem sets Health to 0.
	/// </summary>
	public float maxHealth = 4;
	public float Health = 4;
	public game_manager_boss game_manager;

	public GameObject shieldObject;

	public GameObject totemObject;

	/// <summary>
	/// Only crate hits made while this is false cause Damage; the visual shieldObject is toggled
	/// next to it but not always in step with it.
	/// </summary>
	public bool shieldActive = false;

	/// <summary>
	/// 0 means idle, since Update has no branch for it; Damage and Damage_Full increment it, and
	/// phases past the last handled one (5 in normal, 6 in encore) also do nothing.
	/// </summary>
	public int phase = 0;
	/// <summary>
	/// Even values start a step in Update; odd values are waits that end through a scheduled
	/// AdvancePhase or through MinionKilled.
	/// </summary>
	public int sub_phase = 0;

	/// <summary>
	/// Kills still needed to clear the current wave; it is doubled when doubleSummons is on because
	/// each SummonMinion call then spawns two.
	/// </summary>
	public int minion_count = 0;

	public floor_script [] column_1;
	public floor_script [] column_2;
	public floor_script [] column_3;
	public floor_script [] column_4;
	public floor_script [] column_5;
	public floor_script [] column_6;
	public floor_script [] column_7;

	public Transform [] summon_spawns;
	public Transform [] summon_encore;

	int [] column_pos = new int[7];

	public bool randomFlips = false;
	public bool doubleFlips = false;
	public bool doubleFlipWaves = false;
	public bool doubleSummons = false;
	public bool fastFlips = false;
	public bool encoreMode = false;
	public bool loopMode = false;
	/// <summary>
	/// Extra minions per normal-mode wave, raised by one each time loopMode sends phase 4 back to
	/// phase 1, and cleared by Reset.
	/// </summary>
	int minionBoost = 0;

	/// <summary>
	/// Only read by MinionKilled to ignore kills; this class never sets it to true.
	/// </summary>
	public bool isOver = false;

	public bool altArena;

	public AudioSource aud;
	
	/// <summary>
	/// Reset runs first so the shield, totem and phases start cleared before the entry voice line
	/// plays.
	/// </summary>
	void Start()
	{
		Reset();

		aud = GetComponent<AudioSource>();
		aud.volume *= ((options_manager.voiceVolume) * (options_manager.masterVolume));
		
		// Random.Range with int bounds excludes the upper bound, so any entry clip can be picked.
		aud.clip = entrySounds[Random.Range(0, entrySounds.Length)];
		aud.Play();
	}

	public void Reset()
	{
		// Encore raises max health to 5, which the next line copies into Health; the value stays
		// at 5 for later resets.
		if(encoreMode == true)
		{
			Health = 5;
			maxHealth = 5;
		}

		Health = maxHealth;
		isOver = false;
		
		shieldActive = false;
		shieldObject.SetActive(false);
		phase = 0;
		sub_phase = 0;
		minion_count = 0;
		minionBoost = 0;
		
		// CancelInvoke by name removes every pending call of that method, including repeats
		// stacked by Column_Timer and InvokeRepeating. Calls scheduled on the floor tiles
		// themselves are not cancelled here.
		CancelInvoke("Taunt");
		CancelInvoke("SummonSound");
		CancelInvoke("AttackSound");
		CancelInvoke("ImpactSound");
		CancelInvoke("SummonMinion");
		
		CancelInvoke("ResetPhase");
		
		CancelInvoke("Column_Start_1");
		CancelInvoke("Column_Start_2");
		CancelInvoke("Column_Start_3");
		CancelInvoke("Column_Start_4");
		CancelInvoke("Column_Start_5");
		CancelInvoke("Column_Start_6");
		CancelInvoke("Column_Start_7");
		CancelInvoke("ThrowCrates");
		CancelInvoke("AdvancePhase");
		CancelInvoke("TotemFall");
		
		// Reset_Pos is only called while the totem is active, and the totem is hidden afterward in
		// either case.
		if(totemObject.activeSelf)
		{
			totemObject.GetComponent<papu_totem_object>().Reset_Pos();
		}
		totemObject.SetActive(false);

		// Undoes the zero scale that the final totem step applies.
		transform.localScale = Vector3.one;

		// Encore or the alternate arena hides the middle column; the encore patterns in Update
		// never schedule column 4 directly.
		if(encoreMode == true || altArena == true)
		{
			for(int i = 0; i < 7; i++)
			{
				column_4[i].gameObject.SetActive(false);
			}

			for(int i = 0; i != 7; i = 7)
			{
				column_1[i].gameObject.SetActive(false);
				column_2[i].gameObject.SetActive(false);
				column_3[i].gameObject.SetActive(false);

				column_5[i].gameObject.SetActive(false);
				column_6[i].gameObject.SetActive(false);
				column_7[i].gameObject.SetActive(false);
			}
		}
	}

	/// <summary>
	/// Sets the phase and raises the shield; sub_phase is left as Reset set it (0), so on the next
	/// frame Update starts that phase's opening attack.
	/// </summary>
	public void Starter(int p)
	{
		phase = p;
		Activate_Shield();
	}

	/// <summary>
	/// Called directly to make sub_phase odd within the same frame, and through Invoke to make it
	/// even again once a step's timing is done.
	/// </summary>
	void AdvancePhase()
	{
		sub_phase ++;
	}

	/// <summary>
	/// Every crate-tagged object gets ThrowItUp; then any Player-tagged object with an
	/// arena_crate_controller that is grabbing is made to let go, so no crate stays held.
	/// </summary>
	void ThrowCrates()
	{
		GameObject [] cratesToShoot = GameObject.FindGameObjectsWithTag("crate");

		foreach(GameObject c in cratesToShoot)
		{
			c.SendMessage("ThrowItUp");
		}

		cratesToShoot = GameObject.FindGameObjectsWithTag("Player");

		foreach(GameObject p in cratesToShoot)
		{
			if(p.GetComponent<arena_crate_controller>() && p.GetComponent<arena_crate_controller>().grabbing == true)
			{
				p.GetComponent<arena_crate_controller>().Remote_LetGo();
			}
		}
	}

	/// <summary>
	/// Schedules one column's flip sweep after time seconds. Types outside 1 to 7 schedule nothing.
	/// randomFlips replaces the type with Random.Range(1, 8), which returns 1 to 7. doubleFlips
	/// adds a repeat 0.4 s later and doubleFlipWaves adds another 2 s later. For example,
	/// Column_Timer(4, 0.1f) with both flags set starts column 4 at 0.1, 0.5 and 2.1 s.
	/// </summary>
	void Column_Timer(int type, float time)
	{
		if(randomFlips == true)
		{
			type = Random.Range(1, 8);
		}

		if(type == 1)
		{
			Invoke("Column_Start_1", 0 + time);
			if(doubleFlips == true)
			{
				Invoke("Column_Start_1", 0.4f + time);
			}
			if(doubleFlipWaves == true)
			{
				Invoke("Column_Start_1", 2f + time);
			}
		}
		else if(type == 2)
		{
			Invoke("Column_Start_2", 0 + time);
			if(doubleFlips == true)
			{
				Invoke("Column_Start_2", 0.4f + time);
			}
			if(doubleFlipWaves == true)
			{
				Invoke("Column_Start_2", 2f + time);
			}
		}
		else if(type == 3)
		{
			Invoke("Column_Start_3", 0 + time);
			if(doubleFlips == true)
			{
				Invoke("Column_Start_3", 0.4f + time);
			}
			if(doubleFlipWaves == true)
			{
				Invoke("Column_Start_3", 2f + time);
			}
		}
		else if(type == 4)
		{
			Invoke("Column_Start_4", 0 + time);
			if(doubleFlips == true)
			{
				Invoke("Column_Start_4", 0.4f + time);
			}
			if(doubleFlipWaves == true)
			{
				Invoke("Column_Start_4", 2f + time);
			}
		}
		else if(type == 5)
		{
			Invoke("Column_Start_5", 0 + time);
			if(doubleFlips == true)
			{
				Invoke("Column_Start_5", 0.4f + time);
			}
			if(doubleFlipWaves == true)
			{
				Invoke("Column_Start_5", 2f + time);
			}
		}
		else if(type == 6)
		{
			Invoke("Column_Start_6", 0 + time);
			if(doubleFlips == true)
			{
				Invoke("Column_Start_6", 0.4f + time);
			}
			if(doubleFlipWaves == true)
			{
				Invoke("Column_Start_6", 2f + time);
			}
		}
		else if(type == 7)
		{
			Invoke("Column_Start_7", 0 + time);
			if(doubleFlips == true)
			{
				Invoke("Column_Start_7", 0.4f + time);
			}
			if(doubleFlipWaves == true)
			{
				Invoke("Column_Start_7", 2f + time);
			}
		}
	}

	/// <summary>
	/// Every branch first makes sub_phase odd, so the same step is not scheduled again on the next
	/// frame while its Invoke calls are pending.
	/// </summary>
	void Update () 
	{
		if(encoreMode == false)
		{
			if(phase == 1)
			{
				if(sub_phase == 0)
				{
					// Opening attack of a phase: the attack sound at 0.5 s, then at 0.8 s the
					// crates are thrown, impact plays and sub_phase goes from 1 to 2, starting the
					// floor flips.
					Invoke("AttackSound", 0.5f);
					AdvancePhase();
					Invoke("AdvancePhase", 0.8f);
					Invoke("ThrowCrates", 0.8f);
					Invoke("ImpactSound", 0.8f);
				}
				else if(sub_phase == 2)
				{
					// Columns 2 and 6 start 0.2 s after column 4; with the one-second lead in
					// Column_Start, column 4's first tile flips at 1.1 s.
					Column_Timer(2, 0.3f);
					Column_Timer(4, 0f + 0.1f);
					Column_Timer(6, 0.3f);
					AdvancePhase();
					// Two seconds later sub_phase becomes 4 and the first summon wave begins.
					Invoke("AdvancePhase", 2);
				}
				else if(sub_phase == 4)
				{
					// Crates are allowed from the summon waves on; Damage and later attack steps
					// turn them off again.
					game_manager.cratesAllowed = true;
					Invoke("SummonSound", 0.5f);
					// Minions arrive at 1 s and then every 0.75 s, e.g. with minionBoost 0 at 1
					// and 1.75 s. The count is doubled only after the loop, so the number of
					// scheduled SummonMinion calls stays at the undoubled count.
					minion_count = 2 + minionBoost;
					float incrementer = 1;
					for(int i = 0; i < minion_count; i++)
					{
						Invoke("SummonMinion", incrementer);
						incrementer += 0.75f;
					}

					if(doubleSummons == true)
					{
						minion_count *= 2;
					}

					// sub_phase 5 waits for MinionKilled, which moves it to 6 for a second wave;
					// clearing that wave at 7 drops the shield.
					AdvancePhase();
				}
				else if(sub_phase == 6)
				{
					Invoke("SummonSound", 0.5f);
					minion_count = 2 + minionBoost;
					float incrementer = 1;
					for(int i = 0; i < minion_count; i++)
					{
						Invoke("SummonMinion", incrementer);
						incrementer += 0.75f;
					}

					if(doubleSummons == true)
					{
						minion_count *= 2;
					}

					AdvancePhase();
				}
			}
			else if(phase == 2)
			{
				if(sub_phase == 0)
				{
					Invoke("AttackSound", 0.5f);
					AdvancePhase();
					Invoke("AdvancePhase", 0.8f);
					Invoke("ThrowCrates", 0.8f);
					Invoke("ImpactSound", 0.8f);
				}
				else if(sub_phase == 2)
				{
					Column_Timer(1, 0f + 0.1f);
					Column_Timer(4, 0.3f);
					Column_Timer(7, 0f + 0.1f);
					
					Column_Timer(2, 0.7f);
					Column_Timer(6, 0.7f);
					
					Column_Timer(3, 0.9f);
					Column_Timer(5, 0.9f);
					AdvancePhase();
					Invoke("AdvancePhase", 2);
				}
				else if(sub_phase == 4)
				{
					game_manager.cratesAllowed = true;
					Invoke("SummonSound", 0.5f);
					// Phases 2 and 3 space spawns 0.5 s apart instead of 0.75 s, and later waves
					// use a base of 3 minions.
					minion_count = 2 + minionBoost;
					float incrementer = 1;
					for(int i = 0; i < minion_count; i++)
					{
						Invoke("SummonMinion", incrementer);
						incrementer += 0.5f;
					}

					if(doubleSummons == true)
					{
						minion_count *= 2;
					}

					AdvancePhase();
				}
				else if(sub_phase == 6)
				{
					Invoke("SummonSound", 0.5f);
					minion_count = 3 + minionBoost;
					float incrementer = 1;
					for(int i = 0; i < minion_count; i++)
					{
						Invoke("SummonMinion", incrementer);
						incrementer += 0.5f;
					}

					if(doubleSummons == true)
					{
						minion_count *= 2;
					}

					AdvancePhase();
				}
			}
			else if(phase == 3)
			{
				if(sub_phase == 0)
				{
					Invoke("AttackSound", 0.5f);
					AdvancePhase();
					Invoke("AdvancePhase", 0.8f);
					Invoke("ThrowCrates", 0.8f);
					Invoke("ImpactSound", 0.8f);
				}
				else if(sub_phase == 2)
				{
					Column_Timer(2, 0.3f);
					Column_Timer(4, 0f + 0.1f);
					Column_Timer(6, 0.3f);
					
					Column_Timer(3, 0.7f);
					Column_Timer(5, 0.7f);
					
					Column_Timer(1, 0.9f);
					Column_Timer(7, 0.9f);
					
					
					// A second set of flips on columns 2, 4 and 6 starts at 1.9 to 2.1 s,
					// overlapping the AdvancePhase due at 2 s.
					Column_Timer(2, 2.1f);
					Column_Timer(4, 1.9f);
					Column_Timer(6, 2.1f);
					AdvancePhase();
					Invoke("AdvancePhase", 2);
				}
				else if(sub_phase == 4)
				{
					game_manager.cratesAllowed = true;
					Invoke("SummonSound", 0.5f);
					minion_count = 3 + minionBoost;
					float incrementer = 1;
					for(int i = 0; i < minion_count; i++)
					{
						Invoke("SummonMinion", incrementer);
						incrementer += 0.5f;
					}

					if(doubleSummons == true)
					{
						minion_count *= 2;
					}

					AdvancePhase();
				}
				else if(sub_phase == 6)
				{
					Invoke("SummonSound", 0.5f);
					minion_count = 3 + minionBoost;
					float incrementer = 1;
					for(int i = 0; i < minion_count; i++)
					{
						Invoke("SummonMinion", incrementer);
						incrementer += 0.5f;
					}

					if(doubleSummons == true)
					{
						minion_count *= 2;
					}

					AdvancePhase();
				}
			}
			else if(phase == 4)
			{
				// Loop mode skips the totem finale and restarts at phase 1 with one more minion
				// per wave; this runs before any sub_phase check, so phase 4 is never played.
				if(loopMode == true)
				{
					phase = 1;
					sub_phase = 0;
					minionBoost ++;
					return;
				}
				if(sub_phase == 0)
				{
					Invoke("AttackSound", 0.5f);
					AdvancePhase();
					// The totem appears at 2 s and sub_phase reaches 2 at 2.4 s, which ends the
					// fight through Damage_Full.
					Invoke("TotemFall", 2f);
					Invoke("AdvancePhase", 2.4f);
					Invoke("ThrowCrates", 0.8f);
					Invoke("ImpactSound", 0.8f);
				}
				// This is a separate if, not an else-if, but sub_phase is already 1 after the step
				// above, so both blocks never run in the same frame.
				if(sub_phase == 2)
				{
					// Zero scale hides the boss; Damage_Full then moves phase to 5, which Update
					// does not handle, so the fight stops here.
					transform.localScale = Vector3.zero;
					Damage_Full();
					shieldObject.SetActive(false);
					ImpactSound();
					AdvancePhase();
				}
			}
		}
		else if(encoreMode == true)
		{
			// Encore summon counts are fixed and ignore minionBoost. Clearing the phase 1 wave at
			// sub_phase 5 leads to the second wave, as in normal mode.
			if(phase == 1)
			{
				if(sub_phase == 0)
				{
					Invoke("AttackSound", 0.5f);
					AdvancePhase();
					Invoke("AdvancePhase", 0.8f);
					Invoke("ThrowCrates", 0.8f);
					Invoke("ImpactSound", 0.8f);
				}
				else if(sub_phase == 2)
				{
					// Columns 1 to 3 each start three times, at 0.1, 0.3 and 0.5 s; columns 5 to 7
					// repeat the same pattern one second later.
					Column_Timer(1, 0f + 0.1f);
					Column_Timer(2, 0f + 0.1f);
					Column_Timer(3, 0f + 0.1f);
					Column_Timer(1, 0.3f);
					Column_Timer(2, 0.3f);
					Column_Timer(3, 0.3f);
					Column_Timer(1, 0.5f);
					Column_Timer(2, 0.5f);
					Column_Timer(3, 0.5f);
					
					Column_Timer(5, 0f + 0.1f + 1f);
					Column_Timer(6, 0f + 0.1f + 1f);
					Column_Timer(7, 0f + 0.1f + 1f);
					Column_Timer(5, 0.3f + 1f);
					Column_Timer(6, 0.3f + 1f);
					Column_Timer(7, 0.3f + 1f);
					Column_Timer(5, 0.5f + 1f);
					Column_Timer(6, 0.5f + 1f);
					Column_Timer(7, 0.5f + 1f);
					AdvancePhase();
					Invoke("AdvancePhase", 2);
				}
				else if(sub_phase == 4)
				{
					game_manager.cratesAllowed = true;
					Invoke("SummonSound", 0.5f);
					minion_count = 3;
					float incrementer = 1;
					for(int i = 0; i < minion_count; i++)
					{
						Invoke("SummonMinion", incrementer);
						incrementer += 0.5f;
					}

					if(doubleSummons == true)
					{
						minion_count *= 2;
					}

					AdvancePhase();
				}
				else if(sub_phase == 6)
				{
					Invoke("SummonSound", 0.5f);
					minion_count = 4;
					float incrementer = 1;
					for(int i = 0; i < minion_count; i++)
					{
						Invoke("SummonMinion", incrementer);
						incrementer += 0.5f;
					}

					if(doubleSummons == true)
					{
						minion_count *= 2;
					}

					AdvancePhase();
				}
			}
			if(phase == 2)
			{
				if(sub_phase == 0)
				{
					Invoke("AttackSound", 0.5f);
					AdvancePhase();
					Invoke("AdvancePhase", 0.8f);
					Invoke("ThrowCrates", 0.8f);
					Invoke("ImpactSound", 0.8f);
				}
				else if(sub_phase == 2)
				{
					Column_Timer(1, 0f + 0.1f);
					Column_Timer(3, 0f + 0.1f);
					Column_Timer(5, 0f + 0.1f);
					Column_Timer(7, 0f + 0.1f);

					Column_Timer(2, 0.7f);
					Column_Timer(6, 0.7f);
					
					
					Column_Timer(3, 0.9f);
					Column_Timer(5, 0.9f);

					
					Column_Timer(1, 1.5f);
					Column_Timer(7, 1.5f);
					AdvancePhase();
					// Encore phases 2 and 3 have twelve steps. MinionKilled advances any cleared
					// wait other than 11, so sub_phases 5 and 11 end the two summon waves, with a
					// second attack and flip set at 6 and 8 in between.
					Invoke("AdvancePhase", 2.5f);
				}
				else if(sub_phase == 4)
				{
					game_manager.cratesAllowed = true;
					Invoke("SummonSound", 0.5f);
					minion_count = 5;
					float incrementer = 1f;
					for(int i = 0; i < minion_count; i++)
					{
						Invoke("SummonMinion", incrementer);
						// Five minions at 0.25 s spacing arrive at 1, 1.25, 1.5, 1.75 and 2 s.
						incrementer += 0.25f;
					}

					if(doubleSummons == true)
					{
						minion_count *= 2;
					}
					
					AdvancePhase();
				}
				else if(sub_phase == 6)
				{
					// The second attack of the phase takes crates away again until the next summon
					// at sub_phase 10.
					game_manager.cratesAllowed = false;
					Invoke("AttackSound", 0.5f);
					AdvancePhase();
					Invoke("AdvancePhase", 0.8f);
					Invoke("ThrowCrates", 0.8f);
					Invoke("ImpactSound", 0.8f);
				}
				else if(sub_phase == 8)
				{
					Column_Timer(1, 0.5f);
					Column_Timer(2, 0.3f);
					Column_Timer(3, 0f + 0.1f);
					
					Column_Timer(5, 0.5f); 
					Column_Timer(6, 0.3f);
					Column_Timer(7, 0f + 0.1f);
					
					
					// The second round flips each outer pair later, at 2.1, 2.3 and 2.5 s for
					// columns 1/5, 2/6 and 3/7.
					Column_Timer(1, 0.5f + 1f + 0.6f);
					Column_Timer(2, 0.3f + 1f + 1f);
					Column_Timer(3, 0f + 0.1f + 1f + 1.4f);
					
					Column_Timer(5, 0.5f + 1f + 0.6f);
					Column_Timer(6, 0.3f + 1f + 1f);
					Column_Timer(7, 0f + 0.1f + 1f + 1.4f);
					AdvancePhase();
					// This step gives the flips 4 s before the summon at sub_phase 10.
					Invoke("AdvancePhase", 4);
				}
				else if(sub_phase == 10)
				{
					game_manager.cratesAllowed = true;
					Invoke("SummonSound", 0.5f);
					minion_count = 6;
					float incrementer = 1;
					for(int i = 0; i < minion_count; i++)
					{
						Invoke("SummonMinion", incrementer);
						incrementer += 0.25f;
					}

					if(doubleSummons == true)
					{
						minion_count *= 2;
					}
					
					AdvancePhase();
				}
			}
			else if(phase == 3)
			{
				if(sub_phase == 0)
				{
					Invoke("AttackSound", 0.5f);
					AdvancePhase();
					Invoke("AdvancePhase", 0.8f);
					Invoke("ThrowCrates", 0.8f);
					Invoke("ImpactSound", 0.8f);
				}
				else if(sub_phase == 2)
				{
					// The loop schedules columns 1 to 3 about every 0.2 s from 0.1 s to just under
					// 6 s, roughly 30 times each, and the float steps can move the last value
					// slightly.
					for(float f = 0.1f; f < 6; f += 0.2f)
					{
						Column_Timer(1, f);
						Column_Timer(2, f);
						Column_Timer(3, f);
					}

					Column_Timer(6, 2f);
					
					Column_Timer(5, 4f);
					Column_Timer(7, 4f);

					// Columns 5 to 7 follow the same sweep from 7 s to just under 13 s, while
					// single flips on the other side run in between; the step ends at 14 s.
					for(float f = 7; f < 13; f += 0.2f)
					{
						Column_Timer(5, f);
						Column_Timer(6, f);
						Column_Timer(7, f);
					}

					Column_Timer(1, 9f);
					Column_Timer(2, 9f);

					Column_Timer(2, 11f);
					Column_Timer(3, 11f);

					Column_Timer(2, 13f);

					AdvancePhase();
					Invoke("AdvancePhase", 14);
				}
				else if(sub_phase == 4)
				{
					game_manager.cratesAllowed = true;

					Invoke("SummonSound", 0.5f);
					minion_count = 7;
					float incrementer = 1;
					for(int i = 0; i < minion_count; i++)
					{
						Invoke("SummonMinion", incrementer);
						// Seven minions 0.1 s apart all arrive between 1 and 1.6 s.
						incrementer += 0.1f;
					}

					if(doubleSummons == true)
					{
						minion_count *= 2;
					}
					
					AdvancePhase();
				}
				else if(sub_phase == 6)
				{
					game_manager.cratesAllowed = false;

					Invoke("AttackSound", 0.5f);
					AdvancePhase();
					Invoke("AdvancePhase", 0.8f);
					Invoke("ThrowCrates", 0.8f);
					Invoke("ImpactSound", 0.8f);
				}
				else if(sub_phase == 8)
				{
					Column_Timer(1, 0f + 0.1f);
					Column_Timer(7, 0f + 0.1f);
					
					Column_Timer(1, 0f + 0.1f + 1f);
					Column_Timer(2, 0f + 0.1f + 1f);
					Column_Timer(6, 0f + 0.1f + 1f);
					Column_Timer(7, 0f + 0.1f + 1f);
					
					Column_Timer(1, 0f + 0.1f + 2f);
					Column_Timer(2, 0f + 0.1f + 2f);
					Column_Timer(6, 0f + 0.1f + 2f);
					Column_Timer(7, 0f + 0.1f + 2f);
					
					
					Column_Timer(3, 0f + 0.1f + 3f);
					Column_Timer(5, 0f + 0.1f + 3f);
					AdvancePhase();
					Invoke("AdvancePhase", 4);
				}
				else if(sub_phase == 10)
				{
					game_manager.cratesAllowed = true;

					Invoke("SummonSound", 0.5f);
					minion_count = 8;
					float incrementer = 1;
					for(int i = 0; i < minion_count; i++)
					{
						Invoke("SummonMinion", incrementer);
						incrementer += 0.1f;
					}

					if(doubleSummons == true)
					{
						minion_count *= 2;
					}
					
					AdvancePhase();
				}
			}
			else if(phase == 4)
			{
				if(sub_phase == 0)
				{
					// The encore finale has no opening attack, so crates are enabled at once. Its
					// 20 minions arrive from 1 s to 10.5 s at 0.5 s spacing.
					game_manager.cratesAllowed = true;

					Invoke("SummonSound", 0.5f);
					// The encore finale has two swarm waves and no floor attack. The kill handling
					// for sub_phase 1 starts the second wave.
					minion_count = 20;
					float incrementer = 1f;
					for(int i = 0; i < minion_count; i++)
					{
						Invoke("SummonMinion", incrementer);
						incrementer += 0.5f;
					}

					if(doubleSummons == true)
					{
						minion_count *= 2;
					}
					
					AdvancePhase();
				}
				else if(sub_phase == 2)
				{
					Invoke("SummonSound", 0.5f);
					// The second finale wave spawns 25 minions from 1 s to 7 s, 0.25 s apart;
					// clearing it at sub_phase 3 drops the shield.
					minion_count = 25;
					float incrementer = 1f;
					for(int i = 0; i < minion_count; i++)
					{
						Invoke("SummonMinion", incrementer);
						incrementer += 0.25f;
					}

					if(doubleSummons == true)
					{
						minion_count *= 2;
					}
					
					AdvancePhase();
				}
			}
			else if(phase == 5)
			{
				// Encore loop mode returns to phase 1 without raising minionBoost, since encore
				// waves do not use it.
				if(loopMode == true)
				{
					phase = 1;
					sub_phase = 0;
					return;
				}
				if(sub_phase == 0)
				{
					Invoke("AttackSound", 0.5f);
					AdvancePhase();
					Invoke("TotemFall", 2f);
					Invoke("AdvancePhase", 2.4f);
					Invoke("ThrowCrates", 0.8f);
					Invoke("ImpactSound", 0.8f);
				}
				if(sub_phase == 2)
				{
					transform.localScale = Vector3.zero;
					Damage_Full();
					shieldObject.SetActive(false);
					ImpactSound();
					AdvancePhase();
				}
			}
		}
	}

	/// <summary>
	/// The totem's own behaviour runs once it is active; Reset hides it again.
	/// </summary>
	void TotemFall()
	{
		totemObject.SetActive(true);
	}

	/// <summary>
	/// Starts StartFlip on each of the column's seven tiles in order, the first after 1 s and each
	/// later tile 0.2 s after the one before (0.1 s with fastFlips). Tile 6 therefore starts at 2.2
	/// s, or 1.6 s with fastFlips. The calls are scheduled on the tiles, so this object's
	/// CancelInvoke does not stop them.
	/// </summary>
	void Column_Start_1()
	{
		float incrementer = 0;
		float timer = 0.2f;
		if(fastFlips == true)
		{
			timer = 0.1f;
		}
		for(int i = 0; i < 7; i++)
		{
			column_1[i].Invoke("StartFlip", 1 + incrementer);
			incrementer += timer;
		}
	}
	void Column_Start_2()
	{
		float incrementer = 0;
		float timer = 0.2f;
		if(fastFlips == true)
		{
			timer = 0.1f;
		}
		for(int i = 0; i < 7; i++)
		{
			column_2[i].Invoke("StartFlip", 1 + incrementer);
			incrementer += timer;
		}
	}
	void Column_Start_3()
	{
		float incrementer = 0;
		float timer = 0.2f;
		if(fastFlips == true)
		{
			timer = 0.1f;
		}
		for(int i = 0; i < 7; i++)
		{
			column_3[i].Invoke("StartFlip", 1 + incrementer);
			incrementer += timer;
		}
	}
	void Column_Start_4()
	{
		float incrementer = 0;
		float timer = 0.2f;
		if(fastFlips == true)
		{
			timer = 0.1f;
		}
		for(int i = 0; i < 7; i++)
		{
			column_4[i].Invoke("StartFlip", 1 + incrementer);
			incrementer += timer;
		}
	}
	void Column_Start_5()
	{
		float incrementer = 0;
		float timer = 0.2f;
		if(fastFlips == true)
		{
			timer = 0.1f;
		}
		for(int i = 0; i < 7; i++)
		{
			column_5[i].Invoke("StartFlip", 1 + incrementer);
			incrementer += timer;
		}
	}
	void Column_Start_6()
	{
		float incrementer = 0;
		float timer = 0.2f;
		if(fastFlips == true)
		{
			timer = 0.1f;
		}
		for(int i = 0; i < 7; i++)
		{
			column_6[i].Invoke("StartFlip", 1 + incrementer);
			incrementer += timer;
		}
	}
	void Column_Start_7()
	{
		float incrementer = 0;
		float timer = 0.2f;
		if(fastFlips == true)
		{
			timer = 0.1f;
		}
		for(int i = 0; i < 7; i++)
		{
			column_7[i].Invoke("StartFlip", 1 + incrementer);
			incrementer += timer;
		}
	}

	/// <summary>
	/// Runs 8 s after Disable_Shield if no hit landed; it repeats the current phase from sub_phase
	/// 0 with the shield up, and stops the taunts and any sound playing.
	/// </summary>
	void ResetPhase()
	{
		sub_phase = 0;
		Activate_Shield();
		CancelInvoke("Taunt");
		
		aud.Stop();
	}

	/// <summary>
	/// Gives every tile its own StartImpact values. The second argument rises by 0.1 per tile along
	/// a column, and by 0.1 per column away from column_4, from 0.1 up to 1. Columns 1/7, 2/6 and
	/// 3/5 get identical values.
	/// </summary>
	void Impact()
	{
		column_1[0].StartImpact(1.5f, 0.4f);
		column_1[1].StartImpact(1.5f, 0.5f);
		column_1[2].StartImpact(1.3f, 0.6f);
		column_1[3].StartImpact(1.1f, 0.7f);
		column_1[4].StartImpact(0.9f, 0.8f);
		column_1[5].StartImpact(0.7f, 0.9f);
		column_1[6].StartImpact(0.5f, 1);

		column_2[0].StartImpact(1.3f, 0.3f);
		column_2[1].StartImpact(1.3f, 0.4f);
		column_2[2].StartImpact(1.1f, 0.5f);
		column_2[3].StartImpact(0.9f, 0.6f);
		column_2[4].StartImpact(0.7f, 0.7f);
		column_2[5].StartImpact(0.5f, 0.8f);
		column_2[6].StartImpact(0.3f, 0.9f);

		column_3[0].StartImpact(-1, 0.2f);
		column_3[1].StartImpact(-0.5f, 0.3f);
		column_3[2].StartImpact(0.5f, 0.4f);
		column_3[3].StartImpact(0.8f, 0.5f);
		column_3[4].StartImpact(0.6f, 0.6f);
		column_3[5].StartImpact(0.4f, 0.7f);
		column_3[6].StartImpact(0.2f, 0.8f);

		column_4[0].StartImpact(-1.5f, 0.1f);
		column_4[1].StartImpact(-1f, 0.2f);
		column_4[2].StartImpact(-0.5f, 0.3f);
		column_4[3].StartImpact(0.7f, 0.4f);
		column_4[4].StartImpact(0.5f, 0.5f);
		column_4[5].StartImpact(0.3f, 0.6f);
		column_4[6].StartImpact(0.1f, 0.7f);

		column_5[0].StartImpact(-1, 0.2f);
		column_5[1].StartImpact(-0.5f, 0.3f);
		column_5[2].StartImpact(0.5f, 0.4f);
		column_5[3].StartImpact(0.8f, 0.5f);
		column_5[4].StartImpact(0.6f, 0.6f);
		column_5[5].StartImpact(0.4f, 0.7f);
		column_5[6].StartImpact(0.2f, 0.8f);

		column_6[0].StartImpact(1.3f, 0.3f);
		column_6[1].StartImpact(1.3f, 0.4f);
		column_6[2].StartImpact(1.1f, 0.5f);
		column_6[3].StartImpact(0.9f, 0.6f);
		column_6[4].StartImpact(0.7f, 0.7f);
		column_6[5].StartImpact(0.5f, 0.8f);
		column_6[6].StartImpact(0.3f, 0.9f);

		column_7[0].StartImpact(1.5f, 0.4f);
		column_7[1].StartImpact(1.5f, 0.5f);
		column_7[2].StartImpact(1.3f, 0.6f);
		column_7[3].StartImpact(1.1f, 0.7f);
		column_7[4].StartImpact(0.9f, 0.8f);
		column_7[5].StartImpact(0.7f, 0.9f);
		column_7[6].StartImpact(0.5f, 1);
	}

	void SummonSound()
	{
		aud.clip = summonSound;
		aud.Play();
	}
	void AttackSound()
	{
		aud.clip = attackSound;
		aud.Play();
	}
	/// <summary>
	/// Also triggers the floor Impact, so each scheduled impact sound shakes the whole grid.
	/// </summary>
	void ImpactSound()
	{
		Impact();
		aud.clip = impactSound;
		aud.Play();
	}
	public void FailSound()
	{
		aud.clip = failSound;
		aud.Play();
	}
	/// <summary>
	/// Builds a list of spawn indexes from summon_spawns in the normal arena, or from summon_encore
	/// in encore or the alternate arena. It then picks one at random. The picked index is removed
	/// so the doubleSummons second spawn lands on a different point.
	/// </summary>
	void SummonMinion()
	{
		List <int> spawnTemp = new List<int>();
		if(encoreMode == false && altArena == false)
		{
			for(int i = 0; i < summon_spawns.Length; i++)
			{
				spawnTemp.Add(i);
			}
		}
		else
		{
			for(int i = 0; i < summon_encore.Length; i++)
			{
				spawnTemp.Add(i);
			}
		}

		int temp = spawnTemp[Random.Range(0, spawnTemp.Count)];
		spawnTemp.Remove(temp);

		if(encoreMode == false && altArena == false)
		{
			game_manager.Summon_Crash(summon_spawns[temp].position);
		}
		else
		{
			game_manager.Summon_Crash(summon_encore[temp].position);
		}

		if(doubleSummons == true)
		{
			temp = spawnTemp[Random.Range(0, spawnTemp.Count)];
			if(encoreMode == false && altArena == false)
			{
				game_manager.Summon_Crash(summon_spawns[temp].position);
			}
			else
			{
				game_manager.Summon_Crash(summon_encore[temp].position);
			}
		}
	}

	/// <summary>
	/// Each kill lowers minion_count, and only when it reaches zero or below does the phase move
	/// on. A cleared first wave moves to the next even step, and the last wave drops the shield.
	/// For example, normal phase 2 has 2 kills at sub_phase 5 (leading to 6), then 3 kills at
	/// sub_phase 7, then Disable_Shield.
	/// </summary>
	public void MinionKilled()
	{
		if(isOver == true)
		{
			return;
		}

		minion_count --;
		if(minion_count <= 0)
		{
			if(phase == 1)
			{
				if(sub_phase == 5)
				{
					// Going from 5 to 6 makes Update start the second summon wave on the next
					// frame.
					sub_phase ++;
				}
				else
				{
					Disable_Shield();
				}	
			}
			else if(phase == 2)
			{
				if(encoreMode == false)
				{
					if(sub_phase == 5)
					{
						sub_phase ++;
					}
					else
					{
						Disable_Shield();
					}
				}
				else
				{
					// Encore phases 2 and 3 have waits at 5 and 11; only clearing the wave at 11
					// drops the shield.
					if(sub_phase == 11)
					{
						Disable_Shield();
					}
					else
					{
						sub_phase ++;
					}
				}
			}
			else if(phase == 3)
			{
				if(encoreMode == false)
				{
					if(sub_phase == 5)
					{
						sub_phase ++;
					}
					else
					{
						Disable_Shield();
					}
				}
				else
				{
					if(sub_phase == 11)
					{
						Disable_Shield();
					}
					else
					{
						sub_phase ++;
					}
				}
			}
			else if(phase == 4)
			{
				if(encoreMode == false)
				{
					if(sub_phase == 5)
					{
						sub_phase ++;
					}
					else
					{
						Disable_Shield();
					}	
				}
				else
				{
					// In the encore finale, clearing the 20-minion wave leads to the 25-minion
					// wave, and clearing that drops the shield.
					if(sub_phase == 1)
					{
						sub_phase ++;
					}
					else
					{
						Disable_Shield();
					}
				}
			}

		}
	}

	void OnTriggerEnter(Collider col)
	{
		GameObject temp = col.gameObject;
		// Only crates that are spun or thrown count, and they are matched by exact clone name.
		// Such a crate always explodes, even against the shield, but it deals damage only while
		// shieldActive is false.
		if(temp.tag == "crate")
		{
			if(temp.name == "crate_basic(Clone)")
			{
				if(temp.GetComponent<crate_behaviour>().spun == true || temp.GetComponent<crate_behaviour>().thrown == true)
				{
					if(shieldActive == false)
					{
						Damage();
					}
					temp.GetComponent<crate_behaviour>().Explode(temp.transform.position);
				}
			}
			if(temp.name == "crate_TNT(Clone)")
			{
				if(temp.GetComponent<crate_TNT_script>().spun == true || temp.GetComponent<crate_TNT_script>().thrown == true)
				{
					if(shieldActive == false)
					{
						Damage();
					}
					temp.GetComponent<crate_TNT_script>().Explode(temp.transform.position);
				}
			}
		}
	}

	void Activate_Shield()
	{
		shieldActive = true;
		shieldObject.SetActive(true);
	}
	/// <summary>
	/// Opens the window for a hit: taunts every 1.5 s from 0.5 s on, and ResetPhase 8 s later
	/// restarts the phase unless Damage cancels it first.
	/// </summary>
	void Disable_Shield()
	{
		shieldActive = false;
		shieldObject.SetActive(false);
		InvokeRepeating("Taunt", 0.5f, 1.5f);
		Invoke("ResetPhase", 8);
	}

	void Taunt()
	{
		aud.clip = tauntSound;
		aud.Play();
	}

	void Damage()
	{
		//Sound
		CancelInvoke("ResetPhase");
		// Cancelling ResetPhase keeps the closing window from restarting the phase that has just
		// been beaten.
		CancelInvoke("Taunt");

		//Health Take Markup
		if(loopMode == false)
		{
			// Loop mode never lowers Health and adds a point to playerScore[1] of the gamemodes
			// object instead.
			Health --;
		}

		aud.clip = damagedSound;
		aud.Play();

		//Misc
		Activate_Shield();
		// With sub_phase back at 0 and the shield up, Update starts the next phase's opening
		// attack on the next frame; minion_count is cleared so leftover kills from the old wave
		// start from zero.
		phase ++;
		sub_phase = 0;
		minion_count = 0;
		game_manager.cratesAllowed = false;

		if(loopMode == true)
		{
			gamemodes gm = GameObject.Find("gamemode_manager").GetComponent<gamemodes>();
			gm.playerScore[1] += 1;
		}
	}

	void Damage_Full()
	{
		//Sound
		CancelInvoke("ResetPhase");
		CancelInvoke("Taunt");
		
		//Health Take Markup
		Health = 0;

		//Misc
		shieldObject.SetActive(false);
		// Moves past the last phase Update handles (to 5 in normal mode, 6 in encore). Unlike
		// Damage, this plays no sound itself; the totem step calls ImpactSound right after.
		phase ++;
		sub_phase = 0;
		minion_count = 0;
		game_manager.cratesAllowed = false;
	}
}
