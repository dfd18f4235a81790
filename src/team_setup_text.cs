/*
 * Makes a child Text blink over its parent's text while its menuItem is the team selection in
 * wr_manager, copying the parent's string each frame. timer fades the text out from 0.5 down to 0,
 * then in from -0.5 up to 0; deselection resets timer and hides the text.
 */
using UnityEngine;
using UnityEngine.UI;

public class team_setup_text : MonoBehaviour {
	Text text;
	Text par_text;
	public float timer = 0;

	public int menuItem;
	public wr_manager manager;

	// Use this for initialization
	void Start () {
		text = gameObject.GetComponent<Text>();
		par_text = transform.parent.gameObject.GetComponent<Text>();
	}
	
	// Update is called once per frame
	void Update () {
		if(manager.team_selection == menuItem){
			text.text = par_text.text;
			if(timer > 0f){timer -= Time.deltaTime;
			// Example: timer 0.25 gives a 0.5 and alpha 0.5.
			float a = (0.50f-timer)/0.50f;
			text.color = new Color(1,1,1,1-a);
			if(timer <= 0f){
				timer = -0.5f;
			}
			}else{
			timer += Time.deltaTime;
			// When timer starts at 0, a exceeds 1 on the first frame and timer jumps to 0.5, so
			// the blink begins with a fade-out.
			float a = (0.50f+timer)/0.50f;
			float fl = 1*a;
			text.color = new Color(1,1,1,fl);
			if(timer >= 0f){
			timer = 0.5f;
			}
			}
		}else{
		timer = 0f;
		text.color = new Color(1,1,1,0);
		}
	}
}
