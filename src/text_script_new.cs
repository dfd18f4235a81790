/*
 * While its menuItem is selected, copies its parent's text and blinks it white by alpha in
 * half-second phases. When it is not selected, the text is fully transparent and the timer is
 * reset.
 */
using UnityEngine;

public class text_script_new : MonoBehaviour {
	
	public float timer;
	public int menuItem;
	public menu_manager manager;
	private UnityEngine.UI.Text text;
	private UnityEngine.UI.Text par_text;
	// Use this for initialization
	void Start () {
		text = gameObject.GetComponent<UnityEngine.UI.Text>();
		par_text = transform.parent.gameObject.GetComponent<UnityEngine.UI.Text>();
	}
	
	// Update is called once per frame
	void Update () {
		if(manager.selection == menuItem){ 
			// The parent's text is copied every frame, so changes to the parent show up
			// immediately.
			text.text = par_text.text;

			// A positive timer runs 0.5 down to 0 and fades alpha from 1 to 0; at 0.25 the alpha
			// is 0.5. It then flips to -0.5 and fades back in.
			if(timer > 0f){
				timer -= Time.deltaTime;
				float fadeOut = (0.5f-timer)/0.5f;
				text.color = new Color(1.0f,1.0f,1.0f,1-fadeOut);
				if(timer <= 0f){
					timer = -0.5f;
				}
			} else if (timer < 0f) {
				timer += Time.deltaTime;
				float fadeIn = (0.5f+timer)/0.5f;
				float tempBlue = 1.0f*fadeIn;
				text.color = new Color(1.0f,1.0f,1.0f,tempBlue);
				if(timer >= 0f){
					timer = 0.5f;
				}
			} 
		} else {
			// A timer of 0 matches neither branch, so selection alone does not start the blink.
			timer = 0f;
			text.color = new Color(1.0f,1.0f,1.0f, 0f);

		}
	}
}
