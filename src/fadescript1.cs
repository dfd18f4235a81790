using UnityEngine;

public class fadescript1 : MonoBehaviour {
	public float fadeSpeed = 1.5f;
	bool sceneStarting = false;              // Whether the scene is starting.
	public bool sceneEnding = false;
	public GameObject music_manager;

	/// <summary>
	/// The overlay starts transparent, so nothing is hidden until a fade runs.
	/// </summary>
	void Awake ()
	{
		// Start with a clear texture.
		GetComponent<GUITexture>().color = Color.clear;
	}

	void Update ()
	{
		
	}



	void FadeToClear ()
	{
		// Lerp the colour of the texture between itself and transparent.
		
		GetComponent<GUITexture>().color = Color.Lerp(GetComponent<GUITexture>().color, Color.clear, fadeSpeed * Time.deltaTime);
	}


	void FadeToBlack ()
	{
		// Lerp the colour of the texture between itself and black.
		music_manager.GetComponent<AudioSource>().volume -= 0.005f;
		// Lerping by fadeSpeed*deltaTime covers 2.5% of the remaining gap per frame at 60 fps, so
		// it eases toward black without reaching it. The music drops 0.005 per call.
		GetComponent<GUITexture>().color = Color.Lerp(GetComponent<GUITexture>().color, Color.black, fadeSpeed * Time.deltaTime);
	}


	void StartScene ()
	{
		// Fade the texture to clear.
		FadeToClear();
		
		// If the texture is almost clear...
		if(GetComponent<GUITexture>().color.a <= 0.01f)
		{
			// ... set the colour to clear.
			GetComponent<GUITexture>().color = Color.clear;
			
			// The scene is no longer starting.
			sceneStarting = false;
		}
	}
}
