// Small helpers for the scene builders: they make the objects and components that a scene file
// would hold, the way the Unity editor would set them up.
using UnityEngine;
using UnityEngine.UI;

public static class Build
{
    public static GameObject Obj(string name, Transform parent = null, bool active = true)
    {
        GameObject go = new GameObject(name);
        // Passing false keeps the child's local position, rotation and scale as they are instead
        // of shifting them to preserve its world placement, so the object lands at the parent's
        // origin.
        if (parent != null) go.transform.SetParent(parent, false);
        // A new GameObject starts active, so only the inactive case needs a call.
        if (!active) go.SetActive(false);
        return go;
    }

    public static GameObject Obj(string name, Transform parent, params System.Type[] components)
    {
        GameObject go = Obj(name, parent);
        foreach (System.Type t in components) go.AddComponent(t);
        return go;
    }

    /// <summary>
    /// Returns the component already on the object if there is one, so a second call never adds a
    /// duplicate; Hub uses it to fetch RectTransforms.
    /// </summary>
    public static T Add<T>(GameObject go) where T : Component { return go.GetComponent<T>() ?? go.AddComponent<T>(); }

    public static Text Label(string name, Transform parent, bool active = true)
    {
        GameObject go = Obj(name, parent, active);
        return go.AddComponent<Text>();
    }

    public static AudioClip Clip(string name, float length = 1f)
    {
        return new AudioClip { name = name, length = length };
    }

    public static AudioClip[] Clips(string name, int count)
    {
        AudioClip[] clips = new AudioClip[count];
        // Each clip is named from the prefix and its index: Clips("title", 2) gives "title0" and
        // "title1", each one second long.
        for (int i = 0; i < count; i++) clips[i] = Clip(name + i);
        return clips;
    }

    public static Sprite[] Sprites(int count)
    {
        Sprite[] s = new Sprite[count];
        for (int i = 0; i < count; i++) s[i] = new Sprite();
        return s;
    }

    public static GameObject[] Many(string name, Transform parent, int count, params System.Type[] components)
    {
        GameObject[] all = new GameObject[count];
        for (int i = 0; i < count; i++) all[i] = Obj(name + i, parent, components);
        return all;
    }
}
