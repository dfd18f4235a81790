/*
 * Boots the game with its output captured and drives it with Program.Command waits and button
 * names. The tests check that the intro gives way to the profile list (menu 24, first slot empty)
 * and that Jump1 skips the intro one stage at a time.
 */
using System.IO;
using UnityEngine;
using Xunit;

public class StartTests
{
    [Fact]
    public void BootPlaysTheIntroAndReachesTheProfileList()
    {
        Scenes.Fresh();
        StringWriter screen = new StringWriter();
        Program.Boot(Application.dataPath, screen);
        menu_manager m = GameObject.Find("menu_manager").GetComponent<menu_manager>();
        // After one second the intro is still showing; after seven more seconds, eight in total,
        // it has been replaced by the list.
        Program.Command("wait 1");
        Assert.True(m.menu_intro.activeSelf);
        Program.Command("wait 7");
        Assert.False(m.menu_intro.activeSelf);
        Assert.True(m.menu_mainlist.activeSelf);
        Assert.Equal(24, m.menu);
        Assert.Equal("(EMPTY)", m.menu_texts[1].text);
        Assert.Contains("txt_pres: PRESENTS", screen.ToString());
        Assert.DoesNotContain("error:", screen.ToString());
    }

    [Fact]
    public void JumpDuringTheIntroSkipsAStage()
    {
        Scenes.Fresh();
        Program.Boot(Application.dataPath, TextWriter.Null);
        menu_manager m = GameObject.Find("menu_manager").GetComponent<menu_manager>();
        Program.Command("wait 1");
        // The first Jump1 removes the presents text but keeps the intro, and the second leaves the
        // intro for the list.
        Program.Command("Jump1");
        Assert.False(GameObject.Find("menu_intro/txt_pres"));
        Assert.True(m.menu_intro.activeSelf);
        Program.Command("Jump1");
        Assert.False(m.menu_intro.activeSelf);
        Assert.True(m.menu_mainlist.activeSelf);
    }
}
