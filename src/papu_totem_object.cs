/*
 * Each frame, moves the object up to one unit toward y 1.5 at its starting x and z; Reset_Pos puts
 * it back at its start.
 */
using UnityEngine;

public class papu_totem_object : MonoBehaviour {

	Vector3 target;
	Vector3 orig_pos;

	float target_y = 1.5f;

	void Start() {

		orig_pos = transform.position;

		target = new Vector3(transform.position.x, target_y, transform.position.z);
	}

	public void Reset_Pos() {
		transform.position = orig_pos;
	}

	void OnEnable() {

	}

	void Update () {
	
		transform.position = Vector3.MoveTowards(transform.position, target, 1f);

	}

}
