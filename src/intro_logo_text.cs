using UnityEngine;

/// <summary>
/// Fades a white sprite in, holds it, then fades it out while it grows. Alpha rises by 0.02 per
/// frame to 1. An Invoke then waits one second before Start_Fadeout switches to mode 2, which
/// lowers alpha by 0.02 per frame.
/// </summary>
public class intro_logo_text : MonoBehaviour {
    int mode;
    SpriteRenderer sprite;
	// Use this for initialization
	void Start () {
        sprite = this.GetComponent<SpriteRenderer>();
        sprite.color = new Color(1, 1, 1, 0);

    }
	
    void Awake()
    {

    }

	// Update is called once per frame
	void Update () {
        // The growth is per frame, not per second: x and y each gain 0.25 every Update.
        transform.localScale = new Vector3(transform.localScale.x + 0.25f, transform.localScale.y + 0.25f, transform.localScale.z);
        if (mode == 0)
        {
            if (sprite.color.a < 1)
            {
                sprite.color = new Color(1, 1, 1, sprite.color.a + 0.02f );
            }
            else
            {
                // Mode 1 makes later frames skip this branch, so Start_Fadeout is scheduled only
                // once.
                mode = 1;
                Invoke("Start_Fadeout", 1.0f);
            }
        }
        else if (mode == 2)
        {
            if (sprite.color.a > 0)
            {
                sprite.color = new Color(1, 1, 1, sprite.color.a - 0.02f );
            }
        }
	}

    void Start_Fadeout()
    {
        mode = 2;
    }
}
