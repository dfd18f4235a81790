/*
 * Renders the camera offscreen and saves a PNG when StartIt is ticked, clearing the flag so each
 * tick yields one file; GIF_Maker captures once per frame for frame_count frames.
 */
using UnityEngine;
using System.Collections;
using System.IO;

public class TransparentSnapshot : MonoBehaviour {

	public Camera cam;
	public bool StartIt;

	public int pic_x = 1920;
	public int pic_y = 1080;
	public int pic_depth = 24;
	public int frame_count = 15;

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		if (StartIt) {
			StartIt = false;
			RenderToFile();
		}
	}

	int screenID = 1;

	private void RenderToFile() {
		
		RenderTexture texture = new RenderTexture (pic_x, pic_y, pic_depth, RenderTextureFormat.Default);
		texture.Create ();
		cam.targetTexture = texture;
		cam.Render ();
		cam.targetTexture = null;
		
		// ReadPixels copies from whichever render texture is active, so it is set before the read
		// and cleared after.
		RenderTexture.active = texture;
		Texture2D myTexture2D = new Texture2D (texture.width, texture.height);
		myTexture2D.ReadPixels (new Rect (0, 0, texture.width, texture.height), 0, 0);
		RenderTexture.active = null;
		myTexture2D.Apply (texture);
		
		// bytes
		byte[] bytes = myTexture2D.EncodeToPNG ();
		
		// Names combine the running counter with a random 0-1023 suffix, e.g.
		// screenshot_3_517.png, in a fixed folder.
		File.WriteAllBytes ("D:/project_nitro_stuff/renders/screenshot_" + screenID + "_" + UnityEngine.Random.Range(0, 1024).ToString() + ".png", bytes);
		screenID++;
	}

	IEnumerator GIF_Maker() {

		for (int i = 0; i < frame_count; i++) {

			yield return null;

			Debug.Log ("Frame " + i);

			RenderToFile();
		}

	}
}
