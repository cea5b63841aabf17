using System.Linq;
using UnityEngine;
using Xunit;

public class LevelTests : GameTest
{
    /// <summary>Dr Rylus's lines are tapped through: the HUD comes in, the clock runs, creeps sit on the spawn points.</summary>
    [Fact]
    public void LevelStartsAfterTheIntroLines()
    {
        Boot("Lv1");
        Do("wait 2", "tap", "tap", "tap", "tap", "wait 3");
        Assert.True(Printed("label", "RylusIntroQuote: " + Levels.Find("Lv1").Intro[1]));
        Assert.True(Get<UIPanel>("HUDPanel").enabled);
        Assert.NotEqual("1:30", Get<UILabel>("TimerText").text);
        Assert.True(GameObject.FindGameObjectsWithTag("SpawnPos").Count(p => p.transform.childCount > 0) >= 20);
        NoErrors();
    }

    /// <summary>The clock runs out: TIMES UP! and the level's loss count rises by one.</summary>
    [Fact]
    public void RunningOutOfTimeLosesTheLevel()
    {
        Boot("Lv3");
        var timer = Get<TimerSystem>("Master");
        (timer.minutes, timer.seconds) = (0, 3);
        Do("wait 2", "tap", "tap", "tap", "tap", "wait 6");
        Assert.True(Printed("label", "ClearText: TIMES UP!"));
        Assert.Equal(1, PlayerPrefs.GetInt("lvl_3_failCount"));
        NoErrors();
    }
}
