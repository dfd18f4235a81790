/*
 * Drives a loading screen that sits between scenes. LoadScene or LoadRules first store the target
 * build index, arena name and time in static fields, and Start reads them to dress the screen with
 * random ribbon colors, player and boss icons, level images and an announcer line. FreezeCam
 * captures the current main camera into the static rendTex, which Start shows as the left level
 * image. Load_Starter begins an async load that is held back from activating, FadeOut hands off to
 * the camera or the arcade manager, and Load_Finisher or Load_Cancel later lets the held scene
 * activate.
 */
using UnityEngine;
using UnityEngine.PostProcessing;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System.Collections;

public class LoadingScreenManager : MonoBehaviour
{

	[HeaderAttribute("Loading Visuals")]
	public Text timefromText;
	public Text timetoText;
	public Text levelfromText;
	public Text leveltoText;
	public Image progressBar;
	public Camera mainCam;
	public RawImage left_level,right_level;
	public AudioClip[] ann_snds;
	public Text text_loading;
	public string[] ann_texts;
	public Text text_assist;
	public Image ribbon_1,ribbon_2,ribbon_3;
	public GameObject crate_mat;
	public Texture[] crate_maps;
	public Sprite[] boss_icons;
	public Image[] player_icons;
	public string[] character_names;
	public Text text_starring;
	public Camera assistCam;
	public RawImage assistRenderImage;
	public RenderTexture assistRend;
	public GameObject targetOverlay;
	[HeaderAttribute("Loading Settings")]
	public LoadSceneMode loadSceneMode;
	public ThreadPriority loadThreadPriority;
	[HeaderAttribute("Other")]
	public AudioListener audioListener;
	/// <summary>
	/// Build index of the loading scene, unloaded by Load_Finisher after additive loads and rules
	/// views.
	/// </summary>
	private static int loadingSceneIndex = 1;
	public static RenderTexture rendTex;
	//Async
	private AsyncOperation operation;
	/// <summary>
	/// Stays -1 until LoadScene or LoadRules runs; Start returns at once while it is negative, so
	/// opening the loading scene directly sets nothing up.
	/// </summary>
	public static int sceneToLoad = -1;
	//Passed Variables (from another scene)
	public static string time_at_load = "00:00";
	public static string level_loading = "MAIN HUB";
	public static string level_prev = "MAIN HUB";
	private Scene currentScene;
	public static int level_prev_index;
	public Color[] arena_colors_top,arena_colors_bottom;
	public static int level_to_index;
	/// <summary>
	/// Set only by LoadRules; when true, Start shows a live rules view and starts no load, and
	/// Load_Finisher unloads this scene instead of activating a new one.
	/// </summary>
	public static bool isFake;
	public bool isArcade;
	public GameObject wrapper;
	public static bool isCutscene;
	[HeaderAttribute("Timing Settings")]
	public float waitOnLoadStart = 0.5f;
	public float waitOnLoadEnd = 0.5f;
	/// <summary>
	/// Seconds LoadAsync waits before starting the load, and again after the load reaches its ready
	/// point.
	/// </summary>
	private float fadeDuration = 0.25f;

	/// <summary>
	/// Must run while the scene being left is still active, because level_prev_index is read from
	/// the active scene at call time. Background priority is raised to High here and later replaced
	/// by loadThreadPriority in StartOperation.
	/// </summary>
	public static void LoadScene(int levelNum, string time_load, string arena_name)
    {
		Application.backgroundLoadingPriority = ThreadPriority.High;
		sceneToLoad = levelNum;
		time_at_load = time_load;
		level_loading = arena_name;
		level_prev_index = SceneManager.GetActiveScene().buildIndex;
		level_to_index = levelNum;
		isFake = false;
	}

	/// <summary>
	/// Like LoadScene but for the rules view: the previous and target indexes are both levelNum, so
	/// both labels get the same arena colors, and background priority is left as it is.
	/// </summary>
	public static void LoadRules(int levelNum, string time_load, string arena_name)
    {
		sceneToLoad = levelNum;
		time_at_load = time_load;
		level_loading = arena_name;
		level_prev_index = levelNum;
		level_to_index = levelNum;
		isFake = true;
	}

	/// <summary>
	/// Renders one frame of Camera.main into a new float RenderTexture held in rendTex, which Start
	/// later shows in the left level image (both images for rules). With fixedSize the width is
	/// 16:9 of the screen height, e.g. a height of 1080 gives a width of 1920. Each call creates a
	/// new texture.
	/// </summary>
	public static void FreezeCam(bool fixedSize)
	{
		Camera gCam = Camera.main;

		if(!fixedSize)
		{
			rendTex = new RenderTexture(Screen.width,Screen.height,24,RenderTextureFormat.ARGBFloat);
		}
		else
		{
			rendTex = new RenderTexture(Screen.height * 16 / 9,Screen.height,24,RenderTextureFormat.ARGBFloat);
		}
		
		rendTex.Create();


		if(gCam != null)
		{
			gCam.targetTexture = rendTex;

			// Under deferred shading, the profile's antialiasing is turned off for this single
			// render and back on afterwards, so in that case the camera must carry a
			// PostProcessingBehaviour with a profile.
			if(gCam.actualRenderingPath == RenderingPath.DeferredShading)
			{
					gCam.GetComponent<PostProcessingBehaviour>().profile.antialiasing.enabled = false;
			}
			gCam.Render();
			if(gCam.actualRenderingPath == RenderingPath.DeferredShading)
			{
					gCam.GetComponent<PostProcessingBehaviour>().profile.antialiasing.enabled = true;
			}
			// Clearing the target makes the camera draw to the screen again.
			gCam.targetTexture = null;
		}
	}

	void Start()
	{
		if(sceneToLoad < 0)
		{
			return;
		}

		crate_mat.GetComponent<MeshRenderer>().material.mainTexture = crate_maps[Random.Range(0,crate_maps.Length)];

		// Two color channels take the fixed bounds 100/255 and 174/255 and the third a random
		// value between them; temp picks one of six arrangements, e.g. temp 2 with rand_0 at 0.5
		// gives roughly (0.5, 0.682, 0.392).
		float lbnd = 100.0f/255.0f;
		float ubnd = 174.0f/255.0f;

		float rand_0 = Random.Range(lbnd,ubnd);
		Color rand_1;

		int temp = Random.Range(0,6);
		if(temp == 0)
			rand_1 = new Color(lbnd,ubnd,rand_0,  1.0f);	
		else if(temp == 1)
			rand_1 = new Color(ubnd,lbnd,rand_0,  1.0f);	
		else if(temp == 2)
			rand_1 = new Color(rand_0,ubnd,lbnd,  1.0f);	
		else if(temp == 3)
			rand_1 = new Color(rand_0,lbnd,ubnd,  1.0f);	
		else if(temp == 4)
			rand_1 = new Color(lbnd,rand_0,ubnd,  1.0f);	
		else
			rand_1 = new Color(ubnd,rand_0,lbnd,  1.0f);	

		ribbon_1.color = rand_1;
		ribbon_2.color = rand_1;
		ribbon_3.color = rand_1;

		// Multiplies the AudioSource's current volume by both the announcer and master volume
		// options.
		GetComponent<AudioSource>().volume = GetComponent<AudioSource>().volume*options_manager.announcerVolume*options_manager.masterVolume;

		currentScene = SceneManager.GetActiveScene();

		// Arcade mode sets up no loading visuals; it starts the camera fade and stores this scene
		// and its wrapper on the gamemode manager.
		if(isArcade)
		{
			StartCoroutine(Starter());
			gamemodes gm = GameObject.Find("gamemode_manager").GetComponent<gamemodes>();
			gm.arcloadScene = SceneManager.GetActiveScene();
			gm.arcloadWrapper = wrapper;
		}
		else
		{
			ShowLoadingVisuals();
			// Rules view: player icons are hidden, the frozen frame fills both level images, the
			// right label gets the target's time, name and colors, the loader camera is moved and
			// paused into the tutorial, the announcer is muted, and the bar is shown full. Start
			// then returns without starting Starter.
			if(isFake)
			{
				player_icons[0].gameObject.SetActive(false);
				player_icons[1].gameObject.SetActive(false);
				player_icons[2].gameObject.SetActive(false);
				player_icons[3].gameObject.SetActive(false);

				text_starring.gameObject.SetActive(false);

				text_loading.text = "LIVE";
				right_level.texture = rendTex;
				left_level.texture = rendTex;

				targetOverlay.SetActive(true);

				timetoText.GetComponent<Text>().text = time_at_load;
				leveltoText.GetComponent<Text>().text = level_loading;
				leveltoText.GetComponent<Gradient>().topColor = arena_info.color_top[level_to_index];
				leveltoText.GetComponent<Gradient>().bottomColor = arena_info.color_bottom[level_to_index];

				//Rules Screen Var Ovveride
				GameObject loadercam = GameObject.Find("loader_cam");
				loadercam.transform.localPosition = mainCam.GetComponent<loadscreen_camera>().cam_pos_right;
				loadercam.GetComponent<loadscreen_camera>().Pause_To_Tut();
				GetComponent<AudioSource>().volume = 0.0f;
				progressBar.fillAmount = 1.0f;
				currentScene = SceneManager.GetActiveScene();
				return;
			}

			gamemodes gm = GameObject.Find("gamemode_manager").GetComponent<gamemodes>();

			if(sceneToLoad == 0 || isCutscene)
			{
				player_icons[0].gameObject.SetActive(false);
				player_icons[1].gameObject.SetActive(false);
				player_icons[2].gameObject.SetActive(false);
				player_icons[3].gameObject.SetActive(false);

				text_starring.gameObject.SetActive(false);
			}
			else
			{
				// Player slots 1 to playerCount in gm are 1-based, icons are 0-based, and
				// character IDs are shifted down by one for char_info.GetIcon. Icons beyond
				// playerCount are hidden, e.g. playerCount 2 keeps icons 0 and 1 and hides 2 and
				// 3.
				player_icons[0].sprite = char_info.GetIcon(gm.playerChars[1]-1,gm.playerCostumes[1]);
				if(gm.playerCount > 1)
				{
					player_icons[1].sprite = char_info.GetIcon(gm.playerChars[2]-1,gm.playerCostumes[2]);
					
					if(gm.playerCount > 2)
					{
						player_icons[2].sprite = char_info.GetIcon(gm.playerChars[3]-1,gm.playerCostumes[3]);
						if(gm.playerCount > 3)
						{
							player_icons[3].sprite = char_info.GetIcon(gm.playerChars[4]-1,gm.playerCostumes[4]);
						}
						else
						{
							player_icons[3].gameObject.SetActive(false);
						}
					}
					else
					{
						player_icons[2].gameObject.SetActive(false);
						player_icons[3].gameObject.SetActive(false);
					}
				}
				else
				{
					player_icons[1].gameObject.SetActive(false);
					player_icons[2].gameObject.SetActive(false);
					player_icons[3].gameObject.SetActive(false);
				}

				// These overrides run after the player-count pass, so they can hide icons it
				// showed; for 16 only the first icon remains, plus the second in team battles.
				if(sceneToLoad == 16)
				{
					if(!gm.isTeamBattle)
					{
						player_icons[1].gameObject.SetActive(false);
					}
					player_icons[2].gameObject.SetActive(false);
					player_icons[3].gameObject.SetActive(false);
				}
				
				// The slot after the players gets an opponent icon: slot 1 in a normal match and
				// slot 2 in team battles, with later slots hidden. Scene 34 reuses player 3's
				// character icon instead of a boss sprite.
				if(sceneToLoad == 11 || sceneToLoad == 12 || sceneToLoad == 22 || sceneToLoad == 34)//KRONK || Telezap || NLgooseboss
				{
					if(!gm.isTeamBattle)
					{
						player_icons[2].gameObject.SetActive(false);
						player_icons[3].gameObject.SetActive(false);
						if(sceneToLoad == 11)
						{
							player_icons[1].sprite = boss_icons[0];
						}
						else if(sceneToLoad == 12)
						{
							player_icons[1].sprite = boss_icons[4];
						}
						else if(sceneToLoad == 34)
						{
							player_icons[1].sprite = char_info.GetIcon(gm.playerChars[3]-1,gm.playerCostumes[3]);
						}
						else
						{
							player_icons[1].sprite = boss_icons[1];
						}
					}
					else
					{
						player_icons[3].gameObject.SetActive(false);
						if(sceneToLoad == 11)
						{
							player_icons[2].sprite = boss_icons[0];
						}
						else if(sceneToLoad == 12)
						{
							player_icons[2].sprite = boss_icons[4];
						}
						else if(sceneToLoad == 34)
						{
							player_icons[2].sprite = char_info.GetIcon(gm.playerChars[3]-1,gm.playerCostumes[3]);
						}
						else
						{
							player_icons[2].sprite = boss_icons[1];
						}
					}
				}
				
				if(gm.queue_active)
				{
					text_assist.gameObject.SetActive(true);
					// The queue position is 0-based, so arena_queue_pos 0 in a 5-arena queue reads
					// ARENA, then 1 OF 5 on the next line.
					text_assist.text = "ARENA\n" + (gm.arena_queue_pos+1) + " OF " + gm.arena_queue.Length;
				}
			}

			// A new 1920x1080 render target for the assist camera is created on every load that is
			// not a rules view, and assistRenderImage displays it.
			assistRend = new RenderTexture(1920,1080,24,RenderTextureFormat.ARGBFloat);
			assistRend.Create();
			assistCam.targetTexture = assistRend;
			assistRenderImage.texture = assistRend;

			assistRenderImage.color = Color.white;

            // With a gamemode manager present, the right icon also depends on whether advItemType
            // is 2 and on player_warp_room; without one, default arguments are used.
            if (gm)
            {
				right_level.texture = arena_info.GetIcon(sceneToLoad, gm.advItemType == 2, gm.player_warp_room).texture;
			}
			else
			{
				right_level.texture = arena_info.GetIcon(sceneToLoad, false, 0).texture;
			}
            left_level.texture = rendTex; 

			// One random index picks both the announcer clip and its caption, so ann_snds and
			// ann_texts must be the same length and in matching order.
			temp = Random.Range(0,ann_snds.Length);
			GetComponent<AudioSource>().clip = ann_snds[temp];
			GetComponent<AudioSource>().Play();
			text_loading.text = ann_texts[temp];
			
			StartCoroutine(Starter());
		}
	}

	/// <summary>
	/// Start never calls this; it must be called from elsewhere, after sceneToLoad is set.
	/// </summary>
	public void Load_Starter()
	{
		StartCoroutine(LoadAsync(sceneToLoad));
	}

	IEnumerator Starter()
	{	
		yield return null; //Await one frame to update, let FlyCam catch up (doesn't work with StartCoroutine(Load()))
		FadeIn();
	}

	/// <summary>
	/// Waits one frame plus fadeDuration, starts the held load, updates the bar only when progress
	/// changes, then fills the bar, waits fadeDuration and one more frame, and calls FadeOut. The
	/// new scene is not activated here.
	/// </summary>
	IEnumerator LoadAsync(int levelNum)
	{

		yield return null;

		//Begin to load the Scene(surpass the Scene's wait time
		
		yield return new WaitForSeconds(fadeDuration);
		
		//Start load
		StartOperation(levelNum);
		
		//While we haven't loading finished
		float lastProgress = 0.0f;
		while (!DoneLoading())
		{
			yield return null;
			if (!Mathf.Approximately(operation.progress, lastProgress))
			{
				progressBar.fillAmount = operation.progress;
				lastProgress = operation.progress;
			}
		}

		ShowCompletionVisuals();

		yield return new WaitForSeconds(fadeDuration);
				
		//Fade out
		yield return null;
		
		FadeOut();
	}

	/// <summary>
	/// Finishes the hand-off after FadeOut. Additive and rules loads unload the loading scene and
	/// restore the scene that was active at Start, then call Exit_Rules; this branch never touches
	/// operation, which is null when no load was started. Single loads clear isCutscene and release
	/// the held operation, using fadeSpeed 6 when the target is 16. Arcade loads release the
	/// operation and let ShittyFix activate the new scene.
	/// </summary>
	public void Load_Finisher()
	{

		gamemodes gm_man = GameObject.Find("gamemode_manager").GetComponent<gamemodes>();
		if(!isArcade)
		{

			if (loadSceneMode == LoadSceneMode.Additive || isFake)
			{
				SceneManager.UnloadSceneAsync(loadingSceneIndex);
				SceneManager.SetActiveScene(currentScene);
				gm_man.Exit_Rules();
			}
			else
			{
				if(level_to_index == 16)
				{
					gm_man.fadeSpeed = 6.0f;
				}
				isCutscene = false;
				operation.allowSceneActivation = true;
			}
		}
		else
		{
			operation.allowSceneActivation = true;
			StartCoroutine(ShittyFix(SceneManager.GetSceneAt(1)));
		}
	}

	/// <summary>
	/// Lets the held load activate, then SceneDeleter unloads it once loaded and asks the arcade
	/// manager to clean up; LoadAsync must already have started the operation.
	/// </summary>
	public void Load_Cancel()
	{
		operation.allowSceneActivation = true;
		StartCoroutine(SceneDeleter(SceneManager.GetSceneAt(1)));
	}

	/// <summary>
	/// Waits until the given scene reports it is loaded, then unloads whichever scene is at
	/// position 1 of the loaded scene list at that moment.
	/// </summary>
	public IEnumerator SceneDeleter(Scene scene_to_check)//JANK RIGHT HERE
	{			
		while (!scene_to_check.isLoaded)
		{//most possible unncessary
			yield return null; // Replace this with a loading image if you want.
		}
		SceneManager.UnloadSceneAsync(SceneManager.GetSceneAt(1));

		GameObject.Find("arcade_manager").GetComponent<arc_manager>().Leftover_Cleanup();
	}

	/// <summary>
	/// Same wait as SceneDeleter, then makes the scene at list position 1 active, logs an error if
	/// Unity refuses, and hides the arcade wrapper.
	/// </summary>
	public IEnumerator ShittyFix(Scene scene_to_check)
	{	
		while (!scene_to_check.isLoaded)
		{//most possible unncessary
			yield return null; // Replace this with a loading image if you want.
		}

		bool thing = SceneManager.SetActiveScene(SceneManager.GetSceneAt(1));
			if(!thing)
		{
			Debug.LogError("SCENE NOT LOADED!");
		}

		wrapper.SetActive(false);
	}

	/// <summary>
	/// Holding activation keeps the new scene waiting until Load_Finisher or Load_Cancel releases
	/// it.
	/// </summary>
	void StartOperation(int levelNum)
	{
		Application.backgroundLoadingPriority = loadThreadPriority;
		operation = SceneManager.LoadSceneAsync(levelNum, loadSceneMode);
		operation.allowSceneActivation = false;
	}

	/// <summary>
	/// While activation is held, Unity stops reporting progress at 0.9, so reaching that value
	/// means the scene is loaded and ready to activate.
	/// </summary>
	bool DoneLoading()
	{
		return operation.progress >= 0.9f;
	}

	/// <summary>
	/// Moves the loading camera from its start position to the middle, passing waitOnLoadStart as
	/// the delay.
	/// </summary>
	void FadeIn()
	{
		mainCam.GetComponent<loadscreen_camera>().Start_To_Mid(waitOnLoadStart);
	}

	void FadeOut()
	{
		

		// Arcade loads report completion to the arcade manager. Otherwise the camera goes to the
		// tutorial when tutorials are enabled and the target is neither 0 nor 16 nor a cutscene,
		// and straight to the end in every other case.
		if(isArcade)
		{

			GameObject.Find("arcade_manager").GetComponent<arc_manager>().Load_Finished();
		}
		else
		{
			if(level_to_index != 0 && level_to_index != 16 && options_manager.tutorialsEnabled && !isCutscene)
			{
				mainCam.GetComponent<loadscreen_camera>().Mid_To_Tut();
			}
			else
			{
				mainCam.GetComponent<loadscreen_camera>().Start_To_End();
			}
		}
	}
	
	/// <summary>
	/// The left side shows the time passed to LoadScene and the previous arena's name and colors,
	/// looked up by build index; the right side shows the current clock as HH:mm with the target's
	/// name and colors. Both indexes must be valid in arena_info's arrays.
	/// </summary>
	void ShowLoadingVisuals()
	{
		timefromText.GetComponent<Text>().text = time_at_load;
		timetoText.GetComponent<Text>().text = System.DateTime.Now.ToString("HH:mm");
		level_prev = arena_info.name_by_build_index[level_prev_index];
		levelfromText.GetComponent<Text>().text = level_prev;
		leveltoText.GetComponent<Text>().text = level_loading;
		levelfromText.GetComponent<Gradient>().topColor = arena_info.color_top[level_prev_index];
		levelfromText.GetComponent<Gradient>().bottomColor = arena_info.color_bottom[level_prev_index];
		leveltoText.GetComponent<Gradient>().topColor = arena_info.color_top[level_to_index];
		leveltoText.GetComponent<Gradient>().bottomColor = arena_info.color_bottom[level_to_index];

		progressBar.fillAmount = 0.0f;
	}

	void ShowCompletionVisuals()
	{
		progressBar.fillAmount = 1.0f;
	}
}
