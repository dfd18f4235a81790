/*
 * Rebuilds the menu screen for the current value of `menu`. It sets the labels, gradient colors
 * and positions of ten shared item slots, the caption, and whether the podium is shown. Each call
 * first resets the item colors to yellow/red. It restores the vertical list layout when leaving
 * the main menu. It then takes exactly one branch keyed by `menu`, and the branch writes the
 * labels for that screen. Slots 0–7 hold the selectable entries, slot 8 holds the main menu's
 * extra entry, and slot 9 holds the description line that often depends on `selection`. Labels
 * persist between calls, so a branch must overwrite or blank every slot it does not use. A branch
 * with an empty body leaves the previous screen's labels in place. The `hasPodium` flag gathered
 * by the branch decides at the end whether `main_podium` is shown or animated out.
 */
using UnityEngine;
using UnityEngine.UI;

public partial class menu_manager : MonoBehaviour
{
  #region Actions and Events
  /// <summary>
  /// Reads only instance state (`menu`, `selection`, option values) and writes only UI state. Call
  /// it again whenever any of those values change.
  /// </summary>
  private void UpdateMenu ()      //update the menu item texts, colors and positions
  {
    // Set to 60 by the podium branches, but nothing in this method reads it after that.
    float moveDown = 0f;
    // Each branch that wants the podium sets this to true. It starts false, so every other menu
    // asks the podium to animate out at the end.
    bool hasPodium = false;

    // Every screen except 23 and 41 starts from yellow/red on slots 0–7. A branch then only has to
    // gray out its disabled entries. Without this reset, a gray slot from the previous screen
    // would stay gray. Menu 23 colors its own slots, and menu 41 keeps whatever colors it already
    // had.
    if (menu != 23 && menu != 41)
    {
      for (int i = 0; i < 8; i++)
      {
        menu_items[i].GetComponent<Gradient>().topColor = Color.yellow;
        menu_items[i].GetComponent<Gradient>().bottomColor = Color.red;
      }
    }

    // `menu_icons[0]` being active marks that the main menu layout is still applied. The reset
    // below therefore runs once, on the first call after leaving menu 1, rather than every call.
    if (menu != 1 && menu_icons[0].activeSelf == true)
    {
      // Hides the main menu icon group and the ninth item, which only the main menu uses.
      menu_icons[0].SetActive(false);
      menu_items[8].SetActive(false);
      // Y positions for the vertical list layout, spaced 0.5 units apart from the top. Only the
      // first eight entries are read by the loop. Slot 9 is placed separately at -2.45.
      float[] items = {
        1.75f,
        1.25f,
        .75f,
        .25f,
        -.25f,
        -.75f,
        -1.25f,
        -1.75f,
        -2f,
        -2.45f
      };
      // For example, slot 3 goes back to local y 0.25 and slot 7 to y -1.75, with x and z at 0.
      // This undoes the icon-relative placement done in menu 1.
      for (int i = 0; i < 8; i++)       //reset item positions
      {
        menu_items[i].transform.localPosition = new Vector3(0, items[i], 0);
      }
      // Moves the description line back under the list, at x 0, undoing the main menu's x
      // alignment.
      menu_items[9].transform.localPosition = new Vector3(0, -2.45f, 0);
    }

    #region Main Menu
    // The main menu is the only screen with icons and a ninth item. It switches them on here, and
    // the reset above switches them off again when `menu` changes.
    if (menu == 1)
    {
      menu_icons[0].SetActive(true);
      menu_items[8].SetActive(true);

      // Repeats the same yellow/red reset already applied above, before two entries are grayed
      // out.
      for (int i = 0; i < 8; i++)
      {
        menu_items[i].GetComponent<Gradient>().topColor = Color.yellow;
        menu_items[i].GetComponent<Gradient>().bottomColor = Color.red;
      }

    // Slots 2 and 5 are grayed right after their labels are set. Only their gradient colors change
    // here.
    menu_texts[0].text = "ADVENTURE";
    menu_texts[1].text = "ARCADE";
    menu_texts[2].text = "PARTY";
    menu_items[2].GetComponent<Gradient>().topColor = Color.gray;
    menu_items[2].GetComponent<Gradient>().bottomColor = Color.gray;

    menu_texts[3].text = "TOURNEY";
    menu_texts[4].text = "BATTLE";
    menu_texts[5].text = "ONLINE";
    menu_items[5].GetComponent<Gradient>().topColor = Color.gray;
    menu_items[5].GetComponent<Gradient>().bottomColor = Color.gray;

    menu_texts[6].text = "EXTRAS";
    menu_texts[7].text = "OPTIONS";
    menu_texts[8].text = "QUIT";

      // Lays the nine entries out under their icons instead of in a list. Item i sits 0.6 units
      // below icon i+1; for example, item 0 goes under icon 1, because icon 0 is the group
      // container toggled above.
      for (int i = 0; i < 9; i++)      //item placement to icons
      {
      menu_items[i].transform.localPosition = menu_icons[i+1].transform.localPosition
          + (Vector3.down * .6f);
      }
      // Only x is taken from icon 2. The description keeps its current y, so it stays on the line
      // set by the list layout.
      menu_items[9].transform.localPosition = new Vector3(menu_icons[2].transform.localPosition.x, menu_items[9].transform.localPosition.y, 0); //description placement

      // `selection` is 1-based here: selection 1 describes slot 0, up to selection 9 for slot 8.
      // Any other value leaves the previous description text unchanged.
      if (selection == 1)
      {
      menu_texts[9].text = "Experience the Story and Challenge modes of Crash Bash LIVE (1-2 Players)";
      }
      else if (selection == 2)
      {
      menu_texts[9].text = "Battle against time along wicked modifiers (1-2 Players)";
      }
      else if (selection == 3)
      {
      menu_texts[9].text = "Immersive board games set at historic locations (1-4 Players)";
      }
      else if (selection == 4)
      {
      menu_texts[9].text = "Battle in a set of arenas to decide the overall winner (1-4 Players)";
      }
      else if (selection == 5)
      {
      menu_texts[9].text = "Choose a battle arena and fight (1-4 Players)";
      }
      else if (selection == 6)
      {
      menu_texts[9].text = "Challenge players online (1-2 Players)";
      }
      else if (selection == 7)
      {
      menu_texts[9].text = "Customize characters and other extra features";
      }
      else if (selection == 8)
      {
      menu_texts[9].text = "Change graphics, audio and other settings";
      }
      else if (selection == 9)
      {
      menu_texts[9].text = "Stop the show";
      }
      // `buildNumber` is appended straight after the title with no separator, so any spacing must
      // come from its own text.
      menu_caption.text = "CRASH BASH LIVE!" + buildNumber;

      // The main menu is one of the screens that keep the podium visible.
      moveDown = 60f;
      hasPodium = true;
    }
    #endregion
    #region Online Battle
    else if (menu == 2)
    {
      // The online screens (2–12) use up to three rows. The remaining rows, 3–7 and the
      // description, are blanked so leftovers from a longer previous menu do not show through.
      menu_texts[0].text = "HOST";
      menu_texts[1].text = "JOIN";
      menu_texts[2].text = "BACK";
      menu_texts[3].text = string.Empty;
      menu_texts[4].text = string.Empty;
      menu_texts[5].text = string.Empty;
      menu_texts[6].text = string.Empty;
      menu_texts[7].text = string.Empty;
      menu_texts[9].text = string.Empty;
      menu_caption.text = "ONLINE BATTLE";
    }
    else if (menu == 3)
    {
      menu_texts[0].text = "SERVER CREATED.";
      menu_texts[1].text = "AWAITING PLAYER(S).";
      menu_texts[2].text = "BACK";
      menu_texts[3].text = string.Empty;
      menu_texts[4].text = string.Empty;
      menu_texts[5].text = string.Empty;
      menu_texts[6].text = string.Empty;
      menu_texts[7].text = string.Empty;
      menu_texts[9].text = string.Empty;
      menu_caption.text = "ONLINE BATTLE";
    }
    else if (menu == 4)
    {
      menu_texts[0].text = "INPUT IP.";
      menu_texts[1].text = "CONNECT";
      menu_texts[2].text = "BACK";
      menu_texts[3].text = string.Empty;
      menu_texts[4].text = string.Empty;
      menu_texts[5].text = string.Empty;
      menu_texts[6].text = string.Empty;
      menu_texts[7].text = string.Empty;
      menu_texts[9].text = string.Empty;
      menu_caption.text = "ONLINE BATTLE";
    }
    else if (menu == 5)
    {
      // Screens 5, 8, 11 and 12 have only two rows, so slot 2 is blanked as well and BACK or
      // DISCONNECT moves up to slot 1.
      menu_texts[0].text = "CONNECTING...";
      menu_texts[1].text = "BACK";
      menu_texts[2].text = string.Empty;
      menu_texts[3].text = string.Empty;
      menu_texts[4].text = string.Empty;
      menu_texts[5].text = string.Empty;
      menu_texts[6].text = string.Empty;
      menu_texts[7].text = string.Empty;
      menu_texts[9].text = string.Empty;
      menu_caption.text = "ONLINE BATTLE";
    }
    else if (menu == 6)
    {
      menu_texts[0].text = "CONNECTED!";
      menu_texts[1].text = "WAITING TO START";
      menu_texts[2].text = "BACK";
      menu_texts[3].text = string.Empty;
      menu_texts[4].text = string.Empty;
      menu_texts[5].text = string.Empty;
      menu_texts[6].text = string.Empty;
      menu_texts[7].text = string.Empty;
      menu_texts[9].text = string.Empty;
      menu_caption.text = "ONLINE BATTLE";
    }
    else if (menu == 7)
    {
      menu_texts[0].text = "ALL PLAYERS CONNECTED.";
      menu_texts[1].text = "START GAME";
      menu_texts[2].text = "BACK";
      menu_texts[3].text = string.Empty;
      menu_texts[4].text = string.Empty;
      menu_texts[5].text = string.Empty;
      menu_texts[6].text = string.Empty;
      menu_texts[7].text = string.Empty;
      menu_texts[9].text = string.Empty;
      menu_caption.text = "ONLINE BATTLE";
    }
    else if (menu == 8)
    {
      menu_texts[0].text = "FAILED TO CONNECT.";
      menu_texts[1].text = "BACK";
      menu_texts[2].text = string.Empty;
      menu_texts[3].text = string.Empty;
      menu_texts[4].text = string.Empty;
      menu_texts[5].text = string.Empty;
      menu_texts[6].text = string.Empty;
      menu_texts[7].text = string.Empty;
      menu_texts[9].text = string.Empty;
      menu_caption.text = "ONLINE BATTLE";
    }
    else if (menu == 9)
    {
      menu_texts[0].text = "select your character:";
      menu_texts[1].text = "crash";
      menu_texts[2].text = "cortex";
      menu_texts[3].text = string.Empty;
      menu_texts[4].text = string.Empty;
      menu_texts[5].text = string.Empty;
      menu_texts[6].text = string.Empty;
      menu_texts[7].text = string.Empty;
      menu_texts[9].text = string.Empty;
      menu_caption.text = "character select";
    }
    else if (menu == 10)
    {
      // Slot 0 is blank, so the first choice starts at slot 1 and "2 PLAYERS" sits on the second
      // row.
      menu_texts[0].text = string.Empty;
      menu_texts[1].text = "2 PLAYERS";
      menu_texts[2].text = "3 PLAYERS";
      menu_texts[3].text = "4 PLAYERS";
      menu_texts[4].text = string.Empty;
      menu_texts[5].text = string.Empty;
      menu_texts[6].text = string.Empty;
      menu_texts[7].text = string.Empty;
      menu_texts[9].text = string.Empty;
      menu_caption.text = "PLAYER COUNT";
    }
    else if (menu == 11)
    {
      menu_texts[0].text = "LOST CONNECTION TO SERVER.";
      menu_texts[1].text = "BACK";
      menu_texts[2].text = string.Empty;
      menu_texts[3].text = string.Empty;
      menu_texts[4].text = string.Empty;
      menu_texts[5].text = string.Empty;
      menu_texts[6].text = string.Empty;
      menu_texts[7].text = string.Empty;
      menu_texts[9].text = string.Empty;
      menu_caption.text = "ONLINE BATTLE";
    }
    else if (menu == 12)
    {
      menu_texts[0].text = "WAITING FOR PLAYERS.";
      menu_texts[1].text = "DISCONNECT";
      menu_texts[2].text = string.Empty;
      menu_texts[3].text = string.Empty;
      menu_texts[4].text = string.Empty;
      menu_texts[5].text = string.Empty;
      menu_texts[6].text = string.Empty;
      menu_texts[7].text = string.Empty;
      menu_texts[9].text = string.Empty;
      menu_caption.text = "ONLINE BATTLE";
    }
    #endregion
    #region Options
    else if (menu == 13)
    {
      // Slot 2 (CONTROL SETTINGS) is grayed right after its label is set. The other seven rows
      // keep the yellow/red from the reset.
      menu_texts[0].text = "GRAPHICS SETTINGS";
      menu_texts[1].text = "SOUND SETTINGS";
      menu_texts[2].text = "CONTROL SETTINGS";
      menu_items[2].GetComponent<Gradient>().topColor = Color.gray;
      menu_items[2].GetComponent<Gradient>().bottomColor = Color.gray;
      menu_texts[3].text = "GAMEPLAY SETTINGS";
      menu_texts[4].text = "COLORS";
      menu_texts[5].text = "NAMES";
      menu_texts[6].text = "PROFILE";
      menu_texts[7].text = "BACK";
      // Descriptions follow the same 1-based `selection` mapping as the main menu. Selections 8
      // and 9 blank the line, and values outside 1–9 leave it as it was.
      if (selection == 1)
      {
        menu_texts[9].text = "Change visual settings.";
      }
      else if (selection == 2)
      {
        menu_texts[9].text = "Change sound settings.";
      }
      else if (selection == 3)
      {
        menu_texts[9].text = "Change control settings.";
      }
      else if (selection == 4)
      {
        menu_texts[9].text = "Change gameplay settings.";
      }
      else if (selection == 5)
      {
        menu_texts[9].text = "Change player colors.";
      }
      else if (selection == 6)
      {
        menu_texts[9].text = "Change profile names.";
      }
      else if (selection == 7)
      {
        menu_texts[9].text = "Switch the active profile.";
      }
      else if (selection == 8)
      {
        menu_texts[9].text = string.Empty;
      }
      else if (selection == 9)
      {
        menu_texts[9].text = string.Empty;
      }
      menu_caption.text = "OPTIONS";
    }
    else if (menu == 14)
    {
      menu_texts[0].text = string.Empty;
      menu_texts[1].text = string.Empty;
      // The labels carry trailing spaces as part of their text. Slots 0, 1, 4, 6 and 7 are blank,
      // so the two player rows and CONFIRM are spread out across the list.
      menu_texts[2].text = "PLAYER 1" + "                            ";
      menu_texts[3].text = "PLAYER 2" + "                            ";
      menu_texts[4].text = string.Empty;
      menu_texts[5].text = "CONFIRM";
      menu_texts[6].text = string.Empty;
      menu_texts[7].text = string.Empty;
      menu_texts[9].text = "Profile and Arcade names. Use Mouse/Keyboard.";
      menu_caption.text = "NAMES";
    }
    else if (menu == 15)
    {
      // Slots 0 and 1 are left blank, so the four player counts occupy slots 2–5.
      menu_texts[0].text = string.Empty;
      menu_texts[1].text = string.Empty;
      menu_texts[2].text = "1 PLAYER";
      menu_texts[3].text = "2 PLAYERS";
      menu_texts[4].text = "3 PLAYERS";
      menu_texts[5].text = "4 PLAYERS";
      menu_texts[6].text = string.Empty;
      menu_texts[7].text = string.Empty;
      menu_texts[9].text = string.Empty;
      menu_caption.text = "PLAYER COUNT";
    }
    #endregion
    #region Battle
    else if (menu == 16)
    {
    }
    else if (menu == 17)
    {
    // The settings screen builds each row from the current option values. The `<` and `>` markers
    // show in which direction a value can still change, and a missing marker means that end of the
    // range is reached.
    menu_texts[0].text = "<  SCORE LIMIT: " + score_limit + "  >";

      // With one local player the CPU count runs from 1 to 4. Count 1 gets only a right arrow,
      // count 4 only a left arrow plus "(CPU ONLY)", and anything between gets both.
      if (LocalPlayers == 1)
      {
        if (cpu_count == 1)
        {
        menu_texts[1].text = "CPU COUNT: " + cpu_count + "  >";
        }
        else if (cpu_count == 4)
        {
        menu_texts[1].text = "<  CPU COUNT: " + cpu_count + " (CPU ONLY)";
        }
        else
        {
        menu_texts[1].text = "<  CPU COUNT: " + cpu_count + "  >";
        }
      }
      else
      {
        // With several local players the count runs from 0 up to 4 minus the number of local
        // players. For example, with LocalPlayers 2 and cpu_count 2, 4−2 = 2 matches, so only the
        // left arrow shows. With LocalPlayers 3 and cpu_count 0, only the right arrow shows.
        if (cpu_count == 0)
        {
          // With four local players no CPU can be added, so a count of 0 gets no arrows at all.
          if (LocalPlayers != 4)
          {
          menu_texts[1].text = "CPU COUNT: " + cpu_count + "  >";
          }
          else
          {
          menu_texts[1].text = "CPU COUNT: " + cpu_count;
          }
        }
        else if (cpu_count == (4 - LocalPlayers))
        {
        menu_texts[1].text = "<  CPU COUNT: " + cpu_count;
        }
        else
        {
        menu_texts[1].text = "<  CPU COUNT: " + cpu_count + "  >";
        }
      }

      // The bounds admit only difficulty 1, which gets both arrows. Difficulty 0 gets only a right
      // arrow and 2 only a left arrow. Any other value matches no branch and leaves slot 2
      // unchanged. Each shown value indexes `diff_names` directly.
      if (difficulty > 0 && difficulty < 2)
      {
      menu_texts[2].text = "<  CPU DIFFICULTY: " + diff_names[difficulty] + "  >";
      }
      else if (difficulty == 0)
      {
      menu_texts[2].text = "CPU DIFFICULTY: " + diff_names[difficulty] + "  >";
      }
      else if (difficulty == 2)
      {
      menu_texts[2].text = "<  CPU DIFFICULTY: " + diff_names[difficulty];
      }

      if (IsTeamBattle == true)
      {
      menu_texts[3].text = "< TEAM BATTLE: ON >";
      }
      else
      {
      menu_texts[3].text = "< TEAM BATTLE: OFF >";
      }

      if (allowDupes == true)
      {
      menu_texts[4].text = "< ALLOW SAME CHARACTERS: ON >";
      }
      else
      {
      menu_texts[4].text = "< ALLOW SAME CHARACTERS: OFF >";
      }

      // Slot 5 holds a different setting depending on `tourneyActive`. Outside a tourney it shows
      // the modifiers toggle, and during a tourney it shows whether arenas may repeat.
      if (tourneyActive == false)
      {
        if (modBattle == false)
        {
        menu_texts[5].text = "< MODIFIERS: OFF >";
        }
        else
        {
        menu_texts[5].text = "< MODIFIERS: ON >";
        }
      }
      else
      {
        if (allowRepeats == false)
        {
        menu_texts[5].text = "< ALLOW REPEAT ARENAS: OFF >";
        }
        else
        {
        menu_texts[5].text = "< ALLOW REPEAT ARENAS: ON >";
        }
      }

      // This row reads its flag from `gm_manager` rather than from a field of this class.
      if (gm_manager.timerOff == true)
      {
      menu_texts[6].text = "< TIMER: OFF >";
      }
      else
      {
      menu_texts[6].text = "< TIMER: ON >";
      }

    menu_texts[7].text = string.Empty;
    menu_texts[9].text = "Press X to confirm settings";
    menu_caption.text = "GAME SETTINGS";
    }
    #endregion
    #region Adventure
    else if (menu == 18)
    {
      // Slots 0–2 are blank, so the two choices sit at slots 3 and 4.
      menu_texts[0].text = string.Empty;
      menu_texts[1].text = string.Empty;
      menu_texts[2].text = string.Empty;
      menu_texts[3].text = "NEW GAME";
      menu_texts[4].text = "LOAD GAME";
      menu_texts[5].text = string.Empty;
      menu_texts[6].text = string.Empty;
      menu_texts[7].text = string.Empty;
      // A negative progress value for the active profile means there is no save. Any value of zero
      // or more is shown as a percentage.
      if (options_manager.profile_progress[options_manager.profile_ID] < 0)
      {
        menu_texts[9].text = "Current game: No Save Found";
      }
      else
      {
        // Progress is a fraction scaled to percent and rounded up. For example, 0.423 becomes
        // 42.3, then ceil gives 43%. Because of the rounding up, any value above 0 shows at least
        // 1%.
        menu_texts[9].text = "Current game: " + (int)Mathf.Ceil(options_manager.profile_progress[options_manager.profile_ID] * 100) + "%";
      }
      menu_caption.text = "ADVENTURE";
    }
    #endregion
    #region Arcade
    else if (menu == 19)
    {
    // Same layout as the other player-count screens: blanks in slots 0–2, then 1 and 2 PLAYERS in
    // slots 3 and 4.
    menu_texts[0].text = string.Empty;
    menu_texts[1].text = string.Empty;
    menu_texts[2].text = string.Empty;
    menu_texts[3].text = "1 PLAYER";
    menu_texts[4].text = "2 PLAYERS";
    menu_texts[5].text = string.Empty;
    menu_texts[6].text = string.Empty;
    menu_texts[7].text = string.Empty;
      menu_texts[9].text = string.Empty;
    menu_caption.text = "PLAYER COUNT";
    }
    #endregion
    #region Tourney
    else if (menu == 20)
    {
    menu_texts[0].text = string.Empty;
    menu_texts[1].text = string.Empty;
    menu_texts[2].text = string.Empty;
    menu_texts[3].text = "1 PLAYER";
    menu_texts[4].text = "2 PLAYERS";
    menu_texts[5].text = string.Empty;
    menu_texts[6].text = string.Empty;
    menu_texts[7].text = string.Empty;
      menu_texts[9].text = string.Empty;
    menu_caption.text = "PLAYER COUNT";
    }
    #endregion
    #region Arcade Types
    else if (menu == 21)
    {
    // NORMAL and ENDLESS sit in slots 1 and 2, so the matching `selection` values are 2 and 3. The
    // record index below relies on that.
    menu_texts[0].text = string.Empty;
    menu_texts[1].text = "NORMAL";
    menu_texts[2].text = "ENDLESS";
    menu_texts[3].text = string.Empty;
    menu_texts[4].text = string.Empty;
    menu_texts[5].text = string.Empty;

    string arcadeLevel = string.Empty;
    int coopSplit = 0;

      // Team battle shifts the record lookup by two entries, so solo and coop records are kept in
      // separate pairs of `arcade_records`.
      if (IsTeamBattle == true)
      {
      coopSplit = 2;
      }
      // Only the endless type (selection 3) prefixes the record with a level reached. The level
      // comes from the solo or coop level field to match the mode.
      if (selection == 3)
      {
        if (IsTeamBattle == false)
        {
        arcadeLevel = "LEVEL " + options_manager.arcade_record_level + ", ";
        }
        else
        {
        arcadeLevel = "LEVEL " + options_manager.arcade_record_level_coop + ", ";
        }
      }

      // The index is `selection` − 2 + `coopSplit`. For example, NORMAL solo reads entry 0,
      // ENDLESS solo entry 1, NORMAL coop entry 2 and ENDLESS coop entry 3. A stored value of 0
      // means no record yet and shows "???".
      if (options_manager.arcade_records[selection - 2 + coopSplit] != 0)
      {
      // `TimeToString` formats the stored record. The level prefix is empty for NORMAL, so the
      // line then shows only the time.
      menu_texts[6].text = "RECORD: " + arcadeLevel + TimeToString(options_manager.arcade_records[selection - 2 + coopSplit]);
      }
      else
      {
      menu_texts[6].text = "RECORD: ???";
      }

    menu_texts[7].text = string.Empty;
    menu_texts[9].text = "Normal - 10 levels/minutes, Endless - Until a FAIL";
    menu_caption.text = "ARCADE TYPES";
    }
    #endregion
    #region Extras
    else if (menu == 22)
    {
    // The character list fills all eight selectable rows, with NEXT and BACK in slots 6 and 7.
    menu_texts[0].text = "CRASH";
    menu_texts[1].text = "CORTEX";
    menu_texts[2].text = "COCO";
    menu_texts[3].text = "TINY";
    menu_texts[4].text = "DINGODILE";
    menu_texts[5].text = "BRIO";
    menu_texts[6].text = "NEXT";
    menu_texts[7].text = "BACK";
      menu_texts[9].text = string.Empty;
    menu_caption.text = "EXTRAS - COSTUMES";

    moveDown = 60f;
    hasPodium = true;
    }
    else if (menu == 23)
    {
      // `cust_char_sel` is 1-based, hence the −1 on every lookup. Up to five costume rows are
      // shown, one for each entry in the character's `prefab_crate` array. For example, a
      // character with three crates fills slots 0–2 and blanks slots 3 and 4.
      for (int i = 0; i < 5; i++)     //set text
      {
        if (i < prefabs_players[cust_char_sel - 1].prefab_crate.Length)
        {
        menu_texts[i].text = costume_info.name[cust_char_sel-1, i];
          // Locked costumes are grayed while still showing their name. The base reset is skipped
          // for this menu, so each shown slot sets both colors explicitly.
          if (options_manager.costumes_unlocked[cust_char_sel-1, i] == true)
          {
            menu_items[i].GetComponent<Gradient>().topColor = Color.yellow;
            menu_items[i].GetComponent<Gradient>().bottomColor = Color.red;
          }
          else
          {
            menu_items[i].GetComponent<Gradient>().topColor = Color.gray;
            menu_items[i].GetComponent<Gradient>().bottomColor = Color.gray;
          }
        }
        else
        {
          // Rows past the character's costume count only get blank text, and their gradient colors
          // are left as they were.
          menu_texts[i].text = string.Empty;
        }
      }
      menu_texts[5].text = string.Empty;
      menu_texts[6].text = string.Empty;
      menu_texts[7].text = string.Empty;
      // `selection` is 1-based here as well. An unlocked costume shows its description, and a
      // locked one shows the text from `desc_unlock` for that costume instead.
      if (options_manager.costumes_unlocked[cust_char_sel-1, selection - 1] == true)
      {
        menu_texts[9].text = costume_info.desc[cust_char_sel-1, selection - 1];
      }
      else
      {
        menu_texts[9].text = costume_info.desc_unlock[cust_char_sel-1, selection - 1];
      }
      menu_caption.text = "EXTRAS - COSTUMES - " + costume_info.character_names[cust_char_sel - 1];

      moveDown = 60f;
      hasPodium = true;
    }
    else if (menu == 24)
    {      
      // Slot 0 stays blank so that profile n lands in slot n. `profile_progress` and
      // `profile_names` are read at indices 1–4, and index 0 is never used here.
      menu_texts[0].text = string.Empty;
      // Same rule as the adventure screen: a negative progress value shows the bare name,
      // otherwise the name plus a rounded-up percentage. For example, 0.5 gives "name - 50%".
      if (options_manager.profile_progress[1] >= 0)
      {
        menu_texts[1].text = profile_names[1] + " - " + (int)Mathf.Ceil(options_manager.profile_progress[1] * 100) + "%";
      }
      else
      {
        menu_texts[1].text = profile_names[1];
      }
      if (options_manager.profile_progress[2] >= 0)
      {
        menu_texts[2].text = profile_names[2] + " - " + (int)Mathf.Ceil(options_manager.profile_progress[2] * 100) + "%";
      }
      else
      {
        menu_texts[2].text = profile_names[2];
      }
      if (options_manager.profile_progress[3] >= 0)
      {
        menu_texts[3].text = profile_names[3] + " - " + (int)Mathf.Ceil(options_manager.profile_progress[3] * 100) + "%";
      }
      else
      {
        menu_texts[3].text = profile_names[3];
      }
      if (options_manager.profile_progress[4] >= 0)
      {
        menu_texts[4].text = profile_names[4] + " - " + (int)Mathf.Ceil(options_manager.profile_progress[4] * 100) + "%";
      }
      else
      {
        menu_texts[4].text = profile_names[4];
      }
      menu_texts[5].text = "DELETE PROFILE";
      menu_texts[6].text = "QUIT";
      menu_texts[7].text = string.Empty;
      menu_texts[9].text = "Crash Bash LIVE saves automatically.";
      menu_caption.text = "SELECT PROFILE";
    }
    else if (menu == 25)
    {
    // The four player rows map to slots 0–3. Slot 4 (BACK) is the fifth entry.
    menu_texts[0].text = "PLAYER 1";
    menu_texts[1].text = "PLAYER 2";
    menu_texts[2].text = "PLAYER 3";
    menu_texts[3].text = "PLAYER 4";
    menu_texts[4].text = "BACK";
    menu_texts[5].text = string.Empty;
    menu_texts[6].text = string.Empty;
    menu_texts[7].text = string.Empty;
      menu_texts[9].text = string.Empty;
    menu_caption.text = "SET COLOR";

    moveDown = 60f;
    hasPodium = true;
    }
    else if (menu == 26)
    {
    // Each channel is stored as a 0–1 float and shown on a 0–255 scale, rounded down. For example,
    // 0.5 × 255 = 127.5, which floors to 127. `playerSelected` indexes `playerColors` directly.
    menu_texts[0].text = "< RED: " + Mathf.Floor(options_manager.playerColors[playerSelected].r*255f) + " >";
    menu_texts[1].text = "< GREEN: " + Mathf.Floor(options_manager.playerColors[playerSelected].g*255f) + " > ";
    menu_texts[2].text = "< BLUE: " + Mathf.Floor(options_manager.playerColors[playerSelected].b*255f) + " > ";
    menu_texts[3].text = "BACK";
    menu_texts[4].text = string.Empty;
    menu_texts[5].text = string.Empty;
    menu_texts[6].text = string.Empty;
    menu_texts[7].text = string.Empty;
      menu_texts[9].text = string.Empty;
    menu_caption.text = "SET COLOR";

    moveDown = 60f;
    hasPodium = true;
    }
    else if (menu == 27)
    {
    }
    else if (menu == 28)
    {
    }
    else if (menu == 29)
    {
    }
    else if (menu == 30)
    {
    // Shows the name of the active quality level, upper-cased, taken from the project's own list
    // of quality level names.
    menu_texts[0].text = "< QUALITY: " + QualitySettings.names[QualitySettings.GetQualityLevel()].ToUpper() + " >";
    // The outline mode is used as an index into `outlineSettings`, so the mode value must stay
    // within that array.
    menu_texts[1].text = "< OUTLINES: " + options_manager.outlineSettings[options_manager.outlinesMode] + " >";
    // `aaSettings` is indexed by the raw anti-aliasing sample count (0, 2, 4 or 8 in Unity), not
    // by a position in a list of options.
    menu_texts[2].text = "< ANTI-ALIASING: " + options_manager.aaSettings[QualitySettings.antiAliasing] + " >";
    menu_texts[3].text = "BACK";
    menu_texts[4].text = string.Empty;
    menu_texts[5].text = string.Empty;
    menu_texts[6].text = string.Empty;
    menu_texts[7].text = string.Empty;
      menu_texts[9].text = string.Empty;
    menu_caption.text = "GRAPHICS SETTINGS";
    }
    else if (menu == 31)
    {
    // Volumes are stored as fractions and shown as whole percents rounded down. For example, 0.755
    // shows as 75%.
    menu_texts[0].text = "< MASTER VOLUME: " + Mathf.Floor(options_manager.masterVolume*100f) + "% >";
    menu_texts[1].text = "< SOUND EFFECTS VOLUME: " + Mathf.Floor(options_manager.sfxVolume*100f) + "% >";
    menu_texts[2].text = "< MUSIC VOLUME: " + Mathf.Floor(options_manager.musicVolume*100f) + "% >";
    menu_texts[3].text = "< VOICE VOLUME: " + Mathf.Floor(options_manager.voiceVolume*100f) + "% >";
    menu_texts[4].text = "< ANNOUNCER VOLUME: " + Mathf.Floor(options_manager.announcerVolume*100f) + "% >";
    menu_texts[5].text = "BACK";
    menu_texts[6].text = string.Empty;
    menu_texts[7].text = string.Empty;
      menu_texts[9].text = string.Empty;
    menu_caption.text = "SOUND SETTINGS";
    }
    else if (menu == 32)
    {
    // Slot 1 (COSMETICS) is grayed right after its label is set, following the same pattern as the
    // options and main menus.
    menu_texts[0].text = "COSTUMES";
    menu_texts[1].text = "COSMETICS";
    menu_items[1].GetComponent<Gradient>().topColor = Color.gray;
    menu_items[1].GetComponent<Gradient>().bottomColor = Color.gray;
    menu_texts[2].text = "PREFERRED CHARACTER";
    menu_texts[3].text = "MINI-GAMES";
    menu_texts[4].text = "CUTSCENES";
    menu_texts[5].text = "CREDITS";
    menu_texts[6].text = "BACK";
    menu_texts[7].text = string.Empty;
      // Descriptions again follow the 1-based `selection`. Selections 2, 7, 8 and 9 blank the
      // line.
      if (selection == 1)
      {
        menu_texts[9].text = "Change the active costume for a character.";
      }
      else if (selection == 2)
      {
        menu_texts[9].text = string.Empty;
      }
      else if (selection == 3)
      {
        menu_texts[9].text = "Change the default character selection for everyone.";
      }
      else if (selection == 4)
      {
        menu_texts[9].text = "Play unique mini-games loosely based other parts of the game.";
      }
      else if (selection == 5)
      {
        menu_texts[9].text = "View cutscenes.";
      }
      else if (selection == 6)
      {
        menu_texts[9].text = "View the credits.";
      }
      else if (selection == 7)
      {
        menu_texts[9].text = string.Empty;
      }
      else if (selection == 8)
      {
        menu_texts[9].text = string.Empty;
      }
      else if (selection == 9)
      {
        menu_texts[9].text = string.Empty;
      }
      menu_caption.text = "EXTRAS";

    moveDown = 60f;
    hasPodium = true;
    }
    else if (menu == 33)
    {
    // The player rows start at slot 2, after two blank slots, with BACK directly after them in
    // slot 6.
    menu_texts[0].text = string.Empty;
    menu_texts[1].text = string.Empty;
    menu_texts[2].text = "PLAYER 1";
    menu_texts[3].text = "PLAYER 2";
    menu_texts[4].text = "PLAYER 3";
    menu_texts[5].text = "PLAYER 4";
    menu_texts[6].text = "BACK";
    menu_texts[7].text = string.Empty;
      menu_texts[9].text = string.Empty;
    menu_caption.text = "EXTRAS - PREF. CHARACTER";

    moveDown = 60f;
    hasPodium = true;
    }
    else if (menu == 34)
    {
    // RANDOM comes first, so each character's slot here is one higher than in the costume list
    // (menu 22).
    menu_texts[0].text = "RANDOM";
    menu_texts[1].text = "CRASH";
    menu_texts[2].text = "CORTEX";
    menu_texts[3].text = "COCO";
    menu_texts[4].text = "TINY";
    menu_texts[5].text = "DINGODILE";
    menu_texts[6].text = "BRIO";
    menu_texts[7].text = "NEXT";

      menu_texts[9].text = string.Empty;
    // `pref_char_sel` is 0-based, so 1 is added for the caption. For example, 0 shows "PLAYER 1".
    menu_caption.text = "EXTRAS - PREF. CHARACTER - PLAYER " + (pref_char_sel + 1);

    moveDown = 60f;
    hasPodium = true;
    }
    else if (menu == 35)
    {
    }
    else if (menu == 36)
    {
    }
    else if (menu == 37)
    {
    }
    else if (menu == 38)
    {
    }
    else if (menu == 39)
    {
    }
    else if (menu == 40)
    {
      // Both rows are plain toggles and always show both arrows, whatever their state.
      if (options_manager.tutorialsEnabled == true)
      {
      menu_texts[0].text = "< TUTORIALS: ON >";
      }
      else
      {
      menu_texts[0].text = "< TUTORIALS: OFF >";
      }

      if (options_manager.holidayMode == true)
      {
      menu_texts[1].text = "< HOLIDAY MODE: ON >";
      }
      else
      {
      menu_texts[1].text = "< HOLIDAY MODE: OFF >";
      }

    menu_texts[2].text = "BACK";
    menu_texts[3].text = string.Empty;
    menu_texts[4].text = string.Empty;
    menu_texts[5].text = string.Empty;
    menu_texts[6].text = string.Empty;
    menu_texts[7].text = string.Empty;
      menu_texts[9].text = string.Empty;
    menu_caption.text = "GAMEPLAY SETTINGS";
    }
    else if (menu == 41)
    {
      // Only slots whose entry in `modifiers` is an empty string get a label here, and it is "<
      // NONE >". The other rows keep their current text, and the colors are not reset for this
      // menu.
      for (int i = 0; i < 6; i++)
      {
        if (modifiers[i] == string.Empty)
        {
        menu_texts[i].text = "< NONE >";
        }
      }

    menu_texts[6].text = string.Empty;
    menu_texts[7].text = string.Empty;
    menu_texts[9].text = "Unlock modifiers in other modes. Press X to confirm.";
    menu_caption.text = "BATTLE MODIFIERS";
    }
    #endregion
    #region Party
    else if (menu == 42)
    {
    // Slots 5 and 6 are blank, which separates RANDOMIZED SEED in slot 7 from the two main
    // choices.
    menu_texts[0].text = string.Empty;
    menu_texts[1].text = string.Empty;
    menu_texts[2].text = string.Empty;
    menu_texts[3].text = "ORIGINAL";
    menu_texts[4].text = "RANDOMIZED";
    menu_texts[5].text = string.Empty;
    menu_texts[6].text = string.Empty;
    menu_texts[7].text = "RANDOMIZED SEED";
    menu_texts[9].text = "Randomized shuffles arenas. Bosses/Requirements unchanged.";
    menu_caption.text = "ADVENTURE - TYPE";
    }
    else if (menu == 43)
    {
    menu_texts[0].text = string.Empty;
    menu_texts[1].text = string.Empty;
    menu_texts[2].text = string.Empty;
    menu_texts[3].text = "NEW GAME";
    menu_texts[4].text = "LOAD GAME";
    menu_texts[5].text = string.Empty;
    menu_texts[6].text = string.Empty;
    menu_texts[7].text = string.Empty;
    menu_texts[9].text = "Progress is saved at the start of every turn.";
    menu_caption.text = "PARTY";
    }
    else if (menu == 44)
    {
    // These labels are fixed strings and are not built from any field, so they do not change when
    // a setting is adjusted.
    menu_texts[0].text = "< TURNS: 20 >";
    menu_texts[1].text = "< BONUS GOALS: ON >";
    menu_texts[2].text = "< HOT SEAT MODE: OFF >";
    menu_texts[3].text = "< CPU COUNT: 3 >";
    menu_texts[4].text = "< CPU DIFFICULTY: NORMAL >";
    menu_texts[5].text = string.Empty;
    menu_texts[6].text = string.Empty;
    menu_texts[7].text = string.Empty;
      // Descriptions follow the 1-based `selection` for rows 1–5. Selections 6–9 blank the line.
      if (selection == 1)
      {
      menu_texts[9].text = "Amount of turns until the game ends.";
      }
      else if (selection == 2)
      {
      menu_texts[9].text = "Endgame bonuses for objectives.";
      }
      else if (selection == 3)
      {
      menu_texts[9].text = "No battles & Everyone plays using the same controller.";
      }
      else if (selection == 4)
      {
      menu_texts[9].text = "Amount of CPU players.";
      }
      else if (selection == 5)
      {
      menu_texts[9].text = "CPU player difficulty.";
      }
      else if (selection == 6)
      {
      menu_texts[9].text = string.Empty;
      }
      else if (selection == 7)
      {
      menu_texts[9].text = string.Empty;
      }
      else if (selection == 8)
      {
      menu_texts[9].text = string.Empty;
      }
      else if (selection == 9)
      {
      menu_texts[9].text = string.Empty;
      }
    menu_caption.text = "PARTY - SETTINGS";
    }
    #endregion
    #region Delete Profile
    else if (menu == 45)
    {      
      // Lists the profiles exactly as on the select screen (menu 24), with the same blank slot 0
      // and percentage rule. Here slot 5 is BACK instead of DELETE PROFILE.
      menu_texts[0].text = string.Empty;
      if (options_manager.profile_progress[1] >= 0)
      {
        menu_texts[1].text = profile_names[1] + " - " + (int)Mathf.Ceil(options_manager.profile_progress[1] * 100) + "%";
      }
      else
      {
        menu_texts[1].text = profile_names[1];
      }
      if (options_manager.profile_progress[2] >= 0)
      {
        menu_texts[2].text = profile_names[2] + " - " + (int)Mathf.Ceil(options_manager.profile_progress[2] * 100) + "%";
      }
      else
      {
        menu_texts[2].text = profile_names[2];
      }
      if (options_manager.profile_progress[3] >= 0)
      {
        menu_texts[3].text = profile_names[3] + " - " + (int)Mathf.Ceil(options_manager.profile_progress[3] * 100) + "%";
      }
      else
      {
        menu_texts[3].text = profile_names[3];
      }
      if (options_manager.profile_progress[4] >= 0)
      {
        menu_texts[4].text = profile_names[4] + " - " + (int)Mathf.Ceil(options_manager.profile_progress[4] * 100) + "%";
      }
      else
      {
        menu_texts[4].text = profile_names[4];
      }
    menu_texts[5].text = "BACK";
    menu_texts[6].text = string.Empty;
    menu_texts[7].text = string.Empty;
    menu_texts[9].text = string.Empty;
    menu_caption.text = "DELETE PROFILE";
    }
    #endregion
    #region Select Profile and Secret Characters
    else if (menu == 46)
    {
      // A third copy of the profile list. Here slot 5 is DELETE PROFILE and slot 6 is BACK,
      // instead of QUIT as on menu 24.
      menu_texts[0].text = string.Empty;
      if (options_manager.profile_progress[1] >= 0)
      {
        menu_texts[1].text = profile_names[1] + " - " + (int)Mathf.Ceil(options_manager.profile_progress[1] * 100) + "%";
      }
      else
      {
        menu_texts[1].text = profile_names[1];
      }
      if (options_manager.profile_progress[2] >= 0)
      {
        menu_texts[2].text = profile_names[2] + " - " + (int)Mathf.Ceil(options_manager.profile_progress[2] * 100) + "%";
      }
      else
      {
        menu_texts[2].text = profile_names[2];
      }
      if (options_manager.profile_progress[3] >= 0)
      {
        menu_texts[3].text = profile_names[3] + " - " + (int)Mathf.Ceil(options_manager.profile_progress[3] * 100) + "%";
      }
      else
      {
        menu_texts[3].text = profile_names[3];
      }
      if (options_manager.profile_progress[4] >= 0)
      {
        menu_texts[4].text = profile_names[4] + " - " + (int)Mathf.Ceil(options_manager.profile_progress[4] * 100) + "%";
      }
      else
      {
        menu_texts[4].text = profile_names[4];
      }
    menu_texts[5].text = "DELETE PROFILE";
    menu_texts[6].text = "BACK";
    menu_texts[7].text = string.Empty;
    menu_texts[9].text = string.Empty;
    menu_caption.text = "SELECT PROFILE";
    }
    else if (menu == 47)
    {
      // Slots 2 and 3 are grayed right after their labels are set. The first two names keep the
      // yellow/red from the reset.
      menu_texts[0].text = "NINA";
      menu_texts[1].text = "CRUNCH";
      menu_texts[2].text = "KONG";
      menu_items[2].GetComponent<Gradient>().topColor = Color.gray;
      menu_items[2].GetComponent<Gradient>().bottomColor = Color.gray;
      menu_texts[3].text = "RILLA ROO";
      menu_items[3].GetComponent<Gradient>().topColor = Color.gray;
      menu_items[3].GetComponent<Gradient>().bottomColor = Color.gray;

      // The secret characters fill slots 4 and 5 in unlock order, and BACK always follows the last
      // shown entry. Neither unlocked puts BACK in slot 4. Only the second unlocked puts THE
      // ASSISTANT in slot 4 and BACK in slot 5. Both unlocked put the two names in slots 4 and 5
      // and BACK in slot 6.
      if (options_manager.secretChar_1_unlocked == true)
      {
      menu_texts[4].text = "THE VISCOUNT";
      }
      else if (options_manager.secretChar_2_unlocked == true)
      {
      menu_texts[4].text = "THE ASSISTANT";
      }
      else
      {
      menu_texts[4].text = "BACK";
      }
      // Covers the case where only the first secret character is unlocked. That case falls to the
      // else branch, so BACK goes in slot 5 right after THE VISCOUNT.
      if (options_manager.secretChar_2_unlocked == true && options_manager.secretChar_1_unlocked == true)
      {
      menu_texts[5].text = "THE ASSISTANT";
      }
      else if (options_manager.secretChar_2_unlocked == false && options_manager.secretChar_1_unlocked == false)
      {
      menu_texts[5].text = string.Empty;
      }
      else
      {
      menu_texts[5].text = "BACK";
      }
      if (options_manager.secretChar_2_unlocked == true && options_manager.secretChar_1_unlocked == true)
      {
      menu_texts[6].text = "BACK";
      }
      else
      {
      menu_texts[6].text = string.Empty;
      }
      menu_texts[7].text = string.Empty;
      menu_texts[9].text = string.Empty;
      menu_caption.text = "EXTRAS - COSTUMES";

      moveDown = 60f;
      hasPodium = true;
    }
    else if (menu == 48)
    {
      // Same list and secret-character layout as menu 47, but nothing is grayed, and the caption
      // names the player whose preferred character is being set.
      menu_texts[0].text = "NINA";
      menu_texts[1].text = "CRUNCH";
      menu_texts[2].text = "KONG";
      menu_texts[3].text = "RILLA ROO";
      if (options_manager.secretChar_1_unlocked == true)
      {
      menu_texts[4].text = "THE VISCOUNT";
      }
      else if (options_manager.secretChar_2_unlocked == true)
      {
      menu_texts[4].text = "THE ASSISTANT";
      }
      else
      {
      menu_texts[4].text = "BACK";
      }
      if (options_manager.secretChar_2_unlocked == true && options_manager.secretChar_1_unlocked == true)
      {
      menu_texts[5].text = "THE ASSISTANT";
      }
      else if (options_manager.secretChar_2_unlocked == false && options_manager.secretChar_1_unlocked == false)
      {
      menu_texts[5].text = string.Empty;
      }
      else
      {
      menu_texts[5].text = "BACK";
      }
      if (options_manager.secretChar_2_unlocked == true && options_manager.secretChar_1_unlocked == true)
      {
      menu_texts[6].text = "BACK";
      }
      else
      {
      menu_texts[6].text = string.Empty;
      }
      menu_texts[7].text = string.Empty;
      menu_texts[9].text = string.Empty;
      menu_caption.text = "EXTRAS - PREF. CHARACTER - PLAYER " + (pref_char_sel + 1);

      moveDown = 60f;
      hasPodium = true;
    }
    #endregion
    #region Extras
    else if (menu == 49)
    {
    // A single entry followed by BACK. The rest of the rows and the description are blanked.
    menu_texts[0].text = "PROMO - HOLIDAY SPECIAL";
    menu_texts[1].text = "BACK";
    menu_texts[2].text = string.Empty;
    menu_texts[3].text = string.Empty;
    menu_texts[4].text = string.Empty;
    menu_texts[5].text = string.Empty;
    menu_texts[6].text = string.Empty;
    menu_texts[7].text = string.Empty;
      menu_texts[9].text = string.Empty;
    menu_caption.text = "EXTRAS - CUTSCENES";
    }
    else if (menu == 50)
    {
    menu_texts[0].text = "BASH ROYALE";
    menu_texts[1].text = "BACK";
    menu_texts[2].text = string.Empty;
    menu_texts[3].text = string.Empty;
    menu_texts[4].text = string.Empty;
    menu_texts[5].text = string.Empty;
    menu_texts[6].text = string.Empty;
    menu_texts[7].text = string.Empty;
      // Only the first entry has a description. Every other `selection` from 2 to 9 blanks the
      // line.
      if (selection == 1)
      {
      menu_texts[9].text = "100 players dropped onto one Space Bash arena.";
      }
      else if (selection == 2)
      {
      menu_texts[9].text = string.Empty;
      }
      else if (selection == 3)
      {
      menu_texts[9].text = string.Empty;
      }
      else if (selection == 4)
      {
      menu_texts[9].text = string.Empty;
      }
      else if (selection == 5)
      {
      menu_texts[9].text = string.Empty;
      }
      else if (selection == 6)
      {
      menu_texts[9].text = string.Empty;
      }
      else if (selection == 7)
      {
      menu_texts[9].text = string.Empty;
      }
      else if (selection == 8)
      {
      menu_texts[9].text = string.Empty;
      }
      else if (selection == 9)
      {
      menu_texts[9].text = string.Empty;
      }
    menu_caption.text = "EXTRAS - MINI-GAMES";
    }
    else if (menu == 51)
    {
    // Player counts 1–4 fill slots 2–5, the same layout as menu 15.
    menu_texts[0].text = string.Empty;
    menu_texts[1].text = string.Empty;
    menu_texts[2].text = "1 PLAYER";
    menu_texts[3].text = "2 PLAYERS";
    menu_texts[4].text = "3 PLAYERS";
    menu_texts[5].text = "4 PLAYERS";
    menu_texts[6].text = string.Empty;
    menu_texts[7].text = string.Empty;
      menu_texts[9].text = string.Empty;
    menu_caption.text = "EXTRAS - MINI-GAME - PLAYER COUNT";
    }
    #endregion

    // Activating an already active podium has no effect, so staying on podium screens costs
    // nothing extra.
    if (hasPodium == true)
    {
      main_podium.SetActive(true);
    }
    else
    {
      // Checking `anim_out` makes sure `AnimOut` is started only once. Without it, every call
      // while the exit animation runs would trigger it again. An inactive podium is left alone.
      if (main_podium.activeSelf == true && main_podium.GetComponent<menu_spawner_main>().anim_out == false)
      {
        main_podium.GetComponent<menu_spawner_main>().AnimOut();
      }
    }
  }
  #endregion
}
