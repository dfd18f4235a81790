/*
 * Plays a timed intro before the main menu. Awake starts the "presents" announcement and schedules
 * ActState2 and the title announcement for 3.5 seconds later; while state is 1, Update steps mode
 * through the text animations on a timer. ActState2 swaps the texts for the logo and schedules the
 * music, the skybox and Finisher. Finisher hides everything, sets state 3 and calls
 * menu_manager.Remote_Starter. Pressing Jump1 skips ahead one stage.
 */
using UnityEngine;
using UnityEngine.UI;

public class intro_handling : MonoBehaviour {
	public GameObject intro_logo;
	public menu_announcer announcer;
	public menu_manager menu_manager;
	
	/// <summary>
	/// 1 is the text intro, 2 shows the logo, and 3 means finished; input and animation act only in
	/// states 1 and 2.
	/// </summary>
	int state = 1;
	public RectTransform txt_team;
	public RectTransform txt_ntro;
	public RectTransform txt_pres;
	public Text txt_team_t;
	public Text txt_ntro_t;
	public Outline txt_team_o;
	public Outline txt_ntro_o;
	/// <summary>
	/// Index of the current text animation step during state 1, advanced each time timer runs out.
	/// </summary>
	int mode = 0;
	float timer;

	public GameObject skybox;
	public music_main_menu music_manager;

	// Use this for initialization
	void Start () { //Gets called early so it can't find script bound objects
		mode = 0;
		
	}

	void Awake () {
		announcer.Sound_Presents();
		skybox.SetActive(false);
		state = 1;
		mode = 0;
		timer = 1f;
		// Both calls share a delay, so the title line is heard as the logo appears.
		Invoke("ActState2",3.5f);
		Invoke("AnnouncerTitle",3.5f);
	}

	void ActState2(){
		intro_logo.SetActive(true);
		txt_team.gameObject.SetActive(false);
		txt_ntro.gameObject.SetActive(false);
		txt_pres.gameObject.SetActive(false);
		state = 2;
		// These delays count from ActState2: music at 3 seconds, skybox at 3.12 and Finisher at
		// 3.5.
		Invoke("MusicStart",3f);
		Invoke("Finisher",3.5f);
		Invoke("SkyBox_Enable",3.12f);
	}
	void AnnouncerTitle(){
		announcer.Sound_Title();
		}
	void MusicStart(){
		music_manager.intro_override = true;
		}

	void SkyBox_Enable(){
		skybox.SetActive(true);
		}
	
	void Finisher(){
		txt_team.gameObject.SetActive(false);
		txt_ntro.gameObject.SetActive(false);
		txt_pres.gameObject.SetActive(false);
		intro_logo.SetActive(false);
		state = 3;
		menu_manager.Remote_Starter();
		}

	// Update is called once per frame
	void Update () {
	if(Input.GetButtonDown("Jump1")){
		if(state == 1){
			// Only ActState2 is cancelled, so AnnouncerTitle still plays 3.5 seconds after Awake.
			CancelInvoke("ActState2");
			ActState2();
		}else if(state == 2){
			// Finisher sets state 3, so later presses do nothing; the MusicStart invoke stays
			// scheduled and sets the same flag again.
			CancelInvoke("Finisher");
			CancelInvoke("SkyBox_Enable");
			SkyBox_Enable();
			Finisher();
			MusicStart();
		}
	}
		
		if(state == 1){
			// Steps fire after 1, 0.5, 1, 0.2 and 0.3 seconds. Once the last timer expires, mode
			// becomes 5, which matches no branch, and timer stays at or below 0, so the sequence
			// stops there.
			if(timer > 0){
				timer -= Time.deltaTime;
				if(timer <= 0){
					mode += 1;
					if(mode == 1){
						// Each step snaps the previous target exactly, so the next movement starts
						// from a known position.
						txt_team.anchoredPosition3D = new Vector3(-105, 0, 0);
						timer = 0.50f;
					}else if(mode == 2){
						txt_ntro.anchoredPosition3D = new Vector3(105, 0, 0);
						timer = 1f;
					}else if(mode == 3){
						txt_pres.anchoredPosition3D = new Vector3(0, -75, 0);
						timer = 0.20f;
					}else if(mode == 4){
						timer = 0.30f;
					}
				}
			}
			if(mode == 0){
				// Lerping by a time-scaled fraction covers part of the remaining distance each
				// frame, so the text eases in; alpha rises by 1.5 per second.
				txt_team.anchoredPosition3D = Vector3.Lerp(txt_team.anchoredPosition3D, new Vector3(-105, 0, 0), Time.deltaTime * 5f);
				txt_team_t.color = new Color(txt_team_t.color.r,txt_team_t.color.g,txt_team_t.color.b, txt_team_t.color.a + 1.5f*Time.deltaTime);
			}else if(mode == 1){
				txt_ntro.anchoredPosition3D = Vector3.Lerp(txt_ntro.anchoredPosition3D, new Vector3(105, 0, 0), Time.deltaTime * 15f);
				txt_ntro_t.color = new Color(txt_ntro_t.color.r,txt_ntro_t.color.g,txt_ntro_t.color.b, txt_ntro_t.color.a + 3f*Time.deltaTime);
			}else if(mode == 2){
				txt_ntro.anchoredPosition3D = Vector3.Lerp(txt_ntro.anchoredPosition3D, new Vector3(txt_ntro.anchoredPosition3D.x, 25, 0), Time.deltaTime * 5f);
				txt_team.anchoredPosition3D = Vector3.Lerp(txt_team.anchoredPosition3D, new Vector3(txt_team.anchoredPosition3D.x, 25, 0), Time.deltaTime * 5f);
				txt_pres.anchoredPosition3D = Vector3.Lerp(txt_pres.anchoredPosition3D, new Vector3(0, -75, 0), Time.deltaTime * 5f);
			}else if(mode == 3){
				txt_ntro.anchoredPosition3D = Vector3.Lerp(txt_ntro.anchoredPosition3D, new Vector3(txt_ntro.anchoredPosition3D.x, -20, 0), Time.deltaTime * 3f);
				txt_team.anchoredPosition3D = Vector3.Lerp(txt_team.anchoredPosition3D, new Vector3(txt_team.anchoredPosition3D.x, -20, 0), Time.deltaTime * 3f);
				txt_pres.anchoredPosition3D = Vector3.Lerp(txt_pres.anchoredPosition3D, new Vector3(txt_pres.anchoredPosition3D.x, -120, 0), Time.deltaTime * 3f);
			}else if(mode == 4){

				// The last step sends all three texts up toward y 800 and 700.
				txt_ntro.anchoredPosition3D = Vector3.Lerp(txt_ntro.anchoredPosition3D, new Vector3(txt_ntro.anchoredPosition3D.x, 800, 0), Time.deltaTime * 4f);
				txt_team.anchoredPosition3D = Vector3.Lerp(txt_team.anchoredPosition3D, new Vector3(txt_team.anchoredPosition3D.x, 800, 0), Time.deltaTime * 4f);
				txt_pres.anchoredPosition3D = Vector3.Lerp(txt_pres.anchoredPosition3D, new Vector3(txt_pres.anchoredPosition3D.x, 700, 0), Time.deltaTime * 4f);
			}
		}
	}
}
