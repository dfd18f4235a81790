using UnityEngine;

public class bg_adjust : MonoBehaviour {

	// Use this for initialization
	void Start () {
		// Sizes the texture to the full screen, centred on its position, once at start; later
		// resolution changes are not followed.
		GetComponent<GUITexture>().pixelInset = new Rect(-Screen.width * 0.5f,-Screen.height * 0.5f,Screen.width,Screen.height);
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
