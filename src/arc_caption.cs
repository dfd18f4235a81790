/*
 * Drives a UI Text from the gamemodes component on gamemode_manager. A content_type of 0 shows the
 * level number or an end message, and any other value shows the running timer as minutes, seconds
 * and hundredths. Both references are looked up in Start, so the manager object must exist by
 * then.
 */
using UnityEngine;
using UnityEngine.UI;

public class arc_caption : MonoBehaviour {
    
    /// <summary>
    /// 0 selects the level caption; every other value selects the timer.
    /// </summary>
    public int content_type;
    public gamemodes gm_man;
    public Text txt;

    // Use this for initialization
    void Start () {
        gm_man = GameObject.Find("gamemode_manager").GetComponent<gamemodes>();
        txt = GetComponent<Text>();
    }

    // Update is called once per frame
    void Update () {
	    if (content_type == 0) {
            if (!gm_man.arc_victory) {
                if (!gm_man.arc_game_over) {
                    txt.text = "LEVEL " + gm_man.arc_level_real;
                }
                else {
                    txt.text = "GAME OVER!";
                }
            }
            else {
                // On victory, endurance mode still reads "GAME OVER!" while other modes
                // congratulate.
                if (gm_man.arc_mode == "endurance") {
                    txt.text = "GAME OVER!";
                }
                else {
                    txt.text = "CONGRATULATIONS!";
                }
            }
        }
        else {
            if (!gm_man.arc_victory) {
                if (!gm_man.arc_game_over) {
                    float time = gm_man.arc_timer;
                    string time_to_write;
                    int minutes, seconds, milliseconds;
                    // From here the arithmetic works in hundredths of a second, so the variable
                    // named milliseconds ends up holding hundredths.
                    time *= 100;
                    // The cast applies to time before the division, so this is integer division;
                    // for 65.75 s, time is 6575 and minutes is 1.
                    minutes = (int)time / (100 * 60);
                    // Continuing 65.75 s: floor(65.75 - 60) gives 5 seconds, and 6575 - 500 - 6000
                    // gives 75 hundredths.
                    seconds = (int)Mathf.Floor((time / 100) - (minutes * 60));
                    milliseconds = (int)Mathf.Floor(time - (seconds * 100) - (minutes * 100 * 60));
                    // Each part below 10 gets a leading zero, so 65.75 s reads "01:05,75" and
                    // 3.0625 s reads "00:03,06"; minutes of 10 or more are written as is, so
                    // 605.25 s reads "10:05,25".
                    if (minutes <= 9) {
                        if (seconds <= 9) {
                            if (milliseconds <= 9) {
                                time_to_write = "0" + minutes + ":0" + seconds + ",0" + milliseconds;
                            }
                            else {
                                time_to_write = "0" + minutes + ":0" + seconds + "," + milliseconds;
                            }
                        }
                        else {
                            if (milliseconds <= 9) {
                                time_to_write = "0" + minutes + ":" + seconds + ",0" + milliseconds;
                            }
                            else {
                                time_to_write = "0" + minutes + ":" + seconds + "," + milliseconds;
                            }
                        }
                    }
                    else {
                        if (seconds <= 9) {
                            if (milliseconds <= 9) {
                                time_to_write = minutes + ":0" + seconds + ",0" + milliseconds;
                            }
                            else {
                                time_to_write = minutes + ":0" + seconds + "," + milliseconds;
                            }
                        }
                        else {
                            if (milliseconds <= 9) {
                                time_to_write = minutes + ":" + seconds + ",0" + milliseconds;
                            }
                            else {
                                time_to_write = minutes + ":" + seconds + "," + milliseconds;
                            }
                        }
                    }
                    txt.text = "TIME " + time_to_write;
                }
                else {
                    // The timer line is blank once the game is over or won.
                    txt.text = "";
                }
            }
            else {
                if (gm_man.arc_mode == "endurance") {
                    txt.text = "";
                }
                else {
                    txt.text = "";
                }
            }
        }
    }
}
