/*
 * On each enable, records the local position, drops the object 800 units lower, and Update slides
 * it back up at 2000 units per second; disabling snaps it to the recorded position.
 */
using UnityEngine;

public class anim_menu_mid : MonoBehaviour {
    bool anim_state;
    public Vector3 orig_pos;
	// Use this for initialization
	void OnEnable () {
        orig_pos = transform.localPosition;
        transform.localPosition = new Vector3(transform.localPosition.x, transform.localPosition.y - 800, transform.localPosition.z);
        anim_state = false;
	}

	// Update is called once per frame
	void Update () {
        transform.localPosition = Vector3.MoveTowards(transform.localPosition, orig_pos, 2000 * Time.deltaTime);
    }
        
    void OnDisable()
    {
        transform.localPosition = orig_pos;
    }
}
