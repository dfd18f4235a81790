/*
 * Plays pogo rounds on builds 23, 24 and 25 through Match.Start and checks how round_manager_pogo
 * settles a round and runs its board. Several tests set fighters' Health straight after the
 * countdown, then run past the clock so the round manager decides; won holds the winning slot.
 * Others hold input, or wait with Match.Until for tiles, boosts, arrows, crates and moving arena
 * pieces. Many end by checking that Engine.errors is empty. PogoArenaTests finds the round manager
 * through its Round helper.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class PogoTests
{
    [Fact]
    public void PogoAtTheTimeLimitTheLowestHealthWins()
    {
        gamemodes gm = Match.Start(23, "pogo");
        round_manager_pogo r = GameObject.Find("round_manager_pogo").GetComponent<round_manager_pogo>();
        // The clock is set before the countdown so the 8 s round ends inside the 9 s run below.
        Match.Clock(8);
        Match.Countdown();
        // Health at time-out is 40, 12, 30 and 25; slot 2's 12 is the lowest, so won is 2.
        r.playerObjects[1].GetComponent<arena_pogo_controller>().Health = 40;
        r.playerObjects[2].GetComponent<arena_pogo_controller>().Health = 12;
        r.playerObjects[3].GetComponent<arena_pogo_controller>().Health = 30;
        r.playerObjects[4].GetComponent<arena_pogo_controller>().Health = 25;
        Engine.Run(9f);
        Assert.Equal(2, r.won);
        Assert.True(Engine.errors.Count == 0, Scenes.Errors());
    }

    [Fact]
    public void PogoCpuPlayersReadTheSkillHopOverTheWholeBoardAndPlayToAResult()
    {
        // The scene callback sets skill 3 before Arenas.Pogo builds the arena, so the CPUs read it
        // at start; humans 0 makes all four slots AI.
        Match.Start(23, "pogo", () => { GameObject.Find("gamemode_manager").GetComponent<gamemodes>().skill = 3; Arenas.Pogo(); }, humans: 0);
        round_manager_pogo r = GameObject.Find("round_manager_pogo").GetComponent<round_manager_pogo>();
        Match.Countdown();
        Assert.Equal(3, r.playerObjects[2].GetComponent<arena_pogo_ai>().skill);
        // An owned tile in rows 2 to 7 shows a CPU has claimed tiles away from rows 0, 1 and 8 and
        // up.
        Assert.True(Match.Until(30f, () => r.tiles.Any(t => t.owner > 0 && t.row > 1 && t.row < 8)));
        Assert.True(Match.Until(100f, () => r.won >= 1 && r.won <= 4));
        Assert.True(Engine.errors.Count == 0, Scenes.Errors());
    }

    [Fact]
    public void PogoABoostRunsToTheBoardsEdgeAndEndsOnTheNextLanding()
    {
        Match.Start(23, "pogo");
        round_manager_pogo r = GameObject.Find("round_manager_pogo").GetComponent<round_manager_pogo>();
        Match.Countdown();
        arena_pogo_controller one = r.playerObjects[1].GetComponent<arena_pogo_controller>();
        // Holding Jump1 while steering right must start a boost that carries player 1 past x 17;
        // once both are released, the boost must end within 2 s.
        Input.Hold("Jump1", true);
        Input.SetAxis("Horizontal1", 1f);
        Assert.True(Match.Until(10f, () => one.isBoosting && one.transform.position.x > 17f));
        Input.Hold("Jump1", false);
        Input.SetAxis("Horizontal1", 0f);
        Assert.True(Match.Until(2f, () => !one.isBoosting));
    }

    [Fact]
    public void PogoArrowsStayFewAndAFighterLandingOnOneTakesIt()
    {
        Match.Start(23, "pogo");
        round_manager_pogo r = GameObject.Find("round_manager_pogo").GetComponent<round_manager_pogo>();
        Match.Countdown();
        // After 30 s the number of arrows on the board must be between 1 and 3.
        Engine.Run(30f);
        arrow_script[] arrows = Object.FindObjectsOfType<arrow_script>();
        Assert.InRange(arrows.Length, 1, 3);
        GameObject one = r.playerObjects[1];
        // Only x and z are moved onto the arrow, keeping the fighter's height, so it lands on the
        // arrow; the taken arrow is destroyed, which makes the Unity reference test false.
        one.transform.position = new Vector3(arrows[0].transform.position.x, one.transform.position.y, arrows[0].transform.position.z);
        Engine.Run(1f);
        Assert.True(!arrows[0]);
    }

    [Fact]
    public void PogoMedalModeAtTheTimeLimitTheHighestWins()
    {
        Match.Start(23, "pogo", () =>
        {
            gamemodes g = GameObject.Find("gamemode_manager").GetComponent<gamemodes>();
            g.advActive = true;
            // advActive with item type 3 turns on medal mode, checked through r.medalMode;
            // time_limit 8 ends the round inside the 9 s run.
            g.advItemType = 3;
            g.time_limit = 8;
            Arenas.Pogo();
        });
        round_manager_pogo r = GameObject.Find("round_manager_pogo").GetComponent<round_manager_pogo>();
        Assert.True(r.medalMode);
        Match.Countdown();
        // medal_goals[23, 0] is the goal for this build; slots 1 and 3 go above it by 10 and 5,
        // and the highest, slot 1, wins.
        int goal = arena_info.medal_goals[23, 0];
        r.playerObjects[1].GetComponent<arena_pogo_controller>().Health = goal + 10;
        r.playerObjects[2].GetComponent<arena_pogo_controller>().Health = 1;
        r.playerObjects[3].GetComponent<arena_pogo_controller>().Health = goal + 5;
        r.playerObjects[4].GetComponent<arena_pogo_controller>().Health = 2;
        Engine.Run(9f);
        Assert.Equal(1, r.won);
    }

    [Fact]
    public void PogoZeroHealthFirstWins()
    {
        Match.Start(23, "pogo");
        round_manager_pogo r = GameObject.Find("round_manager_pogo").GetComponent<round_manager_pogo>();
        Match.Countdown();
        // Zero health settles the round for that slot within a second, without waiting for the
        // clock.
        r.playerObjects[4].GetComponent<arena_pogo_controller>().Health = 0;
        Engine.Run(1f);
        Assert.Equal(4, r.won);
    }

    [Fact]
    public void ElPogoLocoABankedCrateClearsThePlayersTilesIntoTheScore()
    {
        Match.Start(24, "pogo");
        round_manager_pogo r = GameObject.Find("round_manager_pogo").GetComponent<round_manager_pogo>();
        Match.Countdown();
        Engine.Run(3f);
        arena_pogo_controller two = r.playerObjects[2].GetComponent<arena_pogo_controller>();
        int owned = r.tiles.Count(t => t.owner == 2 && t.accessible);
        Assert.True(owned > 0);
        float before = two.Health;
        GameObject crate = null;
        Match.Until(20f, () => (crate = GameObject.FindGameObjectsWithTag("crate").FirstOrDefault()) != null);
        // Counted again after the wait, because the board keeps changing; owned and before must
        // match the moment the crate lands.
        owned = r.tiles.Count(t => t.owner == 2 && t.accessible);
        before = two.Health;
        // Dropping the crate on player 2 clears every tile that player owns, and health falls by
        // the count of accessible tiles. With 6 tiles and 50 health, health ends at 44.
        crate.transform.position = r.playerObjects[2].transform.position;
        Engine.Frames(2);
        Assert.Equal(0, r.tiles.Count(t => t.owner == 2));
        Assert.Equal(before - owned, two.Health);
    }
}

public class PogoArenaTests
{
    static round_manager_pogo Round() { return GameObject.Find("round_manager_pogo").GetComponent<round_manager_pogo>(); }

    [Fact]
    public void PogoAGogoTheBorderTurnsItsOwnersRoundTheBoard()
    {
        Match.Start(23, "pogo", humans: 4);
        Match.Countdown();
        round_manager_pogo r = Round();
        // borderChain lists tile indexes round the board's edge; at the start it holds four
        // different owners.
        int[] before = r.borderChain.Select(i => r.tiles[i].owner).ToArray();
        Assert.Equal(4, before.Distinct().Count());
        Engine.Run(25f);
        int[] after = r.borderChain.Select(i => r.tiles[i].owner).ToArray();
        // After 25 s the owners sit at other places on the chain, but the same owners remain, so
        // the border has turned rather than changed hands.
        Assert.NotEqual(before, after);
        Assert.Equal(before.OrderBy(o => o), after.OrderBy(o => o));
        Assert.True(Engine.errors.Count == 0, Scenes.Errors());
    }

    [Fact]
    public void PogoPadlockAPadlockComesDownOnTheBoard()
    {
        Match.Start(25, "pogo", humans: 4);
        Match.Countdown();
        // The padlock is found by the name its instantiated clone gets.
        Assert.True(Match.Until(8f, () => GameObject.Find("padlock(Clone)") != null));
        Assert.True(Engine.errors.Count == 0, Scenes.Errors());
    }

    [Fact]
    public void ElPogoLocoRipperRooHopsAcrossTheBoard()
    {
        Match.Start(24, "pogo", humans: 4);
        Match.Countdown();
        // Ripper Roo's start is taken after the countdown, and it must have moved 8 s later.
        Vector3 start = Round().ripper_roo.transform.position;
        Engine.Run(8f);
        Assert.NotEqual(start, Round().ripper_roo.transform.position);
        Assert.True(Engine.errors.Count == 0, Scenes.Errors());
    }
}
