/*
 * Walks hub menus and scene changes with the input helpers from Scenes, checking menu numbers, the
 * active build index and component state after each step. Each test starts from Fresh. The first
 * and last tests build a profile with NewProfile; the second reaches a loading screen through
 * BattleTests.ToJungleBash.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using static Scenes;

public class MenuFlowTests
{
    [Fact]
    public void ALockedModifierIsRefusedAndAnEmptySlotGoesOn()
    {
        Fresh();
        menu_manager m = NewProfile("ALICE", "BOB");
        Choose(m, 5);
        Choose(m, 3);
        Choose(m, 6, false);
        Right();
        Confirm();
        Down();
        Right();
        Confirm();
        Assert.Equal(41, m.menu);
        // After Right, the first slot holds modifiers_crate[1]; confirming it sounds the error and
        // the menu stays at 41, while moving Left back and confirming goes on to menu 2.
        Choose(m, 1, false);
        Right();
        Assert.Equal(arcade_info.modifiers_crate[1], m.modifiers[0]);
        Confirm();
        Assert.True(ErrorSounded(m));
        Assert.Equal(41, m.menu);
        Left();
        Confirm();
        Assert.Equal(2, m.menu);
    }

    [Fact]
    public void TutorialsPageForwardAndBackOnTheLoadingScreen()
    {
        Fresh();
        BattleTests.ToJungleBash();
        tutorial_manager t = GameObject.Find("tutorial").GetComponent<tutorial_manager>();
        // Three seconds on the loading screen, build 1, bring up the tutorial on its first page.
        Engine.Run(3f);
        Assert.True(t.isActive);
        Assert.Equal("OBJECTIVE", t.title.text);
        // Jump1 pages forward and taunt1 pages back, and build 1 stays active while paging.
        Press("Jump1");
        Assert.Equal(1, t.page);
        Press("taunt1");
        Assert.Equal(0, t.page);
        Assert.Equal(1, SceneManager.GetActiveScene().buildIndex);
        // Three more Jump1 presses go on past the tutorial, and two seconds later build 3 is
        // active.
        Press("Jump1");
        Press("Jump1");
        Press("Jump1");
        Engine.Run(2f);
        Assert.Equal(3, SceneManager.GetActiveScene().buildIndex);
    }

    [Fact]
    public void TheCutsceneViewerPlaysItsTimelineAndReturnsToTheHub()
    {
        Fresh();
        menu_manager m = NewProfile("ALICE", "BOB");
        Choose(m, 7);
        Choose(m, 5);
        Assert.Equal(49, m.menu);
        Choose(m, 1);
        ThroughLoading();
        Assert.Equal(38, SceneManager.GetActiveScene().buildIndex);
        cutscene_manager c = GameObject.Find("cutscene_manager").GetComponent<cutscene_manager>();
        Assert.True(c.cs_active);
        cutscene_camera cam = Camera.main.GetComponent<cutscene_camera>();
        int shot = cam.mode;
        // After 20 s the cutscene is still running, with its timer under 25, but the camera has
        // moved to another shot; 25 s more ends it and loading returns to build 0.
        Engine.Run(20f);
        Assert.True(c.cs_timer < 25f);
        Assert.NotEqual(shot, cam.mode);
        Engine.Run(25f);
        Assert.False(c.cs_active);
        ThroughLoading();
        Assert.Equal(0, SceneManager.GetActiveScene().buildIndex);
        Assert.True(Engine.errors.Count == 0, Errors());
    }
}
