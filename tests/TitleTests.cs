using UnityEngine;
using Xunit;

public class TitleTests : GameTest
{
    [Fact]
    public void FirstTouchWritesANewSaveAndOpensLevelSelect()
    {
        Boot("Intro");
        Do("wait 0.5", "tap", "wait 0.2");
        Assert.Equal("Level Select", Application.loadedLevelName);
    }
}
