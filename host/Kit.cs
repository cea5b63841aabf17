// Scene-building helpers for the start: objects, components, placeholder art (a name and nothing
// else), NGUI widgets and buttons wired to the method they call.
using UnityEngine;

public static class Kit
{
    public static GameObject Obj(string name, GameObject parent = null) => Obj(name, parent, Vector3.zero);
    public static GameObject Obj(string name, GameObject parent, Vector3 localPosition)
    {
        var g = new GameObject(name);
        if (parent != null) g.transform.SetParent(parent.transform, false);
        g.transform.localPosition = localPosition;
        return g;
    }

    /// <summary>An object with one component, under the parent.</summary>
    public static T Make<T>(string name, GameObject parent = null) where T : Component => Obj(name, parent).AddComponent<T>();
    public static T Add<T>(this GameObject g) where T : Component => g.AddComponent<T>();
    public static T Add<T>(this Component c) where T : Component => c.gameObject.AddComponent<T>();

    /// <summary>A prefab: kept out of the scene, woken only in its clones.</summary>
    public static GameObject Prefab(string name) => Engine.MakePrefab(new GameObject(name));

    public static AudioClip Sound(string name, float length = 0) => new AudioClip { name = name, length = length };
    public static AudioClip[] Sounds(string prefix, int count)
    {
        var clips = new AudioClip[count];
        for (int i = 0; i < count; i++) clips[i] = Sound(prefix + i);
        return clips;
    }
    public static Material Mat(string name) => new Material { name = name };
    public static Texture Tex(string name) => new Texture { name = name };

    /// <summary>An Animation with blank clips of these names (the first is its default).</summary>
    public static Animation Clips(this GameObject g, params string[] names)
    {
        var a = g.GetComponent<Animation>() ?? g.AddComponent<Animation>();
        foreach (var n in names) a.AddClip(n, 0);
        return a;
    }

    public static UILabel Label(string name, GameObject parent, string text = "")
    {
        var l = Make<UILabel>(name, parent);
        l.text = text;
        return l;
    }
    public static UISprite Sprite(string name, GameObject parent, string sprite = "")
    {
        var s = Make<UISprite>(name, parent);
        s.spriteName = sprite;
        return s;
    }
    public static UIPanel Panel(string name, GameObject parent = null) => Make<UIPanel>(name, parent);

    /// <summary>An NGUI button that calls the method when clicked.</summary>
    public static UIButton Button(string name, GameObject parent, EventDelegate.Callback onClick)
    {
        var b = Make<UIButton>(name, parent);
        if (onClick != null) b.onClick.Add(new EventDelegate(onClick));
        return b;
    }
}
