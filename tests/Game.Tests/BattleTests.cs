/*
 * Drives the hub menus and battle arenas with simulated input and engine time, then checks the
 * state left in gamemodes, round_behaviour and the pause and fail menus, and which scene is
 * active. Every test starts from Fresh(), and most reach an arena through ToJungleBash followed by
 * ThroughLoading. Round() and the pause menu lookups are only used after that order, once the
 * arena's game_manager and main camera are present. The hub is build index 0 and JUNGLE BASH is
 * build index 3, as the assertions show.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using static Scenes;

public class BattleTests
{
    /// <summary>
    /// Looks gamemode_manager up by name on every call, so it returns whatever object has that name
    /// in the loaded scenes at that moment.
    /// </summary>
    public static gamemodes Gm() { return GameObject.Find("gamemode_manager").GetComponent<gamemodes>(); }

    /// <summary>From a new profile: BATTLE, one player, the rules as given, JUNGLE BASH, a character.</summary>
    public static menu_manager ToJungleBash(int scoreLimitSteps = 0)
    {
        menu_manager m = NewProfile("ALICE", "BOB");
        Choose(m, 5);
        Choose(m, 3);
        // Choose 5 and then Choose 3 must land on menu 17, where the rules are set; confirming
        // them leads to menu 36.
        Assert.Equal(17, m.menu);
        Choose(m, 1, false);
        // The step count is pressed as Left when negative and as Right otherwise, and 0 presses
        // nothing. The tests below assert that -1 leaves score_limit at 2 and -2 leaves it at 1.
        if (scoreLimitSteps < 0) Left(-scoreLimitSteps); else Right(scoreLimitSteps);
        Confirm();
        Assert.Equal(36, m.menu);
        // Down and Right on menu 36 pick JUNGLE BASH (arena 3). The Confirms and three seconds of
        // engine time end with the loading screen up and build index 1 active, which the first
        // test checks before ThroughLoading.
        Down();
        Right();
        Confirm();
        Confirm();
        Confirm();
        Engine.Run(3f);
        return m;
    }

    [Fact]
    public void BattleRulesGoThroughTheLoadingScreenToTheChosenArena()
    {
        Fresh();
        ToJungleBash(-1);
        gamemodes gm = Gm();
        Assert.Equal(2, gm.score_limit);
        Assert.Equal(3, gm.arena);
        Assert.Equal("crate", gm.gamemode);
        // Only one player was chosen in the menus, yet playerCount is 4, so the other seats are
        // filled.
        Assert.Equal(4, gm.playerCount);
        Assert.Equal(1, SceneManager.GetActiveScene().buildIndex);
        LoadingScreenManager l = GameObject.Find("loading_manager").GetComponent<LoadingScreenManager>();
        Assert.Equal("MAIN HUB", l.levelfromText.text);
        Assert.Equal("JUNGLE BASH", l.leveltoText.text);
        ThroughLoading();
        Assert.Equal(3, SceneManager.GetActiveScene().buildIndex);
        round_behaviour r = GameObject.Find("game_manager").GetComponent<round_behaviour>();
        Assert.Equal(4, r.players);
        // playerObjects is indexed from 1, so slot 0 is skipped, and slots 1 to 4 must each hold a
        // player.
        Assert.All(r.playerObjects.Skip(1), p => Assert.NotNull(p));
        // Errors() is the message shown if anything was logged to Engine.errors.
        Assert.True(Engine.errors.Count == 0, Errors());
    }

    /// <summary>
    /// Every caller runs this after ThroughLoading, once the arena's game_manager is present.
    /// </summary>
    public static round_behaviour Round() { return GameObject.Find("game_manager").GetComponent<round_behaviour>(); }

    /// <summary>The countdown runs to GO; the CPUs then fall off the arena and player 1 stands alone.</summary>
    static void PlayerOneWinsTheRound()
    {
        round_behaviour r = Round();
        // Six seconds covers the countdown; after GO has passed, roundStartTimer reads -1.
        Engine.Run(6f);
        Assert.Equal(-1, r.roundStartTimer);
        // Only players 2, 3 and 4 fall, so player 1 is the last one standing and r.won must be 1
        // within a second.
        Match.Fall(r.playerObjects[2], r.playerObjects[3], r.playerObjects[4]);
        Engine.Run(1f);
        Assert.Equal(1, r.won);
    }

    /// <summary>
    /// Moves the pause cursor down until it rests on entry, then confirms with Jump1. Each try is
    /// one frame of Vertical1 at -1 followed by 12 neutral frames, which keeps the pushes apart.
    /// The loop ends at once if selection already equals entry. After six tries the assertion fails
    /// instead of looping on.
    /// </summary>
    static void PauseChoose(pause_menu p, int entry)
    {
        for (int i = 0; i < 6 && p.selection != entry; i++)
        {
            Input.SetAxis("Vertical1", -1f);
            Engine.Frame();
            Input.SetAxis("Vertical1", 0f);
            Engine.Frames(12);
        }
        Assert.Equal(entry, p.selection);
        Input.Press("Jump1");
        Engine.Frames(3);
    }

    [Fact]
    public void WinningTheMatchScoresAndReturnsToTheHub()
    {
        Fresh();
        // -2 lowers the score limit to 1, so the single round won below ends the match.
        ToJungleBash(-2);
        ThroughLoading();
        gamemodes gm = Gm();
        Assert.Equal(1, gm.score_limit);
        PlayerOneWinsTheRound();
        Engine.Run(4f);
        Assert.Equal(1, gm.playerScore[1]);
        // Four seconds after the win, player 1 holds 1 point. A pause press half a second later
        // must not open the pause menu.
        Input.Press("pause1");
        Engine.Run(0.5f);
        Assert.False(Camera.main.GetComponent<Camera_script>().pause_objects.activeSelf);
        // Ten seconds and the loading screen bring back the hub, build index 0, with the recap
        // cleared and player 1's score reset to 0.
        Engine.Run(10f);
        ThroughLoading();
        Assert.Equal(0, SceneManager.GetActiveScene().buildIndex);
        Assert.False(gm.recapFrame);
        Assert.Equal(0, gm.playerScore[1]);
        Assert.NotNull(GameObject.Find("menu_manager"));
    }

    [Fact]
    public void PauseResumesRestartsTheRoundAndQuitsThroughItsConfirmPage()
    {
        Fresh();
        ToJungleBash();
        ThroughLoading();
        round_behaviour r = Round();
        Engine.Run(6f);
        pause_menu p = Camera.main.GetComponent<Camera_script>().pause_objects.GetComponent<pause_menu>();
        Input.Press("pause1");
        Engine.Frames(3);
        Assert.True(p.gameObject.activeSelf);
        // Time.timeScale is 0 while paused. Entry 0 resumes, which hides the menu and sets
        // timeScale back to 1.
        Assert.Equal(0f, Time.timeScale);
        PauseChoose(p, 0);
        Assert.False(p.gameObject.activeSelf);
        Assert.Equal(1f, Time.timeScale);

        Input.Press("pause1");
        Engine.Frames(3);
        // Entry 1 restarts the round. Time runs again, and 1.5 seconds later roundStartTimer is
        // above 0, a fresh countdown; the next six seconds let it finish before the third pause.
        PauseChoose(p, 1);
        Assert.Equal(1f, Time.timeScale);
        Engine.Run(1.5f);
        Assert.True(r.roundStartTimer > 0);
        Engine.Run(6f);

        Input.Press("pause1");
        Engine.Frames(3);
        // Entry 4 opens page 1 of the pause menu. Its entry 0 quits through the loading screen to
        // the hub at build index 0.
        PauseChoose(p, 4);
        Assert.Equal(1, p.menu);
        PauseChoose(p, 0);
        ThroughLoading();
        Assert.Equal(0, SceneManager.GetActiveScene().buildIndex);
    }

    [Fact]
    public void TheFailMenuRetriesTheRoundOrExitsTheArena()
    {
        Fresh();
        ToJungleBash();
        ThroughLoading();
        gamemodes gm = Gm();
        round_behaviour r = Round();
        Engine.Run(6f);
        // The fail menu is started directly rather than by losing. After 2.5 seconds it is up, and
        // Jump1 on its first entry restarts the round, shown by roundStartTimer being above 0 1.5
        // seconds later.
        gm.FailMenu_Starter();
        Engine.Run(2.5f);
        fail_menu f = Camera.main.GetComponent<Camera_script>().fail_objects.GetComponent<fail_menu>();
        Assert.True(f.gameObject.activeSelf);
        Input.Press("Jump1");
        Engine.Run(1.5f);
        Assert.True(r.roundStartTimer > 0);
        Engine.Run(6f);
        gm.FailMenu_Starter();
        Engine.Run(2.5f);
        // A single frame of Vertical1 at -1 moves the selection to 1, and Jump1 there leaves the
        // arena for the hub.
        Input.SetAxis("Vertical1", -1f);
        Engine.Frame();
        Input.SetAxis("Vertical1", 0f);
        Engine.Run(0.5f);
        Assert.Equal(1, f.selection);
        Input.Press("Jump1");
        Engine.Run(1f);
        ThroughLoading();
        Assert.Equal(0, SceneManager.GetActiveScene().buildIndex);
    }

    [Fact]
    public void ATournamentPlaysFiveArenasAddsTheScoresAndShowsTheResults()
    {
        Fresh();
        menu_manager m = NewProfile("ALICE", "BOB");
        // Choose 4, Choose 3 and Confirm reach menu 37. Right and the three Confirms start a
        // tournament whose arena queue must be 3, 2, 4, 5, 6, and the text_assist label shows the
        // first of five.
        Choose(m, 4);
        Choose(m, 3);
        Confirm();
        Assert.Equal(37, m.menu);
        Right();
        Confirm();
        Confirm();
        Confirm();
        Engine.Run(3f);
        gamemodes gm = Gm();
        Assert.True(gm.queue_active);
        Assert.Equal(new[] { 3, 2, 4, 5, 6 }, gm.arena_queue);
        Assert.Equal("ARENA\n1 OF 5", GameObject.Find("text_assist").GetComponent<Text>().text);
        for (int i = 0; i < 5; i++)
        {
            ThroughLoading();
            Assert.Equal(gm.arena_queue[i], SceneManager.GetActiveScene().buildIndex);
            pause_menu p = Camera.main.GetComponent<Camera_script>().pause_objects.GetComponent<pause_menu>();
            // In each of the five arenas, only the red channel of the restart label's Gradient
            // topColor is compared with grey converted to Color32.
            Assert.Equal(((Color32)Color.grey).r, p.menus[0].transform.Find("text_restart").GetComponent<Gradient>().topColor.r);
            // Each arena gives player 1 two points and player 3 one before QuitArena moves on.
            // Player 1 therefore ends with 5 × 2 = 10, the figure tourney_end_text[0] must show.
            gm.playerScore[1] = 2;
            gm.playerScore[3] = 1;
            gm.QuitArena();
        }
        ThroughLoading();
        Assert.Equal(0, SceneManager.GetActiveScene().buildIndex);
        m = GameObject.Find("menu_manager").GetComponent<menu_manager>();
        Engine.Run(2f);
        Assert.Equal(38, m.menu);
        Assert.Equal("10", m.tourney_end_text[0].GetComponent<Text>().text);
        // Two seconds in the hub bring up results menu 38. Costume 2 of the character player 1
        // used is unlocked, indexed from 0, hence the -1, and Confirm returns to menu 1.
        Assert.True(options_manager.costumes_unlocked[gm.playerChars[1] - 1, 2]);
        Confirm();
        Assert.Equal(1, m.menu);
    }

    [Fact]
    public void PauseShowsTheRulesOverTheArenaAndSavesVolumeChanges()
    {
        Fresh();
        ToJungleBash();
        ThroughLoading();
        Engine.Run(6f);
        pause_menu p = Camera.main.GetComponent<Camera_script>().pause_objects.GetComponent<pause_menu>();
        Input.Press("pause1");
        Engine.Frames(3);
        // Entry 2 shows the rules: two seconds later build index 1 is loaded as a second scene
        // over the arena and the pause menu is frozen. Three Jump1 presses page through, and two
        // seconds later only the arena, build index 3, remains and the menu is no longer frozen.
        PauseChoose(p, 2);
        Engine.Run(2f);
        Assert.Equal(2, SceneManager.sceneCount);
        Assert.True(SceneManager.GetSceneByBuildIndex(1).isLoaded);
        Assert.True(p.frozen);
        for (int page = 0; page < 3; page++) Press("Jump1");
        Engine.Run(2f);
        Assert.Equal(1, SceneManager.sceneCount);
        Assert.Equal(3, SceneManager.GetActiveScene().buildIndex);
        Assert.False(p.frozen);

        Input.Press("pause1");
        Engine.Frames(3);
        // A second pause press is sent only when the first one left the menu closed.
        if (!p.gameObject.activeSelf) { Input.Press("pause1"); Engine.Frames(3); }
        // Entry 3 opens page 2, whose entry 0 holds the master volume. Up pushes, at most five of
        // them, bring the cursor to entry 0.
        PauseChoose(p, 3);
        Assert.Equal(2, p.menu);
        for (int i = 0; i < 5 && p.selection != 0; i++) { Input.SetAxis("Vertical1", 1f); Engine.Frame(); Input.SetAxis("Vertical1", 0f); Engine.Frames(12); }
        Assert.Equal(0, p.selection);
        // Holding Horizontal1 left for 20 frames must lower masterVolume below 1. After Jump1 the
        // value is overwritten with 1, and Options_Loader must read the lowered value back, which
        // shows that Jump1 saved it.
        Input.SetAxis("Horizontal1", -1f);
        Engine.Frames(20);
        Input.SetAxis("Horizontal1", 0f);
        float master = options_manager.masterVolume;
        Assert.True(master < 1f);
        Input.Press("Jump1");
        Engine.Frames(3);
        options_manager.masterVolume = 1f;
        option_saveload.Options_Loader();
        Assert.Equal(master, options_manager.masterVolume);
    }
}
