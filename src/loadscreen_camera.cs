/*
 * Moves the loading-screen camera between preset positions as a small state machine driven by
 * mode. The public methods only set mode, and each Update moves toward the matching target. On
 * arrival, Update calls into tut_man, LoadingScreenManager or arc_manager and switches to a mode
 * with no branch, which stops further movement. In arcade layouts, the arc_bottom and arc_top UI
 * strips slide to fixed anchored positions alongside the camera.
 */
using UnityEngine;

public class loadscreen_camera : MonoBehaviour {
	public Vector3 cam_pos_main;
	public Vector3 cam_pos_left;
	public Vector3 cam_pos_right;
	public Vector3 cam_pos_tut_page1;
	public Vector3 cam_pos_top;
	public int mode;
	public Transform altCam;
	public tutorial_manager tut_man;
	public bool ignore_time;
	/// <summary>
	/// Camera units per second: 2500 normally, or 1000 in arcade, so a 5000-unit move takes 2 s or
	/// 5 s.
	/// </summary>
	float speed = 2500f;
	public bool isArcade;
	public bool frame_wait;
	public RectTransform arc_bottom;
	public RectTransform arc_top;
	
	void Start () {
		transform.position = cam_pos_left;
		// Scales the clip's set volume by the music and master volume options.
		GetComponent<AudioSource>().volume = GetComponent<AudioSource>().volume*options_manager.musicVolume*options_manager.masterVolume;
		if(isArcade) {
			speed = 1000f;
		}
	}
	
	void Update () {
		if(mode == 1) {
			transform.position = Vector3.MoveTowards(transform.position, cam_pos_main, speed * Time.deltaTime);
			if (!isArcade) {
				altCam.transform.position = Vector3.MoveTowards(altCam.transform.position, cam_pos_main, speed * Time.deltaTime);
			}
			else {
				arc_bottom.anchoredPosition3D = Vector3.MoveTowards(arc_bottom.anchoredPosition3D, Vector3.zero, 2500 * Time.deltaTime);
				arc_top.anchoredPosition3D = Vector3.MoveTowards(arc_top.anchoredPosition3D, Vector3.zero, 2500 * Time.deltaTime);
			}
			// On arrival, the arcade strips are snapped to zero, tut_man is deactivated, and
			// Load_Starter runs outside arcade.
			if(transform.position == cam_pos_main) {
				if(!isArcade) {
					tut_man.GeneratePage();
				}
				tut_man.isActive = false;
				
				if(!isArcade) {
					GameObject meh = GameObject.Find("loading_manager");
					meh.GetComponent<LoadingScreenManager>().Load_Starter();
				}
				if(isArcade) {
					arc_bottom.anchoredPosition3D = Vector3.zero;
					arc_top.anchoredPosition3D = Vector3.zero;
				}
				// Mode 0 matches no branch, so the camera rests at cam_pos_main.
				mode = 0;
			}
		}
		
		else if (mode == 2) {
			if(ignore_time) {
				// With ignore_time, the step is a fixed 35 units per frame, so movement continues
				// even when Time.deltaTime is zero.
				transform.position = Vector3.MoveTowards(transform.position, cam_pos_right, 35f);
			}
			else {
				transform.position = Vector3.MoveTowards(transform.position, cam_pos_right, speed * Time.deltaTime);
			}
			
			if(isArcade) {
				arc_bottom.anchoredPosition3D = Vector3.MoveTowards(arc_bottom.anchoredPosition3D, new Vector3(0,-200,0), 2500 * Time.deltaTime);
				arc_top.anchoredPosition3D = Vector3.MoveTowards(arc_top.anchoredPosition3D, new Vector3(0,210,0), 2500 * Time.deltaTime);
			}
			
			if(transform.position == cam_pos_right) {
				if(isArcade) {
					arc_bottom.anchoredPosition3D = new Vector3(0,-200,0);
					arc_top.anchoredPosition3D = new Vector3(0,210,0);
				}
				transform.position = cam_pos_right;
				// The first frame at cam_pos_right only sets frame_wait; loading is triggered on
				// the following frame.
				if(!frame_wait) {
					frame_wait = true;
					return;
				}
				else {
					frame_wait = false;
				}
				
				GameObject meh = GameObject.Find("arcade_manager");
				if(meh) {
					// arcade_manager is optional; PreEnterLevel runs before Load_Finisher only if
					// it exists.
					meh.GetComponent<arc_manager>().PreEnterLevel();
				}
				
				meh = GameObject.Find("loading_manager");
				meh.GetComponent<LoadingScreenManager>().Load_Finisher();
				
				// Mode 5 has no branch, so Update does nothing from now on.
				mode = 5;
			}
		}
		
		else if (mode == 3) {
			if(ignore_time) {
				transform.position = Vector3.MoveTowards(transform.position, cam_pos_tut_page1, 35f);
			}
			else {
				transform.position = Vector3.MoveTowards(transform.position, cam_pos_tut_page1, speed * Time.deltaTime);
			}
			
			if(isArcade) {
				arc_bottom.anchoredPosition3D = Vector3.MoveTowards(arc_bottom.anchoredPosition3D, new Vector3(0,325,0), 2500 * Time.deltaTime);
				arc_top.anchoredPosition3D = Vector3.MoveTowards(arc_top.anchoredPosition3D, new Vector3(0,210,0), 2500 * Time.deltaTime);
			}
	
			if(transform.position == cam_pos_tut_page1) {
				if(isArcade) {
					arc_bottom.anchoredPosition3D = new Vector3(0,325,0);
					arc_top.anchoredPosition3D = new Vector3(0,210,0);
				}
				
				tut_man.isActive = true;
				// Enables the tutorial once the page position is reached; mode 4 then idles.
				mode = 4;
			}
		}
		
		else if (mode == 6) {
			if(ignore_time) {
				transform.position = Vector3.MoveTowards(transform.position, cam_pos_top, 35f);
			}
			else {
				transform.position = Vector3.MoveTowards(transform.position, cam_pos_top, speed * Time.deltaTime);
			}
			
			if(isArcade) {
				arc_bottom.anchoredPosition3D = Vector3.MoveTowards(arc_bottom.anchoredPosition3D, new Vector3(0,-185,0), 2500 * Time.deltaTime);
				arc_top.anchoredPosition3D = Vector3.MoveTowards(arc_top.anchoredPosition3D, new Vector3(0,210,0), 2500 * Time.deltaTime);
			}
	
			// Mode 6 never changes mode, so it keeps re-snapping to cam_pos_top every frame.
			if(transform.position == cam_pos_top) {
				if(isArcade) {
					arc_bottom.anchoredPosition3D = new Vector3(0,-185,0);
					arc_top.anchoredPosition3D = Vector3.MoveTowards(arc_top.anchoredPosition3D, new Vector3(0,210,0), 2500 * Time.deltaTime);
				}
				transform.position = cam_pos_top;
			}
		}
	}
	
	public void Start_To_Mid (float time) {
		mode = 1;
	}
	public void Start_To_End () {
		mode = 2;
	}
	public void Mid_To_Tut () {
		mode = 3;
	}
	public void To_Top () {
		mode = 6;
	}
	public void Pause_To_Tut () {
		// The page is generated and tut_man cleared here; mode 3 turns it back on when the camera
		// arrives. ignore_time stays set from this point, so later moves use the fixed 35-unit
		// step.
		ignore_time = true;
		tut_man.extendTut = true;
		tut_man.GeneratePage();
		tut_man.isActive = false;
		mode = 3;
	}
}
