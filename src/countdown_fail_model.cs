/*
 * Each enable resets the model to yaw -180 and zero scale. Every frame it then grows to 1.2 at 2
 * per second, taking about 0.6 seconds, and rocks about its z axis at 10 degrees per second.
 */
using UnityEngine;

public class countdown_fail_model : MonoBehaviour {

    public bool dir;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		if (transform.localScale.x < 1.2f)
		{
			float scaleSize = Mathf.Clamp(transform.localScale.x+(2.0f*Time.deltaTime),0.0f,1.2f);
			transform.localScale = new Vector3(scaleSize,scaleSize,scaleSize);
		}
		
		if (dir == false)
		{
			transform.Rotate(new Vector3(0, 0, -10.0f * Time.deltaTime));
			// Tilting below 0 wraps eulerAngles.z to near 360, so a value from 180 to 340 means 20
			// degrees past zero.
			if(transform.eulerAngles.z <= 340.0f)
			{
				if(transform.eulerAngles.z > 180.0f)
				{
					dir = true;
				}
			}
		} else {
			transform.Rotate(new Vector3(0, 0, 10.0f * Time.deltaTime));
			if(transform.eulerAngles.z >= 20.0f)
			{
				if(transform.eulerAngles.z < 120.0f)
				{
					dir = false;
				}
			}
		}
	}
	
	void OnEnable()
	{
		transform.localRotation = Quaternion.Euler(0,-180.0f,0);
		transform.localScale = Vector3.zero;
	}
}
