using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using static Scenes;
using static HubTests;

public class ArcadeTests
{
    static gamemodes Gm() { return GameObject.Find("gamemode_manager").GetComponent<gamemodes>(); }

    /// <summary>From a new profile: ARCADE, one player, NORMAL or ENDLESS, a character, to the arcade hub.</summary>
    static arc_manager ToArcadeHub(bool endless)
    {
        menu_manager m = NewProfile("ALICE", "BOB");
        Engine.Register(28, "arcade_hub", () => Arenas.ArcadeHub());
        for (int i = 2; i < 40; i++)
            if (i != 16 && i != 28 && i != 38) Engine.Register(i, "arena", () => Arenas.Bare());
        Choose(m, 2);
        Choose(m, 4);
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
        Assert.Contains(Enumerable.Range(0, 8), i => gm.arc_arenas_center[i] != -1 || gm.arc_pools_center[i] != -1);
        Assert.Equal(-1, gm.arc_arenas_solo[0]);
        Press("Jump1");
        Engine.Run(6f);
        Assert.True(a.arc_randomizer_finished);
        int arena = gm.arena;
        Assert.InRange(arena, 2, 39);
        Press("Jump1");
        Engine.Run(2f);
        Assert.True(a.tut_man.isActive);
        for (int page = 0; page < 3; page++) Press("Jump1");
        Engine.Run(3f);
        Assert.Equal(2, SceneManager.sceneCount);
        Assert.Equal(arena, SceneManager.GetActiveScene().buildIndex);
        gm.Arcade_Progress(true);
        Engine.Run(6f);
        Assert.Equal(2, gm.arc_level);
        Assert.Equal(28, SceneManager.GetActiveScene().buildIndex);
        Assert.Equal(1, SceneManager.sceneCount);
        Assert.True(Engine.errors.Count == 0, Errors());
    }
}
