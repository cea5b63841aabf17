// Menu-side jobs of issues 6 and 9: back from a level as it leaves its results, then chapters, settings,
// credits, rating, language and decor, each as a player gets there.
using System.Linq;
using UnityEngine;
using UnityEngine.Cloud.Analytics;
using Xunit;

public class MenuJobTests : GameTest
{
    /// <summary>A save as the menu writes it, what a level leaves in PlayerPrefs (TimerSystem) and in
    /// MenuMaster.previously (MASTERSCRIPT.Start), then the menu again.</summary>
    static void Back(int from, params (string key, int value)[] prefs)
    {
        // The first boot lets the menu write its new save, and the short wait gives it time to do
        // so.
        Boot("Level Select");
        Do("wait 0.1");
        // These values are written after the menu's defaults, so they replace them. The second
        // boot then reads them as a level would leave them.
        foreach (var (key, value) in prefs) PlayerPrefs.SetInt(key, value);
        PlayerPrefs.Save();
        Boot("Level Select");
        // This is assigned after the second Boot, so the waits in each test run the menu with this
        // level as the one just left.
        MenuMaster.previously = from;
    }
    /// <summary>
    /// The lookup runs on every use, so after a scene reload it finds the new MenuMaster, not the
    /// old one.
    /// </summary>
    static MenuMaster Menu => Get<MenuMaster>("Menu");
    /// <summary>
    /// The waits cover the menu's start-up and the slide to the Settings page.
    /// </summary>
    static void Settings() => Do("wait 0.5", "center Settings", "wait 1.5");

    [Fact] // J6, and UIButtonActivate (J42) on the panel's OK
    public void Level3ReachedUnlocksWithTheRedVirusPanel()
    {
        // Two stars in level 2 should light two of its three star sprites and leave the third
        // empty, as the next assertion checks.
        Back(2, ("levelReached", 3), ("starsInLevel2", 2));
        Do("wait 1.5");
        Assert.Equal(new[] { "StarGlow", "StarGlow", "StarEmpty" }, new[] { 1, 2, 3 }.Select(i => Get<UISprite>("Lv2 Star" + i).spriteName));
        // Showing the unlock consumes this flag.
        Assert.False(PlayerPrefs.HasKey("virginLevel3"));
        // The level 3 button must be clickable, and its Animator must be off.
        Assert.True(Get<UIButton>("Lv3 Button").isEnabled && !Get<Animator>("Lv3 Button").enabled);
        Assert.Equal("v_red", Menu.unlockVirus.spriteName);
        Do("button Virus Unlock OK");
        Assert.False(Menu.levelUnlockPanel.activeSelf);
        NoErrors();
    }

    [Fact] // J6, ability branch
    public void Level4ReachedShowsTheBioClawPanelThenItsSounds()
    {
        Back(3, ("levelReached", 4));
        Do("wait 2");
        // Comparing a tuple checks the icon sprite and the ability name in one assertion.
        Assert.Equal(("AP_Cannon", "Bio-Claw"), (Menu.unlockAbilityIcon.spriteName, Menu.abilityName.text));
        Assert.True(Printed("sound", "SFX: menu5"));
        NoErrors();
    }

    [Fact] // J5 and J12 (RateGamePromptLvl10)
    public void Level10WonUnlocksTheThirdCoreOnlyOnceAndAsksForARating()
    {
        Back(10, ("levelReached", 11));
        Do("wait 6.5");
        // This flag is consumed by the core unlock, which is what stops it from happening again.
        Assert.False(PlayerPrefs.HasKey("virginNucleus32"));
        Assert.True(Printed("sound", "NucleusUnlock") && Printed("store", "prompt shown"));
        // With precision 0, the field of view is compared after rounding to a whole number.
        Assert.Equal(31, Camera.main.fieldOfView, 0);
        Assert.True(Menu.rateGamePanel.activeSelf);
        Assert.Equal("Injection", Menu.abilityName.text);
        // MenuMaster.previously is still 10. The reloaded menu sees the same return, and the next
        // check proves the unlock is not logged a second time.
        Application.LoadLevel("Level Select"); // level 10 played again
        Do("wait 3");
        Assert.Single(Session.Log, l => l.text.Contains("NucleusUnlock"));
        NoErrors();
    }

    [Theory] // J13: the unlock (which ducks the music unless it is muted), and the level buttons still checked on that path (MenuMaster mend)
    [InlineData(false, 0.2f)]
    [InlineData(true, 0)]
    public void FinishingTheGameUnlocksArcadeOnceWithTheLevelsStillPlayable(bool muted, float music)
    {
        Back(26, ("levelReached", 27), ("starsInLevel26", 3), ("finishedGame", 0));
        // The music is muted before the wait, so the unlock finds it already muted.
        if (muted) Do("button Music Button");
        Do("wait 1.5");
        Assert.Equal(1, Menu.congratsPanel.alpha);
        Assert.True(Printed("sound", "SFX: menu22") && Menu.arcadePanel.activeSelf);
        // The expected volume comes from the InlineData rows: 0.2 when the unlock ducks the music,
        // 0 when it was muted.
        Assert.Equal(music, Menu.menuSound.bgm.volume);
        Assert.False(PlayerPrefs.HasKey("virginArcade"));
        Assert.Equal("StarGlow", Get<UISprite>("Lv26 Star3").spriteName);
        // On this path the level 26 button must still be active.
        Assert.True(Get<LevelSelect>("Lv26 Button").buttonActive);
        Do("button Congrats Close", "wait 1");
        Assert.False(Menu.congratsPanel.gameObject.activeSelf);
        NoErrors();
    }

    [Fact] // J13: back from arcade
    public void ArcadeMenuShowsBestScoresAndOpensHardModeAtANormalBestOf10()
    {
        Back(40, ("finishedGame", 0), ("ArcadeNormalScore", 10), ("ArcadeHardScore", 25));
        Do("wait 0.5");
        // The arcade page's checker is selected when the player comes back from arcade.
        Assert.True(Menu.checkers[2].value);
        Assert.Equal(("10", "25"), (Menu.arcadeNormalLabel.text, Menu.arcadeHardLabel.text));
        // With a normal best of 10, the first normal-mode star stays off.
        Assert.False(Menu.arcadeNormalStar[0].enabled);
        Assert.True(Menu.arcadeHardButton.activeSelf && !Menu.arcadeHardLock.activeSelf);
        // With a hard best of 25, the first two hard-mode stars are lit and the third is not.
        Assert.Equal(new[] { true, true, false }, Menu.arcadeHardStar.Select(s => s.enabled));
        NoErrors();
    }

    [Fact] // J4
    public void Chapter3ButtonShowsItsLevelsAndTurnsTheTable()
    {
        Boot("Level Select");
        Do("wait 0.5", "center Campaign", "button Chapter 3", "wait 0.5");
        var map = Get<MapController2>("Map");
        Assert.Equal("Chapter 3", map.whichChapter.text);
        // The buttons array is zero-based, so chapter 3 uses index 2 and chapter 1's group is
        // hidden.
        Assert.True(map.buttons[2].activeSelf && !map.buttons[0].activeSelf);
        // The table's texture offset must match chapter 3's entry in worldCoord.
        Assert.Equal(map.worldCoord[2], map.tableMat.mainTextureOffset);
        // The cover has fully faded, with alpha at zero or below.
        Assert.True(map.tableCover.color.a <= 0);
        Assert.True(Printed("sound", "SFX: menu21"));
        NoErrors();
    }

    [Fact] // J10
    public void ResetRewritesTheSaveAndReopensTheStartPageWithTheMusicStillMuted()
    {
        Boot("Level Select");
        Settings();
        // This key is set after Settings opens, so only the reset can remove it.
        PlayerPrefs.SetInt("finishedGame", 0);
        Do("button Settings Music");
        Assert.Equal(0, Menu.menuSound.bgm.volume);
        Do("button Settings Reset", "button Reset Confirm", "wait 1.5");
        // Two scene loads are logged: the boot and the reopening after the reset.
        Assert.Equal(2, Session.Log.Count(l => l.kind == "scene"));
        Assert.True(!PlayerPrefs.HasKey("finishedGame") && PlayerPrefs.HasKey("virginArcade"));
        Assert.Equal("MainMenu", Menu.daChild.centeredObject.name);
        // The mute survives the reset, and pressing the music button afterwards brings the volume
        // back to 1.
        Assert.True(Menu.soundToggle1.value && Menu.soundToggle2.value && Menu.menuSound.bgm.volume == 0);
        Do("button Music Button");
        Assert.Equal(1, Menu.menuSound.bgm.volume);
        NoErrors();
    }

    [Fact] // J11 from the settings button
    public void CreditsFromSettingsGiveBackTheMenuMusicWhereItWas()
    {
        Boot("Level Select");
        Settings();
        Do("button Settings Credits", "wait 1.1");
        Assert.Equal("Credits", Application.loadedLevelName);
        Do("wait 22");
        Assert.Equal("Level Select", Application.loadedLevelName);
        // About 3.1 seconds of menu time pass before Credits (0.5 + 1.5 + 1.1). So the music's
        // position should be about 3 seconds ahead of the new scene's clock.
        Assert.InRange(Menu.menuSound.bgm.time - Time.timeSinceLevelLoad, 2.9f, 3.1f);
        NoErrors();
    }

    [Fact] // J12 from settings
    public void RatingFromSettingsIsReportedAndReopensSettings()
    {
        Boot("Level Select");
        Settings();
        Do("button Settings Rate", "wait 0.6");
        Assert.False(Menu.settingsPanel.gameObject.activeSelf);
        Do("button Rate Yes", "wait 0.6");
        Assert.True(!Menu.rateGamePanel.activeSelf && Menu.settingsPanel.gameObject.activeSelf);
        var rated = UnityAnalytics.Sent.Single(e => e.name == "DidUserRateGameAt").data;
        // A rating from settings is reported as prompt 2 with DidTheyRate true.
        Assert.Equal((2, true), ((int)rated["WhichPrompt"], (bool)rated["DidTheyRate"]));
        Assert.True(UniRate.Instance.RatedThisVersion);
        // The second press needs no wait. Only the newest analytics event is checked.
        Do("button Settings Rate", "button Rate No");
        Assert.Equal(false, UnityAnalytics.Sent.Last().data["DidTheyRate"]);
        NoErrors();
    }

    [Fact] // J41
    public void LanguagePickSetsTheLanguageAndKeepsIt()
    {
        Boot("Level Select");
        Settings();
        Assert.Equal("English", Get<UIPopupList>("Language").value);
        Do("pick Language French");
        // The popup lists exactly the known languages.
        Assert.Equal(Localization.knownLanguages, Get<UIPopupList>("Language").items);
        Assert.Equal("French", Localization.language);
        // Quitting and booting again in the same test keeps the same save folder, so the choice
        // must come back from the save.
        Engine.QuitApplication();
        Boot("Level Select");
        Settings();
        Assert.Equal("French", Get<UIPopupList>("Language").value); // the choice is kept for the next run
        NoErrors();
    }

    [Fact] // LevelSelect turns its collider off for the fade, and NGUI clicks no disabled collider
    public void ASecondPressDuringTheFadeIsNotTaken()
    {
        // Having reached level 2 leaves level 1 open to press.
        Back(0, ("levelReached", 2));
        Do("wait 0.5", "button Lv1 Button");
        // The test expects the command runner to throw ArgumentException, because the button can't
        // be pressed while the fade runs.
        Assert.Throws<System.ArgumentException>(() => Do("button Lv1 Button"));
        Do("wait 1.1");
        // Exactly one fade-out shows the first press was taken once.
        Assert.Single(Session.Log, l => l.text == "BGDark: FadeOut");
        Assert.Equal("Lv1", Application.loadedLevelName);
    }

    [Fact] // J42 in a cutscene
    public void CutsceneDecorTurnsLightsAndFaces()
    {
        Boot("CUTSCENE_2");
        // The bar is fetched before the wait, while it is still active; the checks later expect it
        // switched off.
        var bar = Get<LifeBar>("LifeBar");
        Do("wait 10");
        var monitors = Get<MonitorManager>("Monitors");
        Assert.True(monitors.whites.All(w => w.activeSelf) && !monitors.blacks.Any(b => b.activeSelf));
        // By then the globe's ball has turned to about 30 degrees around y.
        Assert.InRange(Get<Worldmap>("Worldmap").ball1.eulerAngles.y, 29f, 31f);
        Assert.True(bar.myRing.activeSelf && !bar.gameObject.activeSelf && Printed("fx", "Sparks"));
        // The billboard must face almost straight along negative z.
        Assert.True(Get<LookAtCam>("Billboard").transform.forward.z < -0.99f);
        Assert.True(Printed("log", "ROBIN IS5"));
        NoErrors();
    }
}
