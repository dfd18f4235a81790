/*
 * Drives one player's UI Image as a fill-based health bar in the rave round. Start sets the bar's
 * colour, and Update waits for that slot's player object to find its controller and a scale, then
 * sets the fill every frame.
 */
using UnityEngine;
using UnityEngine.UI;

/*
  function: starts running.
  change: nothing
*/
public class viscount_healthbars : MonoBehaviour
{
    public round_manager_rave rave_manager;
    arena_rave_controller cont;
    public Image bar;

    public int playerDisplay = 1;
    float maxHealth = 100.0f;
    float healthThreshold = 160.0f; //second bar works

    bool unevenMode = false;

    void Start()
    {
        // Character indices above 10 get one fixed colour; all others use the slot's colour from
        // the options.
        if (rave_manager.gm_manager.playerChars[playerDisplay] > 10)
            bar.color = new Color(0.69803922f, 0, 220.0f / 255.0f, 1.0f);
        else
            bar.color = options_manager.playerColors[playerDisplay];
    }

    /*
      function: rumns until real-time bar edit for every frame
      change: updates health bars
    */
    void Update() 
    {
        if (!cont)
        {
            if (rave_manager.playerObjects[playerDisplay])
            {
                cont = rave_manager.playerObjects[playerDisplay].GetComponent<arena_rave_controller>();

                if (rave_manager.isTeamBattle)
                {
                    unevenMode = true;

                    // In team battles slot 3 scales by three times the controller's MaxHealth and
                    // other slots by two.
                    if (playerDisplay == 3)
                        maxHealth = cont.MaxHealth * 3.0f;
                    else
                        maxHealth = cont.MaxHealth * 2.0f;

                    if (rave_manager.medalMode || rave_manager.ArcActive)
                        healthThreshold = 60.0f;
                }
                else
                    maxHealth = cont.MaxHealth * 2.0f;
            }
        }
        else
        {
            if (!unevenMode)
            {
                // Only slot 1 tracks health: with MaxHealth 100 the scale is 200, so Health 50
                // gives a fill of 0.75. Other slots stay full.
                if (playerDisplay == 1)
                    bar.fillAmount = 1.0f - (cont.Health / maxHealth);
                else
                    bar.fillAmount = 1.0f;
            }                
            else
            {
                if (playerDisplay == 1)
                {
                    // Above the threshold a second formula applies: with a threshold of 160,
                    // Health 200 gives 0.5 - 40/160 = 0.25.
                    if (cont.Health <= healthThreshold)
                        bar.fillAmount = 1.0f - (cont.Health / maxHealth);
                    else   
                        bar.fillAmount = 0.5f - ((cont.Health - healthThreshold) / healthThreshold);
                }
                else
                    bar.fillAmount = 1.0f;
            }
        }
    }
}
