using UnityEngine;
using UnityEngine.UI;

public class ScoreText : MonoBehaviour {

    private GameObject gm_manager;
    public int playerDisplay;

	// Use this for initialization
	void Start () {
        gm_manager = GameObject.Find("gamemode_manager");
    }
	
	// Update is called once per frame
	void Update () {
        // playerDisplay indexes playerScore directly, so it must be a valid index into that array.
        int score = gm_manager.GetComponent<gamemodes>().playerScore[playerDisplay];
        GetComponent<Text>().text = score.ToString();
	}
}
