// The credits scene and the eight cutscene scenes: a clip whose end event ends the scene, its fade and
// music, a skip button, and the cutscenes' decor (world map, monitors, life bar, billboard, tray icon).
using System.Linq;
using UnityEngine;
using static Kit;

public static class OtherScenes
{
    public static void Credits()
    {
        var credits = Make<CreditsCode>("Credits");
        (credits.bgdark, credits.bgm) = Played(credits.gameObject, "Credits", 20, "EndCredits");
    }

    /// <summary>CUTSCENE_n: they differ only by their number.</summary>
    public static void Cutscene(int n)
    {
        var camera = Obj("Cutscene Camera", null, new Vector3(0, 0, -10));
        camera.tag = "MainCamera";
        camera.Add<Camera>();
        var code = Make<CutsceneCode>("Cutscene");
        code.cutscene = (cutscene)(n - 1);
        (code.bgdark, code.bgm) = Played(code.gameObject, "Cutscene" + n, 15, "EndCutscene");
        Button("Skip", code.gameObject, code.SkipCutscene);

        var map = Make<Worldmap>("Worldmap");
        var balls = Enumerable.Range(1, 5).Select(i => Obj("Ball" + i, map.gameObject).transform).ToArray();
        (map.ball1, map.ball2, map.ball3, map.ball4, map.ball5) = (balls[0], balls[1], balls[2], balls[3], balls[4]);
        var monitors = Make<MonitorManager>("Monitors");
        monitors.blacks = Enumerable.Range(1, 3).Select(i => Obj("Monitor Black" + i, monitors.gameObject)).ToArray();
        monitors.whites = Enumerable.Range(1, 3).Select(i => Obj("Monitor White" + i, monitors.gameObject)).ToArray();
        foreach (var w in monitors.whites) w.SetActive(false);
        monitors.gameObject.Add<Animation>().AddClip("Monitors", 3, WrapMode.Once, (1, "InitWhites"));
        monitors.animation.Play("Monitors");
        var bar = Make<LifeBar>("LifeBar");
        bar.Add<MeshRenderer>();
        bar.mySparky = Make<ParticleSystem>("Sparks", bar.gameObject);
        bar.myRing = Obj("LifeRing");
        bar.myRing.SetActive(false);
        Make<LookAtCam>("Billboard").transform.position = new Vector3(0, 0, 5);
        Make<TrayIcon>("TrayIcon");
    }

    /// <summary>The scene's clip, played from the start, ending with the method; the fade and the playing music.</summary>
    static (UISprite, AudioSource) Played(GameObject g, string clip, float length, string end)
    {
        g.Add<Animation>().AddClip(clip, length, WrapMode.Once, (length, end));
        g.animation.Play(clip);
        var dark = Sprite("BGDark", g);
        dark.gameObject.Clips("FadeOut");
        var bgm = Make<AudioSource>("BGM", g);
        bgm.clip = Sound(clip + "Music");
        bgm.Play();
        return (dark, bgm);
    }
}
