using UnityEngine;

/// <summary>
/// Bobs the object up and down in world space at 0.5 units per second, between about start_y - 0.5
/// and start_y + 0.5, starting upward. Start records the base height. If randomize is set, Start
/// then moves the object by up to 0.25 either way, so copies begin at different heights.
/// </summary>
public class menumodel : MonoBehaviour {
    float start_y;
    bool mode;
    public bool randomize = true;
	// Use this for initialization
	void Start () {
        start_y = transform.position.y;
        if(randomize)
        {
            transform.position = new Vector3(transform.position.x,transform.position.y + Random.Range(-0.25f,0.25f),transform.position.z);
        }
	}

	// Update is called once per frame
	void Update () {
        if (!mode)
        {
            // The direction flips only after the bound is crossed, so each turn overshoots by up
            // to one frame's step.
            if (transform.position.y <= start_y + 0.5f)
            {
                transform.Translate(Vector3.up * Time.deltaTime / 2.0f, Space.World);
            }
            else
            {
                mode = true;
            }
        }
        else
        {
            if (transform.position.y >= start_y - 0.5f)
            {
                transform.Translate(-Vector3.up * Time.deltaTime / 2.0f, Space.World);
            }
            else
            {
                mode = false;
            }
        }
	}
}
