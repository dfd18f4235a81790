using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using static Scenes;
using static HubTests;

public class BattleTests
{
    public static gamemodes Gm() { return GameObject.Find("gamemode_manager").GetComponent<gamemodes>(); }

    /// <summary>From a new profile: BATTLE, one player, the rules as given, JUNGLE BASH, a character.</summary>
    public static menu_manager ToJungleBash(int scoreLimitSteps = 0)
    {
        menu_manager m = NewProfile("ALICE", "BOB");
        Rigs.RegisterLoading();
        Engine.Register(3, "crate_jungle", () => Arenas.Crate());
        Choose(m, 5);
        Choose(m, 3);
        Assert.Equal(17, m.menu);
        Choose(m, 1, false);
        if (scoreLimitSteps < 0) Left(-scoreLimitSteps); else Right(scoreLimitSteps);
        Confirm();
        Assert.Equal(36, m.menu);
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
        Assert.Equal(4, gm.playerCount);
        Assert.Equal(1, SceneManager.GetActiveScene().buildIndex);
        LoadingScreenManager l = GameObject.Find("loading_manager").GetComponent<LoadingScreenManager>();
        Assert.Equal("MAIN HUB", l.levelfromText.text);
        Assert.Equal("JUNGLE BASH", l.leveltoText.text);
        ThroughLoading();
        Assert.Equal(3, SceneManager.GetActiveScene().buildIndex);
        round_behaviour r = GameObject.Find("game_manager").GetComponent<round_behaviour>();
        Assert.Equal(4, r.players);
        Assert.All(r.playerObjects.Skip(1), p => Assert.NotNull(p));
        Assert.True(Engine.errors.Count == 0, Errors());
    }
}
