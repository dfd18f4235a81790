/*
 * Runs a timed cutscene. Awake starts the voice and music tracks, sets each source's volume from
 * options_manager and, for cutscene 0, schedules timed events with Invoke. Update counts cs_timer
 * down from the cutscene length and calls End_Cutscene at zero. It also advances per-frame effects
 * whose flags the invoked methods raise: the fading shot light, the white flash, the two viscount
 * walks and the laugh animation. cs_flashback_scene, set by the two scene-change methods, decides
 * whether a flash plays the storm and which sources Toggle_Pause covers.
 */
using UnityEngine;

public class cutscene_manager : MonoBehaviour
{
    public int cutscene_id;
    public AudioSource aud;
    public AudioSource mus;
    public AudioSource amb_interior;
    public AudioSource amb_factory;

    public float cs_timer;
    public bool cs_active;
    /// <summary>
    /// Seconds per cutscene_id; with id 0 the cutscene ends after 43 s of game time.
    /// </summary>
    private float[] cutscene_length = new float[] { 43f };

    [Header("Cutscene - Holiday Special")]
    public UnityEngine.Video.VideoPlayer cs_flashback_video;
    public GameObject cs_flashback_vid_assist;
    public bool cs_flashback_delay;
    public bool cs_flashback_delay_done;
    public Animation cs_flashback_anim;
    public Light cs_flashback_shot_light;
    public bool cs_flashback_fizzle;
    public int cs_flashback_scene;
    /// <summary>
    /// Starts at time since level load and gains deltaTime each frame until VideoDelay uses it as
    /// the seek position, so the video resumes where elapsed time says it should be.
    /// </summary>
    public float cs_flashback_delay_timer;
    public UnityEngine.UI.Image cs_flashback_flash;
    public bool cs_flashback_flashing;
    public bool cs_flashback_flashed;
    // Vidcam
    public Camera cs_flashback_assistCam;
    public UnityEngine.UI.RawImage cs_flashback_assistRenderImage;
    public RenderTexture cs_flashback_assistRend;
    // MainCam
    public Camera cs_flashback_mainCam;
    // Cutscene Audio
    public AudioClip cs_flashback_track2;
    public AudioClip cs_flashback_track3;

    // Viscount
    public bool cs_flashback_visc_moving;
    public Transform cs_flashback_visc;
    public Animation cs_flashback_visc_anim;
    public Animation cs_flashback_pin_anim;
    public Animation cs_flashback_visc_2_anim;
    public AudioSource cs_flashback_visc_aud;
    public AudioSource cs_flashback_visc_2_aud;

    public bool cs_flashback_visc_2_moving;
    public bool cs_flashback_visc_2_moving_up = true;
    public Transform cs_flashback_visc_2;
    public AnimationClip cs_flashback_visc_2_lookanim;
    public AnimationClip cs_flashback_visc_2_laughanim;
    public bool cs_flashback_visc_2_laughing;

    // Storm Sounds
    public AudioSource cs_flashback_aud_storm;
    public AudioSource cs_flashback_aud_elec;

    // Factory Props
    public GameObject cs_flashback_moving_props;

    // Labguys
    public AudioSource cs_flashback_labguy_1_aud;
    public AudioSource cs_flashback_labguy_2_aud;
    public AudioSource cs_flashback_labguy_3_aud;
    public AudioSource cs_flashback_labguy_4_aud;

	void Awake ()
    {
        cs_active = true;
        cs_timer = cutscene_length[cutscene_id];
        // With master and voice at 1 the voice plays at 0.5; music at 1 gives 0.1.
        aud.volume = (options_manager.masterVolume * 0.5f) * options_manager.voiceVolume;
        mus.volume = (options_manager.musicVolume * options_manager.masterVolume) * 0.1f;
        aud.Play();
        mus.Play();

        cs_flashback_delay_timer = Time.timeSinceLevelLoad;

        if (cutscene_id == 0)
        {
            // Setup the Video Cutscene Player (Hack to allow time manipulation)
            cs_flashback_video.skipOnDrop = true;
            // Scene Changes
            Invoke("CS_Flashback_Scene_Change", 11.5f);
            // Each light trigger puts the shot light back at full intensity, and Update fades it
            // out again.
            Invoke("CS_Flashback_Light_Trigger", 1.49f);
            Invoke("CS_Flashback_Light_Trigger", 2.36f);
            Invoke("CS_Flashback_Light_Trigger", 5.78f);
            // Each flash starts just before its scene change, so the cut happens under the white
            // fade. The flash at 19.525 s still sees cs_flashback_scene 1 and plays the storm; the
            // one at 11.45 s sees 0 and stays silent.
            Invoke("CS_Flashback_Flash_Trigger", 11.45f);
            Invoke("CS_Flashback_Scene_Change2", 19.55f);
            Invoke("CS_Flashback_Flash_Trigger", 19.525f);
            // Setup Assiting Rendercamera
            cs_flashback_assistRend = new RenderTexture(Screen.width, Screen.height, 24, RenderTextureFormat.ARGBFloat);
            cs_flashback_assistRend.Create();
            cs_flashback_mainCam.targetTexture = cs_flashback_assistRend;
            cs_flashback_assistRenderImage.rectTransform.sizeDelta = new Vector2(Screen.width, Screen.height);
            cs_flashback_assistRenderImage.texture = cs_flashback_assistRend;
            cs_flashback_assistRenderImage.color = Color.white;
            // Rig up Cutscene stuffs
            cs_flashback_visc_anim["visc_run"].speed = 0.5f;
            cs_flashback_visc_2_anim["visc_run"].speed = 0.5f;
            cs_flashback_pin_anim.Stop();
            cs_flashback_visc_2_anim.Stop();
            // Audio Setups
            amb_interior.volume = options_manager.sfxVolume * options_manager.masterVolume * 0.1f;
            amb_factory.volume = options_manager.sfxVolume * options_manager.masterVolume * 0.1f;
            cs_flashback_visc_aud.volume = options_manager.voiceVolume * options_manager.masterVolume * 0.9f;
            cs_flashback_visc_2_aud.volume = options_manager.voiceVolume * options_manager.masterVolume * 0.9f;
            cs_flashback_aud_storm.volume = options_manager.masterVolume * options_manager.sfxVolume * 0.5f;
            cs_flashback_aud_elec.volume = options_manager.masterVolume * options_manager.sfxVolume * 0.15f;
            cs_flashback_labguy_1_aud.volume = options_manager.voiceVolume * options_manager.masterVolume * 0.2f;
            cs_flashback_labguy_2_aud.volume = options_manager.voiceVolume * options_manager.masterVolume * 0.2f;
            cs_flashback_labguy_3_aud.volume = options_manager.voiceVolume * options_manager.masterVolume * 0.2f;
            cs_flashback_labguy_4_aud.volume = options_manager.voiceVolume * options_manager.masterVolume * 0.3f;
            // Random Pitches
            cs_flashback_labguy_1_aud.pitch = Random.Range(0.9f, 1.1f);
            cs_flashback_labguy_2_aud.pitch = Random.Range(0.9f, 1.1f);
            cs_flashback_labguy_3_aud.pitch = Random.Range(0.9f, 1.1f);
        }
    }
	

	void Update ()
    {
        // Game runs and cutscene is active
        if (Time.timeScale > 0 && cs_active)
        {
            // Countdown
            cs_timer -= Time.deltaTime;

            // See if the cutscene is over
            if (cs_timer <= 0)
            {
                End_Cutscene();
                cs_active = false;
            }
        }

        // Extra steps
        if (cutscene_id == 0)
        {
            if (cs_flashback_fizzle && cs_flashback_shot_light.intensity > 0)
            {
                // Intensity drops 3 per second, so a trigger at 1 fades out in about 0.33 s. The
                // fizzle flag is never cleared here, so later triggers only need to restore
                // intensity.
                cs_flashback_shot_light.intensity = Mathf.Clamp(cs_flashback_shot_light.intensity - Time.deltaTime * 3f, 0f, 1f);
            }

            if (!cs_flashback_delay_done)
            {
                cs_flashback_delay_timer += Time.deltaTime;
                // Once the video passes frame 1 it is paused a single time; the delay flag keeps
                // this from repeating, and VideoDelay resumes it 0.1 s later.
                if (!cs_flashback_delay && cs_flashback_video.frame > 1)
                {
                    cs_flashback_delay = true;
                    cs_flashback_video.Pause();
                    Invoke("VideoDelay", 0.1f);
                }
            }

            // Flashing
            if (cs_flashback_flashing)
            {
                // Is fading into light
                if (cs_flashback_flashed)
                {
                    // Second phase: after reaching full white the overlay fades at 2 per second,
                    // taking 0.5 s, then both flags reset so a later trigger starts over.
                    float alpha_value = Mathf.Clamp(cs_flashback_flash.color.a - Time.deltaTime * 2f, 0f, 1f);
                    cs_flashback_flash.color = new Color(1f, 1f, 1f, alpha_value);

                    // End flash
                    if (alpha_value <= 0)
                    {
                        cs_flashback_flashing = false;
                        cs_flashback_flashed = false;
                    }
                }
                // Fading into white
                else
                {
                    // First phase: alpha rises 8 per second, so full white takes 0.125 s.
                    float alpha_value = Mathf.Clamp(cs_flashback_flash.color.a + Time.deltaTime * 8f, 0f, 1f);
                    cs_flashback_flash.color = new Color(1f, 1f, 1f, alpha_value);

                    if (alpha_value >= 1f)
                    {
                        cs_flashback_flashed = true;
                    }
                }
            }

            // Viscount Move
            if (cs_flashback_visc_moving)
            {
                // The first viscount walks toward negative x at 3 units per second and stops once
                // x is 2170 or less.
                if (cs_flashback_visc.position.x > 2170)
                {
                    cs_flashback_visc.position += new Vector3(-3f * Time.deltaTime, 0f, 0f);
                }
                else
                {
                    cs_flashback_visc_moving = false;
                }
            }

            // Viscount 2 Move
            if (cs_flashback_visc_2_moving)
            {
                // Move up first...
                if (cs_flashback_visc_2_moving_up)
                {
                    // The second viscount first walks along +z to -1654.5 while turning toward yaw
                    // 90 at 60 degrees per second, then snaps to yaw 90 and walks along +x until x
                    // reaches 15.
                    if (cs_flashback_visc_2.position.z < -1654.5f)
                    {
                        cs_flashback_visc_2.position += new Vector3(0f, 0f, 3f * Time.deltaTime);
                        // Rotate
                        cs_flashback_visc_2.rotation = Quaternion.RotateTowards(cs_flashback_visc_2.rotation, Quaternion.Euler(0f, 90f, 0f), 60f * Time.deltaTime);
                    }
                    else
                    {
                        cs_flashback_visc_2_moving_up = false;
                        cs_flashback_visc_2.rotation = Quaternion.Euler(0f, 90f, 0f);
                    }
                }
                // Move forward
                else
                {
                    if (cs_flashback_visc_2.position.x < 15f)
                    {
                        cs_flashback_visc_2.position += new Vector3(3f * Time.deltaTime, 0f, 0f);
                    }
                    else
                    {
                        // At the end it takes identity rotation and plays the look clip once, held
                        // on its last frame by ClampForever; 7.5 s later the laugh flag is set.
                        cs_flashback_visc_2.rotation = Quaternion.identity;
                        cs_flashback_visc_2_moving = false;
                        cs_flashback_visc_2_anim.clip = cs_flashback_visc_2_lookanim;
                        cs_flashback_visc_2_anim[cs_flashback_visc_2_lookanim.name].wrapMode = WrapMode.ClampForever;
                        cs_flashback_visc_2_anim.Stop();
                        cs_flashback_visc_2_anim.Play();
                        Invoke("CS_Flashback_Visc_ChangeAnim", 7.5f);
                    }
                }
            }

            // Nothing here clears the laugh flag, so once it is set these calls repeat every
            // frame.
            if (cs_flashback_visc_2_laughing)
            {
                cs_flashback_visc_2_anim.clip = cs_flashback_visc_2_laughanim;
                cs_flashback_visc_2_anim[cs_flashback_visc_2_lookanim.name].wrapMode = WrapMode.PingPong;
                cs_flashback_visc_2_anim.CrossFade(cs_flashback_visc_2_laughanim.name);
            }
        }
    }

    void CS_Flashback_Visc_ChangeAnim()
    {
        cs_flashback_visc_2_laughing = true;
    }

    // Change scene from presentation mode, to the desk
    void CS_Flashback_Scene_Change()
    {
        // Scene 1 hands the screen back to the main camera by dropping the render texture and
        // hiding the assist image and camera.
        cs_flashback_scene = 1;

        // Switch the rendertexture of the main camera back to main
        cs_flashback_mainCam.targetTexture = null;
        cs_flashback_mainCam.depth = -1;
        cs_flashback_assistRenderImage.gameObject.SetActive(false);
        cs_flashback_assistCam.gameObject.SetActive(false);

        // Music Cut-n-Change
        mus.Stop();
        mus.clip = cs_flashback_track2;
        mus.Play();

        amb_interior.Play();

        // Light Change
        cs_flashback_shot_light.transform.rotation = Quaternion.identity;
        cs_flashback_shot_light.color = Color.white;

        // Move Viscount
        cs_flashback_visc_moving = true;
        cs_flashback_visc_aud.PlayDelayed(0.2f);

        // A fresh light pulse comes 0.1 s into the new scene, and the first three lab voices start
        // 3.75 s in.
        Invoke("CS_Flashback_Light_Trigger", 0.1f);
        Invoke("CS_Flashback_Labguy_Voice1", 3.75f);
    }

    void CS_Flashback_Labguy_Voice1()
    {
        cs_flashback_labguy_1_aud.Play();
        cs_flashback_labguy_2_aud.Play();
        cs_flashback_labguy_3_aud.Play();
    }

    // Change scene from Holiday special to the laboratory
    void CS_Flashback_Scene_Change2()
    {
        // Scene 2 stops the interior ambience and switches music to the third track. It then
        // starts the factory ambience, the pin and second viscount animations and the second
        // viscount's walk; its voice waits 3 s and the moving props appear after 5 s.
        amb_interior.Stop();
        cs_flashback_scene = 2;

        mus.Stop();
        mus.clip = cs_flashback_track3;
        mus.Play();

        amb_factory.Play();

        cs_flashback_pin_anim.Play();
        cs_flashback_visc_2_anim.Play();
        cs_flashback_visc_2_aud.PlayDelayed(3f);
        cs_flashback_visc_2_moving = true;
        cs_flashback_labguy_4_aud.PlayDelayed(0.15f);

        Invoke("CS_Flashback_Trigger_Props", 5f);
    }

    void CS_Flashback_Trigger_Props()
    {
        cs_flashback_moving_props.SetActive(true);
    }

    void CS_Flashback_Light_Trigger()
    {
        cs_flashback_shot_light.intensity = 1f;
        cs_flashback_fizzle = true;
    }

    void CS_Flashback_Flash_Trigger()
    {
        cs_flashback_flashing = true;

        // Storm thunder plays only for flashes that happen after the first scene change.
        if (cs_flashback_scene >= 1)
        {
            cs_flashback_aud_storm.Play();
        }
    }

    void VideoDelay()
    {
        cs_flashback_delay_done = true;
        // Seeks to the tracked elapsed time, clamped to the clip length, hides
        // cs_flashback_vid_assist and resumes playback; setting delay_done stops the time tracking
        // in Update.
        cs_flashback_video.time = Mathf.Clamp(cs_flashback_delay_timer, 0f, (float)cs_flashback_video.clip.length);
        cs_flashback_vid_assist.SetActive(false);
        cs_flashback_video.Play();
    }

    // Toggle pause on everything attached
    public void Toggle_Pause(bool pause)
    {
        // Pause
        if (pause)
        {
            aud.Pause();
            mus.Pause();
            // Which extra sources pause depends on cs_flashback_scene; in scene 0 only the voice
            // and music tracks are paused.
            if (cs_flashback_scene == 1)
            {
                amb_interior.Pause();
                cs_flashback_visc_aud.Pause();
            }
            else if (cs_flashback_scene == 2)
            {
                amb_factory.Pause();
                cs_flashback_visc_2_aud.Pause();
            }
        }
        // Unpause
        else
        {
            aud.UnPause();
            mus.UnPause();
            if (cs_flashback_scene == 1)
            {
                amb_interior.UnPause();
                cs_flashback_visc_aud.UnPause();
            }
            else if (cs_flashback_scene == 2)
            {
                amb_factory.UnPause();
                cs_flashback_visc_2_aud.UnPause();
            }
        }
    }

    public void End_Cutscene()
    {
        // Clearing cs_active stops the Update countdown from calling this again.
        cs_active = false;

        // Find the game_manager
        if (GameObject.Find("gamemode_manager"))
        {
            gamemodes mode_man = GameObject.Find("gamemode_manager").GetComponent<gamemodes>();
            mode_man.ForceQuit();
        }
    }
}
