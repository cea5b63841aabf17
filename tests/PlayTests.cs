// In-level jobs of "The remaining jobs": pause, music, globe rotation, desktop slicer, analytics, debug keys J and F.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.Cloud.Analytics;
using Xunit;

public class PlayTests : GameTest
{
    /// <summary>A level past Dr Rylus's lines with its clock running (set to so many seconds, as a scene may hold).</summary>
    static void Play(string level, bool desktop = false, int seconds = 0)
    {
        Boot(level, desktop);
        if (seconds > 0) (Get<TimerSystem>("Master").minutes, Get<TimerSystem>("Master").seconds) = (seconds / 60, seconds % 60);
        Do("wait 2");
        for (int i = 0; i <= Levels.Find(level).Intro.Length; i++) Do("tap");
        Do("wait 2");
    }
    static SoundMaster Sound => Get<SoundMaster>("Sound");
    static string Playing(AudioSource s) => s.isPlaying ? s.clip.name : null;

    [Fact] // J35: the toggle's Start spends SoundMaster.ToggleBGM's ignored first call, so the first click mutes
    public void PauseStopsTimeAndTheSoundToggleMutesOnTheFirstClick()
    {
        Play("Lv1");
        Do("button Pause", "wait 3");
        string shown = Get<UILabel>("TimerText").text;
        Assert.Equal(0, Time.timeScale);
        Assert.Equal(("0/3", shown), (Get<UILabel>("PauseText4").text, Get<UILabel>("PauseText5").text));
        Assert.Null(Playing(Sound.IntroBeat));
        Do("button PauseSound");
        Assert.Equal(0, Sound.theBgmusic.volume);
        Assert.True(Get<UIToggle>("PauseSound").value);
        Do("button Resume", "wait 2");
        Assert.Equal(1, Time.timeScale);
        Assert.NotEqual(shown, Get<UILabel>("TimerText").text);
        Assert.Equal("intro1", Playing(Sound.IntroBeat));
        NoErrors();
    }

    [Theory] // J37: the loop follows the intro only above 0:30; the countdown at 0:30; the ending at a win (J)
    [InlineData(40, "bgm1")]
    [InlineData(32, null)]
    public void MusicFollowsTheClock(int seconds, string loop)
    {
        Play("Lv1", seconds: seconds);
        Assert.Equal("intro1", Playing(Sound.IntroBeat));
        Do("wait 5");
        Assert.Equal(loop, Playing(Sound.theBgmusic));
        Do("wait 12");
        Assert.Equal(("countdownclip1", null), (Playing(Sound.IntroBeat), Playing(Sound.theBgmusic)));
        Assert.True(Printed("sound", "Master: thirtySecs"));
        Do("key J", "wait 1");
        Assert.Equal("endingTrack", Playing(Sound.theBgmusic));
        NoErrors();
    }

    static float Turned(Quaternion a, Quaternion b) => 2 * MathF.Acos(Math.Min(1, Math.Abs(Quaternion.Dot(a, b)))) * Mathf.Rad2Deg;

    [Fact] // J38: one finger (CameraControla), two (RotateViaTouch adds its turn), middle mouse, arrow keys
    public void EachInputTurnsTheGlobe()
    {
        Play("Lv1");
        var globe = GameObject.Find("Globe").transform;
        float Turn(string input) { var before = globe.rotation; Do(input, "wait 2"); return Turned(before, globe.rotation); }
        float one = Turn("drag 0 60");
        Assert.True(one > 20);
        Assert.True(Turn("drag 0 60 2") > one + 20);
        Assert.True(Turn("mdrag 60 0") > 20);
        Assert.True(Turn("key RightArrow 0.5") > 20);
        NoErrors();
    }

    [Fact] // J38: a finger lifted on a lantern after turning the globe does not tap it; a tap there does
    public void ATapWhileTheGlobeTurnsIsIgnored()
    {
        Play("Lv1");
        var globe = GameObject.Find("Globe").transform;
        var lantern = GameObject.Find("SpawnPos15").transform.GetChild(0);
        Vector3 from = lantern.position - globe.position, to = Camera.main.transform.position - globe.position;
        globe.rotation = Quaternion.AngleAxis(MathF.Acos(Vector3.Dot(from.normalized, to.normalized)) * Mathf.Rad2Deg, Vector3.Cross(from, to)) * globe.rotation;
        Do("drag 6 6");
        Assert.True(MASTERSCRIPT.ballRotating);
        Assert.False(Printed("log", "THIS IS A TOUCH TAP"));
        Do("wait 1", "tap");
        Assert.True(Printed("log", "THIS IS A TOUCH TAP"));
        NoErrors();
    }

    [Fact] // J39: the blue ring while the mouse holds a purple (layer 12), a creep shot on release (layer 19), the slicer light on a drag
    public void DesktopSlicerRingsShotsAndLight()
    {
        Play("Lv12", desktop: true);
        var slicer = Get<TapKillSlicerKeyboard>("Slicer");
        var lantern = GameObject.Find("SpawnPos20/LanternBlue(Clone)");
        for (int phase = 0; phase < 6; phase++) // a press and a release on every frame of the physics steps' cycle
        {
            Input.SetFinger(0, Commands.ScreenPoint(GameObject.Find("SpawnPos2/Blue(Clone)")));
            Do("wait 0.3");
            Assert.True(slicer.blueRingInGame.activeSelf && slicer.blueRingsActive);
            Input.SetFinger(0, null);
            Do("wait 0.1167");
            Assert.False(slicer.blueRingInGame.activeSelf);
        }
        Do("hold SpawnPos20/LanternBlue(Clone) 0.2", "wait 0.1");
        Assert.True(lantern == null);
        Do("swipe SpawnPos12 SpawnPos10"); // from a point with no purple near it (a purple under the press wins)
        Assert.True(slicer.theSlicer.activeSelf && slicer.imShootingGreen);
        Assert.Equal(1.5f, slicer.theSlicer.transform.position.magnitude, 2);
        // the mouse alone in a corner (no globe turn, whose release the slicer skips): a slice let go, then another while its light fades
        foreach (var (down, x, wait) in new[] { (true, 10, 0.05f), (true, 110, 0.1f), (false, 110, 0.3f), (true, 10, 0.05f), (true, 110, 0.5f) })
        {
            Input.SetMouseButton(0, down);
            Input.SetMousePosition(new Vector2(x, 10));
            Engine.Run(wait);
        }
        Assert.True(slicer.theSlicer.activeSelf && slicer.yellowLight.intensity == 1);
        Input.SetMouseButton(0, false);
        Do("wait 1");
        Assert.False(slicer.theSlicer.activeSelf);
        NoErrors();
    }

    [Fact] // J40: the SDK starts with the level; closing the app reports QuitGame on its pause and on its quit
    public void AnalyticsStartsAndReportsTheQuit()
    {
        PlayerPrefs.SetInt("levelReached", 5);
        PlayerPrefs.Save();
        Boot("Lv4");
        Do("wait 1");
        Engine.QuitApplication();
        Assert.True(Printed("analytics", "StartSDK"));
        var quits = UnityAnalytics.Sent.Where(e => e.name == "QuitGame").Select(e => e.data).ToList();
        Assert.Equal(2, quits.Count);
        Assert.All(quits, d => Assert.Equal((5, Time.realtimeSinceStartup), ((int)d["LevelsReached"], (float)d["SessionTime:"])));
    }

    [Theory] // J43: J plays the nucleus ending, whose events end the level; F kills the boss
    [InlineData("Lv1", "J", "SIMULATION COMPLETE!")]
    [InlineData("Lv10", "F", "BOSS DEFEATED!")]
    public void DebugKeysEndTheLevel(string level, string key, string clear)
    {
        Play(level);
        Do("key " + key, "wait 8");
        Assert.True(Printed("label", "ClearText: " + clear));
        Assert.True(Get<TimerSystem>("Master").WinPanel.enabled);
        NoErrors();
    }
}
