/*
 * Drives timed arena hazards in two kinds of rounds: arena_mode 0 when a game_manager object
 * exists, and arena_mode 1 (round_manager_balls) otherwise. One countdown, gimmick_timer,
 * alternates between an idle phase (gimmick_state false) and an active phase (true). Each time it
 * expires, Update starts or ends the hazard for the current arena_type and sets the next delay.
 * Mode 0 has a hazard only for arena 3 (sideways conveyors, hidden platforms, flashing warning
 * lights). Mode 1 has a bumper for arena 2 and a floor flash with a player stun for arena 3. Reset
 * returns these to their idle look.
 */
using UnityEngine;

public class gimmick_manager : MonoBehaviour {

    public GameObject factory_conveyor1;
    public GameObject factory_conveyor2;
    public GameObject[] factory_warning_lights;
    public GameObject[] factory_platforms;

    /// <summary>
    /// Arena layout index, read in Start from whichever round manager is present; only 2 and 3 have
    /// gimmicks here.
    /// </summary>
    private int arena_type;
    /// <summary>
    /// 0 when game_manager's round_behaviour supplies the arena, 1 when round_manager_balls does.
    /// </summary>
    private int arena_mode;

    /// <summary>
    /// False while waiting for the hazard to begin, true while it is active; the expiry branch of
    /// Update flips it.
    /// </summary>
    private bool gimmick_state;
    /// <summary>
    /// Seconds until the next phase change; Update counts it down and acts once it is no longer
    /// positive.
    /// </summary>
    private float gimmick_timer;
    /// <summary>
    /// Step counter for the mode 1 arena 3 floor flash: 0, 1 and 2 run 0.1 s apart, and the step
    /// after 2 returns it to 0.
    /// </summary>
    private int gimmick_mode;

    public Material factory_mat_norm;
    public Material factory_mat_side;

    /// <summary>
    /// -1 means the AudioSource's inspector volume has not been captured yet. Start records it only
    /// once, so Reset calls that rerun Start scale the original value and not one that is already
    /// scaled.
    /// </summary>
    float orig_vol = -1;

    /// <summary>
    /// Set once the pre-hazard warning has begun, so Update starts the flashing only once per
    /// cycle.
    /// </summary>
    private bool factory_light_start;
    /// <summary>
    /// Whether the warning lights are lit now; Factory_Toggle_Lights inverts it every half second.
    /// </summary>
    private bool factory_light_state;

    public AudioClip factory_warning_snd;
    public AudioClip factory_open_snd;
    public AudioClip factory_close_snd;
    public Texture factory_light_on;
    public Texture factory_light_off;

    public GameObject round_manager;

    public GameObject bumper;

    public AudioClip[] ngin_snds1;
    public AudioClip[] ngin_snds2;

    public AudioClip spawnsnd;
    public AudioClip elecSnd;

    public GameObject floor_obj;
    public GameObject[] ribbons;
    Color floor_color_orig;
    Color[] ribbon_color_orig;

    public Texture sewer_tex;
    public Texture sewer_alt_tex;

	void Start () {

        if(orig_vol == -1){
             orig_vol = GetComponent<AudioSource>().volume;
        }

        ribbon_color_orig = new Color[4];

        // Whether a game_manager object exists decides which manager supplies the arena type and
        // which mode is used.
        if(GameObject.Find("game_manager")){
            arena_type = GameObject.Find("game_manager").GetComponent<round_behaviour>().ArenaType;
            arena_mode = 0;
        }
        else{
            arena_type = GameObject.Find("round_manager_balls").GetComponent<round_manager_balls>().ArenaType;
            arena_mode = 1;
        }

        gimmick_state = false;
        gimmick_mode = 0;

        if(arena_mode == 0){
            switch(arena_type){
                case 3:
                    //reset all gimmick lights to be inactive
                    foreach(GameObject lights in factory_warning_lights){
                        // enable emission property
                        lights.GetComponent<MeshRenderer>().material.EnableKeyword("_EMISSION");

                        // set emission color
                        lights.GetComponent<MeshRenderer>().material.SetColor("_EmissionColor", Color.black);

                    }

                    factory_light_start = false;
                    factory_light_state = false;

                    // The first factory hazard comes after 12 to 24 whole seconds, because the int
                    // overload of Random.Range excludes its upper bound.
                    gimmick_timer = Random.Range(12,25);

                    // The factory arena uses a fixed base volume of 0.25, not the captured
                    // orig_vol, before the option multipliers.
                    GetComponent<AudioSource>().volume = 0.25f * options_manager.sfxVolume * options_manager.masterVolume;

                    break;

                default:
                    // Other mode 0 arenas scale the captured inspector volume by the sound
                    // options.
                    GetComponent<AudioSource>().volume = orig_vol * options_manager.sfxVolume * options_manager.masterVolume;
                break;
            }
        }
        else{
            switch(arena_type){
                case 2:
                    // The bumper first appears after 15 to 19 seconds.
                    gimmick_timer = Random.Range(15,20);

                    // This arena scales by voiceVolume instead of sfxVolume.
                    GetComponent<AudioSource>().volume = 0.4f * options_manager.voiceVolume * options_manager.masterVolume;
                break;

                 case 3:
                    // The floor flash first fires after 10 to 14 seconds.
                    gimmick_timer = Random.Range(10,15);

                    //make floor_obj unique
                    Material tempMat = new Material(floor_obj.GetComponent<MeshRenderer>().material);
                    // The floor gets a new material built from its current one, and the later
                    // mainTexture swaps act on this copy.
                    floor_obj.GetComponent<MeshRenderer>().material = tempMat;

                    GetComponent<AudioSource>().volume = 0.5f * options_manager.sfxVolume * options_manager.masterVolume;
                break;

                default:
                    GetComponent<AudioSource>().volume = orig_vol * options_manager.sfxVolume * options_manager.masterVolume;
                break;
            }
        }
	}

    /// <summary>
    /// Puts the current arena's gimmick back to idle. Cases that call Start also pick a new timer,
    /// reapply the volume and clear gimmick_state and gimmick_mode; orig_vol stays as first
    /// captured.
    /// </summary>
    public void Reset(){
        if(arena_mode == 0){
            switch(arena_type){
                case 3:
                    // Start also clears factory_light_start and factory_light_state, so the next
                    // countdown can raise the warning again.
                    Start();

                    //reset all gimmick lights to be inactive
                    foreach(GameObject lights in factory_warning_lights){
                        // enable emission property
                        lights.GetComponent<MeshRenderer>().material.EnableKeyword("_EMISSION");

                        // set emission color
                        lights.GetComponent<MeshRenderer>().material.SetColor("_EmissionColor", Color.black);

                    }

                    // Platforms hidden during an active hazard reappear.
                    foreach(GameObject platform in factory_platforms){
                        platform.SetActive(true);
                    }

                    // Stops any pending half-second toggle, so it cannot relight the lights that
                    // were just cleared.
                    CancelInvoke("Factory_Toggle_Lights");

                    //set conveyors back to normal
                    factory_conveyor1.GetComponent<conveyor_script>().direction = "up";
                    // Idle directions are up and down; the active hazard switches them to right
                    // and left.
                    factory_conveyor2.GetComponent<conveyor_script>().direction = "down";


                    factory_conveyor1.GetComponent<MeshRenderer>().material = factory_mat_norm;
                    factory_conveyor2.GetComponent<MeshRenderer>().material = factory_mat_norm;
                break;
            }
        }
        else{
            switch(arena_type){
                case 2:
                    // Start clears gimmick_state, so the bumper cycle restarts from idle.
                    Start();

                    // Cancels the sounds scheduled 2 s and 7 s after the bumper appeared, if they
                    // have not played yet.
                    CancelInvoke("NGin_Snd1");
                    CancelInvoke("NGin_Snd2");

                    bumper.SetActive(false);
                break;

                case 3:
                    // This case does not call Start, so gimmick_state and gimmick_mode keep their
                    // current values; only the timer, the sound and the floor texture are reset.
                    gimmick_timer = Random.Range(10,15);

                    GetComponent<AudioSource>().Stop();

                    floor_obj.GetComponent<MeshRenderer>().material.mainTexture = sewer_tex;
                break;
            }
        }
    }

    /// <summary>
    /// Called every 0.5 s during the factory warning. It switches the lights between red and black
    /// and replays the warning sound each time they turn red.
    /// </summary>
    void Factory_Toggle_Lights(){

        // With less than 0.3 s left the lights stay as they are until Update cancels this repeat
        // at expiry.
        if(gimmick_timer < 0.3f){
            return;
        }


        if(factory_light_state){

            foreach(GameObject lights in factory_warning_lights){
                // set emission color
                lights.GetComponent<MeshRenderer>().material.SetColor("_EmissionColor", Color.black);

            }

            factory_light_state = false;
        }
        else{

            GetComponent<AudioSource>().clip = factory_warning_snd;
            GetComponent<AudioSource>().Play();

            foreach(GameObject lights in factory_warning_lights){
                // set emission color
                lights.GetComponent<MeshRenderer>().material.SetColor("_EmissionColor", Color.red);

            }
            
            factory_light_state = true;

        }
    }

    /// <summary>
    /// Picks a random clip from ngin_snds1; the int Random.Range excludes Length, so every index is
    /// in range, but an empty array would throw.
    /// </summary>
    void NGin_Snd1(){
        GetComponent<AudioSource>().clip = ngin_snds1[Random.Range(0,ngin_snds1.Length)];
        GetComponent<AudioSource>().Play();
    }

    void NGin_Snd2(){
        GetComponent<AudioSource>().clip = ngin_snds2[Random.Range(0,ngin_snds2.Length)];
        GetComponent<AudioSource>().Play();
    }

	/// <summary>
	/// Counts gimmick_timer down, and while it runs the factory arena may raise its warning. When
	/// it expires, the hazard starts if idle or ends if active, and a new timer is set so the next
	/// expiry flips the phase again.
	/// </summary>
	void Update () {

        if(gimmick_timer > 0){
            gimmick_timer -= Time.deltaTime;

            // Three seconds before the factory hazard the lights go red and start toggling;
            // factory_light_start keeps this from restarting every frame.
            if(gimmick_state == false && arena_mode == 0 && arena_type == 3 && gimmick_timer <= 3  && !factory_light_start){
                //start warning lights
                factory_light_start = true;
                factory_light_state = true;

                GetComponent<AudioSource>().clip = factory_warning_snd;
                GetComponent<AudioSource>().Play();

                foreach(GameObject lights in factory_warning_lights){
                // set emission color
                lights.GetComponent<MeshRenderer>().material.SetColor("_EmissionColor", Color.red);

                }

                // The first toggle comes 0.5 s after the lights turned red here, and because
                // factory_light_state is true it turns them off.
                InvokeRepeating("Factory_Toggle_Lights", 0.5f, 0.5f);
            }
        }
        else{
            // The idle phase has ended, so the hazard starts.
            if(gimmick_state == false){
                switch(arena_mode){
                    case 0:
                        switch(arena_type){
                            case 3:

                                // Flashing stops; the lights are then held red for the whole
                                // active phase.
                                CancelInvoke("Factory_Toggle_Lights");

                                GetComponent<AudioSource>().clip = factory_open_snd;
                                GetComponent<AudioSource>().Play();

                                //make conveyors move sideways
                                factory_conveyor1.GetComponent<conveyor_script>().direction = "right";
                                factory_conveyor2.GetComponent<conveyor_script>().direction = "left";


                                factory_conveyor1.GetComponent<MeshRenderer>().material = factory_mat_side;
                                factory_conveyor2.GetComponent<MeshRenderer>().material = factory_mat_side;

                                foreach(GameObject lights in factory_warning_lights){
                                // set emission color
                                lights.GetComponent<MeshRenderer>().material.SetColor("_EmissionColor", Color.red);

                                }

                                // Platforms disappear while the conveyors run sideways.
                                foreach(GameObject platform in factory_platforms){
                                    platform.SetActive(false);
                                }

                                gimmick_state = true;
                                // The active phase lasts 7 to 12 seconds.
                                gimmick_timer = Random.Range(7,13);
                            break;
                        }
                    break;

                    case 1:
                        switch(arena_type){
                            // NGIN
                            case 2:

                            // The bumper stays out for 10 seconds.
                            bumper.SetActive(true);

                            gimmick_state = true;
                            gimmick_timer = 10;

                            GetComponent<AudioSource>().clip = spawnsnd;
                            GetComponent<AudioSource>().Play();

                            // Two extra sounds play 2 s and 7 s into the bumper phase; Reset
                            // cancels them if they are still pending.
                            Invoke("NGin_Snd1",2);
                            Invoke("NGin_Snd2",7);
                        break;

                        case 3:
                            // gimmick_state stays false for the three steps, so each expiry 0.1 s
                            // apart comes back here. Step 0 plays the sound and shows the alt
                            // texture, step 1 restores the normal one, and step 2 shows alt again
                            // and stuns. Only step 2 sets gimmick_state, so the 1.5 s that follow
                            // end in the else branch.
                            if(gimmick_mode == 0){
                                GetComponent<AudioSource>().clip = elecSnd;
                                GetComponent<AudioSource>().Play();

                                gimmick_mode = 1;
                                gimmick_timer = 0.1f;

                                floor_obj.GetComponent<MeshRenderer>().material.mainTexture = sewer_alt_tex;
                            }
                            else if(gimmick_mode == 1){
                                gimmick_mode = 2;
                                gimmick_timer = 0.1f;

                                floor_obj.GetComponent<MeshRenderer>().material.mainTexture = sewer_tex;
                            }
                            else if(gimmick_mode == 2){
                                // Players are stunned once per cycle, on the last flash step.
                                round_manager.GetComponent<round_manager_balls>().StunPlayers();

                                floor_obj.GetComponent<MeshRenderer>().material.mainTexture = sewer_alt_tex;

                                gimmick_state = true;
                                gimmick_timer = 1.5f;
                                gimmick_mode = 0;
                            }
                        break;
                        }
                    break;
                }
            }
            else{
                // The active phase has ended, so the arena is restored and the next hazard is
                // scheduled.
                switch(arena_mode){
                    case 0:
                        switch(arena_type){
                            case 3:
                                GetComponent<AudioSource>().clip = factory_close_snd;
                                GetComponent<AudioSource>().Play();
                                
                                //set conveyors back to normal
                                factory_conveyor1.GetComponent<conveyor_script>().direction = "up";
                                factory_conveyor2.GetComponent<conveyor_script>().direction = "down";


                                factory_conveyor1.GetComponent<MeshRenderer>().material = factory_mat_norm;
                                factory_conveyor2.GetComponent<MeshRenderer>().material = factory_mat_norm;


                                foreach(GameObject lights in factory_warning_lights){
                                    // set emission color
                                    lights.GetComponent<MeshRenderer>().material.SetColor("_EmissionColor", Color.black);

                                }

                                foreach(GameObject platform in factory_platforms){
                                    platform.SetActive(true);
                                }



                                // Clearing factory_light_start lets the last three seconds of the
                                // next countdown raise the warning again.
                                factory_light_start = false;
                                gimmick_state = false;
                                // The next factory hazard comes after 10 to 24 seconds, a shorter
                                // minimum than the 12 used in Start.
                                gimmick_timer = Random.Range(10,25);
                            break;
                        }
                    break;
                    
                    case 1:
                        switch(arena_type){
                            // NGIN
                            case 2:

                            bumper.SetActive(false);

                            gimmick_state = false;
                            // The next bumper comes after 15 to 24 seconds.
                            gimmick_timer = Random.Range(15,25);

                            GetComponent<AudioSource>().clip = spawnsnd;
                            GetComponent<AudioSource>().Play();
                        break;

                        case 3:

                            // After the 1.5 s stun pause the normal floor returns, and the next
                            // flash comes 5 s later.
                            floor_obj.GetComponent<MeshRenderer>().material.mainTexture = sewer_tex;

                            gimmick_state = false;
                            gimmick_timer = 5;
                        break;
                            
                        }
                    break;
                }
            }
        }

	}
}
