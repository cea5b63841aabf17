// The scenes the start builds, in build order, and which code builds each.
using System.Linq;
using UnityEngine;
using static Kit;

public static class Scenes
{
    /// <summary>True for a desktop build of the levels (TapKillSlicerKeyboard in place of TapKillSlicer).</summary>
    public static bool Desktop;

    public static readonly string[] Order = new[] { "Intro", "Level Select", "LOADER" }
        .Concat(Enumerable.Range(1, 26).Select(n => "Lv" + n))
        .Concat(new[] { "ARCADE_Normal", "ARCADE_Hard" })
        .Concat(Enumerable.Range(1, 8).Select(n => "CUTSCENE_" + n))
        .Concat(new[] { "Credits", "Level ThankYou" }).ToArray();

    public static void Build(string name)
    {
        if (name == "Intro") Intro();
        else if (name == "LOADER") Make<LevelLoader>("LevelLoader");
        else if (name == "Level Select") MenuScene.Build();
        else if (name == "Credits") OtherScenes.Credits();
        else if (name.StartsWith("CUTSCENE_")) OtherScenes.Cutscene(int.Parse(name.Substring(9)));
        else if (name == "Level ThankYou") Obj("ThankYou");
        else if (Levels.Find(name) is Level level) LevelScene.Build(level);
        else Debug.LogError("The start cannot build scene " + name + " yet.");
    }

    /// <summary>The title: the blinking prompt and IntroPage.</summary>
    static void Intro()
    {
        var page = Make<IntroPage>("IntroPage");
        page.blinkText = Label("TouchToStart", page.gameObject, "Touch to start").gameObject;
    }
}
