/*
 * Pulses the label of one fail_menu item while that item is selected, copying the parent Text's
 * string, and keeps it fully transparent otherwise.
 */
using UnityEngine;
using UnityEngine.UI;

public class fail_menu_text: MonoBehaviour {
	
	private Text text;
	private Text par_text;
	
	public float timer;
	
	public int menuItem;
	
	public fail_menu manager;
	
	void Start () {
		text = gameObject.GetComponent<Text>();
		par_text = gameObject.transform.parent.gameObject.GetComponent<Text>();
	}
	
	void Update () {
		if (manager.selection == menuItem) {
            text.text = par_text.text;
			if (timer > 0) {
				timer -= Time.deltaTime;
				
				// Fade-out half: alpha works out to 2 × timer, so timer 0.25 gives alpha 0.5.
				float alphaToAdd = (-0.5f + timer) / -0.5f;
				
				text.color = new Color (1,1,1,1-alphaToAdd);
				
				if (timer <= 0) {
					timer = -0.5f;
				}
			}
			else {
				// Fade-in half: alpha is 1 + 2 × timer as timer climbs from -0.5 to 0, giving a
				// one-second cycle.
				timer += Time.deltaTime;
				float alphaToAdd = (0.5f + timer) / 0.5f;
				
				
				float alpha = (1) *alphaToAdd;
				
				text.color = new Color (1,1,1,alpha);
				
				if (timer >= 0) {
					timer = 0.5f;
				}
			}
		}
		else {
			timer = 0;
			text.color = new Color (1,1,1,0);
		}
	}
}
