/*
 * Runs Arcade mode from a new profile to the arcade hub (build index 28). Each level is driven by
 * pressing Jump1: once to roll the level, once to enter it, and three times to page through its
 * tutorial. The arena then loads beside the hub, so two scenes are open. Most tests report the
 * result through gamemodes.Arcade_Progress instead of playing the round. The last test plays a
 * polar level to a real loss. Run state lives in gamemodes fields (arc_level, arc_level_real,
 * arc_mode and the per-level plan arrays) and in static options_manager records.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using static Scenes;

public class ArcadeTests
{
    static gamemodes Gm() { return GameObject.Find("gamemode_manager").GetComponent<gamemodes>(); }

    /// <summary>From a new profile: ARCADE, one player, NORMAL or ENDLESS, a character, to the arcade hub.</summary>
    static arc_manager ToArcadeHub(bool endless)
    {
        menu_manager m = NewProfile("ALICE", "BOB");
        Choose(m, 2);
        Choose(m, 4);
        // Choice 3 picks the endless run and 2 the normal one; the endless test then reads
        // arc_mode as "endurance".
        Choose(m, endless ? 3 : 2);
        Confirm();
        Confirm();
        Engine.Run(4f);
        Assert.Equal(28, SceneManager.GetActiveScene().buildIndex);
        return GameObject.Find("arcade_manager").GetComponent<arc_manager>();
    }

    [Fact]
    public void ARunLaysOutThePlanAndMovesOnAWin()
    {
        Fresh();
        arc_manager a = ToArcadeHub(false);
        gamemodes gm = Gm();
        Engine.Run(2f);
        // Before the roll, at least one center arena or pool of the plan is filled, while solo
        // slot 0 is still -1, the value for a level not yet rolled.
        Assert.Contains(Enumerable.Range(0, 8), i => gm.arc_arenas_center[i] != -1 || gm.arc_pools_center[i] != -1);
        Assert.Equal(-1, gm.arc_arenas_solo[0]);
        Press("Jump1");
        Engine.Run(6f);
        // After the roll, the level's arena, first modifier and CPU skill are copied into solo
        // slot 0, and the arena lies within build indexes 2 to 39.
        Assert.True(a.arc_randomizer_finished);
        int arena = gm.arena;
        Assert.InRange(arena, 2, 39);
        Assert.Equal(arena, gm.arc_arenas_solo[0]);
        Assert.Equal(gm.modifiers[0], gm.arc_mods_solo[0, 0]);
        Assert.Equal(gm.skill, gm.arc_cpu_solo[0]);
        Press("Jump1");
        Engine.Run(2f);
        Assert.True(a.tut_man.isActive);
        for (int page = 0; page < 3; page++) Press("Jump1");
        Engine.Run(3f);
        Assert.Equal(2, SceneManager.sceneCount);
        Assert.Equal(arena, SceneManager.GetActiveScene().buildIndex);
        Assert.NotEqual(string.Empty, gm.modifiers[0]);
        // The win goes straight to Arcade_Progress. The level becomes 2, the arena scene is
        // unloaded, and only the hub is left.
        gm.Arcade_Progress(true);
        Engine.Run(6f);
        Assert.Equal(2, gm.arc_level);
        Assert.Equal(28, SceneManager.GetActiveScene().buildIndex);
        Assert.Equal(1, SceneManager.sceneCount);
        Assert.True(Engine.errors.Count == 0, Errors());
    }

    /// <summary>Rolls the current level, enters it and pages through its tutorial to the arena.</summary>
    static void EnterLevel(arc_manager a)
    {
        Press("Jump1");
        Engine.Run(6f);
        Press("Jump1");
        Engine.Run(2f);
        for (int page = 0; page < 3; page++) Press("Jump1");
        Engine.Run(3f);
        Assert.Equal(2, SceneManager.sceneCount);
    }

    [Fact]
    public void WinningTheBossLevelEndsTheRunWithRecordRankUnlocksAndPostedTime()
    {
        Fresh();
        using LeaderboardServer server = new LeaderboardServer(Program.FreePort(), "YOUR_SECRET_KEY");
        arc_manager a = ToArcadeHub(false);
        Engine.hosts["scores.example"] = server.Address;
        gamemodes gm = Gm();
        // Both level counters are set to 10 before the hub has run its 2 s, so the next level
        // entered is the last one.
        gm.arc_level = 10;
        gm.arc_level_real = 10;
        Engine.Run(2f);
        EnterLevel(a);
        // game_time is forced to 200 so the stored record, the gold rank text and the posted time
        // can all be checked against one exact value.
        GameObject.Find("gui_arcade_timer").GetComponent<arc_timer>().game_time = 200f;
        gm.Arcade_Progress(true);
        Engine.Run(6f);
        Assert.True(gm.arc_victory);
        Assert.Equal(200f, options_manager.arcade_records[0]);
        Assert.Equal("2. - GOLD", a.arc_texts[3].text);
        Assert.True(options_manager.costumes_unlocked[gm.playerChars[1] - 1, 3]);
        Assert.True(options_manager.secretChar_2_unlocked);
        // The local leaderboard server was registered in Engine.hosts before the win, so the
        // posted time gets rank #1 from it.
        Assert.Equal("RANK: #1", GameObject.Find("arcade_lb_text").GetComponent<Text>().text);
        Assert.Equal("world_record", a.announcer.clip.name);
        // Reloading the options from disk shows the record was saved to the file, not only held in
        // memory.
        option_saveload.Options_Loader();
        Assert.Equal(200f, options_manager.arcade_records[0]);
    }

    [Fact]
    public void ALossEndsTheRunAndEndlessLoopsPastTheTenthLevel()
    {
        Fresh();
        arc_manager a = ToArcadeHub(true);
        gamemodes gm = Gm();
        Assert.Equal("endurance", gm.arc_mode);
        // In endless mode, winning level 10 wraps arc_level back to 1 while arc_level_real keeps
        // counting to 11, and no victory is set.
        gm.arc_level = 10;
        gm.arc_level_real = 10;
        Engine.Run(2f);
        EnterLevel(a);
        gm.Arcade_Progress(true);
        Engine.Run(6f);
        Assert.Equal(1, gm.arc_level);
        Assert.Equal(11, gm.arc_level_real);
        Assert.False(gm.arc_victory);

        // The mode is switched to "short" mid-run, and the loss reported below ends the run with
        // arc_game_over on the hub.
        gm.arc_mode = "short";
        Engine.Run(5f);
        EnterLevel(a);
        gm.Arcade_Progress(false);
        Engine.Run(6f);
        Assert.True(gm.arc_game_over);
        Assert.Equal(28, SceneManager.GetActiveScene().buildIndex);
    }

    [Fact]
    public void ALevelPlaysToACpuFallThenGameOverAndExitLeadsBackToAWorkingMainMenu()
    {
        Fresh();
        arc_manager a = ToArcadeHub(false);
        gamemodes gm = Gm();
        Engine.Run(2f);
        EnterLevel(a);
        // The first level rolled here is build index 19, the polar arena whose round manager the
        // rest of the test uses.
        Assert.Equal(19, SceneManager.GetActiveScene().buildIndex);
        round_manager_polar r = GameObject.Find("round_manager_polar").GetComponent<round_manager_polar>();
        Match.Countdown();
        GameObject cpu = r.playerObjects[2];
        PolarTests.IntoTheWater(cpu);
        Engine.Run(1f);
        // The CPU put into the water must either be destroyed or have dropped below 3 health.
        Assert.True(!cpu || cpu.GetComponent<arena_polar_controller>().Health < 3f);
        PolarTests.IntoTheWater(r.playerObjects[1]);
        // Match.Until waits up to 60 s of game time for game over, with the logged errors as the
        // failure message.
        Assert.True(Match.Until(60f, () => gm.arc_game_over), Errors());
        Engine.Run(4f);
        Assert.Equal("GAME OVER!", GameObject.Find("arc_caption_level").GetComponent<Text>().text);
        Confirm();
        Engine.Run(6f);
        // Leaving returns to build index 0, and choice 5 must still reach menu 15, so the main
        // menu keeps working after a run.
        Assert.Equal(0, SceneManager.GetActiveScene().buildIndex);
        menu_manager m = GameObject.Find("menu_manager").GetComponent<menu_manager>();
        Choose(m, 5);
        Assert.Equal(15, m.menu);
        Assert.True(Engine.errors.Count == 0, Errors());
    }
}
