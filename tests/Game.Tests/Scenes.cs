using System;
using System.IO;
using System.Linq;
using UnityEngine;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Starts each test on a fresh engine, fresh game statics and an empty saves folder.</summary>
public static class Scenes
{
    public static void Fresh()
    {
        Engine.Reset();
        Debug.quiet = true;
        foreach (Type t in typeof(gamemodes).Assembly.GetTypes().Where(t => t.TypeInitializer != null && !t.IsGenericTypeDefinition))
            t.TypeInitializer.Invoke(null, null);
        string data = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(Path.Combine(data, "saves"));
        Application.dataPath = data;
    }
}
