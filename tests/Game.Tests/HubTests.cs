using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Scenes;

public class HubTests
{
    static menu_manager NewProfile(string name, string partner)
    {
        menu_manager m = BootToProfiles();
        Confirm();
        Assert.Equal(14, m.menu);
        TypeInto(m.input_player1, name);
        TypeInto(m.input_player2, partner);
        Confirm();
        return m;
    }

    [Fact]
    public void AnEmptySlotAsksForNamesAndSavesTheNewProfile()
    {
        Fresh();
        menu_manager m = NewProfile("ALICE", "BOB");
        Assert.Equal(1, m.menu);
        Assert.True(File.Exists(Saves("profile_1.sav")));
        Assert.True(File.Exists(Saves("inventory_1.sav")));

        m = Restart();
        Assert.Equal("ALICE", m.menu_texts[1].text);
        Assert.Equal("(EMPTY)", m.menu_texts[2].text);
        Confirm();
        Assert.Equal(1, m.menu);
        Assert.Equal("ALICE", options_manager.username);
        Assert.Equal("BOB", options_manager.username_player2);
        Assert.Empty(Engine.errors);
    }
}
