/*
 * Covers the polar family of round managers: round_manager_polar on builds 17 to 21,
 * round_manager_dragon on 35 and 36, and round_manager_boss_bearminator on 22. Each test starts a
 * match with Match.Start and runs the countdown. It then changes state directly, such as health,
 * positions or boss hits, and runs time forward until the manager sets won. In these asserts won
 * is 1 to 4 for a fighter's slot, 5 for a tie at time-out and 6 for a lost boss fight.
 * IntoTheWater lets any test knock a fighter off without driving input.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class PolarTests
{
    /// <summary>A fighter pushed off the ice, over the water.</summary>
    public static void IntoTheWater(GameObject fighter)
    {
        // Only the position changes; the arena applies the health loss once the fighter is there.
        fighter.transform.position = new Vector3(60f, 1f, 60f);
    }

    [Fact]
    public void PolarPanicPushingIntoTheWaterTakesHealthAndTheLastStandingWins()
    {
        gamemodes gm = Match.Start(17, "polar");
        round_manager_polar r = GameObject.Find("round_manager_polar").GetComponent<round_manager_polar>();
        Match.Countdown();
        IntoTheWater(r.playerObjects[3]);
        Engine.Run(0.2f);
        // Within 0.2 s the fighter is either destroyed, so the Unity reference tests false, or
        // left with 0 health.
        Assert.True(!r.playerObjects[3] || r.playerObjects[3].GetComponent<arena_polar_controller>().Health == 0f);
        IntoTheWater(r.playerObjects[2]);
        IntoTheWater(r.playerObjects[4]);
        Engine.Run(5f);
        // With slots 2, 3 and 4 in the water, slot 1 is the last standing.
        Assert.Equal(1, r.won);
        Assert.True(Engine.errors.Count == 0, Scenes.Errors());
    }

    [Fact]
    public void PolarPanicAPlainTimeoutWithEveryoneStandingIsATie()
    {
        gamemodes gm = Match.Start(17, "polar");
        round_manager_polar r = GameObject.Find("round_manager_polar").GetComponent<round_manager_polar>();
        Match.Clock(5);
        Match.Countdown();
        Engine.Run(6f);
        // Nobody out when the 5 s clock runs down gives won 5, the tie.
        Assert.Equal(5, r.won);
    }

    [Fact]
    public void DragonDropZeroHealthFirstWinsAndATimeoutGoesToTheLowest()
    {
        gamemodes gm = Match.Start(35, "dragon");
        round_manager_dragon r = GameObject.Find("round_manager_dragon").GetComponent<round_manager_dragon>();
        Match.Countdown();
        r.playerObjects[4].GetComponent<arena_polar_controller>().Health = 0;
        Engine.Run(1f);
        Assert.Equal(4, r.won);
        Assert.True(Engine.errors.Count == 0, Scenes.Errors());

        // A second match in the same test; Match.Start calls Scenes.Fresh first, so the round
        // manager has to be found again.
        Match.Start(35, "dragon");
        r = GameObject.Find("round_manager_dragon").GetComponent<round_manager_dragon>();
        Match.Clock(5);
        Match.Countdown();
        // Health becomes 11, 12, 13 and 14 for slots 1 to 4, so at time-out the lowest, slot 1,
        // wins.
        for (int p = 1; p <= 4; p++) r.playerObjects[p].GetComponent<arena_polar_controller>().Health = 10 + p;
        Engine.Run(6f);
        Assert.Equal(1, r.won);
    }

    [Fact]
    public void BearminatorRiseHitsRunItsPhasesToAWinAndPlayerOneOutFails()
    {
        gamemodes gm = Match.Start(22, "polar");
        round_manager_boss_bearminator r = GameObject.Find("round_manager_boss_bearminator").GetComponent<round_manager_boss_bearminator>();
        Match.Countdown();
        bearm_object boss = r.boss.GetComponent<bearm_object>();
        // Five hits drain the first phase to 0 health, and 7 s later the phase-two object is
        // active.
        for (int i = 0; i < 5; i++) r.boss_hitbox.GetComponent<bearm_hitbox>().GotHit();
        Assert.Equal(0f, boss.Health);
        Engine.Run(7f);
        Assert.True(r.boss_phase2.activeSelf, Scenes.Errors());
        bearm_phase2_object phase2 = r.boss_phase2.GetComponent<bearm_phase2_object>();
        // Ten hits on the phase-two hitbox, then 8 s, must end with won 1.
        for (int i = 0; i < 10; i++) r.boss_phase2_hitbox.GetComponent<bearm_hitbox>().GotHit();
        Engine.Run(8f);
        Assert.Equal(1, r.won);

        Match.Start(22, "polar");
        r = GameObject.Find("round_manager_boss_bearminator").GetComponent<round_manager_boss_bearminator>();
        Match.Countdown();
        // Player 1 is the only human, since humans defaults to 1; with its health at zero the
        // fight is lost and won is 6.
        r.playerObjects[1].GetComponent<arena_polar_controller>().Health = 0;
        Engine.Run(1f);
        Assert.Equal(6, r.won);
    }

    [Fact]
    public void PolarCpuPlayersReadTheSkillAndTakeTasks()
    {
        // The callback sets skill 2 before Arenas.Polar builds the arena, so the AI reads it at
        // start.
        gamemodes gm = Match.Start(17, "polar", () => { GameObject.Find("gamemode_manager").GetComponent<gamemodes>().skill = 2; Arenas.Polar(); });
        round_manager_polar r = GameObject.Find("round_manager_polar").GetComponent<round_manager_polar>();
        Match.Countdown();
        arena_polar_ai ai = r.playerObjects[3].GetComponent<arena_polar_ai>();
        Assert.Equal(2, ai.skill);
        Vector3 start = r.playerObjects[3].transform.position;
        System.Collections.Generic.HashSet<int> tasks = new System.Collections.Generic.HashSet<int>();
        // For 240 frames the tasks of slots 2 to 4 are recorded, skipping destroyed fighters; task
        // 1 must turn up among them.
        for (int i = 0; i < 240; i++)
        {
            Engine.Frame();
            for (int p = 2; p <= 4; p++) if (r.playerObjects[p]) tasks.Add(r.playerObjects[p].GetComponent<arena_polar_ai>().task);
        }
        Assert.NotEqual(start, r.playerObjects[3].transform.position);
        Assert.Contains(1, tasks);
    }

    [Fact]
    public void PolarPanicATeamWinFoldsOntoItsFirstSlot()
    {
        // Two humans in a team battle; with slots 1, 3 and 4 in the water only slot 2 stands, yet
        // won is 1.
        Match.Start(17, "polar", humans: 2, team: true);
        round_manager_polar r = GameObject.Find("round_manager_polar").GetComponent<round_manager_polar>();
        Match.Countdown();
        IntoTheWater(r.playerObjects[1]);
        IntoTheWater(r.playerObjects[3]);
        IntoTheWater(r.playerObjects[4]);
        Engine.Run(5f);
        Assert.Equal(1, r.won);
    }

    [Fact]
    public void DragonDropMedalModeRewardsTheHighestAtTheTimeLimit()
    {
        Match.Start(35, "dragon", () =>
        {
            gamemodes g = GameObject.Find("gamemode_manager").GetComponent<gamemodes>();
            g.advActive = true;
            g.gamemode = "dragon";
            g.arena = 35;
            // The callback switches on the challenge with SetChallenge(3) and a 5 s limit, then
            // Arenas.Family builds the dragon arena with that state.
            g.SetChallenge(3);
            g.time_limit = 5;
            Arenas.Family<round_manager_dragon>("round_manager_dragon");
        });
        round_manager_dragon r = GameObject.Find("round_manager_dragon").GetComponent<round_manager_dragon>();
        Match.Countdown();
        // Slot 1 at goal + 9 beats slot 3 at exactly the goal; the others sit far below, so won is
        // 1.
        int goal = arena_info.medal_goals[35, 0];
        r.playerObjects[1].GetComponent<arena_polar_controller>().Health = goal + 9;
        r.playerObjects[2].GetComponent<arena_polar_controller>().Health = 1;
        r.playerObjects[3].GetComponent<arena_polar_controller>().Health = goal;
        r.playerObjects[4].GetComponent<arena_polar_controller>().Health = 2;
        Engine.Run(6f);
        Assert.Equal(1, r.won);
    }

    [Fact]
    public void JoustDessertsZeroHealthFirstWins()
    {
        Match.Start(36, "dragon");
        round_manager_dragon r = GameObject.Find("round_manager_dragon").GetComponent<round_manager_dragon>();
        Match.Countdown();
        // Build 36 also runs round_manager_dragon, and zero health ends it for that slot within a
        // second.
        r.playerObjects[2].GetComponent<arena_polar_controller>().Health = 0;
        Engine.Run(1f);
        Assert.Equal(2, r.won);
        Assert.True(Engine.errors.Count == 0, Scenes.Errors());
    }
}

public class BearminatorTests
{
    static round_manager_boss_bearminator Start()
    {
        // One human makes slot 1 the only player whose loss fails the fight.
        Match.Start(22, "polar", humans: 1);
        return GameObject.Find("round_manager_boss_bearminator").GetComponent<round_manager_boss_bearminator>();
    }

    [Fact]
    public void BearminatorRiseFiresRobotsThenTntFromItsCannons()
    {
        round_manager_boss_bearminator r = Start();
        Match.Countdown();
        for (int i = 0; i < 5; i++) r.boss_hitbox.GetComponent<bearm_hitbox>().GotHit();
        Engine.Run(7f);
        bool robots = false, tnt = false;
        // Takes up to 120 half-second steps, hitting phase two at steps 10, 30, 50 and so on. It
        // stops once an AI in BossMode and a bearm_tnt_rigid have each been seen, at any step.
        for (int i = 0; i < 120 && !(robots && tnt); i++)
        {
            if (i % 20 == 10) r.boss_phase2_hitbox.GetComponent<bearm_hitbox>().GotHit();
            Engine.Run(0.5f);
            robots |= Object.FindObjectsOfType<arena_polar_ai>().Any(a => a.BossMode);
            tnt |= Object.FindObjectsOfType<bearm_tnt_rigid>().Length > 0;
        }
        Assert.True(r.boss_phase2.activeSelf);
        Assert.True(robots && tnt);
        Assert.True(Engine.errors.Count == 0, Scenes.Errors());
    }

    [Fact]
    public void BearminatorRiseTheSubPatrolsAndARobotsRocketThatReachesItTakesOneHealth()
    {
        round_manager_boss_bearminator r = Start();
        bearm_object sub = r.boss.GetComponent<bearm_object>();
        Match.Countdown();
        float left = 0f, right = 0f;
        rocket_deployed fired = null;
        // Tracks the sub's smallest and largest x while waiting up to 120 s for a deployed rocket.
        // Both start at 0, so they end as the extremes of the sub's path.
        Assert.True(Match.Until(120f, () =>
        {
            left = Mathf.Min(left, sub.transform.position.x);
            right = Mathf.Max(right, sub.transform.position.x);
            fired = Object.FindObjectsOfType<rocket_deployed>().FirstOrDefault(d => d.deployed);
            return fired != null;
        }));
        // The patrol must reach at least x -19 on one side and x 19 on the other.
        Assert.True(left <= -19f && right >= 19f);
        // At least one controller with Char -1, not flying and above y 0, must be present by then.
        Assert.Contains(Object.FindObjectsOfType<arena_polar_controller>(), c => c.Char == -1 && !c.isFlying && c.transform.position.y > 0f);
        float before = sub.Health;
        // The rocket is moved onto the boss hitbox, and within two frames the sub must lose
        // exactly one health.
        fired.transform.position = r.boss_hitbox.transform.position;
        Engine.Frames(2);
        Assert.Equal(before - 1, sub.Health);
        Assert.True(Engine.errors.Count == 0, Scenes.Errors());
    }
}

public class PolarArenaTests
{
    static round_manager_polar Round() { return GameObject.Find("round_manager_polar").GetComponent<round_manager_polar>(); }

    [Fact]
    public void TiltPanicTheMaskTiltsTheIceAndMeltPanicShrinksIt()
    {
        Match.Start(18, "polar", humans: 4);
        Match.Countdown();
        Transform ice = Round().arena_floor.transform;
        // Build 18's floor must rotate away from identity within 60 s.
        Assert.True(Match.Until(60f, () => ice.rotation != Quaternion.identity));

        Match.Start(19, "polar", humans: 4);
        Match.Countdown();
        ice = Round().arena_floor.transform;
        Vector3 size = ice.localScale;
        // This wait's result is not asserted; the x check below decides the test.
        Match.Until(60f, () => ice.localScale != size);
        Assert.True(ice.localScale.x < size.x);
        Assert.True(Engine.errors.Count == 0, Scenes.Errors());
    }

    [Fact]
    public void BlizzardPanicTheWindPushesAStandingFighterAndEvilPanicSplitsTheIce()
    {
        Match.Start(20, "polar", humans: 4);
        Match.Countdown();
        GameObject one = Round().playerObjects[1];
        Vector3 at = one.transform.position;
        // The wind in build 20 must move player 1 at least 1 unit from where it stood.
        Assert.True(Match.Until(60f, () => (one.transform.position - at).magnitude >= 1f));

        Match.Start(21, "polar", humans: 4);
        Match.Countdown();
        GameObject[] parts = Round().assist_floors;
        // Build 21's ice counts as split once any assist floor's local x passes 10.5 in either
        // direction.
        Assert.True(Match.Until(60f, () => parts.Any(p => Mathf.Abs(p.transform.localPosition.x) > 10.5f)));
        Assert.True(Engine.errors.Count == 0, Scenes.Errors());
    }

    [Fact]
    public void PolarPanicTheMasksLaserGivesThePlayerItTouchesAPowerUp()
    {
        Match.Start(17, "polar", humans: 4);
        Match.Countdown();
        GameObject laser = Round().arena_mask.GetComponent<mask_script>().laser;
        arena_polar_controller one = Round().playerObjects[1].GetComponent<arena_polar_controller>();
        // For up to 60 s, player 1 is moved onto the laser whenever it is active, until
        // powerup_active is set.
        for (int i = 0; i < 120 && !one.powerup_active; i++)
        {
            if (laser.activeInHierarchy) one.transform.position = laser.transform.position;
            Engine.Run(0.5f);
        }
        Assert.True(one.powerup_active);
        Assert.True(Engine.errors.Count == 0, Scenes.Errors());
    }
}

public class DragonDropTests
{
    [Fact]
    public void DragonDropSpawnsJewelsAndCrates()
    {
        Match.Start(35, "dragon", humans: 4);
        Match.Countdown();
        bool jewels = false, crates = false;
        // Both flags only ever become true, so jewels and crates need not be present at the same
        // step.
        Assert.True(Match.Until(30f, () =>
        {
            jewels |= GameObject.Find("powerup_jewel(Clone)") != null;
            crates |= GameObject.FindGameObjectsWithTag("crate").Length > 0;
            return jewels && crates;
        }));
        Assert.True(Engine.errors.Count == 0, Scenes.Errors());
    }
}
