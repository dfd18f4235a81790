/*
 * Pulses the label of the highlighted pause menu row by copying its parent Text's string and
 * cycling its own alpha. Each frame menuItem is checked against the linked pause_menu's selection;
 * an unselected row is hidden and reset, so it fades in when it is selected.
 */
using UnityEngine;
using UnityEngine.UI;

public class pause_menu_text : MonoBehaviour {
/// <summary>
/// Fade counter: positive values count down while fading out, zero or below counts up while fading
/// in, 30 frames each way.
/// </summary>
public int timer;
public int menuItem;
public pause_menu manager;

void OnEnable() {
    transform.localPosition = Vector3.zero+Vector3.one;
    transform.localPosition = Vector3.zero;
}
	
	// Update is called once per frame
	void Update () {
        if (manager.selection == menuItem) {
            // Mirrors the parent text each frame, so volume label changes also show in the pulsing
            // copy.
            gameObject.GetComponent<Text>().text = transform.parent.gameObject.GetComponent<Text>().text;
            if (timer>0) {
                timer--;
                float alpha;
                // Alpha works out to timer / 30: 29/30 on the first fade-out frame, reaching 0 at
                // timer 0.
                alpha = (30-timer)/30f;
                gameObject.GetComponent<Text>().color = new Color(1,1,1,1-alpha);
                if (timer == 0) {
                  timer = -30;
                }
            } else if (timer <= 0) {
                timer++;
                float alpha;
                // Alpha climbs from 1/30 at timer -29 to 1 at timer 0, then the fade-out begins.
                alpha = (30+timer)/30f;
                float alpha1;
                alpha1 = 1*alpha;
                gameObject.GetComponent<Text>().color = new Color(1,1,1,alpha1);
                if (timer == 0) {
                  timer = 30;
                }
            }
        } else {
            timer = -30;
            gameObject.GetComponent<Text>().color = new Color(1,1,1,0);
        }
	}
}
