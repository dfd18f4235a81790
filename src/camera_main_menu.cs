using UnityEngine;

public class camera_main_menu : MonoBehaviour {
	
	private float newAspectRatio = 16f / 9f; // hardcoded aspect ratio we want to preserve

	// Use this for initialization
	void Start () {
		
		// For example, at 4:3 the ratio is 0.75, so the view starts 0.125 up and is 0.75 tall.
		float aspectRatio = Camera.main.aspect / newAspectRatio;
		
		if (Mathf.Abs (1 - aspectRatio) > 0.01) {

			if (aspectRatio < 1) {
				Camera.main.rect = new Rect ( 0, (1 - aspectRatio) * 0.5f, 1, aspectRatio);
			} else {
				float scaleWidth = 1f / aspectRatio;
				Camera.main.rect = new Rect ( (1 - scaleWidth) * 0.5f, 0, scaleWidth, 1);
			}
		}
		
	}
}
