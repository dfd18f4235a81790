/*
 * Runs one player character in a tile-based rave arena. Awake sets audio volumes, loads voice
 * clips, finds the hand and head bones and attaches one equipped cosmetic. Each frame, Update
 * counts down the powerup, handles the dying and winning poses, blinks the character while
 * invincible, and runs the stun, attack and cooldown timers. It then reads either button input or
 * the AI signal_* fields, and Update_Movement slides the character onto its target tile. Collision
 * callbacks pick up loose powerups and explode crates, and melee hits pass through MeleeDamage,
 * DamagePlayer and then DmgPlayer. The active powerup is a child object, found again by the name
 * stored in powerup_type.
 */
using UnityEngine;

/// <summary>
/// SetPlayer must run before input is read, because input axes, shadows and outline colours are all
/// keyed by playerUsing.
/// </summary>
public class arena_rave_controller : MonoBehaviour {
	/// <summary>
	/// Indexes the per-character tables in Awake, Animate and SetShadows. Cosmetic arrays use
	/// Char-1, so the value must be at least 1. The tables have 13 entries in Awake and 14 in
	/// Animate.
	/// </summary>
	public int Char = 1;
	private Animation _animation;
	public AnimationClip idleAnimation;
	public AnimationClip moveAnimation;
	public AnimationClip danceAnimation;
	public AnimationClip danceMoveAnimation;
	public AnimationClip pushAnimation;
	public AnimationClip damagedAnimation;
	public AnimationClip winAnimation;
	public AnimationClip tauntAnimation;
	public AnimationClip deadAnimation;
	
	public AudioSource voice;
	public GameObject angelPrefab;
	public Transform bone_hands;
	public Transform cosmetic_bone;
	private GameObject cosmetic;
	
	public bool isLocal = true;
	/// <summary>
	/// Starts at 0 in Awake. It is raised by HealPlayer and by score stealing and lowered only by
	/// stealing, so DmgPlayer never changes it.
	/// </summary>
	public float Health;
	public float MaxHealth;
	public bool isAI;
	public bool ignoreDeath;
	public bool instaExplosionDeath;
	public int Costume;
	public bool scoreSteal;
	public bool longStun;
	
	public AudioClip jumpSound;
	public AudioClip attackSound;
	public AudioClip scoreSound;
	public AudioClip[] damagedSound;
	public AudioClip[] tauntSound;
	public AudioClip[] winSound;
	public AudioClip[] goodItemSound;
    public AudioClip[] badItemSound;
	public AudioClip[] spawnModeSound;
	
	public round_manager_rave raveManager;
	public rave_music raveMusic;
	
	public int playerUsing;
	/// <summary>
	/// Its y value also pins the character's height while dying, while winning and when a tile move
	/// ends.
	/// </summary>
	public Vector3 spawn; //to respawn in reloads
	public Quaternion spawnrot;
	
	private CharacterState _characterState;
	public int AttackForce;
	
	/// <summary>
	/// Animate chooses clips from isMoving, dancing, isControllable, idle_timer and taunting, not
	/// from this value.
	/// </summary>
	private enum CharacterState {
		Idle = 0,
		Walking = 1,
		Attacking = 2,
		WinPose = 3,
		Jumping = 4,
	}
	
	private float lockCameraTimer;
	private float verticalSpeed;
	private float moveSpeed;
	private CollisionFlags collisionFlags;
	private bool jumping;
	private bool jumpingReachedApex;
	private bool movingBack;
	private float lastGroundedTime;
	/// <summary>
	/// Stun or taunt countdown. While it is above zero and isControllable is false, Update animates
	/// and returns early. DamagePlayer also ignores hits during it unless taunting is set.
	/// </summary>
	public float idle_timer;
	private float attack_timer;
	private float attack_cooldown;
	private float attack_cooldown_gradual;
	private int attack_cooldown_mode;
	public bool attacking;
	private bool invinc;
	private float invinc_timer;
	private bool invinc_melee;
	private float invinc_melee_timer;
	private Vector3 hitSource;
	public bool winning;
	private bool taunting;
	public bool dancing;
	public float signal_vertical;
	public float signal_horizontal;
	public bool signal_x;
	public bool signal_o;
	public bool signal_attack;
	public bool signal_taunt;
	public bool took_damage;
	public bool powerup_active;
	public bool dying;
	public bool medalMode;
	public bool relicMode;
	private bool lockRot;
	public bool isMoving;
	public float moveTimer;
	public int boostCombo;
	public bool boostReset;
	public bool isRipperRoo;
	public bool bossMode;
	public bool superFast;
	public bool superSlow;
	public bool isLabguy;
	
	public float walkMaxAnimationSpeed = 0.75f;
	public float jumpAnimationSpeed = 1.15f;
	public float landAnimationSpeed = 0.5f;
	private float walkSpeed = 12f;
	public bool attackAllowed = true;
	public float inAirControlAcceleration = 3f;
	private float jumpHeight = 4f;
	private float gravity = 80f;
	private float speedSmoothing = 10f;
	public float rotateSpeed = 500f;
	private float jumpRepeatTime = 0.05f;
	private float jumpTimeout = 0.1f;
	private float groundedTimeout = 0.25f;
	private Vector3 moveDirection = Vector3.zero;
	private Vector3 rotateDirection = Vector3.zero;
	private float lastJumpButtonTime = -10f;
	private float lastJumpTime = -1f;
	private Vector3 inAirVelocity = Vector3.zero;
	public bool isControllable = true;
	/// <summary>
	/// Holds the full child object name, including its "(Clone)" suffix. That one string is used
	/// both for type checks and for transform.Find, so the two must stay identical.
	/// </summary>
	public string powerup_type = "";
	/// <summary>
	/// A value of -1 means no countdown. Update only counts down values above zero, so ring and
	/// rocket powerups, which get no timer, stay until their ammo runs out.
	/// </summary>
	public float powerup_timer = -1f;
	/// <summary>
	/// At its initial -1 the dying branch calls KillPlayer on the first dying frame, because
	/// subtracting deltaTime keeps it at or below zero.
	/// </summary>
	public float death_timer = -1f;
	public bool isGoingUp = true;
	public Vector3 movementTarget = Vector3.zero;
	public float boostSpeed = 2f;
	public int boostDir = -1;
	
	void Awake(){
		
		_characterState = CharacterState.Idle;
	
		// Records the start pose. Later code reads spawn.y as the ground height.
		spawn = transform.position;
		spawnrot = transform.rotation;
		        
        moveDirection = transform.TransformDirection(Vector3.forward);
		rotateDirection = transform.TransformDirection(Vector3.forward);
		
		Health = 0;

        _animation = GetComponent<Animation>();

	    // With no idle clip the Animation reference is cleared, so Animate and the death and win
	    // clip code skip all animation.
	    if(!idleAnimation) {
	        _animation = null;
	    }

		// Example: sfxVolume 1 and masterVolume 0.5 give 0.3 × 1 × 0.5 = 0.15.
		GetComponent<AudioSource>().volume = 0.3f*options_manager.sfxVolume*options_manager.masterVolume;
		voice.volume = 0.3f*options_manager.voiceVolume*options_manager.masterVolume;
		
		if(Char == 11 && Costume != 3){
			voice.volume = 0.9f*options_manager.voiceVolume*options_manager.masterVolume;
		}
		
		if(Char == 12){
			voice.volume = 0.5f*options_manager.voiceVolume*options_manager.masterVolume;
			if(Costume != 2){
				// Each instance gets its own random pitch. Costume 2 gets a higher range.
				voice.pitch *= Random.Range(0.9f, 1.1f);
			}else{
				voice.pitch *= Random.Range(1.2f, 1.3f);
			}
		}
		
		// Ripper Roo instances skip voice loading, the bone lookups, cosmetics and the Char 12
		// reassignment below.
		if(isRipperRoo) return;
		
			char_info.LoadVoices(ref damagedSound, char_info.snd_id.dmg, Char, Costume);
			char_info.LoadVoices(ref tauntSound, char_info.snd_id.taunt, Char, Costume);
			char_info.LoadVoices(ref winSound, char_info.snd_id.win, Char, Costume);
			char_info.LoadVoices(ref goodItemSound, char_info.snd_id.good, Char, Costume);
			char_info.LoadVoices(ref badItemSound, char_info.snd_id.bad, Char, Costume);
			char_info.LoadVoices(ref spawnModeSound, char_info.snd_id.mode, Char, Costume);
		
			// Bone names indexed by Char. An empty entry falls back to the root transform.
			string[] hand_id = new string[13]{"","Bip001 R Forearm", "", 
						 "Bip001 R Forearm", "Bip001 R Hand", "Bip001 R Hand", "", "", "", "", "", "", ""}; 
						 
			if(hand_id[Char] != "") bone_hands = FindDeepChild(transform, hand_id[Char]);
			else bone_hands = transform;
		
			string[] cosmetic_bone_id = new string[13]{"","Bip001 Head", "Bip001 Head", 
						 "Bip001 Head", "Bip001 Head", "Bip001 Head", "Bip001 Head", "Head", "HD2", "", "", "HD2_1", "HD2"};
					
			if(cosmetic_bone_id[Char] != "") cosmetic_bone = FindDeepChild(transform, cosmetic_bone_id[Char]);
			else cosmetic_bone = transform;
		
			// Attaches only the first inventory item equipped for this character, because of the
			// break. Its offset, rotation and scale are indexed by Costume.
			if(GameObject.Find("gamemode_manager")){		
				gamemodes gamemode_manager = GameObject.Find("gamemode_manager").GetComponent<gamemodes>();
				for(int i = 0; i < item_info.inventory.Count; i++){
					if(item_info.inventory[i].equipped[Char-1] == true){
						int c_id = item_info.inventory[i].ID;
					
						cosmetic = (GameObject)Instantiate(gamemode_manager.Cosmetics[c_id].prefab[Char-1], cosmetic_bone);
						
						Vector3 cosmetic_offset = gamemode_manager.Cosmetics[c_id].transform[Char-1].offset[Costume];
						Quaternion cosmetic_rot = Quaternion.Euler(gamemode_manager.Cosmetics[c_id].transform[Char-1].rot[Costume]);
						Vector3 cosmetic_scale = gamemode_manager.Cosmetics[c_id].transform[Char-1].scale[Costume];
						
						cosmetic.transform.localRotation = cosmetic_rot;
						cosmetic.transform.localPosition = cosmetic_offset;
						cosmetic.transform.localScale = cosmetic_scale;
						break;
					}
				}
			}
		
			//for labguy spawner:
		if(Char == 12){
			isLabguy = true;
			Char = Random.Range(1,11);
			if(options_manager.secretChar_1_unlocked) Char = Random.Range(1,12);
		}
		
	}
	
	/// <summary>
	/// Depth-first search. It first asks Transform.Find on this level, then recurses into each
	/// child in order. It returns the first match, or null when nothing matches.
	/// </summary>
	public static Transform FindDeepChild(Transform aParent, 
	string aName) {
		Transform result = aParent.Find(aName);
		if (result != null) 
			return result;
		foreach(Transform child in aParent) {
			result = FindDeepChild(child, aName);
			if (result != null) 
				return result;
		}
		return null;
	}
	
	/// <summary>
	/// Invoked only for labguy instances, from SetPlayer. Character bodies share the six clips in
	/// pairs, so spawnModeSound needs six entries for Char 11.
	/// </summary>
	private void Mode_Sound(){
		if(spawnModeSound.Length <= 0) return;
		if(winning || dying) return;
		
		if(Char == 1 || Char == 3) voice.clip = spawnModeSound[0];
		else if(Char == 2 || Char == 6) voice.clip = spawnModeSound[1];
		else if(Char == 4 || Char == 9) voice.clip = spawnModeSound[2];
		else if(Char == 5 || Char == 10) voice.clip = spawnModeSound[3];
		else if(Char == 7 || Char == 8) voice.clip = spawnModeSound[4];
		else if(Char == 11) voice.clip = spawnModeSound[5];
		
		voice.Play();
	}
	
	public void SetPlayer(int playa){
		SyncUsing(playa);
		// Delay in seconds equals the player number, so mode voices are staggered, for example
		// player 2 speaks after 2 seconds.
		if(this.isLabguy) Invoke("Mode_Sound", playerUsing*1.0f);
		//disable ai for non-ai players
		if(!isAI) GetComponent<arena_rave_ai>().enabled = false;
	}
		
	void SyncUsing(int playa){
		playerUsing = playa;
		SetShadows();
	}
	void UpdateMovement(Vector3 move){
		CharacterController controller = GetComponent<CharacterController>();
		collisionFlags = controller.Move(move);
	}
	
	void UpdateRotation(Quaternion rot){
		transform.rotation = rot;
	}
	
	void Update_Movement(){
		// Multipliers stack. Shoes plus superFast give 13.5 × 1.5 × 1.5 = 30.375, and slomo plus
		// superSlow give about 7.6. GetSpeed returns this value.
		moveSpeed = 13.5f;
		
		Vector3 targetDirection = Vector3.zero;
		
		if(powerup_active){
			if(powerup_type == "powerup_shoes(Clone)") moveSpeed *= 1.5f;
			else if(powerup_type == "powerup_slomo(Clone)") moveSpeed *= 0.75f;
		}
		
		if(superFast) moveSpeed *= 1.5f;
		if(superSlow) moveSpeed *= 0.75f;
		
		if(isMoving){
			// Each frame closes a fraction of the remaining distance, taken from
			// raveMusic.CheckTime.
			transform.position = Vector3.Lerp(transform.position, movementTarget, raveMusic.CheckTime());
			// Arrival is judged on the XZ plane only. Within 0.1 units the character snaps to the
			// target at spawn height, reports the tile to raveManager once and stops moving.
			if(Vector2.Distance(new Vector2(transform.position.x, transform.position.z), new Vector2(movementTarget.x, movementTarget.z)) < 0.1f){
				transform.position = new Vector3(movementTarget.x, spawn.y, movementTarget.z);
				raveManager.Stepped_On_Tile(playerUsing, true, -1);
				isMoving = false;
			}
		}
		
	CharacterController charController = GetComponent<CharacterController>();
	 charController.Move(Vector3.zero);	
	}
	
	void ApplyJumping(){
		}
	
	void JumpSnd(){
        // Volume is read again from the options on every play, so changed settings take effect.
        GetComponent<AudioSource>().volume = 0.3f*options_manager.sfxVolume*options_manager.masterVolume;
		AudioSource aud = gameObject.GetComponent<AudioSource>();
		aud.clip = jumpSound;
		GetComponent<AudioSource>().Play();	
	}
	
	/// <summary>
	/// With the defaults, sqrt(2 × 4 × 80) = sqrt(640) ≈ 25.3. After LowGravSetup, 8 and 40 give
	/// the same product and the same speed.
	/// </summary>
	float CalculateJumpVerticalSpeed (float targetJumpHeight) {
		// From the jump height and gravity we deduce the upwards speed 
		// for the character to reach at the apex.
		return Mathf.Sqrt (2 * targetJumpHeight * gravity);
	}
	
	void DidJump () {
		jumping = true;
		jumpingReachedApex = false;
		lastJumpTime = Time.time;
		lastJumpButtonTime = -10;
		
		_characterState = CharacterState.Jumping;

        // Leaving a parent means the character no longer rides a moving object.
        if(transform.parent) transform.parent = null; //remove from any platform you're hanging onto
	}
	
	
	
	/// <summary>
	/// Also hides every renderer tagged SpinEffect, which turns off the attack visual.
	/// </summary>
	void StopAttacking () {
		attack_timer = 0;
		attacking = false;
		Renderer[] tar = gameObject.GetComponentsInChildren<Renderer>();
            foreach(Renderer t in tar){
                if(t.gameObject.tag == "SpinEffect"){
                t.enabled = false;
                }
            }
		_characterState = CharacterState.Idle;
	}
	
	/// <summary>
	/// Maps 0 to 4 onto the enum. Any other value leaves the state unchanged.
	/// </summary>
	void SyncState(int state){
		if(state == 0) _characterState = CharacterState.Idle;
		else if(state == 1) _characterState = CharacterState.Walking;
		else if(state == 2) _characterState = CharacterState.Attacking;
		else if(state == 3) _characterState = CharacterState.WinPose;
		else if(state == 4) _characterState = CharacterState.Jumping;
	}
	
	void Animate() {
		if (!_animation)
                return;
		
		CharacterController controller = GetComponent<CharacterController>();
		
		// While controllable, isMoving and dancing choose among the idle, dance, move and
		// dance-move clips.
		if(isControllable){
			if(!isMoving){
				if(dancing){
					_animation[danceAnimation.name].speed = 0.75f;
					_animation.CrossFade(danceAnimation.name);
				} 
				else{
					_animation[idleAnimation.name].speed = 0.6f;
					_animation.CrossFade(idleAnimation.name);
				}
				
			}
			else{
				if(dancing){
					_animation[danceMoveAnimation.name].speed = .75f;
					_animation.CrossFade(danceMoveAnimation.name);
				} 
				else{
					_animation[moveAnimation.name].speed = .6f;
					_animation.CrossFade(moveAnimation.name);
				}
			}
		}else{
			
			// A positive idle_timer while not controllable means stunned or taunting. Otherwise
			// the idle clip plays.
			if(idle_timer > 0){
				
				if(!taunting){
					_animation[damagedAnimation.name].speed = 0.6f;
					_animation.CrossFade(damagedAnimation.name);
				}else{
					// Indexed by Char, so taunt speed varies per character. With the 14 entries,
					// Char may range from 0 to 13.
					float[] taunt_speed = new float[14]{1f, 0.75f, 0.625f, 0.575f, 0.8f, 0.6f, 0.75f, 1f, 1f, 1f, 1f, 1f, 1f, 1f};
					_animation[tauntAnimation.name].speed = taunt_speed[Char];
					_animation.CrossFade(tauntAnimation.name);
				}
				
			}else{
			_animation[idleAnimation.name].speed = 0.6f;
			_animation.CrossFade(idleAnimation.name);
			}
			
		}
		
	}
	
	public void Disable_Shadow(){
		Transform shad = transform.Find("playershadow");
			shad.gameObject.SetActive(false);
	}
	
	
	/// <summary>
	/// Needs a child named "playershadow" with a Projector. It logs and returns before any outline
	/// work if the Projector is missing.
	/// </summary>
	void SetShadows() { 
		Transform shadowHold = transform.Find("playershadow");
		Projector shad = shadowHold.gameObject.GetComponent<Projector>();
        if (!shad) {
            Debug.Log("PART NOT FOUND");
			return;
        }
  		 
		  shad.GetComponent<player_shadow>().player = playerUsing;
				// Bosses (Char above 10 with bossMode) get player -1 on the shadow and a fixed
				// outline colour instead of a player colour.
				if( Char > 10 && bossMode){
					shad.GetComponent<player_shadow>().player = -1;
				}
		// outlinesMode 1 leaves materials untouched, 0 sets the outline width to zero, and any
		// other value recolours the outlines.
		if(options_manager.outlinesMode == 1) return; 
		
		// Skinned meshes are collected scene-wide and then filtered to direct children of this
		// object. Plain meshes come from all descendants.
		SkinnedMeshRenderer[] tar_all = FindObjectsOfType(typeof(SkinnedMeshRenderer)) as SkinnedMeshRenderer[];
		foreach(SkinnedMeshRenderer t in tar_all){
			if(t.gameObject.transform.parent.gameObject == gameObject){
				Material[] mat = t.materials;
            foreach (Material m in mat) {
                if (m.HasProperty("_OutlineColor")){
					  if(options_manager.outlinesMode == 0) m.SetFloat("_Outline", 0f);
					  else{
						if( Char > 10 && bossMode){
						  m.SetColor("_OutlineColor", new Color32(178,0,220,255));
						  // Skips the player-colour assignment after the boss colour has been set.
						  continue;
						}
						  m.SetColor("_OutlineColor", options_manager.playerColors[playerUsing]);
					  }
					}
            }
			// The edited array is written back so the changes land on this renderer's own material
			// instances.
			t.materials = mat;
			}
		}
		
		MeshRenderer[] tar_all2 = GetComponentsInChildren<MeshRenderer>();
		foreach(MeshRenderer t in tar_all2){
			Material[] mat = t.materials;
            foreach (Material m in mat) {
                if (m.HasProperty("_OutlineColor")){
					  if(options_manager.outlinesMode == 0) m.SetFloat("_Outline", 0f);
					  else{
						  	if( Char > 10 && bossMode){
						  		m.SetColor("_OutlineColor", new Color32(178,0,220,255));
						  		continue;
						  	}
						  m.SetColor("_OutlineColor", options_manager.playerColors[playerUsing]);
					  }
					}
            }
			t.materials = mat;
		}
	}
	
    void Update() {
		// While paused, no timers tick.
		if(Time.timeScale == 0) return;
		// Cleared each frame so at most one crate or trigger per frame fires across the collision
		// callbacks.
		explFixer = false;
		CharacterController controller = GetComponent<CharacterController>();
    if(powerup_active && powerup_timer > 0){
		powerup_timer -= Time.deltaTime;
		if(powerup_timer <= 0){
			// On expiry, the weight is deployed and kills its carrier: dying is set, Health
			// becomes 0 and death follows 1 second later. Aku calls Mask_Over first, and every
			// other type is simply removed.
			if(powerup_type != "powerup_weight(Clone)"){
				if(powerup_type == "powerup_aku(Clone)"){
					GameObject akuOb = transform.Find(powerup_type).gameObject;
					akuOb.GetComponent<powerup_pickup>().Mask_Over();
				}
				Kill_Powerup();
			}else{
				Transform powerup = transform.Find(powerup_type);
				powerup.gameObject.GetComponent<Renderer>().enabled = false;
				powerup.gameObject.GetComponent<powerup_pickup>().Deploy_Weight();
				dying = true;
				Health = 0;
				death_timer = 1;
			}
		}
	}
	
      // The dying branch returns at its end, so nothing below runs for a dying character.
      if (dying) {
		  // Disabling the controller stops further collision callbacks while the dead clip plays.
		  controller.enabled = false; //to prevent weird loops
		  
          //freeze height:
          transform.position = new Vector3(transform.position.x, spawn.y, transform.position.z);
		  
          death_timer -= Time.deltaTime;
          if(_animation){
			  _animation[deadAnimation.name].speed = 1f;
			  if(powerup_active && powerup_type == "powerup_slomo(Clone)") _animation[deadAnimation.name].speed *= 0.5f;
			  _animation.CrossFade(deadAnimation.name);
        // ClampForever holds the last frame until KillPlayer destroys the object.
        _animation[deadAnimation.name].wrapMode = WrapMode.ClampForever;
		  }
		   if(death_timer <= 0f) {
			KillPlayer();
			}
			Renderer[] ren = gameObject.GetComponentsInChildren<Renderer>();
			foreach(Renderer r in ren){
				if(r.gameObject.tag != "SpinEffect" && r.gameObject.tag != "wumpa"){
					r.enabled = true;
				}else{
					r.enabled = false;
				}
				foreach(Material mat in r.materials){
					mat.SetColor("_EmissionColor", Color.black);
				}
			}
		   // Winning while dying uses the faster win speeds. Example: Char 3 gets 0.75, halved to
		   // 0.375 under slomo.
		   if(winning){
				if(isLabguy){
					 Char = 12;
				 }
			   if(_animation){
				   //per char win pose speeds
					if(Char == 1){
						_animation[winAnimation.name].speed = 1f;
					}else if(Char == 2){
						_animation[winAnimation.name].speed = 1f;}
					else if(Char == 3){
						_animation[winAnimation.name].speed = 0.75f;
					}else{
						_animation[winAnimation.name].speed = 0.75f;
					}
					if(powerup_active && powerup_type == "powerup_slomo(Clone)") _animation[winAnimation.name].speed *= 0.5f;
					_animation.CrossFade(winAnimation.name);
				}
				
			}
        return; }
		if(winning){
				if(isLabguy){
					Char = 12;
				}
					if(transform.parent) transform.parent = null;
					Renderer[] ren = gameObject.GetComponentsInChildren<Renderer>();
					foreach(Renderer r in ren){
						foreach(Material mat in r.materials){
							mat.SetColor("_EmissionColor", Color.black);
						}
						if(r.gameObject.tag == "SpinEffect") r.enabled = false;
					}
				if(_animation){
					
					if(Char == 1){
						_animation[winAnimation.name].speed = .75f;
					}else if(Char == 2){
						_animation[winAnimation.name].speed = .75f;
					}else if(Char == 3){
						_animation[winAnimation.name].speed = .5f;
					}else{
						_animation[winAnimation.name].speed = .5f;
					}
					if(powerup_active && powerup_type == "powerup_slomo(Clone)") _animation[winAnimation.name].speed *= 0.5f;
					_animation.CrossFade(winAnimation.name);
				}
				// Sinks toward spawn height at 5 units per second, while rotation eases toward yaw
				// -180.
				transform.position = Vector3.MoveTowards(transform.position, new Vector3(transform.position.x, spawn.y, transform.position.z), Time.deltaTime * 5f); //big win settle at ground
				transform.rotation = Quaternion.Lerp(transform.rotation, Quaternion.Euler(transform.rotation.x, -180, transform.rotation.z), Time.deltaTime);
				return; //if winning, ignore anything else
        }
		
		// Blinks by frame parity, with even frames at half-yellow emission and odd frames black.
		// SpinEffect renderers glow only while attacking and are hidden otherwise.
		if(invinc || invinc_melee){
			Renderer[] ren = gameObject.GetComponentsInChildren<Renderer>();
			int frame = Time.frameCount;
		bool mod = false;
		if(frame % 2 == 0) mod = true;
		
		if(isControllable || taunting){
			foreach(Renderer r in ren){
				if(r.gameObject.tag != "SpinEffect" && r.gameObject.tag != "wumpa"){
					if(mod == true){
						foreach(Material mat in r.materials){
							mat.SetColor("_EmissionColor", Color.yellow * 0.5f);
						}
					}else{
						foreach(Material mat in r.materials){
							mat.SetColor("_EmissionColor", Color.black);
						}
					}
				}else if(r.gameObject.tag != "wumpa"){
					if(attacking){
						if(mod == true){
						foreach(Material mat in r.materials){
							mat.SetColor("_EmissionColor", Color.yellow * 0.5f);
						}
					}else{
						foreach(Material mat in r.materials){
							mat.SetColor("_EmissionColor", Color.black);
						}
					}
					}else{
						foreach(Material mat in r.materials){
							mat.SetColor("_EmissionColor", Color.black);
						}
						r.enabled = false;
					}
				}
			}
		}else{
			// A stunned character that is not taunting shows every body renderer unlit, without
			// blinking.
			foreach(Renderer r in ren){
				if(r.gameObject.tag == "SpinEffect"){
					r.enabled = false;
				}else{
					r.enabled = true;
				}
					foreach(Material mat in r.materials){
							mat.SetColor("_EmissionColor", Color.black);
						}
			}
		}
		
		if(invinc){
			if(invinc_timer > 0){
				invinc_timer = invinc_timer - Time.deltaTime;
			}else{
				// On expiry, renderers are restored: SpinEffect hidden, others shown, emission
				// cleared.
				foreach(Renderer r in ren){
				if(r.gameObject.tag != "SpinEffect") r.enabled = true;
				else if(r.gameObject.tag != "wumpa") r.enabled = false;
					foreach(Material mat in r.materials){
							mat.SetColor("_EmissionColor", Color.black);
						}
				}
				invinc = false;
			}
		}
		
		if(invinc_melee && invinc_melee_timer > 0){
			invinc_melee_timer -= Time.deltaTime;
			if(invinc_melee_timer <= 0){
				foreach(Renderer r in ren){
					if(r.gameObject.tag != "SpinEffect") r.enabled = true;
					else if(r.gameObject.tag != "wumpa") r.enabled = false;
					foreach(Material mat in r.materials){
							mat.SetColor("_EmissionColor", Color.black);
						}
				}
				
			invinc_melee = false;
			}
		}
		
		
		}
		
		// A remote player's character only mirrors its attack or idle state and animation, and
		// skips timers and input.
		GameObject gman = GameObject.Find("game_manager");
		if(gman && !isLocal && playerUsing != gman.GetComponent<round_behaviour>().thisPlayer){
			if(attacking) _characterState = CharacterState.Attacking;
			else _characterState = CharacterState.Idle;
			Animate();
			return;
		}
		
		if(attacking){
			_characterState = CharacterState.Attacking;
			Animate();
			if(attack_timer > 0){
				attack_timer -= Time.deltaTime;
			}else{
				StopAttacking();
			}
			}
			
			// When the gradual cooldown reaches zero, attack_cooldown_mode falls back to 0.
			if(attack_cooldown > 0f){
				attack_cooldown -= Time.deltaTime;
			}
			if(attack_cooldown_gradual > 0f){
				attack_cooldown_gradual -= Time.deltaTime;
			}else{
				attack_cooldown_mode = 0;
			}
		
		if(isAI && signal_x && isControllable){
			taunting = false;
			if(attacking){
				StopAttacking();
			}
			// Records the jump request time and state. No vertical motion is applied here.
			lastJumpButtonTime = Time.time;
			_characterState = CharacterState.Jumping;
		}
		 
		 //new rave movement
		Update_Movement();
		Animate();
		
		// While stunned, control returns when idle_timer crosses zero. The early return also
		// blocks attack and taunt input for the whole stun.
		if(!isControllable){
			if(idle_timer > 0f){
				idle_timer -= Time.deltaTime;
				if(idle_timer <= 0f){
					taunting = false;
					idle_timer = 0f;
					isControllable = true;
					lockRot = false;
				}
			}
			return;
		}
		
		if(attacking){
			// do a precaution damage step here each time.
			Collider[] spott = Physics.OverlapSphere(transform.position, 3);
			
			for(int s = 0; s < spott.Length; s++){
				if(spott[s].gameObject.tag == "Player" && spott[s].gameObject != this.gameObject ){
					MeleeDamage(spott[s].gameObject);
				}
			}
		}
				
		// && binds tighter than ||, so this fires on either a human button press or the AI attack
		// signal.
		if(!isAI && Input.GetButtonDown("attack" + playerUsing) || isAI && signal_attack){
			if(isControllable && !dancing == true){
				if(powerup_active || isRipperRoo){
					if(powerup_type == "powerup_rocket(Clone)" || isRipperRoo){
						// If the powerup child is gone, the state is cleared and the attack ends.
						if(!transform.Find(powerup_type)){ 
						Kill_Powerup();
						return;
						}
						GameObject bazooka = transform.Find(powerup_type).gameObject;
						bazooka.GetComponent<powerup_pickup>().rocketType = raveManager.arenaType;
						bazooka.GetComponent<powerup_pickup>().pogoCheck = true;
						float vert = 0f;
						float horiz = 0f;
						
						if(!isAI){
							// A non-zero d-pad value takes priority over the analog stick.
							if(Input.GetAxisRaw("Vertical_dpad" + playerUsing) == 0) vert = Input.GetAxisRaw("Vertical" + playerUsing);
							else vert = Input.GetAxisRaw("Vertical_dpad" + playerUsing);      
							if(Input.GetAxisRaw("Horizontal_dpad" + playerUsing) == 0) horiz = Input.GetAxisRaw("Horizontal" + playerUsing);
							else horiz = Input.GetAxisRaw("Horizontal_dpad" + playerUsing);                                                      
						}else{
							vert = signal_vertical;
							horiz = signal_horizontal;
						}
						//directions for rockets:
						int dir = -1;
						// Vertical wins over horizontal: positive vertical gives 0, negative
						// vertical 2, positive horizontal 1, negative horizontal 3, and no input
						// -1.
						if(vert > 0) dir = 0;
						else if(vert < 0) dir = 2;
						else if(horiz > 0) dir = 1;
						else if(horiz < 0) dir = 3;
						
						bazooka.GetComponent<powerup_pickup>().Deploy_Rockets(playerUsing, dir);
						// Ripper Roo keeps firing whatever its ammo count.
						if(!isRipperRoo){ if(bazooka.GetComponent<powerup_pickup>().ammo <= 0) Kill_Powerup(); }
						return;
					} 
					else if(powerup_type == "powerup_ring(Clone)"){
						GameObject ring = transform.Find(powerup_type).gameObject;
						ring.GetComponent<powerup_pickup>().Deploy_Ring(playerUsing, false,false,false,false);
						Kill_Powerup();
						return;
					}
				}
			}
		}
		
		if(!isAI && Input.GetButtonDown("taunt" + playerUsing) || isAI && signal_taunt){
			if(isControllable && !dancing == true){
				taunting = true;
				// During the taunt, DamagePlayer still accepts hits, which cut the taunt short.
				idle_timer = 1f; //burst time - replicates playing animation for taunt
				isControllable = false;
			
				if(tauntSound.Length != 0){
					int tauntId = Random.Range(0,tauntSound.Length);
					voice.clip = tauntSound[tauntId];
					voice.Play();
				}
			}
		}
	}
	
	
	public bool isBoosting;
	
	
	void OnControllerColliderHit(ControllerColliderHit hit) {
		
		
		if(isRipperRoo) return;
		
		GameObject go = hit.collider.gameObject;
		Rigidbody hitRigidbody = hit.collider.attachedRigidbody;
		
		
		// The death plane hides all meshes and sets dying. With death_timer still at -1, the next
		// Update kills the player at once.
		if(go.name == "Death_plane"){
			int dp_count = 0;
			GetComponent<CharacterController>().enabled = false; 
			foreach(SkinnedMeshRenderer skinmesh in GetComponentsInChildren<SkinnedMeshRenderer>()){
                dp_count ++;
				skinmesh.enabled = false;
			}
			foreach(MeshRenderer Mmesh in GetComponentsInChildren<MeshRenderer>()){
				dp_count ++;
				Mmesh.enabled = false;
			}
			dying = true;
			return;
		}
		
		// Only loose pickups count. Objects already parented, such as one held by another player,
		// and the named wumpa clones are excluded.
		if(go.tag == "wumpa" && go.name != "wumpa(Clone)" && go.name != "powerup_wumpa(Clone)" && !go.transform.parent){
			Powerup_Pickup(go);
		}
		
			// Any contact except the ring visual detaches the character from its parent.
			if(transform.parent && go.name != "ring_visual"){
				transform.parent = null;
			}
		
		if(go.tag == "crate" && explFixer == false){
			go.GetComponent<crate_powerup>().Explode(go.transform.position);
			explFixer = true;
		}
		else if(go.tag == "trigger1" && explFixer == false){ //activates arcade trigger
			explFixer = true;
			Destroy(go);
		}
		else if(go.tag == "trigger2" && explFixer == false){ //activates arcade trigger and timer freeze
			// Only human players freeze the arcade timer, by the crate's TT_value.
			if(!isAI){
			GameObject arcTimer = GameObject.Find("gui_arcade_timer");
			arcTimer.GetComponent<arc_timer>().FreezeTimer(go.GetComponent<crate_powerup>().TT_value);
			}
			go.GetComponent<crate_powerup>().Explode(go.transform.position);
			explFixer = true;
		}
	}
	
	/// <summary>
	/// Reset at the start of each Update and set by any crate or trigger contact, which limits
	/// these effects to one per frame.
	/// </summary>
	public bool explFixer;
	
	/// <summary>
	/// Same pickup, crate and trigger1 handling as OnControllerColliderHit, but without the death
	/// plane or trigger2 cases.
	/// </summary>
	void OnCollisionEnter(Collision col){
		
		
		if(isRipperRoo) return;
		GameObject go = col.gameObject;
			if(go.tag == "wumpa" && go.name != "wumpa(Clone)" && go.name != "powerup_wumpa(Clone)" && !go.transform.parent){
					Powerup_Pickup(go);
			}
			else if(go.tag == "crate" && explFixer == false){
			go.GetComponent<crate_powerup>().Explode(go.transform.position);
			explFixer = true;
			}
			else if(go.tag == "trigger1" && explFixer == false){ //activates arcade trigger
			explFixer = true;
			Destroy(go);
			}
	}
	
	
	void OnTriggerEnter(Collider col){
		
		
		if(isRipperRoo) return;
		GameObject go = col.gameObject;
		if(go.tag == "wumpa" && go.name != "wumpa(Clone)" && go.name != "powerup_wumpa(Clone)" && !go.transform.parent){
			Powerup_Pickup(go);
			}
			else if(go.tag == "crate" && explFixer == false){
			go.GetComponent<crate_powerup>().Explode(go.transform.position);
			explFixer = true;
			}
			else if(go.tag == "trigger1" && explFixer == false){ //activates arcade trigger
			explFixer = true;
			Destroy(go);
			}
	}
	
	
	/// <summary>
	/// The powerup is parented 8 units above the character. An earlier powerup is removed first, so
	/// there is only one at a time.
	/// </summary>
	public void Powerup_Pickup(GameObject powerup){
		if(powerup_active) Kill_Powerup();
		
		if(powerup.GetComponent<powerup_pickup>()) powerup.GetComponent<powerup_pickup>().PickedUp();
		powerup.transform.position = new Vector3(transform.position.x, transform.position.y+8, transform.position.z);
		
		powerup.transform.parent = transform;
		
		powerup_active = true;
		
		string powerup_type_name = powerup.name;
		powerup_type = powerup_type_name;
		
		// Durations are in seconds. Types not listed here leave powerup_timer unchanged.
		if(powerup_type_name == "powerup_shoes(Clone)"){
			//if char has this parented:
			if(transform.parent){
			transform.parent = null;
			}
			Item_PositiveResponse();
			powerup_timer =  8; //seconds
		}else if(powerup_type_name == "powerup_slomo(Clone)"){
			Item_NegativeResponse();
			powerup_timer =  10; //seconds
		}else if(powerup_type_name == "powerup_weight(Clone)"){
			Item_NegativeResponse();
			powerup_timer =  8; //seconds
		}else if(powerup_type_name == "powerup_aku(Clone)"){
			Item_PositiveResponse();
			powerup_timer =  6; //seconds
		}else if(powerup_type_name == "powerup_glove(Clone)"){
			Item_PositiveResponse();
			powerup_timer =  8; //seconds
		}else if(powerup_type_name == "powerup_hoover(Clone)"){
			Item_PositiveResponse();
			powerup_timer =  10; //seconds
		}else if(powerup_type_name == "powerup_ring(Clone)" || powerup_type_name == "powerup_rocket(Clone)"){
			//no timer for ammo powerups, reset ammo due to respawning of object
			powerup.GetComponent<powerup_pickup>().ammo = 1; //whether or not ap weapons or not, pick up weapons gives 1 ammo
			powerup.GetComponent<powerup_pickup>().quadRocket = true;
			Item_PositiveResponse();
		}else if(powerup_type_name == "padlock(Clone)"){
			Item_PositiveResponse();
			powerup_timer =  10; //seconds
		}
		
	}
	public void Item_PositiveResponse(){
		if(goodItemSound.Length != 0){
			int tauntId = Random.Range(0,goodItemSound.Length);
			voice.clip = goodItemSound[tauntId];
			voice.Play();
		}
	}
	
	public void Item_NegativeResponse(){
		if(badItemSound.Length != 0){
			int tauntId = Random.Range(0,badItemSound.Length);
			voice.clip = badItemSound[tauntId];
			voice.Play();
		}
	}
	
	void AttackSound(){
        AudioSource aud = GetComponent<AudioSource>();
		aud.clip = attackSound;
        aud.volume = 0.3f*options_manager.sfxVolume*options_manager.masterVolume;
		aud.Play();
	}
	
	public void ScoreSound(){
            AudioSource aud = GetComponent<AudioSource>();
			aud.clip = scoreSound;
			aud.volume = 0.1f*options_manager.sfxVolume*options_manager.masterVolume;
			aud.Play();
	}
	
	/// <summary>
	/// Public wrapper. Negative amounts clamp Health at 0.
	/// </summary>
	public void Heal_Player(int amount){
		HealPlayer(amount);
	}
	
	void HealPlayer(int amount){
		Health = Health + amount;
		if(Health < 0) Health = 0;
	}
    
    /// <summary>
    /// Damage starts at 1 and doubles for Char 7; a glove multiplies it by 4, so it can reach 8.
    /// </summary>
    void MeleeDamage(GameObject player){
		int damage = 1;
		if(Char == 7) damage *= 2; //enigma always deals two dmg melee
		if(powerup_active && powerup_type == "powerup_glove(Clone)") damage *= 4;
		// Stealing moves one Health point only when the attacker has one and the target can be
		// hit, which is the same test DamagePlayer applies.
		if(scoreSteal && Health > 0 && (player.GetComponent<arena_rave_controller>().idle_timer <= 0 || player.GetComponent<arena_rave_controller>().taunting)) {
			Health --;
			player.GetComponent<arena_rave_controller>().Health++;
		}
			player.GetComponent<arena_rave_controller>().DamagePlayer(damage, transform.position, true);
		// The weight passes only if the target still has Health after the hit.
		if(player.GetComponent<arena_rave_controller>().Health > 0 && powerup_active && powerup_type == "powerup_weight(Clone)") PassWeight(player);
    }
    
    
	
	public void DamagePlayer(int damage, Vector3 source, bool isMelee){
		if(isRipperRoo) return;
		// While a stun runs, further hits are ignored, but a taunting target can still be hit.
		if(idle_timer > 0 && !taunting) return;
		
		int d = damage;
		Vector3 s = source;
		bool i = isMelee;
		DmgPlayer(d, s, i); 
	}
	
	void DmgPlayer(int damage,Vector3 source, bool isMelee){ 
		// Melee invincibility blocks only melee hits.
		if(isMelee && invinc_melee) return;
		if(!invinc && !winning && !dying){
			
		//in rave? not getting damaged when round_starting on
		GameObject game = GameObject.Find("round_manager_rave");
		// Returning here also skips the powerup loss below.
		if(game && game.GetComponent<round_manager_rave>().roundStarting) return;
			
		isControllable = false;
		// The stun lasts 1 second, or 2 with longStun.
		if(!longStun) idle_timer = 1;
		else idle_timer = 2;
		lockRot = false;
		
		taunting = false;
	
		// Turns to face the source on the horizontal plane, then rebuilds both direction vectors
		// from the new facing.
		transform.LookAt(new Vector3(source.x, transform.position.y, source.z));
		moveDirection = transform.TransformDirection(Vector3.forward);
		rotateDirection = transform.TransformDirection(Vector3.forward);
		attacking = false;
		attack_timer = 0f; 
		attack_cooldown = 0;
		attack_cooldown_gradual = 0;
		attack_cooldown_mode = 0;
		 
		took_damage = true;
		
		//play dmg sound always
		if(damagedSound.Length != 0){
			int dmgId = Random.Range(0,damagedSound.Length);
			voice.clip = damagedSound[dmgId];
			voice.Play();
		}
		
		}
		
		//stunned player loses powerups
		if(powerup_active){
			// Shoes, rocket, ring, glove and padlock are lost. Slomo, weight, aku and hoover stay.
			if(powerup_type == "powerup_shoes(Clone)" || powerup_type == "powerup_rocket(Clone)" || powerup_type == "powerup_ring(Clone)" || powerup_type == "powerup_glove(Clone)" || powerup_type == "padlock(Clone)"){
				Kill_Powerup();
			}
		}
		
	}
	
	/// <summary>
	/// Moves the weight object onto the target and copies its type and remaining timer, so the same
	/// countdown continues there. The target's own powerup is removed first.
	/// </summary>
	void PassWeight(GameObject target){
		Transform powerup = transform.Find(powerup_type);
		powerup.position = new Vector3(target.transform.position.x, target.transform.position.y+8, target.transform.position.z);
		powerup.parent = target.transform;
		powerup.gameObject.GetComponent<powerup_pickup>().Powerup_Passed();
		if(target.GetComponent<arena_rave_controller>().powerup_active) target.GetComponent<arena_rave_controller>().Kill_Powerup();
		target.GetComponent<arena_rave_controller>().powerup_active = true;
		target.GetComponent<arena_rave_controller>().powerup_type = powerup_type; 
		target.GetComponent<arena_rave_controller>().powerup_timer = powerup_timer;
		target.GetComponent<arena_rave_controller>().Item_NegativeResponse();
		//kill on self:
		powerup_active = false;
		powerup_type = "";
		powerup_timer = -1;
		
	}
	
	/// <summary>
	/// Finds the child by powerup_type. Local games use Destroy, otherwise it is destroyed over the
	/// network through its NetworkView.
	/// </summary>
	private void Kill_Powerup(){
		powerup_active = false;
		Transform powerup = transform.Find(powerup_type);
		if(isLocal) Destroy(powerup.gameObject);
		else Network.Destroy(powerup.gameObject.GetComponent<NetworkView>().viewID);
		
		powerup_type = "";
		powerup_timer = -1;
	}
	
	
	
	/// <summary>
	/// Only local instances reset and die here.
	/// </summary>
	public void KillPlayer() {
		if(!isLocal){
		}else{
		Reset();
		KillHim();
			}
	}
	
	/// <summary>
	/// Spawns the angel facing yaw 180 at the current position before destroying this object.
	/// </summary>
	void KillHim(){
		Quaternion faceAngel = Quaternion.Euler (0, 180, 0);
		Instantiate(angelPrefab, transform.position, faceAngel);
        Destroy(gameObject); 
	}
	
	
	public void Win_Sound(){
		Win_Sound1();
	}
	
	void Win_Sound1(){
		if(winSound.Length != 0){
			int winId = Random.Range(0, winSound.Length);
			voice.clip = winSound[winId];
			voice.Play();
		}
	}
    
    /// <summary>
    /// Each call halves gravity and doubles jump height, so repeated calls compound.
    /// </summary>
    public void LowGravSetup(){
        gravity = gravity/2;
        jumpHeight = jumpHeight*2;
    }
    
    /// <summary>
    /// Re-enables the AI component after the given delay in seconds.
    /// </summary>
    public void Remote_AI_Delay(float time){
        Invoke("AI_Enable", time);
    }
	void AI_Enable(){
		GetComponent<arena_rave_ai>().enabled = true;
	}
	/// <summary>
	/// Cancels any stun or taunt and any attack, then records the jump request.
	/// </summary>
	public void BeginJump(){
		taunting = false;
		if(!isControllable){;
			idle_timer = 0f;
			isControllable = true;
		}
		if(attacking){
			StopAttacking();
		}
		lastJumpButtonTime = Time.time;
		_characterState = CharacterState.Jumping;
	}
	
    float GetSpeed () {
		return moveSpeed;
	}
	
	bool IsJumping () {
		return jumping;
	}
	
	bool IsGrounded () {
		return (collisionFlags & CollisionFlags.CollidedBelow) != 0;
	}
	
	Vector3 GetDirection () {
		return moveDirection;
	}
	
	bool IsMovingBackwards () {
		return movingBack;
	}
	
	float GetLockCameraTimer () {
		return lockCameraTimer;
	}
	
	bool HasJumpReachedApex () {
		return jumpingReachedApex;
	}
	
	/// <summary>
	/// True within 0.25 seconds of lastGroundedTime.
	/// </summary>
	bool IsGroundedWithTimeout () {
		return lastGroundedTime + groundedTimeout > Time.time;
	}
	
	/// <summary>
	/// Clears per-round combat, signal and movement state, and resets the AI component too. Health,
	/// dying and isControllable are left unchanged.
	/// </summary>
	public void Reset () {
		if(powerup_active) Kill_Powerup();
		
        invinc = false;
        attacking = false;
        idle_timer = 0f;
		attack_timer = 0f;
		attack_cooldown = 0;
		attack_cooldown_gradual = 0;
		attack_cooldown_mode = 0;
		invinc_timer = 0;
		jumping = false;
		winning = false;
		hitSource = Vector3.zero;
		taunting = false;
		
		invinc_melee = false;
		invinc_melee_timer = 0;
		
		
		GetComponent<arena_rave_ai>().Reset();
		
		lockRot = false;
		
		signal_horizontal = 0f;
		signal_vertical = 0f;
		signal_x = false;
		signal_attack = false;
		signal_taunt = false;
		signal_o = false;
		
		isMoving = false;
		isBoosting = false;
		moveTimer = 0f;
		isGoingUp = true;
		movementTarget = Vector3.zero;
		boostCombo = 0;
		boostSpeed = 2f;
		boostDir = -1;
		boostReset = false;
		explFixer = false;
	}
	
    public void InstantStop(){
		moveSpeed = 0;
	}
	
    
	/// <summary>
	/// Restores control with zero speed. The next Update_Movement call recomputes moveSpeed.
	/// </summary>
	public void GainControl(){
		moveSpeed = 0f;
        isControllable = true;
	}
	
	
}
