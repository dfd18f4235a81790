/*
 * Marks the selected arcade level on the level-select map with a blinking sprite. Each frame,
 * Update moves the sprite onto the icon for gamemodes.arc_level and arc_path. A repeating invoke
 * toggles the SpriteRenderer every 0.25 s.
 */
using UnityEngine;

public class arc_levelselect_flicker : MonoBehaviour {

    public arc_manager menu_manager;
    public bool onState = true;

    // Use this for initialization
    void Start () {
	    InvokeRepeating("Flickerer", 0.25f, 0.25f);
    }

    // Update is called once per frame
    void Update () {
        // This local variable shadows the gamemodes type, which is why the type is written as
        // global::gamemodes below.
        GameObject gamemodes = GameObject.Find("gamemode_manager");
        int level_index = gamemodes.GetComponent<global::gamemodes>().arc_level;
        GameObject targetIcon;
        // Level 1 or below uses the first solo icon, and level 10 or above the second. Levels 2 to
        // 9 index the path arrays at level minus 2, so level 5 on path 1 uses
        // arc_level_icons_center[3]; any path other than 0 or 1 uses the right array.
        if (level_index <= 1) {
            targetIcon = menu_manager.arc_level_icons_solo[0];
        }
        else if (level_index >= 10) {
            targetIcon = menu_manager.arc_level_icons_solo[1];
        }
        else if (gamemodes.GetComponent<global::gamemodes>().arc_path == 0) {
            targetIcon = menu_manager.arc_level_icons_left[level_index - 2];
        }
        else if (gamemodes.GetComponent<global::gamemodes>().arc_path == 1) {
            targetIcon = menu_manager.arc_level_icons_center[level_index - 2];
        }
        else {
            targetIcon = menu_manager.arc_level_icons_right[level_index - 2];
        }
        
        transform.position = targetIcon.transform.position;
    }

    public void StopFlickering() {
        GetComponent<SpriteRenderer>().enabled = true;
        onState = true;
        CancelInvoke("Flickerer");
    }

    public void Reset() {
        // Cancelling first keeps repeated Reset calls from stacking several toggles.
        CancelInvoke("Flickerer");
        GetComponent<SpriteRenderer>().enabled = true;
        onState = true;
        InvokeRepeating("Flickerer", 0.25f, 0.25f);
    }

    void Flickerer() {
        if (onState) {
            GetComponent<SpriteRenderer>().enabled = false;
            onState = false;
        }
        else {
            GetComponent<SpriteRenderer>().enabled = true;
            onState = true;
        }
    }
}
