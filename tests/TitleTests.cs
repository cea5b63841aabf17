/*
 * Title and new-save checks: a first tap on the intro reaches Level Select, where the menu writes
 * its flags, including per-level stars and unlock keys.
 */
using UnityEngine;
using Xunit;

public class TitleTests : GameTest
{
    [Fact]
    public void FirstTouchOpensLevelSelectWhereTheMenuWritesTheNewSave()
    {
        Boot("Intro");
        Do("wait 0.5", "tap", "wait 0.5");
        Assert.Equal("Level Select", Application.loadedLevelName);
        Assert.Equal(1, PlayerPrefs.GetInt("virginPlayer"));
        Assert.True(PlayerPrefs.HasKey("virginNucleus20") && PlayerPrefs.HasKey("virginArcade") && PlayerPrefs.HasKey("cutscene1"));
        NoErrors();
    }

    [Fact]
    public void TheNewSaveKeepsStarsAndUnlocksForLevelNumbers1To26()
    {
        Boot("Level Select");
        Do("wait 0.5");
        Assert.True(PlayerPrefs.HasKey("virginLevel26") && PlayerPrefs.HasKey("starsInLevel26"));
        // Keys start at level number 1, so number 0 has none.
        Assert.False(PlayerPrefs.HasKey("virginLevel0"));
    }
}
