using UnityEngine;

/// <summary>
/// Spins the menu background by changing the material's _Rotation value.
/// </summary>
public class menu_bg : MonoBehaviour {
    Material mat;
    public float scrollSpeed = 500;
	// Use this for initialization
	void Start () {
        // Reading .material gives this renderer its own material copy, so other objects using it
        // are not spun.
        mat = GetComponent<Renderer>().material;
    }
	
	// Update is called once per frame
	void Update () {
        float z_rot = mat.GetFloat("_Rotation");
        // With the default 500 the rotation grows by 12.5 per second.
        float new_rot = z_rot + (0.025f * scrollSpeed) * Time.deltaTime;

        mat.SetFloat("_Rotation", new_rot);
    }
}
