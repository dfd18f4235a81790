/*
 * Grows a sprite each frame by speed on every axis, fades its alpha by 0.02 per frame once scale x
 * passes 75% of maxScale, and deactivates the object beyond maxScale.
 */
using UnityEngine;

public class frame_script : MonoBehaviour
{
    public float maxScale;
    public float speed;
    public SpriteRenderer rend;

    void Start()
    {
        rend = GetComponent<SpriteRenderer>();
        rend.enabled = true;
    }

	// Update is called once per frame
	void Update ()
    {
        transform.localScale += (Vector3.one) * speed;

        if (transform.localScale.x > (maxScale * 0.75f))
        {
            rend.color = new Color(1f, 1f, 1f, (rend.color.a - 0.02f));
        }

        if (transform.localScale.x > maxScale)
        {
            this.gameObject.SetActive(false);
        }
    }
}
