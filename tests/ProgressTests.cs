// Winning and progress through real play, across scenes: level end, stars, unlocks, post-level cutscenes,
// arcade, bosses.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.Cloud.Analytics;
using Xunit;

public class ProgressTests : GameTest
{
    static MASTERSCRIPT Ms => Globals.mS;
    static TimerSystem Timer => Get<TimerSystem>("Master");
    static MenuMaster Menu => Get<MenuMaster>("Menu");
    static readonly string[] Tags = { "", "LanternBlue", "LanternGreen", "LanternYellow", "RedVirus", "Green", "BlueVirus", "Pink", "Orange", "Bomb", "Fury" };

    /// <summary>A new player's save, as the menu writes it, with one key more.</summary>
    static void Save(string key, int value)
    {
        Boot("Level Select");
        Do("wait 0.1");
        PlayerPrefs.SetInt(key, value);
        PlayerPrefs.Save();
    }

    /// <summary>Level n opened on a save that reached it, its scene set up first if asked (a smaller goal).</summary>
    static void Play(int n, Action setUp = null)
    {
        Save("levelReached", n);
        Boot("Lv" + n);
        setUp?.Invoke();
        Begin();
    }

    /// <summary>Dr Rylus's lines tapped through until play (with a smaller orb goal if given).</summary>
    static void Begin(int goal = 0)
    {
        if (goal > 0) Timer.reqOrbs = goal;
        Do("wait 2.5"); // his first line is typed out by then
        for (int i = 0; i <= Levels.Find(Application.loadedLevelName).Intro.Length; i++) Do("tap");
        Do("wait 2");
    }

    /// <summary>The creeps of that tag the player can tap on the front of the globe.</summary>
    static GameObject[] Seen(string tag) => GameObject.FindGameObjectsWithTag(tag)
        .Where(g => Vector3.Dot(g.transform.position, Camera.main.transform.position.normalized) > 0.2f && g.GetComponent<Collider>().enabled).ToArray();
    static bool Ready(string ability) => GameObject.Find(ability)?.GetComponent<UIButton>().isEnabled == true;

    /// <summary>Pops a group of this kind (reqVirus index) if the front of the globe shows one, true if it
    /// popped: four lanterns or bombs tapped, four greens swiped, or one red, blue, pink or orange tapped until
    /// its group is full and then once more.</summary>
    static bool Pop(int kind)
    {
        var seen = kind > 0 ? Seen(Tags[kind]) : new GameObject[0];
        int splashes = Session.Log.Count(l => l.text == "ScreenSplash: Splash");
        if (Globals.bossFight && seen.Length > (kind == 5 ? 1 : 0)) // the boss's part picked by its kind, then
        {
            void Pick() => Do(() => { if (kind == 5) Commands.Swipe(seen.Take(2).Select(Commands.ScreenPoint).ToArray()); else Commands.Tap(seen[0]); }, "wait 0.3");
            if (Ready("Antibiotics")) // a dose hits it
            {
                Pick();
                Do("button Antibiotics", "wait 1");
                return !Ready("Antibiotics"); // cooling down: it hit
            }
            var other = new[] { "Weed" }.Concat(Tags.Skip(1)).Where(t => t != Tags[kind]).SelectMany(Seen).FirstOrDefault();
            if (seen.Length == 3 && (kind == 3 || kind == 5 || kind == 9) && Ready("Injection") && other != null)
            {
                Pick(); // or an injection makes the fourth
                Do("button Injection", "wait 0.6");
                Do(() => Commands.Tap(other), "wait 1");
                seen = Seen(Tags[kind]);
            }
        }
        if (kind == 5 && seen.Length >= 4) Commands.Swipe(seen.Take(4).Select(Commands.ScreenPoint).ToArray());
        else if ((kind <= 3 || kind == 9) && seen.Length >= 4) // a bomb stuns its neighbours: look again each time
            for (var done = new GameObject[0]; done.Length < 4 && Seen(Tags[kind]).Except(done).FirstOrDefault() is GameObject c; done = done.Append(c).ToArray())
                Do(() => Commands.Tap(c), "wait 0.1");
        else if (kind < 10 && seen.FirstOrDefault(g => { for (int i = kind == 7 ? 3 : 1; i > 0; i--) Do(() => Commands.Tap(g), "wait 0.3"); return Full(kind); }) is GameObject group)
            Commands.Tap(group);
        else return false;
        Do("wait 1");
        return Session.Log.Count(l => l.text == "ScreenSplash: Splash") > splashes;
    }
    static void Do(Action hand, string then) { hand(); Do(then); }
    static bool Full(int kind) => kind == 4 ? MASTERSCRIPT.redCombo == 4 : kind == 6 ? MASTERSCRIPT.blueCombo == 4
        : kind == 7 ? MASTERSCRIPT.pinkCombo == 4 : kind == 8 && MASTERSCRIPT.orangeGroup.Count >= 4;

    /// <summary>The kinds wanted: the front tray icon's, or in a boss fight those of the parts still alive, the
    /// scarcest first (they get the antibiotics).</summary>
    static int[] Wanted()
    {
        if (!Globals.bossFight) return new[] { Array.IndexOf(Ms.reqVirus, Ms.icons[0].spriteName) };
        int[][] slots = { new[] { 3, 4, 5, 8 }, new[] { 6, 7, 9, 10 } };
        return new[] { Ms.daBoss, Ms.daSecondBoss }.SelectMany((b, i) => b == null ? new int[0] : slots[i].Where((k, p) => b.IsVirusCorrect(p)))
            .OrderBy(k => (uint)Array.IndexOf(new[] { 10, 5, 3, 9 }, k)).ToArray();
    }

    /// <summary>Pops a wanted kind, or else brings new creeps: taps the warts in sight, then claws away the
    /// commonest kind not wanted, or pops one (a miss, after which the spawner favours the wanted kind).</summary>
    static bool Hit()
    {
        var want = Wanted();
        if (want.Any(Pop)) return true;
        foreach (var w in Seen("Weed")) Commands.Tap(w);
        Do("wait 1"); // till the warts are gone
        var spare = Enumerable.Range(1, 9).Except(want).ToArray();
        int most = spare.Where(k => Seen(Tags[k]).Length > 0).OrderBy(k => -GameObject.FindGameObjectsWithTag(Tags[k]).Length).FirstOrDefault();
        if (most == 0 || !Ready("BioClaw")) return !Globals.arcadeMode && spare.Any(Pop); // arcade: a miss ends the combo
        Do("button BioClaw", "wait 0.6");
        Do(() => Commands.Tap(Seen(Tags[most])[0]), "wait 1");
        return true;
    }

    /// <summary>Plays until the goal is met (or the given end), turning the globe when nothing fits.</summary>
    static void Win(Func<bool> over = null)
    {
        over ??= () => Timer.GetRemainingOrbs() <= 0;
        for (int tries = 0; tries < 150 && !over(); tries++)
            if (!Globals.gameActive) Do("wait 0.5"); // a boss's intro, a part dying, the ending
            else if (!Hit()) Do(tries % 3 == 2 ? "drag 0 60" : "drag 60 0", "wait 0.5");
        Do("wait 5");
    }

    [Fact] // J33, then J6 across scenes
    public void AWonLevelSavesProgressAndLevelSelectOpensTheNextWithItsStars()
    {
        Play(1, () => (Timer.minutes, Timer.seconds) = (0, 25)); // won with 10 to 30 s left: two stars
        Win();
        Assert.True(Printed("label", "ClearText: SIMULATION COMPLETE!"));
        Assert.Equal((2, 2), (PlayerPrefs.GetInt("levelReached"), PlayerPrefs.GetInt("starsInLevel1")));
        var report = UnityAnalytics.Sent.Single(e => e.name == "Lvl01").data;
        Assert.Equal((0, 2, true), ((int)report["FaillCount"], (int)report["Stars"], report.ContainsKey("TimeLeft:")));
        Do("button WinMainMenu", "wait 2");
        Assert.True(Get<LevelSelect>("Lv2 Button").buttonActive && !PlayerPrefs.HasKey("virginLevel2"));
        Assert.Equal(new[] { "StarGlow", "StarGlow", "StarEmpty" }, new[] { 1, 2, 3 }.Select(i => Get<UISprite>("Lv1 Star" + i).spriteName));
        NoErrors();
    }

    [Fact] // J34
    public void WinPanelReplaysTheLevelThenGoesOnToTheNext()
    {
        Play(1);
        Win();
        Do("button WinReplay", "wait 1.1");
        Assert.Equal(2, Session.Log.Count(l => l.kind == "scene" && l.text == "Lv1"));
        Begin();
        Win();
        Do("button WinNextLevel", "wait 1.1");
        Assert.Equal("Lv2", Application.loadedLevelName);
        NoErrors();
    }

    [Fact] // J34's post-level cutscene, J5 across scenes
    public void Level5WonPlaysItsCutsceneAndUnlocksTheCoreOnlyTheFirstTime()
    {
        Play(5, () => Timer.reqOrbs = 3);
        Win();
        Assert.True(Printed("label", "ClearText: LEVEL COMPLETE!"));
        Do("button WinMainMenu", "wait 1.1");
        Assert.Equal("CUTSCENE_2", Application.loadedLevelName);
        Do("wait 22");
        Assert.True(Printed("sound", "NucleusUnlock") && !PlayerPrefs.HasKey("virginNucleus20") && !PlayerPrefs.HasKey("cutscene2"));
        Do("button Chapter 1", "wait 1", "button Lv5 Button", "wait 1.1");
        Begin(3);
        Win();
        Do("button WinMainMenu", "wait 6");
        Assert.Equal("Level Select", Application.loadedLevelName);
        Assert.Single(Session.Log, l => l.text == "CUTSCENE_2");
        Assert.Single(Session.Log, l => l.text.Contains("NucleusUnlock"));
        NoErrors();
    }

    [Fact] // J36 (boss1), then J5 and J12 across scenes
    public void Level10BossDiesPartByPartThenTheMenuOpensTheCoreAndAsksForARating()
    {
        Play(10);
        Win(() => Timer.WinPanel.enabled);
        Assert.True(Get<Boss1>("boss1").barSet.All(bar => !bar.activeSelf) && Printed("sound", "boss1: bossDying"));
        Assert.True(Printed("label", "ClearText: BOSS DEFEATED!") && PlayerPrefs.GetInt("levelReached") == 11);
        Do("button WinMainMenu", "wait 1.1", "button Skip", "wait 8");
        Assert.True(Printed("sound", "NucleusUnlock") && Menu.rateGamePanel.activeSelf);
        NoErrors();
    }

    [Fact] // J36 (boss3 and boss4), then J13's arcade unlock across scenes
    public void TheLastLevelsFirstBossDiesSmallTheSecondInFullThenArcadeUnlocksOnce()
    {
        Play(26, () => Get<Boss1>("boss3").bodyHits = Get<Boss1>("boss4").bodyHits = 1); // a part falls to one group
        Win(() => Timer.WinPanel.enabled);
        Assert.True(FinalBoss_PanelManager.instance.oneBossDown && Printed("label", "ClearText: BOSS DEFEATED!"));
        Assert.Single(Session.Log, l => l.text.EndsWith(": bossDying")); // one full death for two bosses gone
        Assert.Empty(Wanted());
        Do("button WinMainMenu", "wait 1.1");
        Assert.Equal("CUTSCENE_7", Application.loadedLevelName);
        Do("button Skip", "wait 3");
        Assert.True(Menu.congratsPanel.alpha == 1 && Menu.arcadePanel.activeSelf);
        Do("button Congrats Close", "center Settings", "wait 1.5", "button Settings Credits", "wait 25");
        Assert.Equal(2, Session.Log.Count(l => l.text == "Level Select"));
        Assert.Single(Session.Log, l => l.text == "SFX: menu22");
        Do("button Chapter 2", "wait 1", "button Lv10 Button", "wait 4"); // no second boss left over from Lv26
        Assert.Equal("Lv10", Application.loadedLevelName);
        NoErrors();
    }

    [Fact] // J14, then J13's arcade menu
    public void ArcadePlayLevelsUpCombosAndKeepsTheBestScoreForTheMenu()
    {
        Save("finishedGame", 0);
        Boot("Level Select");
        Do("wait 0.5", "center Arcade", "button Arcade Normal", "wait 1.2");
        Assert.Equal(new[] { "Level Select", "LOADER", "ARCADE_Normal" }, Session.Log.Where(l => l.kind == "scene").Select(l => l.text));
        Begin(3);
        Win(() => Printed("label", "ComboLabel: 3x") && Printed("label", "LvlUpLabel: 10"));
        Do("wait 150"); // then the clock runs out
        foreach (var label in new[] { "LvlUpLabel: 10", "OrbScore: 3/13", "BonusTime: +0:40", "ComboLabel: 2/3", "ComboLabel: 3x", "ComboDescriptionLabel: +1 secs", "ArcadeClearText: TIMES UP!", "ArcadeClearText: RESULTS!" })
            Assert.True(Printed("label", label), label);
        Assert.True(Printed("log", "called track2") && MenuMaster.previously == 40);
        string best = PlayerPrefs.GetInt("ArcadeNormalScore").ToString();
        Assert.Equal(Timer.arcadeScoreFinal.text, best); // a first run is the best
        Do("button ArcadeMainMenu", "wait 1.5");
        Assert.Equal(best, Menu.arcadeNormalLabel.text);
        Assert.DoesNotContain(Session.Log, l => l.kind == "error" && !l.text.Contains("Pink")); // rainbow orbs lack the pink's messages
    }

    [Fact] // J43: debug key O
    public void KeyOShowsBossDefeated()
    {
        Play(1);
        Do("key O", "wait 1");
        Assert.True(Printed("label", "ClearText: BOSS DEFEATED!"));
        NoErrors();
    }
}
