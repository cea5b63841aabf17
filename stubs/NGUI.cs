// Stand-in for NGUI (the UI kit the game's menus and HUD use, global namespace as in the game):
// widgets hold their values and print what changes on screen; buttons, toggles and popup lists call
// what is wired to them. Nothing is drawn.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class UIWidget : MonoBehaviour
{
    public Color color = Color.white;
    public float alpha { get => color.a; set => color.a = value; }
}

public class UISprite : UIWidget
{
    string sprite = "";
    public string spriteName
    {
        get => sprite;
        set { if (sprite != value && !Engine.Building) Engine.Print("sprite", name + ": " + value); sprite = value; }
    }
}

public class UILabel : UIWidget
{
    string shown = "";
    public string text
    {
        get => shown;
        set { if (shown != value && !Engine.Building) Engine.Print("label", name + ": " + value); shown = value; }
    }
}

public class UIPanel : MonoBehaviour
{
    public float alpha = 1;
    public int depth;
}

/// <summary>A callback wired to a button, toggle or popup list.</summary>
public class EventDelegate
{
    public delegate void Callback();
    readonly Callback callback;
    public EventDelegate(Callback callback) { this.callback = callback; }
    public static void Add(List<EventDelegate> list, Callback callback) => list.Add(new EventDelegate(callback));
    public static void Execute(List<EventDelegate> list)
    {
        foreach (var d in list.ToArray()) d.callback();
    }
}

/// <summary>Clicked (NGUI sends OnClick), it runs what is wired to it while enabled.</summary>
public class UIButton : MonoBehaviour
{
    public List<EventDelegate> onClick = new List<EventDelegate>();
    public bool isEnabled = true;

    void OnClick()
    {
        if (isEnabled) EventDelegate.Execute(onClick);
    }
}

public class UIToggle : MonoBehaviour
{
    public List<EventDelegate> onChange = new List<EventDelegate>();
    bool state, live;
    public bool value { get => state; set => Set(value); }

    /// <summary>Before its Start a toggle only keeps its value; at Start it tells its listeners once, as NGUI does.</summary>
    void Start()
    {
        live = true;
        Notify();
    }

    /// <summary>Clicked, it flips.</summary>
    void OnClick() => value = !value;

    public void Set(bool value)
    {
        if (state == value) return;
        state = value;
        if (live) Notify();
    }

    void Notify() => EventDelegate.Execute(onChange);
}

public class UIPopupList : MonoBehaviour
{
    public static UIPopupList current;
    public List<string> items = new List<string>();
    public List<EventDelegate> onChange = new List<EventDelegate>();
    string selection;

    /// <summary>The chosen item; a new choice tells the listeners.</summary>
    public string value
    {
        get => selection;
        set
        {
            if (selection == value) return;
            if (!Engine.Building) Engine.Print("popup", name + ": " + value);
            selection = value;
            current = this;
            EventDelegate.Execute(onChange);
            current = null;
        }
    }
}

/// <summary>Keeps the child that the scroll view rests on.</summary>
public class UICenterOnChild : MonoBehaviour
{
    public GameObject centeredObject;
    public void CenterOn(Transform target) => centeredObject = target.gameObject;
    public void TeleportCenterOn(Transform target) => centeredObject = target.gameObject;
}

public class UICamera : MonoBehaviour { }

public static class NGUITools
{
    public static void SetActive(GameObject go, bool state) => go.SetActive(state);
}

/// <summary>The languages the game knows and the one in use.</summary>
public static class Localization
{
    public static string[] knownLanguages;
    static string current;
    internal static void Forget() { knownLanguages = null; current = null; }
    /// <summary>The language in use: the saved choice, else the first known one. A new choice is saved.</summary>
    public static string language
    {
        get => current ??= PlayerPrefs.GetString("Language", knownLanguages?.FirstOrDefault());
        set { if (current != value) { Engine.Print("language", value); PlayerPrefs.SetString("Language", value); } current = value; }
    }
}
