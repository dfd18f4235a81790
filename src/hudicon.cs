using UnityEngine;

public class hudicon : MonoBehaviour 
{
    public int playerDisplay;
    public Texture2D[] icons;

    /// <summary>
    /// Places the icon for one player slot. The size is a square of width/15 with integer division.
    /// For example, at 1920×1080 the size is 128 and player 1 sits at x = 320 - 128 = 192, y = 1080
    /// - 135 = 945.
    /// </summary>
    void OnGUI()
    {
        // Player 1/All - Top Left
        if (playerDisplay == 1)
        {
            GetComponent<GUITexture>().pixelInset = new Rect(
                Screen.width / 6 - (Screen.width / 15), 
                Screen.height - (Screen.height / 8),
                Screen.width / 15, 
                Screen.width / 15);
        }
        // Player 2 - Top Center-Left
        else if (playerDisplay == 2)
        {
            GetComponent<GUITexture>().pixelInset = new Rect(
                (Screen.width / 6 + (Screen.width / 6)) - (Screen.width / 15), 
                Screen.height - (Screen.height / 8),
                Screen.width / 15, 
                Screen.width / 15);
        }
        // Player 3 - Top Center-Right
        else if (playerDisplay == 3)
        {
            GetComponent<GUITexture>().pixelInset = new Rect(
                Screen.width - ((Screen.width / 6) + (Screen.width / 6)), 
                Screen.height - (Screen.height / 8),
                Screen.width / 15, 
                Screen.width / 15);
        }
        // Player 4 - Top Right
        else if (playerDisplay == 4)
        {
            GetComponent<GUITexture>().pixelInset = new Rect(
                Screen.width - (Screen.width / 6), 
                Screen.height - (Screen.height / 8),
                Screen.width / 15, 
                Screen.width / 15);
        }
    }

    void Start () 
    {
        // If the player that the icon represents is active, set the icon to their selection
        GameObject gm_man = GameObject.Find("game_manager");
        // If there's less players than the playerdisplay, disable the icon
        if (gm_man.GetComponent<round_behaviour>().players < playerDisplay)
        {
            this.gameObject.SetActive(false);
        }
        // Otherwise set the graphic based on selection
        else
        {
            // Character is indexed by player number, and selections count from 1, so icon 0 is
            // selection 1.
            int char_sel = gm_man.GetComponent<round_behaviour>().Character[playerDisplay];
            GetComponent<GUITexture>().texture = icons[char_sel - 1];
        }
    }

	void Update () 
    {

	}
}
