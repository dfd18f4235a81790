using UnityEngine;

public class item_spinner_local : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		// Turns 3 degrees per frame, so the spin speed follows the frame rate.
		transform.Rotate(new Vector3(0,3,0), Space.Self);
	}
}
