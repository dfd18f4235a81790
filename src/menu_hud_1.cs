using UnityEngine;

/// <summary>
/// Stretches the GUITexture over the whole screen each GUI pass, so it follows resolution changes.
/// </summary>
public class menu_hud_1 : MonoBehaviour {


    void OnGUI()
    {
        GetComponent<GUITexture>().pixelInset = new Rect(0,0,Screen.width,Screen.height);
    }

	// Use this for initialization
	void Start () {	
	}
	
	// Update is called once per frame
	void Update () {
	}
}
