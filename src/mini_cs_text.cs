using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Blinks a white copy of its parent's text while the costume picker's selection equals menuItem,
/// and hides it otherwise. timer drives a one-second loop that alternates a half-second fade-out
/// with a half-second fade-in.
/// </summary>
public class mini_cs_text : MonoBehaviour {
    public float timer = 0;
    public int menuItem;
    public GameObject manager;
    Text text;
    Text par_text;

	// Use this for initialization
	void Start () {
        text = gameObject.GetComponent<Text>();
        par_text = transform.parent.gameObject.GetComponent<Text>();
	}
	
	// Update is called once per frame
	void Update () {
        
	    if(manager.GetComponent<mini_costume_select>().selection == menuItem)
        {

            gameObject.GetComponent<Text>().text = transform.parent.gameObject.GetComponent<Text>().text;
            // With a positive timer the text fades out: alpha works out to 2 × timer, so 0.5 gives
            // 1 and 0 gives 0. On reaching zero, timer jumps to -0.5.
            if (timer > 0)
            {
                timer -= Time.deltaTime;
                float alpha = ((0.5f - timer) / 0.5f);
                text.color = new Color(1, 1, 1, 1 - alpha);
                
                

                if (timer <= 0)
                {
                    timer = -0.5f;
                }
            }
            else if (timer <= 0)
            {
                // With a non-positive timer the text fades in: alpha is 2 × (timer + 0.5), so -0.5
                // gives 0 and 0 gives 1. timer then jumps to 0.5. From the reset value 0, the
                // first frame lands here near full alpha.
                timer += Time.deltaTime;
                float alpha = (0.5f + timer)/0.5f;
                float new_alpha = 1.0f * alpha;
                text.color = new Color(1, 1, 1, new_alpha);

                if (timer >= 0)
                {
                    timer = 0.5f;
                }
            }
        }
        else
        {
            // Resetting to 0 makes the next selection start at about full opacity.
            timer = 0;
            text.color = new Color(1, 1, 1, 0);
        }
      
	}
}
