using UnityEngine;

using UnityEngine.UI;

/// <summary>
/// Per-player costume picker. On enable it fills each text entry with costume_info names for the
/// player's character, greys the locked ones and starts at the saved costume. Update reads that
/// player's numbered axes and buttons and wraps the selection within the character's costume count.
/// UpdateCostume stores a choice only when it is unlocked. Accept hands off to CharSel_Ready and
/// closes the picker; decline calls Costume_BackOut and closes it. A 15-frame cooldown spaces out
/// scrolling.
/// </summary>
public class mini_costume_select : MonoBehaviour {
    public GameObject[] text_objects;
    public GameObject menu_manager;
    public int menu_type = 1;
    
    public bool menu_active;
     public int selection;
    public AudioClip menuScrollSound;
    public AudioClip menuErrorSound;

    int playerChar = 1;
    int cooldown = 0;
	// Use this for initialization
	void Start () {
        GetComponent<AudioSource>().volume = GetComponent<AudioSource>().volume * options_manager.sfxVolume * options_manager.masterVolume;
	}
	
	void OnEnable () {
        for (int i = 0; i < text_objects.Length; i++)
        {
            text_objects[i].GetComponent<Text>().text = string.Empty;
        }

        // menu_type is the player number here: it indexes playerColors, playerChars and
        // playerCostumes, and it is appended to input names, as in "Vertical2".
        GetComponent<SpriteRenderer>().color = options_manager.playerColors[menu_type];

        GameObject gm = GameObject.Find("gamemode_manager");
        // playerChars values are 1-based, which is why the costume tables are indexed with
        // playerChar - 1.
        playerChar = gm.GetComponent<gamemodes>().playerChars[menu_type];
        for (int i = 0; i < text_objects.Length; i++)
        {
            // Entry i shows costume i, so text_objects must not be longer than the second
            // dimension of the name table.
            text_objects[i].GetComponent<Text>().text = costume_info.name[playerChar-1, i];
            if (!options_manager.costumes_unlocked[playerChar-1, i])
            {
                text_objects[i].GetComponent<Gradient>().topColor = Color.gray;
                text_objects[i].GetComponent<Gradient>().bottomColor = Color.gray;
            }
            else
            {
                text_objects[i].GetComponent<Gradient>().topColor = Color.yellow;
                text_objects[i].GetComponent<Gradient>().bottomColor = Color.red;
            }

            this.selection = options_manager.costumes[playerChar-1];
        }
        menu_active = true;
    }

    void OnDisable()
    {
        menu_active = false;
    }

	void Update () {
	    if(menu_active)
        {
            // The cooldown counts frames, not seconds: 15 frames is a quarter second at 60 fps.
            if (cooldown > 0)
            {
                cooldown--;
                return;
            }

            //Menu Down
            if (Input.GetAxisRaw("Vertical" + menu_type) > 0 || Input.GetAxisRaw("Vertical_dpad" + menu_type) > 0)
            {

                // Costume counts per character: 1 and 12 have five (0 to 4), 3 and 11 have four (0
                // to 3), and every other character has three (0 to 2). A positive axis steps back,
                // and from 0 it wraps to the last costume.
                if (playerChar == 1 || playerChar == 12)
                {
                    if (selection - 1 != -1)
                    {
                        selection--;
                    }
                    else
                    {
                        selection = 4;
                    }
                }
                else if (playerChar == 3 || playerChar == 11)
                {
                    if (selection - 1 != -1)
                    {
                        selection--;
                    }
                    else
                    {
                        selection = 3;
                    }
                }
                else
                {
                    if (selection - 1 != -1)
                    {
                        selection--;
                    }
                    else
                    {
                        selection = 2;
                    }
                }

                // Selection moves even onto a locked costume, so the player can scroll past it,
                // but the podium model and stored costume change only for unlocked ones.
                if (UpdateCostume())
                    menu_manager.GetComponent<menu_manager>().Update_Podium_Prefab(menu_type);
                cooldown = 15;
                this.GetComponent<AudioSource>().clip = menuScrollSound;
                this.GetComponent<AudioSource>().Play();
            }

            //Menu Up
            else if (Input.GetAxisRaw("Vertical" + menu_type) < 0 || Input.GetAxisRaw("Vertical_dpad" + menu_type) < 0)
            {
                // A negative axis steps forward; for example, character 3 at selection 3 wraps to
                // 0.
                if (playerChar == 1 || playerChar == 12)
                {
                    if (selection + 1 != 5)
                    {
                        selection++;
                    }
                    else
                    {
                        selection = 0;
                    }
                }
                else if (playerChar == 3 || playerChar == 11)
                {
                    if (selection + 1 != 4)
                    {
                        selection++;
                    }
                    else
                    {
                        selection = 0;
                    }
                }
                else
                {
                    if (selection + 1 != 3)
                    {
                        selection++;
                    }
                    else
                    {
                        selection = 0;
                    }
                }
                if (UpdateCostume())
                    menu_manager.GetComponent<menu_manager>().Update_Podium_Prefab(menu_type);
                cooldown = 15;
                this.GetComponent<AudioSource>().clip = menuScrollSound;
                this.GetComponent<AudioSource>().Play();
            }

            //Menu Accept
            else if (Input.GetButtonDown("Jump" + menu_type))
            {
                // Accept succeeds only on an unlocked costume. Otherwise the error sound plays and
                // the picker stays open.
                if (UpdateCostume())
                {
                    menu_manager.GetComponent<menu_manager>().CharSel_Ready(menu_type);
                    // Deactivating runs OnDisable, which clears menu_active.
                    this.gameObject.SetActive(false);
                }
                else
                {
                    this.GetComponent<AudioSource>().clip = menuErrorSound;
                    this.GetComponent<AudioSource>().Play();
                }
            }

            //Menu Decline
            else if (Input.GetButtonDown("taunt" + menu_type))
            {
                menu_manager.GetComponent<menu_manager>().Costume_BackOut(menu_type);
                this.gameObject.SetActive(false);
            }
        }
	}

    /// <summary>
    /// Returns whether the selected costume is unlocked for this character. If it is, writes it to
    /// this player's slot in gamemodes.playerCostumes and to the saved costume for the character.
    /// </summary>
    bool UpdateCostume()
    {
        GameObject gm = GameObject.Find("gamemode_manager");
        if (options_manager.costumes_unlocked[playerChar - 1, selection])
        {
            gm.GetComponent<gamemodes>().playerCostumes[menu_type] = selection;
            options_manager.costumes[playerChar - 1] = selection;
            return true;
        }
        return false;
    }

}
