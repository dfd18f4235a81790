using UnityEngine;

/// <summary>
/// On enable, records the local position, shifts the object offset units along x, and lets Update
/// glide it back at speed units per second until it lands exactly. anim_state keeps a second enable
/// from recording the shifted spot; OnDisable snaps home and clears it.
/// </summary>
public class anim_menu_side : MonoBehaviour {
    public bool anim_state;
    public Vector3 orig_pos;
    public float offset = 120;
    public float speed = 6;
	// Use this for initialization
	void OnEnable () {
        if (!anim_state)
        {
            orig_pos = transform.localPosition;
            transform.localPosition = new Vector3(transform.localPosition.x + offset, transform.localPosition.y, transform.localPosition.z);
            anim_state = true;
        }
	}

	// Update is called once per frame
	void Update () {
        if(anim_state)
        {
            transform.localPosition = Vector3.MoveTowards(transform.localPosition, orig_pos, speed * Time.deltaTime);
            if(transform.localPosition == orig_pos)
            {
                anim_state = false;
            }
        }
    }

    void OnDisable()
    {
        transform.localPosition = orig_pos;
        anim_state = false;
    }
}
