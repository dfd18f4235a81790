/*
 * Drives a full-screen GUITexture fade and a music fade from the flags of whichever round manager
 * object exists in the scene. Awake sizes and clears the overlay and records which manager was
 * found as mode; UpdateNot then looks that object up on each call and reads its roundStarting,
 * roundEnding, gameEnding and endtimer. Round ends lerp the overlay to black, later round starts
 * lerp it back to clear, and a game end with endtimer at or below 1 lowers the volume of the
 * AudioSource on cam.
 */
using UnityEngine;

public class fadescript : MonoBehaviour {

	/// <summary>
	/// Lerp rate scaled by frame time; at 60 frames a second, 1.5 moves the colour 2.5% of the
	/// remaining way each call.
	/// </summary>
	public float fadeSpeed = 1.5f;

	private bool sceneStarting;
	public GameObject cam;

	/// <summary>
	/// Set by the first FadeToBlack and never cleared, so a round start only fades in after
	/// FadeToBlack has run at least once.
	/// </summary>
	bool firstOne;
	/// <summary>
	/// Index of the manager found in Awake, 0 to 8, selecting the branch in UpdateNot.
	/// </summary>
	int mode = 0;

	void Awake () {

		// The inset reaches one screen width and height to each side of the anchor, so the overlay
		// covers the screen wherever the anchor sits within it.
		GetComponent<GUITexture> ().pixelInset = new Rect (
			-Screen.width,
			-Screen.height,
			Screen.width*2,
			Screen.height*2
		);

		// Starts fully transparent, so the scene is visible until a fade to black begins.
		GetComponent<GUITexture> ().color = Color.clear;
		
		// Names are tried in a fixed order and the first one found sets mode; if none exist, mode
		// ends at 8 with no manager found.
		GameObject tester = GameObject.Find ("game_manager");
		if (!tester) {
			mode = 1;
			tester = GameObject.Find("round_manager_balls");
		}
		if (!tester) {
			mode = 2;
			tester = GameObject.Find("game_manager_boss");
		}
		if (!tester) {
			mode = 3;
			tester = GameObject.Find("game_manager_boss_oxide");
		}
		if (!tester) {
			mode = 4;
			tester = GameObject.Find("round_manager_ring");
		}
		if (!tester) {
			mode = 5;
			tester = GameObject.Find("round_manager_mallet");
		}
		if (!tester) {
			mode = 6;
			tester = GameObject.Find("round_manager_polar");
		}
		if (!tester) {
			mode = 7;
			tester = GameObject.Find("round_manager_boss_bearminator");
		}
		if (!tester) {
			mode = 8;
			tester = GameObject.Find("round_manager_pogo");
		}
	}

	void UpdateNot () {

		GameObject game;

		// Each branch runs the same three independent checks, so one call can both fade the
		// overlay and lower the music.
		if (mode == 0) {
		
			game = GameObject.Find ("game_manager");

			// sceneStarting is reused as scratch for each flag in turn.
			sceneStarting = game.GetComponent<round_behaviour> ().roundStarting;
			if (sceneStarting && firstOne)
				StartScene ();
			sceneStarting = game.GetComponent<round_behaviour> ().roundEnding;
			// The fade to black at a round end is skipped once the game itself is ending.
			if (sceneStarting && !game.GetComponent<round_behaviour> ().gameEnding)
				FadeToBlack ();
			sceneStarting = game.GetComponent<round_behaviour> ().gameEnding;
			if (sceneStarting && game.GetComponent<round_behaviour> ().endtimer <= 1)
				FadeMusic ();
		} else if (mode == 1) {

			game = GameObject.Find ("round_manager_balls");
			
			sceneStarting = game.GetComponent<round_manager_balls> ().roundStarting;
			if (sceneStarting && firstOne)
				StartScene ();
			sceneStarting = game.GetComponent<round_manager_balls> ().roundEnding;
			if (sceneStarting && !game.GetComponent<round_manager_balls> ().gameEnding)
				FadeToBlack ();
			sceneStarting = game.GetComponent<round_manager_balls> ().gameEnding;
			if (sceneStarting && game.GetComponent<round_manager_balls> ().endtimer <= 1)
				FadeMusic ();
		} else if (mode == 2) {
			
			game = GameObject.Find ("game_manager_boss");

			sceneStarting = game.GetComponent<game_manager_boss> ().roundStarting;
			if (sceneStarting && firstOne)
				StartScene ();
			sceneStarting = game.GetComponent<game_manager_boss> ().roundEnding;
			if (sceneStarting && !game.GetComponent<game_manager_boss> ().gameEnding)
				FadeToBlack ();
			sceneStarting = game.GetComponent<game_manager_boss> ().gameEnding;
			if (sceneStarting && game.GetComponent<game_manager_boss> ().endtimer <= 1)
				FadeMusic ();
		} else if (mode == 3) {

			game = GameObject.Find ("game_manager_boss_oxide");

			sceneStarting = game.GetComponent<game_manager_boss_oxide> ().roundStarting;
			if (sceneStarting && firstOne)
				StartScene ();
			sceneStarting = game.GetComponent<game_manager_boss_oxide> ().roundEnding;
			if (sceneStarting && !game.GetComponent<game_manager_boss_oxide> ().gameEnding)
				FadeToBlack ();
			sceneStarting = game.GetComponent<game_manager_boss_oxide> ().gameEnding;
			if (sceneStarting && game.GetComponent<game_manager_boss_oxide> ().endtimer <= 1)
				FadeMusic ();
		} else if (mode == 4) {

			game = GameObject.Find ("round_manager_ring");
			
			sceneStarting = game.GetComponent<round_manager_ring> ().roundStarting;
			if (sceneStarting && firstOne)
				StartScene ();
			sceneStarting = game.GetComponent<round_manager_ring> ().roundEnding;
			if (sceneStarting && !game.GetComponent<round_manager_ring> ().gameEnding)
				FadeToBlack ();
			sceneStarting = game.GetComponent<round_manager_ring> ().gameEnding;
			if (sceneStarting && game.GetComponent<round_manager_ring> ().endtimer <= 1)
				FadeMusic ();
		} else if (mode == 5) {
			
			game = GameObject.Find ("round_manager_mallet");
			
			sceneStarting = game.GetComponent<round_manager_mallet> ().roundStarting;
			if (sceneStarting && firstOne)
				StartScene ();
			sceneStarting = game.GetComponent<round_manager_mallet> ().roundEnding;
			if (sceneStarting && !game.GetComponent<round_manager_mallet> ().gameEnding)
				FadeToBlack ();
			sceneStarting = game.GetComponent<round_manager_mallet> ().gameEnding;
			if (sceneStarting && game.GetComponent<round_manager_mallet> ().endtimer <= 1)
				FadeMusic ();
		} else if (mode == 6) {
			
			game = GameObject.Find ("round_manager_polar");
			
			sceneStarting = game.GetComponent<round_manager_polar> ().roundStarting;
			if (sceneStarting && firstOne)
				StartScene ();
			sceneStarting = game.GetComponent<round_manager_polar> ().roundEnding;
			if (sceneStarting && !game.GetComponent<round_manager_polar> ().gameEnding)
				FadeToBlack ();
			sceneStarting = game.GetComponent<round_manager_polar> ().gameEnding;
			if (sceneStarting && game.GetComponent<round_manager_polar> ().endtimer <= 1)
				FadeMusic ();
		} else if (mode == 7) {
			
			game = GameObject.Find ("round_manager_boss_bearminator");
			
			sceneStarting = game.GetComponent<round_manager_boss_bearminator> ().roundStarting;
			if (sceneStarting && firstOne)
				StartScene ();
			sceneStarting = game.GetComponent<round_manager_boss_bearminator> ().roundEnding;
			if (sceneStarting && !game.GetComponent<round_manager_boss_bearminator> ().gameEnding)
				FadeToBlack ();
			sceneStarting = game.GetComponent<round_manager_boss_bearminator> ().gameEnding;
			if (sceneStarting && game.GetComponent<round_manager_boss_bearminator> ().endtimer <= 1)
				FadeMusic ();
		} else if (mode == 8) {
			
			game = GameObject.Find ("round_manager_pogo");
			
			sceneStarting = game.GetComponent<round_manager_pogo> ().roundStarting;
			if (sceneStarting && firstOne)
				StartScene ();
			sceneStarting = game.GetComponent<round_manager_pogo> ().roundEnding;
			if (sceneStarting && !game.GetComponent<round_manager_pogo> ().gameEnding)
				FadeToBlack ();
			sceneStarting = game.GetComponent<round_manager_pogo> ().gameEnding;
			if (sceneStarting && game.GetComponent<round_manager_pogo> ().endtimer <= 1)
				FadeMusic ();
		}
	}

	void FadeMusic() {

		// Each call takes 0.005 off the volume, so from 1 it reaches silence after 200 calls.
		cam.GetComponent<AudioSource> ().volume -= .005f;
	}

	void FadeToClear () {

		GetComponent<GUITexture> ().color = Color.Lerp (GetComponent<GUITexture> ().color, Color.clear, fadeSpeed * Time.deltaTime);
	}

	void FadeToBlack () {

		firstOne = true;
		// Lerp only narrows the gap by a fraction per call, so the colour approaches black without
		// exactly reaching it.
		GetComponent<GUITexture> ().color = Color.Lerp (GetComponent<GUITexture> ().color, Color.black, fadeSpeed * Time.deltaTime);
	}

	void StartScene () {

		FadeToClear ();

		// Because the lerp never lands exactly on clear, alpha at or below 0.01 is snapped to
		// fully clear.
		if (GetComponent<GUITexture> ().color.a <= 0.01f) {
			GetComponent<GUITexture> ().color = Color.clear;
			sceneStarting = false;
		}
	}
}
