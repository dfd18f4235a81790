/*
 * Runs a floating mask enemy as a state machine in action: 0 waits, 1 roams to random points, 2
 * attacks, 3 fires a strike laser and 4 makes a second split pass. When action_countdown expires,
 * the step logic picks the next action and target. While that timer is idle, the current action's
 * movement runs and, on arrival, sets both timers again; countdown's expiry then applies the
 * attack's effect. type selects that effect: raising earth walls, tilting, shrinking or splitting
 * the floor, or turning the weather object. laser_trigger reports player contacts to
 * Laser_Touched, and Reset restores the start state.
 */
using UnityEngine;
using System.Collections.Generic;

public class mask_script : MonoBehaviour {

    /// <summary>
    /// Selects the attack behaviour in every type-dependent branch: 0 restores earth walls, 1 tilts
    /// the floor, 2 shrinks it, 3 turns the weather object and 4 splits the floor into the assist
    /// floors.
    /// </summary>
    public int type;
    /// <summary>
    /// Target of the current movement, written by Gen_Point, Find_Wall and the attack steps.
    /// </summary>
    public Vector3 point_selected = Vector3.zero;
    /// <summary>
    /// Captured in Start and restored by Reset.
    /// </summary>
    public Vector3 start_pos;
    public Vector3 lastPoint = Vector3.zero;
    Vector3 next_pos;
    public GameObject floor;
    public GameObject[] powerup_prefabs;
    public GameObject[] earth_walls;
    public GameObject laser;
    /// <summary>
    /// Step timer. While it is positive it only counts down, and its expiry advances action; while
    /// it is zero or below, the per-action movement in Update runs instead.
    /// </summary>
    public float action_countdown;
    /// <summary>
    /// Current state, 0 to 4, read by both the step branches and the movement branches of Update.
    /// </summary>
    public int action;
    /// <summary>
    /// Index into earth_walls chosen by Find_Wall; that wall is restored when the action 2
    /// countdown expires.
    /// </summary>
    public int wall_selected;
    /// <summary>
    /// Roam points reached in the current cycle. The step logic starts attacks at set counts and
    /// resets it to 0 at the type's limit, which also launches a strike.
    /// </summary>
    public int point_counter;
    /// <summary>
    /// Attack timer. While it is positive, Update runs the type's continuous attack effects, and
    /// its expiry applies the one-off effect for the current action.
    /// </summary>
    public float countdown;
    public AudioSource audio;
    public AudioClip powerup_big;
    public AudioClip powerup_small;
    public AudioClip powerup_freeze;
    public AudioClip powerup_weight;
    /// <summary>
    /// Switches many branches to faster or alternate patterns, such as a laser while moving for
    /// type 0 and splits along both axes for type 4.
    /// </summary>
    public bool CrystalMode;
    public bool RelicMode;
    /// <summary>
    /// While set, a laser contact freezes the player instead of giving the strike result. For type
    /// 0 in CrystalMode it is on only while moving in action 1 or 2.
    /// </summary>
    public bool hurtLaser;
    /// <summary>
    /// Lets the hurtLaser freeze also hit players whose controller has isAI set.
    /// </summary>
    public bool hurtAll;
    /// <summary>
    /// Floor scale and rotation captured in Start. Reset restores them, and Gen_Point compares the
    /// current scale with orig_scale.x to shrink its radius.
    /// </summary>
    public Vector3 orig_scale;
    public Quaternion orig_rot;
    /// <summary>
    /// True while the floor is split. Gen_Point then picks points over the assist floors, and
    /// players are given quadrant safe spaces.
    /// </summary>
    public bool SplitActive;
    /// <summary>
    /// Chooses the split axis when CrystalMode is off: true moves the assist floors apart in x,
    /// false in z.
    /// </summary>
    public bool SplitVert;
    /// <summary>
    /// Four quadrant floors whose home positions put 0 at -x +z, 1 at +x +z, 2 at -x -z and 3 at +x
    /// -z; the safe-space code relies on that order.
    /// </summary>
    public GameObject[] assist_floors;
    /// <summary>
    /// One clip is played at random each time a step enters action 3; an empty array plays nothing.
    /// </summary>
    public AudioClip[] voice_clips;
    public bool FastMask;
    public GameObject weather;
    /// <summary>
    /// Point the weather object looks at during a type 3 attack, eased toward its target each
    /// frame; type 1 also reuses it when aiming.
    /// </summary>
    public Vector3 gradual_vector = new Vector3(0f,20f,0f);
    /// <summary>
    /// Doubles the wind aim speed until the first action 2 step has ended.
    /// </summary>
    public bool firstWind = true;
    public float windSpeed = 5f;
    /// <summary>
    /// Floor tilt that the type 1 attack turns toward, computed once per attack while quickAim is
    /// set.
    /// </summary>
    public Quaternion target_rot = Quaternion.identity;
    public bool quickAim;
    /// <summary>
    /// Renderer whose second material's texture offset and scale scroll as the floor melts; Reset
    /// puts them back to offset 0 and scale 1.
    /// </summary>
    public MeshRenderer melt_material;

	// Use this for initialization
	void Start () {
        // Positions are captured before anything moves so Reset can return to them.
        start_pos = transform.position;
        lastPoint = transform.position;
        // The first step, from action 0 to roaming, fires after 5 seconds.
        action_countdown = 5f;
        audio.volume = options_manager.masterVolume * options_manager.voiceVolume * 0.4f;
        // Floor scale and rotation are saved here because the type 1 and type 2 attacks change
        // them.
        orig_scale = floor.transform.localScale;
        orig_rot = floor.transform.localRotation;

        if(type == 3 && CrystalMode) weather.transform.rotation = Quaternion.Euler(135f, 0, 0);

        if (type == 0)
        {
            foreach (GameObject wall in earth_walls)
            {
                wall.GetComponent<AudioSource>().volume = 0.3f * options_manager.masterVolume * options_manager.sfxVolume;
            }
        }
	}
    /// <summary>
    /// Returns the mask, floor, timers and per-type objects to their starting values, so a new
    /// round begins in action 0 with a 5 second wait. State flags that Update reads, such as
    /// SplitActive, quickAim and firstWind, are cleared too.
    /// </summary>
    public void Reset()
    {
        transform.position = start_pos;
        floor.transform.localScale = orig_scale;
        floor.transform.localRotation = orig_rot;
        lastPoint = transform.position;
        laser.SetActive(false);
        action = 0;
        point_counter = 0;
        countdown = 0f;
        action_countdown = 5f;
        SplitActive = false;
        hurtLaser = false;
        gradual_vector = new Vector3(0f, 20f, 0f);
        firstWind = true;
        windSpeed = 5f;
        quickAim = false;
        if(weather)
        {
            weather.transform.rotation = Quaternion.Euler(90f, 0, 0);
            if (CrystalMode) weather.transform.rotation = Quaternion.Euler(135f, 0, 0);
        }
        // The assist floors snap to their ±10 home positions at once, rather than sliding there as
        // Update would.
        if (type == 4)
        {
            assist_floors[0].transform.localPosition = new Vector3(-10f, assist_floors[0].transform.localPosition.y, 10f);
            assist_floors[1].transform.localPosition = new Vector3(10f, assist_floors[1].transform.localPosition.y, 10f);
            assist_floors[2].transform.localPosition = new Vector3(-10f, assist_floors[2].transform.localPosition.y, -10f);
            assist_floors[3].transform.localPosition = new Vector3(10f, assist_floors[3].transform.localPosition.y, -10f);
        }
        // Every wall is shown and collidable again. Find_Wall only picks walls whose collider is
        // disabled, so no wall is a candidate until something disables one again.
        if(type == 0)
        {
            foreach(GameObject wall in earth_walls)
            {
                wall.GetComponent<MeshRenderer>().enabled = true;
                wall.GetComponent<BoxCollider>().enabled = true;
            }
        }
        if(type == 2)
        {
            melt_material.materials[1].mainTextureOffset = new Vector2(0,0);
            melt_material.materials[1].mainTextureScale = new Vector2(1,1);
        }

    }
    /// <summary>
    /// Gives every player listed by round_manager_polar a new arena_center. With small set, that is
    /// the assist floor of the player's quadrant relative to the main floor's centre; otherwise it
    /// is the main floor itself. The comparisons use &lt;=, so a player exactly on a centre line
    /// counts as the -x or -z side. For example, a player at x -3, z 5 from the centre gets
    /// assist_floors[0]. Null entries are skipped.
    /// </summary>
    void Toggle_SafeSpaces(bool small)
    {
        // Toggle mask's safe spaces for players based on which half of the floor they're on
        round_manager_polar rm = GameObject.Find("round_manager_polar").GetComponent<round_manager_polar>();
        GameObject[] playerObjects = rm.playerObjects;
        foreach (GameObject p in playerObjects)
        {
            if (p)
            {
                if (small)
                {
                    if (p.transform.position.x <= floor.transform.position.x)
                    {
                        if (p.transform.position.z <= floor.transform.position.z)
                        {
                            p.GetComponent<arena_polar_controller>().arena_center = assist_floors[2];
                        }
                        else
                        {
                            p.GetComponent<arena_polar_controller>().arena_center = assist_floors[0];
                        }
                    }
                    else
                    {
                        if (p.transform.position.z <= floor.transform.position.z)
                        {
                            p.GetComponent<arena_polar_controller>().arena_center = assist_floors[3];
                        }
                        else
                        {
                            p.GetComponent<arena_polar_controller>().arena_center = assist_floors[1];
                        }
                    }
                }
                else
                {
                    p.GetComponent<arena_polar_controller>().arena_center = floor;
                }
            }
        }
    }
    /// <summary>
    /// Makes the same quadrant choice as Toggle_SafeSpaces for one player. The brace-less if below
    /// guards the whole following if/else, so nothing changes unless type is 4 and a split is
    /// active.
    /// </summary>
    public void UpdateSafeSpace(GameObject player)
    {
        if(type == 4 && SplitActive)
        if (player.transform.position.x <= floor.transform.position.x)
        {
            if (player.transform.position.z <= floor.transform.position.z)
            {
                player.GetComponent<arena_polar_controller>().arena_center = assist_floors[2];
            }
            else
            {
                player.GetComponent<arena_polar_controller>().arena_center = assist_floors[0];
            }
        }
        else
        {
            if (player.transform.position.z <= floor.transform.position.z)
            {
                player.GetComponent<arena_polar_controller>().arena_center = assist_floors[3];
            }
            else
            {
                player.GetComponent<arena_polar_controller>().arena_center = assist_floors[1];
            }
        }
    }
    void Update()
    {
        // Adjust floor tile base on floor collapse and side switch
        if(type == 4)
        {
            // Assist floors slide at 10 units per second toward their split or home layout,
            // keeping their own y. A vertical split pushes x out to ±14, a horizontal one pushes z
            // to ±14, CrystalMode pushes both, and no split brings them back to ±10. Moving from x
            // -10 to -14 takes 0.4 seconds.
            if (SplitActive)
            {
                if (!CrystalMode)
                {
                    if (SplitVert)
                    {
                        assist_floors[0].transform.localPosition = Vector3.MoveTowards(assist_floors[0].transform.localPosition, 
                            new Vector3(-14f, assist_floors[0].transform.localPosition.y, 10f), 10f * Time.deltaTime);
                        assist_floors[1].transform.localPosition = Vector3.MoveTowards(assist_floors[1].transform.localPosition, 
                            new Vector3(14f, assist_floors[1].transform.localPosition.y, 10f), 10f * Time.deltaTime);
                        assist_floors[2].transform.localPosition = Vector3.MoveTowards(assist_floors[2].transform.localPosition, 
                            new Vector3(-14f, assist_floors[2].transform.localPosition.y, -10f), 10f * Time.deltaTime);
                        assist_floors[3].transform.localPosition = Vector3.MoveTowards(assist_floors[3].transform.localPosition, 
                            new Vector3(14f, assist_floors[3].transform.localPosition.y, -10f), 10f * Time.deltaTime);
                    }
                    else
                    {
                        assist_floors[0].transform.localPosition = Vector3.MoveTowards(assist_floors[0].transform.localPosition, 
                            new Vector3(-10f, assist_floors[0].transform.localPosition.y, 14f), 10f * Time.deltaTime);
                        assist_floors[1].transform.localPosition = Vector3.MoveTowards(assist_floors[1].transform.localPosition, 
                            new Vector3(10f, assist_floors[1].transform.localPosition.y, 14f), 10f * Time.deltaTime);
                        assist_floors[2].transform.localPosition = Vector3.MoveTowards(assist_floors[2].transform.localPosition, 
                            new Vector3(-10f, assist_floors[2].transform.localPosition.y, -14f), 10f * Time.deltaTime);
                        assist_floors[3].transform.localPosition = Vector3.MoveTowards(assist_floors[3].transform.localPosition, 
                            new Vector3(10f, assist_floors[3].transform.localPosition.y, -14f), 10f * Time.deltaTime);
                    }
                }
                else
                {
                    assist_floors[0].transform.localPosition = Vector3.MoveTowards(assist_floors[0].transform.localPosition,
                                                new Vector3(-14f, assist_floors[0].transform.localPosition.y, 14f), 10f * Time.deltaTime);
                    assist_floors[1].transform.localPosition = Vector3.MoveTowards(assist_floors[1].transform.localPosition,
                        new Vector3(14f, assist_floors[1].transform.localPosition.y, 14f), 10f * Time.deltaTime);
                    assist_floors[2].transform.localPosition = Vector3.MoveTowards(assist_floors[2].transform.localPosition,
                        new Vector3(-14f, assist_floors[2].transform.localPosition.y, -14f), 10f * Time.deltaTime);
                    assist_floors[3].transform.localPosition = Vector3.MoveTowards(assist_floors[3].transform.localPosition,
                        new Vector3(14f, assist_floors[3].transform.localPosition.y, -14f), 10f * Time.deltaTime);
                }
            }
            else
            {
                assist_floors[0].transform.localPosition = Vector3.MoveTowards(assist_floors[0].transform.localPosition, 
                    new Vector3(-10f, assist_floors[0].transform.localPosition.y, 10f), 10f * Time.deltaTime);
                assist_floors[1].transform.localPosition = Vector3.MoveTowards(assist_floors[1].transform.localPosition, 
                    new Vector3(10f, assist_floors[1].transform.localPosition.y, 10f), 10f * Time.deltaTime);
                assist_floors[2].transform.localPosition = Vector3.MoveTowards(assist_floors[2].transform.localPosition, 
                    new Vector3(-10f, assist_floors[2].transform.localPosition.y, -10f), 10f * Time.deltaTime);
                assist_floors[3].transform.localPosition = Vector3.MoveTowards(assist_floors[3].transform.localPosition, 
                    new Vector3(10f, assist_floors[3].transform.localPosition.y, -10f), 10f * Time.deltaTime);
            }
        }

        // Attack countdown for Mask attacks
        if (countdown > 0)
        {
            // The expiry branch runs only on the frame countdown crosses zero. The continuous
            // effects further down run on every frame it was positive at the start, that frame
            // included.
            countdown -= Time.deltaTime;
            if(countdown <= 0)
            {
                // Action 2 expiry ends the attack in a type-specific way.
                if (action == 2)
                {
                    // Different mask types deal with this differently
                    if (type == 0)
                    {
                        // Type 0 brings back the wall chosen by Find_Wall: activated, visible and
                        // collidable.
                        earth_walls[wall_selected].SetActive(true);
                        earth_walls[wall_selected].GetComponent<MeshRenderer>().enabled = true;
                        earth_walls[wall_selected].GetComponent<BoxCollider>().enabled = true;
                        laser.SetActive(false);
                    }
                    else if(type == 2 || type == 3 || type == 1)
                    {
                        laser.SetActive(false);
                        quickAim = false;
                    }
                    else if(type == 4)
                    {
                        // In CrystalMode the first pass chains straight into action 4 toward (0,
                        // y, 19). Zeroing action_countdown lets the action 4 movement run from the
                        // next frame.
                        if (CrystalMode)
                        {
                            point_selected = new Vector3(0f, transform.position.y, 19f);
                            action = 4;
                            action_countdown = 0f;
                            laser.SetActive(false);
                        }
                        else
                        {
                            // Outside CrystalMode the split opens along z and players get quadrant
                            // safe spaces.
                            SplitActive = true;
                            SplitVert = false;
                            laser.SetActive(false);
                            Toggle_SafeSpaces(true);
                        }
                    }
                }
                else if(action == 3)
                {
                    // A strike's laser turns on one second after the mask reaches its target, as
                    // set on action 3 arrival.
                    laser.SetActive(true);
                }
                else if (action == 4)
                {
                    // The second pass of a split attack opens it with SplitVert set and hands out
                    // quadrant safe spaces.
                    SplitActive = true;
                    SplitVert = true;
                    laser.SetActive(false);
                    Toggle_SafeSpaces(true);
                }
            }
            // Floor melting
            if (type == 2 && action == 2)
            {
                // The floor only shrinks while its x scale is above 36, at 0.6 units per second or
                // 1.2 in CrystalMode, with the melt texture scrolling in step. One 5 second attack
                // removes up to 3 units, or 6, and the last frame can take the scale slightly
                // below 36.
                if (floor.transform.localScale.x > 36)
                {
                    if (CrystalMode)
                    {
                        floor.transform.localScale = new Vector3(floor.transform.localScale.x - (1.2f * Time.deltaTime), floor.transform.localScale.y, floor.transform.localScale.z - (1.2f * Time.deltaTime));
                        melt_material.materials[1].mainTextureOffset = melt_material.materials[1].mainTextureOffset + new Vector2(.05f * Time.deltaTime, .05f * Time.deltaTime);
                        melt_material.materials[1].mainTextureScale = melt_material.materials[1].mainTextureScale + new Vector2(-.1f * Time.deltaTime, -.1f * Time.deltaTime);
                    }
                    else
                    {
                        floor.transform.localScale = new Vector3(floor.transform.localScale.x - (.6f * Time.deltaTime), floor.transform.localScale.y, floor.transform.localScale.z - (.6f * Time.deltaTime));
                        melt_material.materials[1].mainTextureOffset = melt_material.materials[1].mainTextureOffset + new Vector2(.025f * Time.deltaTime, .025f * Time.deltaTime);
                        melt_material.materials[1].mainTextureScale = melt_material.materials[1].mainTextureScale + new Vector2(-.05f * Time.deltaTime, -.05f * Time.deltaTime);
                    }
                }
            }
            // Split or Mask Strike movement
            if (type == 4 && action == 2)
            {
                // Type 4 passes slide at 10 units per second, 15 with FastMask or 20 in
                // CrystalMode; FastMask wins when both are set.
                float moveSpeed = 10f;
                if (FastMask) moveSpeed *= 1.5f;
                else if (CrystalMode) moveSpeed *= 2f;
                transform.position = Vector3.MoveTowards(transform.position, point_selected, moveSpeed * Time.deltaTime);
            }
            else if(type == 4 && action == 4)
            {
                float moveSpeed = 10f;
                if (FastMask) moveSpeed *= 1.5f;
                else if (CrystalMode) moveSpeed *= 2f;
                transform.position = Vector3.MoveTowards(transform.position, point_selected, moveSpeed * Time.deltaTime);
            }
            // Wind movement
            if (type == 3 && action == 2)
            {
                if (!CrystalMode)
                {
                    float aimSpeed = 20f;
                    if (firstWind) aimSpeed = 40f;
                    // The weather object aims at the mask's position mirrored through the world
                    // origin at height 20. That aim point moves at 20 units per second, or 40 on
                    // the first wind, so a mask at (15, y, 0) gives a target of (-15, 20, 0).
                    gradual_vector = Vector3.MoveTowards(gradual_vector, new Vector3(-transform.position.x, 20f, -transform.position.z), aimSpeed * Time.deltaTime);
                    weather.transform.LookAt(gradual_vector, Vector3.up);
                }
                else
                {
                    // CrystalMode instead spins the weather object about y at 250 degrees per
                    // second and raises windSpeed to 20, which the end of the attack sets back to
                    // 5.
                    windSpeed = 20f;
                    weather.transform.rotation = Quaternion.Euler(weather.transform.rotation.eulerAngles.x, weather.transform.rotation.eulerAngles.y + (250f * Time.deltaTime), weather.transform.rotation.eulerAngles.z);
                }
            }
            // Crash Hit movement
            if (type == 1 && action == 2)
            {
                // The 5 second type 1 countdown splits in two. Above 2.5 seconds the floor levels
                // out at 10 degrees per second; below it, the floor tilts toward target_rot.
                if (countdown > 2.5f)
                {
                    if (quickAim)
                    {
                        // The mask's position is flattened to the floor's height so the direction
                        // is horizontal. Its x and z become a tilt of up to 7 degrees, so a mask
                        // straight along +x from the floor centre gives Euler(0, 0, -7). A mask
                        // directly above the centre gives no tilt.
                        gradual_vector = new Vector3(transform.position.x, floor.transform.position.y, transform.position.z);
                        Vector3 direction = gradual_vector - floor.transform.position;
                        direction.Normalize();
                        target_rot = Quaternion.Euler(direction.z * 7f, 0, direction.x * -7f);
                        quickAim = false;
                    }
                    floor.transform.localRotation = Quaternion.RotateTowards(floor.transform.localRotation, Quaternion.identity, 10 * Time.deltaTime);
                }
                else
                {
                    float lerpSpeed = 4f;
                    if (CrystalMode) lerpSpeed = 12f;
                    // The tilt turns at 4 degrees per second, or 12 in CrystalMode, so the 2.5
                    // seconds allow at most 10 or 30 degrees of travel.
                    floor.transform.rotation = Quaternion.RotateTowards(floor.transform.rotation, target_rot, lerpSpeed * Time.deltaTime);
                }
            }
        }

        // Action countdown
        if (action_countdown > 0)
        {
            // Expiry runs the step logic once, choosing the next action and target.
            action_countdown -= Time.deltaTime;
            if(action_countdown <= 0)
            {
                lastPoint = transform.position;

                // Action 0 is only set at start or by Reset, and it always moves on to roaming.
                if (action == 0)
                {
                    action = 1;
                    Gen_Point();
                }
                else if(action == 1)
                {
                    // Arrival at a roam point lands here after the 0.1 second pause set on
                    // arrival.
                    if(type == 0)
                    {
                        // Type 0 heads for a disabled wall whenever one exists and otherwise keeps
                        // roaming. After 4 counted points it resets the count and starts a strike
                        // toward a fresh random point.
                        if(point_counter < 4)
                        {
                            bool foundWall = Find_Wall();
                            if (!foundWall)
                            {
                                Gen_Point();
                            }
                        }
                        else
                        {
                            point_counter = 0;
                            Gen_Point();
                            action = 3;
                        }
                    }
                    else if(type == 1)
                    {
                        // Types 1 to 3 roam to 5 points per cycle. The trace runs: points 1 to 3
                        // roam, the third switches into an attack, the attack's end calls
                        // Gen_Point without counting, points 4 and 5 roam, then the count resets
                        // and a strike starts.
                        if (point_counter < 5)
                        {
                            Gen_Point();
                            if (point_counter == 3)
                            {
                                float yDist = 21f;
                                float x = Random.Range(-4f, 4f);
                                // The attack point is 21 units from a point at the floor centre
                                // and the mask's height. Its direction is turned from +x by a
                                // random angle of up to 4 radians either way, using
                                // Vector3.RotateTowards.
                                Vector3 curvePoint = Vector3.RotateTowards(new Vector3(yDist, 0, 0), new Vector3(-yDist, 0, 0), x, 0f);
                                Vector3 origin = new Vector3(floor.transform.position.x, transform.position.y, floor.transform.position.z);
                                point_selected = origin + curvePoint;
                                action = 2;
                            }
                        }
                        else
                        {
                            point_counter = 0;
                            Gen_Point();
                            action = 3;
                        }
                    }
                    else if (type == 2)
                    {
                        if (point_counter < 5)
                        {
                            Gen_Point();
                            if (point_counter == 3)
                            {
                                // Type 2 attacks from directly over the floor centre.
                                point_selected = new Vector3(floor.transform.position.x, transform.position.y, floor.transform.position.z);
                                action = 2;
                            }
                        }
                        else
                        {
                            point_counter = 0;
                            Gen_Point();
                            action = 3;
                        }
                    }
                    else if(type == 3)
                    {
                        if (point_counter < 5)
                        {
                            Gen_Point();
                            if (point_counter == 3)
                            {
                                // Type 3 attacks from the 21 unit ring outside CrystalMode and
                                // from over the floor centre inside it.
                                if (!CrystalMode)
                                {
                                    float yDist = 21f;
                                    float x = Random.Range(-4f, 4f);
                                    Vector3 curvePoint = Vector3.RotateTowards(new Vector3(yDist, 0, 0), new Vector3(-yDist, 0, 0), x, 0f);
                                    Vector3 origin = new Vector3(floor.transform.position.x, transform.position.y, floor.transform.position.z);
                                    point_selected = origin + curvePoint;
                                }
                                else
                                {
                                    Vector3 origin = new Vector3(floor.transform.position.x, transform.position.y, floor.transform.position.z);
                                    point_selected = origin;
                                }
                                action = 2;
                            }
                        }
                        else
                        {
                            point_counter = 0;
                            Gen_Point();
                            action = 3;
                        }
                    }
                    else if(type == 4)
                    {
                        // Type 4 cycles through 7 points. Reaching 3 adds a count and starts a
                        // strike, so the next roam point counts as 5. At 5 it either starts a
                        // split pass or, if a split is active, closes it and gives players the
                        // whole floor back. After 7 the count resets and another strike starts.
                        if(point_counter < 7)
                        {
                            Gen_Point();
                            if(point_counter == 3)
                            {
                                point_counter += 1;
                                action = 3;
                            }
                            if(point_counter == 5)
                            {
                                if (!SplitActive)
                                {
                                    // A new split starts at (-19, y, 0) and sweeps along x half
                                    // the time, and always in CrystalMode; otherwise it starts at
                                    // (0, y, 19) and sweeps along z.
                                    if (Random.Range(0, 2) == 0 || CrystalMode)
                                    {
                                        point_selected = new Vector3(-19f, transform.position.y, 0);
                                        action = 2;
                                    }
                                    else
                                    {
                                        point_selected = new Vector3(0f, transform.position.y, 19f);
                                        action = 4;
                                    }
                                }
                                else
                                {
                                    SplitActive = false;
                                    Toggle_SafeSpaces(false);
                                }
                            }
                        }
                        else
                        {
                            point_counter = 0;
                            Gen_Point();
                            action = 3;
                        }
                    }
                    // A random voice clip plays for any branch above that chose a strike.
                    if(action == 3)
                    {
                        if (voice_clips.Length > 0)
                        {
                            audio.clip = voice_clips[Random.Range(0, voice_clips.Length)];
                            audio.Play();
                        }
                    }
                }
                else if(action == 2)
                {
                    // At the end of an attack the mask goes back to roaming, and the wind fields
                    // return to their normal values.
                    action = 1;
                    Gen_Point();
                    windSpeed = 5f;
                    if (firstWind)
                    {
                        firstWind = false;
                    }
                }
                else if(action == 3)
                {
                    // At the end of a strike the laser goes off and the mask returns to roaming;
                    // type 0 first looks for a disabled wall.
                    laser.SetActive(false);
                    action = 1;
                    if (type == 0)
                    {
                        bool foundWall = Find_Wall();
                        if (!foundWall)
                        {
                            Gen_Point();
                        }
                    }
                    else if (type == 1 || type == 2 || type == 3 || type == 4)
                    {
                        Gen_Point();
                    }
                }
                else if (action == 4)
                {
                    action = 1;
                    Gen_Point();
                }
            }
        }
        else
        {
            // Roaming moves at a constant 10 units per second, or 15 with FastMask. Within 1 unit
            // of the target the point is counted, and a 0.1 second action_countdown hands control
            // to the step logic.
            if(action == 1)
            {
                // Random floating movement
                float moveSpeed = 10f;
                if (FastMask) moveSpeed *= 1.5f;
                transform.position = Vector3.MoveTowards(transform.position, point_selected, moveSpeed * Time.deltaTime);
                // Type 0 in CrystalMode carries a freezing laser while roaming and attacking,
                // switched off on each arrival.
                if (CrystalMode && type == 0)
                {
                    hurtLaser = true;
                    laser.SetActive(true);
                }
                if (Vector3.Distance(transform.position, point_selected) < 1f)
                {
                    if (CrystalMode && type == 0)
                    {
                        hurtLaser = false;
                        laser.SetActive(false);
                    }
                    point_counter += 1;
                    action_countdown = .1f;
                }
            }   
            else if(action == 2)
            {
                // Attack movement
                float moveSpeed = 1.5f;
                // The attack approach eases in with Lerp at 1.5 times deltaTime, or 2.25 with
                // FastMask or for type 4 in CrystalMode. Each frame covers that fraction of the
                // remaining distance, which at 60 frames per second is 2.5% per frame.
                if (FastMask || (type == 4 && CrystalMode)) moveSpeed *= 1.5f;
                transform.position = Vector3.Lerp(transform.position, point_selected, Time.deltaTime * moveSpeed);
                if (CrystalMode && type == 0)
                {
                    hurtLaser = true;
                    laser.SetActive(true);
                }
                if (Vector3.Distance(transform.position, point_selected) < 1f)
                {
                    if (CrystalMode && type == 0)
                    {
                        hurtLaser = false;
                        laser.SetActive(false);
                    }
                    // Arrival arms both timers, and countdown always ends before action_countdown,
                    // so the attack's expiry effect runs before the step that ends it. For type 0
                    // the wall comes back after 1 second and the step runs after 2.
                    if (type == 0)
                    {
                        action_countdown = 2f;
                        // The laser is shown, but Laser_Touched only acts on it during action 3 or
                        // while hurtLaser is set.
                        laser.SetActive(true);
                        countdown = 1f;
                    }
                    else if(type == 2)
                    {
                        // Type 2 melts the floor for the 5 second countdown.
                        action_countdown = 6f;
                        laser.SetActive(true);
                        countdown = 5f;
                    }
                    else if(type == 3 || type == 1)
                    {
                        // Types 1 and 3 run for 5 seconds, and quickAim makes the type 1 tilt aim
                        // once.
                        countdown = 5f;
                        action_countdown = 5.1f;
                        laser.SetActive(true);
                        if (type == 1) quickAim = true;
                    }
                    else if(type == 4)
                    {
                        // Type 4's first pass is reached, and the mask now crosses to (19, y, 0)
                        // under countdown. That takes 4 seconds, or 2 in CrystalMode, and its
                        // expiry opens the split.
                        action_countdown = 5f;
                        point_selected = new Vector3(19f, transform.position.y, 0);
                        laser.SetActive(true);
                        if (!CrystalMode) countdown = 4f;
                        else countdown = 2f;
                    }
                }
            }   
            else if(action == 3)
            {
                // Laser
                float moveSpeed = 1.5f;
                if (FastMask) moveSpeed *= 1.5f;
                // The strike approach uses the same easing as the attack: 1.5, or 2.25 with
                // FastMask.
                transform.position = Vector3.Lerp(transform.position, point_selected, Time.deltaTime * moveSpeed);
                if (CrystalMode && type == 0)
                {
                    hurtLaser = false;
                    laser.SetActive(false);
                }
                // On arrival the laser turns on after 1 second, and the strike lasts until
                // action_countdown expires 4.5 seconds after that.
                if (Vector3.Distance(transform.position, point_selected) < 1f)
                {
                    action_countdown = 5.5f;
                    countdown = 1f;
                }
            }
            else if(action == 4)
            {
                // Split opposite movement
                float moveSpeed = 1.5f;
                if (FastMask || (type == 4 && CrystalMode)) moveSpeed *= 1.5f;
                transform.position = Vector3.Lerp(transform.position, point_selected, Time.deltaTime * moveSpeed);
                if (Vector3.Distance(transform.position, point_selected) < 1f)
                {
                    // Arrival at (0, y, 19) sets up the sweep to (0, y, -19). In CrystalMode both
                    // timers are shorter, at 2 and 3 seconds.
                    action_countdown = 5f;
                    point_selected = new Vector3(0f, transform.position.y, -19f);
                    laser.SetActive(true);
                    if (!CrystalMode) countdown = 4f;
                    else
                    {
                        action_countdown = 3f;
                        countdown = 2f;
                    }
                }
            }
        }
    }
    /// <summary>
    /// Picks one earth wall at random among those whose BoxCollider is disabled, switches to action
    /// 2 and targets the point above that wall at the mask's height. With no such walls, or an
    /// empty array, it returns false and leaves action and target unchanged, so callers fall back
    /// to Gen_Point.
    /// </summary>
    bool Find_Wall()
    {
        List<int> wall_ints = new List<int>();
        for(int i = 0; i < earth_walls.Length; i++)
        {
            if (!earth_walls[i].GetComponent<BoxCollider>().enabled)
            {
                wall_ints.Add(i);
            }
        }
        if(wall_ints.Count > 0)
        {
            int rand_pick = Random.Range(0, wall_ints.Count);
            action = 2;
            wall_selected = wall_ints[rand_pick];
            point_selected = new Vector3(earth_walls[wall_ints[rand_pick]].transform.position.x, transform.position.y, earth_walls[wall_ints[rand_pick]].transform.position.z);
            return true;
        }
        return false;
    }
    /// <summary>
    /// Handles a player touching the laser. With hurtLaser set, human players are frozen with
    /// powerup_timer 7, and AI players too when hurtAll is set, and the method stops there.
    /// Otherwise a contact counts only during a strike, in action 3.
    /// </summary>
    public void Laser_Touched(GameObject player)
    {
        arena_polar_controller controller = player.GetComponent<arena_polar_controller>();
        if (hurtLaser)
        {
            // All Day Laser hit
            if (!controller.isAI || hurtAll)
            {
                audio.clip = powerup_freeze;
                audio.Play();
                controller.powerup_active = true;
                controller.powerup_timer = 7f;
                controller.powerup_type = "freeze";
                controller.Freezing_Visuals(true);
                return;
            }
        }
        // Strike hit
        if (action == 3)
        {
            // Results are drawn uniformly from 0 to 4. Type 1 draws only 2 to 4, so it never gives
            // the big or mini result.
            int select = Random.Range(0, 5);
            if (type == 1)
            {
                select = Random.Range(2, 5);
            }
            // Any powerup or bomb the player holds is removed first, so the new one replaces it.
            if (controller.powerup_active || controller.hasBomb)
            {
                controller.Kill_Powerup();
            }
            // Cycle between types
            if (select == 0)
            {
                audio.clip = powerup_big;
                audio.Play();
                controller.powerup_active = true;
                controller.powerup_timer = 7f;
                controller.powerup_type = "big";
                controller.jumpAllowed = false;
                controller.Item_PositiveResponse();
            }
            else if (select == 1)
            {
                audio.clip = powerup_small;
                audio.Play();
                controller.powerup_active = true;
                controller.powerup_timer = 7f;
                controller.powerup_type = "mini";
                controller.jumpAllowed = false;
                controller.Item_NegativeResponse();
            }
            else if (select == 2)
            {
                audio.clip = powerup_freeze;
                audio.Play();
                controller.powerup_active = true;
                controller.powerup_timer = 7f;
                controller.powerup_type = "freeze";
                controller.Freezing_Visuals(true);
            }
            else if (select == 3)
            {
                // Results 3 and 4 spawn powerup_prefabs[1] or [0], call PickedUp on it, lift it 8
                // units above the player and parent it there. The instance's name becomes
                // powerup_type, and the timer is 8 rather than 7.
                GameObject powerup = GameObject.Instantiate(powerup_prefabs[1], player.transform.position + (Vector3.up * 2f), player.transform.rotation);
                powerup.GetComponent<powerup_pickup>().PickedUp();
                powerup.transform.position = new Vector3(player.transform.position.x, player.transform.position.y + 8f, player.transform.position.z);
                powerup.transform.parent = player.transform;
                controller.powerup_active = true;
                string powerup_type = powerup.name;
                controller.powerup_type = powerup_type;
                controller.Item_PositiveResponse();
                controller.powerup_timer = 8f;
            }
            else
            {
                GameObject powerup = GameObject.Instantiate(powerup_prefabs[0], player.transform.position + (Vector3.up * 2f), player.transform.rotation);
                powerup.GetComponent<powerup_pickup>().PickedUp();
                powerup.transform.position = new Vector3(player.transform.position.x, player.transform.position.y + 8f, player.transform.position.z);
                powerup.transform.parent = player.transform;
                controller.powerup_active = true;
                string powerup_type = powerup.name;
                controller.powerup_type = powerup_type;
                controller.Item_NegativeResponse();
                controller.powerup_timer = 8f;
            }
            // In RelicMode a hit on a human player calls FreezeTimer(3f) on the object named
            // gui_arcade_timer.
            if (RelicMode && !controller.isAI)
            {
                GameObject timer = GameObject.Find("gui_arcade_timer");
                timer.GetComponent<arc_timer>().FreezeTimer(3f);
            }
            // The strike ends at once, so later contacts from this strike are ignored. With
            // action_countdown at 0.1, the next step runs almost immediately from whatever action
            // was just set.
            laser.SetActive(false);
            action = 1;
            action_countdown = .1f;
            if (type == 0)
            {
                bool foundWall = Find_Wall();
                if (!foundWall)
                {
                    Gen_Point();
                }
            }
            else if (type == 1 || type == 2 || type == 3 || type == 4)
            {
                Gen_Point();
            }
        }
    }
    void Gen_Point()
    {
        // Split point
        if (type == 4 && SplitActive)
        {
            // During a split the target lies within 4 units in x and z of a random assist floor's
            // centre, at the mask's height.
            int rand = Random.Range(0, 4);
            Vector3 floorOrigin = assist_floors[rand].transform.position;
            point_selected = new Vector3(floorOrigin.x + Random.Range(-4f, 4f), transform.position.y, floorOrigin.z + Random.Range(-4f, 4f));
        }
        else
        {
            // Single point
            float yDist = Random.Range(0, 18f * (floor.transform.localScale.x / orig_scale.x));
            // Outside a split the distance from the floor centre is random, up to 18 units scaled
            // by how far the floor has shrunk; at 90% of orig_scale.x the limit is 16.2. The
            // direction is turned from +x by a random angle via Vector3.RotateTowards.
            float x = Random.Range(-4f, 4f);
            Vector3 curvePoint = Vector3.RotateTowards(new Vector3(yDist, 0, 0), new Vector3(-yDist, 0, 0), x, 0f);
            Vector3 origin = new Vector3(floor.transform.position.x, transform.position.y, floor.transform.position.z);
            point_selected = origin + curvePoint;
        }
    }
}
