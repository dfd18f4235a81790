// Stand-in for Unity's Time, Input, Application, Screen, QualitySettings, SystemInfo, RenderSettings
// and the scene manager. Input is set by the program or a test; scenes come from registered builders.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float time { get; private set; }
        public static float unscaledDeltaTime { get; private set; }
        public static float fixedDeltaTime = 0.02f;
        public static float timeScale = 1f;
        public static int frameCount { get; private set; }
        internal static float levelLoadTime;
        public static float timeSinceLevelLoad { get { return time - levelLoadTime; } }

        internal static void ResetClock() { time = 0f; deltaTime = 0f; frameCount = 0; timeScale = 1f; levelLoadTime = 0f; }
        internal static void Advance(float dt)
        {
            unscaledDeltaTime = dt;
            deltaTime = dt * timeScale;
            time += deltaTime;
            frameCount++;
        }
    }

    public static class Input
    {
        static readonly HashSet<string> held = new HashSet<string>(), wasHeld = new HashSet<string>(), pressed = new HashSet<string>();
        static readonly HashSet<string> downNow = new HashSet<string>(), upNow = new HashSet<string>();
        static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        static string typed = "", typedNow = "";

        /// <summary>Presses a button for the next frame only (down that frame, up the frame after).</summary>
        public static void Press(string button) { pressed.Add(button); }
        /// <summary>Holds or releases a button from the next frame on.</summary>
        public static void Hold(string button, bool down) { if (down) held.Add(button); else held.Remove(button); }
        /// <summary>Holds an axis at a value until it is set again.</summary>
        public static void SetAxis(string axis, float value) { axes[axis] = value; }
        /// <summary>Types text during the next frame.</summary>
        public static void Type(string text) { typed += text; }

        internal static void ResetInput()
        {
            held.Clear(); wasHeld.Clear(); pressed.Clear(); downNow.Clear(); upNow.Clear(); axes.Clear();
            typed = ""; typedNow = "";
        }
        internal static void NextFrame()
        {
            HashSet<string> now = new HashSet<string>(held);
            now.UnionWith(pressed);
            downNow.Clear(); upNow.Clear();
            foreach (string b in now) if (!wasHeld.Contains(b) || pressed.Contains(b)) downNow.Add(b);
            pressed.Clear();
            foreach (string b in wasHeld) if (!now.Contains(b)) upNow.Add(b);
            wasHeld.Clear(); wasHeld.UnionWith(now);
            typedNow = typed; typed = "";
            foreach (UI.InputField f in UI.InputField.all.ToArray()) f.Typed(typedNow);
        }

        /// <summary>
        /// A button that was never held or pressed reads false here, while Unity throws an
        /// ArgumentException for a button name that is not set up in its Input Manager.
        /// </summary>
        public static bool GetButton(string name) { return wasHeld.Contains(name); }
        public static bool GetButtonDown(string name) { return downNow.Contains(name); }
        public static bool GetButtonUp(string name) { return upNow.Contains(name); }
        /// <summary>
        /// An axis that was never set reads 0 here, while Unity throws an ArgumentException for an
        /// axis name that is not set up in its Input Manager.
        /// </summary>
        public static float GetAxisRaw(string name) { float v; return axes.TryGetValue(name, out v) ? v : 0f; }
        public static string inputString { get { return typedNow; } }
    }

    public enum ThreadPriority { Low = 0, BelowNormal = 1, Normal = 2, High = 4 }

    public static class Application
    {
        /// <summary>
        /// This is the process's working directory at start, while Unity gives the project's or the
        /// player's data folder.
        /// </summary>
        public static string dataPath = System.IO.Directory.GetCurrentDirectory();
        public static bool runInBackground;
        public static int targetFrameRate = -1;
        public static ThreadPriority backgroundLoadingPriority = ThreadPriority.BelowNormal;
        /// <summary>
        /// Unity closes the player, while this only sets Engine.quitRequested.
        /// </summary>
        public static void Quit() { Engine.quitRequested = true; }
        public static string loadedLevelName { get { return SceneManagement.SceneManager.active.name; } }
    }

    public static class Screen
    {
        /// <summary>
        /// These are fixed, settable numbers, while Unity's Screen.width and Screen.height are
        /// read-only and follow the real window.
        /// </summary>
        public static int width = 1920;
        public static int height = 1080;
    }

    public static class QualitySettings
    {
        public static string[] names = { "Very Low", "Low", "Medium", "High", "Very High", "Ultra" };
        /// <summary>
        /// The level starts at the last of these names, while Unity takes the list and the starting
        /// level from the project's quality settings. Unity also applies a level's settings when
        /// the level changes, while IncreaseLevel and DecreaseLevel here only move the index.
        /// </summary>
        static int level = 5;
        public static int antiAliasing = 2;
        public static int GetQualityLevel() { return level; }
        public static void IncreaseLevel() { if (level < names.Length - 1) level++; }
        public static void DecreaseLevel() { if (level > 0) level--; }
    }

    public static class SystemInfo
    {
        /// <summary>
        /// This is a fixed value, while Unity reports the value of the graphics device.
        /// </summary>
        public static int graphicsShaderLevel = 50;
    }

    public static class RenderSettings
    {
        public static Material skybox;
    }
}

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single, Additive }

    public struct Scene
    {
        internal class Data
        {
            public int buildIndex;
            public string name = "";
            public bool isLoaded, isAsset;
            public readonly List<GameObject> objects = new List<GameObject>();
        }
        internal Data data;
        internal Scene(Data d) { data = d; }
        public int buildIndex { get { return data == null ? -1 : data.buildIndex; } }
        public string name { get { return data == null ? null : data.name; } }
        public bool isLoaded { get { return data != null && data.isLoaded; } }
        public bool IsValid() { return data != null; }
    }

    public static class SceneManager
    {
        internal static readonly List<Scene.Data> loaded = new List<Scene.Data>();
        internal static Scene.Data active, dontDestroy, assets;
        static readonly List<AsyncOperation> pending = new List<AsyncOperation>();

        internal static void ResetScenes()
        {
            foreach (Scene.Data s in loaded.Concat(new[] { dontDestroy, assets }))
                if (s != null) foreach (GameObject go in s.objects) go.destroyed = true;
            loaded.Clear(); pending.Clear();
            dontDestroy = new Scene.Data { buildIndex = -1, name = "DontDestroyOnLoad", isLoaded = true };
            assets = new Scene.Data { buildIndex = -1, isAsset = true };
            active = new Scene.Data { buildIndex = -1, name = "", isLoaded = true };
            loaded.Add(active);
        }

        public static int sceneCount { get { return loaded.Count; } }
        public static Scene GetActiveScene() { return new Scene(active); }
        public static Scene GetSceneAt(int index) { return new Scene(loaded[index]); }
        public static Scene GetSceneByBuildIndex(int buildIndex)
        {
            return new Scene(loaded.FirstOrDefault(s => s.buildIndex == buildIndex));
        }
        public static bool SetActiveScene(Scene scene)
        {
            if (!scene.isLoaded) return false;
            active = scene.data;
            return true;
        }

        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex, LoadSceneMode mode)
        {
            AsyncOperation op = new AsyncOperation { buildIndex = sceneBuildIndex, mode = mode };
            // As in Unity, an additive load lists its scene at once, not loaded until it is done.
            if (mode == LoadSceneMode.Additive)
            {
                op.target = new Scene.Data { buildIndex = sceneBuildIndex, name = SceneName(sceneBuildIndex) };
                loaded.Add(op.target);
            }
            pending.Add(op);
            return op;
        }
        public static AsyncOperation UnloadSceneAsync(int sceneBuildIndex) { return UnloadSceneAsync(GetSceneByBuildIndex(sceneBuildIndex)); }
        public static AsyncOperation UnloadSceneAsync(Scene scene)
        {
            // The unload finishes inside this call, so the returned operation is already done,
            // while Unity unloads over later frames.
            AsyncOperation op = new AsyncOperation { progress = 1f, isDone = true };
            if (scene.data == null || !loaded.Contains(scene.data)) return null;
            Unload(scene.data);
            if (active == scene.data) active = loaded.Count > 0 ? loaded[0] : active;
            return op;
        }

        static void Unload(Scene.Data s)
        {
            foreach (GameObject go in s.objects.ToArray())
                if (go.transform.parent == null) Engine.DestroyNow(go);
            s.isLoaded = false;
            loaded.Remove(s);
        }

        static string SceneName(int buildIndex)
        {
            KeyValuePair<string, Action> b;
            return Engine.builders.TryGetValue(buildIndex, out b) ? b.Key : "scene " + buildIndex;
        }

        /// <summary>Loads at once: Single replaces every scene but the DontDestroyOnLoad objects.</summary>
        internal static Scene.Data LoadNow(int buildIndex, LoadSceneMode mode, Scene.Data into = null)
        {
            KeyValuePair<string, Action> b;
            Engine.builders.TryGetValue(buildIndex, out b);
            Scene.Data s = into ?? new Scene.Data { buildIndex = buildIndex, name = SceneName(buildIndex) };
            s.isLoaded = true;
            if (mode == LoadSceneMode.Single)
            {
                foreach (Scene.Data old in loaded.ToArray()) Unload(old);
                active = s;
                Time.levelLoadTime = Time.time;
            }
            if (!loaded.Contains(s)) loaded.Add(s);
            if (b.Value != null) Engine.BuildInto(s, b.Value);
            return s;
        }

        internal static void AdvanceLoads()
        {
            if (pending.Count == 0) return;
            AsyncOperation op = pending[0];
            if (op.progress < 0.9f) { op.progress = 0.9f; return; }
            if (!op.allowSceneActivation) return;
            pending.RemoveAt(0);
            LoadNow(op.buildIndex, op.mode, op.target);
            op.progress = 1f;
            op.isDone = true;
        }
    }
}

namespace UnityEngine
{
    public class AsyncOperation
    {
        internal int buildIndex;
        internal SceneManagement.LoadSceneMode mode;
        internal SceneManagement.Scene.Data target;
        public bool allowSceneActivation = true;
        public float progress { get; internal set; }
        public bool isDone { get; internal set; }
    }
}
