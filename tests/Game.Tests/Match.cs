using System;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Starts an arena the way the battle menu leaves the game: gamemode_manager made from the hub's
/// prefab, its rules and players set, then the arena's build loaded.
/// </summary>
public static class Match
{
    public static gamemodes Start(int build, string gamemode, Action scene = null, int humans = 1, int scoreLimit = 3, bool team = false, int count = 4, string sceneName = null, int[] characters = null)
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
            gm.playerChars[p] = characters == null ? p : characters[p - 1];
            gm.playerAI[p] = p > humans;
        }
        gm.LoadPrefabsIntoGamemode();
        Arenas.Register();
        if (scene != null) Engine.Register(build, sceneName ?? gamemode, scene);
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

    /// <summary>Runs the game in half-second steps until the condition holds, for at most the given seconds; whether it held.</summary>
    public static bool Until(float seconds, Func<bool> condition)
    {
        for (int i = 0; i < seconds * 2; i++)
        {
            Engine.Run(0.5f);
            if (condition()) return true;
        }
        return false;
    }

    /// <summary>Fighters knocked off the stage: they drop onto the death plane below.</summary>
    public static void Fall(params GameObject[] fighters)
    {
        foreach (GameObject f in fighters)
            if (f) f.transform.position = new Vector3(f.transform.position.x, -28f, f.transform.position.z);
        Engine.Frames(10);
    }

    /// <summary>Player 1 walking into a trigger, then out of it.</summary>
    public static void Enter(GameObject trigger, GameObject player) { player.transform.position = trigger.transform.position; Engine.Frames(3); }
    public static void Exit(GameObject trigger, GameObject player) { player.transform.position = trigger.transform.position + new Vector3(0f, 0f, 5f); Engine.Frames(3); }
}
