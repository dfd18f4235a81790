/*
 * Drives the arc_leaderboards component against a local LeaderboardServer and reads the rank
 * message it writes into its own Text component. Board builds that component inside Engine.Build
 * and runs one frame before handing it back. Each test calls Fresh, then points Engine.hosts at
 * the server's address, or at a port with nothing listening. It then posts a time or asks for a
 * rank, and runs half a second so the request finishes before the text is read.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Scenes;

public class LeaderboardTests
{
    /// <summary>
    /// Key given to LeaderboardServer in the tests where posts are accepted; the refused-hash test
    /// builds its server with a different key instead.
    /// </summary>
    const string Key = "YOUR_SECRET_KEY";

    static arc_leaderboards Board(string name)
    {
        arc_leaderboards l = null;
        Engine.Build(() =>
        {
            // The Text component shares the object with arc_leaderboards, which is where Text()
            // reads the rank message.
            GameObject go = Build.Obj(name, null, typeof(Text));
            l = go.AddComponent<arc_leaderboards>();
            GameObject ann = Build.Obj("announcer", null, typeof(AudioSource));
            Prefabs.Fill(ann.AddComponent<menu_announcer>());
        });
        // One frame lets the new components run their start-up before the caller posts or looks up
        // anything.
        Engine.Frame();
        return l;
    }

    static string Text(arc_leaderboards l) { return l.GetComponent<Text>().text; }

    [Fact]
    public void PostedTimesAreRankedPerBoard()
    {
        Fresh();
        using LeaderboardServer server = new LeaderboardServer(Program.FreePort(), Key);
        Engine.hosts["scores.example"] = server.Address;
        arc_leaderboards l = Board("arc_lboard");
        // First post on the empty short board, at 100 s, ranks #1.
        l.Time_Poster("short", "ALICE SMITH", "01:40,00", 100f, 1, "10", false, "", 0, 0, 0);
        Engine.Run(0.5f);
        Assert.Equal("RANK: #1", Text(l));

        // 110 s is slower than 100 s, so this entry ranks #2.
        l.Time_Poster("short", "BOB", "01:50,00", 110f, 2, "10", false, "", 0, 0, 0);
        Engine.Run(0.5f);
        Assert.Equal("RANK: #2", Text(l));
        // 90 s goes ahead of both earlier entries, pushing the 110 s entry from #2 to #3; that
        // rank is read back through GetScoresPublic rather than from a post.
        l.Time_Poster("short", "CAROL", "01:30,00", 90f, 3, "10", false, "", 0, 0, 0);
        Engine.Run(0.5f);
        l.GetScoresPublic("short", "BOB", "");
        Engine.Run(0.5f);
        Assert.Equal("RANK: #3", Text(l));

        // The two endurance posts are sent back to back before any run, and the endurance board's
        // ranks are separate from short's.
        l.Time_Poster("endurance", "BOB", "05:00,00", 300f, 2, "12", true, "DAN", 4, 0, 0);
        l.Time_Poster("endurance", "ALICE SMITH", "01:00,00", 60f, 1, "11", true, "EVE", 3, 0, 0);
        Engine.Run(0.5f);
        Assert.Equal("RANK: #2", Text(l));
        l.GetScoresPublic("endurance", "ALICE SMITH", "");
        Engine.Run(0.5f);
        Assert.Equal("NOT RANKED.", Text(l));
    }

    [Fact]
    public void AWrongHashIsRefusedAndAnUnknownNameIsNotRanked()
    {
        Fresh();
        using LeaderboardServer server = new LeaderboardServer(Program.FreePort(), "ANOTHER KEY");
        Engine.hosts["scores.example"] = server.Address;
        arc_leaderboards l = Board("arc_lboard");
        l.Time_Poster("short", "ALICE", "01:40,00", 100f, 1, "10", false, "", 0, 0, 0);
        Engine.Run(0.5f);
        Assert.Equal("NOT RANKED.", Text(l));
    }

    [Fact]
    public void WithTheServerDownTheRankCannotBeGot()
    {
        Fresh();
        // A free port with no server behind it makes each request fail; a failed lookup and a
        // failed post show different messages.
        Engine.hosts["scores.example"] = "http://127.0.0.1:" + Program.FreePort();
        arc_leaderboards l = Board("arc_lboard");
        l.GetScoresPublic("short", "ALICE", "");
        Engine.Run(0.5f);
        Assert.Equal("COULD NOT GET RANK.", Text(l));
        l.Time_Poster("short", "ALICE", "01:40,00", 100f, 1, "10", false, "", 0, 0, 0);
        Engine.Run(0.5f);
        Assert.Equal("COULD NOT SEND TIME!", Text(l));
    }

    [Fact]
    public void TheHubsArcadeMenuAsksForThePlayersRank()
    {
        Fresh();
        using LeaderboardServer server = new LeaderboardServer(Program.FreePort(), Key);
        menu_manager m = NewProfile("ALICE", "BOB");
        Engine.hosts["scores.example"] = server.Address;
        arc_leaderboards l = Board("arc_lboard");
        l.Time_Poster("short", "ALICE", "01:40,00", 100f, 1, "10", false, "", 0, 0, 0);
        Engine.Run(0.5f);
        // Item 2 on the hub opens menu 20 and item 4 there opens menu 21, which asks the server
        // for the player's rank.
        Choose(m, 2);
        Assert.Equal(20, m.menu);
        Choose(m, 4);
        Assert.Equal(21, m.menu);
        // Half a second lets that request return before menu_lboard_txt is read.
        Engine.Run(0.5f);
        Assert.True(m.menu_lboard_txt.activeSelf);
        Assert.Equal("RANK: #1", m.menu_lboard_txt.GetComponent<Text>().text);
    }
}
