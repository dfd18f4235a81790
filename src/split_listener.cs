using UnityEngine;

public class split_listener : MonoBehaviour 
{
	// PUBLIC OBJECTS //
	public Transform Cam1;
	public Transform Cam2;
	public Transform Cam3;
	public Transform Cam4;

	// Use this for initialization
	void Start () 
	{
		transform.position = Cam1.transform.position;
	}
	
	// Update is called once per frame
	void Update () 
	{
		// transform the listener based on the cameras //
		Vector3 pos = transform.position;
		
		// Each active camera pulls the listener halfway toward itself in order, so later cameras
		// weigh more; with only Cam1 active it closes half the gap each frame.
		if (Cam1.gameObject.activeSelf)
		{
			pos += (Cam1.position - pos)*0.5f;
		}
		if (Cam2.gameObject.activeSelf)
		{
			pos += (Cam2.position - pos)*0.5f;
		}
		if (Cam3.gameObject.activeSelf)
		{
			pos += (Cam3.position - pos)*0.5f;
		}
		if (Cam4.gameObject.activeSelf)
		{
			pos += (Cam4.position - pos)*0.5f;
		}

		transform.position = pos;
	}
}
