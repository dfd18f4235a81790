// The start: does the engine's part for every scene the game loads. It builds the boot scene (build 0, MAIN HUB),
// runs the frames, takes the player's input from standard input and prints what the screen shows.
//   Jump1            a button pressed for one frame (any input name the game reads)
//   hold Jump1 / release Jump1
//   Horizontal1 1    an axis held at a value (0 lets go)
//   click input_player1   focuses the input field of that object
//   type ALICE       text typed into the focused input field ("type \n" ends the entry)
//   wait 2.5         seconds of frames
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Program
{
    static readonly Dictionary<Text, string> shown = new Dictionary<Text, string>();
    static readonly HashSet<Scene> scenesSeen = new HashSet<Scene>();
    static readonly HashSet<string> errorsSeen = new HashSet<string>();
    static TextWriter output = Console.Out;

    public static int Main(string[] args)
    {
        // The leaderboard's stand-in server answers the arcade menu's rank requests; the game's
        // host is pointed at it. LEADERBOARD_KEY is the key it checks the posted times against.
        using LeaderboardServer scores = new LeaderboardServer(FreePort(), Environment.GetEnvironmentVariable("LEADERBOARD_KEY") ?? "YOUR_SECRET_KEY");
        Boot(Path.Combine(AppContext.BaseDirectory, "data"), Console.Out);
        Engine.hosts["scores.example"] = scores.Address;
        string line;
        while (!Engine.quitRequested && (line = Console.In.ReadLine()) != null)
            Command(line);
        return 0;
    }

    public static int FreePort()
    {
        System.Net.Sockets.TcpListener l = new System.Net.Sockets.TcpListener(System.Net.IPAddress.Loopback, 0);
        l.Start();
        int port = ((System.Net.IPEndPoint)l.LocalEndpoint).Port;
        l.Stop();
        return port;
    }

    /// <summary>Starts the engine on the boot scene with the game's data folder.</summary>
    public static void Boot(string dataPath, TextWriter writer)
    {
        output = writer;
        shown.Clear();
        scenesSeen.Clear();
        Engine.Reset();
        Debug.quiet = true;
        Application.dataPath = dataPath;
        Directory.CreateDirectory(Path.Combine(dataPath, "saves"));
        Hub.Register();
        Arenas.Register();
        Engine.Load(0);
        Report();
    }

    public static void Command(string line)
    {
        string[] w = line.Trim().Split(new[] { ' ' }, 2, StringSplitOptions.RemoveEmptyEntries);
        if (w.Length == 0) return;
        string arg = w.Length > 1 ? w[1] : "";
        float value;
        switch (w[0])
        {
            case "wait":
                float seconds = float.Parse(arg, System.Globalization.CultureInfo.InvariantCulture);
                for (int i = 0; i < Mathf.CeilToInt(seconds / Engine.frameTime) && !Engine.quitRequested; i++) Frame();
                return;
            case "hold": Input.Hold(arg, true); break;
            case "release": Input.Hold(arg, false); break;
            case "type": Input.Type(arg.Replace("\\n", "\n").Replace("\\b", "\b")); break;
            case "click":
                GameObject field = GameObject.Find(arg);
                if (field != null && field.GetComponent<InputField>() != null) field.GetComponent<InputField>().ActivateInputField();
                else output.WriteLine("no input field " + arg);
                return;
            default:
                if (float.TryParse(arg, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out value))
                    Input.SetAxis(w[0], value);
                else
                    Input.Press(w[0]);
                break;
        }
        Frame();
    }

    static void Frame()
    {
        Engine.Frame();
        Report();
    }

    /// <summary>Prints each scene that loads and each change of an active UI Text.</summary>
    static void Report()
    {
        for (int i = 0; i < SceneManager.sceneCount; i++)
        {
            Scene s = SceneManager.GetSceneAt(i);
            if (s.buildIndex >= 0 && scenesSeen.Add(s))
                output.WriteLine("[scene " + s.buildIndex + "] " + (s.buildIndex < arena_info.name_by_build_index.Length ? arena_info.name_by_build_index[s.buildIndex] : ""));
        }
        Text[] visible = UnityEngine.Object.FindObjectsOfType<Text>().Where(t => t.enabled).ToArray();
        foreach (Text t in shown.Keys.Except(visible).ToArray())
        {
            if (shown[t].Length > 0) output.WriteLine(t.name + " (hidden)");
            shown.Remove(t);
        }
        foreach (Text t in visible)
        {
            string before;
            string now = t.text ?? "";
            if (shown.TryGetValue(t, out before) && before == now) continue;
            shown[t] = now;
            if (now.Length > 0) output.WriteLine(t.name + ": " + now);
        }
        foreach (Exception e in Engine.errors) if (errorsSeen.Add(e.GetType().Name + e.StackTrace)) output.WriteLine("error: " + e.GetType().Name + ": " + e.Message + " " + e.StackTrace?.Split('\n').FirstOrDefault()?.Trim());
        Engine.errors.Clear();
    }
}
