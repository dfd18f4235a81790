/*
 * Tints this object's Projector material with a player's color. ChangeColor stores the player and
 * clears set, so the next Update builds a new material.
 */
using UnityEngine;

public class player_shadow : MonoBehaviour 
{
    public Texture[] textures;
    public int player;
    public bool set;
	
    // Use this for initialization
    void Start () 
    {
        set = false;
    }

    public void ChangeColor (int pla){
        player = pla;
        set = false;
    }


    // Update is called once per frame
    void Update () 
    {
        // Player 0 leaves the material untouched. -1 gets a fixed purple, and any other value
        // indexes options_manager.playerColors.
        if (!set && player != 0) 
        {
            set = true;
            Material temp = new Material (GetComponent<Projector>().material);
            
            if (player == -1)
            {
                temp.color = new Color(178f/255f,0f,220f/255f);
            }
            else
            {
                temp.color = options_manager.playerColors[player];
            }

            GetComponent<Projector>().material = temp;
        }
    }
}
