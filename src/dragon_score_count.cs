/*
 * Shows one player's health as a two-digit label tinted in that player's color. Start hides the
 * label if there is no round manager or too few players, stores its resting position and lifts it
 * 150 units. Update then slides it back at 250 units per second.
 */
using UnityEngine;
using UnityEngine.UI;

public class dragon_score_count : MonoBehaviour
{
    public int display_player;
    Vector3 orig_pos;


    round_manager_dragon manager;
    bool anim_state = true;

    void Start()
    {
        GameObject manager_obj = GameObject.Find("round_manager_dragon");
        manager = manager_obj ? manager_obj.GetComponent<round_manager_dragon>() : null;
        if(!manager)
        {
            gameObject.SetActive(false);
            return;
        }
        // With 3 players, a label for player 4 is hidden.
        if (manager.players < display_player)
        {
            gameObject.SetActive(false);
            return;
        }

        if (manager.players == 2 && display_player == 2)
        {
            transform.localPosition=new Vector3(400,transform.localPosition.y,transform.localPosition.z);
        }

        Color c = options_manager.playerColors[display_player];
        GetComponent<Gradient>().topColor = c;
        GetComponent<Gradient>().bottomColor = c;

        // A black player color gets a white outline.
        if (c == Color.black)
            GetComponent<Outline>().effectColor = Color.white;

        orig_pos = transform.localPosition;
        transform.localPosition=new Vector3(transform.localPosition.x,transform.localPosition.y+150,transform.localPosition.z);
    }

    void Update()
    {
        if (manager.playerObjects[display_player])
        {
            float h = manager.playerObjects[display_player].GetComponent<arena_polar_controller>().Health;
            // A health of 7 is shown as "07".
            if(h>9)
                GetComponent<Text>().text = h.ToString();
            else
                GetComponent<Text>().text = "0"+h.ToString();
        }
        else
            GetComponent<Text>().text = "00";

        if(anim_state)
        {
            transform.localPosition = Vector3.MoveTowards(transform.localPosition, orig_pos, 250*Time.deltaTime);
            // MoveTowards lands exactly on the target once it is within a step, so this equality
            // ends the slide.
            if(transform.localPosition==orig_pos)
                anim_state=false;
        }


    }

}
