using UnityEngine;

public class camera_main_menu : MonoBehaviour {
	
	private float newAspectRatio = 16f / 9f; // hardcoded aspect ratio we want to preserve

	// Use this for initialization
	void Start () {
		
		// For example, at 4:3 the gap is 0.44, so the view starts 0.22 up and is 0.56 tall.
		float aspectRatio = Mathf.Abs (newAspectRatio - Camera.main.aspect);
		
		if (aspectRatio > 0.01) {

			Camera.main.rect = new Rect ( 0, aspectRatio * 0.5f, 1, 1 - aspectRatio);
		}
		
	}
}
