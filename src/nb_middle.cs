/*
 * Drives a rotating ball launcher that either spins ever faster or, in crystal mode, sways back
 * and forth inside an angle window aimed at one player's side. Start reads the adventure and
 * modifier settings that choose the mode. Enabling the object picks the window and schedules the
 * first shot, then ShootBall keeps rescheduling itself. Disabling it cancels shooting and restores
 * the starting speed and rotation.
 */
using System.Collections.Generic; //For using Lists
using UnityEngine;
using UnityEngine.UI;

public class nb_middle : MonoBehaviour {
    
    public GameObject manager;
    private gamemodes gm_manager;
    private round_manager_balls rnd_manager;
    private Quaternion start_rot;
    public AudioClip shoot_ball_snd;

    /// <summary>
    /// Update maps this value to a yaw window: 1 is 145 to 215 degrees and 3 is 235 to 305. Any
    /// other value keeps the left window.
    /// </summary>
    private int targ = 1; //left = 1, right = 2
    public bool crystal;
    public bool crystal_coop;
    public bool isRandom;

    public float speed = 0.1f;

	// Use this for initialization
	void Start () {
        start_rot = transform.rotation;
        GameObject gmObject = GameObject.Find("gamemode_manager");
        // If no gamemode_manager exists, the crystal and random flags keep whatever the inspector
        // set.
        gm_manager = gmObject ? gmObject.GetComponent<gamemodes>() : null;
        rnd_manager = GameObject.Find("round_manager_balls").GetComponent<round_manager_balls>();
        if (gm_manager)
        {
            if (gm_manager.advActive)
            {
                if (gm_manager.advItemType == 2)
                {
                    crystal = true;
                    if (gm_manager.isTeamBattle)
                    {
                        //just for nitro mode 
                        crystal_coop = true;
                    }
                }
            }

            //midnight bombers ball shoot
            if (gm_manager.isModBattle)
            {
                for (int i = 0; i < gm_manager.modifiers.Length; i++)
                {
                    if (gm_manager.modifiers[i] == "AGGRO N.GIN")
                    {
                        isRandom = true;
                        crystal = true;
                        break;
                    }
                }
            }
        }
        GetComponent<AudioSource>().volume = 0.5f * options_manager.sfxVolume * options_manager.masterVolume;

    }
	
    void OnEnable()
    {
        // The first shot comes 4 to 5.5 seconds after enabling.
        Invoke("ShootBall", 4f + Random.Range(0, 1.5f));

        if (crystal)
        {
            if (isRandom)
            {
                List<int> valid = new List<int>();
                // Player slots are counted from 1. With players = 3 and slot 2 empty, valid is {1,
                // 3}.
                for (int i = 1; i < rnd_manager.players + 1; i++)
                {
                    if (rnd_manager.playerObjects[i])
                    {
                        valid.Add(i);
                    }
                }

                targ = valid[Random.Range(0, valid.Count)];
            }
            else 
            {
                // Without random aiming the crystal launcher aims left, and co-op splits evenly
                // between left and right.
                targ = 1;
                if (crystal_coop)
                {
                    if (Random.Range(0, 2) == 0)
                    {
                        targ = 1;
                    }
                    else
                    {
                        targ = 2;
                    }
                }
            }
        }
    }

    void OnDisable()
    {
        CancelInvoke("ShootBall");
        // Resetting here makes the next enable start from the base speed and the original facing.
        speed = 0.1f;
        transform.rotation = start_rot;
    }

    void ShootBall()
    {
        manager.GetComponent<round_manager_balls>().SpawnBall(4);

        // Each shot schedules the next 0.75 seconds later, so firing continues until OnDisable
        // cancels it.
        Invoke("ShootBall", 0.75f);
        GetComponent<AudioSource>().clip = shoot_ball_snd;
        GetComponent<AudioSource>().Play();
    }

    // Update is called once per frame
    void Update () {

        // speed is used as degrees per frame, not scaled by time, so without this check the
        // launcher would keep turning while the game is paused.
        if (Time.timeScale == 0f)
        {
            return;
        }

        float speed_set = 0.1f;
        if (!crystal)
        {
            // Speed grows by 3 per second until it passes 10, so from 0.1 it reaches its top in
            // about 3.3 seconds.
            if(speed < 10f)
            {
                speed = speed + (3f * Time.deltaTime);
            }
        }
        else
        {
            float min = 145f;
            float max = 215f;

            if (targ == 1)
            {
                //left
                min = 145f;
                max = 215f;
            }
            else if (targ == 2)
            {
                //chars 8 to 11
                if(rnd_manager.players < 3)
                {
                    //right
                    min = -75f;
                    // The right window runs from -75 to 5.
                    max = 5f;
                }
                else
                {
                    //topright
                    min = 35f;
                    // The top right window runs from 35 to 105.
                    max = 105f;
                }
            }
            else if (targ == 3)
            {
                //chars 8 to 11
                min = 235f;
                max = 305f;
            }
            else if (targ == 4)
            {
                //chars 8 to 11
                //right
                min = -75f;
                max = 5f;
            }

            // Past max, speed is made negative so the launcher turns back, and below min it is
            // made positive again. The magnitude keeps growing by 1.2 per second either way.
            // speed_set is always that positive magnitude, since RotateTowards needs a
            // non-negative step.
            if(transform.rotation.eulerAngles.y > max)
            {
                //reverse already
                speed = speed - (1.2f * Time.deltaTime);
                if(speed > 0f)
                {
                    speed = -speed;
                }
                speed_set = -speed;
            }
            else if (transform.rotation.eulerAngles.y < min)
            {
                //default
                speed = speed + (1.2f * Time.deltaTime);
                if (speed < 0f)
                {
                    speed = -speed;
                }
                speed_set = speed;
            }
            else if(speed < 0f)
            {
                //below zero
                speed = speed - (1.2f * Time.deltaTime);
                speed_set = -speed;
            }
            else
            {
                //not reversed yet
                speed = speed + (1.2f * Time.deltaTime);
                speed_set = speed;
            }
        }

        // The target lies speed degrees from the current yaw, and its sign gives the direction of
        // turn.
        Quaternion targ_rot = Quaternion.Euler(0f, transform.rotation.eulerAngles.y + speed, 0f);
        if (!crystal)
        {
            transform.rotation = Quaternion.RotateTowards(transform.rotation, targ_rot, speed);
        }
        else
        {
            transform.rotation = Quaternion.RotateTowards(transform.rotation, targ_rot, speed_set);
        }
    }
}
