/*
 * xUnit tests that play the rave mode through a fixed order of calls: Match.Start picks an arena
 * build and mode, Match.Countdown begins play, and Engine.Run advances simulated time, after which
 * the test reads the round_manager_rave found by scene name. Setup lambdas passed to Match.Start
 * set gamemodes flags such as arcActive, advActive, modifiers or skill before an Arenas helper
 * runs. Input axes are set for player 1 and reset to zero afterwards, and most tests finish by
 * checking Engine.errors, with Scenes.Errors as the failure message.
 */
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

public class RaveTests
{
    /// <summary>
    /// This looks the manager up by name on each call, so call it after Match.Start, and call it
    /// again after every later Start rather than keeping an older reference.
    /// </summary>
    static round_manager_rave Round() { return GameObject.Find("round_manager_rave").GetComponent<round_manager_rave>(); }

    [Fact]
    public void JamRunsOnTheTracksBeatAndZeroHealthFirstWins()
    {
        gamemodes gm = Match.Start(29, "rave");
        round_manager_rave r = Round();
        Match.Countdown();
        Engine.Run(4f);
        // After 4 simulated seconds the track should be past 3 seconds and next_beat past the
        // first beat, so the beat clock follows the audio.
        Assert.True(r.raveMusic.source.time > 3f);
        Assert.NotSame(r.raveMusic.beats[0], r.raveMusic.next_beat);
        r.playerObjects[3].GetComponent<arena_rave_controller>().Health = 0;
        Engine.Run(2f);
        // The expected winner is the index of the player whose health was set to zero.
        Assert.Equal(3, r.won);
        Assert.True(Engine.errors.Count == 0, Scenes.Errors());
    }

    [Fact]
    public void CarnivalJamSpawnsCratesOnItsTiles()
    {
        Match.Start(30, "rave");
        Match.Countdown();
        Engine.Run(8f);
        Assert.True(GameObject.FindGameObjectsWithTag("crate").Length > 0, Scenes.Errors());
    }

    [Fact]
    public void MoreChainsAddsChainsAndLongChainsLengthensThem()
    {
        static int[,] Chains()
        {
            // beat_chain is private, so it is read by reflection; dimension 0 is checked as the
            // chain count and dimension 1 as the chain length.
            return (int[,])typeof(round_manager_rave).GetField("beat_chain", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(Round());
        }
        gamemodes gm = Match.Start(29, "rave");
        // These are the baseline sizes with no modifiers, which the modified starts are compared
        // against.
        int chains = Chains().GetLength(0), length = Chains().GetLength(1);
        static void WithMod(string mod)
        {
            gamemodes g = GameObject.Find("gamemode_manager").GetComponent<gamemodes>();
            g.arcActive = true;
            // Only the first of the six modifier slots is filled.
            g.modifiers = new[] { mod, "", "", "", "", "" };
            Arenas.Rave().BossMode = true;
        }
        Match.Start(29, "rave", () => WithMod("MORE CHAINS"));
        // MORE CHAINS should add two chains of the same length, and LONG CHAINS two steps to each
        // chain while keeping the count.
        Assert.Equal(chains + 2, Chains().GetLength(0));
        Assert.Equal(length, Chains().GetLength(1));
        Match.Start(29, "rave", () => WithMod("LONG CHAINS"));
        Assert.Equal(chains, Chains().GetLength(0));
        Assert.Equal(length + 2, Chains().GetLength(1));
    }

    static void Viscount()
    {
        // advActive is set before Arenas.Viscount runs.
        GameObject.Find("gamemode_manager").GetComponent<gamemodes>().advActive = true;
        Arenas.Viscount();
    }

    [Fact]
    public void ViscountBoutTheBeatEngineAgainstTheViscountWinsOrFails()
    {
        Match.Start(34, "rave", () => Viscount());
        round_manager_rave r = Round();
        Match.Countdown();
        Engine.Run(13f);
        // After 13 seconds slot 2 is expected to be empty and slot 3 filled.
        Assert.Null(r.playerObjects[2]);
        Assert.NotNull(r.playerObjects[3]);
        r.playerObjects[1].GetComponent<arena_rave_controller>().Health = 0;
        Engine.Run(1f);
        Assert.Equal(1, r.won);
        Assert.True(Engine.errors.Count == 0, Scenes.Errors());

        Match.Start(34, "rave", () => Viscount());
        r = Round();
        Match.Countdown();
        Engine.Run(13f);
        r.playerObjects[3].GetComponent<arena_rave_controller>().Health = 0;
        Engine.Run(1f);
        // Here the result differs from the index: zeroing player 1 gives won 1, but zeroing player
        // 3 gives won 6.
        Assert.Equal(6, r.won);
    }

    [Fact]
    public void JamCpuPlayersReadTheSkillMoveOnTheBeatAndPlayToAResult()
    {
        // With humans: 0 all four slots are CPU, and the skill of 2 should reach each
        // arena_rave_ai.
        Match.Start(29, "rave", () => { GameObject.Find("gamemode_manager").GetComponent<gamemodes>().skill = 2; Arenas.Rave(); }, humans: 0);
        round_manager_rave r = Round();
        Match.Countdown();
        Assert.Equal(2, r.playerObjects[4].GetComponent<arena_rave_ai>().skill);
        Vector3[] start = r.playerObjects.Skip(1).Take(4).Select(p => p.transform.position).ToArray();
        // start[p - 1] holds the position of slot p, because Skip(1) drops slot 0.
        Assert.True(Match.Until(20f, () => Enumerable.Range(1, 4).All(p => r.playerObjects[p].transform.position != start[p - 1])));
        // The match has up to 100 seconds to end with a winner among slots 1 to 4.
        Assert.True(Match.Until(100f, () => r.won >= 1 && r.won <= 4));
        Assert.True(Engine.errors.Count == 0, Scenes.Errors());
    }

    [Fact]
    public void JamMovesThePlayerOneTileABeatByTheInput()
    {
        Match.Start(29, "rave");
        round_manager_rave r = Round();
        Match.Countdown();
        Engine.Run(2f);
        Vector3 start = r.playerObjects[1].transform.position;
        Input.SetAxis("Horizontal1", 1f);
        Engine.Run(3f);
        Input.SetAxis("Horizontal1", 0f);
        Vector3 moved = r.playerObjects[1].transform.position - start;
        Assert.True(moved.x > 4f, "moved " + moved);
        // Moves go in steps of 5 units; for example, a shift of 10.02 rounds to 10, and 10 % 5 is
        // 0.
        Assert.Equal(0.0, System.Math.Round(moved.x) % 5.0);
        // Forward lowers the row, toward the far side of the board.
        start = r.playerObjects[1].transform.position;
        Input.SetAxis("Vertical1", 1f);
        Engine.Run(3f);
        Input.SetAxis("Vertical1", 0f);
        Assert.True(r.playerObjects[1].transform.position.z - start.z > 4f);
    }

    [Fact]
    public void InTheArcadesViscountBoutNoDiagonalsLeavesADiagonalStickStanding()
    {
        Match.Start(34, "rave", () =>
        {
            gamemodes g = GameObject.Find("gamemode_manager").GetComponent<gamemodes>();
            g.arcActive = true;
            g.modifiers = new[] { "NO DIAGONALS", "", "", "", "", "" };
            g.time_limit = 90;
            Arenas.Viscount();
        });
        round_manager_rave r = Round();
        Match.Countdown();
        Engine.Run(2f);
        Vector3 start = r.playerObjects[1].transform.position;
        Input.SetAxis("Horizontal1", 1f);
        Input.SetAxis("Vertical1", 1f);
        Engine.Run(3f);
        Input.SetAxis("Horizontal1", 0f);
        Input.SetAxis("Vertical1", 0f);
        // With NO DIAGONALS, holding both axes at 1 must leave the player exactly where it stood.
        Assert.Equal(start, r.playerObjects[1].transform.position);
        Assert.True(Engine.errors.Count == 0, Scenes.Errors());
    }
}

public class JamArenaTests
{
    static round_manager_rave Round() { return GameObject.Find("round_manager_rave").GetComponent<round_manager_rave>(); }

    [Fact]
    public void EachJamKeepsItsOwnBeatAndOnlyTheViscountAnnounces()
    {
        float[] spacing = new float[3];
        int[] builds = { 29, 30, 33 };
        for (int k = 0; k < builds.Length; k++)
        {
            Match.Start(builds[k], "rave");
            rave_music m = Round().raveMusic;
            // arenaType is the build minus 29, so builds 29, 30 and 33 give 0, 1 and 4.
            Assert.Equal(builds[k] - 29, m.arenaType);
            spacing[k] = m.beats[1].time - m.beats[0].time;
            Assert.Null(Round().visc_ann);
        }
        // The gap between the first two beats must differ for each of the three builds.
        Assert.Equal(3, spacing.Distinct().Count());

        Match.Start(34, "rave", () =>
        {
            GameObject.Find("gamemode_manager").GetComponent<gamemodes>().advActive = true;
            Arenas.Viscount();
        });
        Engine.Run(1f);
        // Only the Viscount bout, with advActive set, should have the announcer playing after one
        // second.
        Assert.True(Round().visc_ann.isPlaying);
    }
}
