/*
 * Tests the ball modes: Ballistix, its arena variants and the Oxide boss. Matches start through
 * Match.Start, and balls are placed straight into goals instead of played. Into creates a ball at
 * a goal's position inside Engine.Build, marks it landed and runs two frames so the goal can
 * react. Goal and OxideGoal only choose whose ball prefab is used. Tests read health, the won code
 * and goal barriers from managers found by object name. Most end by asserting that the engine
 * logged no errors.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class BallsTests
{
    /// <summary>A landed ball rolling into a goal.</summary>
    static void Goal(int owner) { Into(GameObject.Find("round_manager_balls").GetComponent<round_manager_balls>().ballPrefab, "goal_" + owner); }

    static void Into(GameObject ballPrefab, string goal)
    {
        GameObject ball = null;
        // The lambda assigns the outer ball variable, so the new object can be set up after Build
        // returns.
        Engine.Build(() => ball = (GameObject)Object.Instantiate(ballPrefab, GameObject.Find(goal).transform.position, Quaternion.identity));
        ball.GetComponent<ball_behaviour>().landed = true;
        Engine.Frames(2);
    }

    [Fact]
    public void BallistixGoalsTakeTheOwnersHealthAndTheLastOneInWins()
    {
        gamemodes gm = Match.Start(7, "balls");
        round_manager_balls r = GameObject.Find("round_manager_balls").GetComponent<round_manager_balls>();
        Match.Countdown();
        arena_balls_controller two = r.playerObjects[2].GetComponent<arena_balls_controller>();
        float start = two.Health;
        // A goal in player 2's goal costs exactly one health.
        Goal(2);
        Assert.Equal(start - 1, two.Health);
        // Players 2 to 4 are set to one health and scored on in turn, a second apart. Once only
        // player 1 is left, won is 1 and the emptied goal_2 is barred.
        for (int p = 2; p <= 4; p++)
        {
            r.playerObjects[p].GetComponent<arena_balls_controller>().Health = 1;
            Goal(p);
            Engine.Run(1f);
        }
        Engine.Run(3f);
        Assert.Equal(1, r.won);
        Assert.True(GameObject.Find("goal_2").GetComponent<goal_behaviour>().goal_barrier.activeSelf);
        Assert.True(Engine.errors.Count == 0, Scenes.Errors());
    }

    [Fact]
    public void AnOutPlayersBarrierSendsABallAtItsGoalBackIntoPlay()
    {
        Match.Start(7, "balls", humans: 4);
        round_manager_balls r = GameObject.Find("round_manager_balls").GetComponent<round_manager_balls>();
        Match.Countdown();
        r.playerObjects[3].GetComponent<arena_balls_controller>().Health = 1;
        Goal(3);
        Engine.Run(1f);
        // At one health a goal knocks player 3 out: its object is destroyed, and goal_3 gets its
        // barrier.
        Assert.False(r.playerObjects[3]);
        GameObject goal = GameObject.Find("goal_3");
        Assert.True(goal.GetComponent<goal_behaviour>().goal_barrier.activeSelf);

        // A power-up ball, as every ball of the relic challenge, launched at the closed goal.
        ball_behaviour[] before = Object.FindObjectsOfType<ball_behaviour>();
        // The new ball is the one object not present before SpawnBall(2). It is then given type 4.
        r.SpawnBall(2);
        GameObject ball = Object.FindObjectsOfType<ball_behaviour>().Except(before).Single().gameObject;
        ball.GetComponent<ball_behaviour>().type = 4;
        float nearest = 0f;
        // nearest starts at 0 and keeps the lowest x seen over 90 frames. The ball must never come
        // within 1 unit of the goal's x, and it must end more than 5 units back from that point,
        // still collidable. Because nearest can never exceed 0, the check also needs goal_3 to lie
        // below x = -1.
        for (int i = 0; i < 90; i++) { Engine.Frame(); nearest = Mathf.Min(nearest, ball.transform.position.x); }
        Assert.True(ball && ball.GetComponent<SphereCollider>().enabled);
        Assert.True(nearest > goal.transform.position.x + 1f);
        Assert.True(ball.transform.position.x > nearest + 5f);
        Assert.True(Engine.errors.Count == 0, Scenes.Errors());
    }

    static void OxideGoal(string goal) { Into(GameObject.Find("game_manager_boss_oxide").GetComponent<game_manager_boss_oxide>().ballPrefab, goal); }

    [Fact]
    public void OxideRideGoalsAgainstOxideWinAndGoalsAgainstThePlayerFail()
    {
        // Two players, as in a medal challenge: the HUD has icons for the players the manager holds.
        gamemodes gm = Match.Start(12, "balls", sceneName: "boss_oxide", count: 2);
        game_manager_boss_oxide r = GameObject.Find("game_manager_boss_oxide").GetComponent<game_manager_boss_oxide>();
        Match.Countdown();
        // The first goal into Oxide's goal costs one health. The second, at one health, ends the
        // round with won 1.
        arena_balls_controller oxide = r.bossObject.GetComponent<arena_balls_controller>();
        float start = oxide.Health;
        OxideGoal("goal_oxide");
        Assert.Equal(start - 1, oxide.Health);
        oxide.Health = 1;
        OxideGoal("goal_oxide");
        Engine.Run(1f);
        Assert.Equal(1, r.won);
        Assert.True(Engine.errors.Count == 0, Scenes.Errors());

        // A second match at the default player count. A goal into the player's goal at one health
        // ends the round with won 6.
        Match.Start(12, "balls", sceneName: "boss_oxide");
        r = GameObject.Find("game_manager_boss_oxide").GetComponent<game_manager_boss_oxide>();
        Match.Countdown();
        r.playerObjects[1].GetComponent<arena_balls_controller>().Health = 1;
        OxideGoal("goal_player");
        Engine.Run(1f);
        Assert.Equal(6, r.won);
        // RETRY on the fail menu plays the round again against the same Oxide, at full health.
        r.bossCont.Health = 3;
        // Oxide is left at 3 health before the retry, so seeing maxHealth afterward shows the boss
        // was reset.
        Engine.Run(2f);
        Input.Press("Jump1");
        Engine.Run(3f);
        // won back at 0, with both the boss and player 1 present, means the round restarted in
        // place.
        Assert.Equal(0, r.won);
        Assert.True(r.bossObject);
        Assert.Equal(r.bossCont.maxHealth, r.bossCont.Health);
        Assert.True(r.playerObjects[1]);
        Assert.True(Engine.errors.Count == 0, Scenes.Errors());
    }

    [Fact]
    public void CpuPlayersReadTheSkillAndSteerTheirControllers()
    {
        // The setup lambda sets skill 2 before the arena is built, so player 2's AI reports skill
        // 2.
        gamemodes gm = Match.Start(7, "balls", () => { GameObject.Find("gamemode_manager").GetComponent<gamemodes>().skill = 2; Arenas.Balls(); });
        round_manager_balls r = GameObject.Find("round_manager_balls").GetComponent<round_manager_balls>();
        Match.Countdown();
        Engine.Run(5f);
        arena_balls_ai ai = r.playerObjects[2].GetComponent<arena_balls_ai>();
        arena_balls_controller c = r.playerObjects[2].GetComponent<arena_balls_controller>();
        Assert.True(ai.enabled);
        Assert.Equal(2, ai.skill);
        bool steered = false;
        // Steps up to 120 frames until player 2's controller receives a nonzero steering signal.
        // Player 1's AI component stays disabled.
        for (int i = 0; i < 120 && !steered; i++)
        {
            Engine.Frame();
            steered = c.signal_horizontal != 0f || c.signal_vertical != 0f;
        }
        Assert.True(steered);
        Assert.False(r.playerObjects[1].GetComponent<arena_balls_ai>().enabled);
    }

    static round_manager_balls TimedRound(bool team, params float[] health)
    {
        Match.Start(7, "balls", humans: team ? 2 : 1, team: team);
        round_manager_balls r = GameObject.Find("round_manager_balls").GetComponent<round_manager_balls>();
        Match.Clock(5);
        Match.Countdown();
        // health[p - 1] is player p's health. The 5 s clock set above runs out within the 6 s that
        // follow.
        for (int p = 1; p <= 4; p++) r.playerObjects[p].GetComponent<arena_balls_controller>().Health = health[p - 1];
        Engine.Run(6f);
        return r;
    }

    [Fact]
    public void BallistixAtTheTimeLimitTheBestHealthWinsATopTieGivesFiveAndTeamsFold()
    {
        // With healths 4, 2, 9, 6, player 3 has the most and won is 3. With 9, 2, 9, 6, players 1
        // and 3 tie at the top and won is 5. With teams, 4, 2, 1, 9 gives 3.
        Assert.Equal(3, TimedRound(false, 4, 2, 9, 6).won);
        Assert.Equal(5, TimedRound(false, 9, 2, 9, 6).won);
        Assert.Equal(3, TimedRound(true, 4, 2, 1, 9).won);
    }

    [Fact]
    public void BallistixMedalModeCountsUp()
    {
        Match.Start(7, "balls", () =>
        {
            gamemodes g = GameObject.Find("gamemode_manager").GetComponent<gamemodes>();
            g.advActive = true;
            // advActive and challenge 3 are set before the arena is built. In that medal mode a
            // goal adds one health instead of removing it.
            g.SetChallenge(3);
            Arenas.Balls();
        });
        round_manager_balls r = GameObject.Find("round_manager_balls").GetComponent<round_manager_balls>();
        Match.Countdown();
        arena_balls_controller two = r.playerObjects[2].GetComponent<arena_balls_controller>();
        float start = two.Health;
        Goal(2);
        Assert.Equal(start + 1, two.Health);
    }

    [Fact]
    public void BallistixWithTwoPlayersRenamesTheGoalsAndBarsTheEmptyOnes()
    {
        // With two players, goal_1 belongs to player 1. The unused goal_none and goal_4 are
        // barred, while goal_2 stays open.
        Match.Start(7, "balls", count: 2);
        Match.Countdown();
        Assert.Equal(1, GameObject.Find("goal_1").GetComponent<goal_behaviour>().goal_owner);
        Assert.True(GameObject.Find("goal_none").GetComponent<goal_behaviour>().goal_barrier.activeSelf);
        Assert.True(GameObject.Find("goal_4").GetComponent<goal_behaviour>().goal_barrier.activeSelf);
        Assert.False(GameObject.Find("goal_2").GetComponent<goal_behaviour>().goal_barrier.activeSelf);
    }
}

public class BallsArenaTests
{
    [Fact]
    public void NBallismNGinComesOutAndFiresBallsFromTheMiddle()
    {
        Match.Start(9, "balls", humans: 4);
        Match.Countdown();
        GameObject ngin = GameObject.Find("gimmick_manager").GetComponent<gimmick_manager>().bumper;
        Transform middle = GameObject.Find("ball_spawn_middle").transform;
        // Within 30 s the gimmick manager's bumper must be active, and some ball must be within 3
        // units of ball_spawn_middle.
        Assert.True(Match.Until(30f, () => ngin.activeSelf && Object.FindObjectsOfType<ball_behaviour>().Any(b => (b.transform.position - middle.position).magnitude < 3f)));
        Assert.True(Engine.errors.Count == 0, Scenes.Errors());
    }
}

public class SewerBallTests
{
    [Fact]
    public void SewerBallTheEelsStunEveryShip()
    {
        Match.Start(10, "balls", humans: 4);
        round_manager_balls r = GameObject.Find("round_manager_balls").GetComponent<round_manager_balls>();
        Match.Countdown();
        // Within 30 s every player's ship side must show its empty texture at the same moment.
        Assert.True(Match.Until(30f, () => Enumerable.Range(1, 4).Select(p => r.playerObjects[p].GetComponent<arena_balls_controller>()).All(c => c.ship_side.GetComponent<MeshRenderer>().material.mainTexture == c.ship_side_tex_empty)));
        Assert.True(Engine.errors.Count == 0, Scenes.Errors());
    }
}

public class OxideRideTests
{
    [Fact]
    public void OxideRideTheTowersFireRocketsThatFlyAndHurt()
    {
        Match.Start(12, "balls", sceneName: "boss_oxide");
        arena_balls_controller one = GameObject.Find("game_manager_boss_oxide").GetComponent<game_manager_boss_oxide>().playerObjects[1].GetComponent<arena_balls_controller>();
        Match.Countdown();
        rocket_oxide waiting = null;
        // Up to 300 steps of 0.1 s until the first rocket exists. No rocket has fired yet at this
        // point.
        for (int i = 0; i < 300 && waiting == null; i++)
        {
            Engine.Run(0.1f);
            waiting = Object.FindObjectOfType<rocket_oxide>();
        }
        // Player 1 running into a rocket still waiting under its tower: that rocket is gone, and the tower fires on.
        one.transform.position = waiting.transform.position;
        Engine.Frames(2);
        Assert.False(waiting);
        rocket_oxide fired = null;
        // Waits again for a rocket whose fired flag is set. It must move within one frame, and
        // dropping it onto player 1 must cost exactly two health.
        for (int i = 0; i < 300 && fired == null; i++)
        {
            Engine.Run(0.1f);
            fired = Object.FindObjectsOfType<rocket_oxide>().FirstOrDefault(r => r.fired);
        }
        Assert.NotNull(fired);
        Vector3 at = fired.transform.position;
        Engine.Frame();
        Assert.NotEqual(at, fired.transform.position);
        float before = one.Health;
        fired.transform.position = one.transform.position;
        Engine.Frames(2);
        Assert.Equal(before - 2, one.Health);
        Assert.True(Engine.errors.Count == 0, Scenes.Errors());
    }
}
