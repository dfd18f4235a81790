using UnityEngine;

/// <summary>
/// Start and Reset both put the floor back to identity rotation with tilting off, so a respawn
/// leaves the arena in the same state as a fresh load.
/// </summary>
public class tilting_floor : MonoBehaviour {

    public bool TiltAllowed;
    public Vector3 axis = new Vector3(1, 0, 1);

	// Use this for initialization
	void Start () {
        transform.rotation = Quaternion.identity;
        TiltAllowed = false;
	}

    //resets arena rotation (used for respawns)
    public void Reset()
    {
        transform.rotation = Quaternion.identity;
        TiltAllowed = false;
    }

    //permits arena rotation (used for conveier belt levels)
    public void Start_Tilt()
    {
        TiltAllowed = true;
    }
	
	// Update is called once per frame
	void Update () {

        //currently deprecated
        if (TiltAllowed)
        {
        }
	}
}
