using UnityEngine;

/*
  function: starts playing
  change: nothing
*/
public class board_camera : MonoBehaviour
{
	void Start ()
	{
	}
	
	void Update ()
	{
		// The camera backs away at 3 units per second until z reaches 310.5, then stops.
		if(transform.position.z > 310.5f){
			transform.position += (-transform.forward * Time.deltaTime * 3.0f);
		}
	}
}
