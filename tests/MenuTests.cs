/*
 * Single-scene menu checks. They cover choosing the arcade page, the first cutscene's path back to
 * an open level 1, how a skip is reported and saved, and the credits ending in Level Select.
 */
using UnityEngine;
using UnityEngine.Cloud.Analytics;
using Xunit;

public class MenuTests : GameTest
{
    [Fact]
    public void CenteringArcadeSelectsItsPage()
    {
        Boot("Level Select");
        Do("wait 0.5", "center Arcade");
        Assert.True(Get<MenuMaster>("Menu").checkers[2].value);
        Assert.True(Printed("sound", "SFX: menu17"));
        NoErrors();
    }

    [Fact]
    public void TheFirstCutsceneOnANewSaveOpensLevel1()
    {
        Boot("Level Select");
        Do("wait 0.5", "button Cutscene 1 Button", "wait 1.1");
        Assert.Equal("CUTSCENE_1", Application.loadedLevelName);
        // The first wait covers the cutscene; the extra second lets its fade finish loading the
        // menu.
        Do("wait 17", "wait 1");
        Assert.Equal("Level Select", Application.loadedLevelName);
        // Watching the first cutscene opens level 1.
        Assert.Equal(1, PlayerPrefs.GetInt("levelReached"));
        Assert.True(Get<UIButton>("Lv1 Button").isEnabled);
        NoErrors();
    }

    [Fact]
    public void ASkippedCutsceneIsReportedAndMarkedSeen()
    {
        Boot("CUTSCENE_1");
        // The flag is set inside the test, so only the skip can remove it.
        PlayerPrefs.SetInt("cutscene1", 0);
        // The second press lands during the fade after the first skip.
        Do("wait 1", "button Skip", "button Skip", "wait 0.5");
        Assert.Single(UnityAnalytics.Sent, e => e.name == "SkipCutScene1"); // a skip during the fade reports nothing
        Assert.False(PlayerPrefs.HasKey("cutscene1"));
        NoErrors();
    }

    [Fact]
    public void CreditsEndInLevelSelect()
    {
        Boot("Credits");
        Do("wait 22");
        Assert.Equal("Level Select", Application.loadedLevelName);
        NoErrors();
    }
}
