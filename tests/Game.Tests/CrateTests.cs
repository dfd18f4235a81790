using System.Linq;
using UnityEngine;
using Xunit;

public class CrateTests
{
    /// <summary>
    /// Looks up the round manager by name on every call rather than storing it, so nothing keeps a
    /// reference from an earlier match.
    /// </summary>
    static round_behaviour Round() { return GameObject.Find("game_manager").GetComponent<round_behaviour>(); }
    /// <summary>
    /// Slots are indexed from 1 in these tests, so Fighter(1) through Fighter(4) are the four
    /// players of a four-human match.
    /// </summary>
    static arena_crate_controller Fighter(int p) { return Round().playerObjects[p].GetComponent<arena_crate_controller>(); }

    [Fact]
    public void AtTheTimeLimitTheBestHealthWinsAndATopTieGivesFive()
    {
        gamemodes gm = Match.Start(3, "crate", humans: 4);
        // The short clock lets the time limit fall inside the following ten seconds of run time.
        Match.Clock(10);
        Match.Countdown();
        // With health 4, 9, 6 and 2, slot 2 holds the unique best and is expected as the winner
        // once time runs out.
        Fighter(1).Health = 4; Fighter(2).Health = 9; Fighter(3).Health = 6; Fighter(4).Health = 2;
        Engine.Run(10f);
        Assert.Equal(2, Round().won);
        Engine.Run(5f);
        // The score is read only after five more seconds, once the round's result has been counted
        // for slot 2.
        Assert.Equal(1, gm.playerScore[2]);

        Match.Start(3, "crate", humans: 4);
        Match.Clock(10);
        Match.Countdown();
        // Slots 1 and 2 share the top health of 7, so no single winner exists and the round should
        // report 5 instead of a slot.
        Fighter(1).Health = 7; Fighter(2).Health = 7; Fighter(3).Health = 1; Fighter(4).Health = 1;
        Engine.Run(10f);
        Assert.Equal(5, Round().won);
    }

    [Fact]
    public void ATeamWinFoldsOntoItsFirstSlotAndEndsTheMatchAtTheLimit()
    {
        // A score limit of 1 means the first team win should also end the match.
        gamemodes gm = Match.Start(3, "crate", humans: 2, scoreLimit: 1, team: true);
        Match.Countdown();
        // Only slot 2 is left standing, yet the assertions below expect the win and the point on
        // slot 1, the first slot of that side.
        Match.Fall(Round().playerObjects[1], Round().playerObjects[3], Round().playerObjects[4]);
        Engine.Run(5f);
        Assert.Equal(1, Round().won);
        Assert.Equal(1, gm.playerScore[1]);
        Assert.True(Round().gameEnding);
    }

    [Fact]
    public void HitsTakeHealthAndTheLastOneStandingWins()
    {
        gamemodes gm = Match.Start(3, "crate", humans: 4);
        // Crates and floor tiles are found by tag so that their layout can be checked before any
        // fighting starts.
        GameObject[] crates = GameObject.FindGameObjectsWithTag("crate");
        GameObject[] floors = GameObject.FindGameObjectsWithTag("Floor");
        Assert.NotEmpty(crates);
        // Every crate must sit exactly 1.25 units off some floor tile on both x and z, so crates
        // lie between tile centres.
        Assert.All(crates, c => Assert.Contains(floors, t =>
            Mathf.Approximately(Mathf.Abs(c.transform.position.x - t.transform.position.x), 1.25f) &&
            Mathf.Approximately(Mathf.Abs(c.transform.position.z - t.transform.position.z), 1.25f)));
        Match.Countdown();
        arena_crate_controller f = Fighter(3);
        float before = f.Health;
        // A 2-point hit from one unit to the right must lower health by exactly 2, with no other
        // reduction applied.
        f.DamagePlayer(2, f.transform.position + Vector3.right, false);
        Assert.Equal(before - 2, f.Health);
        // Knocking out slots 1, 2 and 4 leaves slot 3 as the last fighter, who should get the win
        // and one point.
        Match.Fall(Round().playerObjects[1], Round().playerObjects[2], Round().playerObjects[4]);
        Engine.Run(5f);
        Assert.Equal(3, Round().won);
        Assert.Equal(1, gm.playerScore[3]);
    }

    [Fact]
    public void ASpunCrateKeepsGoingTowardMinusXPastTheSpinTimer()
    {
        Match.Start(3, "crate", humans: 4);
        Match.Countdown();
        GameObject crate = Object.FindObjectOfType<crate_behaviour>().gameObject;
        float start = crate.transform.position.x;
        // Places the fighter 1.5 units on the +x side of the crate and half a unit lower, so an
        // attack pushes the crate toward -x.
        Fighter(1).transform.position = crate.transform.position + new Vector3(1.5f, -0.5f, 0f);
        Engine.Run(0.1f);
        Input.Press("attack1");
        Engine.Run(0.5f);
        // More than five units of travel in half a second shows that the crate was spun rather
        // than nudged.
        Assert.True(crate.transform.position.x < start - 5f);
        // Still fast toward -x when the spin timer has run out: it goes on, not frozen where it was.
        Engine.Run(0.7f);
        float x = crate.transform.position.x;
        Engine.Run(0.2f);
        Assert.True(crate.transform.position.x < x - 5f);
    }

    [Fact]
    public void TheAssistantPlayingAPunchingCharacterPunchesWithItsFistAndArm()
    {
        // The first entry picks slot 1's character and the remaining three slots are filled from
        // the same value; Fighter(2) to Fighter(4) are searched for the one whose Char is 7 or 8.
        Match.Start(3, "crate", characters: new[] { 1, 12, 12, 12 });
        Match.Countdown();
        arena_crate_controller a = Enumerable.Range(2, 3).Select(Fighter).First(f => f.Char == 7 || f.Char == 8);
        Assert.True(a.isLabguy);
        // Steps single frames, at most 1800, until the fist appears, so the test ends even if the
        // punch never happens.
        for (int i = 0; i < 1800 && !a.fist.activeSelf; i++) Engine.Frame();
        Assert.True(a.punching && a.arm_extension.activeSelf);
        // The error count check passes Scenes.Errors() as the failure message, so any logged
        // errors show up in the report.
        Assert.True(Engine.errors.Count == 0, Scenes.Errors());
    }

    /// <summary>A power-up of the given kind dropped in the arena and walked into by the fighter.</summary>
    static GameObject PickUp(string kind, GameObject fighter)
    {
        GameObject prefab = Arenas.Powerup(kind);
        GameObject p = null;
        // The power-up is created inside Engine.Build at the fighter's own position, and the two
        // frames that follow give the pickup time to register.
        Engine.Build(() => p = (GameObject)Object.Instantiate(prefab, fighter.transform.position, Quaternion.identity));
        Engine.Frames(2);
        return p;
    }

    [Fact]
    public void PowerUpsArePickedUpUnderTheFighterAndExpire()
    {
        Match.Start(3, "crate", humans: 4);
        Match.Countdown();
        GameObject one = Round().playerObjects[1];
        arena_crate_controller f = one.GetComponent<arena_crate_controller>();
        // Each kind is picked up in turn on the same fighter, so each one must fully expire before
        // the next one starts.
        foreach (string kind in new[] { "powerup_shoes", "powerup_slomo", "powerup_aku", "powerup_glove", "powerup_hoover" })
        {
            PickUp(kind, one);
            Assert.True(f.powerup_active);
            // The fighter records the picked-up object's instance name, including Unity's
            // "(Clone)" suffix, and the same name is then looked for among its children.
            Assert.Equal(kind + "(Clone)", f.powerup_type);
            Assert.NotNull(one.transform.Find(kind + "(Clone)"));
            // Eleven seconds is enough for each of these kinds to expire and for its child object
            // to be removed.
            Engine.Run(11f);
            Assert.False(f.powerup_active);
            Assert.Null(one.transform.Find(kind + "(Clone)"));
        }
        PickUp("powerup_weight", one);
        // The weight starts with a timer of about 8 seconds, checked to one decimal place; once
        // 8.5 seconds have passed, the fighter's health is expected to be 0.
        Assert.Equal(8f, f.powerup_timer, 1);
        Engine.Run(8.5f);
        Assert.Equal(0f, f.Health);
    }
}

public class CrateHazardTests
{
    static round_behaviour Round() { return GameObject.Find("game_manager").GetComponent<round_behaviour>(); }

    [Fact]
    public void SpaceBashAnExplosionBreaksTheFloorUnderIt()
    {
        Match.Start(2, "crate", humans: 4);
        Match.Countdown();
        GameObject tile = GameObject.FindGameObjectsWithTag("Floor").First(t => t.name == "floor_metal_test");
        GameObject tnt = null;
        Engine.Build(() => tnt = (GameObject)Object.Instantiate(Round().crate_TNT_prefab, tile.transform.position + Vector3.up, Quaternion.identity));
        // The TNT is given the round's arena type before it explodes, so the explosion can act on
        // that arena's floor.
        tnt.GetComponent<crate_TNT_script>().ArenaType = Round().ArenaType;
        Engine.Run(1f);
        // The explosion is placed one unit above the named tile, and the tile should be switched
        // off at once.
        tnt.GetComponent<crate_TNT_script>().Explode(tile.transform.position + Vector3.up);
        Assert.False(tile.activeSelf);
    }

    [Fact]
    public void FactoryBashTheBeltsCarryAFighterStandingOnThemTowardTheMiddle()
    {
        Match.Start(5, "crate", humans: 4);
        Match.Countdown();
        GameObject belt = GameObject.Find("conveyor");
        GameObject one = Round().playerObjects[1];
        // The fighter is dropped 1.6 units above the belt; after one second, its distance from z =
        // 0 must have shrunk by more than two units.
        one.transform.position = belt.transform.position + new Vector3(0f, 1.6f, 0f);
        Engine.Run(1f);
        Assert.True(Mathf.Abs(one.transform.position.z) < Mathf.Abs(belt.transform.position.z) - 2f);
    }

    [Fact]
    public void APowerUpCrateBrokenReleasesAPickupTheFightersHandle()
    {
        Match.Start(3, "crate", humans: 4);
        Match.Countdown();
        GameObject crate = null;
        // The crate is created at (5, 0, 5) and left for a second before being broken, so that it
        // has settled in the scene.
        Engine.Build(() => crate = (GameObject)Object.Instantiate(Round().crate_powerup_prefab, new Vector3(5f, 0f, 5f), Quaternion.identity));
        Engine.Run(1f);
        crate.GetComponent<crate_powerup>().Explode(crate.transform.position);
        Engine.Run(1f);
        // A spawned pickup is known only by its name pattern, so any "powerup_…(Clone)" counts and
        // the exact kind is not checked.
        Assert.Contains(Object.FindObjectsOfType<powerup_pickup>(), p => p.name.StartsWith("powerup_") && p.name.EndsWith("(Clone)"));
        Assert.True(Engine.errors.Count == 0, Scenes.Errors());
    }
}

public class CrateArenaTests
{
    static round_behaviour Round() { return GameObject.Find("game_manager").GetComponent<round_behaviour>(); }

    [Fact]
    public void SnowBashThePenguinWokenByABlastSpinsAndHurts()
    {
        Match.Start(4, "crate", humans: 4);
        Match.Countdown();
        penguin_script penguin = GameObject.Find("penguin").GetComponent<penguin_script>();
        GameObject tnt = null;
        // The TNT starts four units above the penguin, so the blast wakes it without being placed
        // right on it.
        Engine.Build(() => tnt = (GameObject)Object.Instantiate(Round().crate_TNT_prefab, penguin.transform.position + Vector3.up * 4f, Quaternion.identity));
        Engine.Run(1f);
        tnt.GetComponent<crate_TNT_script>().Explode(tnt.transform.position);
        Assert.True(penguin.wokenUp);
        arena_crate_controller one = Round().playerObjects[1].GetComponent<arena_crate_controller>();
        float before = one.Health;
        // The fighter is moved back onto the spinning model every 0.2 s for up to 40 tries, about
        // 8 seconds, until its health first drops.
        for (int i = 0; i < 40 && one.Health == before; i++)
        {
            one.transform.position = penguin.spin_model.transform.position;
            Engine.Run(0.2f);
        }
        Assert.True(one.Health < before);
    }

    [Fact]
    public void JungleBashWithNitroLaunchTheIdolLobsNitros()
    {
        // The setup callback turns on the modifier battle and sets the first modifier slot before
        // the arena is built, so the idol starts with nitro launching enabled.
        Match.Start(3, "crate", () =>
        {
            gamemodes gm = GameObject.Find("gamemode_manager").GetComponent<gamemodes>();
            gm.isModBattle = true;
            gm.modifiers = new[] { "NITRO LAUNCH", "", "", "", "", "" };
            Arenas.Crate(0);
        }, humans: 4);
        Match.Countdown();
        // Twelve seconds leaves the idol time to throw at least one nitro that has a target
        // player.
        Engine.Run(12f);
        Assert.Contains(Object.FindObjectsOfType<crate_nitro_script>(), n => n.target_player != null);
    }

    [Fact]
    public void RingDingTheRingTurnsAndCarriesAFighter()
    {
        Match.Start(14, "ring", humans: 4);
        Match.Countdown();
        // This mode uses its own round manager, so fighters come from round_manager_ring and not
        // from game_manager.
        GameObject one = GameObject.Find("round_manager_ring").GetComponent<round_manager_ring>().playerObjects[1];
        one.transform.position = new Vector3(10f, 1.5f, 0f);
        Engine.Run(0.5f);
        // Standing on the ring makes the fighter a child of ring_visual, so the fighter turns
        // along with the ring.
        Assert.Equal("ring_visual", one.transform.parent.name);
        Vector3 at = one.transform.position;
        Engine.Run(2f);
        Assert.True((one.transform.position - at).magnitude > 1f);
    }
}

public class CrateStageTests
{
    [Fact]
    public void FactoryBashTheMiddleOfTheFloorOpensAndCloses()
    {
        Match.Start(5, "crate", humans: 4);
        Match.Countdown();
        GameObject[] middle = GameObject.Find("gimmick_manager").GetComponent<gimmick_manager>().factory_platforms;
        // Waits up to 40 seconds for every middle platform to be off at once; after 13 more
        // seconds, all of them must be back on.
        Assert.True(Match.Until(40f, () => middle.All(p => !p.activeSelf)));
        Engine.Run(13f);
        Assert.All(middle, p => Assert.True(p.activeSelf));
    }

    [Fact]
    public void BashRoyaleGivesEachHumanPlayerACamera()
    {
        // With two human players, the royale mode should make exactly two cameras, each taking
        // half the screen width.
        Match.Start(39, "crate", humans: 2, count: 2);
        Match.Countdown();
        Camera main = GameObject.Find("Main Camera").GetComponent<Camera>();
        Camera second = GameObject.Find("Camera_p2").GetComponent<Camera>();
        Assert.Null(GameObject.Find("Camera_p3"));
        Assert.Equal(0.5f, main.rect.width);
        Assert.Equal(0.5f, second.rect.width);
        // Different x origins mean that the two half-width views sit side by side instead of
        // overlapping.
        Assert.NotEqual(main.rect.x, second.rect.x);
    }
}
