using UnityEngine;

public class ring_visual : MonoBehaviour {

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
        // Growth stops while the game is paused.
        if(Time.timeScale == 0f) { return; }
        // forward minus left is (1,0,1), so x and z both grow at 30 per second while y keeps its
        // scale.
        transform.localScale += (Vector3.forward - Vector3.left) * 30f * Time.deltaTime;
    }
}
