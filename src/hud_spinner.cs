/*
 * Starts at a random yaw and slight roll, then spins about world Y at 200 degrees per second.
 */
using UnityEngine;

public class hud_spinner : MonoBehaviour
{
	void Start ()
    {
        this.transform.rotation = Quaternion.Euler(this.transform.rotation.eulerAngles.x, Random.Range(0, 360), Random.Range(-5f, 5f));
	}
	

	void Update ()
    {
        this.transform.Rotate(new Vector3(0f, 200f * Time.deltaTime, 0f), Space.World);
	}
}
