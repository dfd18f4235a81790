using UnityEngine;

public class hud_spinner_1 : MonoBehaviour
{
    // Use this for initialization
    void Start () 
    {
        // A random tilt from -30 to 10 degrees is set once.
        transform.localRotation = Quaternion.Euler(Random.Range(-30, 10), transform.localEulerAngles.y,
                                                        transform.localEulerAngles.z);
    }

    // Update is called once per frame
    void Update () 
    {
        // Turns 3 degrees per frame, so the speed follows the frame rate and does not stop when
        // timeScale is 0.
        this.transform.Rotate(new Vector3(0f, 3f, 0f), Space.Self);
    }
}
