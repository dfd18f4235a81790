/*
 * Shows one player's health as a two-digit label on the rave arena HUD, tinted with that player's
 * color. Start hides the label when there is no round manager or fewer players than its index,
 * saves its laid-out position and lifts it 150 units. Update reads the health from that player's
 * controller every frame and slides the label back down to the saved position once.
 */
using UnityEngine;
using UnityEngine.UI;

public class arena_rave_score_count : MonoBehaviour
{
    /// <summary>
    /// Index into both the player color list and the manager's playerObjects; a label whose index
    /// exceeds the player count is hidden, e.g. players 2 and display_player 3.
    /// </summary>
    public int display_player = 0;
    private Vector3 orig_pos;
    private bool anim_state = true;

    void Start()
    {
        GameObject myRoundManager = GameObject.Find("round_manager_rave");
        if (!myRoundManager)
        {
            gameObject.SetActive(false);
            return;
        }
        if (myRoundManager.GetComponent<round_manager_rave>().players < display_player)
        {
            gameObject.SetActive(false);
            return;
        }
        // With exactly two players, the second player's label is moved to x 400.
        if(myRoundManager.GetComponent<round_manager_rave>().players == 2 && display_player == 2)
        {
            transform.localPosition = new Vector3(400, transform.localPosition.y, transform.localPosition.z);
        }
        Color myColor = options_manager.playerColors[display_player];
        GetComponent<Gradient>().topColor = myColor;
        GetComponent<Gradient>().bottomColor = myColor;
        // A black player color gets a white outline instead.
        if(myColor == Color.black)
        {
            ((Shadow)GetComponent<Outline>()).effectColor = Color.white;
        }
        // The final position must be stored before the label is lifted, because Update moves it
        // back to this point.
        orig_pos = transform.localPosition;
        transform.localPosition = new Vector3(transform.localPosition.x, transform.localPosition.y + 150, transform.localPosition.z);
    }

    void Update()
    {
        GameObject myRoundManager = GameObject.Find("round_manager_rave");
        if (myRoundManager.GetComponent<round_manager_rave>().playerObjects[display_player])
        {
            float myHealth = myRoundManager.GetComponent<round_manager_rave>().playerObjects[display_player].GetComponent<arena_rave_controller>().Health;
            // Pads to two digits: health 7 shows "07", 12 shows "12"; a missing player object
            // shows "00".
            if (myHealth > 9)
            {
                GetComponent<Text>().text = myHealth.ToString();
            }
            else
            {
                GetComponent<Text>().text = "0" + myHealth.ToString();
            }
        }
        else
        {
            GetComponent<Text>().text = "00";
        }
        if (anim_state)
        {
            // At 250 units per second the 150-unit lift takes 0.6 s; MoveTowards lands exactly on
            // the target, so the equality test ends the animation.
            transform.localPosition = Vector3.MoveTowards(transform.localPosition, orig_pos, 250 * Time.deltaTime);
            if (transform.localPosition == orig_pos)
            {
                anim_state = false;
            }
        }
    }
}
