/*
 * Controls one ship in a ball arena, driven by a human player or by an AI, and handles its
 * movement, kicks, shots, magnet, shield, stun, death and victory. Each frame, input is read
 * either from axes and buttons suffixed with playerUsing or from the public signal_* fields. The
 * ship moves along one local axis within clamped bounds and spawns pulses or balls, with all
 * attacks gated by a shared cooldown. Awake sets spawn data, the cosmetic and voices, and OnEnable
 * builds the shield and magnet children. SetPlayer must then assign playerUsing, because input
 * names, goal lookup, outline colour and pulse sound all index on it. Other objects change health,
 * stun and kick state through the public methods, and Update reacts to those fields on later
 * frames.
 */
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine;

public class arena_balls_controller : MonoBehaviour
{
    public AnimationClip idleAnimation;
    public AnimationClip tauntAnimation;
    public AnimationClip leanleftAnimation;
    public AnimationClip leanrightAnimation;
    public AnimationClip deadAnimation;
    public AnimationClip winAnimation;
    public AnimationClip stunnedAnimation;
    public AnimationClip vec_idle_anim;
    public AnimationClip vec_left_lean_anim;
    public AnimationClip vec_right_lean_anim;
    public AnimationClip vec_left_return_anim;
    public AnimationClip vec_right_return_anim;
    /// <summary>
    /// Animation on ship_base, cached in Awake; it stays null when ship_base is unset, so every use
    /// is guarded by a null check.
    /// </summary>
    private Animation vec_anim;

    public Transform cosmetic_bone;
    private GameObject cosmetic;
    /// <summary>
    /// Health starts at this value in Awake; Update begins the dying sequence once Health reaches
    /// zero or below, unless ignoreDeath is set.
    /// </summary>
    public float maxHealth = 10;
    public float Health;
    /// <summary>
    /// Indexes boneNames directly and, minus one, the cosmetic prefab, transform and equipped
    /// arrays, so it is expected to be at least 1 when an equipped cosmetic is looked up; a value
    /// of 12 is swapped for a random one at the end of Awake.
    /// </summary>
    public int Char = 1;
    public int Costume;
    public bool isLocal = true;
    public AudioSource voice;
    public AudioClip[] tauntSound;
    public AudioClip[] winSound;
    public AudioClip[] pulseSound;
    public AudioClip[] stunnedSound;
    public AudioClip[] spawnModeSound;
    public AudioClip shootSound;
    public int playerUsing;
    public Vector3 spawn;
    public Quaternion spawnrot;
    private Vector3 victorySpot;
    public bool isControllable = true;
    public bool isAI;
    private Animation _animation;
    /// <summary>
    /// Counts down only while dying; when it reaches zero Update calls KillPlayer, which destroys
    /// this object.
    /// </summary>
    public float death_timer = -1f;
    /// <summary>
    /// Stun duration in seconds, set to 2 by Stun; while positive the emissive parts blink and
    /// input is ignored, and control returns once it drops below zero.
    /// </summary>
    private float idle_timer;
    private bool taunting;
    public bool winning;
    private bool attacking;
    /// <summary>
    /// Kick timing state: attack_cooldown blocks kicks and shots while positive;
    /// attack_cooldown_gradual is a window in which repeated kicks raise attack_cooldown_mode (max
    /// 3), lengthening each cooldown; when the window runs out the mode drops back to 0.
    /// </summary>
    public float attack_timer;
    private float attack_cooldown;
    private float attack_cooldown_gradual;
    private int attack_cooldown_mode;

    //AI
    public float signal_vertical;
    /// <summary>
    /// When isAI is true, Update and UpdateMovement read these fields instead of Input; signal_x is
    /// treated as a held button, so the magnet is released on any frame it is false, while
    /// signal_attack, signal_o and signal_taunt act like presses whenever they are true.
    /// </summary>
    public float signal_horizontal;
    public bool signal_x;
    public bool signal_o;
    public bool signal_attack;
    public bool signal_taunt;
    public bool signal_r1;

    //kick pulse
    public GameObject ship_side;
    public GameObject ship_base;
    public Texture ship_side_tex_norm;
    public Texture ship_side_tex_empty;
    public Texture[] ship_side_tex_color;
    public GameObject pulsePrefab;
    public GameObject magnetPrefab;
    public GameObject shieldPrefab;
    public GameObject angelPrefab;
    public GameObject ballPrefab;
    private GameObject magnet;
    public GameObject shield;
    public bool dying;

    public bool ignoreDeath;
    /// <summary>
    /// Local x limits for normal (non-sideways) movement; Set_X_Range shifts both.
    /// </summary>
    private float min_local_x = 4.5f; //min range
    private float max_local_x = 29.5f; //max range
    /// <summary>
    /// Local z limits for sideways movement; min_local_z is the larger value (-6.5) and max_local_z
    /// the smaller (-31.5), which is why the Clamp calls pass max_local_z as the lower bound.
    /// </summary>
    private float min_local_z = -6.5f;
    private float max_local_z = -31.5f;
    public bool kickAllowed = true;
    public bool sideways;
    public bool bigKick;
    public bool magnetAllowed;
    public bool shootAllowed;
    public bool shootBlue;
    private bool magnetActive;
    private float magnetTimer;
    public bool shieldActive;
    private float shieldTimer;
    public bool constShield;
    public float target_x;
    public float target_z;
    public bool allowFlight;
    public int kickType = 0;
    /// <summary>
    /// Height limits used only when allowFlight is set.
    /// </summary>
    private float min_y = 180;
    private float max_y = 210;

    public bool voiceOverride = false;
    public bool isLabguy = false;

    void Awake()
    {
        // Spawn position and rotation are recorded before anything moves; victorySpot lies ten
        // units ahead of the starting facing, and the winning branch of Update glides the ship
        // there.
        spawn = transform.position;
        spawnrot = transform.rotation;
        victorySpot = transform.position + transform.forward * 10;

        Health = maxHealth;

        _animation = GetComponent<Animation>();

        // Both checks can null _animation, and every animation call later is guarded by it, so a
        // missing idle clip silently disables all clips on the character while vec_anim still
        // runs.
        if (!_animation)
            Debug.Log("The character you would like to control doesn't have animations. Moving her might look weird.");
        if (!idleAnimation)
        {
            _animation = null;
            Debug.Log("No idle animation found. Turning off animations.");
        }
        // The ship base is placed at world origin and its clip set to loop before being cached, so
        // the base animation plays even if the character has no Animation component.
        if (ship_base)
        {
            ship_base.transform.position = Vector3.zero;
            ship_base.GetComponent<Animation>().wrapMode = WrapMode.Loop;
            ship_base.GetComponent<Animation>().Play();
            vec_anim = ship_base.GetComponent<Animation>();
        }

        // setup cosmetics
        string[] boneNames = new string[]
        {
            "",
            "Bip001 Head",
            "Bip001 Head",
            "Bip001 Head",
            "Bip001 Head",
            "Bip001 Head",
            "Bip001 Head",
            "Head",
            "HD2",
            "",
            "",
            "HD2_1",
            "HD2"
        };
        // An empty entry attaches the cosmetic to this object's root; otherwise FindDeepChild
        // searches the whole hierarchy for the named head bone.
        if (boneNames[Char] != "")
        {
            cosmetic_bone = FindDeepChild(transform, boneNames[Char]);
        }
        else
        {
            cosmetic_bone = transform;
        }

        // Only when a gamemode_manager exists: the first inventory item equipped for this Char is
        // instantiated under the bone and given the per-Costume offset, rotation and scale; the
        // break means at most one cosmetic is attached.
        if (GameObject.Find("gamemode_manager"))
        {
            gamemodes gm = GameObject.Find("gamemode_manager").GetComponent<gamemodes>();
            for (int i = 0; i < item_info.inventory.Count; i++)
            {
                if (item_info.inventory[i].equipped[Char - 1])
                {
                    int cos = item_info.inventory[i].ID;
                    cosmetic = Instantiate(gm.Cosmetics[cos].prefab[Char - 1], cosmetic_bone);
                    Vector3 temp_pos = gm.Cosmetics[cos].transform[Char - 1].offset[Costume];
                    Quaternion temp_rot = Quaternion.Euler(gm.Cosmetics[cos].transform[Char - 1].rot[Costume]);
                    Vector3 temp_scale = gm.Cosmetics[cos].transform[Char - 1].scale[Costume];
                    cosmetic.transform.localRotation = temp_rot;
                    cosmetic.transform.localPosition = temp_pos;
                    cosmetic.transform.localScale = temp_scale;
                    break;
                }
            }
        }

        // Char 0 or voiceOverride keeps the clip arrays assigned in the inspector; otherwise they
        // are replaced by char_info for this Char and Costume. This runs before a Char of 12 is
        // randomised, so those voices are kept.
        if (Char > 0 && !voiceOverride)
        {
            char_info.LoadVoices(ref stunnedSound, char_info.snd_id.dmg, Char, Costume);
            char_info.LoadVoices(ref tauntSound, char_info.snd_id.taunt, Char, Costume);
            char_info.LoadVoices(ref winSound, char_info.snd_id.win, Char, Costume);
            char_info.LoadVoices(ref spawnModeSound, char_info.snd_id.mode, Char, Costume);
        }

        // Volumes scale by the user options; for example sfxVolume 1 and masterVolume 0.5 give 0.3
        // * 1 * 0.5 = 0.15.
        GetComponent<AudioSource>().volume = 0.3f * options_manager.sfxVolume * options_manager.masterVolume;
        voice.volume = 0.3f * options_manager.voiceVolume * options_manager.masterVolume;
        if (Char == 11 && Costume != 3)
        {
            voice.volume = 0.9f * options_manager.voiceVolume * options_manager.masterVolume;
        }
        // Char 12 gets a random pitch factor each spawn, 0.9 to 1.1 normally or 1.2 to 1.3 for
        // Costume 2, applied to the pitch already set on the source.
        if (Char == 12)
        {
            voice.volume = 0.5f * options_manager.voiceVolume * options_manager.masterVolume;
            if (Costume != 2)
                voice.pitch *= Random.Range(0.9f, 1.1f);
            else
                voice.pitch *= Random.Range(1.2f, 1.3f);
        }

        // After its bone, voices and volume are set, Char 12 is flagged isLabguy and takes a
        // random Char from 1 to 10 (integer Random.Range excludes the upper bound), or 1 to 11
        // once the secret character is unlocked; the win code restores Char to 12.
        if (Char == 12)
        {
            isLabguy = true;
            Char = Random.Range(1, 11);
            if (options_manager.secretChar_1_unlocked)
            {
                Char = Random.Range(1, 12);
            }
        }
    }

    /// <summary>
    /// Depth-first search: the direct child lookup runs first, then each child's subtree is
    /// searched in order, and the first match wins. It returns null when no transform in the
    /// hierarchy has that name.
    /// </summary>
    public static Transform FindDeepChild(Transform aParent, string aName)
    {
        var result = aParent.Find(aName);
        if (result != null)
            return result;
        foreach (Transform child in aParent)
        {
            result = FindDeepChild(child, aName);
            if (result != null)
                return result;
        }
        return null;
    }

    /// <summary>
    /// Runs on every enable, so each enable instantiates a new shield (and magnet) parented to this
    /// ship; both copy bigKick and start inactive unless constShield keeps the shield on.
    /// </summary>
    void OnEnable()
    {
        //shield
        shield = Instantiate(shieldPrefab, transform.position, transform.rotation) as GameObject;
        shield.GetComponent<glue_script>().owner = gameObject;
        shield.transform.parent = transform;
        if (bigKick)
            shield.GetComponent<glue_script>().bigKick = true;

        if (!constShield)
        {
            shield.SetActive(false);
        }
        else
        {
            shieldActive = true;
        }

        // An object named "oxide" gets a shield but no magnet, so magnet stays unset for it.
        if (gameObject.name == "oxide")
            return;

        //magnet
        magnet = Instantiate(magnetPrefab, transform.position, transform.rotation) as GameObject;
        magnet.GetComponent<glue_script>().owner = gameObject;
        magnet.transform.parent = transform;
        if (bigKick)
            magnet.GetComponent<glue_script>().bigKick = true;
        magnet.SetActive(false);
    }

    /// <summary>
    /// Picks one of six spawn-mode clips by Char pair, for example Char 4 or 9 uses index 2, so
    /// spawnModeSound needs at least six entries for Char 11. Any other Char leaves the current
    /// clip and replays it.
    /// </summary>
    void Mode_Sound()
    {
        if (spawnModeSound.Length <= 0 || winning || dying)
            return;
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
    /// Call after spawning: it stores the player number and recolours outlines. For isLabguy it
    /// delays the mode sound by playerUsing seconds (player 3 speaks after 3 s), so simultaneous
    /// spawns don't talk over each other. Human ships get their AI component disabled.
    /// </summary>
    public void SetPlayer(int playa)
    {
        SyncUsing(playa);
        if(isLabguy)
            Invoke("Mode_Sound", playerUsing * 1f);
        if (!isAI)
        {
            gameObject.GetComponent<arena_balls_ai>().enabled = false;
        }
    }

    private void SyncUsing(int playa)
    {
        playerUsing = playa;

        SetShadows();
    }

    /// <summary>
    /// Reads the stick or AI signal and moves the ship along a single local axis, choosing lean,
    /// idle or taunt clips to match. Unlike the other branches, it does not return after the flight
    /// branch, so height and the lateral axis can change in the same frame.
    /// </summary>
    void UpdateMovement()
    {
        float vertical = 0;
        float horizontal = 0;

        if (!isAI)
        {
            // A non-zero d-pad value overrides the analog stick on each axis.
            if (Input.GetAxisRaw("Vertical_dpad" + playerUsing) == 0)
                vertical = Input.GetAxisRaw("Vertical" + playerUsing);
            else
                vertical = Input.GetAxisRaw("Vertical_dpad" + playerUsing);

            if (Input.GetAxisRaw("Horizontal_dpad" + playerUsing) == 0)
                horizontal = Input.GetAxisRaw("Horizontal" + playerUsing);
            else
                horizontal = Input.GetAxisRaw("Horizontal_dpad" + playerUsing);
        }
        else
        {
            vertical = signal_vertical;
            horizontal = signal_horizontal;
        }

        // Base speed is 48 units per second, or 30 while either shoulder button (or signal_r1) is
        // held; at 60 fps that is 0.8 or 0.5 units per frame before scaling by stick magnitude.
        float movementSpeed = 48;
        if ((!isAI && (Input.GetButton("left_shoulder" + playerUsing) || Input.GetButton("right_shoulder" + playerUsing))) || (isAI && signal_r1))
        {
            movementSpeed = 30;
        }
        movementSpeed *= Time.deltaTime;

        if (allowFlight)
        {
            // Flight moves at full speed regardless of stick magnitude, and any height change
            // cancels a taunt.
            if (vertical > 0)
            {
                if (transform.position.y < max_y)
                {
                    transform.localPosition = new Vector3(transform.localPosition.x, Mathf.Clamp(transform.localPosition.y + movementSpeed, min_y, max_y), transform.localPosition.z);
                    if (taunting)
                    {
                        // Moving cancels a taunt: the flag is cleared, the effects AudioSource
                        // (not voice) is stopped and the pending StopTaunt call is dropped.
                        StopTaunt();
                        GetComponent<AudioSource>().Stop();
                        CancelInvoke("StopTaunt");
                    }
                }
            }
            else if (vertical < 0)
            {
                if (transform.position.y > min_y)
                {
                    transform.localPosition = new Vector3(transform.localPosition.x, Mathf.Clamp(transform.localPosition.y - movementSpeed, min_y, max_y), transform.localPosition.z);
                    if (taunting)
                    {
                        StopTaunt();
                        GetComponent<AudioSource>().Stop();
                        CancelInvoke("StopTaunt");
                    }
                }
            }
        }

        // Sideways ships use the vertical input on local z; up moves toward min_local_z (-6.5),
        // down toward max_local_z (-31.5).
        if (sideways)
        {
            if (vertical > 0)
            {
                if (transform.localPosition.z < min_local_z)
                {
                    // Speed is scaled by stick magnitude, so a half tilt moves at half speed; the
                    // clamp keeps the position in range when a step would overshoot.
                    movementSpeed *= Mathf.Abs(vertical);
                    transform.localPosition = new Vector3(transform.localPosition.x, transform.localPosition.y, Mathf.Clamp(transform.localPosition.z + movementSpeed, max_local_z, min_local_z));

                    if (_animation)
                    {
                        // The local yaw decides which way the lean reads, so the same input leans
                        // left on a ship rotated under 105 degrees and right on one rotated past
                        // it.
                        if (transform.localRotation.eulerAngles.y < 105)
                        {
                            _animation[leanleftAnimation.name].speed = 0.5f;
                            _animation[leanleftAnimation.name].wrapMode = WrapMode.Loop;
                            _animation.CrossFade(leanleftAnimation.name);
                            if(vec_anim)
                            {
                                vec_anim[vec_left_lean_anim.name].wrapMode = WrapMode.ClampForever;
                                vec_anim.CrossFade(vec_left_lean_anim.name);
                            }
                        }
                        else
                        {
                            _animation[leanrightAnimation.name].speed = 0.5f;
                            _animation[leanrightAnimation.name].wrapMode = WrapMode.Loop;
                            _animation.CrossFade(leanrightAnimation.name);
                            if (vec_anim)
                            {
                                vec_anim[vec_right_lean_anim.name].wrapMode = WrapMode.ClampForever;
                                vec_anim.CrossFade(vec_right_lean_anim.name);
                            }
                        }
                    }
                    if (taunting)
                    {
                        StopTaunt();
                        GetComponent<AudioSource>().Stop();
                        CancelInvoke("StopTaunt");
                    }
                }
                else
                {
                    // At the limit the ship stops and falls back to the idle clip, or replays the
                    // taunt clip once if a taunt is running.
                    if (_animation && !taunting)
                    {
                        _animation[idleAnimation.name].speed = 0.5f;
                        _animation.CrossFade(idleAnimation.name);
                    }
                    else if (_animation && taunting)
                    {
                        _animation[tauntAnimation.name].speed = 0.25f;
                        _animation[tauntAnimation.name].wrapMode = WrapMode.Once;
                        _animation.CrossFade(tauntAnimation.name);
                    }
                    if (vec_anim)
                    {
                        vec_anim[vec_idle_anim.name].wrapMode = WrapMode.Loop;
                        vec_anim.CrossFade(vec_idle_anim.name);
                    }
                }
            }
            else if (vertical < 0)
            {
                if (transform.localPosition.z > max_local_z)
                {
                    movementSpeed *= Mathf.Abs(vertical);
                    transform.localPosition = new Vector3(transform.localPosition.x, transform.localPosition.y, Mathf.Clamp(transform.localPosition.z - movementSpeed, max_local_z, min_local_z));

                    if (_animation)
                    {
                        if (transform.localRotation.eulerAngles.y < 105)
                        {
                            _animation[leanrightAnimation.name].speed = 0.5f;
                            _animation[leanrightAnimation.name].wrapMode = WrapMode.Loop;
                            _animation.CrossFade(leanrightAnimation.name);
                            if (vec_anim)
                            {
                                vec_anim[vec_right_lean_anim.name].wrapMode = WrapMode.ClampForever;
                                vec_anim.CrossFade(vec_right_lean_anim.name);
                            }
                        }
                        else
                        {
                            _animation[leanleftAnimation.name].speed = 0.5f;
                            _animation[leanleftAnimation.name].wrapMode = WrapMode.Loop;
                            _animation.CrossFade(leanleftAnimation.name);
                            if (vec_anim)
                            {
                                vec_anim[vec_left_lean_anim.name].wrapMode = WrapMode.ClampForever;
                                vec_anim.CrossFade(vec_left_lean_anim.name);
                            }
                        }
                    }
                    if (taunting)
                    {
                        StopTaunt();
                        GetComponent<AudioSource>().Stop();
                        CancelInvoke("StopTaunt");
                    }
                }
                else
                {
                    if (_animation && !taunting)
                    {
                        _animation[idleAnimation.name].speed = 0.5f;
                        _animation.CrossFade(idleAnimation.name);
                    }
                    else if (_animation && taunting)
                    {
                        _animation[tauntAnimation.name].speed = 0.25f;
                        _animation[tauntAnimation.name].wrapMode = WrapMode.Once;
                        _animation.CrossFade(tauntAnimation.name);
                    }
                    if (vec_anim)
                    {
                        vec_anim[vec_idle_anim.name].wrapMode = WrapMode.Loop;
                        vec_anim.CrossFade(vec_idle_anim.name);
                    }
                }
            }
            else
            {
                if (_animation && !taunting)
                {
                    _animation[idleAnimation.name].speed = 0.5f;
                    _animation.CrossFade(idleAnimation.name);
                }
                else if (_animation && taunting)
                {
                    _animation[tauntAnimation.name].speed = 0.25f;
                    _animation[tauntAnimation.name].wrapMode = WrapMode.Once;
                    _animation.CrossFade(tauntAnimation.name);
                }
                if (vec_anim)
                {
                    vec_anim[vec_idle_anim.name].wrapMode = WrapMode.Loop;
                    vec_anim.CrossFade(vec_idle_anim.name);
                }
            }
        }
        else
        {
            // Normal ships use the horizontal input on local x within min_local_x and max_local_x;
            // the lean direction flips when local yaw is 15 degrees or more.
            if (horizontal < 0)
            {
                if (transform.localPosition.x > min_local_x)
                {
                    movementSpeed *= Mathf.Abs(horizontal);
                    transform.localPosition = new Vector3(Mathf.Clamp(transform.localPosition.x - movementSpeed, min_local_x, max_local_x), transform.localPosition.y, transform.localPosition.z);

                    if (_animation)
                    {
                        if (transform.localRotation.eulerAngles.y < 15)
                        {
                            _animation[leanleftAnimation.name].speed = 0.5f;
                            _animation[leanleftAnimation.name].wrapMode = WrapMode.Loop;
                            _animation.CrossFade(leanleftAnimation.name);
                            if (vec_anim)
                            {
                                vec_anim[vec_left_lean_anim.name].wrapMode = WrapMode.ClampForever;
                                vec_anim.CrossFade(vec_left_lean_anim.name);
                            }
                        }

                        else
                        {
                            _animation[leanrightAnimation.name].speed = 0.5f;
                            _animation[leanrightAnimation.name].wrapMode = WrapMode.Loop;
                            _animation.CrossFade(leanrightAnimation.name);
                            if (vec_anim)
                            {
                                vec_anim[vec_right_lean_anim.name].wrapMode = WrapMode.ClampForever;
                                vec_anim.CrossFade(vec_right_lean_anim.name);
                            }
                        }
                    }
                    if (taunting)
                    {
                        StopTaunt();
                        GetComponent<AudioSource>().Stop();
                        CancelInvoke("StopTaunt");
                    }
                }
                else
                {
                    if (_animation && !taunting)
                    {
                        _animation[idleAnimation.name].speed = 0.5f;
                        _animation.CrossFade(idleAnimation.name);
                    }
                    else if (_animation && taunting)
                    {
                        _animation[tauntAnimation.name].speed = 0.25f;
                        _animation[tauntAnimation.name].wrapMode = WrapMode.Once;
                        _animation.CrossFade(tauntAnimation.name);
                    }
                    if (vec_anim)
                    {
                        vec_anim[vec_idle_anim.name].wrapMode = WrapMode.Loop;
                        vec_anim.CrossFade(vec_idle_anim.name);
                    }
                }
            }
            else if (horizontal > 0)
            {
                if (transform.localPosition.x < max_local_x)
                {
                    movementSpeed *= Mathf.Abs(horizontal);
                    transform.localPosition = new Vector3(Mathf.Clamp(transform.localPosition.x + movementSpeed, min_local_x, max_local_x), transform.localPosition.y, transform.localPosition.z);

                    if (_animation)
                    {
                        if (transform.localRotation.eulerAngles.y < 15)
                        {
                            _animation[leanrightAnimation.name].speed = 0.5f;
                            _animation[leanrightAnimation.name].wrapMode = WrapMode.Loop;
                            _animation.CrossFade(leanrightAnimation.name);
                            if (vec_anim)
                            {
                                vec_anim[vec_right_lean_anim.name].wrapMode = WrapMode.ClampForever;
                                vec_anim.CrossFade(vec_right_lean_anim.name);
                            }
                        }
                        else
                        {
                            _animation[leanleftAnimation.name].speed = 0.5f;
                            _animation[leanleftAnimation.name].wrapMode = WrapMode.Loop;
                            _animation.CrossFade(leanleftAnimation.name);
                            if (vec_anim)
                            {
                                vec_anim[vec_left_lean_anim.name].wrapMode = WrapMode.ClampForever;
                                vec_anim.CrossFade(vec_left_lean_anim.name);
                            }
                        }
                    }
                    if (taunting)
                    {
                        StopTaunt();
                        GetComponent<AudioSource>().Stop();
                        CancelInvoke("StopTaunt");
                    }
                }
                else
                {
                    if (_animation && !taunting)
                    {
                        _animation[idleAnimation.name].speed = 0.5f;
                        _animation.CrossFade(idleAnimation.name);
                    }
                    else if (_animation && taunting)
                    {
                        _animation[tauntAnimation.name].speed = 0.25f;
                        _animation[tauntAnimation.name].wrapMode = WrapMode.Once;
                        _animation.CrossFade(tauntAnimation.name);
                    }
                    if (vec_anim)
                    {
                        vec_anim[vec_idle_anim.name].wrapMode = WrapMode.Loop;
                        vec_anim.CrossFade(vec_idle_anim.name);
                    }
                }
            }
            else
            {
                // With no horizontal input, the idle or taunt clip plays and the base returns to
                // its looping idle clip.
                if (_animation && !taunting)
                {
                    _animation[idleAnimation.name].speed = 0.5f;
                    _animation.CrossFade(idleAnimation.name);
                }
                else if (_animation && taunting)
                {
                    _animation[tauntAnimation.name].speed = 0.25f;
                    _animation[tauntAnimation.name].wrapMode = WrapMode.Once;
                    _animation.CrossFade(tauntAnimation.name);
                }
                if (vec_anim)
                {
                    vec_anim[vec_idle_anim.name].wrapMode = WrapMode.Loop;
                    vec_anim.CrossFade(vec_idle_anim.name);
                }
            }
        }
    }

    /// <summary>
    /// Plays the stunned clip held on its last frame while control is lost and the ship is neither
    /// winning nor dying; Char 1, 2 and 5 play it at 0.2 speed instead of 0.4. The "oxide" object
    /// has no stunned animation handling here.
    /// </summary>
    void Animate()
    {
        if (gameObject.name == "oxide")
            return;

        if (!isControllable && !winning && !dying && _animation)
        {
            _animation[stunnedAnimation.name].speed = 0.4f;
            if (Char == 1 || Char == 2 || Char == 5)
            {
                _animation[stunnedAnimation.name].speed = 0.2f;
            }
            _animation[stunnedAnimation.name].wrapMode = WrapMode.ClampForever;
            _animation.CrossFade(stunnedAnimation.name);

            return;
        }
    }

    /// <summary>
    /// outlinesMode 1 leaves materials untouched, 0 zeroes the outline width, and any other value
    /// tints outlines with this player's colour. Only skinned renderers whose direct parent is this
    /// object are affected, while every child MeshRenderer is.
    /// </summary>
    void SetShadows()
    {
        if (options_manager.outlinesMode == 1)
            return;

        var r = FindObjectsOfType(typeof(SkinnedMeshRenderer)) as SkinnedMeshRenderer[];
        foreach (SkinnedMeshRenderer smr in r)
        {
            Transform p = smr.gameObject.transform.parent;
            if (p.gameObject == gameObject)
            {
                // Reading materials yields per-renderer instances, and assigning the edited array
                // back keeps the changes on this ship only.
                Material[] pMats = smr.materials;
                foreach (Material m in pMats)
                {
                    if (m.HasProperty("_OutlineColor"))
                    {
                        if (options_manager.outlinesMode == 0)
                        {
                            m.SetFloat("_Outline", 0);
                        }
                        else
                        {
                            m.SetColor("_OutlineColor", options_manager.playerColors[playerUsing]);
                        }
                    }
                }
                smr.materials = pMats;
            }
        }

        var r2 = GetComponentsInChildren<MeshRenderer>();
        foreach (MeshRenderer mr in r2)
        {
            Material[] pMats = mr.materials;
            foreach (Material m in pMats)
            {
                if (m.HasProperty("_OutlineColor"))
                {
                    if (options_manager.outlinesMode == 0)
                    {
                        m.SetFloat("_Outline", 0);
                    }
                    else
                    {
                        m.SetColor("_OutlineColor", options_manager.playerColors[playerUsing]);
                    }
                }
            }
            mr.materials = pMats;
        }
    }

    /// <summary>
    /// A ship that may not kick starts with the empty side texture.
    /// </summary>
    void Start()
    {
        if (!kickAllowed)
        {
            ship_side.GetComponent<MeshRenderer>().material.mainTexture = ship_side_tex_empty;
        }
    }

    // Update is called once per frame
    void Update()
    {
        // Nothing advances while the game is paused with timeScale 0.
        if (Time.timeScale == 0)
            return;

        CharacterController control = GetComponent<CharacterController>();

        // While dying, nothing else in Update runs: the controller is disabled, the death clip
        // holds its last frame, layer-12 emission is turned off, and KillPlayer fires once
        // death_timer reaches zero. Winning can still play on top of this.
        if (dying)
        {
            if (gameObject.GetComponent<CharacterController>())
            {
                gameObject.GetComponent<CharacterController>().enabled = false;
            }
            death_timer -= Time.deltaTime;
            if (_animation)
            {
                _animation[deadAnimation.name].speed = 0.75f;
                _animation.CrossFade(deadAnimation.name);
                _animation[deadAnimation.name].wrapMode = WrapMode.ClampForever;
            }

            var r = gameObject.GetComponentsInChildren<Renderer>();
            foreach (Renderer rr in r)
            {
                if (rr.gameObject.layer == 12)
                {
                    foreach (Material m in rr.materials)
                    {
                        m.SetColor("_EmissionColor", Color.black);
                    }
                }
            }

            if (death_timer <= 0)
            {
                KillPlayer();
            }

            if (winning)
            {
                if (isLabguy)
                    Char = 12;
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
                    _animation.CrossFade(winAnimation.name);
                }
                
                
                if (vec_anim)
                {
                    vec_anim[vec_idle_anim.name].wrapMode = WrapMode.Loop;
                    vec_anim.CrossFade(vec_idle_anim.name);
                }
                
                // Each frame the rotation eases toward yaw -180 at rate 2 * deltaTime, and the
                // position slides toward victorySpot at 9 units per second.
                transform.rotation = Quaternion.Lerp(transform.rotation, Quaternion.Euler(transform.rotation.x, -180, transform.rotation.z), Time.deltaTime * 2f);
                float move_speed = 9 * Time.deltaTime;
                transform.position = Vector3.MoveTowards(transform.position, victorySpot, move_speed);
                
            }
            return;
        }

        // Winning ships still continue below, so a winner under local control keeps its timers and
        // input.
        if (winning)
        {
            if (isLabguy)
                Char = 12;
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
                _animation.CrossFade(winAnimation.name);
            }
            if (vec_anim)
            {
                vec_anim[vec_idle_anim.name].wrapMode = WrapMode.Loop;
                vec_anim.CrossFade(vec_idle_anim.name);
            }

            transform.rotation = Quaternion.Lerp(transform.rotation, Quaternion.Euler(transform.rotation.x, -180, transform.rotation.z), Time.deltaTime * 2f);
            float move_speed = 9 * Time.deltaTime;
            transform.position = Vector3.MoveTowards(transform.position, victorySpot, move_speed);
        }

        // Ships that are not local and belong to a different player than the round manager's
        // thisPlayer only animate; this path expects a round_manager_balls object in the scene.
        GameObject rm = GameObject.Find("round_manager_balls");
        if (!isLocal && playerUsing != rm.GetComponent<round_manager_balls>().thisPlayer)
        {
            Animate();
            return;
        }

        // The first frame with Health at or below zero switches to dying with a 2 second timer;
        // later frames take the dying branch above, so this block runs once.
        if (!ignoreDeath && Health <= 0)
        {
            dying = true;
            death_timer = 2f;
            
            if(gameObject.name == "oxide")
            {
                GetComponent<oxide_object>().LoseSound();
                return;
            }
            
            // Outside the boss_oxide level, this player's goal gets its barrier raised.
            if (Application.loadedLevelName != "boss_oxide")
            {
                GameObject m = GameObject.Find("goal_" + playerUsing);
                if (m)
                {
                    m.GetComponent<goal_behaviour>().Activate_Barrier();
                }
            }
            
            // Any balls held by the magnet are launched at 64 / 4 = 16 when the ship dies.
            if (magnetActive)
            {
                magnetActive = false;
                magnetTimer = 0;
                magnet.SetActive(false);
                foreach (ball_behaviour b in GetComponentsInChildren<ball_behaviour>())
                {
                    b.Magnet_Fire(64 / 4);
                }
            }
            return;
        }

        // Cooldown timers count down; when the gradual window expires the escalation mode resets
        // to 0.
        if (attack_cooldown > 0)
        {
            attack_cooldown -= Time.deltaTime;
        }
        if (attack_cooldown_gradual > 0)
        {
            attack_cooldown_gradual -= Time.deltaTime;
        }
        else
        {
            attack_cooldown_mode = 0;
        }
        // A timed shield switches off when its timer runs out, while constShield forces it back on
        // every frame.
        if (shieldActive && !constShield)
        {
            if (shieldTimer > 0)
            {
                shieldTimer -= Time.deltaTime;
            }
            else
            {
                shieldActive = false;
                shield.SetActive(false);
            }
        }
        if (constShield)
        {
            if (!shieldActive || !shield.activeSelf)
            {
                shieldActive = true;
                shield.SetActive(true);
            }
        }

        Animate();

        // While stunned, emission on layer 12 alternates each frame between half-bright yellow
        // (even frames) and black, and Update returns before movement and actions; control returns
        // only once idle_timer is below zero and the ship is neither winning nor dying.
        if (!isControllable)
        {
            if (idle_timer > 0)
            {
                idle_timer -= Time.deltaTime;

                int frame = Time.frameCount;
                bool blink = false;
                if (frame % 2 == 0)
                    blink = true;

                var r = gameObject.GetComponentsInChildren<Renderer>();
                foreach (Renderer rr in r)
                {
                    if (rr.gameObject.layer == 12)
                    {
                        if (blink == false || idle_timer <= 0)
                        {
                            foreach (Material m in rr.materials)
                            {
                                m.SetColor("_EmissionColor", Color.black);
                            }
                        }
                        else
                        {
                            foreach (Material m in rr.materials)
                            {
                                m.SetColor("_EmissionColor", Color.yellow * 0.5f);
                            }
                        }
                    }
                }
            }
            if (idle_timer < 0 && !winning && !dying)
            {
                idle_timer = 0;
                isControllable = true;
            }
            return;
        }
        UpdateMovement();

        // When attack_timer runs out, Change_Kick redraws the side texture for the current
        // kickType, which was reset to 0 at the kick unless changed since, so the normal texture
        // usually returns.
        if (attacking)
        {
            if (attack_timer > 0)
            {
                attack_timer -= Time.deltaTime;
            }
            else
            {
                Change_Kick(kickType);

                attacking = false;
            }
        }

        // A kick fires on a button press (or signal_attack) only when the magnet is off, kicks are
        // allowed and the cooldown has elapsed.
        if (!magnetActive && kickAllowed && attack_cooldown <= 0)
        {
            if ((!isAI && Input.GetButtonDown("attack" + playerUsing)) || (isAI && signal_attack))
            {
                attacking = true;
                attack_timer = 0.5f;
                if (ship_side)
                {
                    ship_side.GetComponent<MeshRenderer>().material.mainTexture = ship_side_tex_empty;
                }

                // The pulse sound is chosen by player number, so pulseSound needs an entry for
                // every playerUsing from 1 upward.
                int temp_play = playerUsing - 1;
                GetComponent<AudioSource>().volume = 0.3f * options_manager.sfxVolume * options_manager.masterVolume;
                GetComponent<AudioSource>().clip = pulseSound[temp_play];
                GetComponent<AudioSource>().Play();
                Vector3 pos = transform.position;
                pos.y += 1;
                // The pulse spawns one unit above the ship and is parented to it; kickType 1 sets
                // up a big kick and 2 a small one, and the type is used up by this kick.
                GameObject temp_pulse = Instantiate(pulsePrefab, pos, transform.rotation) as GameObject;

                temp_pulse.GetComponent<pulse_script>().owner = gameObject;
                temp_pulse.transform.parent = transform;
                if (bigKick)
                    temp_pulse.GetComponent<pulse_script>().bigKick = true;
                if (kickType == 1)
                    temp_pulse.GetComponent<pulse_script>().Setup_BigKick();
                else if (kickType == 2)
                    temp_pulse.GetComponent<pulse_script>().Setup_SmallKick();
                kickType = 0;

                // Cooldown escalates with quick repeats: first kick mode 1, cooldown 0.5 + 0.5 =
                // 1.0, window 2.0; a second kick within the window gives mode 2, 1.5 and 2.5; a
                // third gives mode 3, 2.0 and 3.0, the maximum. attack_timer is set to match the
                // cooldown.
                if (attack_cooldown_mode < 3)
                    attack_cooldown_mode++;
                attack_cooldown = attack_timer + (0.5f * attack_cooldown_mode);
                attack_timer = attack_cooldown;
                attack_cooldown_gradual = attack_timer + 1;
            }
        }

        // Shooting spawns a ball five units ahead and one up, gives it type 7 when shootBlue is
        // set, and launches it with 16 * 1.5 = 24. It shares the kick cooldown, but only adds to
        // it when kicks are allowed.
        if (shootAllowed && !magnetActive && attack_cooldown <= 0)
        {
            if ((!isAI && Input.GetButtonDown("interact" + playerUsing)) || (isAI && signal_o))
            {
                Vector3 pos = transform.position + transform.forward * 5;
                pos.y += 1;
                GameObject temp = Instantiate(ballPrefab, pos, transform.rotation) as GameObject;
                if(shootBlue)
                {
                    temp.GetComponent<ball_behaviour>().type = 7;
                }
                temp.GetComponent<ball_behaviour>().Magnet_Fire(16 * 1.5f);
                temp.GetComponent<AudioSource>().volume *= options_manager.sfxVolume * options_manager.masterVolume;
                if (kickAllowed)
                {
                    attacking = true;
                    attack_timer = 0.5f;
                    if (ship_side)
                    {
                        ship_side.GetComponent<MeshRenderer>().material.mainTexture = ship_side_tex_empty;
                    }

                    if (attack_cooldown_mode < 3)
                        attack_cooldown_mode++;
                    attack_cooldown = attack_timer + (0.5f * attack_cooldown_mode);
                    attack_timer = attack_cooldown;
                    attack_cooldown_gradual = attack_timer + 1;
                }
            }
        }

        // The magnet holds for at most 5 seconds; on timeout held balls are released at 16, weaker
        // than the 64 of a manual release.
        if (magnetTimer > 0)
        {
            magnetTimer -= Time.deltaTime;
            if (magnetTimer <= 0)
            {
                magnetActive = false;
                magnet.SetActive(false);
                foreach (ball_behaviour b in GetComponentsInChildren<ball_behaviour>())
                {
                    b.Magnet_Fire(64/4);
                }
            }
        }

        // Pressing starts the magnet and its 5 second timer only if it was off. Releasing the
        // button (or signal_x going false) launches held balls at 64. No magnet use is allowed
        // while a kick's attack_timer is running.
        if (magnetAllowed && !attacking)
        {
            if ((!isAI && Input.GetButtonDown("Jump" + playerUsing)) || (isAI && signal_x))
            {
                magnetActive = true;
                if (!magnet.activeSelf)
                {
                    magnetTimer = 5;
                    magnet.SetActive(true);
                }
            }
            if ((!isAI && Input.GetButtonUp("Jump" + playerUsing)) || (isAI && !signal_x))
            {
                magnetActive = false;
                if (magnet.activeSelf)
                {
                    magnet.SetActive(false);
                    foreach (ball_behaviour b in GetComponentsInChildren<ball_behaviour>())
                    {
                        b.Magnet_Fire(64);
                    }
                }
            }
        }

        // A taunt lasts one second through the delayed StopTaunt and plays a random taunt clip on
        // the voice source; a new taunt cannot start while one is running.
        if ((!isAI && Input.GetButtonDown("taunt" + playerUsing) && !taunting) || (isAI && signal_taunt && !taunting))
        {
            taunting = true;
            Invoke("StopTaunt", 1);

            if (tauntSound.Length != 0)
            {
                int temp = Random.Range(0, tauntSound.Length);
                voice.clip = tauntSound[temp];
                voice.Play();
            }
        }
    }

    /// <summary>
    /// Turns on a 10 second shield; a call while a shield is already up does nothing, so it does
    /// not extend the timer.
    /// </summary>
    public void Activate_Shield()
    {
        if(!shieldActive && !constShield)
        {
            shield.SetActive(true);
            shieldTimer = 10;
            shieldActive = true;
        }
    }

    /// <summary>
    /// Blocks kicking for 1.5 seconds and clears any cooldown escalation, showing the empty side
    /// texture until the timer ends.
    /// </summary>
    public void ElecStun()
    {
        attacking = true;
        attack_timer = 1.5f;
        attack_cooldown = 1.5f;
        attack_cooldown_gradual = 0;
        attack_cooldown_mode = 0;
        ship_side.GetComponent<MeshRenderer>().material.mainTexture = ship_side_tex_empty;
    }

    /// <summary>
    /// Removes control for 2 seconds and plays a stunned voice line; an active magnet is shut off
    /// and its balls released at 16.
    /// </summary>
    public void Stun()
    {
        isControllable = false;
        idle_timer = 2f;
        StunnedSound();

        if (magnetActive)
        {
            magnetTimer = 0;
            magnetActive = false;
            magnet.SetActive(false);
            foreach (ball_behaviour b in GetComponentsInChildren<ball_behaviour>())
            {
                b.Magnet_Fire(64 / 4);
            }
        }
    }

    /// <summary>
    /// Clears all attack and cooldown state so the ship can kick at once; ballType 2 also arms a
    /// big kick (kickType 1) with its coloured texture, and any other type shows the normal
    /// texture.
    /// </summary>
    public void RestoreKick(int ballType)
    {
        attacking = false;
        attack_timer = 0;
        attack_cooldown = 0;
        attack_cooldown_gradual = 0;
        attack_cooldown_mode = 0;
        if (ballType == 2)
            Change_Kick(1);
        else if (ship_side)
        {
            ship_side.GetComponent<MeshRenderer>().material.mainTexture = ship_side_tex_norm;
        }
    }

    void StopTaunt()
    {
        taunting = false;
    }

    /// <summary>
    /// Plays a random pulse clip at the options-scaled effects volume.
    /// </summary>
    void AttackSound()
    {
        AudioSource audio = gameObject.GetComponent<AudioSource>();
        GetComponent<AudioSource>().volume = 0.3f * options_manager.sfxVolume * options_manager.masterVolume;
        int temp = Random.Range(0, pulseSound.Length);
        audio.clip = pulseSound[temp];
        audio.Play();
    }

    /// <summary>
    /// Type 0 shows the normal side texture, and type n shows ship_side_tex_color[n - 1], so the
    /// colour array needs an entry for each kick type used.
    /// </summary>
    public void Change_Kick(int type)
    {
        kickType = type;
        if (ship_side)
        {
            if (kickType != 0)
            {
                ship_side.GetComponent<MeshRenderer>().material.mainTexture = ship_side_tex_color[kickType - 1];
            }
            else
            {
                ship_side.GetComponent<MeshRenderer>().material.mainTexture = ship_side_tex_norm;
            }
        }
    }

    /// <summary>
    /// Empty clip arrays leave the voice silent.
    /// </summary>
    void StunnedSound()
    {
        if (stunnedSound.Length > 0)
        {
            int temp = Random.Range(0, stunnedSound.Length);
            voice.clip = stunnedSound[temp];
            voice.Play();
        }
    }

    public void DamagePlayer(int damage)
    {
        DmgPlayer(damage);
    }

    /// <summary>
    /// Damage is ignored while winning, dying or during round start. Without a round_manager_balls,
    /// the boss manager must exist; only the arena path clamps Health at zero, so 10 - 3 gives 7
    /// and 2 - 5 gives 0 there but -3 in the boss level.
    /// </summary>
    void DmgPlayer(int damage)
    {
        GameObject rm = GameObject.Find("round_manager_balls");
        if (!rm)
        {
            rm = GameObject.Find("game_manager_boss_oxide");
            if (!winning && !dying && !rm.GetComponent<game_manager_boss_oxide>().roundStarting)
            {
                Health -= damage;
            }
        }
        else
        {
            if (!winning && !dying && !rm.GetComponent<round_manager_balls>().roundStarting)
            {
                Health -= damage;
                if (Health < 0)
                {
                    Health = 0;
                }
            }
        }
    }

    /// <summary>
    /// Clears combat state, then raises the goal barrier, leaves an angel facing yaw 180 and
    /// destroys this ship.
    /// </summary>
    public void KillPlayer()
    {
        Reset();
        KillHim();
    }

    void KillHim()
    {
        if (Application.loadedLevelName != "boss_oxide")
        {
            GameObject goalRef = GameObject.Find("goal_" + playerUsing);
            if (goalRef)
            {
                goalRef.GetComponent<goal_behaviour>().Activate_Barrier();
            }
        }

        var rotPerson = Quaternion.Euler(0, 180, 0);
        if (angelPrefab)
            Instantiate(angelPrefab, transform.position, rotPerson);
        Destroy(gameObject);
    }

    public void Win_Sound()
    {
        Win_Sound1();
    }

    /// <summary>
    /// Picks a random win line when any are loaded.
    /// </summary>
    void Win_Sound1()
    {
        if (winSound.Length != 0)
        {
            int temp = Random.Range(0, winSound.Length);
            voice.clip = winSound[temp];
            voice.Play();
        }
    }

    /// <summary>
    /// Offsets add up across calls; for example Set_X_Range(2, -3) on the defaults gives a range of
    /// 6.5 to 26.5.
    /// </summary>
    public void Set_X_Range(float min, float max)
    {
        // The lower bound is shifted by min and the upper bound by max.
        min_local_x += min;
        max_local_x += max;
    }

    /// <summary>
    /// Clears attack, stun, taunt and win state, retags the object "Player" and resets the AI
    /// component, which must be present. Health, position and magnet or shield state are left
    /// unchanged.
    /// </summary>
    public void Reset()
    {
        attacking = false;
        idle_timer = 0;
        attack_timer = 0;
        attack_cooldown = 0;
        attack_cooldown_gradual = 0;
        attack_cooldown_mode = 0;
        winning = false;
        gameObject.tag = "Player";
        taunting = false;
        gameObject.GetComponent<arena_balls_ai>().Reset();
    }
}
