/*
 * Checks the hub's profile and menu flows by driving menus with Choose, Confirm, Back and arrow
 * presses. The tests assert menu page numbers, save files and options_manager values. Each test
 * begins with Fresh(), most create a profile with NewProfile, and Restart starts the hub over to
 * check what was kept.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Scenes;

public class HubTests
{
    [Fact]
    public void AnEmptySlotAsksForNamesAndSavesTheNewProfile()
    {
        Fresh();
        menu_manager m = NewProfile("ALICE", "BOB");
        Assert.Equal(1, m.menu);
        // Creating a profile in slot 1 writes both profile_1.sav and inventory_1.sav.
        Assert.True(File.Exists(Saves("profile_1.sav")));
        Assert.True(File.Exists(Saves("inventory_1.sav")));

        // After a restart, slot 1 lists ALICE and slot 2 is still empty. Confirm loads ALICE's
        // profile, restoring both player names.
        m = Restart();
        Assert.Equal("ALICE", m.menu_texts[1].text);
        Assert.Equal("(EMPTY)", m.menu_texts[2].text);
        Confirm();
        Assert.Equal(1, m.menu);
        Assert.Equal("ALICE", options_manager.username);
        Assert.Equal("BOB", options_manager.username_player2);
        Assert.Empty(Engine.errors);
    }

    [Fact]
    public void ConfirmWhileTypingInAFocusedNameFieldIsIgnored()
    {
        Fresh();
        menu_manager m = BootToProfiles();
        // Confirm on the first slot opens the names page, menu 14. With the name field focused and
        // X typed, Jump1 must neither leave the page nor write profile_1.sav.
        Confirm();
        m.input_player1.ActivateInputField();
        Input.Type("X");
        Input.Press("Jump1");
        Engine.Frame();
        Assert.Equal(14, m.menu);
        Assert.False(File.Exists(Saves("profile_1.sav")));
    }

    [Fact]
    public void DeleteRemovesTheSlotsFilesAndAnEmptySlotIsRefused()
    {
        Fresh();
        NewProfile("ALICE", "BOB");
        // An adventure slot with Items[3, 0] set to 2 is written as save 1, and then the in-memory
        // list is cleared. After the restart, the slot label ALICE - 1% can therefore only come
        // from the file.
        SaveSlot slot = new SaveSlot();
        slot.Items[3, 0] = 2;
        save_load_handling.savedGames.Add(slot);
        save_load_handling.Save_Game(1);
        save_load_handling.savedGames.Clear();
        menu_manager m = Restart();
        Assert.Equal("ALICE - 1%", m.menu_texts[1].text);
        Choose(m, 6);
        Assert.Equal(45, m.menu);
        // On delete page 45, Choose 3 is refused with the error sound and the page stays 45.
        // Choose 2 deletes ALICE's slot, moves to menu 24 and removes its profile, adventure and
        // inventory files.
        Choose(m, 3);
        Assert.True(ErrorSounded(m));
        Assert.Equal(45, m.menu);
        Choose(m, 2);
        Assert.Equal(24, m.menu);
        Assert.False(File.Exists(Saves("profile_1.sav")));
        Assert.False(File.Exists(Saves("adventure_1.sav")));
        Assert.False(File.Exists(Saves("inventory_1.sav")));
        Assert.Equal("(EMPTY)", m.menu_texts[1].text);
    }

    [Fact]
    public void OptionsProfileSwitchesToAnotherSavedProfile()
    {
        Fresh();
        NewProfile("ALICE", "BOB");
        menu_manager m = Restart();
        // Choose 3 leads to a slot that asks for names, so typing CAROL and confirming makes a
        // second profile. Options (8) and then 7 open the profile list, menu 46, where entry 2
        // switches back to ALICE with profile_ID 1.
        Choose(m, 3);
        TypeInto(m.input_player1, "CAROL");
        Confirm();
        Choose(m, 8);
        Assert.Equal(13, m.menu);
        Choose(m, 7);
        Assert.Equal(46, m.menu);
        Assert.StartsWith("ALICE", m.menu_texts[1].text);
        Choose(m, 2);
        Assert.Equal(1, m.menu);
        Assert.Equal("ALICE", options_manager.username);
        Assert.Equal(1, options_manager.profile_ID);
    }

    [Fact]
    public void PartnerNamesGiveItemsClearEmptiesAndDebugUnlocksEverything()
    {
        Fresh();
        NewProfile("Debug", "MAGNET");
        // Between them, the names Debug and MAGNET unlock the secret characters and costume [0,
        // 4], and they put item 6 in the inventory with equipped[1] set.
        Assert.True(options_manager.secretChar_1_unlocked && options_manager.secretChar_2_unlocked);
        Assert.True(options_manager.costumes_unlocked[0, 4]);
        Assert.Contains(item_info.inventory, i => i.ID == 6 && i.equipped[1]);
        menu_manager m = GameObject.Find("menu_manager").GetComponent<menu_manager>();
        Choose(m, 8);
        Choose(m, 6);
        Assert.Equal(14, m.menu);
        // Renaming player 2 to CLEAR on menu 14 empties the inventory.
        TypeInto(m.input_player2, "CLEAR");
        Confirm();
        Assert.Empty(item_info.inventory);
    }

    [Fact]
    public void OptionChangesAreSavedAndBackAfterARestart()
    {
        Fresh();
        menu_manager m = NewProfile("ALICE", "BOB");
        // The inventory is emptied first, so item 36 can only appear because holiday mode was
        // switched on.
        item_info.inventory.Clear();
        Choose(m, 8);
        Choose(m, 4);
        Assert.Equal(40, m.menu);
        bool tutorials = options_manager.tutorialsEnabled, holiday = options_manager.holidayMode;
        Right();
        Down();
        Right();
        // Right toggles tutorials, and Down then Right toggles holiday mode. If holiday mode was
        // already on, that turns it off, so one more Right turns it on again.
        if (holiday) Right();
        Assert.NotEqual(tutorials, options_manager.tutorialsEnabled);
        Assert.True(options_manager.holidayMode);
        Assert.Contains(item_info.inventory, i => i.ID == 36);
        Back();
        Choose(m, 2);
        Assert.Equal(31, m.menu);
        float music = options_manager.musicVolume;
        // On menu 31, entry 3 is pressed Left once, which must change musicVolume; the value
        // reached is kept to compare after the restart.
        Choose(m, 3, false);
        Left();
        Assert.NotEqual(music, options_manager.musicVolume);
        float changed = options_manager.musicVolume;
        Back();
        Back();
        // Back twice, then entry 8 and Confirm, before the restart. Afterwards Confirm loads the
        // profile, and all three changes must be back.
        Choose(m, 8, false);
        Confirm();

        m = Restart();
        Confirm();
        Assert.Equal(changed, options_manager.musicVolume);
        Assert.NotEqual(tutorials, options_manager.tutorialsEnabled);
        Assert.True(options_manager.holidayMode);
    }

    [Fact]
    public void ExtrasCostumesRefuseALockedOneAndKeepAnUnlockedOne()
    {
        Fresh();
        menu_manager m = NewProfile("ALICE", "BOB");
        // Extras (menu 32) leads to menu 22 and then menu 23. There, Choose 3 on a locked costume
        // only sounds an error. Choose 2 is accepted, sets costumes[0] to 1 and returns to menu
        // 22.
        Choose(m, 7);
        Assert.Equal(32, m.menu);
        Choose(m, 1);
        Assert.Equal(22, m.menu);
        Choose(m, 1);
        Assert.Equal(23, m.menu);
        Choose(m, 3);
        Assert.True(ErrorSounded(m));
        Assert.Equal(23, m.menu);
        Choose(m, 2);
        Assert.Equal(22, m.menu);
        Assert.Equal(1, options_manager.costumes[0]);
        // Choose 8, then 3, then 3 reach menu 34, where entry 4 sets pref_chars[0] to 2.
        Choose(m, 8);
        Choose(m, 3);
        Assert.Equal(33, m.menu);
        Choose(m, 3);
        Assert.Equal(34, m.menu);
        Choose(m, 4);
        Assert.Equal(2, options_manager.pref_chars[0]);
        // Entry 6 either shows the credits or moves to menu 16; the test accepts both.
        Choose(m, 6);
        Assert.True(m.credits.activeSelf || m.menu == 16);
        Assert.Empty(Engine.errors);
    }

    [Fact]
    public void CharacterSelectPutsThePicksAndDistinctCpuPlayersIntoGamemodes()
    {
        Fresh();
        menu_manager m = NewProfile("ALICE", "BOB");
        Choose(m, 5);
        Assert.Equal(15, m.menu);
        Choose(m, 3);
        Assert.Equal(17, m.menu);
        Confirm();
        Assert.Equal(36, m.menu);
        Confirm();
        Confirm();
        gamemodes gm = GameObject.Find("gamemode_manager").GetComponent<gamemodes>();
        // The picked character number runs from 1 to 12. The first costume menu is up before the
        // last Confirm.
        int picked = gm.playerChars[1];
        Assert.InRange(picked, 1, 12);
        Assert.True(m.costume_menus[0].activeSelf);
        Confirm();
        Engine.Run(3f);
        // After three seconds, player 1 is human and players 2 to 4 are CPUs. All four are on
        // different characters and each has a prefab.
        Assert.False(gm.playerAI[1]);
        Assert.True(gm.playerAI[2] && gm.playerAI[3] && gm.playerAI[4]);
        Assert.Equal(4, gm.playerChars.Skip(1).Distinct().Count());
        Assert.All(gm.playerPrefabs.Skip(1), p => Assert.NotNull(p));
        // picked - 1 turns the character number into a 0-based index into prefabs_players. Player
        // 1's prefab must be entry playerCostumes[1] in one of that character's five prefab
        // arrays, so the variant for any gamemode passes.
        Prefabs_Chars chars = m.prefabs_players[picked - 1];
        Assert.Contains(gm.playerPrefabs[1], new[] { chars.prefab_crate, chars.prefab_balls, chars.prefab_polar, chars.prefab_pogo, chars.prefab_rave }.Select(a => a[gm.playerCostumes[1]]));
    }

}
