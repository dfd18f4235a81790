/*
 * Runs one arena character each frame. It reads controller axes and buttons, or the AI signal
 * fields, and turns them into camera-relative movement that either steers directly or drifts with
 * ice-style inertia, then applies gravity and buffered jumps and moves a CharacterController.
 * Update works in a fixed order: timers, flight and rocket handling and powerup expiry; then the
 * dying, winning and edge-falling branches, each of which returns early; then attacks, jumps,
 * movement, animation, contact damage and button presses. Mounting and dismounting reparent the
 * rig and the object held in bear, and onPolar changes both the animation choice and the attack
 * costs. Controllers change each other by writing powerup fields directly, and death runs from
 * dying and death_timer to KillPlayer, which resets state and destroys the object.
 */
#pragma warning disable 0219
	using UnityEngine;

public class arena_polar_controller : MonoBehaviour
{

	// The speed when walking
	public float walkMaxAnimationSpeed = 0.75f;
	
	// when jumping
	public float jumpAnimationSpeed = 1.15f;
	public float landAnimationSpeed = 0.5f;
	
	/// <summary>
	/// Base target speed for steering. Dragon_Setup doubles it and the rocket-carrying AI sets it
	/// to zero until deployment. It is also the divisor for stun length and jewel throw strength,
	/// so 12 gives a knock speed of 24 a ratio of 2.
	/// </summary>
	private float walkSpeed = 12f;
	private float carrySpeed = 8f;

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
	
	/// <summary>
	/// Awake copies this into Health, and HealPlayer clamps any gain back down to it; losses are
	/// not clamped there.
	/// </summary>
	public float maxHealth = 10;
	/// <summary>
	/// Indexes the 13-entry bone tables in Awake and the taunt speed table, and chooses attack cost
	/// and dash values in pairs such as 1/3 or 2/6. Awake returns early for -1, and replaces 12
	/// with a random value that isLabguy remembers.
	/// </summary>
	public int Char = 1;
	
	/// <summary>
	/// When false, KillPlayer does nothing, and Kill_Powerup removes the item through
	/// Network.Destroy instead of Destroy.
	/// </summary>
	public bool isLocal = true;
	
	public AudioSource voice;
	public Transform bone_hands;
	public Transform cosmetic_bone;
	GameObject cosmetic;
	public GameObject bear;
	public AnimationClip polar_idleAnim;
	public AnimationClip polar_runAnim;
	public Animation bear_anim;
	public Transform rig;
	public Transform rig_holder;
	public bear_script bear_solo;
	public GameObject spear_prefab;
	public GameObject spear;
	
	public bool jumpAllowed = true;
	public bool attackAllowed = true;
	
	public float inAirControlAcceleration = 3f;
	
	// Stores the health value of the player
	public float Health;
	/// <summary>
	/// Indexes the per-costume offset, rotation and scale arrays of the equipped cosmetic and is
	/// passed to voice loading, so it must be in range for those tables.
	/// </summary>
	public int Costume;
	
	// How high do we jump when pressing jump and letting go immediately
	private float jumpHeight = 4f;
	
	// The gravity for the character
	private float gravity = 80f;
	
	public AudioClip jumpSound;
	public AudioClip attackSound;
	public AudioClip[] damagedSound;
	public AudioClip[] fallSound;
	public AudioClip[] tauntSound;
	public AudioClip[] winSound;
	public AudioClip[] goodItemSound;
	public AudioClip[] badItemSound;
	public AudioClip[] spawnModeSound;
	public AudioClip fallingSound;
	public AudioClip splashSound;
	public AudioClip nudgeSound;

	// How fast does the character change speeds?  Higher is faster.
	private float speedSmoothing = 10f;
	
	public bool canJump = true;
	
	// Eliminating accidental double-jumps.
	private float jumpRepeatTime = 0.05f;
	
	// If you press the Spacebar right before landing, no extra height is added.
	private float jumpTimeout = 0.1f;
	/// <summary>
	/// Appended to every input name, so player 2 reads "Jump2" and "Horizontal2". It also indexes
	/// options_manager.playerColors and sets the Mode_Sound delay in seconds.
	/// </summary>
	public int playerUsing;
	public Vector3 spawn;
	public Quaternion spawnrot;
	private float groundedTimeout = 0.25f;
	
	// The camera doesnt start following the target immediately but waits for a split second to avoid too dramatic movements.
	private float lockCameraTimer = 0.0f;
	
	private Vector3 moveDirection = Vector3.zero;
	private Vector3 rotateDirection = Vector3.zero;
	
	// We will keep track of the character's current vertical speed here
	public float verticalSpeed = 0.0f;
	/// <summary>
	/// Scalar speed along moveDirection. Above 20, the stun halo shows and leaving the floor kills
	/// the character at once, without the mounted falling phase.
	/// </summary>
	public float moveSpeed = 0.0f;
	
	// The last collision flags returned from controller.Move 
	private CollisionFlags collisionFlags;
	
	// Are we jumping? (Initiated with jump button and not grounded yet)
	private bool jumping = false;
	private bool jumpingReachedApex = false;
	public int AttackForce;
	
	private bool movingBack = false;
	private float lastGroundedTime = 0.0f;
	
	/// <summary>
	/// Starts at -10 so that the 0.1 s buffer window in ApplyJumping is closed until BeginJump
	/// records a real press; DidJump sets it back to -10 so that one press gives one jump.
	/// </summary>
	private float lastJumpButtonTime = -10.0f;
	private float lastJumpTime = -1.0f;
	// Last time the jump button was clicked down
	// Last time we performed a jump
	
	private Vector3 inAirVelocity = Vector3.zero;
	
	public bool grabbing = false;
	private GameObject held_object;
	private GameObject mallet;
	/// <summary>
	/// Counts down stun or taunt time while isControllable is false. Non-ice steering is ignored
	/// while it is above zero.
	/// </summary>
	public float idle_timer = 0;
	private float attack_timer;
	private float attack_cooldown;
	private float attack_cooldown_gradual;
	private int attack_cooldown_mode;
	
	public bool attacking = false;
	private bool invinc = false;
	private float invinc_timer;
	private bool invinc_melee;
	private float invinc_melee_timer;
	
	public bool isAI = false;
	private Vector3 hitSource;
	public bool isControllable = true;
	public bool winning = false;
	private bool taunting = false;
	
	// signals for AI to communicate with
	public float signal_vertical = 0;
	/// <summary>
	/// Written by the AI, or by flight steering in Update and Fly_Setup, in the same -1 to 1 range
	/// as the raw input axes they replace.
	/// </summary>
	public float signal_horizontal = 0;
	public bool signal_x;
	public bool signal_o;
	public bool signal_attack;
	public bool signal_taunt;
	public bool ignoreDeath;
	
	public bool took_damage = false;
	private bool didInputMovement = false;
	private Animation _animation;
	
	public string powerup_type = string.Empty;
	public float powerup_timer = -1;
	public bool powerup_active = false;
	public bool dying = false;
	public bool fallen = false;
	private bool conv_fixer = false;
	public bool falling = false;
	public float fall_timer;
	/// <summary>
	/// Numeric values match the integers that SyncState accepts.
	/// </summary>
	private enum CharacterState
	{
		Idle = 0,
		Walking = 1,
		Attacking = 2,
		WinPose = 3,
		Jumping = 4,
	}
	
	/// <summary>
	/// Counts down only inside the dying branch of Update; reaching zero there calls KillPlayer.
	/// </summary>
	public float death_timer = -1;
	
	/// <summary>
	/// Attack meter from 0 to maxCharge. It refills at 0.5 per second when idle, attacks spend it,
	/// and during the edge-falling phase it is emptied and must be rebuilt by presses.
	/// </summary>
	public float charge = 1.0f;
	public float maxCharge = 1.0f;
	
	public GameObject arena_center;
	public bool crystalMode = false;
	public bool medalMode = false;
	public bool relicMode = false;
	
	public bool windEffect = false;
	public Transform wind;
	float windSpeed;
	GameObject mask;
	
	// polar controls
	public bool onPolar = true;
	/// <summary>
	/// Frames Update waits, once a bear_solo is present, before calling AttachPolar; with 2 the
	/// attach happens on the third such frame.
	/// </summary>
	private int polarAttachCount = 2;
	private bool polarAttached = false;
	
	public bool stickyGround = false;
	public bool fastMode = false;
	public bool longStun = false;
	
	//CUBEROBOT
	public GameObject robo_rocket;
	public GameObject robo_model;
	public AudioClip robo_timer;
	public AudioClip robo_timerdone;
	public AudioClip robo_step;
	public AudioClip robo_fly;
	/// <summary>
	/// Scale that the big and mini powerups grow or shrink from and return to, and that
	/// Kill_Powerup restores.
	/// </summary>
	public Vector3 orig_scale = Vector3.one;
	/// <summary>
	/// Seconds until the carried rocket deploys. It also sets the tick interval in
	/// Robo_Timer_Sound, so ticks speed up as it falls.
	/// </summary>
	public float rocket_timer = 4;
	public bool fly_on_target;
	public bool ignoreFalling;
	public bool isFlying;
	public Vector3 flight_target = Vector3.zero;
	public GameObject stun_halo;
	public bool canMove;
	/// <summary>
	/// Cooldown of 0.5 s, set on both sides after a weight or lightning pass, so the item cannot
	/// bounce straight back on the next frame of contact.
	/// </summary>
	public float weight_timer;
	public bool hasBomb = false;
	
	public bool isDragon;
	public bool isJoust;
	public bool scoreSteal;
	public bool noBlink;
	
	/// <summary>
	/// Chooses between inertial steering and speed smoothing (true) and direct steering with
	/// instant speed (false); it also changes attack costs, dash speeds and the damage rule.
	/// </summary>
	public bool icePhysics = true;
	public bool charging;
	public int charge_combo;
	
	/// <summary>
	/// True while a Char 11 attack is held. Charge drains at one unit per second until release or
	/// empty, and the drained amount sets the dash.
	/// </summary>
	public bool chargingUp;
	public float chargeStart;
	public bool isLabguy;
	public round_manager_dragon dd_manager;
	/// <summary>
	/// Caches the spawn pose and directions and fills Health, then turns off animation if a
	/// required clip is missing. It sets audio volumes, loads voices, finds hand and head bones and
	/// attaches the first equipped cosmetic.
	/// </summary>
	void Awake ()
	{
		_characterState = CharacterState.Idle;
		spawn = transform.position;
		spawnrot = transform.rotation;
		moveDirection = transform.TransformDirection (Vector3.forward);
		rotateDirection = transform.TransformDirection (Vector3.forward);
		Health = maxHealth;
		_animation = GetComponent<Animation> ();
		
		// Any missing required clip sets _animation to null, and every animation block in this
		// class checks _animation first, so the character then runs with no animation calls at
		// all.
		if (!idleAnimation) {
			_animation = null;
			Debug.Log ("No idle animation found. Turning off animations.");
		}
		if (!walkAnimation) {
			_animation = null;
			Debug.Log ("No walk animation found. Turning off animations.");
		}
		if (!jumpPoseAnimation && canJump) {
			_animation = null;
		}
		// Volume is 0.3 scaled by two option sliders; for example sfx 1 and master 0.5 give 0.15.
		GetComponent<AudioSource>().volume = 0.3f * options_manager.sfxVolume * options_manager.masterVolume;
		voice.volume = 0.3f * options_manager.voiceVolume * options_manager.masterVolume;
		if (Char == 11 && Costume != 3)
		{
			voice.volume = 0.9f * options_manager.voiceVolume * options_manager.masterVolume;
		}
		
		if (Char == 12)
		{
			voice.volume = 0.5f * options_manager.voiceVolume * options_manager.masterVolume;
			
			if (Costume != 2)
			{
				voice.pitch = voice.pitch * Random.Range(0.9f, 1.1f);
			}
			else
			{
				voice.pitch = voice.pitch * Random.Range(1.2f, 1.3f);
			}
		}
		
		// The steps below index arrays with Char and Char-1, so Char -1 returns here before any of
		// them runs.
		if (Char == -1)
		{
			
			return;
		}
		
		char_info.LoadVoices(ref damagedSound, char_info.snd_id.dmg, Char, Costume);
		char_info.LoadVoices(ref tauntSound, char_info.snd_id.taunt, Char, Costume);
		char_info.LoadVoices(ref winSound, char_info.snd_id.win, Char, Costume);		
		char_info.LoadVoices(ref fallSound, char_info.snd_id.fall, Char, Costume);
		char_info.LoadVoices(ref goodItemSound, char_info.snd_id.good, Char, Costume);
		char_info.LoadVoices(ref badItemSound, char_info.snd_id.bad, Char, Costume);
		char_info.LoadVoices(ref spawnModeSound, char_info.snd_id.mode, Char, Costume);
		
		// Both tables hold 13 entries, so Char must be between 0 and 12 here. An empty entry means
		// that the root transform stands in for the bone.
		string[] ch_Hands = new string[13]{string.Empty, "Bip001 R Forearm", string.Empty, "Bip001 R Forearm", "Bip001 R Hand", "Bip001 R Hand", string.Empty, string.Empty, string.Empty, string.Empty,string.Empty,string.Empty,string.Empty};
		if (ch_Hands[Char] != string.Empty)
		{
			bone_hands = FindDeepChild(transform, ch_Hands[Char]);
		}
		else
		{
			bone_hands = transform;
		}
		
		string[] ch_Head = new string[13]{string.Empty, "Bip001 Head", "Bip001 Head", "Bip001 Head", "Bip001 Head", "Bip001 Head", "Bip001 Head", "Head", "HD2", string.Empty, string.Empty, "HD2_1", "HD2"};
		if (ch_Head[Char] != string.Empty)
		{
			cosmetic_bone = FindDeepChild(transform, ch_Head[Char]);
		}
		else
		{
			cosmetic_bone = transform;
		}
		
		// The break means only the first equipped inventory item is attached. The equipped flags
		// are indexed by Char-1 and the per-costume arrays by Costume.
		if (GameObject.Find("gamemode_manager"))
		{
			gamemodes gm = GameObject.Find("gamemode_manager").GetComponent<gamemodes>();
			
			for (int i = 0; i < item_info.inventory.Count; i++)
			{
				if (item_info.inventory[i].equipped[Char-1])
				{
					int id = item_info.inventory[i].ID;
					cosmetic = Instantiate(gm.Cosmetics[id].prefab[Char-1], cosmetic_bone) as GameObject;
					Vector3 off = gm.Cosmetics[id].transform[Char-1].offset[Costume];
					Quaternion rot = Quaternion.Euler(gm.Cosmetics[id].transform[Char-1].rot[Costume]);
					Vector3 size = gm.Cosmetics[id].transform[Char-1].scale[Costume];
					cosmetic.transform.localRotation = rot;
					cosmetic.transform.localPosition = off;
					cosmetic.transform.localScale = size;
					
					break;
				}
			}
		}
		
		
		mask = GameObject.Find("mask");
		
		// Runs after the bone and cosmetic lookups, so those used 12. The integer Random.Range
		// excludes its upper bound, so the new Char is 1 to 11 when unlocked and 1 to 10
		// otherwise.
		if (Char == 12)
		{
			isLabguy = true;
			
			if (options_manager.secretChar_1_unlocked)
			{
				Char = Random.Range(1, 12);
			}
			else
			{
				Char = Random.Range(1, 11);
			}
		}
	}
	
	/// <summary>
	/// Moves the rig under bear_solo.center and zeroes its local pose so it follows the mount.
	/// Update calls it once, a few frames after a bear_solo is present.
	/// </summary>
	void AttachPolar ()
	{
		if (bear_solo)
		{
			rig.parent = bear_solo.center;
			rig.transform.localPosition = Vector3.zero;
			rig.transform.localRotation = Quaternion.identity;
			rig.transform.localScale = Vector3.one;
			
			
		}
	}
	
	/// <summary>
	/// Depth-first search: it checks direct children by name first, then recurses into each child
	/// in order and returns the first match, or null when no descendant has that name.
	/// </summary>
	public static Transform FindDeepChild(Transform aParent, string aName)
	{
		Transform result = aParent.Find(aName);
		if (result != null)
			return result;
		foreach(Transform child in aParent)
		{
			result = FindDeepChild(child, aName);
			if (result != null)
				return result;
		}
		return null;
	}
	
	/// <summary>
	/// Picks one clip by Char pair, indexing 0 to 5, so Char 11 needs at least six entries. A Char
	/// outside these pairs replays whatever clip the voice already holds.
	/// </summary>
	void Mode_Sound()
	{
		if (spawnModeSound.Length <= 0 || winning || dying)
		{
			return;
		}
		
		if (Char == 1 || Char == 3)
		{
			voice.clip = spawnModeSound[0];
		}
		else if (Char == 2 || Char == 6)
		{
			voice.clip = spawnModeSound[1];
		}
		else if (Char == 4 || Char == 9)
		{
			voice.clip = spawnModeSound[2];
		}
		else if (Char == 5 || Char == 10)
		{
			voice.clip = spawnModeSound[3];
		}
		else if (Char == 7 || Char == 8)
		{
			voice.clip = spawnModeSound[4];
		}
		else if (Char == 11)
		{
			voice.clip = spawnModeSound[5];
		}
		
		voice.Play();
	}
	
	/// <summary>
	/// Players are staggered by one second each, so player 3's mode line starts 3 s after the call.
	/// </summary>
	public void SetPlayer(int playa)
	{
		SyncUsing(playa);
		
		if (isLabguy)
		{
			Invoke("Mode_Sound", playerUsing * 1f);
		}
		
		if (!isAI)
		{
			GetComponent<arena_polar_ai>().enabled = false;
		}
	}
	
	/// <summary>
	/// Turns off ice physics, jumping and edge falling, and doubles walkSpeed, so 12 becomes 24.
	/// </summary>
	public void Dragon_Setup()
	{
		isDragon = true;
		icePhysics = false;
		jumpAllowed = false;
		ignoreFalling = true;
		walkSpeed = walkSpeed * 2;
	}
	
	public void Joust_Setup()
	{
		isJoust = true;
		icePhysics = false;
		jumpAllowed = false;
		ignoreFalling = true;
		
		spear = Instantiate(spear_prefab, transform.position, transform.rotation) as GameObject;
		spear.transform.parent = transform;
		// The spear sits 3 units up and 1.5 units along the current forward, both scaled by
		// localScale.x; at scale 1, facing +z, that is (0, 3, 1.5).
		spear.transform.localPosition = Vector3.zero + new Vector3(transform.forward.x * 1.5f * transform.localScale.x, 3*transform.localScale.x, transform.forward.z * 1.5f * transform.localScale.x);
		spear.transform.localRotation = Quaternion.Euler(180, 0, 0);
	}
	
	/// <summary>
	/// Stores the player index, then repaints shadows and outlines, which read playerUsing.
	/// </summary>
	void SyncUsing(int playa)
	{
		playerUsing = playa;

		SetShadows();
	}
	
	/// <summary>
	/// Builds a camera-relative target from the input and updates moveDirection, rotateDirection
	/// and moveSpeed. Ice mode turns both directions gradually and eases speed; otherwise direction
	/// snaps and speed jumps.
	/// </summary>
	void UpdateSmoothedMovementDirection ()
	{
		Transform cameraTransform = Camera.main.transform;
		bool  grounded = IsGrounded ();

		// Forward vector relative to the camera along the x-z plane	
		Vector3 forward = cameraTransform.TransformDirection(Vector3.forward);
		forward.y = 0;
		forward = forward.normalized;

		// Right vector relative to the camera
		// Always orthogonal to the forward vector
		Vector3 right = new Vector3(forward.z, 0, -forward.x);
		
		float v = 0.0f;
		float h = 0.0f;
		
		if (!isAI)
		{
			// The d-pad axis wins whenever it is non-zero; otherwise the analog axis is used.
			if (Input.GetAxisRaw ("Vertical_dpad" + playerUsing) == 0)
			{
				v = Input.GetAxisRaw ("Vertical" + playerUsing);
			}
			else
			{
				v = Input.GetAxisRaw ("Vertical_dpad" + playerUsing);
			}
			
			if (Input.GetAxisRaw ("Horizontal_dpad" + playerUsing) == 0)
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
		
		// Freeze zeroes the input here, so the rest of the method acts as if no stick were pushed.
		if (powerup_active && powerup_type == "freeze")
		{
			v = 0;
			h = 0;
		}
		
		if (v == 0 && h == 0)
		{
			didInputMovement = false;
		}
		else
		{
			didInputMovement = true;
		}
		
		// Only a clear backward push, below -0.2, counts as moving back, so small stick drift does
		// not.
		if (v < -0.2f)
		{
			movingBack = true;
		}
		else
		{
			movingBack = false;
		}
		
		// Target direction relative to the camera
		Vector3 targetDirection = h * right + v * forward;
		
		// Without ice, an attack locks steering, because a zero target skips all the turning
		// below.
		if (!icePhysics && attacking)
		{
			targetDirection = Vector3.zero;
		}
		//ICE PHYSICS
		
		if (targetDirection != Vector3.zero) {
			// Non-ice steering snaps straight to the input, but not while idle_timer is still
			// counting a stun or taunt.
			if (!icePhysics)
			{
				if (idle_timer <= 0)
				{
					moveDirection = targetDirection.normalized;
					rotateDirection = moveDirection;
				}
			}
			else
			{
				// Facing turns at 2400 degrees per second but travel turns at 500, so the
				// character turns faster than its path and slides; travel does not turn at all
				// while stunned or attacking.
				float rotSpeed = 500f;
				
				rotateDirection = Vector3.RotateTowards(rotateDirection, targetDirection, 2400 * Mathf.Deg2Rad * Time.deltaTime, 1000f);
				rotateDirection = rotateDirection.normalized;

				if (isControllable && !attacking)
				{
					moveDirection = Vector3.RotateTowards(moveDirection, targetDirection, rotSpeed * Mathf.Deg2Rad * Time.deltaTime, 1000f);
					moveDirection = moveDirection.normalized;	
				}
			}

			
			// Non-ice movement starts at full walking speed at once instead of accelerating.
			if (!icePhysics && !attacking && moveSpeed < walkSpeed)
			{
				moveSpeed = walkSpeed;
			}
		}
		else if (!icePhysics && !attacking && isControllable)
		{
			moveSpeed = 0;
		}
		// Apply acceleration
		
		float speedSmoothing2 = speedSmoothing * Time.deltaTime;
		
		// A diagonal stick gives a magnitude near 1.41, so it is clamped to 1 to stop diagonal
		// movement being faster.
		float targetSpeed = Mathf.Min(targetDirection.magnitude, 1.0f);
		
		if (IsGrounded ())
		{
			_characterState = CharacterState.Walking;
		}
		
		targetSpeed *= walkSpeed;
		
		// These multipliers stack; fast mode with shoes gives 12 × 1.5 × 1.5 = 27.
		if (fastMode)
		{
			targetSpeed *= 1.5f;
		}
		if (powerup_type == "powerup_shoes(Clone)")
		{
			targetSpeed *= 1.5f;
		}
		if (powerup_type == "powerup_slomo(Clone)")
		{
			targetSpeed *= 0.5f;
		}
		if (icePhysics)
		{
			// Both vectors are unit length, so the distance runs from 0, aligned, to 2, opposite.
			// At 90 degrees it is about 1.414, so the factor is (1.732 − 1.414) / 1.732 ≈ 0.18;
			// fully reversed it goes slightly negative.
			float angleDif = Vector3.Distance(rotateDirection, moveDirection);
			
			targetSpeed = targetSpeed * (Mathf.Sqrt(3) - angleDif) / Mathf.Sqrt(3);
		}
		
		
		// This replaces the 10 × deltaTime value above. Ice eases 1 × deltaTime of the gap per
		// frame, about 2% at 50 fps; joust uses 1, which sets the speed at once; other modes use
		// 0.5 × deltaTime.
		if (icePhysics)
		{
			speedSmoothing2 = 1 * Time.deltaTime;
		}
		else if (isJoust)
		{
			speedSmoothing2 = 1;
		}
		else
		{
			speedSmoothing2 = 0.5f * Time.deltaTime;
		}
		
		// A jousting dash keeps the speed StartAttack gave it instead of easing toward walking
		// speed.
		if (isJoust && attacking)
		{
			return;
		}
		moveSpeed = Mathf.Lerp(moveSpeed, targetSpeed, speedSmoothing2);
	}
	
	/// <summary>
	/// Turns a buffered jump press into upward speed when grounded. BeginJump only records the
	/// press time, so a press up to 0.1 s before landing still jumps on touchdown.
	/// </summary>
	void ApplyJumping ()
	{
		// Prevent jumping too fast after each other
		if (lastJumpTime + jumpRepeatTime > Time.time) {
			// Blocks a second jump within 0.05 s of the last one.
			return;
		}
		
		if (IsGrounded ()) {
			// Jump
			// - Only when pressing the button down
			// - With a timeout so you can press the button slightly before landing		
			if (canJump && Time.time < lastJumpButtonTime + jumpTimeout) {
				// With the default height 4 and gravity 80 this is √640 ≈ 25.3 units per second
				// upward.
				verticalSpeed = CalculateJumpVerticalSpeed (jumpHeight);
				JumpSnd();
				// SendMessage reaches DidJump on this component, which marks the jump and clears
				// the buffered press.
				SendMessage("DidJump", SendMessageOptions.DontRequireReceiver);
			}
		}
	}
	
	void JumpSnd()
	{
		GetComponent<AudioSource>().volume = 0.3f * options_manager.sfxVolume * options_manager.masterVolume;
		AudioSource SourceComponent = gameObject.GetComponent<AudioSource> ();
		SourceComponent.clip = jumpSound;
		GetComponent<AudioSource>().Play();
	}
	
	/// <summary>
	/// Zeroes vertical speed on the ground; in the air it subtracts gravity, twice over when jump
	/// is not held, so releasing early cuts the arc short.
	/// </summary>
	void ApplyGravity ()
	{
		// A jump that starts during an attack ends the attack and switches to the jump pose.
		if (jumping && attacking)
		{
			StopAttacking();
			_characterState = CharacterState.Jumping;
			Animate();
		}
		if (jumping && !jumpingReachedApex && verticalSpeed <= 0.0f) {
			jumpingReachedApex = true;
			SendMessage("DidJumpReachApex", SendMessageOptions.DontRequireReceiver);
		}
		
		if (IsGrounded ())
			verticalSpeed = 0.0f;
		else {
			// Holding jump falls at 80 units per second squared; letting go makes it 160.
			verticalSpeed -= gravity * Time.deltaTime;
			 
			if ((!isAI && !Input.GetButton("Jump"+playerUsing)) || (isAI && !signal_x))
			{
				verticalSpeed -= gravity * Time.deltaTime;
			}
		}
	}
	
	/// <summary>
	/// Solves v² = 2gh for v. LowGravSetup halves gravity and doubles height, so 2 × 8 × 40 gives
	/// the same √640 ≈ 25.3 takeoff with a longer, floatier arc.
	/// </summary>
	float CalculateJumpVerticalSpeed (float targetJumpHeight)
	{
		// From the jump height and gravity we deduce the upwards speed 
		// for the character to reach at the apex.
		return Mathf.Sqrt (2 * targetJumpHeight * gravity);
	}
	
	/// <summary>
	/// Called through SendMessage from ApplyJumping. It resets the buffered press time so the same
	/// press cannot jump again.
	/// </summary>
	void DidJump ()
	{
		jumping = true;
		jumpingReachedApex = false;
		lastJumpTime = Time.time;
		lastJumpButtonTime = -10;
		
		_characterState = CharacterState.Jumping;
		
		// Leaving a parent stops it carrying the character through the air.
		if (transform.parent)
		{
			transform.parent = null;
		}
	}
	
	void StopAttacking()
	{
		attack_timer = 0;
		attacking = false;
		// An attack ends at walking speed rather than a stop, so the dash eases out.
		moveSpeed = walkSpeed;
		_characterState = CharacterState.Idle;
	}
	
	/// <summary>
	/// Maps 0 to 4 onto CharacterState; any other value leaves the state as it is.
	/// </summary>
	void SyncState(int state)
	{
		if (state == 0)
		{
			_characterState = CharacterState.Idle;
		}
		else if (state == 1)
		{
			_characterState = CharacterState.Walking;
		}
		else if (state == 2)
		{
			_characterState = CharacterState.Attacking;
		}
		else if (state == 3)
		{
			_characterState = CharacterState.WinPose;
		}
		else if (state == 4)
		{
			_characterState = CharacterState.Jumping;
		}
	}
	
	CharacterState _characterState;
	
	/// <summary>
	/// Chooses a rider clip by state in priority order (jump, attack off mount, idle, walk or run),
	/// then chooses the bear's clip separately. Slomo halves each chosen speed.
	/// </summary>
	void Animate ()
	{
		// Freeze stops the animations in Freezing_Visuals and Smoking_Visuals; returning here
		// stops them restarting.
		if (powerup_active && powerup_type == "freeze")
		{
			return;
		}
		CharacterController controller = GetComponent<CharacterController>();
	
		if (_animation) {
			if (_characterState == CharacterState.Jumping) {
				// Until the apex the jump pose plays; after it the land clip plays, both clamped
				// on their last frame.
				if (!jumpingReachedApex) {
					_animation[jumpPoseAnimation.name].speed = 1.15f;
					if (powerup_active && powerup_type == "powerup_slomo(Clone)")
					{
						_animation[jumpPoseAnimation.name].speed *= 0.5f;
					}
					_animation[jumpPoseAnimation.name].wrapMode = WrapMode.ClampForever;
					_animation.CrossFade(jumpPoseAnimation.name);
				} else {
					_animation[landAnimation.name].speed = 0.5f;
					if (powerup_active && powerup_type == "powerup_slomo(Clone)")
					{
						_animation[landAnimation.name].speed *= 0.5f;
					}
					_animation[landAnimation.name].wrapMode = WrapMode.ClampForever;
					_animation.CrossFade(landAnimation.name);
				}
			}
			else if (_characterState == CharacterState.Attacking && !onPolar) {
				_animation[attackAnimation.name].wrapMode = WrapMode.Loop;
				if (Char == 2 || Char == 6)
				{
					_animation[attackAnimation.name].wrapMode = WrapMode.PingPong;
				}
				if (Char == 4)
				{
					_animation[attackAnimation.name].speed = 0.8f;
				}
				
				if (powerup_active && powerup_type == "powerup_slomo(Clone)")
				{
					_animation[attackAnimation.name].speed *= 0.5f;
				}
				_animation.Play(attackAnimation.name);
			}
			// Idle
			else if (controller.velocity.magnitude < 0.1f || onPolar) {
				_animation[idleAnimation.name].speed = 0.6f;
				if (powerup_active && powerup_type == "powerup_slomo(Clone)")
				{
					_animation[idleAnimation.name].speed *= 0.5f;
				}
				_animation.CrossFade(idleAnimation.name);
			}
			else if (_characterState == CharacterState.Walking)
			{
				// Below 0.7 the walk clip plays at the velocity clamped to 0.3, so 0.5 plays at
				// 0.3; faster movement uses run, capped at 0.6.
				if (controller.velocity.magnitude < 0.7f)
				{
					_animation[walkAnimation.name].speed = Mathf.Clamp(controller.velocity.magnitude, 0.0f, 0.3f);
					_animation[walkAnimation.name].wrapMode = WrapMode.Loop;
					if (powerup_active && powerup_type == "powerup_slomo(Clone)")
					{
						_animation[walkAnimation.name].speed *= 0.5f;
					}
					_animation.CrossFade(walkAnimation.name);
				}
				else
				{
					_animation[runAnimation.name].speed = Mathf.Clamp(controller.velocity.magnitude, 0.0f, 0.6f);
					if (powerup_active && powerup_type == "powerup_slomo(Clone)")
					{
						_animation[runAnimation.name].speed *= 0.5f;
					}
					_animation[runAnimation.name].wrapMode = WrapMode.Loop;
					_animation.CrossFade(runAnimation.name);
				}
			}
		}
		
		if (bear_anim && onPolar)
		{
			// Without stick input the bear idles even while sliding, so the ice drift after
			// release does not run its legs.
			if (!didInputMovement || controller.velocity.magnitude < 0.1f) {
				bear_anim[polar_idleAnim.name].speed = 0.6f;
				if (powerup_active && powerup_type == "powerup_slomo(Clone)")
				{
					bear_anim[polar_idleAnim.name].speed *= 0.5f;
				}
				bear_anim.CrossFade(polar_idleAnim.name);
			}
			else
			{
				bear_anim[polar_runAnim.name].speed = Mathf.Clamp(controller.velocity.magnitude, 0.0f, 1f);
				if (powerup_active && powerup_type == "powerup_slomo(Clone)")
				{
					bear_anim[polar_runAnim.name].speed *= 0.5f;
				}
				bear_anim.CrossFade(polar_runAnim.name);
			}
		}
	}
	
	public void Disable_Shadow()
	{
		Transform d = transform.Find("playershadow");
		d.gameObject.SetActive(false);
	}
	
	/// <summary>
	/// Sends the player index to the shadow projector, then tints outline materials on the
	/// character, its meshes and its bear. Outline mode 1 leaves materials untouched, mode 0 sets
	/// outline width to 0, and other modes color them with playerColors[playerUsing].
	/// </summary>
	void SetShadows()
	{
		Transform shad = transform.Find("playershadow");
		Projector proj = shad.gameObject.GetComponent<Projector>();
		if (!proj)
		{
			Debug.Log("PART NOT FOUND");
			return;
		}
		proj.GetComponent<player_shadow>().player = playerUsing;
		
		if (options_manager.outlinesMode == 1)
		{
			return;
		}
		
		SkinnedMeshRenderer[] skin = (SkinnedMeshRenderer[])FindObjectsOfType(typeof(SkinnedMeshRenderer));
		Material[] mat;

		foreach(SkinnedMeshRenderer skinned in skin)
		{
			// The scan covers every skinned renderer in the scene, so this parent check keeps only
			// those directly under this character.
			if (skinned.gameObject.transform.parent.gameObject == this.gameObject)
			{
				mat = skinned.materials;
				foreach(Material m in mat)
				{
					if (m.HasProperty("_OutlineColor"))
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
				// The edited material array is written back so the renderer uses the changed
				// instances.
				skinned.materials = mat;
			}
		}
		
		MeshRenderer[] meshs = base.GetComponentsInChildren<MeshRenderer>();
		
		foreach (MeshRenderer mesh in meshs)
		{
			mat = mesh.materials;
			
			foreach(Material m in mat)
			{
				if (m.HasProperty("_OutlineColor"))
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
			mesh.materials = mat;
		}
		
		if (bear)
		{
			skin = (SkinnedMeshRenderer[])FindObjectsOfType(typeof(SkinnedMeshRenderer));

			foreach(SkinnedMeshRenderer skinned in skin)
			{
				if (skinned.gameObject.transform.parent.gameObject == bear)
				{
					mat = skinned.materials;
					foreach(Material m in mat)
					{
						if (m.HasProperty("_OutlineColor"))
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
					skinned.materials = mat;
				}
			}
		}
	}
	
	/// <summary>
	/// Advances the character one frame. The dying, winning and falling branches each return early,
	/// so the input, movement and attack code at the end only runs for a live, grounded character.
	/// </summary>
	void Update ()
	{
		// Skips the whole frame while paused, so no timer advances.
		if (Time.timeScale == 0)
		{
			return;
		}
		
		if (weight_timer > 0)
		{
			weight_timer -= Time.deltaTime;
		}
		
		// With polarAttachCount 2 the frames go 2 to 1, 1 to 0, then attach, so the rig moves on
		// the third frame that has a bear_solo.
		if (!polarAttached && bear_solo)
		{
			if (polarAttachCount > 0)
			{
				polarAttachCount -= 1;
			}
			else
			{
				AttachPolar();
				polarAttached = true;
			}
		}
		
		// Flight keeps the body level and spins the model, and steers through the AI signal fields
		// toward flight_target. Each axis is clamped to ±1, so a target 3 units to the left gives
		// -1 and one 0.4 units left gives -0.4.
		if (isFlying)
		{
			transform.rotation = Quaternion.Euler(0, transform.rotation.eulerAngles.y, 0);
			rotateDirection = transform.forward;
			
			robo_model.transform.Rotate(robo_rocket.transform.right*20f);
			
			robo_rocket.SetActive(false);
			
			if (fly_on_target)
			{
				if (flight_target.x < transform.position.x)
				{
				
					signal_horizontal = Mathf.Max(-1, flight_target.x - transform.position.x);
				}
				else
				{
					signal_horizontal = Mathf.Min(1, flight_target.x - transform.position.x);
				}
				
				if (flight_target.z < transform.position.z)
				{
					signal_vertical = Mathf.Max(-1, flight_target.z - transform.position.z);
				}
				else
				{
					signal_vertical = Mathf.Min(1, flight_target.z - transform.position.z);
				}
			}
		}
		
		//CUBEROBOT
		if (isAI && robo_rocket && !isFlying)
		{
			walkSpeed = 0;
			attackAllowed = false;
			jumpAllowed = false;
			if (rocket_timer > 0)
			{
				rocket_timer -= Time.deltaTime;
				if (rocket_timer <= 0)
				{
					CancelInvoke("Robo_Timer_Sound");
					robo_rocket.transform.parent = null;
					robo_rocket.GetComponent<rocket_deployed>().Deploy();
					
					attackAllowed = true;
					walkSpeed = 12;
					robo_rocket = null;
					Robo_TimerEnd_Sound();
				}
			}
		}
		
		conv_fixer = false;
		// Cache the CharacterController.
		CharacterController controller = GetComponent<CharacterController>();
		
		// When a timed powerup runs out, weight kills its holder within 1 s, lightning freezes
		// every other player in the round list for 7 s, and aku calls Mask_Over. Jewel does
		// nothing and stays held, since the timer is no longer positive. Every other type is
		// removed.
		if (powerup_active && powerup_timer > 0)
		{
			powerup_timer -= Time.deltaTime;
			if (powerup_timer <= 0)
			{
				if (powerup_type == "powerup_weight(Clone)")
				{
					Transform powerup = transform.Find(powerup_type);
					powerup.gameObject.GetComponent<Renderer>().enabled = false;
					powerup.gameObject.GetComponent<powerup_pickup>().Deploy_Weight();
					dying = true;
					Health = 0;
					
					death_timer = 1;
				}
				
				else if (powerup_type == "powerup_lightning(Clone)")
				{
					round_manager_polar rm = GameObject.Find("round_manager_polar").GetComponent<round_manager_polar>();
					GameObject[] candidates = rm.playerObjects;
					
					foreach (GameObject player in candidates)
					{
						if (player && player != this.gameObject)
						{
							player.GetComponent<arena_polar_controller>().powerup_active = true;
							player.GetComponent<arena_polar_controller>().powerup_timer = 7;
							player.GetComponent<arena_polar_controller>().powerup_type = "freeze";
							player.GetComponent<arena_polar_controller>().Smoking_Visuals(true);
						}
					}
					Kill_Powerup();
				}

				else if (powerup_type == "powerup_aku(Clone)")
				{
					GameObject aku = transform.Find(powerup_type).gameObject;
					aku.GetComponent<powerup_pickup>().Mask_Over();
					Kill_Powerup();
				}
				
				else if (powerup_type == "powerup_jewel(Clone)")
				{
					
				}
				
				else {
					Kill_Powerup();
				}
			}

			// Big and mini ease scale toward 1.75× or 0.6× of orig_scale, moving 2 units of scale
			// per second, and change pitch; in the last second they ease back to normal.
			if (powerup_type == "big" && powerup_timer > 1)
			{
				transform.localScale = Vector3.MoveTowards(transform.localScale, orig_scale * 1.75f, 2f * Time.deltaTime);
				GetComponent<AudioSource>().pitch = 0.75f;
				voice.pitch = 0.75f;
			}
			else if (powerup_type == "big" && powerup_timer <= 1)
			{
				transform.localScale = Vector3.MoveTowards(transform.localScale, orig_scale, 2f * Time.deltaTime);
				GetComponent<AudioSource>().pitch = 1;
				voice.pitch = 1;
			}
			
			if (powerup_type == "mini" && powerup_timer > 1)
			{
				transform.localScale = Vector3.MoveTowards(transform.localScale, orig_scale * 0.6f, 2f * Time.deltaTime);
				GetComponent<AudioSource>().pitch = 1.5f;
				voice.pitch = 1.5f;
			}
			else if (powerup_type == "mini" && powerup_timer <= 1)
			{
				transform.localScale = Vector3.MoveTowards(transform.localScale, orig_scale, 2f * Time.deltaTime);
				GetComponent<AudioSource>().pitch = 1;
				voice.pitch = 1;
			}
			
		}
		
		// The dying branch turns off the controller and shadow, sinks the body at 15 units per
		// second, clears emission, plays the fall or death pose and counts death_timer down to
		// KillPlayer. Returning stops all other processing.
		if (dying)
		{
			if (GetComponent<CharacterController>())
			{
				GetComponent<CharacterController>().enabled = false;
			}
			Disable_Shadow();
			if (stun_halo)
			{
				stun_halo.SetActive(false);
			}
			
			if (Health <= 0)
			{	
				if (powerup_type != "powerup_weight(Clone)" || falling)
				{
					transform.position += -Vector3.up * 15 * Time.deltaTime;
				}
			}
			
			Renderer[] children = gameObject.GetComponentsInChildren<Renderer>();
			foreach (var child in children)
			{
				if (child.gameObject.tag != "SpinEffect" && child.gameObject.tag != "wumpa" && child.gameObject.tag != "crate")
				{
					foreach (var material in child.materials)
					{
						material.SetColor ("_EmissionColor", Color.black);
					}
				}
			}
			death_timer -= Time.deltaTime;
			
			if (_animation)
			{
				if (falling)
				{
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
					
					_animation[deadAnimation.name].speed = 1;
					if (powerup_active && powerup_type == "powerup_slomo(Clone)")
					{
						_animation[deadAnimation.name].speed *= 0.5f;
					}
					_animation.CrossFade(deadAnimation.name);
					_animation[deadAnimation.name].wrapMode = WrapMode.ClampForever;
				}
			}
			
			if (death_timer <= 0)
			{
				KillPlayer();
			}
			
			if (Health < 0)
			{
				Health = 0;
			}
			
			// This CrossFade comes after the death one, so a winner that is also dying fades to
			// the win clip.
			if (winning)
			{
				if (isLabguy)
				{
					Char = 12;
				}
				
				if (_animation)
				{
					if (Char == 1)
					{
						_animation[winAnimation.name].speed = 1;
					}			
					else if (Char == 2)
					{
						_animation[winAnimation.name].speed = 1;
					}
					else if (Char == 3)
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
			}
			return;
		}
		
		// A winner drops its parent, clears blink emission, plays the win clip and turns its yaw
		// toward -180, a deltaTime fraction of the remaining turn each frame; returning keeps
		// every control off.
		if (winning)
		{
			if (isLabguy)
			{
				Char = 12;
			}
			
			if (transform.parent)
			{
				transform.parent = null;
			}
			
			Renderer[] children = gameObject.GetComponentsInChildren<Renderer>();
			foreach (var child in children)
			{
				if (child.gameObject.tag != "SpinEffect" && child.gameObject.tag != "wumpa" && child.gameObject.tag != "crate")
				{
					foreach (var material in child.materials)
					{
						material.SetColor ("_EmissionColor", Color.black);
					}
				}
			}
			
			if (_animation)
			{
				if (Char == 1)
				{
					_animation[winAnimation.name].speed = 0.75f;
				}			
				else if (Char == 2)
				{
					_animation[winAnimation.name].speed = 0.75f;
				}
				else if (Char == 3)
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
			
			if (stun_halo)
			{
				stun_halo.SetActive(false);
			}
			
			if (ignoreDeath && Health < 0)
			{
				Health = 0;
			}
			transform.rotation = Quaternion.Lerp(transform.rotation, Quaternion.Euler(transform.rotation.x, -180, transform.rotation.z), Time.deltaTime);
			return;
		}
		
		// The halo shows while knocked along above 20 units per second, the same speed that makes
		// running off the floor instantly fatal.
		if (stun_halo && !isDragon && !isJoust)
		{
			if (moveSpeed > 20 && !attacking && !isFlying)
			{
				stun_halo.SetActive(true);
				stun_halo.transform.Rotate(Vector3.up * 300f * Time.deltaTime);
			}
			else
			{
				stun_halo.SetActive(false);
			}
		}
		
		// Edge check with a ray straight down from one unit above the feet. No hit, a trigger1 or
		// trigger2 hit, or a sticky floor hit below y 0 all count as off the floor; the flag
		// ground therefore means "no support".
		if (!falling && !ignoreFalling)
		{
			RaycastHit hit;
			bool ground = false;
			if (!Physics.Raycast(transform.position + Vector3.up, -Vector3.up))
			{
				ground = true;
			}
			
			if (!ground && Physics.Raycast(transform.position + Vector3.up, -Vector3.up, out hit))
			{
				if(hit.collider.tag == "trigger2" || hit.collider.tag == "trigger1")
				{
					ground = true;
				}
				
				if (stickyGround && hit.collider.tag == "Floor")
				{
					if (hit.point.y < 0)
					{
						ground = true;
					}
				}
				
				// trigger1 skips the falling phase and kills at once, with a 1.5 s death timer.
				if(hit.collider.tag == "trigger1")
				{
					falling = false;
					Health = 0;
					death_timer = 1.5f;
					dying = true;
					falling = true;
					Sound_Splash();
					
					return;
				}
			}
			if (ground)
			{
				// Instant death when leaving the floor fast, when unmounted and more than 4 units
				// under the spawn height, or while frozen. The body turns to face arena_center
				// first, so the sink runs from that facing.
				if (moveSpeed > 20 || (!onPolar && transform.position.y < spawn.y - 4) || (powerup_active && powerup_type == "freeze"))
				{
					transform.LookAt(new Vector3(arena_center.transform.position.x, transform.position.y, arena_center.transform.position.z));
					moveDirection = transform.forward;
					rotateDirection = transform.forward;
					Health = 0;
					death_timer = 1.5f;
					dying = true;
					Sound_Splash();
					falling = true;
					return;
				}
				else if (onPolar)
				{
					// A mounted character at the edge instead gets 1.5 s of falling with an empty
					// charge, during which it can recover.
					transform.LookAt(new Vector3(arena_center.transform.position.x, transform.position.y, arena_center.transform.position.z));
					moveDirection = transform.forward;
					rotateDirection = transform.forward;
					falling = true;
					fall_timer = 1.5f;
					charge = 0;
					invinc = false;
					invinc_melee = false;
					Sound_Falling();
				}
			}
		}
		
		// Falling phase: death comes after 1.5 s, or at once when frozen, below y 0, or with
		// nothing inside a radius-1 sphere 1.5 units under the body. Charge drains 0.5 per second
		// and each attack press adds 0.2; full charge pulls the character back toward the centre
		// it faces. For example, six presses in the first 0.2 s give 1.2 − 0.1 = 1.1, which is
		// enough.
		if (falling)
		{
			if (fall_timer > 0)
			{
				fall_timer -= Time.deltaTime;
			}
			else
			{
				falling = false;
				Health = 0;
				death_timer = 1.5f;
				dying = true;
				falling = true;
				Sound_Splash();
			}
			
			if ((powerup_active && powerup_type == "freeze") || transform.position.y < 0)
			{
				falling = false;
				Health = 0;
				death_timer = 1.5f;
				dying = true;
				falling = true;
				Sound_Splash();
			}
			
			var overlaps = Physics.OverlapSphere ((transform.position)+-Vector3.up * 1.5f , 1);
			
			if (overlaps.Length == 0)
			{
				falling = false;
				Health = 0;
				death_timer = 1.5f;
				dying = true;
				falling = true;
				Sound_Splash();
			}
			
			if (charge > 0)
			{
				charge -= 0.5f * Time.deltaTime;
			}
			
			if ((!isAI && Input.GetButtonDown("attack" + playerUsing)) || (isAI && signal_attack))
			{
				if (Char != -1)
				{
					charge += 0.2f;
				}
			}
			
			// Jumping from the edge gives up the mount: BeginJump dismounts, and the bear is told
			// to fall on its own.
			if ((!isAI && Input.GetButtonDown("Jump" + playerUsing) && jumpAllowed))
			{
				charge = maxCharge;
				bear_solo.StartFalling();
				BeginJump();
				falling = false;
				GetComponent<AudioSource>().Stop();
				GetComponent<arena_polar_ai>().StopFalling();
			}
			if (isAI && signal_x && jumpAllowed && Char != -1)
			{
				charge = maxCharge;
				bear_solo.StartFalling();
				BeginJump();
				falling = false;
				GetComponent<AudioSource>().Stop();
				transform.position += new Vector3(transform.forward.x * 0.5f, 0.05f, transform.forward.z * 0.5f);
				GetComponent<arena_polar_ai>().StopFalling();
			}
			
			if (charge >= maxCharge)
			{
				charge = maxCharge;
				falling = false;
				GetComponent<AudioSource>().Stop();
				transform.position += new Vector3(transform.forward.x * 0.5f, 0.05f, transform.forward.z * 0.5f);
				GetComponent<arena_polar_ai>().StopFalling();
			}
			
			// Returns so that neither movement nor attacks run while hanging at the edge.
			return;
		}
		
		// Invincibility blinks by setting yellow emission on even frames and black on odd ones;
		// when the timer ends it sets black once and clears invinc.
		if (invinc && invinc_timer > 0)
		{
			invinc_timer -= Time.deltaTime;
			
			Renderer[] children = gameObject.GetComponentsInChildren<Renderer>();

			int i = Time.frameCount;
			bool blink = false;
			if (i % 2 == 0)
			{
				blink = true;
			}
			
			if (invinc_timer <= 0)
			{
				invinc = false;
				
				foreach (var child in children)
				{
					if (child.gameObject.tag != "SpinEffect" && child.gameObject.tag != "wumpa" && child.gameObject.tag != "crate")
					{
						foreach (var material in child.materials)
						{
							material.SetColor ("_EmissionColor", Color.black);
						}
					}
				}
			}
			else
			{
				foreach (var child in children)
				{
					if (child.gameObject.tag != "SpinEffect" && child.gameObject.tag != "wumpa" && child.gameObject.tag != "crate")
					{
						if (blink)
						{
							foreach (var material in child.materials)
							{
								material.SetColor ("_EmissionColor", Color.yellow * 0.5f);
							}
						}
						else
						{
							foreach (var material in child.materials)
							{
								material.SetColor ("_EmissionColor", Color.black);
							}
						}
					}
				}
			}
		}

		// The timer ends the attack through StopAttacking. Joust sets it to -1, so a joust dash
		// never ends by time and stops only on a hit, a wall or a jump.
		if (attacking)
		{
			_characterState = CharacterState.Attacking;
			Animate();
			if (attack_timer > 0)
			{	
				attack_timer -= Time.deltaTime;
				if (attack_timer <= 0)
				{
					StopAttacking();
				}
			}
		}
		
		// Refills at 0.5 per second, so an empty meter needs 2 s to reach 1; it does not refill
		// while attacking, charging up or falling.
		if (charge < maxCharge && !falling && !attacking && !chargingUp)
		{
			charge += 0.5f * Time.deltaTime;

			if (charge > maxCharge)
			{
				charge = maxCharge;
			}
		}
		
		// Starting death here only sets the flags and a 2 s timer; the dying branch at the top
		// runs it from the next frame.
		if (!ignoreDeath && Health <= 0)
		{
			dying = true;
			death_timer = 2;
			
			return;
		}
		
		// BeginJump only records the press; ApplyJumping later this frame does the actual jump if
		// the character is grounded.
		if (!isAI && Input.GetButtonDown("Jump" + playerUsing) && jumpAllowed && canMove)
		{
			if (!(powerup_active && powerup_type == "freeze"))
			{
				BeginJump();
			}
		}
		
		if (isAI && signal_x && jumpAllowed && canMove)
		{
			if (!(powerup_active && powerup_type == "freeze"))
			{
				BeginJump();
			}
		}
		// Fly_Setup leaves signal_x set, so a flying character re-presses jump every frame until
		// it lands.
		if (isFlying && signal_x)
		{
			BeginJump();
		}
		UpdateSmoothedMovementDirection ();
		
		if (!attacking && !taunting)
		Animate ();
		
		// Gravity comes before jumping because ApplyGravity zeroes vertical speed on the ground;
		// the other order would cancel a jump on the frame it starts.
		ApplyGravity ();
		
		ApplyJumping ();
		
		if (idle_timer > 0 && taunting && _animation)
		{
			float speedFloat = 1;
			// Indexed by Char, with 17 entries; Char -1 would be out of range here.
			float[] speedVals = {1f, 0.75f, 0.625f, 0.575f, 0.8f, 0.6f, 0.75f, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1};
			speedFloat = speedVals[Char];
			
			_animation[tauntAnimation.name].speed = speedFloat;
			_animation[tauntAnimation.name].wrapMode = WrapMode.ClampForever;
			if (powerup_active && powerup_type == "powerup_slomo(Clone)")
			{
				_animation[tauntAnimation.name].speed *= 0.5f;
			}
			_animation.CrossFade(tauntAnimation.name);
		}
		
		// Counts the stun or taunt down and gives control back when it reaches zero.
		if (!isControllable && idle_timer > 0)
		{
			idle_timer -= Time.deltaTime;
			
			if (idle_timer <= 0)
			{
				taunting = false;
				isControllable = true;
				idle_timer = 0;
			}
		}

		// Horizontal travel, vertical speed and air velocity are all in units per second until the
		// deltaTime scaling below; for example moveSpeed 12 at 0.02 s moves 0.24 units.
		Vector3 moveControl = (moveDirection * moveSpeed) + new Vector3(0, verticalSpeed, 0) + inAirVelocity;
		
		if (windEffect)
		{
			windSpeed = mask.GetComponent<mask_script>().windSpeed;
			moveControl += wind.forward * windSpeed;
		}
		
		if (stickyGround && transform.parent)
		{
			if (transform.parent.forward.y != 0)
			{
				// The parent's local tilt pushes the character downhill; a z angle of 14 degrees
				// adds 14 / 7 × 0.1 = 0.2 units per second along x.
				Vector3 gravAdd = new Vector3(transform.parent.localRotation.eulerAngles.z/7 * 0.1f, 0, transform.parent.localRotation.eulerAngles.x/-7 * 0.1f);
				
				moveControl += gravAdd;
			}
		}
		
		moveControl *= Time.deltaTime;
		
		// Move the controller
		if (canMove)
		{
			// When canMove is false, collisionFlags is not refreshed, so IsGrounded keeps the
			// result of the last real Move.
			collisionFlags = controller.Move (moveControl);
		}
		transform.rotation = Quaternion.LookRotation (rotateDirection);
		
		// Landing from a jump clears air velocity, plays the land clip and sends DidLand.
		if (IsGrounded ()) {
			lastGroundedTime = Time.time;
			inAirVelocity = Vector3.zero;
			if (jumping) {
				jumping = false;
				
				if (_animation) {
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
		
		if (attacking) {
			// Everything within 2.75 units is hit again on every frame of the attack, and each hit
			// cuts speed by a quarter, so steady contact takes 24 to 18 to 13.5.
			Collider[] hits = Physics.OverlapSphere (transform.position, 2.75f);
			
			for (int i=0; i < hits.Length; i++)
			{
				if (hits[i].gameObject.tag == "Player" && hits[i].gameObject != this.gameObject && hits[i].gameObject != bear)
				{
					if (isJoust)
					{
						StopAttacking();
					}
					MeleeDamage(hits[i].gameObject, false);
					moveSpeed *= 0.75f;
					if (isJoust)
					{
						KnockBack();
					}
				}
				
				else if (hits[i].gameObject.tag == "crate")
				{
					if (!isJoust && !isDragon)
					{
						if (hits[i].gameObject != bear)
						{
							hits[i].gameObject.GetComponent<bear_script>().TakeDamage(moveSpeed, transform);
							moveSpeed *= 0.75f;
						}
					}
					else
					{
						hits[i].gameObject.GetComponent<crate_powerup>().Explode(hits[i].transform.position);
						moveSpeed *= 0.75f;
					}
				}
				
				else if (hits[i].gameObject.tag == "trigger3")
				{
					hits[i].gameObject.GetComponent<bearm_tnt_rigid>().TakeDamage(moveSpeed, transform);
					moveSpeed *= 0.75f;
				}
				else if (hits[i].gameObject.tag == "Walls" && isJoust)
				{
					StopAttacking();
					KnockBack();
				}
				
				if (isJoust)
				{
					// Each collected item raises charge_combo to at most 5, and the score starts
					// at -charge_combo. Gold gives -10 unless relicMode, silver -5, crystalMode
					// scores 0 for the first item, and medalMode flips the sign. For example, the
					// third plain item scores -3, or +3 in medalMode; the result is applied
					// through Heal_Player and Health is clamped at 0.
					if (hits[i].tag == "wumpa" && hits[i].name != "powerup_shoes(Clone)" && hits[i].name != "powerup_ring(Clone)")
					{
						if(charge_combo < 5)
						{
							charge_combo += 1;
						}
						GameObject m = hits[i].gameObject;
						int score_count = -charge_combo;
						bool isGold = m.GetComponent<mush_object>().isGold;
						bool isSilver = m.GetComponent<mush_object>().isSilver;
						if (isGold && !relicMode)
						{
							score_count = -10;
						}
						
						if (isSilver)
						{
							score_count = -5;
						}
						
						if (crystalMode && charge_combo < 2)
						{
							score_count = 0;
						}
						
						if (relicMode && isGold && !isAI)
						{
							GameObject pTime = GameObject.Find("gui_arcade_timer");
							pTime.GetComponent<arc_timer>().FreezeTimer(-score_count);
						}
						
						if (medalMode)
						{
							score_count = -score_count;
						}
						Heal_Player(score_count);
						if (Health < 0)
						{
							Health = 0;
						}
						
						m.GetComponent<mush_object>().SpawnScore(playerUsing, score_count);
						m.GetComponent<mush_object>().Explode(false, playerUsing);
					}
					
					else if (hits[i].tag == "crate")
					{
						hits[i].GetComponent<crate_powerup>().JustSpun(Vector3.zero, transform);
					}
				}
			}
		}
		
		// A held Char 11 attack drains charge at one unit per second; emptying or releasing the
		// button launches it, and StartAttack turns the drained amount into the dash.
		if (chargingUp)
		{
			if (charge > 0)
			{
				charge -= Time.deltaTime;
			}
			else
			{
				chargingUp = false;
				StartAttack();
				AttackSound();
			}
		
			if ((!isAI && Input.GetButtonUp("attack" + playerUsing)) || (isAI && !signal_attack))
			{
				chargingUp = false;
				StartAttack();
				AttackSound();
			}
		}
		
		if ((!isAI && Input.GetButtonDown("attack" + playerUsing)) || (isAI && signal_attack))
		{
			// Freeze returns from Update here, so the taunt and interact checks below are skipped
			// this frame too.
			if (powerup_active && powerup_type == "freeze")
			{
				return;
			}
			
			if (powerup_active)
			{
				if (powerup_type == "powerup_jewel(Clone)")
				{
					int pedestal_id = 1;
					
					// Picks a pedestal by the flat x-z distance from the fixed point (17.4, -45):
					// under 12 gives 5, under 25 gives 3, under 34 gives 2, otherwise 1. For
					// example, a distance of 20 gives 3.
					float dist = Vector2.Distance(new Vector2 (this.transform.position.x, this.transform.position.z), new Vector2 (17.4f, -45));
					if (dist < 34)
					{
						if (dist < 25)
						{
							if (dist < 12)
							{
								pedestal_id = 5;
							}
							else
							{
								pedestal_id = 3;
							}
						}
						else
						{
							pedestal_id = 2;
						}
					}
					
					// A throw outside the active zone gets pedestal 0. In crystalMode this applies
					// only to human players; otherwise only while the zone is changing.
					if (dd_manager.crystalMode)
					{
						if (dd_manager.dd_zone_active != pedestal_id && !isAI)
						{
							pedestal_id = 0;
						}
					}
					else
					{
						if (dd_manager.dd_zone_change && dd_manager.dd_zone_active != pedestal_id)
						{
							pedestal_id = 0;
						}
					}
					
					GameObject powerUp = transform.Find(powerup_type).gameObject;
					// Throw strength is the current speed over walking speed, so running at 24
					// with walkSpeed 12 gives 2.
					powerUp.GetComponent<powerup_pickup>().Deploy_Jewel(playerUsing, transform.forward, pedestal_id, moveSpeed/walkSpeed, false);
					powerUp.transform.parent = null;
					powerUp.transform.position = transform.position + transform.forward * 5 + transform.up * 4;
					powerup_active = false;
					powerup_type = string.Empty;
				}
				else if (powerup_type == "powerup_ring(Clone)")
				{
					GameObject powerUp = transform.Find(powerup_type).gameObject;
					powerUp.GetComponent<powerup_pickup>().Deploy_Ring(playerUsing, true, medalMode, relicMode, isAI);
					Kill_Powerup();
					return;
				}
			}
			
			if (!jumping && !attacking && attackAllowed && canMove)
			{
				if (!isControllable)
				{
					isControllable = true;
					idle_timer = 0;
				}
				
				if (taunting)
				{
					taunting = false;
					
					if (_animation)
					{
						_animation.Stop();
						_animation.Play(attackAnimation.name);
					}
					
					idle_timer = 0;
				}
				
				bool chargeAllows = false;
				
				// Off the mount or without ice, every attack costs 0.5. Mounted on ice the cost
				// depends on the Char pair, from 0.5 up to 1; for example a Char 4 with full
				// charge is left with 0.25 and must wait 1 s to afford another.
				if (!onPolar || !icePhysics)
				{
					if (charge >= 0.5f)
					{
						chargeAllows = true;
						charge -= 0.5f;
					}
				}
				else if (Char == 1 || Char == 3)
				{
					if (charge >= 0.5f)
					{
						chargeAllows = true;
						charge -= 0.5f;
					}
				}
				else if (Char == 2 || Char == 6)
				{
					if (charge >= 1f)
					{
						chargeAllows = true;
						charge -= 1;
					}
				}
				else if (Char == 4 || Char == 9)
				{
					if (charge >= 0.75f)
					{
						chargeAllows = true;
						charge -= 0.75f;
					}
				}
				else if (Char == 5 || Char == 10)
				{
					if (charge >= 0.5f)
					{
						chargeAllows = true;
						charge -= 0.5f;
					}
				}
				else if (Char == 7 || Char == 8)
				{
					if (charge >= 0.66f)
					{
						chargeAllows = true;
						charge -= 0.66f;
					}
				}
				else if (Char == -1)
				{
					if (charge >= 1f)
					{
						chargeAllows = true;
						charge -= 1;
					}
				}
				
				// Char 11 never spends a fixed cost; it enters charge-up, and chargeStart records
				// where the drain began.
				if (Char == 11)
				{
					chargingUp = true;
					chargeAllows = false;
					chargeStart = charge;
				}
				
				if (chargeAllows)
				{
					StartAttack();
					AttackSound();
				}
			}
		}
		
		if ((!isAI && Input.GetButtonDown("taunt" + playerUsing)) || (isAI && signal_taunt))
		{
			if (powerup_active && powerup_type == "freeze")
			{
				return;
			}
			// A taunt locks control for 1 s, which the idle_timer countdown above gives back, and
			// plays a random taunt line if any are loaded.
			if (!attacking && !IsJumping () && isControllable && canMove)
			{
				taunting = true;
				idle_timer = 1;
				isControllable = false;
				
				if (tauntSound.Length != 0)
				{
					int id = Random.Range(0, tauntSound.Length);
					voice.clip = tauntSound[id];
					voice.Play();
				}
			}
		}
		
		// For the AI, the attack signal also fires this check, so an AI holding a bomb deploys it
		// on the same signal as an attack.
		if ((!isAI && Input.GetButtonDown("interact" + playerUsing)) || (isAI && signal_attack))
		{
			if (hasBomb && powerup_type != "freeze")
			{
				GameObject powerUp = transform.Find("powerup_bomb(Clone)").gameObject;
				powerUp.GetComponent<powerup_pickup>().Deploy_Rocket(playerUsing);
				Kill_Powerup();
				hasBomb = false;
			}
		}
	}
	
	/// <summary>
	/// Sets dash duration and speed per Char, then applies mode overrides and speed multipliers,
	/// and locks travel to the current facing. For Char 11 the drained charge sets both; for
	/// example chargeStart 1 released at 0.6 gives 0.4 s and 36 × 0.4 = 14.4, clamped into 12 to
	/// 36.
	/// </summary>
	void StartAttack ()
	{
		attacking = true;
		if (Char == 1 || Char == 3)
		{
			attack_timer = 0.4f;
			moveSpeed = 24;
		}
		else if (Char == 2 || Char == 6)
		{
			attack_timer = 0.6f;
			moveSpeed = 32;
		}
		else if (Char == 4 || Char == 9)
		{
			attack_timer = 0.5f;
			moveSpeed = 28;
		}
		else if (Char == 5 || Char == 10)
		{
			attack_timer = 0.4f;
			moveSpeed = 24;
		}
		else if (Char == 7 || Char == 8)
		{
			attack_timer = 0.5f;
			moveSpeed = 26;
		}
		else if (Char == 11)
		{
			float chargeBalance = chargeStart - charge;
			
			attack_timer = Mathf.Clamp(chargeBalance, 0.1f, 1f);
			moveSpeed = Mathf.Clamp(36 * chargeBalance, 12, 36);
		}
		else if (Char == -1)
		{
			attack_timer = 0.6f;
			moveSpeed = 24;
		}
		
		// Off the mount or without ice, the per-Char values are replaced: 15, or 22 without ice,
		// or 30 for joust, all lasting 0.5 s.
		if (!onPolar || !icePhysics)
		{
			moveSpeed = 15;
			if (!icePhysics)
			{
				moveSpeed = 22;
				if (isJoust)
				{
					moveSpeed = 30;
				}
			}
			attack_timer = 0.5f;
			
			if (Char == 11 && !onPolar && icePhysics)
			{
				float chargeBalance = chargeStart - charge;
				
				attack_timer = Mathf.Clamp(chargeBalance, 0.1f, 1f);
				moveSpeed = Mathf.Clamp(20 * chargeBalance, 12, 20);
			}
		}
		
		// Fast mode and shoes each multiply by 1.25 and can stack, so 24 becomes 37.5.
		if (fastMode)
		{
			moveSpeed *= 1.25f;
		}
		if (powerup_type == "powerup_shoes(Clone)")
		{
			moveSpeed *= 1.25f;
		}
		// Joust sets an endless timer and restarts the collection combo for this dash.
		if (isJoust)
		{
			charge_combo = 0;
			attack_timer = -1;
			charging = true;
		}
		moveDirection = transform.forward;
		rotateDirection = transform.forward;
	}

	/// <summary>
	/// Handles contact from the controller's own movement: death planes, pickups, breakable walls,
	/// mounting, body contact, the death trigger, sticky floors and the robot landing.
	/// </summary>
	void OnControllerColliderHit (ControllerColliderHit hit) {
	
		GameObject hitObj = hit.collider.gameObject;
		Rigidbody body = hit.collider.attachedRigidbody;
		
		// Falling onto the death plane hides every mesh, plays a random fall line and marks the
		// character dying.
		if (hitObj.name == "Death_plane")
		{
			int rand = 0;
			if (fallSound.Length != 0)
			{
				rand = Random.Range(0, fallSound.Length);
				voice.clip = fallSound[rand];
				voice.Play();
			}
			
			Health = 0;
			fallen = true;
			SkinnedMeshRenderer[] rends = GetComponentsInChildren<SkinnedMeshRenderer>();
			foreach(var rend in rends)
			{
				rend.enabled = false;
			}
			MeshRenderer[] mesh = GetComponentsInChildren<MeshRenderer>();
			foreach (var mash in mesh)
			{
				mash.enabled = false;
			}
			dying = true;
			// The death waits for the fall voice clip, or not at all when none is loaded.
			float fallLength = fallSound.Length != 0 ? fallSound[rand].length : 0f;
			// The dying branch will also reach KillPlayer when this timer ends, and KillPlayer
			// cancels the pending Invoke, so the death runs once.
			death_timer = fallLength;
			Invoke("KillPlayer", fallLength);
			return;
		}
		
		// Only loose pickups with no parent are collected; the listed clone names are excluded.
		if (hitObj.tag == "wumpa" && hitObj.name != "wumpa(Clone)" && hitObj.name != "powerup_wumpa(Clone)" && !hitObj.transform.parent && hitObj.name != "balloon(Clone)" && hitObj.name != "mush(Clone)")
		{
			Powerup_Pickup(hitObj);
		}
		
		// Outside joust, a wall stops the character, plays its sound and switches off its renderer
		// and collider, so it breaks only once.
		if (hitObj.tag == "Walls" && !isJoust)
		{
			moveSpeed = 0;
			hitObj.GetComponent<AudioSource>().Play();
			hitObj.GetComponent<MeshRenderer>().enabled = false;
			hitObj.GetComponent<BoxCollider>().enabled = false; 
		}
		
		if (hitObj.tag == "crate" && !onPolar)
		{
			// Mounting needs the character above the bear's attach point, grounded, and the bear
			// neither dying nor blocked.
			if (transform.position.y > hitObj.transform.Find("attach").position.y && IsGrounded() && !hitObj.GetComponent<bear_script>().dying && !hitObj.GetComponent<bear_script>().blocked)
			{
				Mount_Polar(hitObj);
			}
		}
		
		if (hitObj.tag == "Player" && !isFlying && powerup_type != "freeze")
		{
			if (isJoust)
			{
				StopAttacking();
			}
			// Body contact passes isControllable as isNudge, so a controllable character gives a
			// nudge while a stunned, sliding one does not.
			MeleeDamage(hitObj, isControllable);
			if (isJoust)
			{
				KnockBack();
			}
			moveSpeed *= 0.75f;
		}
		
		if (hitObj.tag == "Walls" && isJoust && attacking)
		{
			StopAttacking();
			KnockBack();
		}
		
		// trigger2 contact kills at once with a short 0.5 s timer, facing arena_center.
		if (hitObj.tag == "trigger2")
		{
			transform.LookAt(new Vector3(arena_center.transform.position.x, transform.position.y, arena_center.transform.position.z));
			moveDirection = transform.forward;
			rotateDirection = transform.forward;
			Health = 0;
			death_timer = 0.5f;
			dying = true;
			Sound_Splash();
			falling = true;
			return;
		}
		
		// On a sticky floor the character is parented to arena_center so it moves and tilts with
		// it.
		if (stickyGround && !transform.parent && hitObj.tag == "Floor")
		{
			transform.parent = arena_center.transform;
			transform.localRotation = Quaternion.Euler(0, transform.localRotation.y, 0);
		}
		
		// A flying robot that touches the floor lands: it stops, hands steering back to the AI and
		// restarts the rocket ticking 0.5 s later.
		if (isFlying && Char == -1 && hitObj.tag == "Floor")
		{
			Invoke ("Robo_Timer_Sound", 0.5f);
			isFlying = false;
			ignoreFalling = false;
			signal_x = false;
			signal_vertical = 0;
			robo_model.transform.localRotation = Quaternion.Euler(0, 180, 0);
			GetComponent<arena_polar_ai>().enabled = true;
			
			moveSpeed = 0;
			verticalSpeed = 0;
			moveDirection = transform.forward;
			
			robo_rocket.SetActive(true);
			robo_rocket.GetComponent<rocket_deployed>().Activate_Laser();
		}

		if(body == null || hitObj.name == gameObject.name) {
			return;
		}
	}
	
	/// <summary>
	/// Freeze and a held jewel block pickups. A bomb touched while another powerup is held is
	/// destroyed; otherwise the current item is removed first, so at most one is held. Bombs set
	/// hasBomb instead of powerup_type. Ring and rocket set no timer, so theirs keeps its current
	/// value, and at -1 the expiry check in Update never fires.
	/// </summary>
	public void Powerup_Pickup(GameObject powerup)
	{
		if (powerup_active && powerup_type == "freeze")
		{
			return;
		}
		if (powerup_active && powerup_type == "powerup_jewel(Clone)")
		{
			return;
		}
		
		if (powerup_active || hasBomb)
		{
			if (powerup_active && powerup.name == "powerup_bomb(Clone)")
			{
				Destroy(powerup);
				return;
			}
			
			Kill_Powerup();
		}
		
		powerup.GetComponent<powerup_pickup>().PickedUp();
		powerup.transform.position = new Vector3(transform.position.x, transform.position.y + 8, transform.position.z);
		powerup.transform.parent = this.transform;
		string powerup_name = powerup.name;
		
		if (powerup_name == "powerup_bomb(Clone)")
		{
			hasBomb = true;
		}
		else
		{
			powerup_active = true;
			powerup_type = powerup_name;
		}
		
		if (powerup_name == "powerup_shoes(Clone)")
		{
			// Shoes drop any parent so the character leaves a sticky floor.
			if (transform.parent)
			{
				transform.parent = null;
			}
			Item_PositiveResponse();
			powerup_timer = 8;
		}
		else if (powerup_name == "powerup_slomo(Clone)")
		{
			Item_NegativeResponse();
			powerup_timer = 10;
		}
		else if (powerup_name == "powerup_weight(Clone)")
		{
			Item_NegativeResponse();
			powerup_timer = 8;
		}
		else if (powerup_name == "powerup_aku(Clone)")
		{
			Item_PositiveResponse();
			powerup_timer = 6;
		}
		else if (powerup_name == "powerup_glove(Clone)")
		{
			Item_PositiveResponse();
			powerup_timer = 8;
		}
		else if (powerup_name == "powerup_hoover(Clone)")
		{
			Item_PositiveResponse();
			powerup_timer = 10;
		}
		else if (powerup_name == "powerup_ring(Clone)" || powerup_name == "powerup_rocket(Clone)")
		{
			Item_PositiveResponse();
		}
	}
	
	/// <summary>
	/// Keeps its own reference because Dismount_Polar nulls bear before the destroy.
	/// </summary>
	public void Polar_Delete()
	{ 
		GameObject polar_ref = bear;
		
		Dismount_Polar();
		Destroy(polar_ref);
	}
	
	/// <summary>
	/// Hands the current speed and direction to the bear so it keeps sliding. It places the bear
	/// under this character's parent, or in the world at spawn height, puts the rig back, and
	/// clears all mount references.
	/// </summary>
	void Dismount_Polar()
	{
		bear.GetComponent<BoxCollider>().enabled = true;
		bear_solo.dismounted = true;
		bear_solo.moveSpeed = moveSpeed;
		bear_solo.moveDirection = moveDirection;
		bear_anim.CrossFade(polar_idleAnim.name);
		
		if (transform.parent)
		{
			bear.transform.parent = transform.parent;
		}
		else
		{
			bear.transform.parent = null;
			bear.transform.localPosition = new Vector3(bear.transform.localPosition.x, spawn.y, bear.transform.localPosition.z);
		}
		
		// For this Char and costume combination, outside isLabguy, the rig goes back under
		// rig_holder instead of the root.
		if (Char == 11 && Costume != 3 && !isLabguy)
		{
			rig.parent = rig_holder;
		}
		else
		{
			rig.parent = transform;
		}
		rig.transform.localPosition = Vector3.zero;
		rig.transform.localRotation = Quaternion.identity;
		rig.transform.localScale = Vector3.one;
		
		bear_anim = null;
		moveDirection = transform.forward;
		
		onPolar = false;
		bear_solo = null;
		bear = null;
	}
	
	/// <summary>
	/// Parents the bear behind and under the rider with its collider off, and moves the rig onto
	/// bear_solo.center. A bear that already had a parent also puts the rider under arena_center.
	/// </summary>
	void Mount_Polar(GameObject polar)
	{
		bool uprightPolar = false;
		
		bear = polar;
		
		if (bear.transform.parent)
		{
			uprightPolar = true;
		}

		bear_anim = polar.GetComponent<Animation>();
		bear_solo = polar.GetComponent<bear_script>();
		
		bear.GetComponent<BoxCollider>().enabled = false;
		bear_solo.dismounted = false;
		bear_solo.ResetSpeed();
		bear.transform.parent = transform;
		bear.transform.localPosition = new Vector3(0f, -0.21f, -0.7f);
		bear.transform.localRotation = Quaternion.Euler(0f, 180f, 0f);
		
		if (uprightPolar)
		{
			transform.parent = arena_center.transform;
			transform.localRotation = Quaternion.Euler(0, transform.localRotation.y, 0);
		}
		
		rig.parent = bear_solo.center;
		rig.transform.localPosition = Vector3.zero;
		rig.transform.localRotation = Quaternion.identity;
		rig.transform.localScale = Vector3.one;
		
		onPolar = true;
	}

	/// <summary>
	/// Launches a flying character backward along -z with a random sideways spread. check picks 40
	/// instead of 60 for both speeds, and setting signal_x keeps it pressing jump.
	/// </summary>
	public void Fly_Setup(bool check)
	{
		isFlying = true;
		ignoreFalling = true;
		if (!check)
		{
			moveSpeed = 60;
			verticalSpeed = 60;
		}
		else
		{
			moveSpeed = 40;
			verticalSpeed = 40;
		}
		
		moveDirection = -Vector3.forward + Vector3.left * Random.Range(-0.25f, 0.25f);
		rotateDirection = Vector3.forward;
		
		signal_horizontal = moveDirection.x;
		signal_x = true;
		signal_vertical = -0.98f + Random.Range(-0.02f, 0.02f);
		BeginJump();
		Robo_Fly_Sound();
	}
	
	/// <summary>
	/// Plays a random positive item line if any are loaded; with none it stays silent.
	/// </summary>
	public void Item_PositiveResponse()
	{
		if (goodItemSound.Length != 0)
		{
			int rand = Random.Range(0, goodItemSound.Length);
			voice.clip = goodItemSound[rand];
			voice.Play();
		}
	}
	
	public void Item_NegativeResponse()
	{
		if (badItemSound.Length != 0)
		{
			int rand = Random.Range(0, badItemSound.Length);
			voice.clip = badItemSound[rand];
			voice.Play();
		}
	}
	
	void Sound_Falling()
	{
		AudioSource SourceComponent = gameObject.GetComponent<AudioSource> ();
		SourceComponent.clip = fallingSound;
		GetComponent<AudioSource>().volume = 0.3f * options_manager.sfxVolume * options_manager.masterVolume;
		GetComponent<AudioSource>().Play();
	}
	
	void Sound_Splash()
	{
		AudioSource SourceComponent = gameObject.GetComponent<AudioSource> ();
		SourceComponent.clip = splashSound;
		GetComponent<AudioSource>().volume = 0.3f * options_manager.sfxVolume * options_manager.masterVolume;
		GetComponent<AudioSource>().Play();
	}
	
	void AttackSound()
	{
		AudioSource SourceComponent = gameObject.GetComponent<AudioSource> ();
		SourceComponent.clip = attackSound;
		GetComponent<AudioSource>().volume = 0.3f * options_manager.sfxVolume * options_manager.masterVolume;
		GetComponent<AudioSource>().Play();
	}
	
	/// <summary>
	/// Reschedules itself at rocket_timer × 0.2 seconds, at least 0.1, so 4 s left ticks every 0.8
	/// s and 0.5 s or less every 0.1 s, until CancelInvoke stops it.
	/// </summary>
	void Robo_Timer_Sound()
	{
		AudioSource SourceComponent = gameObject.GetComponent<AudioSource> ();
		SourceComponent.clip = robo_timer;
		GetComponent<AudioSource>().volume = 0.3f * options_manager.sfxVolume * options_manager.masterVolume;
		GetComponent<AudioSource>().Play();
		
		Invoke("Robo_Timer_Sound", Mathf.Max((rocket_timer * 0.1f)/0.5f, 0.1f));
	}
	
	void Robo_TimerEnd_Sound()
	{
		CancelInvoke("Robo_Timer_Sound");
		AudioSource SourceComponent = gameObject.GetComponent<AudioSource> ();
		SourceComponent.clip = robo_timerdone;
		GetComponent<AudioSource>().volume = 0.3f * options_manager.sfxVolume * options_manager.masterVolume;
		GetComponent<AudioSource>().Play();
	}
	
	public void Robo_Fly_Sound()
	{
		AudioSource SourceComponent = gameObject.GetComponent<AudioSource> ();
		SourceComponent.clip = robo_fly;
		GetComponent<AudioSource>().volume = 0.3f * options_manager.sfxVolume * options_manager.masterVolume;
		GetComponent<AudioSource>().Play();
	}
	void FallSound()
	{
		
	}
	
	public void Heal_Player(int amount)
	{
		HealPlayer(amount);
	}
	
	/// <summary>
	/// Only the upper bound is clamped, so negative amounts can take Health below zero; the callers
	/// that subtract clamp it themselves.
	/// </summary>
	void HealPlayer(int amount)
	{
		Health = Health + amount;
		if (Health > maxHealth)
		{
			Health = maxHealth;
		}
	}
	
	/// <summary>
	/// Hits another controller with this one's speed as damage, four times that with the glove. It
	/// first knocks a held jewel loose and passes weight or lightning in either direction under the
	/// 0.5 s cooldown. With scoreSteal and both sides vulnerable and controllable, one point moves
	/// from attacker to target.
	/// </summary>
	void MeleeDamage(GameObject player, bool isNudge)
	{
		float playSpeed = moveSpeed;
		if (powerup_active && powerup_type == "powerup_glove(Clone)")
		{
			playSpeed = 4 * playSpeed;
		}
		
		var lowplayer = player.GetComponent<arena_polar_controller>();
		if (lowplayer.powerup_active && lowplayer.powerup_type == "powerup_jewel(Clone)")
		{
			GameObject powerUp = player.transform.Find(lowplayer.powerup_type).gameObject;
			powerUp.GetComponent<powerup_pickup>().Deploy_Jewel(lowplayer.playerUsing, -player.transform.forward, 0, moveSpeed/walkSpeed, true);
			powerUp.transform.parent = null;
			lowplayer.powerup_active = false;
			lowplayer.powerup_type = string.Empty;
		}
		
		if (lowplayer.Health > 0 && powerup_active && (powerup_type == "powerup_weight(Clone)" || powerup_type == "powerup_lightning(Clone)") && !lowplayer.powerup_active)
		{
			if (weight_timer <= 0)
			{
				PassWeight(player);
				weight_timer = 0.5f;
				lowplayer.weight_timer = 0.5f;
			}
		}
		else if (Health > 0 && lowplayer.idle_timer <= 0 && lowplayer.powerup_active && (lowplayer.powerup_type == "powerup_weight(Clone)" || lowplayer.powerup_type == "powerup_lightning(Clone)"))
		{
			if(lowplayer.weight_timer <= 0)
			{
				lowplayer.PassWeight(this.gameObject);
				lowplayer.weight_timer = 0.5f;
				weight_timer = 0.5f;
			}	
		}
		
		if (scoreSteal && !invinc && !lowplayer.invinc && lowplayer.isControllable && isControllable)
		{
			lowplayer.Heal_Player(1);
			Heal_Player(-1);
		}
		
		lowplayer.DamagePlayer(playSpeed, transform, isNudge);
	}
	
	/// <summary>
	/// A mounted character loses its bear instead of being frozen.
	/// </summary>
	public void BombDamage()
	{
		if (onPolar)
		{
			Polar_Delete();
		}
		else
		{
			SmokeOut();
		}
	}
	
	public void DamagePlayer(float damage, Transform source, bool isNudge)
	{
		DmgPlayer(damage, source, isNudge);
	}
	
	/// <summary>
	/// Ignores hits while falling, carrying the rocket, attacking or invincible, and during the
	/// round start. On ice a knock applies only when the hit is faster than the current speed and
	/// the current speed is under 50. For example, damage 24 gives a knock speed of 36 and a stun
	/// of 36 / 12 × 0.2 = 0.6 s, or 0.9 s with longStun.
	/// </summary>
	void DmgPlayer(float damage, Transform source, bool isNudge)
	{
		if (falling || robo_rocket || attacking || invinc)
		{
			return;
		}
		if (!winning && !dying)
		{
			var boss_hammer = GameObject.Find("round_manager_polar");
			if (boss_hammer && boss_hammer.GetComponent<round_manager_polar>().roundStarting)
			{
				return;
			}
			
			float minSpeed = 50;
			if (!icePhysics)
			{
				minSpeed = walkSpeed;
			}
			
			if ((moveSpeed < damage && moveSpeed < minSpeed) || !icePhysics)
			{
				moveDirection = source.forward;
				
				if (icePhysics)
				{
					// Knock speed is one and a half times the damage, capped at 40, so damage 32
					// gives 40.
					moveSpeed = Mathf.Clamp(damage * 1.5f, 0, 40);
				}
				else
				{
					moveSpeed = walkSpeed;
				}
				
				if (damagedSound.Length != 0)
				{	
					if (isNudge || powerup_type == "freeze")
					{
						GetComponent<AudioSource>().clip = nudgeSound;
						GetComponent<AudioSource>().Play();
					}
					else
					{
						GetComponent<AudioSource>().clip = nudgeSound;
						GetComponent<AudioSource>().Play();
						
						int rand = Random.Range(0, damagedSound.Length);
						
						if (!voice.isPlaying)
						{
							voice.clip = damagedSound[rand];
							voice.Play();
						}
					}
				}
				
				
				
				isControllable = false;
				
				idle_timer = Mathf.Clamp(moveSpeed/walkSpeed*0.2f, 0.1f, 2);
				// Joust and dragon stuns are capped at 0.5 s and followed by invincibility, 1 s of
				// blinking, or 0.25 s when noBlink is set.
				if (isJoust || isDragon)
				{
					idle_timer = Mathf.Clamp(idle_timer, 0.1f, 0.5f);
					invinc = true;
					if (!noBlink)
					{
						invinc_timer = 1;
					}
					else
					{
						invinc_timer = 0.25f;
					}
				}
				chargingUp = false;
				
				if (longStun)
				{
					idle_timer = idle_timer * 1.5f;
				}
			}
			
			// Set on every hit that reaches here, even when the speed check did not knock the
			// character.
			took_damage = true;
		}
	}
	
	/// <summary>
	/// Reverses the character at walking speed with a 12 / 12 × 0.2 = 0.2 s stun, or 0.3 s with
	/// longStun.
	/// </summary>
	void KnockBack ()
	{
		moveDirection = -transform.forward;
		moveSpeed = walkSpeed;
		
		isControllable = false;
		
		idle_timer = Mathf.Clamp(moveSpeed/walkSpeed*0.2f, 0.1f, 0.5f);
		if (longStun)
		{
			idle_timer = idle_timer * 1.5f;
		}
	}
	
	/// <summary>
	/// Moves the held item object onto the target, replacing whatever it held, and copies the
	/// remaining timer so the countdown continues there; this character is then left with nothing.
	/// </summary>
	void PassWeight(GameObject target)
	{
		Transform powerUp = transform.Find(powerup_type);
		powerUp.position =  new Vector3(target.transform.position.x, target.transform.position.y + 8, target.transform.position.z);
		powerUp.parent = target.transform;
		powerUp.gameObject.GetComponent<powerup_pickup>().Powerup_Passed();
		
		if(target.GetComponent<arena_polar_controller>().powerup_active || target.GetComponent<arena_polar_controller>().hasBomb)
		{
			target.GetComponent<arena_polar_controller>().Kill_Powerup();
		}
		
		target.GetComponent<arena_polar_controller>().powerup_active = true;
		target.GetComponent<arena_polar_controller>().powerup_type = powerup_type;
		target.GetComponent<arena_polar_controller>().powerup_timer = powerup_timer;
		if (powerup_type == "powerup_weight(Clone)")
		{
			target.GetComponent<arena_polar_controller>().Item_NegativeResponse();
		}
		else
		{
			target.GetComponent<arena_polar_controller>().Item_PositiveResponse();
		}
		
		powerup_active = false;
		powerup_type = string.Empty;
		powerup_timer = -1;
	}
	
	/// <summary>
	/// A bomb is handled first and returns, so a bomb and a powerup held together lose only the
	/// bomb. Otherwise the item object is destroyed, big and mini restore scale and pitch, freeze
	/// restores colors, and the type and timer are cleared.
	/// </summary>
	public void Kill_Powerup ()
	{
		if (hasBomb)
		{
			Transform powerUp = transform.Find("powerup_bomb(Clone)");
			
			if (powerUp)
			{
				Destroy(powerUp.gameObject);
			}
			hasBomb = false;
			return;
		}
		
		powerup_active = false;
		{
			Transform powerUp = transform.Find(powerup_type);
		
			if (powerUp)
			{
				if (isLocal)
				{
					Destroy(powerUp.gameObject);
				}
				else
				{
					Network.Destroy(powerUp.gameObject.GetComponent<NetworkView>().viewID);
				}
			}
		}
		
		if (powerup_type == "big" || powerup_type == "mini")
		{
			jumpAllowed = true;
			transform.localScale = orig_scale;
			GetComponent<AudioSource>().pitch = 1;
			voice.pitch = 1;
		}
		
		if (powerup_type == "freeze")
		{
			Freezing_Visuals(false);
		}
		
		powerup_type = string.Empty;
		powerup_timer = -1;
	}
	
	/// <summary>
	/// True tints every mesh cyan and stops the rider's and bear's animations; false returns colors
	/// to white and resumes them.
	/// </summary>
	public void Freezing_Visuals(bool toggle)
	{
		if (toggle)
		{
			SkinnedMeshRenderer[] renderers = GetComponentsInChildren<SkinnedMeshRenderer>();
			foreach (var render in renderers)
			{
				foreach (var mat in render.materials)
				{
					mat.color = Color.cyan;
				}
			}
			
			MeshRenderer[] renderers2 = GetComponentsInChildren<MeshRenderer>();
			foreach (var render in renderers2)
			{
				foreach (var mat in render.materials)
				{
					mat.color = Color.cyan;
				}
			}
			
			if (_animation)
			{
				_animation.Stop();
			}
			if (bear_anim)
			{
				bear_anim.Stop();
			}
		}
		else
		{
			SkinnedMeshRenderer[] renderers = GetComponentsInChildren<SkinnedMeshRenderer>();
			foreach (var render in renderers)
			{
				foreach (var mat in render.materials)
				{
					mat.color = Color.white;
				}
			}
			
			MeshRenderer[] renderers2 = GetComponentsInChildren<MeshRenderer>();
			foreach (var render in renderers2)
			{
				foreach (var mat in render.materials)
				{
					mat.color = Color.white;
				}
			}
			
			if (_animation)
			{
				_animation.Play();
			}
			if (bear_anim)
			{
				bear_anim.Play();
			}
		}
	}
	
	/// <summary>
	/// Same as Freezing_Visuals but tints black; the lightning expiry and SmokeOut use it.
	/// </summary>
	public void Smoking_Visuals(bool toggle)
	{
		if (toggle)
		{
			SkinnedMeshRenderer[] renderers = GetComponentsInChildren<SkinnedMeshRenderer>();
			foreach (var render in renderers)
			{
				foreach (var mat in render.materials)
				{
					mat.color = Color.black;
				}
			}
			
			MeshRenderer[] renderers2 = GetComponentsInChildren<MeshRenderer>();
			foreach (var render in renderers2)
			{
				foreach (var mat in render.materials)
				{
					mat.color = Color.black;
				}
			}
			
			if (_animation)
			{
				_animation.Stop();
			}
			if (bear_anim)
			{
				bear_anim.Stop();
			}
		}
		else
		{
			SkinnedMeshRenderer[] renderers = GetComponentsInChildren<SkinnedMeshRenderer>();
			foreach (var render in renderers)
			{
				foreach (var mat in render.materials)
				{
					mat.color = Color.white;
				}
			}
			
			MeshRenderer[] renderers2 = GetComponentsInChildren<MeshRenderer>();
			foreach (var render in renderers2)
			{
				foreach (var mat in render.materials)
				{
					mat.color = Color.white;
				}
			}
			
			if (_animation)
			{
				_animation.Play();
			}
			if (bear_anim)
			{
				bear_anim.Play();
			}
		}
	}
	
	/// <summary>
	/// Freezes for 999 s, faces arena_center and then slides away from it at 50, and destroys any
	/// carried rocket; a character already falling or dying is left alone.
	/// </summary>
	public void SmokeOut()
	{
		if (!falling && !dying)
		{
			powerup_active = true;
			powerup_timer = 999;
			powerup_type = "freeze";
			Smoking_Visuals(true);
			transform.LookAt(new Vector3(arena_center.transform.position.x, transform.position.y, arena_center.transform.position.z));
			moveDirection = -transform.forward;
			moveSpeed = 50;
			
			if (robo_rocket)
			{
				Destroy(robo_rocket);
			}
		}
	}
	
	public void KillPlayer ()
	{
		// A fall sets both the death timer and an Invoke of this, due in the same frame; the
		// pending Invoke is dropped, so a death counts and respawns once.
		CancelInvoke("KillPlayer");
		// Non-local copies return here, so only the local copy resets and destroys the object.
		if (isLocal == false)
		{
			return;
		}
		Reset ();	// Reset all temp variables ( timers, item, equipment )
		KillHim();
	}
	
	/// <summary>
	/// An AI death adds to playerScore[1] in item type 3 and respawns it while nobody has won. In
	/// the boss round it calls Bear_Gone on the first or second phase and, in item type 4, freezes
	/// the arcade timer for 3. Every path then destroys this object.
	/// </summary>
	void KillHim()
	{
		if (isAI)
		{
			gamemodes gm = GameObject.Find("gamemode_manager").GetComponent<gamemodes>();
			if (gm.advItemType == 3 && !GameObject.Find("round_manager_boss_bearminator"))
			{
				gm.playerScore[1] += 1;
				if (GameObject.Find("round_manager_polar"))
				{
					round_manager_polar rm = GameObject.Find("round_manager_polar").GetComponent<round_manager_polar>();
					if (rm.won == 0)
					{
						rm.GetComponent<round_manager_polar>().SpawnPlayer(playerUsing);
					}
				}
				
			}
			if (GameObject.Find("round_manager_boss_bearminator"))
			{
				round_manager_boss_bearminator p = GameObject.Find("round_manager_boss_bearminator").GetComponent<round_manager_boss_bearminator>();
				if (!p.checkpoint)
				{
					p.boss.GetComponent<bearm_object>().Bear_Gone();
				}
				else if (powerup_timer < 60f)
				{
					p.boss_phase2.GetComponent<bearm_phase2_object>().Bear_Gone();
				}
				if (p.AdvItemTYpe == 4)
				{
					GameObject pTime = GameObject.Find("gui_arcade_timer");
					pTime.GetComponent<arc_timer>().FreezeTimer(3f);
				}
			}
		}
		
		Destroy(this.gameObject);
	}
	
	public void Win_Sound()
	{
		Win_Sound1();
	}
	
	void Win_Sound1()
	{
		if (winSound.Length != 0)
		{
			int rand = Random.Range(0, winSound.Length);
			voice.clip = winSound[rand];
			voice.Play();
		}
	}
	
	public void LowGravSetup()
	{
		gravity = gravity/2;
		jumpHeight = jumpHeight * 2;
	}
	
	public void Remote_AI_Delay(float time)
	{
		Invoke("AI_Enable", time);
	}
	
	void AI_Enable()
	{
		GetComponent<arena_polar_ai>().enabled = true;
	}

	/// <summary>
	/// Cancels taunt, stun and attack and dismounts unless Char is -1, then records the press time
	/// that ApplyJumping reads.
	/// </summary>
	public void BeginJump()
	{
		taunting = false;
		if (!isControllable)
		{
			idle_timer = 0;
			isControllable = true;
		}
		if (attacking)
		{
			StopAttacking();
		}
		
		if (onPolar && Char != -1)
		{
			Dismount_Polar();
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
	
	bool IsGrounded () {
		// Reads the flags from the last controller.Move, so it reflects the previous movement step
		// and not the current position.
		return (collisionFlags & CollisionFlags.CollidedBelow) != 0;
	}
	
	Vector3 GetDirection () {
		return moveDirection;
	}
	
	bool IsMovingBackwards () {
		return movingBack;
	}
	
	float GetLockCameraTimer ()
	{
		return lockCameraTimer;
	}
	
	bool HasJumpReachedApex ()
	{
		return jumpingReachedApex;
	}
	
	bool IsGroundedWithTimeout ()
	{
		// Counts as grounded for 0.25 s after last touching the ground.
		return lastGroundedTime + groundedTimeout > Time.time;
	}
	
	public void InstantStop()
	{
		moveSpeed = 0;
	}
	
	/// <summary>
	/// Gives full control back at rest, clearing any stun timer and enabling movement.
	/// </summary>
	public void GainControl()
	{
		moveSpeed = 0;
		isControllable = true;
		idle_timer = 0;
		canMove = true;
	}
	
	// Reset variables to their initial state
	public void Reset () {
		// Renderers hidden by a death plane come back on, but SpinEffect ones are switched off.
		// Kill_Powerup runs only when powerup_active is set, so a lone bomb is left in place.
		Renderer[] children = gameObject.GetComponentsInChildren<Renderer>();
		foreach(var child in children ) {
			if (child.gameObject.tag != "SpinEffect") {
				child.enabled = true;
			}
			else {
				child.enabled = false;
			}
		}
		
		if ( powerup_active)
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
		winning = false;
		hitSource = Vector3.zero;
		gameObject.tag = "Player";
		taunting = false;
		invinc_melee = false;
		invinc_melee_timer = 0;
	}
}
