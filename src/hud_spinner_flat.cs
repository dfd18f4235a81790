/*
 * Spins about world Y at 300 degrees per second; while time is stopped it turns 3 degrees per
 * frame instead.
 */
using UnityEngine;

public class hud_spinner_flat : MonoBehaviour
{
    void Update ()
    {
        if (Time.timeScale != 0)
        {
            this.transform.Rotate(new Vector3(0f, 300f * Time.deltaTime, 0f), Space.World);
        }
        else
        {
            this.transform.Rotate(new Vector3(0f, 3f, 0f), Space.World);
        }
	}
}
