/*
 * Gives tests a repeatable game. Fresh resets the engine, restores a snapshot of the game
 * assembly's mutable static fields and points Application.dataPath at a new temporary folder with
 * an empty saves subfolder. The snapshot is taken once by the static constructor, and ResetStatics
 * writes fresh deep copies of it back through Copy. The other helpers boot the program, feed
 * buttons, axes and typed text, and then advance engine time so the menus react. Parallel tests
 * are turned off because they would all share these statics.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Starts each test on a fresh engine, fresh game statics and an empty saves folder.</summary>
public static class Scenes
{
    public static void Fresh()
    {
        Engine.Reset();
        Debug.quiet = true;
        ResetStatics();
        // A new GUID per call gives each test its own folder, so saves written by an earlier test
        // are never seen.
        string data = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(Path.Combine(data, "saves"));
        Application.dataPath = data;
    }

    /// <summary>
    /// Each settable static field of the game assembly, paired with a deep copy of the value it
    /// held right after its class was initialized.
    /// </summary>
    static readonly List<KeyValuePair<FieldInfo, object>> initial = new List<KeyValuePair<FieldInfo, object>>();

    static Scenes()
    {
        // Open generic types are skipped because their static fields cannot be read without type
        // arguments; types whose names start with '<' are skipped too.
        foreach (Type t in typeof(gamemodes).Assembly.GetTypes().Where(t => !t.IsGenericTypeDefinition && !t.Name.StartsWith("<")))
        {
            // Running the class constructor first makes the snapshot hold the initialized values
            // rather than defaults.
            System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(t.TypeHandle);
            // Constants and readonly fields cannot be set back, so they are left out; DeclaredOnly
            // records each field once, on the type that declares it.
            foreach (FieldInfo f in t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                if (!f.IsLiteral && !f.IsInitOnly) initial.Add(new KeyValuePair<FieldInfo, object>(f, Copy(f.GetValue(null))));
        }
    }

    /// <summary>The game's static state as a new process has it.</summary>
    public static void ResetStatics()
    {
        // A second copy is written so that changes made during a test never reach the snapshot
        // used by the next reset.
        foreach (KeyValuePair<FieldInfo, object> p in initial) p.Key.SetValue(null, Copy(p.Value));
    }

    /// <summary>
    /// MemberwiseClone is protected, so Copy reaches it through reflection.
    /// </summary>
    static readonly MethodInfo memberwise = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic);
    /// <summary>
    /// Strings, primitives, enums, delegates and engine objects are returned as they are and stay
    /// shared. Arrays are cloned, and one-dimensional arrays of references also get their elements
    /// copied. Generic lists are rebuilt element by element. Other objects are cloned and then have
    /// each field copied in turn.
    /// </summary>
    static object Copy(object v)
    {
        if (v == null || v is string || v is UnityEngine.Object || v is Delegate || v.GetType().IsPrimitive || v.GetType().IsEnum) return v;
        if (v is Array a)
        {
            Array n = (Array)a.Clone();
            if (!a.GetType().GetElementType().IsValueType && a.Rank == 1)
                for (int i = 0; i < a.Length; i++) n.SetValue(Copy(a.GetValue(i)), i);
            return n;
        }
        if (v is System.Collections.IList l && v.GetType().IsGenericType)
        {
            // A new list of the same type is created with its parameterless constructor, and each
            // element is copied into it.
            var n = (System.Collections.IList)Activator.CreateInstance(v.GetType());
            foreach (object e in l) n.Add(Copy(e));
            return n;
        }
        // The boxed struct handed in by GetValue already is a separate copy of the field, so it is
        // returned as it is.
        if (v.GetType().IsValueType) return v;
        object c = memberwise.Invoke(v, null);
        foreach (FieldInfo f in v.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
            f.SetValue(c, Copy(f.GetValue(v)));
        return c;
    }

    /// <summary>Starts the game as player/ does and lets the intro run to the profile list.</summary>
    public static menu_manager BootToProfiles()
    {
        // Eight seconds covers the intro: StartTests shows it still active after one second and
        // gone after eight.
        Program.Boot(Application.dataPath, TextWriter.Null);
        Engine.Run(8f);
        return GameObject.Find("menu_manager").GetComponent<menu_manager>();
    }

    /// <summary>A restart of the program on the same data folder.</summary>
    public static menu_manager Restart()
    {
        // The path is kept across ResetStatics and set again after it, so the restarted program
        // finds the saves of the run before.
        string data = Application.dataPath;
        ResetStatics();
        Application.dataPath = data;
        return BootToProfiles();
    }

    /// <summary>
    /// Each press is followed by one second of engine time, so the menu handles it before the next
    /// input.
    /// </summary>
    public static void Press(string button) { Input.Press(button); Engine.Run(1f); }
    public static void Confirm() { Press("Jump1"); }
    public static void Back() { Press("taunt1"); }
    /// <summary>
    /// The axis is held for a single frame and then released, with 0.6 seconds between steps, so
    /// each repeat counts as one separate move; Down(3) gives three pulses.
    /// </summary>
    public static void Axis(string axis, float value, int times = 1)
    {
        for (int i = 0; i < times; i++)
        {
            Input.SetAxis(axis, value);
            Engine.Frame();
            Input.SetAxis(axis, 0f);
            Engine.Run(0.6f);
        }
    }
    public static void Down(int times = 1) { Axis("Vertical1", -1f, times); }
    public static void Up(int times = 1) { Axis("Vertical1", 1f, times); }
    public static void Left(int times = 1) { Axis("Horizontal1", -1f, times); }
    public static void Right(int times = 1) { Axis("Horizontal1", 1f, times); }

    /// <summary>Clicks a field and types over its text.</summary>
    public static void TypeInto(InputField field, string text)
    {
        // A frame after typing lets the field take the text before it is deactivated, and another
        // frame lets the deactivation finish.
        field.ActivateInputField();
        Input.Type(text);
        Engine.Frame();
        field.DeactivateInputField();
        Engine.Frame();
    }

    /// <summary>Runs the loading screen to its end, paging through the tutorial when it shows.</summary>
    public static void ThroughLoading()
    {
        // The loop runs at least twice and at most 20 times, one second each, and stops once the
        // active scene is no longer build index 1. While scene 1 is still active, Jump1 is pressed
        // after each second to page through the tutorial.
        for (int i = 0; i < 20 && (UnityEngine.SceneManagement.SceneManager.GetActiveScene().buildIndex == 1 || i < 2); i++)
        {
            Engine.Run(1f);
            if (UnityEngine.SceneManagement.SceneManager.GetActiveScene().buildIndex == 1) Input.Press("Jump1");
        }
        Engine.Run(1f);
    }

    /// <summary>The distinct places where the game's scripts threw, for a readable failure.</summary>
    public static string Errors()
    {
        // Each error becomes its type name plus its first three stack lines joined by " < ", and
        // duplicates are dropped.
        return string.Join("\n", Engine.errors.Select(e => e.GetType().Name + " " + string.Join(" < ", (e.StackTrace ?? "").Split('\n').Take(3).Select(l => l.Trim()))).Distinct());
    }

    public static string Saves(string file) { return Path.Combine(Application.dataPath, "saves", file); }

    /// <summary>
    /// The first Confirm on the profile list is expected to open menu 14. There both names are
    /// typed, and a second Confirm submits them.
    /// </summary>
    public static menu_manager NewProfile(string name, string partner)
    {
        menu_manager m = BootToProfiles();
        Confirm();
        Xunit.Assert.Equal(14, m.menu);
        TypeInto(m.input_player1, name);
        TypeInto(m.input_player2, partner);
        Confirm();
        return m;
    }

    /// <summary>
    /// True only while the menu's AudioSource is playing the error clip.
    /// </summary>
    public static bool ErrorSounded(menu_manager m)
    {
        AudioSource a = m.GetComponent<AudioSource>();
        return a.clip == m.menuErrorSound && a.isPlaying;
    }

    /// <summary>Moves the cursor to an entry (down, then across for the main grid) and confirms it.</summary>
    public static void Choose(menu_manager m, int entry, bool confirm = true)
    {
        // The cursor tries up to four columns, with up to 12 Downs in each, then moves Right; it
        // stops as soon as the entry is selected. The assert fails the test if the entry was never
        // reached.
        for (int i = 0; i < 4 && m.selection != entry; i++)
        {
            for (int j = 0; j < 12 && m.selection != entry; j++) Down();
            if (m.selection != entry) Right();
        }
        Xunit.Assert.Equal(entry, m.selection);
        if (confirm) Confirm();
    }
}
