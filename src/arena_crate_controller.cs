/*
 * Drives one arena fighter through a CharacterController. It reads per-player input axes or, for
 * AI, the signal_ fields, then moves and turns the body, picks animation clips and runs the
 * fighter's actions: crate pickup and throw, spin or forward strikes, an extending punch, mallet
 * windup and slam, block and taunt. Update is the hub. It ticks shared timers, with idle_timer
 * holding control off while isControllable is false, and it returns early for dying, winning,
 * slamming or locked-out states. Damage arrives through DamagePlayer, MeleeDamage and collision
 * contact, and death ends in KillPlayer, which resets and destroys local instances.
 */
using UnityEngine;

[RequireComponent (typeof(CharacterController))]
public class arena_crate_controller : MonoBehaviour {
	
	
	// Does this script currently respond to input?
	public bool isControllable = true;
	public AnimationClip idleAnimation;
	public AnimationClip walkAnimation;
	public AnimationClip runAnimation;
	public AnimationClip jumpPoseAnimation;
	public AnimationClip landAnimation;
	public AnimationClip attackAnimation;
	public AnimationClip winAnimation;
	public AnimationClip tauntAnimation;
	public AnimationClip damagedAnimation;
	public AnimationClip deadAnimation;
	public AnimationClip pickup_idleAnimation;
	public AnimationClip pickup_walkAnimation;
	public AnimationClip pickup_throwAnimation;
	public AnimationClip mallet_windupAnimation;
	public AnimationClip mallet_slamAnimation;
	public AnimationClip shootFistAnimation;
	public AudioSource voice;
	public GameObject malletPrefab;
	public GameObject shieldPrefab;
	public GameObject angelPrefab;
	public Transform bone_hands;
    public Transform bone_hand_alt;
    public Transform cosmetic_bone;
    private GameObject cosmetic;
    public GameObject pulsePrefab;
	/// <summary>
	/// Holds the name of the powerup object parented under this fighter.
	/// transform.Find(powerup_type) locates that child again to expire, pass or destroy it, and
	/// string comparisons against clone names select each effect. Empty means no powerup.
	/// </summary>
	public string powerup_type = string.Empty;
	/// <summary>
	/// -1 means no countdown. Update only decrements it while it is positive and powerup_active is
	/// set. Ring and rocket pickups get no timer in Powerup_Pickup, so they end through use or
	/// damage instead.
	/// </summary>
	public float powerup_timer = -1f;
	/// <summary>
	/// Set to 1 or 2 seconds, or to the fall clip's length, when dying starts. The dying branch of
	/// Update calls KillPlayer once it reaches zero.
	/// </summary>
	public float death_timer = -1f;
	/// <summary>
	/// HealPlayer clamps this to 0..maxHealth. Mallet slams and score-steal modes also add to it
	/// and subtract from it. Reaching zero starts dying unless ignoreDeath is set.
	/// </summary>
	public float Health;
	public float walkMaxAnimationSpeed = 0.75f;
	public float jumpAnimationSpeed = 1.15f;
	public float landAnimationSpeed = 0.5f;
	/// <summary>
	/// Target horizontal speed while walking. carrySpeed replaces it while carrying a crate or
	/// winding up a mallet, before the powerup multipliers apply.
	/// </summary>
	private float walkSpeed = 12f;
	private float carrySpeed = 8f;
	public int Costume;
	/// <summary>
	/// Indexes the per-character socket and taunt tables, which have 13 entries, so it must stay
	/// within 0..12. Awake rerolls 12 into another value.
	/// </summary>
	public int Char = 1;
	public AudioClip jumpSound;
	public AudioClip attackSound;
	public AudioClip[] damagedSound;
	public AudioClip[] fallSound;
	public AudioClip[] tauntSound;
	public AudioClip[] winSound;
	public AudioClip pickupSound;
	public AudioClip throwSound;
	public AudioClip[] goodItemSound;
	public AudioClip[] badItemSound;
	public AudioClip[] spawnModeSound;
	public AudioClip slamSound;
	public AudioClip windupSound;
	public AudioClip slammingSound;
	public AudioClip mushHitSound;
	public AudioClip mushHitGoldSound;
	public AudioClip powerSlamSound;
	public AudioClip superPowerSlamSound;
	/// <summary>
	/// Appended to input axis and button names, as in "Jump" + playerUsing, and used to index
	/// options_manager.playerColors and to delay the lab-guy spawn line.
	/// </summary>
	public int playerUsing;
	public bool isLocal = true;
	public bool isAI;
	public bool throwAllowed = true;
	public bool nitroPickupAllowed;
	public bool jumpAllowed = true;
	public bool attackAllowed = true;
	public bool blockingAllowed = true;
	public bool ignoreDeath;
	public bool icePhysics;
	private float iceFalloff;
	public bool iceExtended;
	public bool instaExplosionDeath;
	public bool scoreSteal;
	public bool longStun;
	public bool noBlink;
	public bool superFast;
	public Vector3 spawn;
	public Quaternion spawnrot;
	public float inAirControlAcceleration = 3f;
	
	/// <summary>
	/// Together with gravity this gives the launch speed sqrt(2 * jumpHeight * gravity). See
	/// CalculateJumpVerticalSpeed for the numbers.
	/// </summary>
	private float jumpHeight = 4f;
	public float gravity = 80f;
	
	private float speedSmoothing = 10f;
	public float rotateSpeed = 500f;
	public int AttackForce;
	public float maxHealth = 10f;
		
	public bool canJump = true;
	
	/// <summary>
	/// jumpRepeatTime is the minimum gap between launches. jumpTimeout is how long a press stays
	/// buffered before landing. groundedTimeout is only read by IsGroundedWithTimeout.
	/// </summary>
	private float jumpRepeatTime = 0.05f;
	private float jumpTimeout = 0.1f;
	private float groundedTimeout = 0.25f;
	
	private float lockCameraTimer = 0.0f;
	
	// The current move direction in x-z
	private Vector3 moveDirection = Vector3.zero;
	private Vector3 rotateDirection = Vector3.zero; //solely used for ice physics
	// The current vertical speed
	private float verticalSpeed = 0.0f;
	// The current x-z move speed
	private float moveSpeed = 0.0f;
	
	// The last collision flags returned from controller.Move
	private CollisionFlags collisionFlags; 
	
	// Are we jumping? (Initiated with jump button and not grounded yet)
	private bool jumping= false;
	private bool jumpingReachedApex = false;
	
	// Are we moving backwards
	private bool movingBack = false;
	// When did the user start to press the jump button
	private float lastJumpButtonTime = -10f;
	// When did we land after jumping?
	private float lastJumpTime = -1f;
	
	// The current velocity picked up while in the air
	private Vector3 inAirVelocity = Vector3.zero;
	
	private float lastGroundedTime = 0.0f;
	
	//Arena game-crate related variables
	public bool grabbing = false;
	public bool winning = false;
	public GameObject held_object;
	private GameObject mallet;
	private GameObject shield;
	/// <summary>
	/// Length of the current lockout while isControllable is false. When it counts down to zero,
	/// Update restores control and clears the throw, taunt, block and alt-attack flags. It also
	/// gates the stun animation and the knockback slide.
	/// </summary>
	private float idle_timer = -1f;
	private float attack_timer = -1f;
	/// <summary>
	/// attack_cooldown blocks new attacks until it runs out. attack_cooldown_gradual measures the
	/// gap since the last attack and, when it expires, resets attack_cooldown_mode, the 0..3 step
	/// that lengthens each cooldown.
	/// </summary>
	private float attack_cooldown = -1f;
	private float attack_cooldown_gradual = -1f;
	private int attack_cooldown_mode;
	public bool attacking = false;
	public bool invinc = false;
	private float invinc_timer = -1f;
	private bool invinc_melee = false;
	private float invinc_melee_timer = -1f;
	private float carry_timer = -1f;
	private float throw_timer = -1f;
	/// <summary>
	/// Per-frame knockback displacement set by DmgPlayer. Update feeds it to controller.Move while
	/// the fighter is invincible and locked out.
	/// </summary>
	private Vector3 hitSource;
	private bool throwing = false;
	private bool taunting = false;
	public bool starting = false;
	/// <summary>
	/// AI counterparts of the vertical and horizontal axes and of the jump, interact, attack and
	/// taunt buttons. They are read only when isAI is set.
	/// </summary>
	public float signal_vertical;
	public float signal_horizontal;
	public bool signal_x;
	public bool signal_o;
	public bool signal_attack;
	public bool signal_taunt;
	Animation _animation;
	
	public CharacterState _characterState;
	public bool took_damage = false;
	public bool powerup_active = false;
	public bool dying;
    public bool fallen;
    /// <summary>
    /// Cleared at the start of every Update and set by OnControllerColliderHit.
    /// </summary>
    private bool conv_fixer;
    public bool isAsh;
    public bool isPapu;
    public bool isMash;
    public bool isDing;
    public bool isKnight;
    /// <summary>
    /// Mallet state. windingUp counts windingTimer down from 0.3 s. Releasing starts slamming,
    /// which counts slamTimer down to the hit. powerSlam records whether the windup was held to the
    /// end.
    /// </summary>
    private bool windingUp;
    private float windingTimer;
    private bool slamming;
    private float slamTimer;
    private bool powerSlam;
    /// <summary>
    /// Consecutive knight power-slam hits on players, capped at 5. It is reset by a slam that hits
    /// no crate or player and by any damage taken.
    /// </summary>
    public int hitCombo;
    private bool blocking;
    public bool medalMode;
    public bool relicMode;
    private bool lockRot;
	private bool speedMod;
    public bool block_horizontal;
    public bool punching;
    public GameObject fist;
    public GameObject arm_extension;
    private float punch_timer;
    /// <summary>
    /// Stage of the extending punch driven in Update: 1 extends, 2 retracts, 3 hides, 4 resets.
    /// punch_timer is the time left in the current stage.
    /// </summary>
    private int punch_mode;
    public bool isLabguy;
    public bool alt_attack_active;
    public bool spawned_box;
    public round_behaviour round_manager;
    public round_manager_royale royale_manager;
    public game_manager_boss boss_manager;
    private AudioSource aud;
	
	void Awake () {
		// The recorded spawn position is reused later as the target height for the dying and
		// winning slides.
		_characterState = CharacterState.Idle;
		spawn = transform.position;
		spawnrot = transform.rotation;
		moveDirection = transform.TransformDirection(Vector3.forward);
		rotateDirection = transform.TransformDirection(Vector3.forward);
		Health = maxHealth;
		_animation = GetComponent<Animation>();
		// Without an idle clip the Animation component is dropped. Every animation call in this
		// class is guarded by if(_animation), so such a fighter simply plays nothing.
		if (!idleAnimation) {
			_animation = null;
		}
        aud = GetComponent<AudioSource>();
        // Volumes are a base factor times the option sliders: 0.3 by default, 0.9 for Char 11
        // except Costume 3, and 0.5 for Char 12, which also gets a random pitch per instance.
        aud.volume = 0.3f * options_manager.sfxVolume * options_manager.masterVolume;
        voice.volume = 0.3f * options_manager.voiceVolume * options_manager.masterVolume;
        if(Char == 11 && Costume != 3)
        {
            voice.volume = 0.9f * options_manager.voiceVolume * options_manager.masterVolume;
        }
		if(Char == 12)
		{
			voice.volume = 0.5f * options_manager.voiceVolume * options_manager.masterVolume;
			if(Costume != 2)
			{
				voice.pitch *= Random.Range(0.9f,1.1f);
			}
			else
			{
				voice.pitch *= Random.Range(1.2f,1.3f);
			}
		}
        // Char 0 keeps whatever clip arrays were assigned in the inspector. Any other value has
        // char_info fill them by character and costume.
        if(Char > 0)
        {
            char_info.LoadVoices(ref damagedSound, char_info.snd_id.dmg, Char, Costume);
            char_info.LoadVoices(ref tauntSound, char_info.snd_id.taunt, Char, Costume);
            char_info.LoadVoices(ref winSound, char_info.snd_id.win, Char, Costume);
            char_info.LoadVoices(ref fallSound, char_info.snd_id.fall, Char, Costume);
            char_info.LoadVoices(ref goodItemSound, char_info.snd_id.good, Char, Costume);
            char_info.LoadVoices(ref badItemSound, char_info.snd_id.bad, Char, Costume);
            char_info.LoadVoices(ref spawnModeSound, char_info.snd_id.mode, Char, Costume);
        }
		// Socket tables are indexed by Char. An empty name means the root transform is used
		// instead of a bone. These lookups run before the Char 12 reroll further down, so a Char
		// 12 fighter still gets its own bone names.
		string[] sock_r = new string[]{string.Empty,"Bip001 R Forearm","Bip001 R Hand","Bip001 R Forearm","Bip001 R Hand","Bip001 R Hand",string.Empty,string.Empty,"RH2",string.Empty,string.Empty,"RH2_1","RH3"};
		if(sock_r[Char] != string.Empty)
		{
			bone_hands = FindDeepChild(transform, sock_r[Char]);
		}
		else
		{
			bone_hands = transform;
		}
		string[] sock_l = new string[]{string.Empty,"Bip001 L Forearm","Bip001 L Hand","Bip001 L Forearm","Bip001 L Hand","Bip001 L Hand",string.Empty,string.Empty,"LH2",string.Empty,string.Empty,"LH2_1","LH3"};
		if(sock_l[Char] != string.Empty)
		{
			bone_hand_alt = FindDeepChild(transform, sock_l[Char]);
		}
		else
		{
			bone_hand_alt = transform;
		}
        string[] sock_c = new string[] { string.Empty, "Bip001 Head", "Bip001 Head", "Bip001 Head", "Bip001 Head", "Bip001 Head", "Bip001 Head", "Head", "HD2", string.Empty, string.Empty, "HD2_1", "HD2" };
        if (sock_c[Char] != string.Empty)
        {
            cosmetic_bone = FindDeepChild(transform, sock_c[Char]);
        }
        else
        {
            cosmetic_bone = transform;
        }
        // Only the first inventory item equipped for this character is instantiated, because of
        // the break, and it is placed on cosmetic_bone with per-costume offset, rotation and
        // scale. equipped and prefab are indexed by Char - 1.
        if (GameObject.Find("gamemode_manager"))
        {
			gamemodes gm = GameObject.Find("gamemode_manager").GetComponent<gamemodes>();
			for (int k=0;k<item_info.inventory.Count;k++)
			{
				if(item_info.inventory[k].equipped[Char-1])
				{
					int ID = item_info.inventory[k].ID;
					cosmetic = (GameObject)Instantiate(gm.Cosmetics[ID].prefab[Char-1], cosmetic_bone);
					Vector3 pos = gm.Cosmetics[ID].transform[Char-1].offset[Costume];
					Quaternion rot = Quaternion.Euler(gm.Cosmetics[ID].transform[Char-1].rot[Costume]);
					Vector3 scale = gm.Cosmetics[ID].transform[Char-1].scale[Costume];
					cosmetic.transform.localRotation = rot;
					cosmetic.transform.localPosition = pos;
					cosmetic.transform.localScale = scale;
					break;
				}
			}
        }
		// Char 12 turns into a random other character for the rest of its life, although winning
		// sets it back to 12. Integer Random.Range excludes the maximum, so it rolls 1..10, or
		// 1..11 once unlocked. AttackForce is set for the rolled value, and 7 and 8 keep their
		// inspector value.
		if(Char == 12)
		{
			isLabguy = true;
			Char = Random.Range(1,11);
			if(options_manager.secretChar_1_unlocked == true)
			{
				Char = Random.Range(1,12);
			}
			//AttackForce
			if(Char == 1 || Char == 3)
			{
			AttackForce = 3200;
			}
			else if(Char == 2 || Char == 6)
			{
			AttackForce = 2800;
			}
			else if(Char == 4 || Char == 9)
			{
			AttackForce = 3200;
			}
			else if(Char == 5 || Char == 10)
			{
			AttackForce = 2600;
			}
			else if(Char == 11)
			{
			AttackForce = 3000;
			}
		}
	}
	
	/// <summary>
	/// Plays the spawn-mode line chosen by the rolled Char, with pairs of characters sharing an
	/// entry. Char 11 needs at least six clips in spawnModeSound. Only SetPlayer schedules this,
	/// and only for the lab-guy.
	/// </summary>
	void Mode_Sound()
	{
		if(spawnModeSound.Length > 0 && !winning && !dying)
		{
			if (Char == 1 || Char == 3)
			{
			voice.clip = spawnModeSound[0];
			}
			else if(Char == 2 || Char == 6)
			{
			voice.clip = spawnModeSound[1];
			}
			else if(Char == 4 || Char == 9)
			{
			voice.clip = spawnModeSound[2];
			}
			else if(Char == 5 || Char == 10)
			{
			voice.clip = spawnModeSound[3];
			}
			else if(Char == 7 || Char == 8)
			{
			voice.clip = spawnModeSound[4];
			}
            else if (Char == 11)
            {
                voice.clip = spawnModeSound[5];
            }
			voice.Play ();
		}
	}
	
	/// <summary>
	/// Switches the fighter into mallet mode. Death from Health is ignored, throwing is disabled
	/// and the mallet is attached at the hand bone's origin. isMash reroutes the attack button to
	/// windup and slam, and Animate to the pickup clips. SetShadows runs again so the new mallet
	/// renderers get outlines.
	/// </summary>
	public void Mallet_Setup()
	{
        ignoreDeath = true;
		throwAllowed = false;
		mallet = (GameObject)Instantiate(malletPrefab, transform.position, transform.rotation);
		mallet.transform.parent = bone_hands;
		mallet.transform.localPosition = Vector3.zero;
		mallet.transform.localRotation = Quaternion.Euler(0f,0f,0f);
		isMash = true;
		if(_animation)
		{
			_animation[pickup_idleAnimation.name].speed = 0.75f;
			_animation.Play(pickup_idleAnimation.name);
		}
		SetShadows ();
	}
	
	/// <summary>
	/// Same as Mallet_Setup, plus a shield on the off-hand bone, rotated 90 degrees about z, when
	/// blocking is allowed.
	/// </summary>
	public void Knight_Setup()
	{
        ignoreDeath = true;
		throwAllowed = false;
		mallet = (GameObject)Instantiate(malletPrefab, transform.position, transform.rotation);
		mallet.transform.parent = bone_hands;
		mallet.transform.localPosition = Vector3.zero;
		mallet.transform.localRotation = Quaternion.Euler(0f,0f,0f);
		if(blockingAllowed)
		{
			shield = (GameObject)Instantiate(shieldPrefab, transform.position, transform.rotation);
			shield.transform.parent = bone_hand_alt;
			shield.transform.localPosition = Vector3.zero;
			shield.transform.localRotation = Quaternion.Euler(0f,0f,90f);
		}
		isMash = true;
		if(_animation)
		{
			_animation[pickup_idleAnimation.name].speed = 0.75f;
			_animation.Play(pickup_idleAnimation.name);
		}
		SetShadows ();
	}
	
	/// <summary>
	/// Checks direct children with Transform.Find first, then searches depth-first through each
	/// child in order, returning the first match. Returns null when no descendant has that name.
	/// </summary>
	public static Transform FindDeepChild(Transform aParent, string aName)
	{
        Transform result = aParent.Find(aName);
        if (result != null)
        {
            return result;
        }
      
      foreach(Transform child in aParent)
      {
         result = FindDeepChild(child, aName);
         if (result != null)
         {
             return result;
         }
      }
     return null;
	}
	
	/// <summary>
	/// The lab-guy line is delayed by the player index in seconds. For example, player 3 speaks 3 s
	/// after spawning, so several lab-guys do not talk over each other. Human fighters switch their
	/// arena_crate_ai component off, so that component must exist.
	/// </summary>
	public void SetPlayer(int playa)
	{
		playerUsing = playa;
		SetShadows ();
		if(isLabguy)
		{
			Invoke ("Mode_Sound",playerUsing*1f);
		}
		if(!isAI)
		{
			gameObject.GetComponent<arena_crate_ai>().enabled = false;
		}
	}
	
	void UpdateMovement (Vector3 move) {
		CharacterController controller = GetComponent<CharacterController>();
		collisionFlags = controller.Move(move);
	}
	
	void UpdateRotation (Quaternion rot) {
		transform.rotation = rot;
	}
	
	/// <summary>
	/// Builds camera-relative input for this frame and updates moveDirection, rotateDirection,
	/// moveSpeed and the Walking state. It runs every frame the fighter gets this far, including
	/// during lockouts, so stored speed and direction keep following input.
	/// </summary>
	void UpdateSmoothedMovementDirection () {
	
		Transform cameraTransform = Camera.main.transform;
		bool grounded = IsGrounded();
		
		// Forward vector relative to the camera along the x-z plane	
		Vector3 forward = cameraTransform.TransformDirection(Vector3.forward);
		forward.y = 0;
		forward = forward.normalized;
	
		// Right vector relative to the camera
		// Always orthogonal to the forward vector
		Vector3 right = new Vector3(forward.z, 0, -forward.x);
	
		// A nonzero D-pad axis takes priority over the analog axis of the same name.
		float v = 0;
		float h = 0;
		if(!isAI)
		{
			if(Input.GetAxisRaw ("Vertical_dpad" + playerUsing) == 0)
			{
			v = Input.GetAxisRaw ("Vertical" + playerUsing);
			}
			else
			{
			v = Input.GetAxisRaw ("Vertical_dpad" + playerUsing);
			}
			if(Input.GetAxisRaw ("Horizontal_dpad" + playerUsing) == 0)
			{
			h = Input.GetAxisRaw ("Horizontal" + playerUsing);
			}
			else
			{
			h = Input.GetAxisRaw ("Horizontal_dpad" + playerUsing);
			}
		}
		else
		{
			v = signal_vertical;
			h = signal_horizontal;
		}
		if(block_horizontal)
		{
			h = 0;
		}
		// Are we moving backwards or looking backwards
		if (v < -0.2f)
			movingBack = true;
		else
			movingBack = false;
			
		// Target direction relative to the camera
		Vector3 targetDirection = h * right + v * forward;
		
		// With no input, moveDirection keeps its last value, so a standing fighter keeps facing
		// where it last moved.
		if (targetDirection != Vector3.zero)
		{
		// Below 90% of walkSpeed (10.8) on the ground, the heading snaps to the input. Faster,
		// airborne or on ice, it turns at rotateSpeed degrees per second instead.
		if (moveSpeed < walkSpeed * 0.9f && grounded && !icePhysics)
		{
			moveDirection = targetDirection.normalized;
		}
		else
		{
			// We smoothly rotate towards the target direction
            if (!icePhysics)
            {
                moveDirection = Vector3.RotateTowards(moveDirection, targetDirection, rotateSpeed * Mathf.Deg2Rad * Time.deltaTime, 1000);
            }
            else
            {
                // On ice, the facing (rotateDirection) turns at rotateSpeed while the travel
                // direction turns at only 500 degrees per second, or 250 for humans on extended
                // ice, so the body turns before its path does.
                float falloff_speed = 500;
                if (iceExtended && !isAI)
                {
                    falloff_speed = 250;
                }
                rotateDirection = Vector3.RotateTowards(rotateDirection, targetDirection, rotateSpeed * Mathf.Deg2Rad * Time.deltaTime, 1000);
                moveDirection = Vector3.RotateTowards(moveDirection, targetDirection, falloff_speed * Mathf.Deg2Rad * Time.deltaTime, 1000);

                rotateDirection = rotateDirection.normalized;
            }
			moveDirection = moveDirection.normalized;
		}
		}
		
		// Smooth the speed based on the current target direction
		float curSmooth = speedSmoothing * Time.deltaTime;
		
		// Choose target speed
		//* We want to support analog input but make sure you cant walk faster diagonally than just forward or sideways
		float targetSpeed = Mathf.Min(targetDirection.magnitude, 1f);
		// Animate later picks idle, walk or run from the actual velocity, so Walking here only
		// means the fighter is grounded and not attacking.
		if(grounded && !alt_attack_active  && !attacking && !punching)
		{
		_characterState = CharacterState.Walking;
		}
		
		// The multipliers stack. For example, walking with shoes and superFast gives 12 * 1.5 *
		// 1.5 = 27, and carrying under slomo gives 8 * 0.5 = 4.
		if(!grabbing && !windingUp)
		{
		targetSpeed *= walkSpeed;
		}
		else
		{
		targetSpeed *= carrySpeed;
		}
		if(powerup_type == "powerup_shoes(Clone)")
		{
		targetSpeed *= 1.5f;
		}
		if(superFast)
		{
		targetSpeed *= 1.5f;
		}
		if(powerup_type == "powerup_slomo(Clone)")
		{
		targetSpeed *= 0.5f;
		}
		if(speedMod)
		{
			targetSpeed *= 2f;
		}
        // Ice smoothing is ten times slower. At 60 fps, normal movement closes about 17% of the
        // speed gap per frame and ice about 1.7%.
        if(icePhysics)
        {
            curSmooth = 1f * Time.deltaTime;
        }
		moveSpeed = Mathf.Lerp(moveSpeed, targetSpeed, curSmooth);
	}
	
	/// <summary>
	/// Called after ApplyGravity each frame that reaches movement. A press buffered by BeginJump
	/// launches if the fighter touches ground within 0.1 s. For example, a press 0.08 s before
	/// landing still jumps.
	/// </summary>
	void ApplyJumping () {
		// Prevent jumping too fast after each other
		if (lastJumpTime + jumpRepeatTime > Time.time)
			return;
	
		// Jump
		// - Only when pressing the button down
		// - With a timeout so you can press the button slightly before landing		
		if (IsGrounded() && canJump && Time.time < lastJumpButtonTime + jumpTimeout) {
			verticalSpeed = CalculateJumpVerticalSpeed (jumpHeight);
			JumpSnd();
			// SendMessage reaches DidJump on this object, which pushes lastJumpButtonTime back to
			// -10 so one press launches only once.
			SendMessage("DidJump", SendMessageOptions.DontRequireReceiver);
		}
	}
	
	void JumpSnd()
	{
        aud.volume = 0.3f * options_manager.sfxVolume * options_manager.masterVolume;
        aud.clip = jumpSound;
		aud.Play();
	}
	
	/// <summary>
	/// Any attack is cut off when a jump starts. While airborne, gravity is applied twice per frame
	/// unless jump is held (humans) or signal_x is set (AI), so releasing early gives a shorter
	/// hop.
	/// </summary>
	void ApplyGravity () {
		if (jumping && attacking)
		{
			StopAttacking();
			_characterState = CharacterState.Jumping;
			Animate();
		}
		// The apex is detected the first frame vertical speed stops rising. Animate then switches
		// from the jump pose to the land clip.
		if (jumping && !jumpingReachedApex && verticalSpeed <= 0.0f) {
			jumpingReachedApex = true;
			SendMessage("DidJumpReachApex", SendMessageOptions.DontRequireReceiver);
		}
	
		if (IsGrounded())
			verticalSpeed = 0.0f;
		else
		{
			verticalSpeed -= gravity * Time.deltaTime;
			if(!isAI && !Input.GetButton ("Jump" + playerUsing) || isAI && !signal_x)
			{
				verticalSpeed -= gravity * Time.deltaTime;
			}
		}
	}
	
	/// <summary>
	/// With the defaults, sqrt(2 * 4 * 80) = sqrt(640), about 25.3 units per second upward.
	/// </summary>
	float CalculateJumpVerticalSpeed (float targetJumpHeight) {
		// From the jump height and gravity we deduce the upwards speed 
		// for the character to reach at the apex.
		return Mathf.Sqrt(2 * targetJumpHeight * gravity);
	}
	
	/// <summary>
	/// Jumping off detaches the fighter from anything it was parented to, such as a ring it was
	/// riding.
	/// </summary>
	void DidJump () {
		jumping = true;
		jumpingReachedApex = false;
		lastJumpTime = Time.time;
		lastJumpButtonTime = -10;
	
		_characterState = CharacterState.Jumping;
		if(transform.parent)
		{
			transform.parent = null;
		}
	}
	
	/// <summary>
	/// Hides the spin effect for Char 1 and 3 and returns to Idle. It leaves punching untouched,
	/// since the punch has its own sequence in Update.
	/// </summary>
	void StopAttacking()
	{
		attack_timer = 0f;
		attacking = false;
		Renderer[] rs = gameObject.GetComponentsInChildren<Renderer>();
		if(Char == 1 || Char == 3)
		{
			foreach (Renderer r in rs)
			{
				if(r.gameObject.tag == "SpinEffect")
				{
					r.enabled = false;
				}
			}
		}
		_characterState = CharacterState.Idle;
	}
	
	/// <summary>
	/// Chooses one clip by priority: jump pose or landing, then attack clips, then idle/walk/run
	/// when empty-handed, then pickup clips when carrying or holding the mallet, then mallet slam,
	/// then mallet windup. Every branch halves the clip speed under slomo.
	/// </summary>
	void Animate () {
		CharacterController controller = GetComponent<CharacterController>();
		if(_animation)
		{
			if(_characterState == CharacterState.Jumping) 
			{
			if(!jumpingReachedApex)
			{
				// ClampForever holds the last frame of the jump pose until the apex switches to
				// the land clip.
				_animation[jumpPoseAnimation.name].speed = 1.15f;
				if (powerup_active && powerup_type == "powerup_slomo(Clone)")
				{
				_animation[jumpPoseAnimation.name].speed *= 0.5f;
				}
				_animation[jumpPoseAnimation.name].wrapMode = WrapMode.ClampForever;
				_animation.CrossFade(jumpPoseAnimation.name);
			}
			else
			{
				_animation[landAnimation.name].speed = 0.5f;
				if (powerup_active && powerup_type == "powerup_slomo(Clone)")
				{
				_animation[landAnimation.name].speed *= 0.5f;
				}
				_animation[landAnimation.name].wrapMode = WrapMode.ClampForever;
				_animation.CrossFade(landAnimation.name);
			}
			}
			else if(_characterState == CharacterState.Attacking)
			{
				// Empty-handed fighters loop the attack clip, with PingPong for Char 2 and 6 and a
				// slower 0.8 speed for Char 4. The punch and the Char 11 alt attack use the
				// shoot-fist clip instead.
				if(!isMash)
				{
					if(!punching && !alt_attack_active)
					{
					_animation[attackAnimation.name].wrapMode = WrapMode.Loop;
						if(Char == 2 || Char == 6)
						{
							_animation[attackAnimation.name].wrapMode = WrapMode.PingPong;
						}
						if(Char == 4)
						{
							_animation[attackAnimation.name].speed = 0.8f;
						}
					_animation.Play(attackAnimation.name);
					}
					else
					{
					_animation.Play(shootFistAnimation.name);
					}
				}
				else
				{
					// In mallet mode the throw clip stands in for the swing, with speed and wrap
					// set per character. Other characters keep whatever settings it last had.
					if(Char == 1 || Char == 3)
					{
						_animation[pickup_throwAnimation.name].speed = 1f;
					_animation[pickup_throwAnimation.name].wrapMode = WrapMode.PingPong;
					}
					else if(Char == 2 || Char == 6)
					{
						_animation[pickup_throwAnimation.name].speed = 0.4f;
					_animation[pickup_throwAnimation.name].wrapMode = WrapMode.ClampForever;
					}
					else if(Char == 4)
					{
						_animation[pickup_throwAnimation.name].speed = 0.8f;
					_animation[pickup_throwAnimation.name].wrapMode = WrapMode.ClampForever;
					}
					else if(Char == 5)
					{
						_animation[pickup_throwAnimation.name].speed = 1.4f;
					_animation[pickup_throwAnimation.name].wrapMode = WrapMode.ClampForever;
					}
					if (powerup_active && powerup_type == "powerup_slomo(Clone)")
					{
					_animation[pickup_throwAnimation.name].speed *= 0.5f;
					}
					_animation.CrossFade(pickup_throwAnimation.name);
				}
			}
			else if(!grabbing && !isMash)
			{
				// sqrMagnitude under 0.1 means a speed below about 0.32 units per second.
				if(controller.velocity.sqrMagnitude < 0.1f) 
				{
				_animation[idleAnimation.name].speed = 0.6f;
					if (powerup_active && powerup_type == "powerup_slomo(Clone)")
					{
					_animation[idleAnimation.name].speed *= 0.5f;
					}
				_animation.CrossFade(idleAnimation.name);
				}
				else 
				{
					if(_characterState == CharacterState.Walking)
					{
						// Under 0.7 the walk clip plays at the velocity clamped to 0.3. At or
						// above it the run clip is clamped to 0.6. For example, walking at 12
						// units per second plays the run clip at 0.6, or 0.3 under slomo.
						if(controller.velocity.magnitude < 0.7f)
						{
							_animation[walkAnimation.name].speed = Mathf.Clamp(controller.velocity.magnitude, 0f, 0.3f);
							_animation[walkAnimation.name].wrapMode = WrapMode.Loop;
							if (powerup_active && powerup_type == "powerup_slomo(Clone)")
							{
								_animation[walkAnimation.name].speed *= 0.5f;
							}
							_animation.CrossFade(walkAnimation.name);
						}
						else
						{
							_animation[runAnimation.name].speed = Mathf.Clamp(controller.velocity.magnitude, 0f, 0.6f);
							if (powerup_active && powerup_type == "powerup_slomo(Clone)")
							{
								_animation[runAnimation.name].speed *= 0.5f;
							}
							_animation[runAnimation.name].wrapMode = WrapMode.Loop;
							_animation.CrossFade(runAnimation.name);
						}
					}
				}
			}
			else if(!isMash || (isMash && !windingUp && !slamming))
			{
				if(controller.velocity.sqrMagnitude < 0.1f) 
				{
				_animation[pickup_idleAnimation.name].speed = 0.75f;
					if (powerup_active && powerup_type == "powerup_slomo(Clone)")
					{
					_animation[pickup_idleAnimation.name].speed *= 0.5f;
					}
				_animation.CrossFade(pickup_idleAnimation.name);
				}
				else
				{
					_animation[pickup_walkAnimation.name].speed = Mathf.Clamp(controller.velocity.magnitude, 0f, 0.6f);
					if (powerup_active && powerup_type == "powerup_slomo(Clone)")
					{
						_animation[pickup_walkAnimation.name].speed *= 0.5f;
					}
					_animation[pickup_walkAnimation.name].wrapMode = WrapMode.Loop;
					_animation.CrossFade(pickup_walkAnimation.name);
				}
			}
			else if(!windingUp)
			{
				_animation[mallet_slamAnimation.name].speed = 0.5f;
				if (powerup_active && powerup_type == "powerup_slomo(Clone)")
				{
					_animation[mallet_slamAnimation.name].speed *= 0.5f;
				}
				_animation.Play(mallet_slamAnimation.name);
			}
			else
			{
				_animation[mallet_windupAnimation.name].speed = 0.25f;
				if (powerup_active && powerup_type == "powerup_slomo(Clone)")
				{
					_animation[mallet_windupAnimation.name].speed *= 0.5f;
				}
				_animation.CrossFade(mallet_windupAnimation.name);
			}
		}
	}
	
	/// <summary>
	/// Hides the "playershadow" child and sets speedMod, which doubles target speed in
	/// UpdateSmoothedMovementDirection.
	/// </summary>
	public void Disable_Shadow()
	{
		Transform part = transform.Find("playershadow");
		part.gameObject.SetActive(false);
		speedMod = true;
	}
	
	/// <summary>
	/// Hands the player index to the shadow projector, then applies the outline option. Mode 1
	/// leaves materials unchanged, mode 0 sets the outline width to zero, and any other mode tints
	/// outlines with this player's color.
	/// </summary>
	void SetShadows()
	{
		Transform part = transform.Find("playershadow");
		Projector proj = part.gameObject.GetComponent<Projector>();
		if(!proj)
		{
			Debug.Log ("PART NOT FOUND");
			return;
		}
		proj.GetComponent<player_shadow>().player = playerUsing;
        if(options_manager.outlinesMode == 1)
        {
            return;
        }    
		// Skinned meshes are searched scene-wide and kept only when their direct parent is this
		// fighter. The MeshRenderer pass below covers every child, including attached mallets,
		// shields and cosmetics.
		SkinnedMeshRenderer[] smrs = FindObjectsOfType(typeof(SkinnedMeshRenderer)) as SkinnedMeshRenderer[];
		Material[] mats;
		foreach(SkinnedMeshRenderer smr in smrs)
		{
			if(smr.gameObject.transform.parent.gameObject == this.gameObject)
			{
				mats = smr.materials;
				foreach(Material m in mats)
				{
					if(m.HasProperty("_OutlineColor"))
					{
                        if (options_manager.outlinesMode == 0)
                        {
                            m.SetFloat("_Outline", 0f);

                        }
                        else
                        {
                            m.SetColor("_OutlineColor", options_manager.playerColors[playerUsing]);
                        }
					}
				}
				// The edited material array is assigned back to the renderer.
				smr.materials = mats;
			}
		}
		MeshRenderer[] mrs = GetComponentsInChildren<MeshRenderer>();
		foreach(MeshRenderer mr in mrs)
		{
			mats = mr.materials;
			foreach(Material m in mats)
			{
				if(m.HasProperty("_OutlineColor"))
				{
                    if (options_manager.outlinesMode == 0)
                    {
                        m.SetFloat("_Outline", 0f);

                    }
                    else
                    {
                        m.SetColor("_OutlineColor", options_manager.playerColors[playerUsing]);
                    }
                }
			}
			mr.materials = mats;
		}
	}
	
	void UnGrab()
	{
		grabbing = false;
	}
	
	/// <summary>
	/// Dispatches ThrowSetup by the crate's exact clone name, then starts a 0.25 s release timer
	/// inside a 0.5 s lockout. Update performs the actual release when throw_timer runs out.
	/// </summary>
	void StartThrow()
	{
		isControllable = false;
		if (held_object.name == "crate_basic(Clone)")
		{
			held_object.GetComponent<crate_behaviour>().ThrowSetup(gameObject);
		}
		else if (held_object.name == "crate_TNT(Clone)")
		{
			held_object.GetComponent<crate_TNT_script>().ThrowSetup(gameObject);
		}
		else if (held_object.name == "crate_powerup(Clone)")
		{
			held_object.GetComponent<crate_powerup>().ThrowSetup(gameObject);
		}
		else if (held_object.name == "crate_nitro(Clone)")
		{
			held_object.GetComponent<crate_nitro_script>().ThrowSetup(gameObject);
		}
		throw_timer = 0.25f;
		idle_timer = 0.5f;
		if (throwSound != null)
		{
            aud.volume = 0.3f * options_manager.sfxVolume * options_manager.masterVolume;
            aud.clip = throwSound;
			aud.Play();
		}
		throwing = true;
	}
	
	/// <summary>
	/// Stages run in this order: powerup expiry, dying, winning, invincibility flicker, throw
	/// release, carrying, attack and punch timers, knockback, death check, mallet windup and slam,
	/// jump input, movement, lockout handling, landing, then new action input. Several stages
	/// return early, which keeps later ones from running in that state.
	/// </summary>
	void Update () {
		// Nothing advances while the game is paused with timeScale zero.
		if (Time.timeScale == 0.0f)
		{
			return;
		}

        //should hopefully fix the bad single command items bug
        conv_fixer = false;
        CharacterController controller = GetComponent<CharacterController>();
		// Expiry removes most powerups. The weight kills its carrier instead.
		if(powerup_active && powerup_timer > 0)
		{
			powerup_timer -= Time.deltaTime;
			if(powerup_timer <= 0f)
			{
				if(powerup_type != "powerup_weight(Clone)")
				{
					if(powerup_type == "powerup_aku(Clone)")
					{
						// The mask gets Mask_Over before it is destroyed.
						Transform part_e = transform.Find(powerup_type);
						GameObject part_s = part_e.gameObject;
						part_s.GetComponent<powerup_pickup>().Mask_Over();
					}
				Kill_Powerup();
				}
				else
				{
				// The weight's renderer is hidden, Deploy_Weight runs, and the fighter starts
				// dying with a 1 s timer even when ignoreDeath is set. The powerup object itself
				// is removed later by Reset.
				Transform part = transform.Find(powerup_type);
				part.gameObject.GetComponent<Renderer>().enabled = false;
				part.gameObject.GetComponent<powerup_pickup>().Deploy_Weight();
				dying = true;
				Health = 0f;
				death_timer = 1f;
				}
			}
		}
		// The dying branch returns every frame. It disables the controller, slides the body to
		// spawn height at 20 units per second (not for Papu), holds the dead clip and counts
		// death_timer down to KillPlayer.
		if (dying == true)
		{
			gameObject.GetComponent<CharacterController>().enabled = false;
			if(!isPapu)
			{
			transform.position = Vector3.MoveTowards(transform.position, new Vector3(transform.position.x, spawn.y, transform.position.z), 20f * Time.deltaTime);
			}
			death_timer -= Time.deltaTime;
			if(_animation)
			{
			_animation[deadAnimation.name].speed = 1.0f;
				if (powerup_active && powerup_type == "powerup_slomo(Clone)")
				{
					_animation[deadAnimation.name].speed *= 0.5f;
				}
			_animation.CrossFade(deadAnimation.name);
			_animation[deadAnimation.name].wrapMode = WrapMode.ClampForever;
			}
			if(death_timer <= 0)
		   {
			   KillPlayer();
		   }
			// A fighter that fell off stays hidden. Otherwise the body is shown with emission
			// cleared, and spin effects and wumpa-tagged renderers are hidden.
			if(fallen != true)
			{
			Renderer[] rs = gameObject.GetComponentsInChildren<Renderer>();
				foreach (Renderer r in rs)
				{
				if(r.gameObject.tag != "SpinEffect" && r.gameObject.tag != "wumpa")
				{
				r.enabled = true;
				}
				else
				{
				r.enabled = false;
				}
					foreach(Material m in r.materials)
					{
					m.SetColor("_EmissionColor",Color.black);
					}
				}
			}
			else
			{
			Renderer[] rs = gameObject.GetComponentsInChildren<Renderer>();
				foreach (Renderer r in rs)
				{
				r.enabled = false;
				}
			}
			if(Health < 0)
			{
				Health = 0;
			}
			// A fighter that wins while dying still shows the win pose, but only within 0.05 of
			// spawn height; until then it holds the land clip.
			if(winning == true)
			{
				if(isLabguy)
				{
				Char = 12;
				}
				if(_animation)
				{
					if(Mathf.Abs(transform.position.y - spawn.y) < 0.05f)
					{
						if(Char == 1)
						{
						_animation[winAnimation.name].speed = 1.0f;
						}
						else if(Char == 2)
						{
						_animation[winAnimation.name].speed = 1.0f;
						}
						else if(Char == 3)
						{
						_animation[winAnimation.name].speed = 0.75f;
						}
						else
						{
						_animation[winAnimation.name].speed = 0.75f;
						}
						if (powerup_active && powerup_type == "powerup_slomo(Clone)")
						{
							_animation[winAnimation.name].speed *= 0.5f;
						}
						_animation.CrossFade(winAnimation.name);
					}
					else
					{
					_animation[landAnimation.name].speed = 0.5f;
					_animation[landAnimation.name].wrapMode = WrapMode.ClampForever;
					_animation.CrossFade(landAnimation.name);
					}
				}
			}
			return;
		}
		// The winning branch also returns every frame. It clears emission and spin effects, drops
		// any carried crate, hides the punch fist, and eases the body to spawn height and toward a
		// yaw of -180 degrees.
		if(winning == true)
		{
			if(isLabguy)
			{
				Char = 12;
			}
		// Leaving a ring keeps the winner from being carried around by it.
		if(transform.parent)
		{
				transform.parent = null;
		}
		Renderer[] rs = gameObject.GetComponentsInChildren<Renderer>();
		foreach (Renderer r in rs)
		{
			foreach(Material m in r.materials)
			{
				m.SetColor("_EmissionColor",Color.black);
			}
			if(r.gameObject.tag == "SpinEffect")
			{
				r.enabled = false;
			}
			// Crates under the fighter (tagged "crate") get FallDown, dispatched by clone name.
			if(r.gameObject.tag == "crate")
			{
				string crate_name = r.gameObject.name;
				if(crate_name == "crate_basic(Clone)")
				{
					r.gameObject.GetComponent<crate_behaviour>().FallDown();
				}
				else if(crate_name == "crate_TNT(Clone)")
				{
					r.gameObject.GetComponent<crate_TNT_script>().FallDown();
				}
				else if(crate_name == "crate_powerup(Clone)")
				{
					r.gameObject.GetComponent<crate_powerup>().FallDown();
				}
				else if(crate_name == "crate_nitro(Clone)")
				{
					r.gameObject.GetComponent<crate_nitro_script>().FallDown();
				}
			}
		}
			if(fist && fist.activeSelf)
			{
			fist.SetActive(false);
			arm_extension.SetActive(false);
			}
		if(_animation)
		{
				if(Mathf.Abs(transform.position.y - spawn.y) < 0.05f)
				{
					if(Char == 1)
					{
					_animation[winAnimation.name].speed = 0.75f;
					}
					else if(Char == 2)
					{
					_animation[winAnimation.name].speed = 0.75f;
					}
					else if(Char == 3)
					{
					_animation[winAnimation.name].speed = 0.5f;
					}
					else
					{
					_animation[winAnimation.name].speed = 0.5f;
					}
					if (powerup_active && powerup_type == "powerup_slomo(Clone)")
					{
						_animation[winAnimation.name].speed *= 0.5f;
					}
					_animation.CrossFade(winAnimation.name);
				}
				else
				{
					_animation[landAnimation.name].speed = 0.5f;
					_animation[landAnimation.name].wrapMode = WrapMode.ClampForever;
					_animation.CrossFade(landAnimation.name);
				}
		}


        // In ignoreDeath modes Health is only floored at zero here.
        if (ignoreDeath && Health < 0)
	   {
		   Health = 0f;
	   }
			transform.position = Vector3.MoveTowards(transform.position, new Vector3(transform.position.x, spawn.y, transform.position.z), Time.deltaTime*20f);
			transform.rotation = Quaternion.Lerp(transform.rotation,Quaternion.Euler(transform.rotation.x,-180f,transform.rotation.z),Time.deltaTime*2f);
		return;
		}
		// Runs while either invincibility is active, and holds everything through the damaged and
		// block animations below.
		if (invinc || invinc_melee)
		{
			//flicker
			Renderer[] rs = gameObject.GetComponentsInChildren<Renderer>();
			int frame = Time.frameCount;
			bool evenout = false;
			// The flash toggles on alternate frames.
			if(frame % 2 == 0)
			{
				evenout = true;
			}
			// When the fighter can act, carries, taunts or blocks, body renderers blink with
			// half-yellow emission on even frames. Spin effects blink only while attacking and are
			// hidden otherwise. Wumpa- and crate-tagged renderers are left alone.
			if(isControllable || carry_timer > 0f || taunting || blocking)
			{
				foreach (Renderer r in rs)
				{
				if(r.gameObject.tag != "SpinEffect" && r.gameObject.tag != "wumpa" && r.gameObject.tag != "crate")
				{
					if(evenout)
					{
						foreach(Material m in r.materials)
						{
						m.SetColor("_EmissionColor",Color.yellow*0.5f);
						}
					}
					else
					{
						foreach(Material m in r.materials)
						{
						m.SetColor("_EmissionColor",Color.black);
						}
					}
				}
				else if(r.gameObject.tag != "wumpa" && r.gameObject.tag != "crate")
				{
					if(attacking)
					{
						if(evenout)
						{
							foreach(Material m in r.materials)
							{
							m.SetColor("_EmissionColor",Color.yellow*0.5f);
							}
						}
						else
						{
							foreach(Material m in r.materials)
							{
							m.SetColor("_EmissionColor",Color.black);
							}
						}
					}
					else
					{
						foreach(Material m in r.materials)
						{
						m.SetColor("_EmissionColor",Color.black);
						}
						r.enabled = false;
					}
				}
				}
			}
			else
			{
				// During a plain hit lockout there is no blinking: everything except spin effects
				// is shown with emission cleared.
				foreach (Renderer r in rs)
				{
				if(r.gameObject.tag == "SpinEffect")
				{
					r.enabled = false;
				}
				else
				{
					r.enabled = true;
				}
					foreach(Material m in r.materials)
					{
					m.SetColor("_EmissionColor",Color.black);
					}
				}
			}
        if (invinc)
        {
		// When the general invincibility timer runs out, SpinEffect renderers are hidden, all
		// others are shown and emission is cleared.
		if(invinc_timer > 0)
		{
			invinc_timer -= Time.deltaTime;
		}
		else
		{
			foreach (Renderer r in rs)
			{
				if(r.gameObject.tag != "SpinEffect")
				{
				r.enabled = true;
				}
				else if (r.gameObject.tag != "wumpa" && r.gameObject.tag != "crate")
				{
				r.enabled = false;
				}
				foreach(Material m in r.materials)
				{
				m.SetColor("_EmissionColor",Color.black);
				}
			}
			invinc = false;
		}
        }
		// Same ending for melee-only invincibility, which DmgPlayer sets after melee hits.
		if(invinc_melee && invinc_melee_timer > 0f)
		{
			invinc_melee_timer -= Time.deltaTime;
			if(invinc_melee_timer <= 0)
			{
				foreach (Renderer r in rs)
				{
					if(r.gameObject.tag != "SpinEffect")
					{
					r.enabled = true;
					}
				else if (r.gameObject.tag != "wumpa" && r.gameObject.tag != "crate")
				{
				r.enabled = false;
				}
					foreach(Material m in r.materials)
					{
					m.SetColor("_EmissionColor",Color.black);
					}
				}
				invinc_melee = false;
			}
		}
		// The damaged clip only plays while invincible and locked out, and not during a throw,
		// taunt, slam, punch, alt attack, block or lockRot lockout.
		if(!isControllable && idle_timer >= 0 && _animation)
		{
		if (!grabbing && !throwing && !taunting && !lockRot && !alt_attack_active && !punching && !windingUp && !slamming && !blocking)
			{
				_animation[damagedAnimation.name].speed = 0.6f;
				if (powerup_active && powerup_type == "powerup_slomo(Clone)")
				{
				_animation[damagedAnimation.name].speed *= 0.5f;
				}
				_animation[damagedAnimation.name].wrapMode = WrapMode.ClampForever;
				_animation.CrossFade(damagedAnimation.name);
			}
		}
		// A blocking knight holds the throw clip at quarter speed as its guard pose.
		if(!isControllable && idle_timer >= 0 && _animation && blocking)
		{
			_animation[pickup_throwAnimation.name].speed = 0.25f;
			_animation[pickup_throwAnimation.name].wrapMode = WrapMode.ClampForever;
			_animation.CrossFade(pickup_throwAnimation.name);
		}
		}
		// The release happens once, on the frame throw_timer crosses zero, and only if the fighter
		// still carries and is not attacking.
		if(throw_timer > 0)
		{
			throw_timer -= Time.deltaTime;
			if(throw_timer <= 0)
			{
				if(IsGrabbing() && !attacking)
				{
				if(held_object)
				{
					if(!isLabguy)
					{
					// Char 4 and 5, unless lab-guy, first move the crate 4 units ahead and 5 up so
					// it leaves from in front of them.
					if(Char == 4)
					{
						held_object.transform.position = transform.position + transform.forward*4f + transform.up * 5f;
					}
					if(Char == 5)
					{
						held_object.transform.position = transform.position + transform.forward*4f + transform.up * 5f;
					}
					}
					if (held_object.name == "crate_basic(Clone)")
					{
					held_object.GetComponent<crate_behaviour>().JustThrown(Char);
					}
					else if (held_object.name == "crate_TNT(Clone)")
					{
					held_object.GetComponent<crate_TNT_script>().JustThrown(Char);
					}
					else if (held_object.name == "crate_powerup(Clone)")
					{
					held_object.GetComponent<crate_powerup>().JustThrown(Char);
					}
					else if (held_object.name == "crate_nitro(Clone)")
					{
					held_object.GetComponent<crate_nitro_script>().JustThrown(Char);
					}
				}
				UnGrab();
				held_object = null;
				}
			}
		}
		// Carrying brings the crate to a per-character hold point during the 0.4 s set by PickUp,
		// then snaps and parents it.
		if(grabbing && carry_timer > 0)
		{
			// If the crate was destroyed mid-carry, grabbing is cleared and the rest of this frame
			// is skipped.
			if(!held_object)
			{
				grabbing = false;
				carry_timer = 0;
				held_object = null;
				return;
			}
            // 16 units per second. At 60 fps that is about 0.27 units per frame, so the crate can
            // cover about 6.4 units over 0.4 s.
            float speed_move = 16f * Time.deltaTime;
            Vector3 set_pos = Vector3.zero;
            Vector3 pos = transform.position;
            float size = transform.localScale.x;
            carry_timer -= Time.deltaTime;
            if (isLabguy)
            {
                set_pos = new Vector3(pos.x, pos.y + 7.5f*transform.localScale.x, pos.z);
                held_object.transform.position = Vector3.MoveTowards(held_object.transform.position, set_pos, speed_move);

                if (carry_timer <= 0f)
                {
                    held_object.transform.position = set_pos;
                    held_object.transform.parent = bone_hands;
                }
            }
            else if (Char == 1 || Char == 3)
			{
			set_pos = new Vector3(pos.x, pos.y + 5.5f*transform.localScale.x, pos.z);
			held_object.transform.position = Vector3.MoveTowards(held_object.transform.position, set_pos, speed_move);
				if(carry_timer <= 0)
				{
				held_object.transform.position = set_pos;
				held_object.transform.parent = bone_hands;
				}
			}
			else if(Char == 2 || Char == 6)
			{
			set_pos = new Vector3(pos.x + transform.forward.x*3f*size, pos.y + 5f*size, pos.z + transform.forward.z*3f*size);
			held_object.transform.position = Vector3.MoveTowards(held_object.transform.position, set_pos, speed_move);
				if(carry_timer <= 0)
				{
				held_object.transform.position = set_pos;
				held_object.transform.parent = transform;
				held_object.transform.localRotation = Quaternion.Euler(0f,0f,0f);
				}
			}
			else if(Char == 4 || Char == 9)
			{
				// These characters move the crate's local position toward its parent's origin,
				// then parent it to the hand bone. Char 8 adds one unit along local z.
				held_object.transform.localPosition = Vector3.MoveTowards(held_object.transform.localPosition, set_pos, speed_move);
				if(carry_timer <= 0)
				{
					held_object.transform.localPosition = set_pos;
					held_object.transform.parent = bone_hands;
					held_object.transform.localRotation = Quaternion.Euler(0f,0f,0f);
				}
			}
			else if(Char == 5 || Char == 10 || Char == 8)
			{
				held_object.transform.localPosition = Vector3.MoveTowards(held_object.transform.localPosition, set_pos, speed_move);
				if(carry_timer <= 0)
				{
					held_object.transform.localPosition = set_pos;
					if(Char == 8)
					{
					held_object.transform.localPosition = set_pos + new Vector3(0f,0f,1f);
					}
					held_object.transform.parent = bone_hands;
					held_object.transform.localRotation = Quaternion.Euler(0f,0f,0f);
				}
			}
			else if(Char == 7)
			{
			set_pos = new Vector3(pos.x + transform.forward.x*2.5f*size, pos.y + 4.5f*size, pos.z + transform.forward.z*2.5f*size);
			held_object.transform.position = Vector3.MoveTowards(held_object.transform.position, set_pos, speed_move);
				if(carry_timer <= 0)
				{
				held_object.transform.position = set_pos;
				held_object.transform.parent = transform;
				held_object.transform.localRotation = Quaternion.Euler(0f,0f,0f);
				}
			}
		}
		// While an attack or punch is active, the attack clip is refreshed every frame, and
		// attack_timer expiring ends the attack.
		if(attacking || punching)
		{
			_characterState = CharacterState.Attacking;
			Animate();
		if(attack_timer > 0)
		{
		attack_timer -= Time.deltaTime;
		}
		else
		{
			StopAttacking();
		}
		}
		// When attack_cooldown_gradual runs out, the cooldown step returns to 0, so attacks spaced
		// further apart stay fast.
		if(attack_cooldown > 0)
		{
			attack_cooldown -= Time.deltaTime;
		}
		if(attack_cooldown_gradual > 0)
		{
			attack_cooldown_gradual -= Time.deltaTime;
		}
		else
		{
			attack_cooldown_mode = 0;
		}
		// The punch runs through timed stages: 0.05 s windup, 0.2 s extension, 0.2 s retraction,
		// 0.05 s hidden, then ResetPunch.
		if(punching)
		{
			if(punch_timer > 0)
			{
				punch_timer -= Time.deltaTime;
			}
			else
			{
				punch_mode++;
				if(punch_mode == 1)
				{
					fist.SetActive(true);
					arm_extension.SetActive(true);
					punch_timer = 0.2f;
				}
				else if(punch_mode == 2)
				{
					punch_timer = 0.2f;
				}
				else if(punch_mode == 3)
				{
					fist.SetActive(false);
					arm_extension.SetActive(false);
					punch_timer = 0.05f;
				}
				else if(punch_mode == 4)
				{
					ResetPunch();
				}
			}
			// The fist moves 35 units per second along local z, about 7 units over 0.2 s. The arm
			// extension moves half as fast and grows 30 per second in z, clamped to 0.3..20, so it
			// stretches between shoulder and fist.
			if(punch_mode == 1)
			{
				fist.transform.localPosition = new Vector3(fist.transform.localPosition.x, fist.transform.localPosition.y, fist.transform.localPosition.z + Time.deltaTime*35f);
				arm_extension.transform.localPosition = new Vector3(arm_extension.transform.localPosition.x, arm_extension.transform.localPosition.y, arm_extension.transform.localPosition.z + Time.deltaTime*17.5f);
				arm_extension.transform.localScale = new Vector3(0.3f,0.3f,Mathf.Clamp(arm_extension.transform.localScale.z + Time.deltaTime*30f, 0.3f,20f));
			}
			else if(punch_mode == 2)
			{
				fist.transform.localPosition = new Vector3(fist.transform.localPosition.x, fist.transform.localPosition.y, fist.transform.localPosition.z - Time.deltaTime*35f);
				arm_extension.transform.localPosition = new Vector3(arm_extension.transform.localPosition.x, arm_extension.transform.localPosition.y, arm_extension.transform.localPosition.z - Time.deltaTime*17.5f);
				arm_extension.transform.localScale = new Vector3(0.3f,0.3f,Mathf.Clamp(arm_extension.transform.localScale.z - Time.deltaTime*30f, 0.3f,20f));
			}
		}
		
		// hitSource is applied once per frame. For example, a 0.06 component moves 3.6 units per
		// second at 60 fps, and about 2.7 units over a 0.75 s stun.
		if(invinc || invinc_melee)
		{
			if (invinc_melee_timer > 0 || invinc_timer > 0)
			{
				if(Time.deltaTime > 0)
				{
					if(idle_timer > 0 && !taunting && !grabbing && !attacking && !punching && !alt_attack_active && !blocking)
					{
					controller.Move(hitSource);
					}
				}
			}
			
		}
		
		// Lethal Health starts the dying branch from the next frame, with 1 s for an AI Papu and 2
		// s otherwise.
		if(!ignoreDeath)
		{
			if(Health <= 0)
			{
				dying = true;
				if(isAI && isPapu)
				{
					death_timer = 1f;
				}
				else
				{
					death_timer = 2f;
				}
				return;
			}
		}
		// Releasing attack, or the AI dropping signal_attack, turns the windup into a slam.
		if(isMash && windingUp)
		{
			if (Input.GetButtonUp("attack" + playerUsing) || isAI && !signal_attack)
			{
				windingUp = false;
				if(windingTimer <= 0f)
				{
				// windingTimer stops decreasing once it reaches zero, so it only dips slightly
				// below zero. For example, -0.01 gives a 0.31 s slam with powerSlam set. An early
				// release always gives 0.3 s without power.
				slamTimer = 0.3f - windingTimer;
				powerSlam = true;
				}
				else
				{
				slamTimer = 0.3f;
				powerSlam = false;
				}
				slamming = true;
				windingTimer = 0f;
				aud.volume = 0.3f * options_manager.sfxVolume * options_manager.masterVolume;
				aud.clip = slammingSound;
				aud.Play();
			}
		}
		// A non-knight does nothing else while winding up. A knight continues, so it can still
		// move and block.
		if(windingUp)
		{
			if(windingTimer > 0f)
			{
				windingTimer -= Time.deltaTime;
			}
			Animate();
			if(!isKnight)
			{
			return;
			}
		}
		// The hit resolves on the frame slamTimer crosses zero. Until then, and afterwards while
		// slamming stays set, Animate runs and the frame ends here.
		if(slamming)
		{
			if(slamTimer > 0f)
			{
				slamTimer -= Time.deltaTime;
				if(slamTimer <= 0f)
				{
				bool isPowered = false;
				aud.volume = 0.3f * options_manager.sfxVolume * options_manager.masterVolume;
				aud.clip = slamSound;
					// && binds tighter than ||, so a pulse spawns for a full non-knight windup or
					// whenever the ring powerup is active. The ring version doubles the pulse size
					// and collider radius by scale and consumes the ring.
					if(powerSlam && !isKnight || powerup_active && powerup_type == "powerup_ring(Clone)")
					{
					GameObject pulse = (GameObject)Instantiate(pulsePrefab, transform.position + transform.forward * 5f*transform.localScale.x, transform.rotation);
					pulse.GetComponent<ring_deployed>().source_player = playerUsing;
					aud.clip = powerSlamSound;
					if (powerup_active && powerup_type == "powerup_ring(Clone)")
					{
					pulse.GetComponent<ring_deployed>().max_scale *= 2f*transform.localScale.x;
					pulse.GetComponent<ring_deployed>().isPowered = true;
					if (medalMode)
					{
					pulse.GetComponent<ring_deployed>().isMedal = true;
					}
					pulse.GetComponent<ring_deployed>().isRelic = relicMode;
					pulse.GetComponent<ring_deployed>().sourceAI = isAI;
					pulse.GetComponent<SphereCollider>().radius *= 2f*transform.localScale.x;
					Kill_Powerup();
					isPowered = true;
					}
					}
				bool gotupMushes = false;
				slamming = false;
				windingUp = false;
				float hitbox = 1.75f;
				if(isKnight)
				{
				hitbox = 2f;
				}
				// The hit sphere sits 4 * scale ahead, with radius 1.75, or 2 for a knight.
				Collider[] hitColliders = Physics.OverlapSphere(transform.position + transform.forward * 4f*transform.localScale.x, hitbox);
					for (int i = 0; i < hitColliders.Length; i++)
					{
					// Score depends on the mush's remaining lifeTimer. 4.5 or more gives -2, below
					// 4.5 gives -3, below 2.5 gives -5. Gold gives -10, -15 or -20 (relic mode -1,
					// -2 or -3). Silver gives -5 (relic -3). Example: a gold mush with lifeTimer 3
					// outside relic mode scores -15.
					if (hitColliders[i].tag == "wumpa" && hitColliders[i].name != "powerup_shoes(Clone)" && hitColliders[i].name != "powerup_ring(Clone)")
					{
							GameObject mushin = hitColliders[i].gameObject;
							int score = -2;
							float life_mush = mushin.GetComponent<mush_object>().lifeTimer;
							bool isGold = mushin.GetComponent<mush_object>().isGold;
							bool isSilver = mushin.GetComponent<mush_object>().isSilver;
							if(life_mush < 4.5f)
							{
							score = -3;
								if(isGold == true)
								{
									if(relicMode)
									{
									score = -2;
									}
									else
									{
										score = -15;
									}
								}
							if(life_mush < 2.5f)
							{
							score = -5;
								if(isGold == true)
								{
									if(relicMode)
									{
									score = -3;
									}
									else
									{
										score = -20;
									}
								}
							}
							}
							else
							{
								if(isGold == true)
								{
									if(relicMode)
									{
									score = -1;
									}
									else
									{
										score = -10;
									}
								}
							}
							if(isSilver == true)
							{
								if(relicMode)
								{
								score = -3;
								}
								else
								{
									score = -5;
								}
							}
							// In relic mode a human's gold hit freezes the arcade timer for the
							// positive amount, computed before the medal flip.
							if(relicMode && isGold && !isAI)
							{
								GameObject timer = GameObject.Find ("gui_arcade_timer");
								timer.GetComponent<arc_timer>().FreezeTimer(-score);
							}
							// Medal mode flips the sign, so hits add rather than subtract. The
							// score is then applied to Health through Heal_Player, clamped to
							// 0..maxHealth.
							if(medalMode)
							{
							score = -score;
							}
							if(!isGold || relicMode)
							{
							aud.clip = mushHitSound;
							}
							else
							{
							aud.clip = mushHitGoldSound;
							}
							Heal_Player(score);
							if(Health < 0)
							{
							Health = 0;
							}
							mushin.GetComponent<mush_object>().SpawnScore(playerUsing,score);
							mushin.GetComponent<mush_object>().Explode(false, playerUsing);
					}
					else if (hitColliders[i].tag == "crate")
					{
					hitColliders[i].GetComponent<crate_powerup>().JustSpun(Vector3.zero, transform);
						if(!isAI)
						{
							if(hitColliders[i].name == "crate_powerup_TT")
							{
							GameObject timer = GameObject.Find ("gui_arcade_timer");
							timer.GetComponent<arc_timer>().FreezeTimer(hitColliders[i].GetComponent<crate_powerup>().TT_value);
							}
						}
					gotupMushes = true;
					}
					else if (hitColliders[i].tag == "Player" && hitColliders[i].gameObject != this.gameObject && powerSlam && isKnight)
					{
						arena_crate_controller player = hitColliders[i].gameObject.GetComponent<arena_crate_controller>();
						if(!player.invinc)
						{
							round_manager_mallet buzz = GameObject.Find("round_manager_mallet").GetComponent<round_manager_mallet>();
							hitCombo++;
							if(hitCombo > 5)
							{
							hitCombo = 5;
							}
							int score = -hitCombo;
							if(buzz.medalMode)
							{
							score = -score;
							}
							if(buzz.CheckMod("SCORE STEAL"))
							{
							player.Heal_Player(-score);
							}
							Heal_Player(score);
							player.DamagePlayer(1,transform.position, false);
							buzz.SpawnScore(playerUsing,score,player.playerUsing);
							gotupMushes = true;
						}
					}
					}
					// Only crate or player hits, or a ring-powered slam, keep the combo going.
					// Mush hits alone reset it.
					if(!gotupMushes && !isPowered)
					{
						hitCombo = 0;
					}
					if(isPowered)
					{
						aud.clip = superPowerSlamSound;
					}
				aud.Play();
				// A 0.25 s lockout with lockRot keeps the fighter still and facing forward after
				// the hit.
				isControllable = false;
				idle_timer = 0.25f;
				lockRot = true;
				}
			}
			Animate();
			return;
		}
		// Humans may also jump out of an attack or taunt even while locked out. BeginJump cancels
		// those and restores control.
		if(!isAI)
		{
		if (Input.GetButtonDown("Jump" + playerUsing) && !IsGrabbing())
		{
			if(isControllable || (!isControllable && attacking) || (!isControllable && taunting))
			{
				if(jumpAllowed && !windingUp && !slamming)
				{
					BeginJump();
				}
			}
		}
		}
		else
		{
		// The AI path does BeginJump's work inline but requires control, so it cannot cancel a
		// lockout.
		if (signal_x && !IsGrabbing() && isControllable && jumpAllowed && !windingUp && !slamming)
		{
				taunting = false;
				if(attacking)
				{
					StopAttacking();
				}
				lastJumpButtonTime = Time.time;
				_characterState = CharacterState.Jumping;
		}
		}
		UpdateSmoothedMovementDirection();
		// While invincible, Animate waits until the lockout ends or the fighter is carrying, so
		// the damaged clip chosen above is not overwritten.
		if(!attacking)
		{
		if(!throwing && !taunting && !invinc && !invinc_melee)
		{
		Animate();
		}
		if((invinc || invinc_melee)  && idle_timer <= 0)
		{
		Animate();
		}
		if((invinc || invinc_melee) && grabbing)
		{
		Animate();
		}
		}
		// Gravity first zeroes vertical speed on the ground, then ApplyJumping sets the launch
		// speed. The reverse order would wipe the launch on the grounded frame.
		ApplyGravity ();
		ApplyJumping ();
		if(idle_timer > 0)
		{
			if(throwing && _animation)
			{
                // The lab-guy's speed of 2 is overwritten by the per-character branches below.
                // Because the rolled Char is 1..11, it only stands for Char 7 and 11.
                if (isLabguy)
                {
                    _animation[pickup_throwAnimation.name].speed = 2f;
                    _animation[pickup_throwAnimation.name].wrapMode = WrapMode.ClampForever;
                }
				if(Char == 1 || Char == 3)
			{
			_animation[pickup_throwAnimation.name].speed = 1f;
			_animation[pickup_throwAnimation.name].wrapMode = WrapMode.PingPong;
			}
			else if(Char == 2 || Char == 6)
			{
			_animation[pickup_throwAnimation.name].speed = 0.4f;
			_animation[pickup_throwAnimation.name].wrapMode = WrapMode.ClampForever;
			}
			else if(Char == 4 || Char == 9)
			{
			_animation[pickup_throwAnimation.name].speed = 0.8f;
			_animation[pickup_throwAnimation.name].wrapMode = WrapMode.ClampForever;
			}
			else if(Char == 5 || Char == 10)
			{
			_animation[pickup_throwAnimation.name].speed = 1.4f;
			_animation[pickup_throwAnimation.name].wrapMode = WrapMode.ClampForever;
			}
			else if(Char == 8)
			{
				_animation[pickup_throwAnimation.name].speed = 4f;
				_animation[pickup_throwAnimation.name].wrapMode = WrapMode.ClampForever;
			}
			_animation.CrossFade(pickup_throwAnimation.name);
			}
			if(taunting && _animation)
			{
				// Taunt speeds are indexed by Char 0..12.
				float[] chartaunt = new float[]{1f,0.75f,0.625f,0.575f,0.8f,0.6f,0.75f,1f, 1f, 1f, 1f, 1f, 1f};
				_animation[tauntAnimation.name].speed = chartaunt[Char];
				_animation[tauntAnimation.name].wrapMode = WrapMode.ClampForever;
					if (powerup_active && powerup_type == "powerup_slomo(Clone)")
					{
						_animation[tauntAnimation.name].speed *= 0.5f;
					}
				_animation.CrossFade(tauntAnimation.name);
			}
		}
		// Locked-out fighters count the lockout down, then move only vertically and return before
		// landing, new input and melee checks.
		if(!isControllable)
		{
			if(idle_timer > 0)
			{
			idle_timer -= Time.deltaTime;
            // The Char 11 alt attack spawns one box halfway through its 1 s lockout, 4.5 units
            // ahead, through whichever round manager is present. spawned_box stops repeats.
            if (alt_attack_active && idle_timer <= 0.5f && !spawned_box)
            {
                if (round_manager)
                {
                    round_manager.SpawnBox(1, transform.position + transform.forward * 4.5f, true);
                }
                else if (royale_manager)
                {
                    royale_manager.SpawnBox(1, transform.position + transform.forward * 4.5f, true);
                }
                else if(boss_manager)
                {
                    boss_manager.SpawnBox(1, transform.position + transform.forward * 4.5f, true);
                }
                spawned_box = true;
            }
			// The end of any lockout restores control and clears every lockout-type action.
			if(idle_timer <= 0)
			{
                spawned_box = false;
				throwing = false;
				taunting = false;
				idle_timer = 0;
				isControllable = true;
				lockRot = false;
                blocking = false;
                alt_attack_active = false;
                _characterState = CharacterState.Idle;
            }
            // A blocking knight returns before moving, so it neither slides nor falls while the
            // block lasts.
            if(blocking)
            {
                return;
            }
			}
			controller = GetComponent<CharacterController>();
			Vector3 theMove;
        //Stop shaking clause
        if (icePhysics && idle_timer > 0)
        {
            // On ice, a lockout from taunting or carrying keeps the horizontal slide going. Other
            // lockouts, and all lockouts off ice, keep only vertical motion.
            if (Time.deltaTime > 0 && idle_timer > 0 && !taunting && !grabbing)
            {
                theMove = new Vector3(0, verticalSpeed, 0) + inAirVelocity;
            }
            else
            {
                theMove = moveDirection * moveSpeed + new Vector3(0, verticalSpeed, 0) + inAirVelocity;
            }
        }
        else
        {
            theMove = new Vector3(0, verticalSpeed, 0) + inAirVelocity;
        }
        theMove *= Time.deltaTime;
			// Move the controller
			collisionFlags = controller.Move(theMove);
			
			
			// During a lockout the body only turns toward its movement when not invincible, or
			// while taunting. A hit fighter keeps facing the source set by DmgPlayer.
			if(!invinc && !invinc_melee || (taunting && invinc) || (taunting && invinc_melee))
			{
			// Set rotation to the move direction
			if(!lockRot)
			{
			if(!icePhysics)
			{
			if (IsGrounded())
			{
				transform.rotation = Quaternion.LookRotation(moveDirection);
			}
			else
			{	
				Vector3 xzMove = theMove;
				xzMove.y = 0;
				if (xzMove.sqrMagnitude > 0.001f)
				{
					transform.rotation = Quaternion.LookRotation(xzMove);
				}
			}
			}
			else
			{
				transform.rotation = Quaternion.LookRotation(rotateDirection);
			}
			}
			}
			return;
		}
		else
		{
			Vector3 theMove;
			// Normal movement combines the smoothed horizontal speed, vertical speed and air
			// velocity, scaled by frame time.
			theMove = moveDirection * moveSpeed + new Vector3 (0, verticalSpeed, 0) + inAirVelocity;
			theMove *= Time.deltaTime;
			// Move the controller
			collisionFlags = controller.Move(theMove);

            if(icePhysics)
            {
                transform.rotation = Quaternion.LookRotation(rotateDirection);
            }
            else
            {
			if(!windingUp)
			{
			if (IsGrounded())
			{
				transform.rotation = Quaternion.LookRotation(moveDirection);
			}
			else
			{	
				Vector3 xzMove = theMove;
				xzMove.y = 0;
				if (xzMove.sqrMagnitude > 0.001f)
				{
					transform.rotation = Quaternion.LookRotation(xzMove);
				}
			}
			}
            }
		}
		// We are in jump mode but just became grounded
		if (IsGrounded()) {
			// Landing ends the jump, plays the land clip and sends DidLand.
			lastGroundedTime = Time.time;
			inAirVelocity = Vector3.zero;
			if (jumping) {
				jumping = false;
			if(_animation)
			{
				_animation[landAnimation.name].speed = 0.5f;
				if (powerup_active && powerup_type == "powerup_slomo(Clone)")
				{
				_animation[landAnimation.name].speed *= 0.5f;
				}
			_animation.CrossFade(landAnimation.name);
			}
			SendMessage("DidLand", SendMessageOptions.DontRequireReceiver);
			}
		}
		if(grabbing)
		{
			if(!held_object)
			{
				grabbing = false;
				held_object = null;
			}
		}
		// While an attack is active, players within 3 units are checked every frame. Their melee
		// invincibility, set by the first hit, makes later checks in the same attack do nothing.
		if(attacking)
		{
			Collider[] hitColliders = Physics.OverlapSphere(transform.position, 3f);
			for (int i = 0; i < hitColliders.Length; i++)
			{
				if (hitColliders[i].gameObject.tag == "Player" && hitColliders[i].gameObject != this.gameObject)
				{
					MeleeDamage(hitColliders[i].gameObject);
				}
			}
		}
		// Holding interact throws. PickUp's 0.4 s lockout means a throw can only start after the
		// carry has snapped into place.
		if(isControllable && !isAI)
		{
			if(IsGrabbing() && Input.GetButton("interact" + playerUsing) && !attacking && throwAllowed)
			{
				StartThrow();
			}
		}
        if(isControllable && isAI && signal_o)
        {
            if (IsGrabbing() && !attacking)
            {
                StartThrow();
            }
        }
        // A knight's block gives 0.5 s of full invincibility inside a 1 s lockout.
        if(isKnight)
        {
			if(!isAI && Input.GetButton("interact" + playerUsing) || isAI && signal_o)
			{
				if(isControllable && !invinc && blockingAllowed && IsGrounded() && !windingUp && !slamming)
				{
					invinc = true;
					invinc_timer = 0.5f;
					isControllable = false;
					idle_timer = 1f;
					blocking = true;
				}
			}
        }
		// A press picks up the first crate in a 1.5 radius sphere 2 units ahead. The crate must be
		// at rest, not below the fighter's feet, and unparented or sharing the fighter's parent
		// (both on one ring). Nitro crates also need nitroPickupAllowed.
		if(!isAI && Input.GetButtonDown("interact" + playerUsing) || isAI && signal_o)
		{
			if(Char != 11)
			{
			if(!attacking && !grabbing && !IsJumping() && throwAllowed)
				{
					Vector3 temp_pos = new Vector3(transform.position.x + transform.forward.x*2f , transform.position.y+0.5f, transform.position.z + transform.forward.z*2f);
					Collider[] hitColliders = Physics.OverlapSphere (temp_pos,1.5f);
					
					if (hitColliders.Length > 0) 
					{
						for (int i=0; i<hitColliders.Length; i++) 
						{
						if(hitColliders[i].gameObject.tag == "crate" && hitColliders[i].gameObject.GetComponent<Rigidbody>().velocity == Vector3.zero)
						{
						if(transform.position.y <= hitColliders[i].gameObject.transform.position.y)
						{
						if(!hitColliders[i].gameObject.transform.parent || (hitColliders[i].gameObject.transform.parent == transform.parent))
						{
							if(hitColliders[i].gameObject.name != "crate_nitro(Clone)" || (hitColliders[i].gameObject.name == "crate_nitro(Clone)" && nitroPickupAllowed))
							{
							held_object = hitColliders[i].gameObject;
							// Collisions between fighter and crate are switched off so the carried
							// crate does not push its carrier.
							Physics.IgnoreCollision(gameObject.GetComponent<Collider>(), held_object.GetComponent<Collider>());
							PickUp();
							if(held_object.name == "crate_basic(Clone)")
							{
							held_object.GetComponent<crate_behaviour>().Pickup(gameObject, bone_hands);
							}
							else if(held_object.name == "crate_TNT(Clone)")
							{
							held_object.GetComponent<crate_TNT_script>().Pickup(gameObject, bone_hands);
							}
							else if(held_object.name == "crate_powerup(Clone)")
							{
							held_object.GetComponent<crate_powerup>().Pickup(gameObject, bone_hands);
							}
							else if(held_object.name == "crate_nitro(Clone)")
							{
							held_object.GetComponent<crate_nitro_script>().Pickup(gameObject, bone_hands);
							}
							return;
							}
						}
						}
						}
						
						// For isAsh, nitro crates found in the pickup sphere get their
						// normalTexture.
						if(isAsh && hitColliders[i].gameObject.tag == "crate" && hitColliders[i].gameObject.name == "crate_nitro(Clone)")
						{
							hitColliders[i].gameObject.GetComponent<MeshRenderer>().material.mainTexture = hitColliders[i].gameObject.GetComponent<crate_nitro_script>().normalTexture;
						}
						}
						
					}
			}
			}
			else if(Char == 11)
			{
			// Char 11 uses interact for its alt attack instead of pickup, a 1 s lockout that
			// spawns a box in Update.
			if(!alt_attack_active && !attacking && !IsJumping() && throwAllowed)
			{
				alt_attack_active = true;
				spawned_box = false;
				isControllable = false;
				idle_timer = 1f;
				_characterState = CharacterState.Attacking;
			}
			}
		}
		if(!isAI && Input.GetButtonDown("attack" + playerUsing) || isAI && signal_attack)
		{
		if(!isMash)
		{
		// New attacks need the fighter to be on the ground, empty-handed, in control, allowed to
		// attack and past its cooldown.
		if(!jumping && !IsGrabbing() && !attacking && !punching && isControllable && attackAllowed && attack_cooldown <= 0)
		{
			// An active rocket or ring is used instead of attacking. Rockets last until their ammo
			// runs out, and the ring is used once.
			if(powerup_active)
			{
				if(powerup_type == "powerup_rocket(Clone)")
				{
					Transform part = transform.Find(powerup_type);
					powerup_pickup it = part.gameObject.GetComponent<powerup_pickup>();
					it.Deploy_Rockets(playerUsing, -1);
					if(it.ammo <= 0)
					{
					Kill_Powerup();
					}
					return;
				}
				else if(powerup_type == "powerup_ring(Clone)")
				{
					Transform part = transform.Find(powerup_type);
					powerup_pickup it = part.gameObject.GetComponent<powerup_pickup>();
					it.Deploy_Ring(playerUsing, false, false,false,false);
					Kill_Powerup();
					return;
				}
			}
			// Spin attack. Crates within 2.5 that are not below the fighter are pushed away from
			// it.
			if(Char == 1 || Char == 3 || Char == 5 || Char == 10)
			{
			
			StartAttack();
			
			Collider[] hitColliders = Physics.OverlapSphere(transform.position, 2.5f);
			for (int i = 0; i < hitColliders.Length; i++)
			{
				if (hitColliders[i].gameObject.tag == "crate" && hitColliders[i].gameObject.name != "crate_nitro(Clone)")
				{
					if(!hitColliders[i].transform.parent || (hitColliders[i].transform.parent == transform.parent))
					{
						if (transform.position.y <= hitColliders[i].gameObject.transform.position.y)
						{
							if (hitColliders[i].gameObject.name == "crate_TNT(Clone)" && hitColliders[i].gameObject.GetComponent<crate_TNT_script>().spun != true && hitColliders[i].gameObject.GetComponent<crate_TNT_script>().thrown != true)
							{
								// Each axis of the push is clamped to -1..1, then negated and
								// scaled. Example: a crate 0.5 east gives PushDirX -0.5, so the
								// force is 0.5 * 3200 = 1600 east. A crate 2 east clamps to the
								// full 3200.
								float PushDirX = Mathf.Clamp(transform.position.x - hitColliders[i].gameObject.transform.position.x, -1.0f,1.0f);
								float PushDirZ = Mathf.Clamp(transform.position.z - hitColliders[i].gameObject.transform.position.z, -1.0f,1.0f);
								hitColliders[i].gameObject.GetComponent<crate_TNT_script>().JustSpun(new Vector3(-PushDirX*AttackForce,0.0f,-PushDirZ*AttackForce));
							}
							else if (hitColliders[i].gameObject.name == "crate_basic(Clone)" && hitColliders[i].gameObject.GetComponent<crate_behaviour>().spun != true && hitColliders[i].gameObject.GetComponent<crate_behaviour>().thrown != true)
							{
								float PushDirX = Mathf.Clamp(transform.position.x - hitColliders[i].gameObject.transform.position.x, -1.0f,1.0f);
								float PushDirZ = Mathf.Clamp(transform.position.z - hitColliders[i].gameObject.transform.position.z, -1.0f,1.0f);
                                if (!isAI)
                                {
                                    hitColliders[i].gameObject.GetComponent<crate_behaviour>().primed_by_player = true;
                                }
								hitColliders[i].gameObject.GetComponent<crate_behaviour>().JustSpun(new Vector3(-PushDirX*AttackForce,0.0f,-PushDirZ*AttackForce));
							}
							else if (hitColliders[i].gameObject.name == "crate_powerup(Clone)" && hitColliders[i].gameObject.GetComponent<crate_powerup>().spun != true && hitColliders[i].gameObject.GetComponent<crate_powerup>().thrown != true)
							{
								float PushDirX = Mathf.Clamp(transform.position.x - hitColliders[i].gameObject.transform.position.x, -1,1);
								float PushDirZ = Mathf.Clamp(transform.position.z - hitColliders[i].gameObject.transform.position.z, -1,1);
								hitColliders[i].gameObject.GetComponent<crate_powerup>().JustSpun(new Vector3(-PushDirX*AttackForce,0.0f,-PushDirZ*AttackForce), transform);
							}
						}
					}
				}
			}
			// Players are checked in two spheres, around the feet and 5 units up, so fighters
			// above are also hit.
			hitColliders = Physics.OverlapSphere(transform.position, 3f);
				for (int i = 0; i < hitColliders.Length; i++)
				{
					if (hitColliders[i].gameObject.tag == "Player" && hitColliders[i].gameObject != this.gameObject)
					{
						MeleeDamage(hitColliders[i].gameObject);
					}
				}			
			Vector3 comboTempPos = new Vector3(transform.position.x , transform.position.y + 5f, transform.position.z);
			hitColliders = Physics.OverlapSphere(comboTempPos, 3f);
				for (int i = 0; i < hitColliders.Length; i++)
				{
					if (hitColliders[i].gameObject.tag == "Player" && hitColliders[i].gameObject != this.gameObject)
					{
						MeleeDamage(hitColliders[i].gameObject);
					}
				}			
					AttackSound();
			}
			
			else if(Char == 2 || Char == 4 || Char == 6 || Char == 9 || Char == 11)
			{
				isControllable = false;
				idle_timer = 0.5f;
				StartAttack();
				Vector3 temp_pos = new Vector3(transform.position.x + transform.forward.x*2f , transform.position.y, transform.position.z + transform.forward.z*2f);
				Collider[] hitColliders = Physics.OverlapSphere (temp_pos,1.5f);
				
				if (hitColliders.Length > 0) 
				{
					for (int i=0; i<hitColliders.Length; i++) 
					{
						if(hitColliders[i].gameObject.tag == "crate" && hitColliders[i].gameObject.name != "crate_nitro(Clone)")
						{
						if(!hitColliders[i].gameObject.transform.parent || (hitColliders[i].gameObject.transform.parent == transform.parent))
						{
						if (transform.position.y <= hitColliders[i].gameObject.transform.position.y)
						{
						if (hitColliders[i].gameObject.name == "crate_TNT(Clone)" && hitColliders[i].gameObject.GetComponent<crate_TNT_script>().spun != true && hitColliders[i].gameObject.GetComponent<crate_TNT_script>().thrown != true)
						{
							// Crates ahead are pushed along the fighter's facing at full
							// AttackForce.
							hitColliders[i].gameObject.GetComponent<crate_TNT_script>().JustSpun(new Vector3(transform.forward.x*AttackForce,0.0f,transform.forward.z*AttackForce));
						}
						else if (hitColliders[i].gameObject.name == "crate_basic(Clone)" && hitColliders[i].gameObject.GetComponent<crate_behaviour>().spun != true && hitColliders[i].gameObject.GetComponent<crate_behaviour>().thrown != true)
						{
                            if (!isAI)
                            {
                                hitColliders[i].gameObject.GetComponent<crate_behaviour>().primed_by_player = true;
                            }
							hitColliders[i].gameObject.GetComponent<crate_behaviour>().JustSpun(new Vector3(transform.forward.x*AttackForce,0.0f,transform.forward.z*AttackForce));
						}
						else if (hitColliders[i].gameObject.name == "crate_powerup(Clone)" && hitColliders[i].gameObject.GetComponent<crate_powerup>().spun != true && hitColliders[i].gameObject.GetComponent<crate_powerup>().thrown != true)
						{
							hitColliders[i].gameObject.GetComponent<crate_powerup>().JustSpun(new Vector3(transform.forward.x*AttackForce,0.0f,transform.forward.z*AttackForce), transform);
						}
						}
						}
						}
						if(isAsh && hitColliders[i].gameObject.tag == "crate" && hitColliders[i].gameObject.name == "crate_nitro(Clone)")
						{
							hitColliders[i].gameObject.GetComponent<MeshRenderer>().material.mainTexture = hitColliders[i].gameObject.GetComponent<crate_nitro_script>().normalTexture;
						}
						if (hitColliders[i].gameObject.tag == "Player" && hitColliders[i].gameObject != this.gameObject)
						{
							MeleeDamage(hitColliders[i].gameObject);
						}
					}
				}
				Vector3 comboTempPos = new Vector3(transform.position.x , transform.position.y + 5f, transform.position.z);
				hitColliders = Physics.OverlapSphere(comboTempPos, 4f);
					for (int i = 0; i < hitColliders.Length; i++)
					{
					if (hitColliders[i].gameObject.tag == "Player" && hitColliders[i].gameObject != this.gameObject)
					{
						MeleeDamage(hitColliders[i].gameObject);
					}
					}			
				AttackSound();
			}
			else if(Char == 7 || Char == 8)
			{
				if(!punching && !attacking)
				{
					punching = true;
					punch_timer = 0.05f;
					isControllable = false;
					idle_timer = 0.5f;
					if(fist.GetComponent<Renderer>())
					{
					fist.GetComponent<Renderer>().enabled = true;
					}
					arm_extension.GetComponent<Renderer>().enabled = true;
					AttackSound();
				}
			}
			}
		}
		else
		{
			// In mallet mode, attack starts a 0.3 s windup from standstill.
			if(!windingUp)
			{
				if(!jumping && isControllable && !taunting)
				{
				windingUp = true;
				windingTimer = 0.3f;
				aud.volume = 0.3f * options_manager.sfxVolume * options_manager.masterVolume;
				aud.clip = windupSound;
				aud.Play();
				moveSpeed = 0f;
				}
			}
		}
		}
		if((!isAI && Input.GetButtonDown("taunt" + playerUsing)) || (isAI && signal_taunt))
		{
		// A taunt gives a 1 s lockout with a random taunt line.
		if(!attacking && !punching && !grabbing && !IsJumping())
		{
			taunting = true;
			idle_timer = 1;
			isControllable = false;
			if(tauntSound.Length != 0)
			{
			int it = UnityEngine.Random.Range(0, tauntSound.Length);
			voice.clip = tauntSound[it];
			voice.Play();
			}
		}
		}
	}
	
	/// <summary>
	/// Sets attack_timer and lockout per character. Char 1 and 3 spin for 0.6 s and keep control.
	/// Other characters attack for 0.3 s with a 1/3 s lockout, which Char 5 and 10 set here.
	/// </summary>
	void StartAttack()
	{
		attacking = true;
		if(Char == 1 || Char == 3)
		{
			Renderer[] rs = gameObject.GetComponentsInChildren<Renderer>();
			foreach (Renderer r in rs)
			{
				if(r.gameObject.tag == "SpinEffect")
				{
					r.enabled = true;
				}
			}
			attack_timer = 0.6f;
		}
		else if(Char == 2 || Char == 4 || Char == 6 || Char == 7 || Char == 8 || Char == 9 || Char == 11)
		{
			idle_timer = 0.33333333f;
			attack_timer = 0.3f;
		}
		else if(Char == 5 || Char == 10)
		{
			attack_timer = 0.3f;
			isControllable = false;
			idle_timer = 0.33333334f;
		}
		if(attack_cooldown_mode < 3)
		{
		attack_cooldown_mode++;
		}
		// Example for Char 1: the first spin has a 0.85 s cooldown, the second 1.1 s and the third
		// and later 1.35 s. The step resets once 1.6 s pass without a new attack.
		attack_cooldown_gradual = attack_timer + 1;
		attack_cooldown = attack_timer + 0.25f*attack_cooldown_mode;
	}
	
	/// <summary>
	/// Called by the CharacterController for each collider touched during a Move, including the
	/// conveyor pushes made from inside this method.
	/// </summary>
	void OnControllerColliderHit (ControllerColliderHit hit)
	{
		GameObject b = hit.collider.gameObject;
		Rigidbody rigid = hit.collider.attachedRigidbody;
		if(isPapu && !isAI)
		{
			if (b.tag == "Floor" || b.tag == "floor")
			{
				hit.transform.SendMessage("HitCheck" , gameObject, SendMessageOptions.DontRequireReceiver);
			}
		}
		// Touching the death plane ends the fighter once, guarded by fallen. It plays a fall line,
		// zeroes Health, spawns an angel (skipped for AI in boss scenes), disables the controller
		// and hides all meshes.
		if (b.name == "Death_plane" && fallen != true)
		{
			int it = 0;
			if(fallSound.Length != 0)
			{
				it = UnityEngine.Random.Range(0, fallSound.Length);
				voice.clip = fallSound[it];
				voice.Play();
			}
			Health = 0;
			fallen = true;
			GameObject man = GameObject.Find("game_manager_boss");
			if(!man || (man && !isAI))
			{
			Quaternion spawnrot = Quaternion.Euler(0f,180f,0f);	
			Instantiate(angelPrefab, transform.position, spawnrot);
			}
			GetComponent<CharacterController>().enabled = false;
			SkinnedMeshRenderer[] srs = GetComponentsInChildren<SkinnedMeshRenderer>();
			foreach (SkinnedMeshRenderer sr in srs)
			{
			sr.enabled = false;
			}
			MeshRenderer[] mrs = GetComponentsInChildren<MeshRenderer>();
			foreach (MeshRenderer mr in mrs)
			{
			mr.enabled = false;
			}
			dying = true;
			if(fallSound.Length != 0)
			{
			death_timer = fallSound[it].length;
		   Invoke("KillPlayer", fallSound[it].length);
			}
			else
			{
			death_timer = 1;
		   Invoke("KillPlayer", 1f);
			}
		   return;
		}
		// Loose wumpa-tagged objects, other than the listed names, are collected as powerups.
		// Powerups already parented to someone are skipped.
		if(b.tag == "wumpa" && b.name != "wumpa(Clone)" && b.name != "powerup_wumpa(Clone)" && !b.transform.parent && b.name != "balloon(Clone)" && b.name != "mush(Clone)")
		{
		Powerup_Pickup(b);
		}
		//conv_fixer is used to only have conveyors and rings respond once per Update.
		//This is to avoid quick single item grabs by hitting multiple colliders within one run.
		if(!conv_fixer)
		{
			if(b.name == "conveyor")
			{
				conv_fixer = true;
				// 2 * 2 = 4 units per second. "right" moves along +x, "left" along -x, "up" along
				// +z, and any other direction along -z.
				float speedconv = 2f * 2f * Time.deltaTime;
				string direction = b.GetComponent<conveyor_script>().direction;
				if(direction == "right")
				{
				GetComponent<CharacterController>().Move(-Vector3.left * speedconv);
				}
				else if(direction == "left")
				{
				GetComponent<CharacterController>().Move(Vector3.left * speedconv);
				}
				else if(direction == "up")
				{
				GetComponent<CharacterController>().Move(Vector3.forward * speedconv);
				}
				else
				{
				GetComponent<CharacterController>().Move(-Vector3.forward * speedconv);
				}
			}
			else if(!winning && !transform.parent && b.name == "ring_visual")
			{
				if(!powerup_active || (powerup_active && powerup_type != "powerup_shoes(Clone)"))
				{
					conv_fixer = true;
					transform.parent = b.transform;
				}
			}
		}
		// Touching anything other than the ring while parented detaches the fighter again.
		if(transform.parent && b.name != "ring_visual")
		{
			transform.parent = null;
		}
		// Only rigidbodies are processed below, and colliders named like this fighter are ignored.
		if (!rigid || b.name == gameObject.name)
			return;
		// Touching a nitro crate deals 5 non-melee damage and explodes it. With
		// instaExplosionDeath set, that is lethal.
		if(b.name == "crate_nitro(Clone)")
		{
			DamagePlayer(5, hit.collider.transform.position, false);
			b.GetComponent<crate_nitro_script>().RemoteExplode();
			return;
		}
		else if (b.name == "crate_TNT(Clone)")
		{
			// A TNT crate starts its countdown when touched during vertical movement from above,
			// as when landing on it.
			if (hit.moveDirection.y != 0) 
			{
				if (transform.position.y > b.transform.position.y)
				{
					b.GetComponent<crate_TNT_script>().StartCountdown();
				}
			}
		}
		// Bumping into crates mid-attack spins them with the same push formula as the spin attack.
		// The Y freeze keeps the slide flat.
		if(attacking)
		{
			if(!b.transform.parent || isDing)
			{
				if (b.tag == "crate" && !IsJumping())
				{
					if (transform.position.y <= b.transform.position.y)
					{
						if(b.name == "crate_basic(Clone)") 
						{
							if(b.GetComponent<crate_behaviour>().spun != true && b.GetComponent<crate_behaviour>().armed != true && b.GetComponent<crate_behaviour>().thrown != true)
							{
							rigid.constraints = RigidbodyConstraints.FreezeRotation | RigidbodyConstraints.FreezePositionY;
							float PushDirX = Mathf.Clamp(transform.position.x - hit.collider.gameObject.transform.position.x, -1.0f,1.0f);
							float PushDirZ = Mathf.Clamp(transform.position.z - hit.collider.gameObject.transform.position.z, -1.0f,1.0f);
                            if (!isAI)
                            {
                                b.GetComponent<crate_behaviour>().primed_by_player = true;
                            }
							b.GetComponent<crate_behaviour>().JustSpun(new Vector3(-PushDirX*AttackForce,0.0f,-PushDirZ*AttackForce));
							}
						}
						else if (b.name == "crate_TNT(Clone)")
						{
							if(b.GetComponent<crate_TNT_script>().spun != true && b.GetComponent<crate_TNT_script>().armed != true && b.GetComponent<crate_TNT_script>().thrown != true)
							{
							rigid.constraints = RigidbodyConstraints.FreezeRotation | RigidbodyConstraints.FreezePositionY;
							float PushDirX = Mathf.Clamp(transform.position.x - b.transform.position.x, -1.0f,1.0f);
							float PushDirZ = Mathf.Clamp(transform.position.z - b.transform.position.z, -1.0f,1.0f);
							b.gameObject.GetComponent<crate_TNT_script>().JustSpun(new Vector3(-PushDirX*AttackForce,0.0f,-PushDirZ*AttackForce));
							}
						}
						else if (b.name == "crate_powerup(Clone)")
						{
							if(b.GetComponent<crate_powerup>().spun != true && b.GetComponent<crate_powerup>().armed != true && b.GetComponent<crate_powerup>().thrown != true)
							{
							rigid.constraints = RigidbodyConstraints.FreezeRotation | RigidbodyConstraints.FreezePositionY;
							float PushDirX = Mathf.Clamp(transform.position.x - b.transform.position.x, -1.0f,1.0f);
							float PushDirZ = Mathf.Clamp(transform.position.z - b.transform.position.z, -1.0f,1.0f);
							b.gameObject.GetComponent<crate_powerup>().JustSpun(new Vector3(-PushDirX*AttackForce,0.0f,-PushDirZ*AttackForce), transform);
							}
						}
						else if(isAsh && b.name == "crate_nitro(Clone)")
						{
							b.GetComponent<MeshRenderer>().material.mainTexture = b.GetComponent<crate_nitro_script>().normalTexture;
						}
					}
				}
			}
		}
	}
	
	/// <summary>
	/// The powerup object is parented 8 units above the fighter, and its clone name becomes
	/// powerup_type. Any current powerup is removed first, so a fighter holds at most one.
	/// </summary>
	public void Powerup_Pickup(GameObject powerup)
	{
	if(powerup_active == true)
	{
	Kill_Powerup();
	}
	powerup.GetComponent<powerup_pickup>().PickedUp();
	powerup.transform.position = new Vector3(transform.position.x, transform.position.y + 8f, transform.position.z);
	powerup.transform.parent = transform;
	powerup_active = true;
	string powerup_name = powerup.name;
	powerup_type = powerup_name;
	// Durations are: shoes 8 s, slomo 10 s, weight 8 s, aku 6 s, glove 8 s, hoover 10 s.
	if(powerup_name == "powerup_shoes(Clone)")
	{
		if(transform.parent)
		{
			transform.parent = null;
		}
	Item_PositiveResponse();
	powerup_timer = 8f;
	}
	else if(powerup_name == "powerup_slomo(Clone)")
	{
	Item_NegativeResponse();
	powerup_timer = 10f;
	}
	else if(powerup_name == "powerup_weight(Clone)")
	{
	Item_NegativeResponse();
	powerup_timer = 8f;
	}
	else if(powerup_name == "powerup_aku(Clone)")
	{
	Item_PositiveResponse();
	powerup_timer = 6f;
	}
	else if(powerup_name == "powerup_glove(Clone)")
	{
	Item_PositiveResponse();
	powerup_timer = 8f;
	}
	else if(powerup_name == "powerup_hoover(Clone)")
	{
	Item_PositiveResponse();
	powerup_timer = 10f;
	}
	else if(powerup_name == "powerup_ring(Clone)" || powerup_name == "powerup_rocket(Clone)")
	{
	Item_PositiveResponse();
	}
	}
	
	public void Item_PositiveResponse()
	{
	if(goodItemSound.Length != 0)
	{
	int it_2 = UnityEngine.Random.Range(0, goodItemSound.Length);
	voice.clip = goodItemSound[it_2];
	voice.Play();
	}
	}	
	
	public void Item_NegativeResponse()
	{
	if(badItemSound.Length != 0)
	{
	int it_2 = UnityEngine.Random.Range(0, badItemSound.Length);
	voice.clip = badItemSound[it_2];
	voice.Play();
	}
	}		
	
	void AttackSound()
	{
	aud.clip = attackSound;
    aud.volume = 0.3f * options_manager.sfxVolume * options_manager.masterVolume;
    aud.Play();
	}
	
	/// <summary>
	/// Starts a 0.4 s carry, locked out for the same time, with a pickup sound.
	/// </summary>
	void PickUp()
	{
	grabbing = true;
	isControllable = false;
	idle_timer = 0.4f;
	carry_timer = 0.4f;
	if (pickupSound != null)
	{
	aud.volume = 0.3f * options_manager.sfxVolume * options_manager.masterVolume;
	aud.clip = pickupSound;
	aud.Play();
	}
	}
	
	public void Heal_Player(int amount)
	{
		HealPlayer(amount);
	}
	
	/// <summary>
	/// Example: Health 9 with maxHealth 10 and +3 gives 10. Health 2 with -5 gives 0.
	/// </summary>
	void HealPlayer(int amount)
	{
	Health += amount;
	if(Health > maxHealth)
	{
	Health = maxHealth;
	}
	if(Health < 0)
	{
	Health = 0;
	}
	}
	
	/// <summary>
	/// Objects named "penguin" are woken instead of damaged.
	/// </summary>
	void MeleeDamage(GameObject player)
	{
	if(player.name == "penguin")
	{
	penguin_script penguin = player.GetComponent<penguin_script>();
		if(!penguin.wokenUp)
		{
		penguin.WakeUp();
		}
		return;
	}
	// Damage is 1, doubled for Char 7 and 8 and quadrupled by the glove. Char 7 with a glove deals
	// 8.
	int damage = 1;
	if(Char == 7 || Char == 8)
	{
	damage *= 2;
	}
	if(powerup_active && powerup_type == "powerup_glove(Clone)")
	{
	damage *= 4;
	}
	// Score steal moves one point of Health from target to attacker directly, bypassing
	// HealPlayer's clamp.
	if(scoreSteal && !isMash)
	{
		if(!player.GetComponent<arena_crate_controller>().invinc && !player.GetComponent<arena_crate_controller>().invinc_melee)
		{
			Health--;
			player.GetComponent<arena_crate_controller>().Health++;
		}
	}
	player.GetComponent<arena_crate_controller>().DamagePlayer(damage,transform.position, true);
		// The weight only passes on when the target survived the hit.
		if(player.GetComponent<arena_crate_controller>().Health > 0)
		{
			if(powerup_active && powerup_type == "powerup_weight(Clone)")
			{
				PassWeight(player);
			}
		}
	}
	
	public void DamagePlayer(int damage, Vector3 source, bool isMelee)
	{
		DmgPlayer(damage, source, isMelee);
	}
	
	/// <summary>
	/// Melee hits during melee invincibility do nothing. This is what keeps the per-frame melee
	/// check from repeating. Other hits are ignored while invincible, winning, dying or starting.
	/// </summary>
	void DmgPlayer(int damage, Vector3 source, bool isMelee)
	{
	if(isMelee && invinc_melee)
	{
	return;
	}
	if(!invinc && !winning && !dying && !starting)
	{
		// A carrying fighter drops its crate.
		if(IsGrabbing())
		{
			throwing = false;
			grabbing = false;
			if(held_object)
			{
			held_object.GetComponent<Renderer>().enabled = true;
			held_object.SendMessage ("FallDown", SendMessageOptions.DontRequireReceiver);
			}
			LetGoOfBox();
		}
	// Example: a source 3 units west gives PushDirX 3, clamped to 1.5 (1.0 for melee), then scaled
	// to 0.06 (0.04) per frame in hitSource.
	float PushDirX = transform.position.x - source.x;
	float PushDirZ = transform.position.z - source.z;
	float knockbackLimit = 1.5f;
	if(isMelee)
	{
	knockbackLimit = 1.0f;
	}
	if(PushDirX >= 0)
	{
	PushDirX = Mathf.Min(PushDirX, knockbackLimit);
	}
	else
	{
	PushDirX = Mathf.Max(PushDirX, -knockbackLimit);
	}
	if(PushDirZ >= 0)
	{
	PushDirZ = Mathf.Min(PushDirZ, knockbackLimit);
	}
	else
	{
	PushDirZ = Mathf.Max(PushDirZ, -knockbackLimit);
	}
	// The stun lasts 0.75 s, or 1.25 s with longStun.
	isControllable = false;
	if(!longStun)
	{
	idle_timer = 0.75f;
	}
    else
    {
    idle_timer = 1.25f;
    }
	lockRot = false;
    blocking = false;
		taunting = false;
		throwing = false;
    alt_attack_active = false;
    spawned_box = false;
		hitSource = new Vector3(PushDirX, 0.0f, PushDirZ);
		hitSource = hitSource * 0.04f;
	// The fighter faces the source at its own height. Both direction vectors are reset so it does
	// not turn back toward its old heading afterwards.
	transform.LookAt (new Vector3(source.x,transform.position.y,source.z));
		moveDirection = transform.TransformDirection(Vector3.forward);
		rotateDirection = transform.TransformDirection(Vector3.forward);

        attacking = false;
		attack_timer = 0;
		attack_cooldown = 0;
    attack_cooldown_gradual = 0;
    attack_cooldown_mode = 0;
    if(fist)
		{
			ResetPunch();
		}
		took_damage = true;
	// Non-melee hits give 2.25 s of full invincibility and clear melee invincibility. Melee hits
	// only block further melee for 2.25 s.
	if(!isMelee)
	{
		invinc = true;
		invinc_timer = 2.25f;
		invinc_melee = false;
		invinc_melee_timer = 0f;
        // noBlink shortens the protection to the stun length.
        if (noBlink)
        {
            invinc_timer = idle_timer;
        }
	}
	else
	{
		invinc_melee = true;
		invinc_melee_timer = 2.25f;
        if (noBlink)
        {
            invinc_melee_timer = idle_timer;
        }
	}
    iceFalloff = 0f;
	hitCombo = 0;
	if(_animation)
		{
		_animation[idleAnimation.name].speed = 0.5f;
		_animation.Play(idleAnimation.name);
		}
		// The aku mask absorbs a hit completely: no Health loss, Mask_Over, and the powerup is
		// removed.
		if(!powerup_active || (powerup_active && powerup_type != "powerup_aku(Clone)"))
		{
		if(!ignoreDeath)
		{
			Health -= damage;
		}
        // Only hits of 4 or more count, such as nitro contact (5) or glove-boosted melee.
        if(instaExplosionDeath && damage >= 4)
        {
            Health = 0;
        }
		}
		else if(powerup_type == "powerup_aku(Clone)")
		{
		Transform part_e = transform.Find(powerup_type);
		GameObject part_s = part_e.gameObject;
		part_s.GetComponent<powerup_pickup>().Mask_Over();
		Kill_Powerup();
		}
		slamming = false;
		windingUp = false;
		slamTimer = 0;
		windingTimer = 0;
		if(damagedSound.Length != 0)
		{
		int it_1 = UnityEngine.Random.Range(0, damagedSound.Length);
		voice.clip = damagedSound[it_1];
		voice.Play();
		}
	}
    // A lethal hit drops every invincibility flag and timer.
    if (!ignoreDeath)
    {
        if (Health <= 0)
        {
            invinc = false;
            invinc_timer = 0f;
            invinc_melee = false;
            invinc_melee_timer = 0f;
        }
    }
	// This runs for every call that got past the melee check, including hits the protection test
	// ignored. Shoes, rocket, ring, glove and hoover are lost.
	if(powerup_active == true)
	{
		if(powerup_type == "powerup_shoes(Clone)" || powerup_type == "powerup_rocket(Clone)" || powerup_type == "powerup_ring(Clone)" || powerup_type == "powerup_glove(Clone)" || powerup_type == "powerup_hoover(Clone)")
		{
		Kill_Powerup();
		}
	}
	}
	
	/// <summary>
	/// Needs a held object. FallDown is sent to it before the references are cleared.
	/// </summary>
	public void Remote_LetGo()
	{
		held_object.SendMessage ("FallDown", SendMessageOptions.DontRequireReceiver);
		LetGoOfBox();
	}
	
	void LetGoOfBox()
	{
		held_object = null;
		grabbing = false;
	}
	
	/// <summary>
	/// Moves this fighter's weight onto the target, 8 units above its head, with the remaining
	/// time. For example, 5.2 s left stays 5.2 s. The target's own powerup is removed first. This
	/// fighter's fields are cleared without destroying the object.
	/// </summary>
	void PassWeight(GameObject target)
	{
	Transform part_w = transform.Find(powerup_type);
		part_w.position = new Vector3(target.transform.position.x, target.transform.position.y+8f, target.transform.position.z);
		part_w.parent = target.transform;
		GameObject part_s = part_w.gameObject;
		part_s.GetComponent<powerup_pickup>().Powerup_Passed();
	if(target.GetComponent<arena_crate_controller>().powerup_active == true)
	{
	target.GetComponent<arena_crate_controller>().Kill_Powerup();
	}
		target.GetComponent<arena_crate_controller>().powerup_active = true;
		target.GetComponent<arena_crate_controller>().powerup_type = powerup_type;
		target.GetComponent<arena_crate_controller>().powerup_timer = powerup_timer;
		target.GetComponent<arena_crate_controller>().Item_NegativeResponse();
		powerup_active = false;
		powerup_type = string.Empty;
		powerup_timer = -1;
	}
	
	/// <summary>
	/// Expects a child named powerup_type. Local instances destroy it directly, and networked ones
	/// through Network.Destroy with its view ID.
	/// </summary>
	void Kill_Powerup()
	{
	powerup_active = false;
	Transform part = transform.Find(powerup_type);
	if(isLocal)
	{
	Destroy(part.gameObject);
	}
	else
	{
	Network.Destroy(part.gameObject.GetComponent<NetworkView>().viewID);
	}
	powerup_type = string.Empty;
	powerup_timer = -1;
	}
	
	/// <summary>
	/// Only local instances reset and destroy themselves here. A fall sets both the death timer and
	/// an Invoke of this, due in the same frame; the pending Invoke is dropped, so a death counts
	/// and respawns once.
	/// </summary>
	public void KillPlayer()
	{
		CancelInvoke("KillPlayer");
		if(isLocal)
		{
		// Reset clears powerups and action state before the object is destroyed in KillHim.
		Reset();
		KillHim();
		}
	}
	
	void KillHim()
	{
		// A boss-mode AI minion is removed from the boss's list and reported to the boss instead
		// of spawning an angel.
		if(isAI && boss_manager != null)
		{
			boss_manager.AIobjects.Remove(gameObject);
			boss_manager.bossObject.GetComponent<boss_papu_object>().MinionKilled();
		}
		else
		{
		Quaternion spawnrot = Quaternion.Euler(0f,180f,0f);	
			// A fall already spawned its own angel.
			if(!fallen)
			{
			Instantiate(angelPrefab, transform.position, spawnrot);
			}
		}
		if(isAI && boss_manager == null)
		{
			// In gamemodes with advItemType 3, an AI death scores for index 1 and, in BASH (the only
			// mode with a round_manager), respawns while the round is still undecided.
			gamemodes gm = GameObject.Find("gamemode_manager").GetComponent<gamemodes>();
			if(gm.advItemType == 3)
			{
			gm.playerScore[1]++;
				if(round_manager && round_manager.won == 0)
				{
				round_manager.SpawnPlayer(playerUsing);
				}
			}
		}
		Destroy(gameObject);
	}
	
	public void Win_Sound()
	{
		Win_Sound1();
	}
	
	void Win_Sound1()
	{
		if(winSound.Length != 0)
		{
		int it = UnityEngine.Random.Range(0, winSound.Length);
		voice.clip = winSound[it];
		voice.Play();
    }
}
	
	/// <summary>
	/// Halving gravity and doubling jumpHeight keeps the launch speed at sqrt(2 * 8 * 40) =
	/// sqrt(640), about 25.3, but doubles the time to the apex, from about 0.32 s to 0.63 s.
	/// </summary>
	public void LowGravSetup()
	{
        gravity = gravity/2f;
        jumpHeight = jumpHeight*2f;
    }
	
	/// <summary>
	/// With default gravity, jumpHeight 7 gives a launch speed of sqrt(1120), about 33.5.
	/// </summary>
	public void DingSetup()
	{
	jumpHeight += 3f;
	isDing = true;
	}
	
	/// <summary>
	/// Switches the AI component on after the given delay.
	/// </summary>
	public void Remote_AI_Delay(float time)
	{
	Invoke ("AI_Enable", time);
	}
	
	void AI_Enable()
	{
	gameObject.GetComponent<arena_crate_ai>().enabled = true;
	}
	
	/// <summary>
	/// Returns the fist and arm extension to their rest pose and hides them.
	/// </summary>
	void ResetPunch()
	{
		punch_mode = 0;
		punching = false;
		punch_timer = 0;
		if(fist)
		{
			fist.transform.localPosition = new Vector3(0,2.0f, 1.0f);
			arm_extension.transform.localPosition = new Vector3(0,1.87f, 0.8f);
			arm_extension.transform.localScale = new Vector3(0.3f,0.3f,0.5f);
			fist.SetActive(false);
			arm_extension.SetActive(false);
		}
	}
	
    /// <summary>
    /// Only records the press time and Jumping state after cancelling a taunt, lockout or attack.
    /// ApplyJumping launches if ground is touched within 0.1 s.
    /// </summary>
    public void BeginJump()
    {
    taunting = false;
    if(!isControllable)
    {
        idle_timer = 0f;
        isControllable = true;
    }
    if(attacking)
    {
        StopAttacking();
    }
    lastJumpButtonTime = Time.time;
    _characterState = CharacterState.Jumping;
    }
	
	float GetSpeed () {
		return moveSpeed;
	}
	
	bool IsGrabbing () {
		return grabbing;
	}
	
	bool IsJumping () {
		return jumping;
	}
	
	/// <summary>
	/// Reads the flags from the last controller.Move whose result was stored. Conveyor pushes do
	/// not update them.
	/// </summary>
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
	/// Stays true for 0.25 s after last touching ground. For example, walking off a ledge at t = 5
	/// reports grounded until t = 5.25.
	/// </summary>
	bool IsGroundedWithTimeout () {
		return lastGroundedTime + groundedTimeout > Time.time;
	}
	
	public void InstantStop()
	{
		moveSpeed = 0f;
	}
	
	/// <summary>
	/// Gives control back after 0.5 s. GainControl also clears starting, which DmgPlayer treats as
	/// protection.
	/// </summary>
	public void DelayControl()
	{
    Invoke ("GainControl", 0.5f);
	}
	
	public void GainControl()
	{
    moveSpeed = 0f;
	starting = false;
	isControllable = true;
	}
	
	/// <summary>
	/// Clears powerups, timers and action flags, restores the "Player" tag and resets the AI
	/// component, which must be present.
	/// </summary>
	public void Reset()
	{
    if(powerup_active)
    {
        Kill_Powerup();
    }
    invinc = false;
    grabbing = false;
    attacking = false;
    held_object = null;
    idle_timer = 0;
    attack_timer = 0;
    attack_cooldown = 0;
    attack_cooldown_gradual = 0;
    attack_cooldown_mode = 0;
    invinc_timer = 0;
    jumping = false;
    carry_timer = 0;
    winning = false;
    if(fist)
    {
        ResetPunch();
    }
	hitSource = Vector3.zero;
	throw_timer = 0;
	gameObject.tag = "Player";
    throwing = false;
    taunting = false;
    invinc_melee = false;
    invinc_melee_timer = 0;
	gameObject.GetComponent<arena_crate_ai>().Reset();
		lockRot = false;
	}
	
	/// <summary>
	/// Values are explicit ints. Update sets Idle, Walking, Attacking and Jumping, and Animate
	/// reads them.
	/// </summary>
	public enum CharacterState : int{
		Idle = 0,
		Walking = 1,
		Attacking = 2,
		WinPose = 3,
		Jumping = 4,
	}
}
