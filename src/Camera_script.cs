/*
 * Drives one arena camera. Start works out the game mode from which manager component the manager
 * object carries and stores it in gm_mode; in the royale mode it also gives each followed player a
 * split-screen viewport. Each Update reads the matching manager's won value and playerObjects
 * array, nulls out missing or dead entries while counting the living, and picks a camera behaviour
 * from the mode, that count and the winner index. Several behaviours build an axis-aligned box
 * around the tracked objects and ease toward a point offset above and behind its centre, while the
 * wrecking mode and the promo sequence steer the camera from their own public fields instead.
 * Reset puts the camera back at its stored start position, or at destination_pos on later calls in
 * the arena modes.
 */
using UnityEngine;

/// <summary>
/// Unity calls Start once and Update every frame; all motion is applied to this object's own
/// transform, and player data is fetched again from the manager each frame rather than kept between
/// frames.
/// </summary>
public class Camera_script : MonoBehaviour
{

	/// <summary>
	/// Reassigned every Update from the active manager's playerObjects (except in wrecking mode);
	/// entries are set to null there when a player is missing or out of health, so the camera code
	/// below treats null as out of play. Slot 0 is skipped in every mode except royale.
	/// </summary>
	private GameObject[] players;	//All human player elements
	/// <summary>
	/// Read by Reset; a start position of exactly Vector3.zero makes Reset skip its position step
	/// entirely.
	/// </summary>
	private Vector3 start_pos;	//Original camera position
	private Quaternion start_rot;	//Original camera rotation
	
	//In-game elements (must set back inactive on game start)--------
	public GameObject scoreboard_objects;
	public GameObject pause_objects;
	public GameObject fail_objects;
	public GameObject adv_objects;
	public GameObject force_objects;
	//---------------------------------------------------------------

	//Check0: Core script
	public GameObject manager;	//Core manager of the game (GameManager)
    /// <summary>
    /// Stays false until the first Reset call in the arena modes (1, 4, 5, 7, 9, 10, 11); from the
    /// second Reset on, those modes jump to destination_pos instead of start_pos.
    /// </summary>
    private bool introDone;					//Boolean value for checking simulation
    /// <summary>
    /// Resting point for the ball arenas (modes 1, 4, 5, 9, 10, 11) in Update and the position
    /// Reset uses once introDone is set.
    /// </summary>
    public Vector3 destination_pos = new Vector3(17,34.3f,-55.3f);
    /// <summary>
    /// 0 to 12 from the component check in Start, or -1 for a royale camera with no player or the
    /// black filler slot; -1 fails the gm_mode &gt;= 0 test in Update, so such a camera only moves
    /// if a promo runs.
    /// </summary>
    private int gm_mode; 					//Game mode
    /// <summary>
    /// Read once in Start; it only changes how a won round is framed (team bounding box instead of
    /// following the winner).
    /// </summary>
    private bool isTeamBattle;				//Team battle check mode
    /// <summary>
    /// Read only in wrecking mode: 0 orbits the origin, 1 to 5 fly to targetOverride, 6 to 11
    /// circle targetOverride while facing the player; any other value leaves the camera where it
    /// is.
    /// </summary>
    public int modeOverride;				//Advanced camera mode
    /// <summary>
    /// Honoured only in the wrecking branch for modeOverride 6 to 11, where it makes the position
    /// jump for one frame and is then cleared.
    /// </summary>
    public bool instaMove;					//Nix the lerp for camera movement
    /// <summary>
    /// Destination for modeOverride 1 to 5 and centre of the circle for modeOverride 6 to 11;
    /// unused in other modes.
    /// </summary>
    public Vector3 targetOverride = Vector3.zero;	//Override target for camera position for wrecking
    /// <summary>
    /// While set, the shared camera logic is skipped; on the next Update the promo starts, runs for
    /// five seconds and clears this flag itself, except in wrecking mode, which returns before the
    /// promo code.
    /// </summary>
    public bool promoOverride;				//Advanced camera mode
    /// <summary>
    /// -1 is the idle value the promo start test looks for; the promo sets it to 5, counts it down
    /// and writes -1 back when it goes below zero.
    /// </summary>
    public float promoTimer = -1;					//Promo timer

    //Check1: Player Following
    public int playerFollowing;				//Player number on split screen
    /// <summary>
    /// Start writes its viewport rect, so it must be assigned for a royale camera with
    /// playerFollowing &gt;= 0 and a player count from 1 to 4.
    /// </summary>
    public Camera thisCamera;				//Camera component
	//-------------------------------------------------------------------------

	// Use this for initialization
	void Start()
	{
		//Storing position and rotation for resetting
		start_pos = transform.position;
		// Captured before anything moves the camera so that Reset has a pose to return to.
		start_rot = transform.rotation;
		
		//Check for gamemode first-----------------------------
		if (manager.GetComponent<round_behaviour>())
		{
			// First match wins, so if the manager carries more than one of these components the
			// one listed earliest decides the mode; if it carries none, gm_mode keeps its field
			// default of 0.
			gm_mode = 0;
		}
		else if (manager.GetComponent<round_manager_balls>())
		{
			gm_mode = 1;
		}
		else if (manager.GetComponent<game_manager_boss>())
		{
			gm_mode = 2;
		}
		else if (manager.GetComponent<game_manager_boss_oxide>())
		{
			gm_mode = 3;
		}
		else if (manager.GetComponent<round_manager_ring>())
		{
			gm_mode = 4;
		}
		else if (manager.GetComponent<round_manager_mallet>())
		{
			gm_mode = 5;
		}
		else if (manager.GetComponent<wr_manager>())
		{
			// Mode 6 is handled apart from every other mode: Reset does nothing for it and Update
			// steers it from modeOverride and then returns early.
			gm_mode = 6;
		}
		else if (manager.GetComponent<round_manager_polar>())
		{
			gm_mode = 7;
		}
		else if (manager.GetComponent<round_manager_boss_bearminator>())
		{
			gm_mode = 8;
		}
		else if (manager.GetComponent<round_manager_pogo>())
		{
			gm_mode = 9;
		}
		else if (manager.GetComponent<round_manager_rave>())
		{
			gm_mode = 10;
		}
		else if (manager.GetComponent<round_manager_dragon>())
		{
			gm_mode = 11;
		}
		else if (manager.GetComponent<round_manager_royale>())
		{
			gm_mode = 12;
		}
		
	      	   
	    //Check if team battle-----------------------------------
        GameObject gamemodes_obj = GameObject.Find("gamemode_manager");
        // Start needs an active object named gamemode_manager carrying a gamemodes component,
        // since GameObject.Find returns null when no object has that name.
        isTeamBattle = gamemodes_obj.GetComponent<gamemodes>().isTeamBattle;      
        
        //Check if Split-screen----------------------------------
        if (gm_mode == 12 && playerFollowing >= 0)
        {
            // Only royale mode reads the player count, and only for cameras bound to a player; the
            // rects below are normalized viewport coordinates with (0,0) at the bottom-left of the
            // screen.
            int player_count = gamemodes_obj.GetComponent<gamemodes>().playerCount;
            
            // A count outside 1 to 4 matches none of these branches and leaves the rect as it was
            // set on the camera.
            if (player_count == 1)              //Fullscreen
            {
                if (playerFollowing == 0)
                {
                   // With one player the single bound camera takes the whole screen.
                   thisCamera.rect = new Rect(new Vector2(0, 0), new Vector2(1, 1));
                }
                else
                {
                   // Deactivating the whole GameObject also stops Unity from calling Update on it,
                   // so surplus cameras cost nothing afterwards.
                   gameObject.SetActive(false);
                }
            }
            else if (player_count == 2)      //Splitscreen 2
            {
                if (playerFollowing == 0)
                {
                   // Two players split the screen vertically: slot 0 gets x 0 to 0.5, slot 1 gets
                   // x 0.5 to 1, both at full height.
                   thisCamera.rect = new Rect(new Vector2(0, 0), new Vector2(0.5f, 1));
                }
                else if (playerFollowing == 1)
                {
                   thisCamera.rect = new Rect(new Vector2(0.5f, 0), new Vector2(0.5f, 1));
                }
                else
                {
                   // Cameras for slots 2 and above are switched off in a two-player game.
                   gameObject.SetActive(false);
                }
            }
            else if (player_count == 3)      //Splitscreen 3
            {
                if (playerFollowing == 0)
                {
                   // Three players fill three quarters: slot 0 top-left, slot 1 top-right, slot 2
                   // bottom-left; the bottom-right quarter is taken by whichever camera lands in
                   // the else branch.
                   thisCamera.rect = new Rect(new Vector2(0, 0.5f), new Vector2(0.5f, 0.5f));
                }
                else if (playerFollowing == 1)
                {
                   thisCamera.rect = new Rect(new Vector2(0.5f, 0.5f), new Vector2(0.5f, 0.5f));
                }
                else if (playerFollowing == 2)
                {
                   thisCamera.rect = new Rect(new Vector2(0, 0), new Vector2(0.5f, 0.5f));
                }
                else
                {
                   // The leftover camera keeps the bottom-right quarter but paints it solid black,
                   // and a far clip of 0.1 leaves it almost nothing to draw.
                   thisCamera.rect = new Rect(new Vector2(0.5f, 0), new Vector2(0.5f, 0.5f));
                   thisCamera.clearFlags = CameraClearFlags.SolidColor;
                   thisCamera.backgroundColor = Color.black;
                   thisCamera.farClipPlane = 0.1f;
                   
                   // Setting -1 makes Update skip all player framing for this filler camera.
                   gm_mode = -1;
                }
            }
            else if (player_count == 4)      //Splitscreen 4
            {
                if (playerFollowing == 0)
                {
                   // Four players use the same quadrant order as three: top-left, top-right,
                   // bottom-left, then bottom-right for slot 3.
                   thisCamera.rect = new Rect(new Vector2(0, 0.5f), new Vector2(0.5f, 0.5f));
                }
                else if (playerFollowing == 1)
                {
                   thisCamera.rect = new Rect(new Vector2(0.5f, 0.5f), new Vector2(0.5f, 0.5f));
                }
                else if (playerFollowing == 2)
                {
                   thisCamera.rect = new Rect(new Vector2(0, 0), new Vector2(0.5f, 0.5f));
                }
                else
                {
                   // Slot 3 and any higher slot index all share the bottom-right quadrant.
                   thisCamera.rect = new Rect(new Vector2(0.5f, 0), new Vector2(0.5f, 0.5f));
                }
            }
        }
        else if (gm_mode == 12 && playerFollowing < 0)
        {
            // A royale camera not bound to a player gets -1 so Update does no player framing for
            // it.
            gm_mode = -1;
        }
        
        //Adjust Music Volume---------------------------------
        if (GetComponent<AudioSource>())
        {
            // Scales the clip's inspector volume once by both option levels; for example 1.0 ×
            // music 0.5 × master 0.8 gives 0.4. Because it multiplies the current value, it relies
            // on Start running only once.
            GetComponent<AudioSource>().volume = GetComponent<AudioSource>().volume*options_manager.musicVolume*options_manager.masterVolume;
        }
	}
	
	//Custom reset function for returning back to road after upgrade menu
	//Also serves for halting camera during death sequence
	public void Reset()
	{
	    // Wrecking mode manages its own camera, so Reset leaves it untouched.
	    if (gm_mode == 6)
	    {
	       return;
	    }
	    
	    // A zero start position disables the whole position reset, including the destination_pos
	    // jump below.
	    if(start_pos != Vector3.zero)
		{
		    transform.position = start_pos;
		    
		    //Check if first round and therefore has lerped to destination pos already
		    if (gm_mode == 1 || gm_mode == 4 || gm_mode == 5 || gm_mode == 7 || gm_mode == 9 || gm_mode == 10 || gm_mode == 11)
		    {
		        if (!introDone)
		        {
		            introDone = true;
		        }
		        else
		        {
		            transform.position = destination_pos;
		        }
		    }
		}
		//Not for Orbiting balls mode (initializes in Update)
		if (gm_mode != 1 || (introDone && (gm_mode == 1 || gm_mode == 4 || gm_mode == 5 || gm_mode == 7 || gm_mode == 9 || gm_mode == 10 || gm_mode == 11)))
		{
		    // Sets a 45-degree pitch at once, with no easing.
		    transform.rotation = Quaternion.Euler(45, transform.rotation.y, transform.rotation.z);
		}
	}

	// Update is called once per frame
	void Update()
	{
		// Counts the slots that survive the per-mode pruning below, starting at index 1 (index 0
		// in royale); boss modes add 1 up front for the boss.
		int alive_players = 0;	//Counter for alive players
		bool won_round = false;	//Boolean for last living player detection
		// Holds the manager's won value, with 0 meaning no winner yet; the values 5 and 6 are
		// treated specially in the camera section further down.
		int sole_survivor = 0;	//Current alive player index
	
		//Check1: Adjust players array position (Determines player checked)
		if (gm_mode == 0)
		{
			//Update statuses with game manager
			if (manager.GetComponent<round_behaviour>().won != 0)
	        {
		        // A nonzero won value both records the winner index and sets won_round, which
		        // later takes precedence over the per-mode framing.
		        sole_survivor = manager.GetComponent<round_behaviour>().won;
                won_round = true;
	        }
		    // Refetched every frame so players that joined or were destroyed since the previous
		    // frame are seen at once.
		    players = manager.GetComponent<round_behaviour>().playerObjects;
		    
		    //Update player status before anything
	        for (int i = 1; i < players.Length; i++)
            {
        		// Each slot is counted first and uncounted if it is out; for example five slots
        		// with indices 1 to 4 and two of them dead give alive_players = 2.
        		alive_players++;	//Initialize to 1 since player 1 is always alive
                //Check if null frozen slaves
                if ((GameObject)players[i] == null || players[i].GetComponent<arena_crate_controller>().Health <= 0)
                {
	        	    // Nulling the slot here is what the camera code below relies on: it checks
	        	    // only for null, not health.
	        	    players[i] = null;
	        	    alive_players--;
	            }
            }
		}
		else if (gm_mode == 1)
		{
		    //Update statuses with game manager
			if (manager.GetComponent<round_manager_balls>().won != 0)
	        {
		        sole_survivor = manager.GetComponent<round_manager_balls>().won;
                won_round = true;
	        }
	        players = manager.GetComponent<round_manager_balls>().playerObjects;
		    
		    //Update player status before anything
	        for (int i = 1; i < players.Length; i++)
            {
        		alive_players++;	//Initialize to 1 since player 1 is always alive
                //Check if null frozen slaves
                if ((GameObject)players[i] == null || (players[i].GetComponent<arena_balls_controller>().Health <= 0 && !manager.GetComponent<round_manager_balls>().invinCPU))
                {
	        	    // When the manager's invinCPU flag is set, health is ignored and only missing
	        	    // objects count as out.
	        	    players[i] = null;
	        	    alive_players--;
	            }
            }
		}
		else if (gm_mode == 2)
		{
		    //Update statuses with game manager
			if (manager.GetComponent<game_manager_boss>().won != 0)
	        {
		        sole_survivor = manager.GetComponent<game_manager_boss>().won;
                won_round = true;
	        }
		    // Counting the boss keeps alive_players above 1 while any player lives, so the boss
		    // framing stays active; for example one living player gives 2.
		    alive_players++;	//Initialize to 1 since boss is always alive
	        players = manager.GetComponent<game_manager_boss>().playerObjects;
		    
		    //Update player status before anything
	        for (int i = 1; i < 3; i++)
            {
        		// Only indices 1 and 2 are examined here, whatever the length of the array.
        		alive_players++;	//Initialize to 1 since player 1 is always alive
                //Check if null frozen slaves
                if ((GameObject)players[i] == null || players[i].GetComponent<arena_crate_controller>().Health <= 0)
                {
	        	    players[i] = null;
	        	    alive_players--;
	            }
            }
		}
		else if (gm_mode == 3)
		{
		    //Update statuses with game manager
			if (manager.GetComponent<game_manager_boss_oxide>().won != 0)
	        {
		        sole_survivor = manager.GetComponent<game_manager_boss_oxide>().won;
                won_round = true;
	        }
	        players = manager.GetComponent<game_manager_boss_oxide>().playerObjects;
		    // Same boss pre-count as mode 2, but player health is read from arena_balls_controller
		    // instead of arena_crate_controller.
		    alive_players++;	//Initialize to 1 since boss is always alive
		    
		    //Update player status before anything
	        for (int i = 1; i < 3; i++)
            {
        		// As in mode 2, only indices 1 and 2 are checked.
        		alive_players++;	//Initialize to 1 since player 1 is always alive
                //Check if null frozen slaves
                if ((GameObject)players[i] == null || players[i].GetComponent<arena_balls_controller>().Health <= 0)
                {
	        	    players[i] = null;
	        	    alive_players--;
	            }
            }
		}
		else if (gm_mode == 4)
		{
		    //Update statuses with game manager
			if (manager.GetComponent<round_manager_ring>().won != 0)
	        {
		        sole_survivor = manager.GetComponent<round_manager_ring>().won;
                won_round = true;
	        }
		    players = manager.GetComponent<round_manager_ring>().playerObjects;
		    
		    //Update player status before anything
	        for (int i = 1; i < players.Length; i++)
            {
        		// In this mode a player counts as out only when its object is gone; there is no
        		// health check.
        		alive_players++;	//Initialize to 1 since player 1 is always alive
                //Check if null frozen slaves
                if ((GameObject)players[i] == null)
                {
	        	    players[i] = null;
	        	    alive_players--;
	            }
            }
		}
		else if (gm_mode == 5)
		{
		    //Update statuses with game manager
			if (manager.GetComponent<round_manager_mallet>().won != 0)
	        {
		        sole_survivor = manager.GetComponent<round_manager_mallet>().won;
                won_round = true;
	        }
		    players = manager.GetComponent<round_manager_mallet>().playerObjects;
		    
		    //Update player status before anything
	        for (int i = 1; i < players.Length; i++)
            {
        		// As in mode 4, only a missing object removes a player.
        		alive_players++;	//Initialize to 1 since player 1 is always alive
                //Check if null frozen slaves
                if ((GameObject)players[i] == null)
                {
	        	    players[i] = null;
	        	    alive_players--;
	            }
            }
		}
		else if (gm_mode == 6)
		{
		    //GM6: Wrecking (Always advanced camera)
		    if ((GameObject)manager.GetComponent<wr_manager>().playerObject == null)
		    {
		        // With no player object the camera simply holds its pose for this frame.
		        return;
		    }
		    Transform player = manager.GetComponent<wr_manager>().playerObject.transform;	//Player 1 transform
		    
		    // Orbit: the player's x position chooses how far round a circle about the world origin
		    // the camera sits, and its z position chooses the radius.
		    if (modeOverride == 0)		    //Stock orbit around
		    {
                //Dynamic FOV---------------
                float arc = 55;
                Vector3 new_cam_pos = transform.position;
	    	    float t = 2.75f;
                float interpolant = t;
                // z_team is the player's x shifted by the initial arc of 55.
                float z_team = player.position.x - arc;
	    	    float base_x = 1;
	    	    
	    	    // This reduces to t × (player.x + 55) / 110; for example player.x = 0 gives 2.75 ×
	    	    // 0.5 = 1.375, x = 55 gives 2.75 and x = -55 gives 0.
	    	    interpolant = t - (-z_team / (arc*2f) * t);
	    	    // 1 when the player is at z = 0, falling linearly to 0 at |z| ≥ 25; for example z
	    	    // = 12.5 gives 0.5.
	    	    base_x = 1 - Mathf.Abs(Mathf.Clamp(player.position.z/25f, -1f, 1f));
	    	    
	    	    // The orbit radius runs from 30 (player at |z| ≥ 25) up to 55 (player at z = 0); z
	    	    // = 12.5 gives 42.5.
	    	    arc = 30f + base_x * 25f;
	    	    
	    	    // The 0.1958 offset makes a player at x = 0 produce 1.375 + 0.1958 = 1.5708, about
	    	    // π/2 radians; the clamp keeps the angle between 0.5 and 2.75 radians, short of
	    	    // the half-turn π.
	    	    float i = Mathf.Clamp(interpolant + 0.1958f, 0.5f, t);
	    	    // Rotates the vector (-arc, 0, 0) toward (arc, 0, 0) by i radians; a
	    	    // maxMagnitudeDelta of 0 keeps its length equal to arc, so the result lies on a
	    	    // circle of that radius.
	    	    Vector3 i_v = Vector3.RotateTowards(new Vector3(-arc,0,0), new Vector3(arc,0,0), i, 0.0f);
	    	    new_cam_pos = Vector3.zero + i_v;
	    	    // Lifts the orbit point 17.7 units above the origin's height.
	    	    new_cam_pos += new Vector3(0, 17.7f, 0);
	    	    
	    	    //Set rotation and position
	    	    Quaternion s_q = transform.rotation;
	            // LookAt is used only to compute the target rotation: the rotation is saved, the
	            // camera is turned, the result is read, and then it is blended back from the saved
	            // one, so the turn is eased rather than instant.
	            transform.LookAt(player);
	            Quaternion e_q = transform.rotation;
	            transform.rotation = Quaternion.Lerp(s_q, e_q, Time.deltaTime*4);
	    	    
	            // Lerping by Time.deltaTime × 4 moves a fixed fraction of the remaining distance
	            // each frame, about 0.067 at 60 frames per second, so the camera slows as it
	            // approaches.
	            transform.position = Vector3.Lerp(transform.position, new_cam_pos, Time.deltaTime*4);
	            //--------------------------
		    }
		    else if (modeOverride >= 1 && modeOverride <= 5)	//Stock placements
		    {
		        //Set rotation and position
	    	    Quaternion s_q = transform.rotation;
	            // Same eased look-at as the orbit mode, while the position eases toward the fixed
	            // targetOverride.
	            transform.LookAt(player);
	            Quaternion e_q = transform.rotation;
	            transform.rotation = Quaternion.Lerp(s_q, e_q, Time.deltaTime*4);
	    	    
	            transform.position = Vector3.Lerp(transform.position, targetOverride, Time.deltaTime*4);
		    }
		    else if (modeOverride >= 6 && modeOverride <= 11)	//5km placements
		    {
		        // This first value is replaced below by targetOverride plus the radius vector.
		        Vector3 new_cam_pos = targetOverride;	//Target position
		        // cam_placements is indexed with modeOverride - 1, so modes 6 to 11 read entries 5
		        // to 10. The result is the player's position in that placement's local space, and
		        // only the sign of its x is used.
		        Vector3 eulerAngles = manager.GetComponent<wr_manager>().cam_placements[modeOverride-1].InverseTransformPoint(player.position);
		        
		        //Calculate position vector-------------
		        float rad = 6.0f;
		        // Vector2.Angle is unsigned, 0 to 180 degrees, measured between targetOverride's
		        // xz position and the xz vector from the player to targetOverride.
		        float degrees = Vector2.Angle(new Vector2(targetOverride.x, targetOverride.z), new Vector2(targetOverride.x-player.position.x, targetOverride.z-player.position.z));
		        float radDegrees = Mathf.Deg2Rad * degrees;
		        // A positive local x flips the angle to negative, which gives the side information
		        // Vector2.Angle discards.
		        if (eulerAngles.x > 0) { radDegrees = -radDegrees; }
		        
		        //Determine radian angle (default is appropriate for 1)
		        if (modeOverride == 6)
		        {
		            // Each placement adds its own base offset: 6 subtracts π/2, 7 subtracts 3π/4,
		            // 8 adds π, 9 adds 3π/4, 10 adds π/2, and 11 uses the angle unchanged.
		            radDegrees -= Mathf.PI / 2.0f;
		        }
		        else if (modeOverride == 7)
		        {
		            radDegrees -= 3*Mathf.PI/4f;
		        }
		        else if (modeOverride == 8)
		        {
		            radDegrees += Mathf.PI;
		        }
		        else if (modeOverride == 9)
		        {
		            radDegrees += 3*Mathf.PI/4f;
		        }
		        else if (modeOverride == 10)
		        {
		            radDegrees += Mathf.PI/2.0f;
		        }
		        
		        // The radius vector keeps length 6 because maxMagnitudeDelta is 0, so the camera
		        // always sits 6 units from targetOverride.
		        Vector3 radVector = Vector3.RotateTowards(new Vector3(0,0,rad), new Vector3(0,0,-rad), radDegrees, 0.0f);
		        new_cam_pos = targetOverride + radVector;
		        
		        //Set rotation and position
	    	    Quaternion s_q = transform.rotation;
	            transform.LookAt(player);
	            Quaternion e_q = transform.rotation;
	            transform.rotation = Quaternion.Lerp(s_q, e_q, Time.deltaTime*4);
	            
	            // Without instaMove the camera eases toward the circle point at the same deltaTime
	            // × 4 rate as the rotation.
	            if (!instaMove)
	            {
		            transform.position = Vector3.Lerp(transform.position, new_cam_pos, Time.deltaTime*4);
		        }
		        else
		        {
		            transform.position = new_cam_pos;
		            // Clearing the flag makes the jump last exactly one frame; later frames ease
		            // again.
		            instaMove = false;
		        }
		    }
		    // Wrecking mode always stops here, so the promo code and the shared framing below
		    // never run for it.
		    return;
		}
		else if (gm_mode == 7)
		{
		    //Update statuses with game manager
			if (manager.GetComponent<round_manager_polar>().won != 0)
	        {
		        sole_survivor = manager.GetComponent<round_manager_polar>().won;
                won_round = true;
	        }
		    players = manager.GetComponent<round_manager_polar>().playerObjects;
		    
		    //Update player status before anything
	        for (int i = 1; i < players.Length; i++)
            {
        		alive_players++;	//Initialize to 1 since player 1 is always alive
                //Check if null frozen slaves
                if ((GameObject)players[i] == null || players[i].GetComponent<arena_polar_controller>().Health <= 0)
                {
	        	    players[i] = null;
	        	    alive_players--;
	            }
            }
		}
		else if (gm_mode == 8)
		{
		    //Update statuses with game manager
			if (manager.GetComponent<round_manager_boss_bearminator>().won != 0)
	        {
		        sole_survivor = manager.GetComponent<round_manager_boss_bearminator>().won;
                won_round = true;
	        }
		    // Counts the boss as in mode 2, but this loop runs over the whole array rather than
		    // just indices 1 and 2.
		    alive_players++;	//Initialize to 1 since boss is always alive
	        players = manager.GetComponent<round_manager_boss_bearminator>().playerObjects;
		    
		    //Update player status before anything
	        for (int i = 1; i < players.Length; i++)
            {
        		alive_players++;	//Initialize to 1 since player 1 is always alive
                //Check if null frozen slaves
                if ((GameObject)players[i] == null || players[i].GetComponent<arena_polar_controller>().Health <= 0)
                {
	        	    players[i] = null;
	        	    alive_players--;
	            }
            }
		}
		else if (gm_mode == 9)
		{
		    //Update statuses with game manager
			if (manager.GetComponent<round_manager_pogo>().won != 0)
	        {
		        sole_survivor = manager.GetComponent<round_manager_pogo>().won;
                won_round = true;
	        }
		    players = manager.GetComponent<round_manager_pogo>().playerObjects;
		    
		    //Update player status before anything
	        for (int i = 1; i < players.Length; i++)
            {
        		// Pogo removes players only when their objects are gone.
        		alive_players++;	//Initialize to 1 since player 1 is always alive
                //Check if null frozen slaves
                if ((GameObject)players[i] == null)
                {
	        	    players[i] = null;
	        	    alive_players--;
	            }
            }
		}
		else if (gm_mode == 10)
		{
		     //Update statuses with game manager
			if (manager.GetComponent<round_manager_rave>().won != 0)
	        {
		        sole_survivor = manager.GetComponent<round_manager_rave>().won;
                won_round = true;
	        }
		    players = manager.GetComponent<round_manager_rave>().playerObjects;
		    
		    //Update player status before anything
	        for (int i = 1; i < players.Length; i++)
            {
        		// Rave removes players only when their objects are gone.
        		alive_players++;	//Initialize to 1 since player 1 is always alive
                //Check if null frozen slaves
                if ((GameObject)players[i] == null)
                {
	        	    players[i] = null;
	        	    alive_players--;
	            }
            }
		}
		else if (gm_mode == 11)
		{
		     //Update statuses with game manager
			if (manager.GetComponent<round_manager_dragon>().won != 0)
	        {
		        sole_survivor = manager.GetComponent<round_manager_dragon>().won;
                won_round = true;
	        }
		    players = manager.GetComponent<round_manager_dragon>().playerObjects;
		    
		    //Update player status before anything
	        for (int i = 1; i < players.Length; i++)
            {
        		// Dragon removes players only when their objects are gone.
        		alive_players++;	//Initialize to 1 since player 1 is always alive
                //Check if null frozen slaves
                if ((GameObject)players[i] == null)
                {
	        	    players[i] = null;
	        	    alive_players--;
	            }
            }
		}
		else if (gm_mode == 12)
		{
		     //Update statuses with game manager
			if (manager.GetComponent<round_manager_royale>().won != 0)
	        {
		        sole_survivor = manager.GetComponent<round_manager_royale>().won;
                won_round = true;
	        }
		    players = manager.GetComponent<round_manager_royale>().playerObjects;
		   
		    //Update player status before anything
	        for (int i = 0; i < players.Length; i++)
            {
        		alive_players++;	//Initialize to 1 since player 1 is always alive
                //Check if null frozen slaves
                if ((GameObject)players[i] == null)
                {
	        	    players[i] = null;
	        	    alive_players--;
	            }
            }
		}
		
		//Check2: Advanced Camera---------------------
		if (promoOverride && promoTimer == -1)
		{
		    //Start at panned up position
		    promoTimer = 5f;
		    
		    // The first promo frame snaps to the fixed opening pose and returns, so nothing else
		    // moves the camera that frame.
		    transform.position = new Vector3(-0.5f,-5.8f,-25.6f);
		    transform.rotation = Quaternion.Euler(5,0,0);
		    return;
		}
		else if (promoOverride && promoTimer > 0)
		{
		    promoTimer -= Time.deltaTime;
		    // Position eases slowly (deltaTime × 0.5) toward a point far ahead, while the rotation
		    // levels out quickly (deltaTime × 5).
		    transform.position = Vector3.Lerp(transform.position, new Vector3(0,2.3f,50f), Time.deltaTime*0.5f);
		    transform.rotation = Quaternion.Lerp(transform.rotation, Quaternion.Euler(0,0,0), Time.deltaTime*5f);
		    
		    // Once the five seconds run out, the timer goes back to -1 and the flag is cleared, so
		    // the promo plays once for each time promoOverride is set.
		    if (promoTimer < 0)
		    {
		        promoTimer = -1;
		        promoOverride = false;
		    }
		    // Returning keeps the framing code below from fighting the promo.
		    return;
		}
		
		//Manage Camera--------------------------------
		if (!promoOverride && alive_players > 0 && gm_mode >= 0)		//Advanced camera modes
		{
		    // The outer test needs at least one living slot and a real mode (gm_mode ≥ 0). This
		    // inner test picks the multi-player framing when more than one slot is alive, or when
		    // exactly one is alive and the winner code is 6; exactly one alive with any other
		    // winner code falls to the single-survivor branches at the end.
		    if (alive_players > 1 || (alive_players == 1 && sole_survivor == 6))	//Won Round
		    {
		        //Game ends at moving camera
		        if (won_round && sole_survivor != 5 && sole_survivor != 6)		//Follow float pos (not boxing ring)
		        {
		            // Once a winner is set, this branch takes precedence over every per-mode
		            // branch below, except for winner codes 5 and 6.
		            if (!isTeamBattle)
		            {
		                // players is indexed directly by the winner number, so the chase target is
		                // whatever object sits in that slot.
		                if ((GameObject)players[sole_survivor] != null)
                    	{
                            // The chase point is 8 above and 10 behind the winner in z, reached at
                            // a rate of deltaTime per frame.
                            transform.position = Vector3.Lerp(transform.position, new Vector3(players[sole_survivor].transform.position.x,
                                players[sole_survivor].transform.position.y + 8, players[sole_survivor].transform.position.z - 10), Time.deltaTime);
                        }
		            }
		            else
		            {
		                //First Pass
		                float float_min_x = 50;
                        // Starting min at 50 and max at -50 means any real position replaces them;
                        // in effect the box always satisfies min ≤ 50 and max ≥ -50.
                        float float_max_x = -50;
                        float float_min_y = 50;
                        float float_max_y = -50;
                        float float_min_z = 50;
                        float float_max_z = -50;
                    
                        // In team battles the winner index picks the pair: winners 1 or 2 frame
                        // players 1 and 2, and winners 3 or 4 frame players 3 and 4.
                        for (int i = 1; i < players.Length; i++)
                        {
                            if ((GameObject)players[i] != null)
                            {
                                if ((sole_survivor == 1 || sole_survivor == 2) && (i == 1 || i == 2) || 
                                    (sole_survivor == 3 || sole_survivor == 4) && (i == 3 || i == 4))
                                {
                                    //Minimum values
                                    float_min_x = Mathf.Min(float_min_x, players[i].transform.position.x);
                                    float_max_x = Mathf.Max(float_max_x, players[i].transform.position.x);
                                    float_min_y = Mathf.Min(float_min_y, players[i].transform.position.y);
                                    float_max_y = Mathf.Max(float_max_y, players[i].transform.position.y);
                                    float_min_z = Mathf.Min(float_min_z, players[i].transform.position.z);
                                    float_max_z = Mathf.Max(float_max_z, players[i].transform.position.z);
                                }
                            }
                        }
                        
                        //Attempt to zoom out towards the sides width-wise based on the Z (the greater the z, the more the camera draws in)
                        float adjustX = 10;
                        
                        // The z spread of the team pushes the camera back: 10 plus up to 25 more,
                        // reaching the full 35 at a spread of 35 or more; for example a spread of
                        // 17.5 gives 22.5.
                        adjustX += Mathf.Clamp((float_max_z - float_min_z)/ 35.0f, 0, 1)*25;
                        
                        //Since furthest is behind, we need to use the minimum andmaximum values from it instead
                        float new_x = float_max_x-Mathf.Abs(float_max_x-float_min_x) / 2;
                        // The camera sits 12 above the team's vertical midpoint.
                        float new_y = float_max_y-Mathf.Abs(float_max_y-float_min_y) / 2 + 12;    //Always minimum of this heigh
                        float new_z = float_max_z-Mathf.Abs(float_max_z-float_min_z) / 2 - adjustX;
                    
                        // The team view eases at the same deltaTime rate as the single-winner
                        // chase.
                        transform.position = Vector3.Lerp(transform.position, new Vector3(new_x, new_y, new_z), Time.deltaTime);
		            }
                     
                        //Center the camera
                                 	
		            transform.rotation = Quaternion.Lerp(transform.rotation, Quaternion.Euler(24, transform.rotation.y, transform.rotation.z), Time.deltaTime);
		        }
		        else if (gm_mode == 0)	//Crates boxing ring detection for starting + ends
		        {
		            //First Pass
		            float float_min_x = 50;
                    // Mode 0 frames every living player from index 1 within the same ±50 starting
                    // box.
                    float float_max_x = -50;
                    float float_min_y = 50;
                    float float_max_y = -50;
                    float float_min_z = 50;
                    float float_max_z = -50;
                    
                    for (int i = 1; i < players.Length; i++)
                    {
                        if ((GameObject)players[i] != null)
                        {
                            //Minimum values
                            float_min_x = Mathf.Min(float_min_x, players[i].transform.position.x);
                            float_max_x = Mathf.Max(float_max_x, players[i].transform.position.x);
                            float_min_y = Mathf.Min(float_min_y, players[i].transform.position.y);
                            float_max_y = Mathf.Max(float_max_y, players[i].transform.position.y);
                            float_min_z = Mathf.Min(float_min_z, players[i].transform.position.z);
                            float_max_z = Mathf.Max(float_max_z, players[i].transform.position.z);
                        }
                    }
                    
                    // Pull-back grows from 15 to 30 with the z spread and saturates at a spread of
                    // about 23.3; a spread of 14 gives 15 + 0.6 × 15 = 24.
                    float zoomAdjuster = 15 + Mathf.Clamp((float_max_z-float_min_z) * 1.5f/35.0f, 0, 1)*15;
                    // Height grows from 15 to 27 and saturates at a spread of 35; a spread of 14
                    // gives 15 + 0.4 × 12 = 19.8.
                    float heightAdjuster = 15 + Mathf.Clamp((float_max_z-float_min_z) / 35.0f, 0, 1)*12;
                    //Compute average---------------------------------------------------------------
                    //Since furthest is behind, we need to use the minimum andmaximum values from it instead
                    float new_x = float_max_x-Mathf.Abs(float_max_x-float_min_x) / 2;
                    // Centre height plus heightAdjuster; the x and z centres use the same midpoint
                    // formula as the team view.
                    float new_y = float_max_y-Mathf.Abs(float_max_y-float_min_y) / 2 + heightAdjuster;
                    float new_z = float_max_z-Mathf.Abs(float_max_z-float_min_z) / 2 - zoomAdjuster;
                    
                    // Mode 0 eases three times faster than the winner views.
                    transform.position = Vector3.Lerp(transform.position, new Vector3(new_x, new_y, new_z), Time.deltaTime*3);
                 	
		            // Tilts toward a 40-degree pitch.
		            transform.rotation = Quaternion.Lerp(transform.rotation, Quaternion.Euler(40, transform.rotation.y, transform.rotation.z), Time.deltaTime);
		            
		            //Game over-----------------------------------------
		            if (gm_mode == 0 && manager.GetComponent<round_behaviour>().roundStarting && manager.GetComponent<round_behaviour>().passedRound)
		            {
		                // When the manager reports both roundStarting and passedRound, the eased
		                // motion is overridden by an exact snap to the computed pose, so the round
		                // begins from a settled camera.
		                transform.position = new Vector3(new_x, new_y, new_z);
		                transform.rotation = Quaternion.Euler(40, transform.rotation.y, transform.rotation.z);
		            }
		        }
		        else if (gm_mode == 1 || gm_mode == 4 || gm_mode == 5 || gm_mode == 9 || gm_mode == 10 || gm_mode == 11)	//Ball arenas
		        {
		            //Arenas that actually have the box actually lerped to a arena position for winning, see arena code for more info
		            int[] rot_index = {0, 45, 0, 0, 30, 45, 45, 45, 45, 45, 45, 45, 45, 45,45,45,45};
		            // Ball arenas do not track players at all; they ease toward the fixed
		            // destination_pos, and rot_index, indexed by gm_mode, supplies the pitch: 45
		            // for modes 1, 5, 9, 10 and 11, and 30 for mode 4.
		            transform.position = Vector3.Lerp(transform.position, destination_pos, Time.deltaTime*2.5f);
                    // The target rotation has zero yaw and roll, unlike most branches, which pass
                    // the current rotation's y and z.
                    transform.rotation = Quaternion.Lerp(transform.rotation, Quaternion.Euler(rot_index[gm_mode], 0, 0), Time.deltaTime);
                    
                    //Dirty fix for making sure zooming stops in certain scenarios------
                    bool force_pos = false;
                    // Each arena checks its own manager's roundStarting and passedRound; only the
                    // manager that matches gm_mode can set force_pos.
                    if (gm_mode == 1 && manager.GetComponent<round_manager_balls>().roundStarting && 
                        manager.GetComponent<round_manager_balls>().passedRound)
                    {
                        force_pos = true;
                    }
                    else if (gm_mode == 4 && manager.GetComponent<round_manager_ring>().roundStarting && 
                        manager.GetComponent<round_manager_ring>().passedRound)
                    {
                        force_pos = true;
                    }
                    else if (gm_mode == 5 && manager.GetComponent<round_manager_mallet>().roundStarting && 
                        manager.GetComponent<round_manager_mallet>().passedRound)
                    {
                        force_pos = true;
                    }
                    else if (gm_mode == 9 && manager.GetComponent<round_manager_pogo>().roundStarting && 
                        manager.GetComponent<round_manager_pogo>().passedRound)
                    {
                        force_pos = true;
                    }
                    else if (gm_mode == 10 && manager.GetComponent<round_manager_rave>().roundStarting && 
                        manager.GetComponent<round_manager_rave>().passedRound)
                    {
                        force_pos = true;
                    }
                    else if (gm_mode == 11 && manager.GetComponent<round_manager_dragon>().roundStarting && 
                        manager.GetComponent<round_manager_dragon>().passedRound)
                    {
                        force_pos = true;
                    }
                    
                    if (force_pos)
                    {
                        // With force_pos the eased values from above are overwritten by an exact
                        // pose in the same frame.
                        transform.position = destination_pos;
		                transform.rotation = Quaternion.Euler(rot_index[gm_mode], transform.rotation.y, transform.rotation.z);
		            }
		        }
		        else if (gm_mode == 2)	//Storm Boss
		        {
		            // The Storm boss box includes living players, the boss and the extra AI
		            // objects.
		            float float_min_x = 50, float_max_x = -50;
		            float float_min_y = 50, float_max_y = -50;
		            float float_min_z = 50, float_max_z = -50;
		            //Only find boss
		            game_manager_boss temp = manager.GetComponent<game_manager_boss>();
		            // The boss is read through its gameObject, so a missing boss reference stops
		            // this branch.
		            GameObject bossObject = temp.bossObject.gameObject;
		            
		            // The upper bound comes from alive_players, which already includes the boss's
		            // count; with one living player alive_players is 2, so indices 1 and 2 are
		            // checked.
		            for (int i = 1; i < alive_players+1; i++)
                    {
                        if ((GameObject)players[i] != null)
                        {
                            //Minimum values
                            float_min_x = Mathf.Min(float_min_x, players[i].transform.position.x);
                            float_max_x = Mathf.Max(float_max_x, players[i].transform.position.x);
                            float_min_y = Mathf.Min(float_min_y, players[i].transform.position.y);
                            float_max_y = Mathf.Max(float_max_y, players[i].transform.position.y);
                            float_min_z = Mathf.Min(float_min_z, players[i].transform.position.z);
                            float_max_z = Mathf.Max(float_max_z, players[i].transform.position.z);
                        }
                    }
                    
                    // The boss position always widens the box, whether or not any player
                    // contributed.
                    float_min_x = Mathf.Min(float_min_x, bossObject.transform.position.x);
                    float_max_x = Mathf.Max(float_max_x, bossObject.transform.position.x);
                    float_min_y = Mathf.Min(float_min_y, bossObject.transform.position.y);
                    float_max_y = Mathf.Max(float_max_y, bossObject.transform.position.y);
                    float_min_z = Mathf.Min(float_min_z, bossObject.transform.position.z);
                    float_max_z = Mathf.Max(float_max_z, bossObject.transform.position.z);
                    
                    //Add orbs (if exist)
                    if (temp.AIobjects.Count > 0)
                    {
                        // Checked only when the list is non-empty; the loop starts at index 1, so
                        // entry 0 never affects the framing, and destroyed entries fail the Unity
                        // object test and are skipped.
                        for (int i = 1; i < temp.AIobjects.Count; i++)
                        {
                            if ((GameObject)temp.AIobjects[i])
                            {
                                //Minimum values
                                float_min_x = Mathf.Min(float_min_x, temp.AIobjects[i].transform.position.x);
                                float_max_x = Mathf.Max(float_max_x, temp.AIobjects[i].transform.position.x);
                                float_min_y = Mathf.Min(float_min_y, temp.AIobjects[i].transform.position.y);
                                float_max_y = Mathf.Max(float_max_y, temp.AIobjects[i].transform.position.y);
                                float_min_z = Mathf.Min(float_min_z, temp.AIobjects[i].transform.position.z);
                                float_max_z = Mathf.Max(float_max_z, temp.AIobjects[i].transform.position.z);
                            }
                        }
                    }
                    
                    //Since furthest is behind, we need to use the minimum andmaximum values from it instead
                    float new_x = float_max_x-Mathf.Abs(float_max_x-float_min_x) / 2;
                    // The boss view sits 27 above and 35 behind the box centre.
                    float new_y = float_max_y-Mathf.Abs(float_max_y-float_min_y) / 2 + 27;
                    float new_z = float_max_z-Mathf.Abs(float_max_z-float_min_z) / 2 - 35;
                    
                    transform.position = Vector3.Lerp(transform.position, new Vector3(new_x, new_y, new_z), Time.deltaTime*2.5f);
                 	
		            // Tilts toward a 45-degree pitch.
		            transform.rotation = Quaternion.Lerp(transform.rotation, Quaternion.Euler(45, transform.rotation.y, transform.rotation.z), Time.deltaTime);
		        }
		        else if (gm_mode == 3)	//Oxide Boss
		        {
		            float float_min_x = 50, float_max_x = -50;
		            float float_min_y = 50, float_max_y = -50;
		            float float_min_z = 50, float_max_z = -50;
		            
		            //Only find boss
		            bool checkpoint = manager.GetComponent<game_manager_boss_oxide>().checkpoint;
		            GameObject bossObject;
		            
		            // checkpoint chooses the boss object: bossObject_phase1 before it is set,
		            // bossObject after.
		            if (!checkpoint)
		            {
		                bossObject = manager.GetComponent<game_manager_boss_oxide>().bossObject_phase1;
		            }
		            else
		            {
		                bossObject = manager.GetComponent<game_manager_boss_oxide>().bossObject;
		            }
		            
		            // The boss is included only if it still exists, tested through Unity's
		            // object-to-bool conversion.
		            if ((GameObject)bossObject)
		            {
		                float_min_x = Mathf.Min(float_min_x, bossObject.transform.position.x);
                        float_max_x = Mathf.Max(float_max_x, bossObject.transform.position.x);
                        float_min_y = Mathf.Min(float_min_y, bossObject.transform.position.y);
                        float_max_y = Mathf.Max(float_max_y, bossObject.transform.position.y);
                        float_min_z = Mathf.Min(float_min_z, bossObject.transform.position.z);
                        float_max_z = Mathf.Max(float_max_z, bossObject.transform.position.z);
		            }
		            
		            // Uses the same alive_players-based bound as the Storm boss.
		            for (int i = 1; i < alive_players+1; i++)
                    {
                        if ((GameObject)players[i] != null)
                        {
                            //Minimum values
                            float_min_x = Mathf.Min(float_min_x, players[i].transform.position.x);
                            float_max_x = Mathf.Max(float_max_x, players[i].transform.position.x);
                            float_min_y = Mathf.Min(float_min_y, players[i].transform.position.y);
                            float_max_y = Mathf.Max(float_max_y, players[i].transform.position.y);
                            float_min_z = Mathf.Min(float_min_z, players[i].transform.position.z);
                            float_max_z = Mathf.Max(float_max_z, players[i].transform.position.z);
                        }
                    }
                    
                    //Phase 1---------------------------------------------
                    if (!checkpoint)
                    {
                        //Since furthest is behind, we need to use the minimum andmaximum values from it instead
                        float new_x = float_max_x-Mathf.Abs(float_max_x-float_min_x) / 2;
                        float new_y = float_max_y-Mathf.Abs(float_max_y-float_min_y) / 2;
                        // Phase 1 adds no height and pulls back 50 in z, giving a level side-on
                        // view.
                        float new_z = float_max_z-Mathf.Abs(float_max_z-float_min_z) / 2 - 50;
                    
                        // Phase 1 eases at deltaTime × 5, faster than the other boss views.
                        transform.position = Vector3.Lerp(transform.position, new Vector3(new_x, new_y, new_z), Time.deltaTime*5f);
                     	
		                // A pitch of 0 keeps the phase-1 camera horizontal.
		                transform.rotation = Quaternion.Lerp(transform.rotation, Quaternion.Euler(0, transform.rotation.y, transform.rotation.z), Time.deltaTime);
		            }
		            else        //Phae 2+------------------
		            {
		                //Since furthest is behind, we need to use the minimum andmaximum values from it instead
                        float new_x = float_max_x-Mathf.Abs(float_max_x-float_min_x) / 2;
                        // From phase 2 on, the offsets and pitch match the Storm boss: 27 up, 35
                        // back, 45 degrees.
                        float new_y = float_max_y-Mathf.Abs(float_max_y-float_min_y) / 2 + 27;
                        float new_z = float_max_z-Mathf.Abs(float_max_z-float_min_z) / 2 - 35;
                    
                        transform.position = Vector3.Lerp(transform.position, new Vector3(new_x, new_y, new_z), Time.deltaTime*2.5f);
                     	
		                transform.rotation = Quaternion.Lerp(transform.rotation, Quaternion.Euler(45, transform.rotation.y, transform.rotation.z), Time.deltaTime);
		            }
		        }
		        else if (gm_mode == 7)	//Polar Arena
		        {
		            float float_min_x = 50, float_max_x = -50;
		            float float_min_y = 50, float_max_y = -50;
		            float float_min_z = 50, float_max_z = -50;
		            
		            for (int i = 1; i < players.Length; i++)
                    {
                        if ((GameObject)players[i] != null)
                        {
                            //Minimum values
                            float_min_x = Mathf.Min(float_min_x, players[i].transform.position.x);
                            float_max_x = Mathf.Max(float_max_x, players[i].transform.position.x);
                            float_min_y = Mathf.Min(float_min_y, players[i].transform.position.y);
                            float_max_y = Mathf.Max(float_max_y, players[i].transform.position.y);
                            float_min_z = Mathf.Min(float_min_z, players[i].transform.position.z);
                            float_max_z = Mathf.Max(float_max_z, players[i].transform.position.z);
                        }
                    }
                    
                    // The arena_mask position widens the box only in x and z, so the height comes
                    // from the players alone.
                    GameObject mainArenaObject = manager.GetComponent<round_manager_polar>().arena_mask;
                    
                    float_min_x = Mathf.Min(float_min_x, mainArenaObject.transform.position.x);
                    float_max_x = Mathf.Max(float_max_x, mainArenaObject.transform.position.x);
                    float_min_z = Mathf.Min(float_min_z, mainArenaObject.transform.position.z);
                    float_max_z = Mathf.Max(float_max_z, mainArenaObject.transform.position.z);
                    
                    //Since furthest is behind, we need to use the minimum andmaximum values from it instead
                    float new_x = float_max_x-Mathf.Abs(float_max_x-float_min_x) / 2;
                    float new_y = float_max_y-Mathf.Abs(float_max_y-float_min_y) / 2 + 17;
                    // The height floor keeps the camera at or above 17; a vertical midpoint of -3
                    // would give 14 and is raised to 17, while a midpoint of 2 gives 19.
                    if (new_y < 17)
                    {
                        new_y = 17;
                    }
                    // The polar view sits 32 behind the box centre and tilts to 30 degrees.
                    float new_z = float_max_z-Mathf.Abs(float_max_z-float_min_z) / 2 - 32;
                    
                    transform.position = Vector3.Lerp(transform.position, new Vector3(new_x, new_y, new_z), Time.deltaTime*2.5f);
                 	
		            transform.rotation = Quaternion.Lerp(transform.rotation, Quaternion.Euler(30, transform.rotation.y, transform.rotation.z), Time.deltaTime);
		            
		            // Same snap-on-round-start rule as mode 0, using the polar manager's flags.
		            if (gm_mode == 7 && manager.GetComponent<round_manager_polar>().roundStarting && manager.GetComponent<round_manager_polar>().passedRound)
		            {
		                transform.position = new Vector3(new_x, new_y, new_z);
		                transform.rotation = Quaternion.Euler(30, transform.rotation.y, transform.rotation.z);
		            }
		        }
		         else if (gm_mode == 8)	//Bearminator
		        {
		            float float_min_x = 50, float_max_x = -50;
		            // min_y starts at 12 instead of 50, so the box bottom is never above 12.
		            float float_min_y = 12, float_max_y = -50;
		            float float_min_z = 50, float_max_z = -50;
		            float new_x, new_y, new_z;
		            
		            for (int i = 1; i < players.Length; i++)
                    {
                        if ((GameObject)players[i] != null)
                        {
                            //Minimum values
                            float_min_x = Mathf.Min(float_min_x, players[i].transform.position.x);
                            float_max_x = Mathf.Max(float_max_x, players[i].transform.position.x);
                            float_min_y = Mathf.Min(float_min_y, players[i].transform.position.y);
                            float_max_y = Mathf.Max(float_max_y, players[i].transform.position.y);
                            float_min_z = Mathf.Min(float_min_z, players[i].transform.position.z);
                            float_max_z = Mathf.Max(float_max_z, players[i].transform.position.z);
                        }
                    }
                    
                    //Santa bears
                    if (float_max_y == -50)
                    {
                        // If no player changed max_y, it is set to the floor value, so the
                        // vertical midpoint becomes 12 rather than coming from -50.
                        float_max_y = float_min_y;
                    }
                    
                    // AI objects from index 1 widen only x and z, so they never change the height.
                    if (manager.GetComponent<round_manager_boss_bearminator>().AIobjects.Count > 0)
                    {
                        for (int i = 1; i < manager.GetComponent<round_manager_boss_bearminator>().AIobjects.Count; i++)
                        {
                            if ((GameObject)manager.GetComponent<round_manager_boss_bearminator>().AIobjects[i])
                            {
                                //Minimum values
                                float_min_x = Mathf.Min(float_min_x, manager.GetComponent<round_manager_boss_bearminator>().AIobjects[i].transform.position.x);
                                float_max_x = Mathf.Max(float_max_x, manager.GetComponent<round_manager_boss_bearminator>().AIobjects[i].transform.position.x);
                                float_min_z = Mathf.Min(float_min_z, manager.GetComponent<round_manager_boss_bearminator>().AIobjects[i].transform.position.z);
                                float_max_z = Mathf.Max(float_max_z, manager.GetComponent<round_manager_boss_bearminator>().AIobjects[i].transform.position.z);
                            }
                        }
                    }
                    
                    // checkpoint selects the bear object, the offsets and the pitch used below.
                    if (!manager.GetComponent<round_manager_boss_bearminator>().checkpoint)
                    {
                        GameObject bear = manager.GetComponent<round_manager_boss_bearminator>().boss;
                        if ((GameObject)bear)
                        {
                            //Minimum values
                            float_min_x = Mathf.Min(float_min_x, bear.transform.position.x);
                            float_max_x = Mathf.Max(float_max_x, bear.transform.position.x);
                            // The bear's height counts only when it is above the current min_y; a
                            // bear lower than the floor is ignored vertically.
                            if (bear.transform.position.y > float_min_y)
                            {
                                float_min_y = Mathf.Min(float_min_y, bear.transform.position.y);
                                float_max_y = Mathf.Max(float_max_y, bear.transform.position.y);
                            }
                            float_min_z = Mathf.Min(float_min_z, bear.transform.position.z);
                            float_max_z = Mathf.Max(float_max_z, bear.transform.position.z);
                        }
                        
                        //Since furthest is behind, we need to use the minimum andmaximum values from it instead
                        new_x = float_max_x-Mathf.Abs(float_max_x-float_min_x) / 2;
                        // Phase 1 sits 14 up and 47 back from the box centre.
                        new_y = float_max_y-Mathf.Abs(float_max_y-float_min_y) / 2 + 14;
                        new_z = float_max_z-Mathf.Abs(float_max_z-float_min_z) / 2 - 47;
                    
                        transform.position = Vector3.Lerp(transform.position, new Vector3(new_x, new_y, new_z), Time.deltaTime*2.5f);
                    }
                    else
                    {
                        GameObject bear = manager.GetComponent<round_manager_boss_bearminator>().boss_phase2;
                        if ((GameObject)bear)
                        {
                            //Minimum values
                            float_min_x = Mathf.Min(float_min_x, bear.transform.position.x);
                            float_max_x = Mathf.Max(float_max_x, bear.transform.position.x);
                            if (bear.transform.position.y > float_min_y)
                            {
                                float_min_y = Mathf.Min(float_min_y, bear.transform.position.y);
                                float_max_y = Mathf.Max(float_max_y, bear.transform.position.y);
                            }
                            float_min_z = Mathf.Min(float_min_z, bear.transform.position.z);
                            float_max_z = Mathf.Max(float_max_z, bear.transform.position.z);
                        }
                        
                        //Since furthest is behind, we need to use the minimum andmaximum values from it instead
                        new_x = float_max_x-Mathf.Abs(float_max_x-float_min_x) / 2;
                        // Phase 2 sits higher and closer: 28 up and 34 back.
                        new_y = float_max_y-Mathf.Abs(float_max_y-float_min_y) / 2 + 28;
                        new_z = float_max_z-Mathf.Abs(float_max_z-float_min_z) / 2 - 34;
                    
                        transform.position = Vector3.Lerp(transform.position, new Vector3(new_x, new_y, new_z), Time.deltaTime*2.5f);
                        
                    }
                    
                    // Pitch eases to 30 degrees before the checkpoint and to 45 degrees after it.
                    if (!manager.GetComponent<round_manager_boss_bearminator>().checkpoint)
                    {
                        transform.rotation = Quaternion.Lerp(transform.rotation, Quaternion.Euler(30, transform.rotation.y, transform.rotation.z), Time.deltaTime);
                    }
                    else
                    {
                        transform.rotation = Quaternion.Lerp(transform.rotation, Quaternion.Euler(45, transform.rotation.y, transform.rotation.z), Time.deltaTime);
                    }
		            
		            // The snap uses a 30-degree pitch even when the checkpoint has been passed.
		            if (gm_mode == 8 && manager.GetComponent<round_manager_boss_bearminator>().roundStarting && 
		                manager.GetComponent<round_manager_boss_bearminator>().passedRound)
		            {
		                transform.position = new Vector3(new_x, new_y, new_z);
		                transform.rotation = Quaternion.Euler(30, transform.rotation.y, transform.rotation.z);
		            }
		        }
		        else if (gm_mode == 12 && playerFollowing >= 0 && (GameObject)players[playerFollowing])      //Royale camera
		        {
		            float new_x, new_y, new_z;
		            
		            // The normal chase point is 27 above and 30 behind the followed player.
		            new_x = players[playerFollowing].transform.position.x;
		            new_y = players[playerFollowing].transform.position.y + 27;
		            new_z = players[playerFollowing].transform.position.z - 30;
		            
		            // While a round is starting, the camera goes straight overhead (no z offset)
		            // and looks down at 90 degrees.
		            if (manager.GetComponent<round_manager_royale>().roundStarting)
		            {
		                if (manager.GetComponent<round_manager_royale>().passedRound)
		                {
		                    // Once the manager also reports passedRound, the overhead pose is
		                    // snapped to; until then it is eased toward.
		                    transform.position = new Vector3(players[playerFollowing].transform.position.x, new_y, 
		                        players[playerFollowing].transform.position.z);
		                    transform.rotation = Quaternion.Euler(90, transform.rotation.y, transform.rotation.z);
		                }
		                else
		                {
		                    transform.position = Vector3.Lerp(transform.position, new Vector3(players[playerFollowing].transform.position.x, new_y, 
		                        players[playerFollowing].transform.position.z), Time.deltaTime*3);
		                    transform.rotation = Quaternion.Lerp(transform.rotation, Quaternion.Euler(90, transform.rotation.y, transform.rotation.z), Time.deltaTime);
		                }
		            }
		            else
		            {
		                // During play the camera eases at deltaTime × 10 so the chase stays tight
		                // on a fast-moving player.
		                transform.position = Vector3.Lerp(transform.position, new Vector3(new_x, new_y, new_z), Time.deltaTime*10);
		                transform.rotation = Quaternion.Lerp(transform.rotation, Quaternion.Euler(40, transform.rotation.y, transform.rotation.z), Time.deltaTime);
		            }
		        }
    		}
			else if (gm_mode != 12)	//Standard modes of camera
			{
			    // Reached with exactly one living slot and a winner code other than 6, in any
			    // non-royale mode.
			    int last_player_alive = 0;
			    // Keeps the highest-indexed non-null slot; for slots [_, A, null, B] it picks 3.
			    for (int i = 1; i < players.Length; i++)
			    {
			        if ((GameObject)players[i])
			        {
			            last_player_alive = i;
			        }
			    }
			    
			    // If no slot from index 1 is occupied, the camera holds still.
			    if (last_player_alive != 0)
			    {
				    //Move towards right direction
		            transform.position = Vector3.Lerp(transform.position, new Vector3(players[last_player_alive].transform.position.x, 
		                players[last_player_alive].transform.position.y + 8, players[last_player_alive].transform.position.z - 10), Time.deltaTime);
		     
		            // Same chase offsets and 24-degree pitch as the single-winner view.
		            transform.rotation = Quaternion.Lerp(transform.rotation, Quaternion.Euler(24, transform.rotation.y, transform.rotation.z), Time.deltaTime);
		        }
			}
			else		//Special code for Split-screen in Royale
		    {
		        // In royale the scan starts at slot 0 because slot 0 is a player there.
		        int last_player_alive = 0;
			    for (int i = 0; i < players.Length; i++)
			    {
			        if ((GameObject)players[i])
			        {
			            last_player_alive = i;
			        }
			    }
			    
			    // Only the split-screen camera bound to the last survivor moves; every other
			    // camera holds its pose.
			    if (last_player_alive == playerFollowing)
			    {
				    //Move towards right direction
		            transform.position = Vector3.Lerp(transform.position, new Vector3(players[last_player_alive].transform.position.x, 
		                players[last_player_alive].transform.position.y + 8, players[last_player_alive].transform.position.z - 10), Time.deltaTime);
		     
		            transform.rotation = Quaternion.Lerp(transform.rotation, Quaternion.Euler(24, transform.rotation.y, transform.rotation.z), Time.deltaTime);
		        }
		    }
		}
	}
}
