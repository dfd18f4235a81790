/*
 * Moves the cutscene camera through a table of poses, one row per cutscene_id and one column per
 * pose. Awake puts the camera on pose 0 and sets mode to 1. Each Update then eases toward pose
 * mode while cs_timer runs, snaps to it, turns main_light, reloads the timer and advances mode.
 * ModeChange and the end of Update drive depth of field for modes 10, 11 and 13 of cutscene 0.
 */
using UnityEngine;

public class cutscene_camera : MonoBehaviour
{
    public int cutscene_id;
    public GameObject pause_object;
    public cutscene_manager manager;

    /// <summary>
    /// Every per-pose table is read with the same mode index, so each row must hold the same number
    /// of poses, 16 here.
    /// </summary>
    public int mode; private Vector3[,] cam_pos = new Vector3[,]
    {
        // Cutscene 0:
        {
            new Vector3(-45f, 10.1f, -18.9f), // Camera intro position // 0
            new Vector3(-46f, 8.33f, -20.93f), // Camera downward position // 1
            new Vector3(-49f, 3.89f, -21.07f), // Camera downward position // 2
            new Vector3(-49.75f, 3.34f, -21.65f), // Camera downward position // 3

            new Vector3(2180f, 6.2f, -17f), // Camera flashback position 1 // 4
            new Vector3(2180f, 9.08f, -23.56f), // Cam Position 2 // 5
            new Vector3(2180f, 9.08f, -23.56f), // Cam Position 2 // 6
            new Vector3(2182f, 6f, -24.5f), // Cam Position 3 // 7
            new Vector3(2182f, 6f, -24.5f), // Cam Position 3 // 8

            new Vector3(41f, 1.3f, -1673.25f), // Flashback 2 // 9
            new Vector3(41f, 1.3f, -1673.25f), // Flashback 2 // 10
            new Vector3(41f, 1.3f, -1673.25f), // Flashback 2 // 11
            new Vector3(26.5f, 3f, -1653f), // Flashback 2 // 12
            new Vector3(26.5f, 3f, -1653f), // Flashback 2 // 13
            new Vector3(17f, 5f, -1660f), // Flashback 2 // 14
            new Vector3(17f, 3f, -1646.05f)
        }
    };

    private Vector3[,] cam_rot = new Vector3[,]
    {
        // Cutscene 0:
        {
            new Vector3(45f, -115f, 0f), // Intro rotation // 0
            new Vector3(45f, -115f, 0f), // Intro rotation // 1
            new Vector3(30f, -128f, 0f), // Downward facing // 2
            new Vector3(30f, -128f, 0f), // Downward facing // 3
            new Vector3(30f, 0f, 0f), // Flashback 1 rotation // 4
            new Vector3(30f, 0f, 0f), // Flashback 1 rotation // 5
            new Vector3(30f, 0f, 0f), // Flashback 1 rotation // 6
            new Vector3(15f, -45f, 0f), // Flashback 1 rotation // 7
            new Vector3(15f, -45f, 0f), // Flashback 1 rotation // 8
            new Vector3(0f, -25f, 0f), // Flashback 2 rotation // 9
            new Vector3(0f, -25f, 0f), // Flashback 2 rotation // 10
            new Vector3(0f, -25f, 0f), // Flashback 2 rotation // 11
            new Vector3(5f, -90f, 0f), // Flashback 2 rotation // 12
            new Vector3(5f, -90f, 0f), // Flashback 2 rotation // 13
            new Vector3(15f, 0f, 0f), // Flashback 2 rotation // 14
            new Vector3(15f, 0f, 0f)
        }
    };

    /// <summary>
    /// cam_step[i] is how long the leg toward pose i + 1 lasts, because the timer is reloaded
    /// before mode is incremented; a 0 turns the next pose into a cut.
    /// </summary>
    private float[,] cam_step = new float[,]
    {
        // Cutscene 0
        { 5f, 2f, 4.5f, 0f, 3f, 2f, 2f, 1f, 0f, 4.5f, 1f, 4f, 3f, 3f, 4f, 4f }
    };

    /// <summary>
    /// Units per second for MoveTowards; whatever distance is left when the timer ends is snapped.
    /// Pose 1 gets 0.5 for 5 s, so the camera drifts 2.5 of about 2.87 units and jumps the rest.
    /// </summary>
    private float[,] cam_speed = new float[,]
    {
        // Cutscene 0
        { 0f, 0.5f, 5f, 1f, 0f, 4f, 0f, 3f, 1f, 0f, 0f, 0f, 10f, 0f, 6f, 6f }
    };

    private float[,] cam_rot_speed = new float[,]
    {
        // Cutscene 0
        { 0f, 0f, 3f, 0f, 0f, 0f, 3f, 3f, 0f, 0f, 0f, 0f, 1f, 0f, 2f, 2f },
    };

    public float cs_timer;

    public Transform main_light;
    public Vector3[,] light_rot = new Vector3[,]
    {
        // Cutscene 0
        {
            new Vector3 (45f, -120f, 0f), new Vector3(45f, -120f, 0f), new Vector3(45f, -120f, 0f), new Vector3(45f, -120f, 0f),
            new Vector3 (45f, -45f, 0f), new Vector3(45f, -45f, 0f), new Vector3(45f, -45f, 0f), new Vector3(45f, -45f, 0f), new Vector3(45f, -45f, 0f),
            new Vector3 (45f, 0f, 0f), new Vector3(45f, 0f, 0f), new Vector3(45f, 0f, 0f), new Vector3(45f, 0f, 0f), new Vector3(45f, 0f, 0f), new Vector3(45f, 0f, 0f), new Vector3(45f, 0f, 0f)
        }
    };

    public UnityStandardAssets.ImageEffects.DepthOfField dof;

    void Awake () 
    {
        mode = 1;
        this.transform.position = cam_pos[cutscene_id, 0];
        this.transform.rotation = Quaternion.Euler(cam_rot[cutscene_id, 0]);
        cs_timer = cam_step[cutscene_id, 0];

        // Cutscene 0
        if (cutscene_id == 0)
        {

        }
    }
	

	void Update ()
    {
	    if (mode > 0 && Time.timeScale > 0)
        {
            // A leg loaded with 0 never enters here, so the division below never sees a zero step.
            if (cs_timer > 0)
            {
                // Camera Movement
                this.transform.position = Vector3.MoveTowards(this.transform.position, cam_pos[cutscene_id, mode], Time.deltaTime * cam_speed[cutscene_id, mode]);

                // Camera Angling
                float tilt_slow;
                // Fraction of the leg elapsed; it reads cam_step[mode - 1] because that is the
                // value the timer was loaded with.
                tilt_slow = (cam_step[cutscene_id, (mode - 1)] - cs_timer) / cam_step[cutscene_id, (mode - 1)];
                // The fourth power keeps the turn slow early: halfway through a 5 s leg it is
                // 0.0625. Slerp restarts from the current rotation each frame, so the easing
                // compounds.
                tilt_slow = Mathf.Pow(tilt_slow, 4);
                this.transform.rotation = Quaternion.Slerp(this.transform.rotation, Quaternion.Euler(cam_rot[cutscene_id, mode]), tilt_slow);

                cs_timer -= Time.deltaTime;
            }
            else
            {
                this.transform.position = cam_pos[cutscene_id, mode];
                this.transform.rotation = Quaternion.Euler(cam_rot[cutscene_id, mode]);
                main_light.rotation = Quaternion.Euler(light_rot[cutscene_id, mode]);
                cs_timer = cam_step[cutscene_id, mode];

                // Scene jump ahead
                if (mode < (cam_pos.Length - 1))
                {
                    // Length counts every element of the 2D array, so with one row of 16 poses
                    // mode stops at 15, and this branch then re-snaps to pose 15 every 4 s.
                    mode++;
                    ModeChange();
                }
            }
        }

        // Pause Check
        if (Input.GetButtonDown("pause1"))
        {
            // The press only activates the pause object; nothing here closes it.
            if (!pause_object.activeSelf)
            {
                pause_object.SetActive(true);
            }
        }

        // Cutscene 0: Holiday Special
        if (cutscene_id == 0)
        {
            // Jail Dof Increase
            if (mode == 10 && cs_timer < 0.5f && dof.focalLength < 12.5f)
            {
                // In the last 0.5 s of the leg to pose 10, focal length climbs 40 per second, so
                // from 2.5 it reaches the 12.5 cap in 0.25 s.
                dof.focalLength = Mathf.Clamp(dof.focalLength + 40f * Time.deltaTime, 2.5f, 12.5f);
            }
            // Decrease the aperture
            if (mode == 13 && dof.aperture > 0f)
            {
                dof.aperture = Mathf.Clamp(dof.aperture - 12f * Time.deltaTime, 0f, 12f);
            }
        }
    }

    // Change Camera Mode
    void ModeChange()
    {
        // Cutscene 0: Holiday Special
        if (cutscene_id == 0)
        {
            // Start Enabling the DOF
            if (mode == 10)
            {
                // Enabled as mode reaches 10, before Update starts ramping focal length.
                dof.enabled = true;
            }
            // Reset the focal length
            else if (mode == 11)
            {
                dof.focalLength = 12.5f;
            }
        }
    }
}
