/*
 * Pulses a GUIText's colour with a frame-counted timer while its menuItem is the selected one.
 * When it is not selected, the text is set to (1, 0.4, 0) and the timer resets.
 */
using UnityEngine;

public class text_script : MonoBehaviour {
	
	public int timer;
	public int menuItem;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		GameObject manager = GameObject.Find("menu_manager");
		if(manager.GetComponent<menu_manager>().selection == menuItem){
			// Positive timer counts down 30 frames toward (1, 0.4, 0), then flips to -30. Negative
			// timer counts back up to white, then flips to 30.
			if(timer > 0){
				timer = timer -1;
				// At timer 15, fadeOut is 0.5, which gives colour (1, 0.7, 0.5).
				float fadeOut = (30-timer)/30.00f;
				GetComponent<GUIText>().color = new Color(1.0f,1.0f-(0.6f*fadeOut),1.0f-fadeOut);
				if(timer == 0){
					timer = -30;
				}
			} else if (timer < 0) {
				timer = timer + 1;
				float fadeIn = (30+timer)/30.00f;
				float tempGreen = 0.6f*fadeIn;
				float tempBlue = 1.0f*fadeIn;
				GetComponent<GUIText>().color = new Color(1.0f,0.4f+tempGreen,tempBlue);
				if(timer == 0){
					timer = 30;
				}
			} 
		} else {
			timer = 0;
			GetComponent<GUIText>().color = new Color(1.0f,0.4f,0f);
		}
	}
}
