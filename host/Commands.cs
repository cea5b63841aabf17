// The player's hands: each command of shared/PLAN.md turned into touches, keys, mouse moves and
// NGUI clicks, with the frames they take.
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;

public static class Commands
{
    static Vector2 Middle => new Vector2(Screen.width / 2f, Screen.height / 2f);

    public static void Run(string line)
    {
        int hash = line.IndexOf('#');
        if (hash >= 0) line = line.Substring(0, hash);
        string[] w = line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
        if (w.Length == 0) return;
        switch (w[0])
        {
            case "wait": Engine.Run(Number(w, 1)); break;
            case "tap": Hold(w.Length > 1 ? ScreenPoint(Find(w[1])) : Middle, 0); break;
            case "hold": Hold(ScreenPoint(Find(w[1])), Number(w, 2)); break;
            case "swipe": Swipe(w.Skip(1).Select(n => ScreenPoint(Find(n))).ToArray()); break;
            case "drag": Drag(new Vector2(Number(w, 1), Number(w, 2)), w.Length > 3 ? (int)Number(w, 3) : 1); break;
            case "mdrag": MouseDrag(new Vector2(Number(w, 1), Number(w, 2))); break;
            case "key": Key((KeyCode)Enum.Parse(typeof(KeyCode), w[1], true), w.Length > 2 ? Number(w, 2) : 0); break;
            case "button": Click(Find(string.Join(" ", w.Skip(1)))); break;
            case "pick": Pick(Find(w[1]), string.Join(" ", w.Skip(2))); break;
            case "center": Center(w[1]); break;
            case "list": List(); break;
            case "prefs": foreach (var p in PlayerPrefs.All()) Console.WriteLine($"  {p.Key} = {p.Value}"); break;
            case "quit": Engine.QuitApplication(); Environment.Exit(0); break;
            default: throw new ArgumentException("unknown command " + w[0]);
        }
    }

    static float Number(string[] w, int i)
    {
        if (w.Length <= i || !float.TryParse(w[i], NumberStyles.Float, CultureInfo.InvariantCulture, out float f))
            throw new ArgumentException(w[0] + ": a number is missing");
        return f;
    }

    /// <summary>The first active object of that name, or at the end of that path "A/B/C".</summary>
    public static GameObject Find(string name) => GameObject.Find(name) ?? throw new ArgumentException("no active object " + name);

    /// <summary>Where the object is seen on the screen (the middle when no camera sees it).</summary>
    public static Vector2 ScreenPoint(GameObject g)
    {
        Camera cam = Camera.main;
        if (cam == null) return Middle;
        Vector3 p = cam.WorldToScreenPoint(g.transform.position);
        return p.z > 0 ? new Vector2(p.x, p.y) : Middle;
    }

    /// <summary>A finger down at the point for one frame (or so many seconds), then lifted.</summary>
    public static void Hold(Vector2 at, float seconds)
    {
        Input.SetFinger(0, at);
        Engine.Frame();
        if (seconds > 0) Engine.Run(seconds);
        Input.SetFinger(0, null);
        Engine.Frame();
    }
    public static void Tap(GameObject g) => Hold(ScreenPoint(g), 0);

    /// <summary>Down on the first point, moved over each next one a few frames each, lifted on the last.</summary>
    public static void Swipe(Vector2[] points)
    {
        Input.SetFinger(0, points[0]);
        Engine.Run(0.1f);
        for (int i = 1; i < points.Length; i++)
            for (int step = 1; step <= 6; step++)
            {
                Input.SetFinger(0, points[i - 1] + (points[i] - points[i - 1]) * (step / 6f));
                Engine.Frame();
            }
        Engine.Run(0.1f);
        Input.SetFinger(0, null);
        Engine.Frame();
    }

    /// <summary>One finger (or two, side by side) down mid-screen, moved by the offset over 12 frames, lifted.</summary>
    public static void Drag(Vector2 by, int fingers)
    {
        for (int f = 0; f < fingers; f++) Input.SetFinger(f, Middle + new Vector2(f * 120, 0));
        Engine.Frame();
        for (int step = 1; step <= 12; step++)
        {
            for (int f = 0; f < fingers; f++) Input.SetFinger(f, Middle + new Vector2(f * 120, 0) + by * (step / 12f));
            Engine.Frame();
        }
        for (int f = 0; f < fingers; f++) Input.SetFinger(f, null);
        Engine.Frame();
    }

    /// <summary>The middle mouse button held while the pointer moves by the offset over 12 frames.</summary>
    public static void MouseDrag(Vector2 by)
    {
        Input.SetMousePosition(Middle);
        Input.SetMouseButton(2, true);
        Engine.Frame();
        for (int step = 1; step <= 12; step++)
        {
            Input.SetMousePosition(Middle + by * (step / 12f));
            Engine.Frame();
        }
        Input.SetMouseButton(2, false);
        Engine.Frame();
    }

    public static void Key(KeyCode key, float seconds)
    {
        Input.SetKey(key, true);
        Engine.Frame();
        if (seconds > 0) Engine.Run(seconds);
        Input.SetKey(key, false);
        Engine.Frame();
    }

    /// <summary>An NGUI click: the object gets OnClick (a UIButton runs what is wired to it), unless its
    /// collider is off, which NGUI's ray never hits.</summary>
    public static void Click(GameObject g)
    {
        if (g.collider != null && !g.collider.enabled) throw new ArgumentException(g.name + " takes no click: its collider is off");
        g.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
        Engine.Frame();
    }

    public static void Pick(GameObject g, string value)
    {
        var list = g.GetComponent<UIPopupList>() ?? throw new ArgumentException(g.name + " is no popup list");
        list.value = value;
        Engine.Frame();
    }

    /// <summary>The menu's scroll view comes to rest on an option; then the finger lifts.</summary>
    public static void Center(string option)
    {
        var view = UnityEngine.Object.FindObjectsOfType<UICenterOnChild>().FirstOrDefault() ?? throw new ArgumentException("no scroll view here");
        view.CenterOn(view.transform.Find(option) ?? throw new ArgumentException("no option " + option));
        Hold(Middle, 0);
    }

    /// <summary>The creeps on the globe: spawn point, object name, tag.</summary>
    static void List()
    {
        foreach (var pos in GameObject.FindGameObjectsWithTag("SpawnPos"))
            foreach (Transform c in pos.transform)
                if (c.gameObject.activeInHierarchy) Console.WriteLine($"  {pos.name}/{c.name} [{c.tag}]");
    }
}
