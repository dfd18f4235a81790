/*
 * Holds part of menu_manager: menu ids, selection highlighting, the leaderboard text toggle and
 * username checks, plus two serializable data classes. The selection helpers share the fields
 * selection, menu and minSelection; selection counts menu_items from 1, 0 means nothing is
 * highlighted, and highlighting sets the item's text_script_new timer to -0.5. EasterEggCheck
 * compares the first username to fixed names to show popups, or in one case to unlock everything
 * and save. It compares the second username to keywords that grant one inventory item, clear the
 * inventory or change arena indexes.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;


public partial class menu_manager : MonoBehaviour
{
	/// <summary>
	/// Numbered menu ids; in this part only intro is referenced, while menus 21 and 23 are checked
	/// as raw numbers.
	/// </summary>
	private enum Menu_Type{
		main = 1,
		character = 2,
		adventure = 3,
		arcade = 4,
		online = 5,
		arena_select = 6,
		tourney = 7,
		credits = 8,
		intro = 9,
		tourney_end = 10,
		loading = 0
	}

	/// <summary>
	/// On menu 21 this shows the leaderboard text and requests public scores for the current
	/// username, picking endurance when selection is 3 and short otherwise, with a _coop suffix in
	/// team battles. Every other menu stops score requests and hides the text.
	/// </summary>
	void UpdateLBText()
	{
		if(menu == 21)
		{
			menu_lboard_txt.SetActive(true);

			string m = "short";
			if(selection == 3)
			{
				m = "endurance";
			}

			string c = string.Empty;
			if(IsTeamBattle)
			{
				c = "_coop";
			}
			menu_lboard_code.GetScoresPublic(m,options_manager.username,c);
		}
		else
		{
			menu_lboard_code.StopScores();
			menu_lboard_txt.SetActive(false);
		}
	}

	void StartCharSelect()//LINKED TO START BUTTON FROM FIRST MENU
	{
		// Enters the intro menu at its minimum selection and restarts that item's text timer, so
		// minSelection needs an entry at index 9.
		menu = (int)Menu_Type.intro;
		selection = minSelection[menu];

		if(selection != 0)
		{
			GameObject temp_item = menu_items[selection-1];
			temp_item.GetComponentInChildren<text_script_new>().timer = -0.5f;
		}
	}

	/// <summary>
	/// Resets selection to the menu's minimum, except on menu 23 where the stored cust_cost_sel is
	/// used instead, then highlights that item; item n is menu_items[n-1].
	/// </summary>
	void UpdateSelected()
	{
		selection = minSelection[menu];


		if(menu == 23)//Custom ship grid
		{
			selection = cust_cost_sel;
		}

		if(selection != 0)
		{
			GameObject temp_item = menu_items[selection-1];
			temp_item.GetComponentInChildren<text_script_new>().timer = -0.5f;
		}
	}

	/// <summary>
	/// Like UpdateSelected but keeps the current selection instead of resetting it to the minimum.
	/// </summary>
	void UpdateSelection()
	{

		if(menu == 23)
		{
			selection = cust_cost_sel;
		}

		if(selection != 0)
		{
			GameObject temp_item = menu_items[selection-1];
			temp_item.GetComponentInChildren<text_script_new>().timer = -0.5f;
		}
	}

	void EasterEggCheck()
	{
		// The two usernames are checked independently, so one call can both show a first-player
		// popup and grant a second-player item.
		string cmp = options_manager.username;

		if(cmp == "TesterAlpha" || cmp == "TesterBravo" || cmp == "TesterCharlie" || cmp == "TesterDelta" || cmp == "TesterEcho" || cmp == "TesterFoxtrot" || cmp == "TesterGolf" || cmp == "TesterHotel")
		{
			gm_manager.PopUp("[CRSHBORT] membership unlocked!",0,false,7f);
		}
		else if(cmp == "Veteranone" || cmp == "VeteranOne" || cmp == "VeteranTwo")
		{
			gm_manager.PopUp("Bash veteran award unlocked!",22,false,7f);
		}
		else if(cmp == "StreamerOne")
		{
			gm_manager.PopUp("Bugged game mechanics unlocked!",0,false,7f);
		}
		else if(cmp == "Debug")
		{
			// Unlocks on both this menu and the gamemode manager, then saves options.
			gm_manager.PopUp("Everything unlocked!",22,false,7f);
			UnlockAll();
			gm_manager.UnlockAll();
			option_saveload.Options_Saver();
		}


		cmp = options_manager.username_player2;

		// Each keyword follows one pattern: if Give_Item succeeds, unequip everything, set the ID
		// of the last inventory entry, mark it equipped at one index, save, show a popup and play
		// the new-item sound. When Give_Item returns false, nothing changes.
		if(cmp == "LOOT")
		{
			if(item_info.Give_Item())
			{
				item_info.UnEquip_All();
				item_info.inventory[item_info.inventory.Count-1].ID = 1;
				item_info.inventory[item_info.inventory.Count-1].equipped[0] = true;
				option_saveload.Options_Saver();

				gm_manager.PopUp("LOOT",0,false,7f);
				announcer.GetComponent<menu_announcer>().Sound_New_Item();
			}
		}
		else if(cmp == "LIFE")
		{
			if(item_info.Give_Item())
			{
				item_info.UnEquip_All();
				item_info.inventory[item_info.inventory.Count-1].ID = 21;
				item_info.inventory[item_info.inventory.Count-1].equipped[0] = true;
				option_saveload.Options_Saver();

				gm_manager.PopUp("LIFE",0,false,7f);
				announcer.GetComponent<menu_announcer>().Sound_New_Item();
			}
		}
		else if(cmp == "MAGNET")
		{
			if(item_info.Give_Item())
			{
				item_info.UnEquip_All();
				item_info.inventory[item_info.inventory.Count-1].ID = 6;
				item_info.inventory[item_info.inventory.Count-1].equipped[1] = true;
				option_saveload.Options_Saver();

				gm_manager.PopUp("MAGNET",1,false,7f);
				announcer.GetComponent<menu_announcer>().Sound_New_Item();
			}
		}
		else if(cmp == "BOW")
		{
			if(item_info.Give_Item())
			{
				item_info.UnEquip_All();
				item_info.inventory[item_info.inventory.Count-1].ID = 9;
				item_info.inventory[item_info.inventory.Count-1].equipped[2] = true;
				option_saveload.Options_Saver();

				gm_manager.PopUp("BOW",2,false,7f);
				announcer.GetComponent<menu_announcer>().Sound_New_Item();
			}
		}
		else if(cmp == "JANITOR")
		{
			if(item_info.Give_Item())
			{
				item_info.UnEquip_All();
				item_info.inventory[item_info.inventory.Count-1].ID = 4;
				item_info.inventory[item_info.inventory.Count-1].equipped[3] = true;
				option_saveload.Options_Saver();

				gm_manager.PopUp("JANITOR",3,false,7f);
				announcer.GetComponent<menu_announcer>().Sound_New_Item();
			}
		}
		else if(cmp == "FARMER")
		{
			if(item_info.Give_Item())
			{
				item_info.UnEquip_All();
				item_info.inventory[item_info.inventory.Count-1].ID = 3;
				item_info.inventory[item_info.inventory.Count-1].equipped[4] = true;
				option_saveload.Options_Saver();

				gm_manager.PopUp("FARMER",4,false,7f);
				announcer.GetComponent<menu_announcer>().Sound_New_Item();
			}
		}
		else if(cmp == "HUNTER")
		{
			if(item_info.Give_Item())
			{
				item_info.UnEquip_All();
				item_info.inventory[item_info.inventory.Count-1].ID = 13;
				item_info.inventory[item_info.inventory.Count-1].equipped[5] = true;
				option_saveload.Options_Saver();

				gm_manager.PopUp("HUNTER",5,false,7f);
				announcer.GetComponent<menu_announcer>().Sound_New_Item();
			}
		}
		else if(cmp == "PUNK")
		{
			if(item_info.Give_Item())
			{
				item_info.UnEquip_All();
				item_info.inventory[item_info.inventory.Count-1].ID = 16;
				item_info.inventory[item_info.inventory.Count-1].equipped[6] = true;
				option_saveload.Options_Saver();

				gm_manager.PopUp("PUNK",6,false,7f);
				announcer.GetComponent<menu_announcer>().Sound_New_Item();
			}
		}
		else if(cmp == "BDAY")
		{
			if(item_info.Give_Item())
			{
				item_info.UnEquip_All();
				item_info.inventory[item_info.inventory.Count-1].ID = 2;
				item_info.inventory[item_info.inventory.Count-1].equipped[7] = true;
				option_saveload.Options_Saver();

				gm_manager.PopUp("BDAY",7,false,7f);
				announcer.GetComponent<menu_announcer>().Sound_New_Item();
			}
		}
		else if(cmp == "COWBOY")
		{
			if(item_info.Give_Item())
			{
				item_info.UnEquip_All();
				item_info.inventory[item_info.inventory.Count-1].ID = 10;
				item_info.inventory[item_info.inventory.Count-1].equipped[10] = true;
				option_saveload.Options_Saver();

				gm_manager.PopUp("COWBOY",10,false,7f);
				announcer.GetComponent<menu_announcer>().Sound_New_Item();
			}
		}
		else if(cmp == "SCIENCE")
		{
			if(item_info.Give_Item())
			{
				item_info.UnEquip_All();
				item_info.inventory[item_info.inventory.Count-1].ID = 17;
				item_info.inventory[item_info.inventory.Count-1].equipped[11] = true;
				option_saveload.Options_Saver();

				gm_manager.PopUp("SCIENCE",11,false,7f);
				announcer.GetComponent<menu_announcer>().Sound_New_Item();
			}
		}
		else if(cmp == "AFROGOD")
		{
			if(item_info.Give_Item())
			{
				item_info.UnEquip_All();
				item_info.inventory[item_info.inventory.Count-1].ID = 22;
				// Uses the same equipped index, 11, as SCIENCE.
				item_info.inventory[item_info.inventory.Count-1].equipped[11] = true;
				option_saveload.Options_Saver();

				gm_manager.PopUp("AFROGOD",11,false,7f);
				announcer.GetComponent<menu_announcer>().Sound_New_Item();
			}
		}
		else if(cmp == "WINTER")
		{
			if(item_info.Give_Item())
			{
				item_info.UnEquip_All();
				item_info.inventory[item_info.inventory.Count-1].ID = 37;
				// Marks the item equipped at all twelve indexes, 0 to 11.
				for(int i = 0; i < 12; i++)
				{
					item_info.inventory[item_info.inventory.Count-1].equipped[i] = true;
				}
				option_saveload.Options_Saver();

				gm_manager.PopUp("WINTER",0,false,7f);
				announcer.GetComponent<menu_announcer>().Sound_New_Item();
			}
		}
		else if(cmp == "CLEAR")
		{
			// Clears the inventory with no Give_Item check and saves the result.
			item_info.inventory.Clear();
			option_saveload.Options_Saver();
			gm_manager.PopUp("Inventory cleared.",0,false,7f);
		}
		else if(cmp == "DANCETEST")
		{
			gm_manager.PopUp("DANCETEST - Don't report bugs with this on",0,false,7f);

			// Overwrites columns 0 to 4 of row 2 of indexes_by_gamemode with 29 to 33; nothing is
			// saved here, so the change exists only in memory.
			arena_info.indexes_by_gamemode[2,0] = 29;
			arena_info.indexes_by_gamemode[2,1] = 30;
			arena_info.indexes_by_gamemode[2,2] = 31;
			arena_info.indexes_by_gamemode[2,3] = 32;
			arena_info.indexes_by_gamemode[2,4] = 33;
		}
	}
}

/// <summary>
/// Serializable so Unity can show and store it in the inspector: a name plus one prefab array per
/// group.
/// </summary>
[Serializable]
public class Prefabs_Chars
{
	public string name;
	public GameObject[] prefab_crate,prefab_balls,prefab_pogo,prefab_polar,prefab_tank,prefab_dash,prefab_rave;
}

/// <summary>
/// Serializable string pools, one array per group, including a boss pool.
/// </summary>
[Serializable]
public class arcade_pools
{
	public string[] pool_crate,pool_balls,pool_pogo,pool_polar,pool_tank,pool_dash,pool_medieval,pool_rave,pool_boss;
}
