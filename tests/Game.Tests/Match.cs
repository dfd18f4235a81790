using System;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Starts an arena the way the battle menu leaves the game: gamemode_manager made from the hub's
/// prefab, its rules and players set, then the arena's build loaded.
/// </summary>
public static class Match
{
    public static gamemodes Start(int build, string gamemode, Action scene, int humans = 1, int scoreLimit = 3, bool team = false, Func<int, GameObject> fighter = null, int count = 4, string sceneName = null)
    {
        Scenes.Fresh();
        GameObject go = (GameObject)UnityEngine.Object.Instantiate(Prefabs.GamemodeManager(), Vector3.zero, Quaternion.identity);
        go.name = "gamemode_manager";
        gamemodes gm = go.GetComponent<gamemodes>();
        Prefabs_Chars[] chars = Prefabs.Characters();
        gm.globalPlayerPrefabs = chars;
        Engine.Frame();
        gm.gamemode = gamemode;
        gm.arena = build;
        gm.playerCount = count;
        gm.score_limit = scoreLimit;
        gm.skill = 1;
        gm.isTeamBattle = team;
        for (int p = 1; p <= 4; p++)
        {
            gm.playerChars[p] = p;
            gm.playerAI[p] = p > humans;
            gm.playerPrefabs[p] = fighter != null ? fighter(p) : chars[p - 1].prefab_crate[0];
        }
        Engine.Register(build, sceneName ?? gamemode, scene);
        Engine.Load(build);
        Engine.Frames(2);
        return gm;
    }

    /// <summary>Runs the 5 s countdown to GO.</summary>
    public static void Countdown() { Engine.Run(6f); }

    public static void Clock(int seconds)
    {
        game_timer_new t = GameObject.Find("gui_time").GetComponent<game_timer_new>();
        t.RoundLength = seconds;
        t.RoundTime = seconds;
    }
}
