/*
 * Runs a sleeping penguin hazard. WakeUp starts a timed Invoke chain: StartSpin after 1 s,
 * UnwindSpin at 10 s and StopSpin at 17.5 s into the spin, then GoToBed 1 s later. Meanwhile
 * Update moves the penguin on an orbit around start_pos that widens, circles, then shrinks. Reset
 * cancels every pending step and puts it back to sleep.
 */
using System;
using UnityEngine;
using UnityEngine.Rendering;

public class penguin_script : MonoBehaviour {
	public GameObject idle_model1;
	public GameObject idle_model2;
	public GameObject spin_model;
	public bool wokenUp;
	public CapsuleCollider col;
	public AudioSource audio;
	public AudioClip wakeupSnd;
	public AudioClip spinSnd;
	public AudioClip sleepSnd;
	public AudioClip stopSnd;
	public MeshRenderer eyesRend;
	public Texture eyesOpen, eyesClosed;
	public bool spinning;
	Vector3 start_pos = new Vector3(17f, -3f, -17f);
	Vector3 pos_left = new Vector3(7f, -3f, -17f);
	Vector3 pos_right = new Vector3(27f, -3f, -17f);
	int spinMode;
	float reach_rot;
	float reach;
	int dir_mod = 1;
	// Use this for initialization
	public void Start () {
		audio.volume = (0.25f) * options_manager.masterVolume * options_manager.sfxVolume;
		spin_model.SetActive(false);
		idle_model1.SetActive(true);
		idle_model2.SetActive(true);
		col.enabled = true;
		transform.position = start_pos;
		wokenUp = false;
		spinning = false;
		spinMode = 0;
		reach = 0;
		reach_rot = 0;
		// Gives this renderer its own material copy, so that swapping the eye texture changes only
		// the copy.
		eyesRend.material = new Material(eyesRend.material);
		eyesRend.material.mainTexture = eyesClosed;
	}
	
	/// <summary>
	/// mode true keeps the current position; false moves the penguin back to start_pos.
	/// </summary>
	public void Reset(bool mode)
	{
		spin_model.SetActive(false);
		idle_model1.SetActive(true);
		idle_model2.SetActive(true);
		col.enabled = true;
		if(!mode)transform.position = start_pos;
		wokenUp = false;
		spinning = false;
		spinMode = 0;
		reach = 0;
		reach_rot = 0;
		transform.rotation = Quaternion.Euler(0, 0, 0);
		CancelInvoke("StartSpin");
		CancelInvoke("StopSpin");
		CancelInvoke("UnwindSpin");
		CancelInvoke("GoToBed");
		audio.clip = sleepSnd;
		audio.loop = true;
		audio.Play();
		eyesRend.material.mainTexture = eyesClosed;
	}
	
	public void WakeUp()
	{
		wokenUp = true;
		audio.clip = wakeupSnd;
		audio.loop = false;
		audio.Play();
		Invoke("StartSpin", 1f);
		// Range(0,2) yields 0 or 1, so the spin and orbit direction is a coin flip.
		if(UnityEngine.Random.Range(0,2) == 1){
			dir_mod = -1;
		}else{
			dir_mod = 1;
		}
		eyesRend.material.mainTexture = eyesOpen;
	}
	
	void StartSpin()
	{
		spin_model.SetActive(true);
		idle_model1.SetActive(false);
		idle_model2.SetActive(false);
		audio.clip = spinSnd;
		audio.loop = true;
		audio.Play();
		Invoke("StopSpin", 17.5f);
		Invoke("UnwindSpin", 10f);
		spinning = true;
	}
	
	void StopSpin()
	{
		transform.rotation = Quaternion.Euler(0, 0, 0);
		spin_model.SetActive(false);
		idle_model1.SetActive(true);
		idle_model2.SetActive(true);
		audio.clip = stopSnd;
		audio.loop = false;
		audio.Play();
		Invoke("GoToBed", 1f);
		spinning = false;
		reach = 0;
		reach_rot = 0;
		spinMode = 0;
	}
	
	void GoToBed()
	{
		transform.position = start_pos;
		wokenUp = false;
		audio.clip = sleepSnd;
		audio.loop = true;
		audio.Play();
		eyesRend.material.mainTexture = eyesClosed;
	}
	
	void UnwindSpin()
	{
		spinMode = 2;
	}
	
	void Update () {
		if(spinning && Time.timeScale != 0)
		{
			// Spins at 720 degrees per second, scaled by deltaTime, while the orbit steps below
			// are fixed per frame.
			transform.rotation = Quaternion.Euler(transform.rotation.eulerAngles.x, transform.rotation.eulerAngles.y - (dir_mod*720f)*Time.deltaTime, transform.rotation.eulerAngles.z);
			Vector3 targetPos = start_pos;
			// Offsets start_pos by reach units, rotated reach_rot radians about the up axis.
			Vector3 rot = Quaternion.AngleAxis(reach_rot * Mathf.Rad2Deg, Vector3.up) * new Vector3(-reach,0,0);
			targetPos = start_pos + rot;
			transform.position = targetPos;
			if(spinMode == 0)
			{
				// Reach grows 0.025 per frame, so 10 units takes 400 frames, about 6.7 s at 60
				// fps. Unwinding from the 10 s mark takes just as long, so at that rate the
				// penguin is back at start_pos near 16.7 s, before StopSpin at 17.5 s.
				reach += 0.025f;
				reach_rot += (dir_mod*0.04f);
				if(reach >= 10)
				{
					reach = 10f;
					spinMode = 1;
				}
			}else if(spinMode == 1)
			{
				reach_rot += (dir_mod*0.04f);
			}else if(spinMode == 2)
			{
				reach -= 0.025f;
				reach_rot += (dir_mod*0.04f);
				if(reach <= 0)
				{
					reach = 0;
					reach_rot = 0;
					// Mode 3 stops changing reach and reach_rot, so the penguin spins in place at
					// start_pos until StopSpin runs.
					spinMode = 3;
				}
			}
		}
	}
}
