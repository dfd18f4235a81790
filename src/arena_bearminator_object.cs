/*
 * Runs a two-phase boss fight in which bearm_hitbox forwards each hit to the phase-1 bearm_object
 * when that reference is set, else to bearm_phase2_object. Phase 1 patrols between x -20 and 20
 * and turns at each end. Whenever awaitingPosition is set, which Bear_Gone does once its last bear
 * is gone, it fires a volley through the manager's SpawnBear on its next rightward pass through
 * the centre. When phase-1 Health reaches zero it sinks, and after five seconds it asks the
 * manager for phase 2, unless ArcActive has already forced the win. Phase 2 rises, then spawns
 * waves of bears and boxes chosen by its Health, and waits for Bear_Gone and Box_Gone to clear
 * each wave before timing the next.
 */
using UnityEngine;

public class bearm_hitbox : MonoBehaviour
{
	public bearm_object boss;
	public bearm_phase2_object boss_phase2;
	
	/// <summary>
	/// Routes a hit to the phase this hitbox belongs to; the phase-1 reference wins when both are
	/// set, and boss_phase2 must be assigned whenever boss is not.
	/// </summary>
	public void GotHit ()
	{
		if (boss) {
			boss.Damaged();
		} else {
			boss_phase2.Damaged();
		}
	}
}

public class bearm_object : MonoBehaviour
{
	public AudioSource voice;
	public AudioSource engine;
	public AudioSource cannon_sound;
	public GameObject submarine;
	public GameObject cannon;
	public GameObject boss_model;
	
	/// <summary>
	/// Start pose captured in Start so Reset can return the root to its spawn point.
	/// </summary>
	Vector3 orig_pos;
	Quaternion orig_rot;
	
	/// <summary>
	/// movingRight picks the patrol direction; turning means the boss is rotating in place at an
	/// edge and not translating.
	/// </summary>
	bool movingRight = false;
	bool turning = false;
	
	public round_manager_boss_bearminator manager;
	public AudioClip[] damagedSnds;
	public AudioClip[] genericSnds;
	public AudioClip fakeDeathSnd;
	public AudioClip winSnd;
	
	/// <summary>
	/// Patrol limits on world x; reaching either one starts a turn.
	/// </summary>
	float min_x = -20.0f;
	float max_x = 20.0f;
	
	/// <summary>
	/// Once set, the next rightward pass through the centre fires a new volley and clears this flag
	/// again.
	/// </summary>
	public bool awaitingPosition = false;
	/// <summary>
	/// Bears still alive from the last volley, decremented by Bear_Gone.
	/// </summary>
	public int activeBears = 0;
    /// <summary>
    /// Normally counts down from MaxHealth on hits; when the manager's AdvItemTYpe is 3, Damaged
    /// counts hits upward instead.
    /// </summary>
    public float Health = 5.0f;
	public float MaxHealth = 5.0f;
	
	public bool dying = false;
	/// <summary>
	/// Seconds left before phase 2 is requested; only counted down while dying.
	/// </summary>
	public float death_timer;
	
	/// <summary>
	/// Mode flags that switch the spawn tables in Update; FastMode also scales patrol and turn
	/// speed by 1.5.
	/// </summary>
	public bool GemMode = false;
	public bool CrystalMode = false;
	public bool FastMode = false;
	
	void Start ()
	{
		// Each volume is the global master level times the category level times a fixed per-source
		// factor, so with both levels at 1 the voice plays at 0.4, the engine at 0.1 and the
		// cannon at 0.3.
		voice.volume = options_manager.masterVolume * options_manager.voiceVolume * 0.4f;
		engine.volume = options_manager.masterVolume * options_manager.sfxVolume * 0.1f;
		cannon_sound.volume = options_manager.masterVolume * options_manager.sfxVolume * 0.3f;
		
		orig_pos = transform.position;
		orig_rot = transform.rotation;
	}
	
	/// <summary>
	/// Restores full health, the root's start pose and every patrol and volley flag so the fight
	/// can restart from phase 1.
	/// </summary>
	public void Reset()
	{
		Health = MaxHealth;
		
		transform.position = orig_pos;
		transform.rotation = orig_rot;
		
		movingRight = false;
		awaitingPosition = false;
		turning = false;
		activeBears = 0;
		dying = false;
	}
	
	/// <summary>
	/// Setting the clip and calling Play restarts the voice source, cutting off any line already
	/// playing.
	/// </summary>
	public void FailSound ()
	{
		voice.clip = winSnd;
		voice.Play();
	}
	
	public void Damaged ()
	{
		// Hits during the sinking animation are ignored, so the death handling below runs only
		// once.
		if (dying)
			return;
		
        // In AdvItemTYpe 3 hits add health, so from any non-negative value the boss cannot reach
        // the death branch through hits.
        if (manager.AdvItemTYpe != 3) {
    		--Health;
        } else {
            ++Health;
        }
		
		if(Health < 0 && manager.AdvItemTYpe != 3)
			Health = 0;
		
        // Any health left plays a random hurt line; a hit that takes Health from 1 to 0 plays the
        // fake-death line instead.
        if (Health > 0) {
			voice.clip = damagedSnds[Random.Range(0, damagedSnds.Length)];
			voice.Play();
		} else {
			voice.clip = fakeDeathSnd;
			voice.Play();
			
			// dying freezes the patrol in Update and starts the five-second countdown to phase 2.
			dying = true;
			death_timer = 5.0f;
			
			// With ArcActive the win is forced here at once, and Update later skips the phase-2
			// request.
			if (manager.ArcActive)
				manager.ForceWin();
			
			//HIT ALL POLAR WITH SMOKE
			
			foreach (GameObject a in manager.AIobjects) {
				if (a)
					a.GetComponent<arena_polar_controller>().SmokeOut();
			}
		}
	}
	
	/// <summary>
	/// Called as each spawned bear leaves; once the count reaches zero or below, the next centre
	/// pass fires again.
	/// </summary>
	public void Bear_Gone ()
	{
		--activeBears;
		if (activeBears <= 0) {
			awaitingPosition = true;
		}
	}
	
	void Update ()
	{
		// While dying, the patrol is skipped and both the root and boss_model sink at 5 units per
		// second for as long as the object updates.
		if (dying) {
			if (death_timer > 0.0f) {
				death_timer -= Time.deltaTime;
				
				// death_timer is only decremented while positive, so this request fires on the
				// single frame it crosses zero.
				if (death_timer <= 0.0f && !manager.ArcActive) {
					manager.Start_Phase_2();
				}
			}
			
			transform.position += -Vector3.up * 5.0f * Time.deltaTime;
			boss_model.transform.position += -Vector3.up * 5.0f * Time.deltaTime;
			
			return;
		}
		
		
		if (movingRight) {
			//IF STILL HERE
			if (!turning) {
				
				// Base speed 7 doubles to 14 when no bears remain and no volley is pending, and
				// FastMode makes that 21; with a volley pending it stays 7, or 10.5 in FastMode.
				float speed = 7.0f;
				if (activeBears <= 0 && !awaitingPosition) {
					speed *= 2.0f;
				}
				
				if (FastMode)
					speed *= 1.5f;
				
					// boss_model is positioned separately from the root, so both are moved toward
					// the right limit each frame.
					transform.position = Vector3.MoveTowards(transform.position, new Vector3(max_x, transform.position.y, transform.position.z), speed * Time.deltaTime);
					boss_model.transform.position = Vector3.MoveTowards(transform.position, new Vector3(max_x, transform.position.y, transform.position.z), speed * Time.deltaTime);
				
				// MoveTowards stops exactly on max_x, so this test ends the rightward leg.
				if (transform.position.x >= max_x) {
					turning = true;
				}
				
				//ARRIVED TO LOCATION WHERE TO SHOOT
				if (awaitingPosition) {
					// The volley fires only inside the open window -5 < x < 5 while moving right,
					// and clearing awaitingPosition limits it to one volley per pass.
					if (transform.position.x > -5.0f) {
						if (transform.position.x < 5.0f) {
							awaitingPosition = false;
							cannon_sound.Play ();
							
							if (!CrystalMode) {
								// The normal and Gem tables pass 3 as the third SpawnBear
								// argument, or 2 when ArcActive.
								float WarpDrive = 3.0f;
								if (manager.ArcActive)
									WarpDrive = 2.0f;
								
								if (!GemMode) {
									// Lower health means more bears: Health 5 sends one, 4 or 3
									// send two, and 2 or less send three.
									if (manager.AdvItemTYpe != 3) {
										if (Health > 4.0f) {
											manager.SpawnBear (0, Vector3.zero, WarpDrive);
											activeBears = 1;
										} else if (Health > 2.0f) {
											manager.SpawnBear (0, Vector3.zero, WarpDrive);
											manager.SpawnBear (0, Vector3.zero, WarpDrive);
											activeBears = 2;
										} else {
											manager.SpawnBear (0, Vector3.zero, WarpDrive);
											manager.SpawnBear (0, Vector3.zero, WarpDrive);
											manager.SpawnBear (0, Vector3.zero, WarpDrive);
											activeBears = 3;
										}
									} else {
										// With hits counting up the table is inverted: 0 sends one
										// bear, 1 or 2 send two, and anything higher sends three.
										if (Health == 0) {
											manager.SpawnBear (0, Vector3.zero, WarpDrive);
											activeBears = 1;
										} else if (Health <= 2.0f) {
											manager.SpawnBear (0, Vector3.zero, WarpDrive);
											manager.SpawnBear (0, Vector3.zero, WarpDrive);
											activeBears = 2;
										} else {
											manager.SpawnBear (0, Vector3.zero, WarpDrive);
											manager.SpawnBear (0, Vector3.zero, WarpDrive);
											manager.SpawnBear (0, Vector3.zero, WarpDrive);
											activeBears = 3;
										}
									}
								} else {
									// Gem mode sends two bears at Health 4 or more and three below
									// that.
									if (Health >= 4.0f) {
										manager.SpawnBear (0, Vector3.zero, WarpDrive);
										manager.SpawnBear (0, Vector3.zero, WarpDrive);
										activeBears = 2;
									} else {
										manager.SpawnBear (0, Vector3.zero, WarpDrive);
										manager.SpawnBear (0, Vector3.zero, WarpDrive);
										manager.SpawnBear (0, Vector3.zero, WarpDrive);
										activeBears = 3;
									}
								}
							} else {
								//SPAWNS AT SPECIAL LOCATIONS
								if (Health >= 4.0f) {
									//corner bear spawn
									manager.SpawnBear (0, new Vector3 (-11.5f, 0.0f, -11.5f), 1.0f);
									activeBears = 1;
								} else if (Health >= 2.0f) {
									// At Health 2 or 3, three bears appear along z -11.5, at the
									// left, right and centre.
									manager.SpawnBear (0, new Vector3 (-11.5f, 0.0f, -11.5f), 1.0f);
									manager.SpawnBear (0, new Vector3 (11.5f, 0.0f, -11.5f), 1.0f);
									manager.SpawnBear (0, new Vector3 (0.0f, 0.0f, -11.5f), 1.0f);
									activeBears = 3;
								} else {
									// Below Health 2 all eight edge and corner points at ±11.5
									// spawn a bear, and the third argument rises from 1 to 5.
									manager.SpawnBear (0, new Vector3 (-11.5f, 0.0f, -11.5f), 5.0f);
									manager.SpawnBear (0, new Vector3 (11.5f, 0.0f, -11.5f), 5.0f);
									manager.SpawnBear (0, new Vector3 (0.0f, 0.0f, -11.5f), 5.0f);
									manager.SpawnBear (0, new Vector3 (-11.5f, 0.0f, 0.0f), 5.0f);
									manager.SpawnBear (0, new Vector3 (11.5f, 0.0f, 0.0f), 5.0f);
									manager.SpawnBear (0, new Vector3 (0.0f, 0.0f, 11.5f), 5.0f);
									manager.SpawnBear (0, new Vector3 (-11.5f, 0.0f, 11.5f), 5.0f);
									manager.SpawnBear (0, new Vector3 (11.5f, 0.0f, 11.5f), 5.0f);
									activeBears = 8; //max that is gonna show up 
								}
							}
						}
					}
				}
			} else {
                // The turn rate is 75 degrees per second, 112.5 with a volley pending and 168.75
                // if FastMode also applies; a 180-degree turn at the base rate takes 2.4 seconds.
                float turnSpeed = 75.0f;
                
				if (awaitingPosition)
					turnSpeed *= 1.5f;
				
				if (FastMode)
					turnSpeed *= 1.5f;
				
				transform.localRotation = Quaternion.RotateTowards(transform.localRotation, Quaternion.Euler(0.0f, 180.0f, 0.0f), turnSpeed * Time.deltaTime);
				
				// RotateTowards lands exactly on the target on its last step, and once the yaw
				// reads 180 the boss heads left.
				if (transform.localRotation.eulerAngles.y == 180.0f) {
					turning = false;
					movingRight = false;
				}
			}
		} else {
			//MOVE TO X LEFT LIMIT
			if (!turning) {
				float speed = 7.0f;
				// Moving left, the speed doubles while a volley is pending, so the boss comes
				// round to the firing leg sooner.
				if (awaitingPosition)
					speed *= 2.0f;
				
				if (FastMode)
					speed *= 1.5f;
				
				// Here boss_model is placed from the root's position before the root itself moves.
				boss_model.transform.position = Vector3.MoveTowards(transform.position, new Vector3(min_x, transform.position.y, transform.position.z), speed * Time.deltaTime);
				transform.position = Vector3.MoveTowards(transform.position, new Vector3(min_x, transform.position.y, transform.position.z), speed * Time.deltaTime);
				
				if (transform.position.x <= min_x) {
					turning = true;
				}
			} else {
				float turnSpeed = 75.0f;
                
				//FASTER TURN
				if (awaitingPosition)
					turnSpeed *= 1.5f;
				
				if (FastMode)
					turnSpeed *= 1.5f;
				
				transform.localRotation = Quaternion.RotateTowards(transform.localRotation, Quaternion.Euler(0.0f, 0.0f, 0.0f), turnSpeed * Time.deltaTime);
				
				// Reaching yaw 0 faces the boss right again and restarts the rightward leg.
				if (transform.localRotation.eulerAngles.y == 0.0f) {
					turning = false;
					movingRight = true;
				}
			}
		}
	}
}

public class bearm_phase2_object : MonoBehaviour
{
	public AudioSource voice;
	public AudioSource engine;
	public AudioSource cannon_sound;
	
	public GameObject[] cannons;
	public GameObject hitbox;
	
	public round_manager_boss_bearminator manager;
	
	/// <summary>
	/// isActive enables the spin and wave spawning; it is set when the rise finishes and cleared on
	/// death.
	/// </summary>
	public bool isActive = false;
	public bool dying = false;
	
	public float death_timer;
	
	Vector3 orig_pos;
    Vector3 orig_pos_hitbox;
	Quaternion orig_rot;
    Quaternion orig_rot_hitbox;
	
	public AudioClip[] damagedSnds;
	public AudioClip[] genericSnds;
	public AudioClip DeathSnd;
	public AudioClip risingSnd;
	public AudioClip winSnd;
	
	//STATUS OF WAVE
	public float waveTimer;
	/// <summary>
	/// Units from the current wave still alive; Bear_Gone and Box_Gone count them down and start
	/// the one-second waveTimer when both reach zero.
	/// </summary>
	public int activeBears;
	public int activeBoxes;
    public float Health = 10.0f;
	public float MaxHealth = 10.0f;
	/// <summary>
	/// Starts true, so the first wave spawns on the first active frame after the rise ends.
	/// </summary>
	public bool awaitingSpawn = true;
	public bool rising = false;
	
	public bool GemMode = false;
	public bool CrystalMode = false;
	public Transform boss_rotation;
	
	void Start ()
	{
		voice.volume = options_manager.masterVolume * options_manager.voiceVolume * 0.4f;
		engine.volume = options_manager.masterVolume * options_manager.sfxVolume * 0.1f;
		
		cannon_sound.volume = options_manager.masterVolume * options_manager.sfxVolume * 0.3f;
		
		// Start poses of the root and of the separately moved hitbox, restored by Reset.
		orig_pos = transform.position;
        orig_pos_hitbox = hitbox.transform.position;
		orig_rot = transform.rotation;
        orig_rot_hitbox = hitbox.transform.rotation;
	}
	
	public void FailSound ()
	{
		voice.clip = winSnd;
		voice.Play();
	}
	
	/// <summary>
	/// Both counters must be at or below zero before the next wave is timed, and both are then
	/// clamped to zero. For example, the normal Health 7 wave has two bears and one box, so only
	/// the third removal sets waveTimer to 1.
	/// </summary>
	public void Bear_Gone ()
	{
		--activeBears;
		if (activeBoxes <= 0 && activeBears <= 0) {
			activeBears = 0;
			activeBoxes = 0;
			waveTimer = 1.0f;
		}
	}
	
	/// <summary>
	/// Mirrors Bear_Gone for boxes, with the same both-counters-empty test.
	/// </summary>
	public void Box_Gone ()
	{
		--activeBoxes;
		if (activeBoxes <= 0 && activeBears <= 0) {
			activeBears = 0;
			activeBoxes = 0;
			waveTimer = 1.0f;
		}
	}
	
	/// <summary>
	/// Returns phase 2 to its inactive start state; Start_Setup must be called again to raise it.
	/// </summary>
	public void Reset()
	{
		Health = MaxHealth;
		
		awaitingSpawn = true;
		waveTimer = 0.0f;
		activeBears = 0;
		activeBoxes = 0;
        dying = false;
		isActive = false;
		rising = false;
		
		transform.position = orig_pos;
        hitbox.transform.position = orig_pos_hitbox;
		transform.rotation = orig_rot;
        hitbox.transform.rotation = orig_rot_hitbox;
	}
	
	//SAME AS PHASE 1 STAGE
	public void Damaged ()
	{
		// Unlike phase 1, every hit here subtracts one health.
		if (dying)
			return;
		
		--Health;
		if (Health < 0)
			Health = 0;
		
		if (Health > 0) {
			voice.clip = damagedSnds[Random.Range(0, damagedSnds.Length)];
			voice.Play();
		} else {
			voice.clip = DeathSnd;
			voice.Play();
			// The win is forced immediately, and clearing isActive stops the spin and any further
			// waves while the sinking plays.
			manager.ForceWin();
			isActive = false;
			
			dying = true;
			death_timer = 3.0f;
            
			//HIT ALL POLAR WITH SMOKE
			foreach (GameObject a in manager.AIobjects) {
				if (a)
					a.GetComponent<arena_polar_controller>().SmokeOut();
			}
		}
	}
	
	/// <summary>
	/// Begins the rise that Update runs until the root reaches y 9.8, which then turns isActive on.
	/// </summary>
	public void Start_Setup ()
	{
		rising = true;
		
		voice.clip = risingSnd;
		voice.Play();
	}
	
	void Update ()
	{
		//DIE + ANIMS
		if (dying) {
			// Sinks at 10 units per second while drifting 10 units per second along the boss's
			// facing.
			transform.position += -Vector3.up * 10.0f * Time.deltaTime + (boss_rotation.forward * 10.0f * Time.deltaTime);
			hitbox.transform.position += -Vector3.up * 10.0f * Time.deltaTime + (boss_rotation.forward * 10.0f * Time.deltaTime);
		}
		
		//RISING ANIM
		if (rising) {
			// Root and hitbox rise at 10 units per second to different heights, 9.8 and 8; only
			// the root's arrival ends the rise.
			transform.position = Vector3.MoveTowards(transform.position, new Vector3(transform.position.x, 9.8f, transform.position.z), 10.0f * Time.deltaTime);
            hitbox.transform.position = Vector3.MoveTowards(hitbox.transform.position, new Vector3(hitbox.transform.position.x, 8.0f, hitbox.transform.position.z), 10.0f * Time.deltaTime);
			if (transform.position == new Vector3(transform.position.x, 9.8f, transform.position.z)) {
				isActive = true;
				rising = false;
			}
		}
		
		if (isActive) {
			// The boss spins at 12 degrees per second once it has taken a hit, or from the start
			// in CrystalMode.
			if (!rising && (CrystalMode || Health != MaxHealth)) {
				boss_rotation.Rotate(Vector3.up * Time.deltaTime * 12.0f);
			}
			
			//SPAWN
			if (awaitingSpawn) {
				// Each table is keyed on the exact current Health, so every hit selects the next
				// wave. In the normal and Gem tables, a Health with no matching branch spawns
				// nothing and leaves the counters as they were; in the normal table, for example,
				// Health 7 sends one box and two bears.
				if (!CrystalMode) {
					if (!GemMode) {
						if (Health == 10.0f) {
							manager.SpawnBox (0, false);
							activeBoxes = 1;
						} else if (Health == 9.0f) {
							manager.SpawnBox (1, false);
							manager.SpawnBear (2, new Vector3(-11.0f, 0.0f, -11.0f), 4.0f);
							activeBears = 1;
							activeBoxes = 1;
						} else if (Health == 8.0f) {
							manager.SpawnBox (2, false);
							manager.SpawnBear (1, new Vector3(11.0f, 0.0f, 11.0f), 4.0f);
							activeBears = 1;
							activeBoxes = 1;
						} else if (Health == 7.0f) {
							manager.SpawnBox (0, false);
							manager.SpawnBear (1, new Vector3(11.0f, 0.0f, -11.0f), 4.0f);
							manager.SpawnBear (2, new Vector3(-11.0f, 0.0f, 11.0f), 4.0f);
							activeBears = 2;
							activeBoxes = 1;
						} else if (Health == 6.0f) {
							manager.SpawnBox (2, false);
							manager.SpawnBox (1, false);
							manager.SpawnBear (0, new Vector3(0.0f, 0.0f, -11.0f), 4.0f);
							activeBears = 1;
							activeBoxes = 2;
						} else if (Health == 5.0f) {
							manager.SpawnBox (2, false);
							manager.SpawnBox (1, false);
							manager.SpawnBox (0, false);
							activeBoxes = 3;
						} else if (Health == 4.0f) {
							manager.SpawnBear (2, new Vector3(0.0f, 0.0f, 11.0f), 4.0f);
							manager.SpawnBox (1, false);
							manager.SpawnBox (0, false);
							activeBears = 1;
							activeBoxes = 2;
						} else if (Health == 3.0f) {
							manager.SpawnBear (1, new Vector3 (0.0f, 0.0f, 6.0f), 4.0f);
							manager.SpawnBox (2, false);
							manager.SpawnBox (0, false);
							activeBears = 1;
							activeBoxes = 2;
						} else if (Health == 2.0f) {
							manager.SpawnBear (1, new Vector3(11.0f, 0.0f, -11.0f), 4.0f);
							manager.SpawnBear (0, new Vector3(-11.0f, 0.0f, -11.0f), 4.0f);
							manager.SpawnBox (2, false);
							activeBears = 2;
							activeBoxes = 1;
						} else if (Health == 1.0f) {
							manager.SpawnBear (2, new Vector3(11.0f, 0.0f, 11.0f), 4.0f);
							manager.SpawnBear (0, new Vector3(-11.0f, 0.0f, 11.0f), 4.0f);
							manager.SpawnBox(1, false);
							activeBears = 2;
							activeBoxes = 1;
						}
					} else { //ADDS GEM MODE
						// Gem waves pair adjacent health values from 12 down to 2, so two
						// consecutive hits can meet the same wave.
						if (Health == 12.0f) {
							manager.SpawnBox(0, false);
							manager.SpawnBox(1, false);
							manager.SpawnBox(2, false);
							activeBoxes = 3;
						} else if (Health == 11.0f || Health == 10.0f) {
							manager.SpawnBear(0, new Vector3(11.0f, 0.0f, 11.0f), 4.0f);
							manager.SpawnBear(2, new Vector3(0.0f, 0.0f, 11.0f), 4.0f);
							manager.SpawnBear(1, new Vector3(-11.0f, 0.0f, 11.0f), 4.0f);
							activeBears = 3;
						} else if (Health == 9.0f || Health == 8.0f) {
							manager.SpawnBox(0, false);
							manager.SpawnBox(1, false);
							manager.SpawnBox(2, false);
							manager.SpawnBear(0, new Vector3(11.0f, 0.0f, -11.0f), 4.0f);
							activeBears = 1;
							activeBoxes = 3;
						} else if (Health == 7.0f || Health == 6.0f) {
							manager.SpawnBear(2, new Vector3(11.0f, 0.0f, -11.0f), 4.0f);
							manager.SpawnBear(1, new Vector3(11.0f, 0.0f, -11.0f), 4.0f);
							manager.SpawnBear(0, new Vector3(11.0f, 0.0f, -11.0f), 4.0f);
							manager.SpawnBox(0, false);
							activeBears = 3;
							activeBoxes = 1;
						} else if (Health == 5.0f || Health == 4.0f) {
							manager.SpawnBear(2, new Vector3(11.0f, 0.0f, 11.0f), 4.0f);
							manager.SpawnBear(1, new Vector3(-11.0f, 0.0f, -11.0f), 4.0f);
							manager.SpawnBox(2, false);
							manager.SpawnBox(1, false);
							manager.SpawnBox(0, false);
							activeBears = 2;
							activeBoxes = 3;
						} else if (Health == 3.0f || Health == 2.0f) {
							manager.SpawnBear(0, new Vector3(11.0f, 0.0f, -11.0f), 4.0f);
							manager.SpawnBear(2, new Vector3(0.0f, 0.0f, 11.0f), 4.0f);
							manager.SpawnBear(1, new Vector3(-11.0f, 0.0f, -11.0f), 4.0f);
							manager.SpawnBox(2, false);
							manager.SpawnBox(1, false);
							activeBears = 3;
							activeBoxes = 2;
						} else if (Health == 1.0f) {
							manager.SpawnBox(2, false);
							manager.SpawnBox(1, false);
							activeBoxes = 2;
						}
					}
				} else { //CRYSTAL MODE - different patterns
					// Crystal waves pass true as SpawnBox's second argument for some boxes and 2
					// instead of 4 as the third SpawnBear argument; the final else covers Health 1
					// and any other value.
					if (Health == 10.0f) {
						manager.SpawnBox (0, false);
						manager.SpawnBox (1, true);
						manager.SpawnBox (2, true);
						activeBoxes = 3;
					} else if (Health == 9.0f) {
						manager.SpawnBox (0, true);
						manager.SpawnBear (2, new Vector3(11.0f, 0.0f, -11.0f), 2.0f);
						manager.SpawnBear (1, new Vector3(-11.0f, 0.0f, 11.0f), 2.0f);
						activeBears = 2;
						activeBoxes = 1;
					} else if (Health == 8.0f || Health == 7.0f) {
						manager.SpawnBox (2, false);
						manager.SpawnBox (0, true);
						manager.SpawnBox (1, false);
						activeBoxes = 3;
					} else if (Health == 6.0f || Health == 5.0f) {
						manager.SpawnBox (2, true);
						manager.SpawnBox (1, true);
						manager.SpawnBear (0, new Vector3(0.0f, 0.0f, -11.0f), 2.0f);
						activeBears = 1;
						activeBoxes = 2;
					} else if (Health == 4.0f || Health == 3.0f) {
						manager.SpawnBear (2, new Vector3(11.0f, 0.0f, -11.0f), 2.0f);
						manager.SpawnBear (1, new Vector3(-11.0f, 0.0f, 11.0f), 2.0f);
						manager.SpawnBox (0, true);
						activeBears = 2;
						activeBoxes = 1;
					} else if (Health == 2.0f) {
						manager.SpawnBear (1, new Vector3(11.0f, 0.0f, 11.0f), 2.0f);
						manager.SpawnBox (2, false);
						manager.SpawnBox (0, true);
						activeBears = 1;
						activeBoxes = 2;
					} else {
						manager.SpawnBear (2, new Vector3(-11.0f, 0.0f, -11.0f), 2.0f);
						manager.SpawnBox (0, true);
						manager.SpawnBox (1, false);
						activeBears = 1;
						activeBoxes = 2;
					}
				}
				
				// Plays the first cannon's sound on every wave, and clearing awaitingSpawn makes
				// the wave spawn only once.
				cannons[0].GetComponent<AudioSource>().Play();
				awaitingSpawn = false;
			} else { //TIMER BEFORE ANOTHER SPAWN
				// waveTimer is set by Bear_Gone or Box_Gone; when it crosses zero, the next frame
				// spawns a new wave for the current Health.
				if (waveTimer > 0.0f) {
					waveTimer -= Time.deltaTime;
					
					if (waveTimer <= 0.0f) {
						awaitingSpawn = true;
					}
				}
			}
		}
	}
}
