/*
 * Checks that a profile's options and inventory survive a save and load through files named by
 * profile_ID, and that the inventory refuses items past its limit, each test starting from
 * Scenes.Fresh.
 */
using System.IO;
using UnityEngine;
using Xunit;

public class SaveTests
{
    [Fact]
    public void OptionsAndInventoryOfAProfileComeBackFromItsSaves()
    {
        Scenes.Fresh();
        options_manager.profile_ID = 2;
        options_manager.username = "ALICE";
        options_manager.musicVolume = 0.3f;
        options_manager.holidayMode = true;
        options_manager.playerColors[1] = new Color(0.1f, 0.2f, 0.3f, 1f);
        item_info.inventory.Clear();
        item_info.inventory.Add(new InventoryItem { ID = 7 });
        option_saveload.Options_Saver();
        Assert.True(File.Exists(Application.dataPath + "/saves/profile_2.sav"));
        Assert.True(File.Exists(Application.dataPath + "/saves/inventory_2.sav"));

        // Every saved value is overwritten here, so the asserts below pass only if Options_Loader
        // reads them back from the files.
        options_manager.username = "BOB";
        options_manager.musicVolume = 1f;
        options_manager.holidayMode = false;
        options_manager.playerColors[1] = Color.red;
        item_info.inventory.Clear();

        Assert.True(option_saveload.Options_Loader());
        Assert.Equal("ALICE", options_manager.username);
        Assert.Equal(0.3f, options_manager.musicVolume);
        Assert.True(options_manager.holidayMode);
        Assert.Equal(new Color(0.1f, 0.2f, 0.3f, 1f), options_manager.playerColors[1]);
        Assert.Equal(7, Assert.Single(item_info.inventory).ID);
        // Profile 3 has no save files in this fresh folder, so its load is expected to report
        // failure.
        options_manager.profile_ID = 3;
        Assert.False(option_saveload.Options_Loader());
    }

    [Fact]
    public void TheInventoryHoldsNoMoreThanItsLimit()
    {
        Scenes.Fresh();
        item_info.inventory.Clear();
        // Filling exactly to inventory_limit must succeed each time; the next give must be refused
        // and leave the count at the limit.
        for (int i = 0; i < item_info.inventory_limit; i++) Assert.True(item_info.Give_Item());
        Assert.False(item_info.Give_Item());
        Assert.Equal(item_info.inventory_limit, item_info.inventory.Count);
    }
}
