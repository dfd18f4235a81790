/*
 * Copies the parent's TextPic text every frame and makes it blink: alpha fades from 1 to 0 over 30
 * frames, then back up over 30 frames, and the cycle repeats while the arc manager's randomizer
 * flag is off.
 */
using UnityEngine;
using UnityEngine.UI;
public class arc_menu_control : MonoBehaviour
{
	public int timer;
	public int menuItem;
	public GameObject game_manager;

	TextPic text;
	TextPic par_text;
	// Use this for initialization
	void Start () {
		timer = 30;
		text = gameObject.GetComponent<TextPic>();
		par_text = transform.parent.gameObject.GetComponent<TextPic>();
	}
	// Update is called once per frame
	void Update ()
	{
        text.text = par_text.text;
		if (timer > 0) {
			timer--;
			float temp = (30f - timer) / 30f;
			text.color = new Color (1f, 1f, 1f, 1f - temp);
			if (timer == 0){
				// When the randomizer flag is on, timer stays at 0, neither branch runs, and the
				// text stays fully transparent.
				if (!game_manager.GetComponent<arc_manager>().arc_randomizer_activated)
				{
					timer = -30;
				}
			}
		} else if (timer < 0) {
			timer++;
			float temp = (30f + timer) / 30f;
			float temp2 = 1f * temp;
			text.color = new Color (1f, 1f, 1f, temp2);
			if (timer == 0){
				timer = 30;
			}
		}
	}
}
