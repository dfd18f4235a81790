/*
 * Spins the object about its own Y axis at 200 degrees per second.
 */
using UnityEngine;

public class wr_spinner : MonoBehaviour {

    // Use this for initialization
    void Start () {
	
	}
    void Update() {
        transform.Rotate(new Vector3(0, 200f * Time.deltaTime, 0), Space.Self);
    }

 
}
