/*
 * Drives one player in a tile-hopping arena. Each frame it reads a gamepad axis set chosen by the
 * player index, or the signal_ fields when an AI runs it, and turns that into one of four grid
 * directions. It then asks pogoManager whether the neighbouring tile can be entered, and moves the
 * transform straight toward it while bobbing between the spawn height and six units above. Awake
 * fixes the spawn pose, audio, voices and cosmetic, and SetPlayer must then supply playerUsing,
 * which keys input names, outline colours and every manager call. Update gates all behaviour on
 * shared flags in a fixed order (pause, powerup expiry, dying, winning, flashing, remote players,
 * attack, movement, stun, buttons), and Reset clears that state between lives.
 */
using UnityEngine;

public class arena_pogo_controller : MonoBehaviour
{
	// The speed when walking
	public float walkMaxAnimationSpeed = 0.75f;
    /// <summary>
    /// Animate does not read this field or landAnimationSpeed below; it uses its own literal speeds
    /// of 1.15 for the jump pose and 0.5 for landing.
    /// </summary>
    public float jumpAnimationSpeed = 1.15f;
    public float landAnimationSpeed = 0.5f;
    private float walkSpeed = 12.0f;

	// animation sound properties
	public AnimationClip idleAnimation;
    public AnimationClip boostAnimation;
	public AnimationClip jumpPoseAnimation;
    public AnimationClip landAnimation;
    public AnimationClip attackAnimation;
    public AnimationClip winAnimation;
    public AnimationClip tauntAnimation;
    public AnimationClip damagedAnimation;
    public AnimationClip deadAnimation;
    
    /// <summary>
    /// Character number starting at 1. It indexes the cosmetic bone tables and the taunt speed
    /// table directly, and the boost tables as Char-1. A value of 12 is replaced in Awake by a
    /// random other character once voices have loaded, and isLabguy records that.
    /// </summary>
    public int Char = 1;
    public AudioSource voice;

    public GameObject angelPrefab;
    
    public Transform bone_hands;
    public Transform cosmetic_bone;
    private GameObject cosmetic;
    public float Health;
    /// <summary>
    /// Selects the per-costume entries of a cosmetic's offset, rotation and scale arrays, and is
    /// passed to LoadVoices.
    /// </summary>
    public int Costume;
    
	/// <summary>
	/// Chooses between Destroy and Network.Destroy when a powerup is removed, and KillPlayer does
	/// nothing unless it is set.
	/// </summary>
	public bool isLocal = true;
    
    public AudioClip[] jumpSounds;
    public AudioClip attackSound;
    public AudioClip[] damagedSound;
    public AudioClip[] tauntSound;
    public AudioClip[] winSound;
    public AudioClip[] goodItemSound;
    public AudioClip[] badItemSound;
    public AudioClip[] spawnModeSound;
    public AudioClip boostSound;
    public AudioClip scoringSound;
    /// <summary>
    /// Appended to input names, so player 2 reads "Vertical2", "Jump2", "attack2" and so on. It is
    /// also the key for every pogoManager call, the shadow projector and the outline colour.
    /// </summary>
    public int playerUsing;
    /// <summary>
    /// Captured in Awake. spawn.y is the floor of every hop and spawn.y+6 its ceiling, and
    /// movement, dying and winning all pin the height against it.
    /// </summary>
    public Vector3 spawn;
    public Quaternion spawnrot;
    
	private Animation _animation;
    private AudioSource aud;
    public bool attackAllowed = true;
	public int AttackForce;
	
	/// <summary>
	/// The numeric values match the integers SyncState accepts, so renumbering changes what each
	/// synced integer means.
	/// </summary>
	enum CharacterState
	{
		Idle = 0,
		Walking = 1,
		Attacking = 2,
		WinPose = 3,
        Jumping = 4
	}

	public float inAirControlAcceleration = 3.0f;
    /// <summary>
    /// Read only by CalculateJumpVerticalSpeed and scaled by LowGravSetup, as is gravity below.
    /// </summary>
    private float jumpHeight = 4.0f;
	private float gravity = 80f;
	private float speedSmoothing = 10.0f;
	public float rotateSpeed = 500.0f;
	/// <summary>
	/// jumpRepeatTime and jumpTimeout feed the repeat guard and the press buffer in ApplyJumping.
	/// groundedTimeout is the grace window of IsGroundedWithTimeout.
	/// </summary>
	private float jumpRepeatTime = 0.05f;
	private float jumpTimeout = 0.1f;
	private float groundedTimeout = 0.25f;
	private Vector3 moveDirection = Vector3.zero;
	private Vector3 rotateDirection = Vector3.zero;
	private float lockCameraTimer;
	private float verticalSpeed;
	private float moveSpeed;
	private CollisionFlags collisionFlags; 
	private bool jumping = false;
	private bool jumpingReachedApex = false;
	private bool movingBack = false;
	/// <summary>
	/// Starts far in the past so the jump-press buffer in ApplyJumping is closed until BeginJump or
	/// an AI jump signal stamps a real time.
	/// </summary>
	private float lastJumpButtonTime = -10.0f;
	private float lastJumpTime = -1.0f;
	private CharacterState _characterState;
	private float lastGroundedTime = 0.0f;

	private Vector3 inAirVelocity = Vector3.zero;
	
	/// <summary>
	/// Seconds of lost control: 2 or 4 after a hit, 1 after a taunt. While it is positive and
	/// isControllable is false, movement input is zeroed and the damaged or taunt animation plays.
	/// </summary>
	private float idle_timer = 0f;
	
	private float attack_timer = 0.0f;
	private float attack_cooldown = 0.0f;
    private float attack_cooldown_gradual = 0.0f;
    private int attack_cooldown_mode = 0;
	public bool attacking = false;
	
	/// <summary>
	/// While either flag is set, Update flashes emission on alternate frames. invinc ends when
	/// invinc_timer reaches zero, and invinc_melee ends when its own timer crosses zero. Only
	/// invinc_melee blocks melee hits outright.
	/// </summary>
	private bool invinc = false;
	private float invinc_timer = 0.0f;
    
    private bool invinc_melee = false;
    private float invinc_melee_timer = 0.0f;
    
    private Vector3 hitSource = Vector3.zero;
    
    public bool winning = false;
    private bool taunting = false;
    public bool isControllable = true;
    private bool lockRot = false;
    
    /// <summary>
    /// Holds the picked-up object's instance name, such as "powerup_shoes(Clone)". Because the
    /// object is parented under this player, the same string is the child name used in every
    /// transform.Find lookup.
    /// </summary>
    public string powerup_type = string.Empty;
    /// <summary>
    /// Update counts it down only while it is positive, so -1 means the powerup has no timeout.
    /// </summary>
    public float powerup_timer = -1.0f;
    public bool powerup_active = false;
    public float death_timer = -1.0f;
    public bool dying = false;
    public bool medalMode = false;
    public bool relicMode = false;
    
    //AI STUFFS:
    public bool isAI = false;
    /// <summary>
    /// Read instead of the gamepad when isAI is set. The two axes steer, signal_x acts as the Jump
    /// button for boosting and jumping, and signal_attack and signal_taunt press those buttons.
    /// </summary>
    public float signal_vertical = 0.0f;
    public float signal_horizontal = 0.0f;
    public bool signal_x = false;
    public bool signal_o = false;
    public bool signal_attack = false;
    public bool signal_taunt = false;
    public bool took_damage = false;
    
    //PAD STUFFS:
    public round_manager_pogo pogoManager;
    /// <summary>
    /// Direction of the vertical bob. It is set false at spawn.y+5 and when a hop starts, and true
    /// whenever the player reaches the floor.
    /// </summary>
    public bool isGoingUp = true;
    /// <summary>
    /// Set true on the frame a hop arrives at its target tile, so the floor check in the same frame
    /// does not also report an in-place landing.
    /// </summary>
    public bool hasStepped = true;
    /// <summary>
    /// True from the moment Check_Tile accepts a direction until the player is within 0.25 units of
    /// movementTarget on the ground plane. No new hop can start meanwhile.
    /// </summary>
    public bool isMoving = false;
    public bool isBoosting = false;
    public float moveTimer = 0f;
    /// <summary>
    /// Raised by one per hop while Jump is held near the floor, up to maxBoostCombo[Char-1].
    /// boostReset marks that this hop has already counted, and a landing without it ends the boost.
    /// </summary>
    public int boostCombo = 0;
    public int boostDir = -1;
    public bool boostReset = false;
    /// <summary>
    /// Cleared at the start of each Update and set by any crate or arrow contact. It therefore lets
    /// only one of those be processed between two Update calls across all three collision
    /// callbacks.
    /// </summary>
    public bool explFixer = false;
    public bool isRipperRoo = false;
    public bool superFast = false;
    public bool superSlow = false;
    public bool doubleBoost = false;
    public Vector3 movementTarget = Vector3.zero;
    /// <summary>
    /// Extra horizontal speed per combo step, indexed by Char-1. For Char 1 with boostCombo 2 the
    /// hop speed is 13.5 + 2.0*2 = 17.5.
    /// </summary>
    private float[] boostSpeed = new float[]{2.0f, 3.0f, 2.0f, 1.0f, 3.5f, 3.0f, 1.0f, 0.75f, 0.75f, 3.5f, 2.0f, 1.5f};
    /// <summary>
    /// Highest boostCombo per character, indexed by Char-1. For example, Char 4 stops at 1 and Char
    /// 12's slot allows 6.
    /// </summary>
    private int[] maxBoostCombo = new int[]{4, 3, 4, 1, 2, 3, 1, 2, 2, 2, 4, 6};
    public bool isLabguy = false;
    
    public bool ignoreDeath = false;
    public bool instaExplosionDeath = false;
    /// <summary>
    /// When set, each MeleeDamage call moves one point of Health from this player to the victim
    /// before the hit is applied.
    /// </summary>
    public bool scoreSteal = false;
    /// <summary>
    /// Doubles the stun a hit causes, from 2 to 4 seconds.
    /// </summary>
    public bool longStun = false;
	void Awake ()
	{
		_characterState = CharacterState.Idle;
    
    	spawn = transform.position;
        spawnrot = transform.rotation;
    
        // Starts both directions at the current facing, so the first LookRotation has a non-zero
        // vector before any input arrives.
        moveDirection = transform.TransformDirection(Vector3.forward);
        rotateDirection = transform.TransformDirection(Vector3.forward);
		
        Health = 0f;
		
		// Without an idle or jump pose clip, _animation is nulled. Every animation branch checks
		// it, so the character then moves without playing clips.
		_animation = GetComponent<Animation>();
		if(!_animation)
			Debug.Log("The character you would like to control doesn't have animations. Moving her might look weird.");
        
		if(!idleAnimation) {
			_animation = null;
			Debug.Log("No idle animation found. Turning off animations.");
		}
		if(!jumpPoseAnimation) {
			_animation = null;
			Debug.Log("No jump animation found and the character has canJump enabled. Turning off animations.");
		}
        aud = GetComponent<AudioSource>();
        
        // Volumes are a base factor times the option sliders. For example, sfx 1 and master 0.5
        // give 0.3*1*0.5 = 0.15.
        aud.volume = .3f * options_manager.sfxVolume*options_manager.masterVolume;
        
        voice.volume = .3f * options_manager.voiceVolume*options_manager.masterVolume;
        // Character 11 gets a louder voice except in costume 3. Character 12 gets 0.5 and a random
        // pitch scale, raised to 1.2–1.3 in costume 2.
        if(Char == 11 && Costume != 3) {
            voice.volume = .9f * options_manager.voiceVolume*options_manager.masterVolume;
        }
        if(Char == 12) {
            voice.volume = .5f * options_manager.voiceVolume*options_manager.masterVolume;
            if(Costume != 2) {
                voice.pitch *= Random.Range(.9f, 1.1f);
            } else {voice.pitch *= Random.Range(1.2f, 1.3f);}
        }
		
        // Ripper Roo stops here, so no bones, cosmetic or voice arrays are set up and Char is
        // never remapped. Its collision and damage handlers also return at once.
        if(isRipperRoo) {
            return;
        }
        
        // Hand bone name per Char, read at index Char (0 to 12). An empty entry attaches to the
        // root, while Char 4, for instance, searches depth-first for "Bip001 R Hand".
        string[] cosmeticTrans = {
            string.Empty,
            "Bip001 R Forearm",
            string.Empty,
            "Bip001 R Forearm",
            "Bip001 R Hand",
            "Bip001 R Hand",
            string.Empty,
            string.Empty,
            string.Empty,
            string.Empty,
            string.Empty,
            string.Empty,
            string.Empty
        };
        if(cosmeticTrans[Char] != string.Empty) {
            bone_hands = FindDeepChild(transform, cosmeticTrans[Char]);
        } else {
            bone_hands = this.transform;
        }
        
        
        // Head bone per Char, used as the parent for the equipped cosmetic. Characters 9 and 10
        // fall back to the root.
        string[] cosmeticTrans2 = {
            string.Empty,
            "Bip001 Head",
            "Bip001 Head",
            "Bip001 Head",
            "Bip001 Head",
            "Bip001 Head",
            "Bip001 Head",
            "Head",
            "HD2",
            string.Empty,
            string.Empty,
            "HD2_1",
            "HD2"
        };
        if(cosmeticTrans2[Char] != string.Empty) {
            cosmetic_bone = FindDeepChild(transform, cosmeticTrans2[Char]);
        } else {
            cosmetic_bone = this.transform;
        }
        
        
        // Runs only when a gamemode_manager object exists. It instantiates the first inventory
        // item flagged equipped for this character under cosmetic_bone, then applies its
        // per-character, per-costume offset, rotation and scale as local values relative to that
        // bone. The break keeps it to one cosmetic.
        if(GameObject.Find("gamemode_manager")) {
            gamemodes newGM = GameObject.Find("gamemode_manager").GetComponent<gamemodes>();
            for(int i = 0; i < item_info.inventory.Count; i++) {
                if(item_info.inventory[i].equipped[Char-1]) {
                    int cItem = item_info.inventory[i].ID;
                    cosmetic = (GameObject)Instantiate(newGM.Cosmetics[cItem].prefab[Char-1],cosmetic_bone);
                    Vector3 itemPos = newGM.Cosmetics[cItem].transform[Char-1].offset[Costume];
                    Quaternion itemRot = Quaternion.Euler(newGM.Cosmetics[cItem].transform[Char-1].rot[Costume]);
                    Vector3 itemScale = newGM.Cosmetics[cItem].transform[Char-1].scale[Costume];
                    cosmetic.transform.localRotation = itemRot;
                    cosmetic.transform.localPosition = itemPos;
                    cosmetic.transform.localScale = itemScale;
                    break;
                }
            }
        }
		
        // Voices load with the unmodified Char, so character 12 keeps its own voice lines after
        // the remap below.
        char_info.LoadVoices(ref damagedSound, char_info.snd_id.dmg, Char, Costume);
        char_info.LoadVoices(ref tauntSound, char_info.snd_id.taunt, Char, Costume);
        char_info.LoadVoices(ref winSound, char_info.snd_id.win, Char, Costume);
        char_info.LoadVoices(ref goodItemSound, char_info.snd_id.good, Char, Costume);
        char_info.LoadVoices(ref badItemSound, char_info.snd_id.bad, Char, Costume);
        char_info.LoadVoices(ref spawnModeSound, char_info.snd_id.mode, Char, Costume);
        
        // Random.Range with integers excludes the upper bound, so the new Char is 1–10, or 1–11
        // once the secret character is unlocked. The remapped value then selects boost tables, the
        // taunt speed and the Mode_Sound clip, and winning sets Char back to 12.
        if(Char == 12) {
            isLabguy = true;
            Char = Random.Range(1,11);
            if(options_manager.secretChar_1_unlocked) {
                Char = Random.Range(1,12);
            }
        }
	}
    
    /// <summary>
    /// Transform.Find tests the direct children (or a path) first, then each child is searched
    /// recursively in order. The first match wins, and null comes back only when no descendant has
    /// the name.
    /// </summary>
    public static Transform FindDeepChild(Transform aParent, string aName) {
        Transform result = aParent.Find(aName);
        if(result != null) {
            return result;
        }
        foreach(Transform child in aParent)
        {
          result = FindDeepChild(child, aName);
          if(result != null) {
            return result;
          }
        }
        return null;
    }
    
    /// <summary>
    /// Chooses the clip by pairs of remapped characters; Char 11 reads the sixth entry, so that
    /// character needs six clips. It stays silent while winning or dying, and a Char outside these
    /// cases replays whatever clip the voice already held.
    /// </summary>
    void Mode_Sound() {
        if(spawnModeSound.Length <= 0 || winning || dying) {
            return;
        }
        if(Char == 1 || Char == 3) {
            voice.clip = spawnModeSound[0];
        } else if(Char == 2 || Char == 6) {
            voice.clip = spawnModeSound[1];
        } else if(Char == 4 || Char == 9) {
            voice.clip = spawnModeSound[2];
        } else if(Char == 5 || Char == 10) {
            voice.clip = spawnModeSound[3];
        } else if(Char == 7 || Char == 8) {
            voice.clip = spawnModeSound[4];
        } else if(Char == 11) {
            voice.clip = spawnModeSound[5];
        }
        voice.Play();
    }
    
    /// <summary>
    /// playerUsing is set before anything else so the shadows and outline colours pick the right
    /// player. A lab character's mode line is delayed by playerUsing seconds, so player 3 hears it
    /// after 3 s. Human players get the arena_pogo_ai component disabled, so that component must be
    /// present.
    /// </summary>
    public void SetPlayer(int playa) {
        SyncUsing(playa);
        if(isLabguy) {
            Invoke("Mode_Sound",(float)playerUsing*1f);
        }
        if(!isAI) {
            gameObject.GetComponent<arena_pogo_ai>().enabled = false;
        }
    }
    
	private void SyncUsing(int playa)
	{
		playerUsing = playa;
        SetShadows();
	}
	
	// Controller networking sync
	void UpdateMovement(Vector3 move)
	{
		// The returned flags are stored for IsGrounded. The zero Move at the end of
		// Update_Movement does not assign them.
		CharacterController controller = GetComponent<CharacterController>();
		collisionFlags = controller.Move(move);
	}
    void UpdateRotation(Quaternion rot)
    {
        transform.rotation = rot;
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
	/// True until groundedTimeout after the last grounded frame; with lastGroundedTime 10.0 it
	/// holds until 10.25.
	/// </summary>
	bool IsGroundedWithTimeout () {
		return lastGroundedTime + groundedTimeout > Time.time;
	}

	/// <summary>
	/// Runs the grid hop. It reads input, picks a direction, asks pogoManager for a target tile,
	/// then moves toward it while bobbing. It also reports landings to the manager and handles the
	/// boost chain, and is called each Update unless the player is dying, winning, remote or
	/// paused.
	/// </summary>
	void Update_Movement()
	{
        Transform cameraTransform = Camera.main.transform;
        bool grounded = IsGrounded();
        
        // Input is camera-relative. forward is flattened to the ground plane, and right is forward
        // turned a quarter turn about Y, so a camera facing (0,0,1) gives right (1,0,0).
        Vector3 forward = cameraTransform.TransformDirection(Vector3.forward);
        forward.y = 0;
        forward = forward.normalized;
        
        Vector3 right = new Vector3(forward.z, 0, -forward.x);
        
        float h = 0f;
        float v = 0f;
        // A non-zero d-pad axis takes priority, otherwise the analog stick is used.
        if(!isAI) {
            if(Input.GetAxisRaw("Vertical_dpad"+playerUsing) == 0) {
                v = Input.GetAxisRaw("Vertical"+playerUsing);
            } else {v = Input.GetAxisRaw("Vertical_dpad"+playerUsing);}
            
            if(Input.GetAxisRaw("Horizontal_dpad"+playerUsing) == 0) {
                h = Input.GetAxisRaw("Horizontal"+playerUsing);
            } else {h = Input.GetAxisRaw("Horizontal_dpad"+playerUsing);}
        } else {
            v = signal_vertical;
            h = signal_horizontal;
        }
        
        // When both axes are pressed, vertical is dropped so horizontal wins and movement stays on
        // one grid axis.
        if (h != 0f && v != 0f) {
            v = 0;
        }
        
        int playerDirection = -1;
        
        // While boosting, input is replaced by boostDir so the chain keeps its heading. The codes
        // are 0 forward, 1 right, 2 back and 3 left, matching the mapping below.
        if(isBoosting) {
            playerDirection = boostDir;
            v = 0; h = 0;
            if(playerDirection == 0) {
                v = 1;
            } else if (playerDirection == 1) {
                h = 1;
            } else if (playerDirection == 2) {
                v = -1;
            } else if (playerDirection == 3) {
                h = -1;
            }
        }
        
        // A stunned player with time left has its input zeroed, including a boost heading set just
        // above, so no hop can start.
        if(isControllable == false) {
            if(idle_timer > 0) {
                v = 0;
                h = 0;
            }
        }
        
        Vector3 targetDirection = h * right + v * forward;
                
        // moveDirection changes only with non-zero input, so the last facing is kept while idle.
        if (targetDirection != Vector3.zero)
            moveDirection = targetDirection.normalized;
        
        // Forward and back are checked before right and left, in the same order as the diagonal
        // rule above.
        if(v > 0) {
            playerDirection = 0;
        } else if (v < 0) {
            playerDirection = 2;
        } else if (h > 0) {
            playerDirection = 1;
        } else if (h < 0) {
            playerDirection = 3;
        }
        
        // A hop starts only between hops and while controllable, and only if Check_Tile accepts
        // the direction. On acceptance the player snaps to floor height heading down, and the
        // target comes from Tile_Movement_Target. The boost direction is also recorded so a chain
        // repeats this heading.
        if(!isMoving && playerDirection >= 0 && isControllable) {
            if(pogoManager.Check_Tile(playerUsing, playerDirection)) {
                isMoving = true;
                isGoingUp = false;
                transform.position = new Vector3(transform.position.x, spawn.y, transform.position.z);
                hasStepped = false;
                boostDir = playerDirection;
                movementTarget = pogoManager.Tile_Movement_Target(playerUsing, playerDirection);
                transform.rotation = Quaternion.LookRotation(moveDirection);
            }
        }
        // Speeds are rebuilt every call. The base is 13.5, replaced by 27 for Ripper Roo, and a
        // boost adds boostSpeed[Char-1]*combo*multiplier while growing the vertical speed by 2.5
        // per step. For Char 2 at combo 3 with doubleBoost this gives 13.5+3*3*2 = 31.5 and a
        // vertical speed of 27.5, which shoes then multiply by 1.5.
        moveSpeed = 13.5f;
        Vector3 finalVel = Vector3.zero;
        float yVel = 20f;
        if(!isGoingUp) {
            yVel = -20f;
        }
        if(isRipperRoo) {
            moveSpeed = 27f;
        }
        int boostMultiplier = 1;
        if(doubleBoost) {
            boostMultiplier = 2;
        }
        if(isBoosting) {
            moveSpeed += boostSpeed[Char-1]*boostCombo*boostMultiplier;
            if(yVel < 0) {
                yVel -= 2.5f*boostCombo;
            } else {yVel += 2.5f*boostCombo;}
        }
        
        if(powerup_active) {
            if(powerup_type == "powerup_shoes(Clone)") {
                moveSpeed *= 1.5f;
                yVel *= 1.5f;
            } else if(powerup_type == "powerup_slomo(Clone)") {
                moveSpeed *= .75f;
                yVel *= .75f;
            }
        }
        
        if(superFast) {
            moveSpeed *= 1.5f;
            yVel *= 1.5f;
        }
        if(superSlow) {
            moveSpeed *= .75f;
            yVel *= .75f;
        }
        
        float currYPos = 0f;
        if(isMoving) {
            currYPos = transform.position.y;
            // MoveTowards is followed by overwriting the height with the bob, so the step toward
            // the target and the vertical bounce are independent. The height is then clamped
            // between spawn.y and spawn.y+6.
            transform.position = Vector3.MoveTowards(transform.position, movementTarget, moveSpeed*Time.deltaTime);
            transform.position = new Vector3(transform.position.x, currYPos+(yVel*Time.deltaTime), transform.position.z);
            if(transform.position.y < spawn.y) {
                transform.position = new Vector3(transform.position.x, spawn.y, transform.position.z);
            } else if(transform.position.y > spawn.y+6) {
                transform.position = new Vector3(transform.position.x, spawn.y+6, transform.position.z);
            }
            
            // Arrival is tested on X and Z only, within 0.25 units. The player snaps onto the tile
            // at floor height and reports a moving landing. The boost survives only if Jump was
            // taken during this hop, and boostReset is then cleared for the next hop.
            if(Vector2.Distance(new Vector2(transform.position.x, transform.position.z),new Vector2(movementTarget.x, movementTarget.z)) < .25f) {
                transform.position = new Vector3(movementTarget.x,spawn.y,movementTarget.z);
                isGoingUp = true;
                pogoManager.Stepped_On_Tile(playerUsing, true, -1);
                hasStepped = true;
                isMoving = false;
                if(isBoosting && !boostReset) {
                    isBoosting = false;
                    boostCombo = 0;
                    boostDir = -1;
                }
                boostReset = false;
            }
        } else {
            // Between hops the player only bobs vertically, with the same floor and ceiling
            // clamps.
            finalVel += new Vector3(0, yVel, 0);
            finalVel *= Time.deltaTime;
            
            transform.position = transform.position + finalVel;
            if(transform.position.y < spawn.y) {
                transform.position = new Vector3(transform.position.x, spawn.y, transform.position.z);
            } else if(transform.position.y > spawn.y+6) {
                transform.position = new Vector3(transform.position.x, spawn.y+6, transform.position.z);
            }
        }
        
        // The bob turns down at spawn.y+5, before the ceiling of +6. At the floor (within 0.05) it
        // turns up again. An in-place landing that did not just follow an arrival reports
        // Stepped_On_Tile(false) and ends a boost that was not renewed.
        if(transform.position.y > spawn.y+5) {
            isGoingUp = false;
        } else if(transform.position.y <= spawn.y+.05f) {
            if(!isMoving && !hasStepped) {
                pogoManager.Stepped_On_Tile(playerUsing, false, -1);
                if(isBoosting && !boostReset) {
                    isBoosting = false;
                    boostCombo = 0;
                    boostDir = -1;
                }
                boostReset = false;
            } else {
                hasStepped = false;
            }
            isGoingUp = true;
            // Each floor touch plays a jump clip unless another clip is running on the shared
            // source. The test reads jumpSounds[0] to [2], so the array needs at least three
            // entries.
            if(!aud.isPlaying || aud.clip == jumpSounds[0] || aud.clip == jumpSounds[1] || aud.clip == jumpSounds[2]) {
                JumpSnd();
            }
        }
        // The boost window is the lowest unit of a moving hop. Holding Jump there raises the combo
        // once per hop up to the cap, so Char 4 never exceeds 1 but still sets isBoosting.
        if(transform.position.y <= spawn.y+1f && isMoving) {
            if((!isAI && Input.GetButton("Jump"+playerUsing)) || (isAI && signal_x)) {
                if(!boostReset) {
                    if(boostCombo < maxBoostCombo[Char-1]) {
                        boostCombo+=1;
                    }
                    isBoosting = true;
                    boostReset = true;
                    BoostSound();
                }
            }
        }
        GetComponent<CharacterController>().Move(Vector3.zero);
	}
	
	/// <summary>
	/// Two guards apply: a new jump needs jumpRepeatTime since the last one, and a press counts if
	/// it came within jumpTimeout before a grounded frame. The jump is announced by SendMessage, so
	/// DidJump here and any other component's handler both run.
	/// </summary>
	void ApplyJumping ()
	{
		// Prevent jumping too fast after each other
		if (lastJumpTime + jumpRepeatTime > Time.time)
			return;

		if (IsGrounded()) {
			// Jump
			// - Only when pressing the button down
			// - With a timeout so you can press the button slightly before landing	
			if (Time.time < lastJumpButtonTime + jumpTimeout) {
				verticalSpeed = CalculateJumpVerticalSpeed (jumpHeight);
                JumpSnd();
                SendMessage("DidJump", SendMessageOptions.DontRequireReceiver);
			}
		}
	}
    
    void JumpSnd() {
        if(jumpSounds.Length > 0) {
            aud.volume = .15f*options_manager.sfxVolume*options_manager.masterVolume;
            aud.clip = jumpSounds[Random.Range(0,jumpSounds.Length)];
            aud.Play();
        }
    }
	
	/// <summary>
	/// v = sqrt(2·h·g). With h 4 and g 80 this is sqrt(640) ≈ 25.3. LowGravSetup's halved gravity
	/// and doubled height give the same speed.
	/// </summary>
	float CalculateJumpVerticalSpeed (float targetJumpHeight)
	{
        // From the jump height and gravity we deduce the upwards speed 
		// for the character to reach at the apex.
		return Mathf.Sqrt(2 * targetJumpHeight * gravity);
	}
	
	/// <summary>
	/// Resets the press time so one press cannot start a second jump, and unparents the player so
	/// it no longer rides whatever it was attached to.
	/// </summary>
	void DidJump ()
	{
		jumping = true;
		jumpingReachedApex = false;
		lastJumpTime = Time.time;
		lastJumpButtonTime = -10;
		
		_characterState = CharacterState.Jumping;
        if(transform.parent) {
            transform.parent = null;
        }
	}
    
    /// <summary>
    /// Hides every renderer tagged SpinEffect under this object and returns the state to Idle.
    /// </summary>
    private void StopAttacking () {
        attack_timer = 0f;
        attacking = false;
        Renderer[] visuals = this.gameObject.GetComponentsInChildren<Renderer>();
        foreach (Renderer child in visuals) {
            if(child.gameObject.tag == "SpinEffect") {
                child.enabled = false;
            }
        }
        _characterState = CharacterState.Idle;
    }
    
    /// <summary>
    /// Integers outside 0–4 leave the current state unchanged.
    /// </summary>
    void SyncState(int state)
    {
        if(state == 0) {
            _characterState = CharacterState.Idle;
        }
        else if(state == 1) {
            _characterState = CharacterState.Walking;
        }
        else if(state == 2) {
            _characterState = CharacterState.Attacking;
        }
        else if(state == 3) {
            _characterState = CharacterState.WinPose;
        }
        else if(state == 4) {
            _characterState = CharacterState.Jumping;
        }
    }

	/// <summary>
	/// Once a stun has ended, the player's height alone picks the clip. Above spawn.y+1.5 the jump
	/// pose plays, otherwise the land clip. The slomo powerup halves each speed.
	/// </summary>
	void Animate ()
	{
        CharacterController controller = GetComponent<CharacterController>();
        if(_animation && idle_timer <= 0f) {
            if(transform.position.y > spawn.y+1.5f) {
                _animation[jumpPoseAnimation.name].speed = 1.15f;
                
                if(powerup_active && powerup_type == "powerup_slomo(Clone)") {
                    _animation[jumpPoseAnimation.name].speed *= .5f;
                }
                // When one clip serves as both jump pose and landing it loops, otherwise it
                // ping-pongs.
                if(jumpPoseAnimation.name == landAnimation.name) {
                    _animation[jumpPoseAnimation.name].wrapMode = WrapMode.Loop;
                } else {
                    _animation[jumpPoseAnimation.name].wrapMode = WrapMode.PingPong;
                }
                _animation.CrossFade(jumpPoseAnimation.name);
            } else {
                _animation[landAnimation.name].speed = 0.5f;
                
                if(powerup_active && powerup_type == "powerup_slomo(Clone)") {
                    _animation[landAnimation.name].speed *= .5f;
                }
                if(jumpPoseAnimation.name == landAnimation.name) {
                    _animation[landAnimation.name].wrapMode = WrapMode.Loop;
                } else {
                    _animation[landAnimation.name].wrapMode = WrapMode.PingPong;
                }
                _animation.CrossFade(landAnimation.name);
            }
		}
		// A stun that is not a taunt plays the damaged clip at 0.6. The taunt clip is set
		// separately in Update's stun branch.
		if (isControllable == false && idle_timer > 0f && _animation) {
            if(!taunting) {
                _animation[damagedAnimation.name].speed = 0.6f;
                
                if(powerup_active && powerup_type == "powerup_slomo(Clone)") {
                    _animation[damagedAnimation.name].speed *= .5f;
                }
                _animation[damagedAnimation.name].wrapMode = WrapMode.PingPong;
                _animation.CrossFade(damagedAnimation.name);
            }
		}
    }
    
    /// <summary>
    /// Expects a child named "playershadow" directly under this object.
    /// </summary>
    public void Disable_Shadow() {
        Transform target = transform.Find("playershadow");
        target.gameObject.SetActive(false);
    }
    
    /// <summary>
    /// First hands the shadow projector its player index. In outlinesMode 1 it stops there, mode 0
    /// sets every outline width to zero, and any other mode tints outlines with
    /// options_manager.playerColors[playerUsing].
    /// </summary>
    void SetShadows() {
        
        Transform targetChild = transform.Find("playershadow");
        Projector projectorChild = targetChild.gameObject.GetComponent<Projector>();
        
        if(!projectorChild) {
            Debug.Log("PART NOT FOUND");
            return;
        }
        
        projectorChild.GetComponent<player_shadow>().player = playerUsing;
        
        if(options_manager.outlinesMode == 1) {
            return;
        }
        
        // The scene-wide search keeps only skinned renderers whose parent is this object, so
        // deeper skinned meshes are left alone. Mesh renderers are taken at any depth below.
        SkinnedMeshRenderer[] rn =
          FindObjectsOfType(typeof(SkinnedMeshRenderer)) as SkinnedMeshRenderer[];
        Material[] specialMat;
        foreach(SkinnedMeshRenderer r in rn) {
            if(r.gameObject.transform.parent.gameObject == this.gameObject) {
                // The materials array is edited and then assigned back to the renderer.
                specialMat = r.materials;
                foreach(Material mat in specialMat) {
                    if(mat.HasProperty("_OutlineColor")) {
                        if(options_manager.outlinesMode == 0) {
                            mat.SetFloat("_Outline", 0.0f);
                        } else {
                            mat.SetColor("_OutlineColor", options_manager.playerColors[playerUsing]);
                        }
                    }
                }
                r.materials = specialMat;
            }
        }
        MeshRenderer[] rn2 = GetComponentsInChildren<MeshRenderer>();
        foreach(MeshRenderer r in rn2) {
            specialMat = r.materials;
            foreach(Material mat in specialMat) {
                if(mat.HasProperty("_OutlineColor")) {
                    if(options_manager.outlinesMode == 0) {
                        mat.SetFloat("_Outline", 0.0f);
                    } else {
                        mat.SetColor("_OutlineColor", options_manager.playerColors[playerUsing]);
                    }
                }
            }
            r.materials = specialMat;
        }
    }
	
	void Update () 
	{
        // A zero time scale skips the whole frame, freezing timers, movement and animation.
        if(Time.timeScale == 0f) {
            return;
        }
        // Re-opens the once-per-frame gate for crate and arrow contacts.
        explFixer = false;
        
        CharacterController controller = GetComponent<CharacterController>();
        
        // On expiry, Aku's mask runs Mask_Over before removal. The weight is not removed: it is
        // hidden, deploys its drop, zeroes Health and starts a one-second death. It stays the
        // active powerup until KillPlayer's Reset clears it.
        if(powerup_active && powerup_timer > 0) {
            powerup_timer -= Time.deltaTime;
            if(powerup_timer <= 0) {
                if(powerup_type != "powerup_weight(Clone)") {
                    if(powerup_type == "powerup_aku(Clone)") {
                        GameObject mask = transform.Find(powerup_type).gameObject;
                        mask.GetComponent<powerup_pickup>().Mask_Over();
                    }
                    Kill_Powerup();
                } else {
                    Transform mask = transform.Find(powerup_type);
                    mask.gameObject.GetComponent<Renderer>().enabled = false;
                    mask.gameObject.GetComponent<powerup_pickup>().Deploy_Weight();
                    dying = true;
                    Health = 0f;
                    death_timer = 1f;
                }
            }
        }
        // Each dying frame disables the controller, pins the player to the floor and counts down
        // death_timer. At zero or below, KillPlayer runs. The early return below keeps every other
        // behaviour off meanwhile.
        if(dying) {
            gameObject.GetComponent<CharacterController>().enabled = false;
            transform.position = new Vector3(transform.position.x, spawn.y, transform.position.z);
            death_timer -= Time.deltaTime;
			if(_animation) {
                _animation[deadAnimation.name].speed = 1f;
                
                if(powerup_active && powerup_type == "powerup_slomo(Clone)") {
                    _animation[deadAnimation.name].speed *= .5f;
                }
				_animation.CrossFade(deadAnimation.name);
                _animation[deadAnimation.name].wrapMode = WrapMode.PingPong;
			}
            
            if(death_timer <= 0) {
                KillPlayer();
            }
            
            // Undoes any invincibility flash: everything except SpinEffect and wumpa renderers is
            // shown, and all emission is set to black.
            Renderer[] visuals = this.gameObject.GetComponentsInChildren<Renderer>();
            foreach (Renderer child in visuals) {
                if (child.gameObject.tag!="SpinEffect" && child.gameObject.tag!="wumpa") {
                    child.enabled = true;
                } else {
                    child.enabled = false;
                }
                foreach (Material mat in child.materials) {
                    mat.SetColor("_EmissionColor", Color.black);
                }
            }
            // A player both dying and winning plays the win clip faster than the normal winning
            // branch below: 1 or 0.75 instead of 0.75 or 0.5.
            if(winning) {
                if(isLabguy) {
                    Char = 12;
                }
                if(_animation) {
                    if(Char == 1) {
                        _animation[winAnimation.name].speed = 1;
                    } else if(Char == 2) {
                        _animation[winAnimation.name].speed = 1;
                    } else if(Char == 3) {
                        _animation[winAnimation.name].speed = .75f;
                    } else {
                        _animation[winAnimation.name].speed = .75f;
                    }
                    if(powerup_active && powerup_type == "powerup_slomo(Clone)") {
                        _animation[winAnimation.name].speed *= .5f;
                    }
                    _animation.CrossFade(winAnimation.name);
                }
            }
            return;
        }
        // A winner detaches from any parent, clears emission and spin effects, and plays the win
        // clip. It then sinks to the floor at 5 units per second while easing its yaw toward -180.
        // Movement and input are skipped by the return.
        if(winning) {
            if(isLabguy) {
                Char = 12;
            }
            if(transform.parent) {
                transform.parent = null;
            }
            Renderer[] visuals = this.gameObject.GetComponentsInChildren<Renderer>();
            foreach (Renderer child in visuals) {
                foreach (Material mat in child.materials) {
                    mat.SetColor("_EmissionColor", Color.black);
                }
                if(child.gameObject.tag == "SpinEffect") {
                    child.enabled = false;
                }
            }
			if(_animation) {
                if(Char == 1) {
                    _animation[winAnimation.name].speed = .75f;
                } else if(Char == 2) {
                    _animation[winAnimation.name].speed = .75f;
                } else if(Char == 3) {
                    _animation[winAnimation.name].speed = .5f;
                } else {
                    _animation[winAnimation.name].speed = .5f;
                }
                if(powerup_active && powerup_type == "powerup_slomo(Clone)") {
                    _animation[winAnimation.name].speed *= .5f;
                }
				_animation.CrossFade(winAnimation.name);
			}
            transform.position = Vector3.MoveTowards(transform.position, new Vector3(transform.position.x, spawn.y, transform.position.z), Time.deltaTime*5f);
            transform.rotation = Quaternion.Lerp(transform.rotation, Quaternion.Euler(
                transform.rotation.x,
                -180,
                transform.rotation.z
            ), Time.deltaTime);
            
            return;
        }
        // Flashing alternates by frame parity: even frames give half-yellow emission, odd frames
        // black. A controllable or taunting player flashes its body, and flashes SpinEffect
        // renderers only while attacking, hiding them otherwise. A stunned player is shown solid
        // instead.
        if(invinc || invinc_melee) {
            Renderer[] visuals = this.gameObject.GetComponentsInChildren<Renderer>();
            int framesProgress = Time.frameCount;
            bool fProg = false;
            if(framesProgress % 2 == 0) {
                fProg = true;
            }
            if(isControllable || taunting) {
                foreach (Renderer child in visuals) {
                    if (child.gameObject.tag!="SpinEffect" && child.gameObject.tag!="wumpa") {
                        if(fProg) {
                            foreach (Material mat in child.materials) {
                                mat.SetColor("_EmissionColor", Color.yellow*0.5f);
                            }
                        } else {
                            foreach (Material mat in child.materials) {
                                mat.SetColor("_EmissionColor", Color.black);
                            }
                        }
                    } else if(child.gameObject.tag!="wumpa") {
                        if(attacking) {
                            if(fProg) {
                                foreach (Material mat in child.materials) {
                                    mat.SetColor("_EmissionColor", Color.yellow*0.5f);
                                }
                            } else {
                                foreach (Material mat in child.materials) {
                                    mat.SetColor("_EmissionColor", Color.black);
                                }
                            }
                        } else {
                            foreach (Material mat in child.materials) {
                                mat.SetColor("_EmissionColor", Color.black);
                            }
                            child.enabled = false;
                        }
                    }
                }
            } else {
                foreach (Renderer child in visuals) {
                    if (child.gameObject.tag == "SpinEffect") {
                        child.enabled = false;
                    } else {
                        child.enabled = true;
                    }
                    foreach (Material mat in child.materials) {
                        mat.SetColor("_EmissionColor", Color.black);
                    }
                }
            }
            
            
            // When invinc_timer runs out, renderers are restored and the flag drops on that frame.
            // The melee timer below instead clears on the frame it crosses zero.
            if(invinc) {
                if(invinc_timer > 0) {
                    invinc_timer -= Time.deltaTime;
                } else {
                    foreach(Renderer child in visuals) {
                        if(child.gameObject.tag != "SpinEffect") {
                            child.enabled = true;
                        } else {
                            if(child.gameObject.tag != "wumpa") {
                                child.enabled = false;
                            }
                        }
                        foreach (Material mat in child.materials) {
                            mat.SetColor("_EmissionColor", Color.black);
                        }
                    }
                    invinc = false;
                }
            }
            
            
            
            if(invinc_melee) {
                if(invinc_melee_timer > 0) {
                    invinc_melee_timer -= Time.deltaTime;
                    if(invinc_melee_timer <= 0) {
                        foreach(Renderer child in visuals) {
                            if(child.gameObject.tag != "SpinEffect") {
                                child.enabled = true;
                            } else {
                                if(child.gameObject.tag != "wumpa") {
                                    child.enabled = false;
                                }
                            }
                            foreach (Material mat in child.materials) {
                                mat.SetColor("_EmissionColor", Color.black);
                            }
                        }
                        invinc_melee = false;
                    }
                }
            }
        }
        //Prevent Syncing Issues player vs player
        GameObject game_manager = GameObject.Find("game_manager");
        // When a round_behaviour manager exists, a non-local player other than this machine's
        // player only animates. Its state follows the attacking flag, and no local movement or
        // input is applied.
        if(game_manager) {
            if(!isLocal && playerUsing != game_manager.GetComponent<round_behaviour>().thisPlayer) {
                if (attacking) {
                    _characterState = CharacterState.Attacking;
                } else {
                    _characterState = CharacterState.Idle;
                }
                Animate();
                return;
            }
        }
        
        // Attacking lasts while attack_timer is positive, and then StopAttacking hides the spin
        // effect and returns to Idle.
        if (attacking) {
            _characterState = CharacterState.Attacking;
            Animate();
            if (attack_timer > 0) {
                attack_timer -= Time.deltaTime;
            } else {
                StopAttacking();
            }
        }
        
        if (attack_cooldown > 0) {
            attack_cooldown -= Time.deltaTime;
        }
        // The gradual cooldown's mode falls back to 0 as soon as that cooldown is used up.
        if (attack_cooldown_gradual > 0) {
            attack_cooldown_gradual -= Time.deltaTime;
        }
        else {
            attack_cooldown_mode = 0;
        }
        
        
        // An AI jump request does the same as BeginJump except that it does not end a stun.
        if(isAI && signal_x && isControllable) {
            taunting = false;
            if(attacking) {
                StopAttacking();
            }
            
            lastJumpButtonTime = Time.time;
            
            _characterState = CharacterState.Jumping;
        }
        // Movement and animation run even while stunned. Update_Movement then zeroes input, so a
        // hop already in flight still finishes.
        Update_Movement();
        Animate();
        
        // Stun countdown. Control returns once idle_timer reaches zero, so a normal hit gives 2 s.
        // The return below blocks grounding, attacks and button handling while stunned.
        if (isControllable == false) {
            if(idle_timer > 0) {
                idle_timer-=Time.deltaTime;
                
                if(idle_timer <= 0) {
                    taunting = false;
                    idle_timer = 0f;
                    isControllable =true;
                    lockRot = false;
                }
                if(taunting) {
                    if(_animation) {
                        // Taunt speed indexed by Char. Char 2 plays at 0.625 and Char 3 at 0.575,
                        // and slomo halves that.
                        float[] mod = {1,.75f,.625f,.575f,.8f,.6f,.75f,1,1,1,1,1,1,1,1,1,1};
                        _animation[tauntAnimation.name].speed = mod[Char];
                        _animation[tauntAnimation.name].wrapMode = WrapMode.PingPong;
                        
                        if(powerup_active && powerup_type == "powerup_slomo(Clone)") {
                            _animation[tauntAnimation.name].speed *= .5f;
                        }
                        _animation.CrossFade(tauntAnimation.name);
                    }
                }
            }
            return;
        }
        
		if(IsGrounded ()) lastGroundedTime = Time.time;
		
		// Landing from a jump clears air velocity, plays the land clip and broadcasts DidLand to
		// this object's components.
		if (IsGrounded ()) {
		
			inAirVelocity = Vector3.zero;		
			
			if (jumping) {
				jumping = false;
				if(_animation) {
                    _animation[landAnimation.name].speed = 0.5f;
                    
                    if(powerup_active && powerup_type == "powerup_slomo(Clone)") {
                        _animation[landAnimation.name].speed *= .5f;
                    }
				    _animation.CrossFade(landAnimation.name);
                }
				SendMessage("DidLand", SendMessageOptions.DontRequireReceiver);
			}
		}
		
        // While attacking, every frame checks for Player-tagged colliders within 3 units, other
        // than this object, and sends each one to MeleeDamage.
        if(attacking) {
            Collider[] hitColliders = Physics.OverlapSphere(transform.position, 3f);
            int i = 0;
            while (i < hitColliders.Length) {
                GameObject target = hitColliders[i].gameObject;
                if(target.tag == "Player" && target != this.gameObject) {
                    MeleeDamage(hitColliders[i].gameObject);
                }
                i++;
            }
        }
        
        // Only the rocket, the ring and Ripper Roo react to the attack button here. If the rocket
        // child cannot be found, the powerup is cleared and the rest of Update is skipped.
        if((!isAI && Input.GetButtonDown("attack"+playerUsing)) || (isAI && signal_attack)) {
            if(isControllable == true) {
                if(powerup_active || isRipperRoo) {
                    if(powerup_type == "powerup_rocket(Clone)" || isRipperRoo) {
                        if(!transform.Find(powerup_type)) {Kill_Powerup(); return;}
                        GameObject rocket = transform.Find(powerup_type).gameObject;
                        rocket.GetComponent<powerup_pickup>().rocketType = pogoManager.arenaType;
                        rocket.GetComponent<powerup_pickup>().pogoCheck = true;
                        float m_v = 0f;
                        float m_h = 0f;
                        if(!isAI) {
                            if(Input.GetAxisRaw("Vertical_dpad"+playerUsing) == 0) {
                                m_v = Input.GetAxisRaw("Vertical"+playerUsing);
                            } else {m_v = Input.GetAxisRaw("Vertical_dpad"+playerUsing);}
                            
                            if(Input.GetAxisRaw("Horizontal_dpad"+playerUsing) == 0) {
                                m_h = Input.GetAxisRaw("Horizontal"+playerUsing);
                            } else {m_h = Input.GetAxisRaw("Horizontal_dpad"+playerUsing);}
                        } else {
                            m_v = signal_vertical;
                            m_h = signal_horizontal;
                        }
                        // The rockets' direction comes from the input held at the moment of the
                        // press, using the same priority as movement. It is -1 when nothing is
                        // held.
                        int playerDirection = -1;
                        if(m_v > 0) {
                            playerDirection = 0;
                        } else if (m_v < 0) {
                            playerDirection = 2;
                        } else if (m_h > 0) {
                            playerDirection = 1;
                        } else if (m_h < 0) {
                            playerDirection = 3;
                        }
                        rocket.GetComponent<powerup_pickup>().Deploy_Rockets(playerUsing, playerDirection);
                        
                        // Ripper Roo's rockets are never consumed; a normal rocket is removed once
                        // its ammo reaches zero.
                        if(!isRipperRoo) {
                            if(rocket.GetComponent<powerup_pickup>().ammo <= 0) {
                                Kill_Powerup();
                            }
                        }
                        return;
                    } else if(powerup_type == "powerup_ring(Clone)") {
                        GameObject valve = transform.Find(powerup_type).gameObject;
                        valve.GetComponent<powerup_pickup>().Deploy_Ring(playerUsing, false, false, false, false);
                        Kill_Powerup();
                        return;
                    }
                }
            }
        }
        
        // A taunt costs one second of control. DamagePlayer still accepts hits during it, because
        // its stun guard only applies when not taunting.
        if((!isAI && Input.GetButtonDown("taunt"+playerUsing)) || (isAI && signal_taunt)) {
            taunting = true;
            idle_timer = 1f;
            isControllable = false;
            
            if(tauntSound.Length != 0) {
                int j = Random.Range(0,tauntSound.Length);
                voice.clip = tauntSound[j];
                voice.Play();
            }
        }
	}
    
    /// <summary>
    /// Contacts from the player's own CharacterController moves. Only this callback handles the
    /// death plane, unparenting and the trigger2 timer crate, on top of the pickup, crate and arrow
    /// cases shared with the two callbacks below.
    /// </summary>
    private void OnControllerColliderHit(ControllerColliderHit hit)
    {
        if(isRipperRoo) {
            return;
        }
        GameObject target = hit.collider.gameObject;
        Rigidbody body = hit.collider.attachedRigidbody;
        
        // Falling onto the death plane hides all meshes and sets dying without touching
        // death_timer. With its starting value of -1, the dying branch calls KillPlayer on its
        // first frame.
        if (target.name == "Death_plane") {
			int i = 0;
            GetComponent<CharacterController>().enabled = false;
			foreach (SkinnedMeshRenderer renderer in GetComponentsInChildren<SkinnedMeshRenderer>()) {
				renderer.enabled = false;
			}
			foreach (MeshRenderer renderer in GetComponentsInChildren<MeshRenderer>()) {
				renderer.enabled = false;
			}
			dying = true;
			return;
		}
        
        // Wumpa-tagged objects count as powerups, except the two plain wumpa clone names. Only
        // unparented ones are taken, since parented ones already sit on a player.
        if(target.tag == "wumpa" && target.name != "wumpa(Clone)" && target.name != "powerup_wumpa(Clone)") {
            if(!target.transform.parent) {
                Powerup_Pickup(target);
            }
        }
        // Any contact other than the ring visual detaches the player from a parent it was riding.
        if(transform.parent && target.name != "ring_visual") {
            transform.parent = null;
        }
        
        // A crate explodes and clears this player's tiles, and an arrow reports its type,
        // direction and effect to the manager and is destroyed. Each sets explFixer so a second
        // contact in the same frame is ignored.
        if(target.tag == "crate" && !explFixer) {
            target.GetComponent<crate_powerup>().Explode(target.transform.position);
            explFixer = true;
            pogoManager.Remote_Clear_Tiles(playerUsing);
        } else if(target.tag == "trigger1" && !explFixer) {
            explFixer = true;
            int parseType = target.GetComponent<arrow_script>().type;
            int parseDir = target.GetComponent<arrow_script>().dir;
            int parseEffect = target.GetComponent<arrow_script>().effect;
            pogoManager.Arrow_Hit(playerUsing, parseType, parseDir, parseEffect);
            Destroy(target);
        } else if(target.tag == "trigger2" && !explFixer) {
            
            // Only human players freeze the arcade timer, which needs a "gui_arcade_timer" object
            // in the scene.
            if(!isAI) {
                GameObject timer = GameObject.Find("gui_arcade_timer");
                timer.GetComponent<arc_timer>().FreezeTimer(target.GetComponent<crate_powerup>().TT_value);
            }
            
            target.GetComponent<crate_powerup>().Explode(target.transform.position);
            explFixer = true;
        }
    }
    
    /// <summary>
    /// Same pickup, crate and arrow handling for rigidbody collisions, without the death plane,
    /// unparenting or timer crate.
    /// </summary>
    void OnCollisionEnter(Collision col) {
        if(isRipperRoo) {
            return;
        }
        GameObject target = col.gameObject;
        if(target.tag == "wumpa" && target.name != "wumpa(Clone)" && target.name != "powerup_wumpa(Clone)") {
            if(!target.transform.parent) {
                Powerup_Pickup(target);
            }
        } else if(target.tag == "crate" && !explFixer) {
            target.GetComponent<crate_powerup>().Explode(target.transform.position);
            explFixer = true;
            pogoManager.Remote_Clear_Tiles(playerUsing);
        } else if(target.tag == "trigger1" && !explFixer) {
            explFixer = true;
            int parseType = target.GetComponent<arrow_script>().type;
            int parseDir = target.GetComponent<arrow_script>().dir;
            int parseEffect = target.GetComponent<arrow_script>().effect;
            pogoManager.Arrow_Hit(playerUsing, parseType, parseDir, parseEffect);
            Destroy(target);
        }
    }
    
    /// <summary>
    /// Same handling again for trigger volumes.
    /// </summary>
    void OnTriggerEnter(Collider col) {
        if(isRipperRoo) {
            return;
        }
        GameObject target = col.gameObject;
        if(target.tag == "wumpa" && target.name != "wumpa(Clone)" && target.name != "powerup_wumpa(Clone)") {
            if(!target.transform.parent) {
                Powerup_Pickup(target);
            }
        } else if(target.tag == "crate" && !explFixer) {
            target.GetComponent<crate_powerup>().Explode(target.transform.position);
            explFixer = true;
            pogoManager.Remote_Clear_Tiles(playerUsing);
        } else if(target.tag == "trigger1" && !explFixer) {
            explFixer = true;
            int parseType = target.GetComponent<arrow_script>().type;
            int parseDir = target.GetComponent<arrow_script>().dir;
            int parseEffect = target.GetComponent<arrow_script>().effect;
            pogoManager.Arrow_Hit(playerUsing, parseType, parseDir, parseEffect);
            Destroy(target);
        }
    }
    
    /// <summary>
    /// Any held powerup is removed first, so a player carries at most one. The new object is placed
    /// 8 units overhead and parented, so it follows the player and can later be found by name.
    /// Durations are shoes 8 s, slomo 10 s, weight 8 s, Aku 6 s, glove 8 s, hoover 10 s and padlock
    /// 10 s.
    /// </summary>
    public void Powerup_Pickup(GameObject powerup) {
        if(powerup_active) {
            Kill_Powerup();
        }
        if(powerup.GetComponent<powerup_pickup>()) {
            powerup.GetComponent<powerup_pickup>().PickedUp();
        }
        powerup.transform.position = new Vector3(transform.position.x, transform.position.y+8, transform.position.z);
        powerup.transform.parent = transform;
        powerup_active = true;
        
        
        string powerType = powerup.name;
        powerup_type = powerType;
        
        if(powerType == "powerup_shoes(Clone)") {
            if(transform.parent) {
                transform.parent = null;
            }
            Item_PositiveResponse();
            powerup_timer = 8f;
        } else if(powerType == "powerup_slomo(Clone)") {
            Item_NegativeResponse();
            powerup_timer = 10f;
        } else if(powerType == "powerup_weight(Clone)") {
            Item_NegativeResponse();
            powerup_timer = 8f;
        } else if(powerType == "powerup_aku(Clone)") {
            Item_PositiveResponse();
            powerup_timer = 6f;
        } else if(powerType == "powerup_glove(Clone)") {
            Item_PositiveResponse();
            powerup_timer = 8f;
        } else if(powerType == "powerup_hoover(Clone)") {
            Item_PositiveResponse();
            powerup_timer = 10f;
        } else if(powerType == "powerup_ring(Clone)" || powerType == "powerup_rocket(Clone)") {
            powerup.GetComponent<powerup_pickup>().ammo = 1;
            powerup.GetComponent<powerup_pickup>().quadRocket = true;
            Item_PositiveResponse();
        } else if(powerType == "padlock(Clone)") {
            // Padlock tells the manager to lock this player's tiles, and Kill_Powerup unlocks
            // them.
            pogoManager.Padlock_Toggle(playerUsing, true);
            Item_PositiveResponse();
            powerup_timer = 10f;
        }
    }
    
    /// <summary>
    /// Plays a random clip from the array; an empty array leaves the voice silent.
    /// </summary>
    public void Item_PositiveResponse() {
        if(goodItemSound.Length != 0) {
            int k = Random.Range(0,goodItemSound.Length);
            voice.clip = goodItemSound[k];
            voice.Play();
        }
    }
    
    public void Item_NegativeResponse() {
        if(badItemSound.Length != 0) {
            int k = Random.Range(0,badItemSound.Length);
            voice.clip = badItemSound[k];
            voice.Play();
        }
    }
    
    /// <summary>
    /// Effects share the one AudioSource, so each new clip cuts off the previous one, including
    /// jump sounds.
    /// </summary>
    private void BoostSound() {
        aud.clip = boostSound;
        aud.volume = .3f*options_manager.sfxVolume*options_manager.masterVolume;
        aud.Play();
    }
    
    private void AttackSound() {
        aud.clip = attackSound;
        aud.volume = .3f*options_manager.sfxVolume*options_manager.masterVolume;
        aud.Play();
    }
    
    public void ScoringSound() {
        aud.clip = scoringSound;
        aud.volume = .3f*options_manager.sfxVolume*options_manager.masterVolume;
        aud.Play();
    }
    
    public void TauntSound() {
        if(tauntSound.Length != 0) {
            int k = Random.Range(0,tauntSound.Length);
            voice.clip = tauntSound[k];
            voice.Play();
        }
    }
    
    public void PlaySound(AudioClip clip) {
        aud.clip = clip;
        aud.volume = .3f*options_manager.sfxVolume*options_manager.masterVolume;
        aud.Play();
    }
    
    public void Heal_Player(int amount) {
        HealPlayer(amount);
    }
    
    /// <summary>
    /// Negative amounts subtract; Health 1 with amount -3 ends at 0, not -2.
    /// </summary>
    private void HealPlayer(int amount) {
        Health += amount;
        
        if(Health < 0) {
            Health = 0;
        }
    }
    
    
    /// <summary>
    /// The glove raises damage from 1 to 4. The weight passes to the victim only if the victim's
    /// Health is still above 0 after the hit.
    /// </summary>
    void MeleeDamage (GameObject player) {
        int damageModifier = 1;
        if(powerup_active && powerup_type == "powerup_glove(Clone)") {
            damageModifier = 4*damageModifier;
        }
        if(scoreSteal) {
            Health -= 1;
            player.GetComponent<arena_pogo_controller>().Health += 1;
        }
        player.GetComponent<arena_pogo_controller>().DamagePlayer(damageModifier, this.transform.position, true);
        
        if(player.GetComponent<arena_pogo_controller>().Health > 0) {
            if(powerup_active && powerup_type == "powerup_weight(Clone)") {
                PassWeight(player);
            }
        }
    }
    
    
    /// <summary>
    /// Ripper Roo takes no damage. A stunned player that is not taunting ignores further hits until
    /// its stun ends.
    /// </summary>
    public void DamagePlayer (int damage, Vector3 source, bool isMelee) {
        if (isRipperRoo) {
            return;
        }
        if(idle_timer > 0 && !taunting) {
            return;
        }
        DmgPlayer(damage, source, isMelee);
    }
    void DmgPlayer (int damage, Vector3 source, bool isMelee) {
		// Melee hits are ignored while melee invincibility is active, and every hit is ignored
		// while the round is starting. Either case also keeps the powerup.
		if(isMelee && invinc_melee) {
			return;
		}
		if (!invinc && !winning && !dying) {
            GameObject rm = GameObject.Find("round_manager_pogo");
            if(rm) {
                if(rm.GetComponent<round_manager_pogo>().roundStarting) {
                    return;
                }
            }
            // A hit stuns for 2 s, or 4 s with longStun. It turns the player to face the source at
            // its own height, cancels any attack and cooldowns, flags took_damage and plays a hurt
            // line.
            isControllable = false;
            if(!longStun) {idle_timer = 2f;} else {idle_timer = 4f;}
            lockRot = false;
            taunting = false;
            transform.LookAt(new Vector3(source.x, transform.position.y, source.z));
            moveDirection = transform.TransformDirection (Vector3.forward);
            rotateDirection = transform.TransformDirection (Vector3.forward);
            attacking = false;
			attack_timer = 0f;
            attack_cooldown = 0f;
            attack_cooldown_gradual = 0f;
            attack_cooldown_mode = 0;
            took_damage = true;
			if(damagedSound.Length != 0) {
				int rnd;
				rnd = Random.Range(0,damagedSound.Length);
				voice.clip = damagedSound[rnd];
				voice.Play();
			}
		}
        // These powerups are lost on any hit that gets past the melee and round-start checks, even
        // when invinc, winning or dying skip the stun.
        if(powerup_active) {
            if(powerup_type == "powerup_shoes(Clone)" || powerup_type == "powerup_rocket(Clone)" || powerup_type == "powerup_ring(Clone)" || powerup_type == "powerup_glove(Clone)" || powerup_type == "padlock(Clone)") {
                Kill_Powerup();
            }
        }
	}
    /// <summary>
    /// Moves the weight object onto the target with the remaining timer, so its countdown carries
    /// on there. Any powerup the target held is removed first, and this player is left with none.
    /// </summary>
    void PassWeight(GameObject target) {
        Transform obj = transform.Find(powerup_type);
        obj.position = new Vector3(target.transform.position.x, target.transform.position.y+8, target.transform.position.z);
        obj.parent = target.transform;
        obj.gameObject.GetComponent<powerup_pickup>().Powerup_Passed();
        if(target.GetComponent<arena_pogo_controller>().powerup_active) {
            target.GetComponent<arena_pogo_controller>().Kill_Powerup();
        }
        target.GetComponent<arena_pogo_controller>().powerup_active = true;
        target.GetComponent<arena_pogo_controller>().powerup_type = powerup_type;
        target.GetComponent<arena_pogo_controller>().powerup_timer = powerup_timer;
        target.GetComponent<arena_pogo_controller>().Item_NegativeResponse();
        powerup_active = false;
        powerup_type = string.Empty;
        powerup_timer = -1.0f;
    }
    
    /// <summary>
    /// A padlock unlocks this player's tiles first. A local player destroys the child directly,
    /// while others remove it through its NetworkView.
    /// </summary>
    void Kill_Powerup() {
        if(powerup_type == "padlock(Clone)") {
            pogoManager.Padlock_Toggle(playerUsing, false);
        }
        powerup_active = false;
        
        Transform received = transform.Find(powerup_type);
        if(isLocal && received) {
            Destroy(received.gameObject);
        } else if(received) {
            Network.Destroy(received.gameObject.GetComponent<NetworkView>().viewID);
        }
        powerup_type = string.Empty;
        powerup_timer = -1.0f;
    }
    
	/// <summary>
	/// Non-local instances do nothing. Reset runs before the object is replaced by an angel facing
	/// yaw 180 and destroyed.
	/// </summary>
	public void KillPlayer ()
    {
        if(isLocal) {
            Reset();
            KillHim();
        }
    }
    void KillHim() {
        Quaternion rot;
        rot = Quaternion.Euler(0f, 180f, 0f);
        Instantiate(angelPrefab, transform.position, rot);
        Destroy(this.gameObject);
    }
    
    public void Win_Sound() {
        Win_Sound1();
    }
    
    void Win_Sound1() {
        if(winSound.Length != 0) {
            int j;
            j = Random.Range(0,winSound.Length);
            voice.clip = winSound[j];
            voice.Play();
        }
    }
    
    /// <summary>
    /// Each call halves gravity and doubles jump height again; jump speed stays the same because
    /// their product is unchanged.
    /// </summary>
    public void LowGravSetup() {
        gravity = gravity/2f;
        jumpHeight = jumpHeight*2.0f;
    }
    
    /// <summary>
    /// Uses Invoke, so the AI component turns on after the given number of seconds.
    /// </summary>
    public void Remote_AI_Delay(float time) {
        Invoke("AI_Enable",time);
    }
    
    private void AI_Enable() {
        gameObject.GetComponent<arena_pogo_ai>().enabled = true;
    }
    
    /// <summary>
    /// Ends a taunt or stun and any attack, then stamps the press time that ApplyJumping buffers.
    /// </summary>
    public void BeginJump() {
        taunting = false;
        if(!isControllable) {
            idle_timer = 0f;
            isControllable = true;
        }
        
        if(attacking) {
            StopAttacking();
        }
        
        lastJumpButtonTime = Time.time;
        
        _characterState = CharacterState.Jumping;
    }
	
	/// <summary>
	/// Update_Movement rebuilds moveSpeed from 13.5 each call, so this holds only until the next
	/// movement update.
	/// </summary>
	public void InstantStop() {
		moveSpeed = 0;
	}
	
	public void GainControl() {
		moveSpeed = 0;
		isControllable = true;
	}
    
    /// <summary>
    /// Returns every flag, timer, AI signal and hop field to its starting value, and resets the
    /// arena_pogo_ai component, which must be present.
    /// </summary>
    public void Reset() {
        if(powerup_active) {
            Kill_Powerup();
        }
        invinc = false;
        attacking = false;
        idle_timer = 0f;
        attack_timer = 0f;
        attack_cooldown = 0f;
        attack_cooldown_gradual = 0f;
        attack_cooldown_mode = 0;
        invinc_timer = 0f;
        jumping = false;
        winning = false;
        hitSource = Vector3.zero;
        taunting = false;
        invinc_melee = false;
        invinc_melee_timer = 0f;
        gameObject.GetComponent<arena_pogo_ai>().Reset();
        lockRot = false;
        
        signal_horizontal = 0f;
        signal_vertical = 0f;
        signal_x = false;
        signal_attack = false;
        signal_taunt = false;
        signal_o = false;
        
        isMoving = false;
        isBoosting = false;
        moveTimer = 0f; isGoingUp = true;
        hasStepped = true;
        movementTarget = Vector3.zero;
        boostCombo = 0;
        boostDir = -1;
        boostReset = false;
        
        explFixer = false;
    }
}
