using UnityEngine;

public class adv_selector : MonoBehaviour {
	public wr_manager manager;
	/// <summary>
	/// One x position per adv_selection value 0 to 4, with the outer slots at ±325.
	/// </summary>
	float[] pos = new float[5];
	int sel;
	
	// Use this for initialization
	void Start () { //Gets called early so it can't find script bound objects
		pos[0] = -325;
		pos[1] = -160;
		pos[2] = 0;
		pos[3] = 160;
		pos[4] = 325;
	}
	
	// Update is called once per frame
	void Update () {
		sel = manager.adv_selection;
		Vector3 target = new Vector3(pos[sel], transform.localPosition.y, transform.localPosition.z);
		// Moves 2000 units per second, so the widest jump of 650 takes about 0.33 s.
		transform.localPosition = Vector3.MoveTowards(transform.localPosition, target, 2000 * Time.deltaTime);
	}
}
