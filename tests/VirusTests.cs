// Each virus kind played from its level's start as a player taps (J16-J24): a group of the tray's kind dies,
// its orbs reach the counter and the tray moves on; a wrong group scores nothing. The seed is fixed.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class VirusTests : GameTest
{
    static MASTERSCRIPT Master => Get<MASTERSCRIPT>("Master");
    static string Score => Get<UILabel>("OrbScore").text;

    /// <summary>The level from its start: Dr Rylus's two lines tapped through, then play begins.</summary>
    static void Play(string level)
    {
        Boot(level);
        Do("wait 2", "tap", "tap", "tap", "wait 3");
        Assert.True(Globals.gameActive);
    }

    /// <summary>Plays the commands and checks what the game computed: the group's creeps are gone, one orb
    /// more on the counter and orbs arrived there, and the tray moved on (the front icon left, a new one
    /// came in at the back).</summary>
    static void Scores(GameObject[] creeps, params string[] play)
    {
        var front = Master.icons[0];
        Assert.StartsWith("0/", Score);
        Do(play);
        Do("wait 4.5");
        Assert.All(creeps, c => Assert.True(c == null));
        Assert.StartsWith("1/", Score);
        Assert.True(Printed("clip", "OrbIcon: OrbIconPop"));
        Assert.Same(front, Master.icons[3]);
        Assert.Equal(Master.trays[3].localPosition, front.transform.localPosition);
        NoErrors();
    }

    static string[] Taps(params string[] names) => names.Select(n => "tap " + n).ToArray();
    static GameObject[] Find(params string[] names) => names.Select(Commands.Find).ToArray();
    static GameObject[] Objects(IEnumerable<Component> group) => group.Select(c => c.gameObject).ToArray();

    [Fact] // J17, J16
    public void FourLanternsOfOneColourPop()
    {
        Play("Lv1");
        string[] yellow = { "SpawnPos2/LanternYellow(Clone)", "SpawnPos7/LanternYellow(Clone)", "SpawnPos15/LanternYellow(Clone)", "SpawnPos23/LanternYellow(Clone)" };
        Scores(Find(yellow), Taps(yellow));
    }

    /// <summary>No four reds touch at the start of Lv3. Four blue lanterns are a wrong group: nothing scored,
    /// failCount up, and the spawner then forces the tray's kind into freed slots: SpawnPos10 turns red,
    /// between the reds at 2, 5 and 18.</summary>
    [Fact] // J16 (a miss), J18
    public void AWrongGroupScoresNothingThenFourTouchingRedsDo()
    {
        Play("Lv3");
        string[] blue = { "SpawnPos10/LanternBlue(Clone)", "SpawnPos12/LanternBlue(Clone)", "SpawnPos13/LanternBlue(Clone)", "SpawnPos20/LanternBlue(Clone)" };
        var (front, lanterns) = (Master.icons[0], Find(blue));
        Do(Taps(blue));
        Do("wait 2");
        Assert.Equal((1, "0/4"), (Master.director.failCount, Score));
        Assert.Same(front, Master.icons[0]);
        Assert.All(lanterns, l => Assert.True(l == null));
        Do("tap SpawnPos2/Red(Clone)", "wait 0.3");
        Assert.Equal(4, MASTERSCRIPT.redGroup.Count);
        Scores(Objects(MASTERSCRIPT.redGroup), "tap SpawnPos2/Red(Clone)");
        Assert.Equal(0, Master.director.failCount);
    }

    [Fact] // J19: a press let go on the frame its charge time is reached selects nothing
    public void GreenSwipeOverFourKillsThem()
    {
        Play("Lv6");
        string[] green = { "SpawnPos4/Green(Clone)", "SpawnPos2/Green(Clone)", "SpawnPos5/Green(Clone)", "SpawnPos18/Green(Clone)" };
        for (int phase = 0; phase < 6; phase++) // on every frame of the physics steps' cycle
            Do("hold " + green[0] + " 0.0167", "wait 0.0667");
        NoErrors();
        Scores(Find(green), "swipe " + string.Join(" ", green));
    }

    [Fact] // J20
    public void BlueBallGathersFourAroundTheTappedBlue()
    {
        Play("Lv12");
        Do("tap SpawnPos2/Blue(Clone)", "wait 0.3");
        Assert.Equal(4, MASTERSCRIPT.blueGroup.Count);
        Scores(Objects(MASTERSCRIPT.blueGroup), "tap SpawnPos2/Blue(Clone)");
    }

    [Fact] // J21: two quick taps grow a head each
    public void PinkGrowsThreeHeadsSwallowsItsNeighboursThenBursts()
    {
        Play("Lv14");
        const string lola = "SpawnPos18/Pink(Clone)";
        var heads = Get<Creep4Eyes>(lola).myHead;
        Do("tap " + lola, "tap " + lola, "wait 0.3", "tap " + lola, "wait 0.3");
        Assert.True(MASTERSCRIPT.pinkCombo == 4 && MASTERSCRIPT.pinkGroup.Count > 1);
        Assert.All(heads.Skip(1), h => Assert.Equal(new Vector3(1.2f, 1.2f, 1.2f), h.localScale));
        Scores(MASTERSCRIPT.pinkGroup.ToArray(), "tap " + lola);
    }

    [Fact] // J22
    public void OrangesRiseTogetherThenPopTogether()
    {
        Play("Lv8");
        Assert.True(MASTERSCRIPT.orangeGroup.Count >= 4);
        Scores(Objects(MASTERSCRIPT.orangeGroup), "tap SpawnPos2/Orange(Clone)", "wait 0.3", "tap SpawnPos5/Orange(Clone)");
    }

    /// <summary>Four bombs apart from each other's blasts; the globe is turned to reach the fourth.</summary>
    [Fact] // J23, and the bomb material back to white
    public void FourBombsSetOffTurnIntoWarts()
    {
        Play("Lv16");
        string[] bombs = { "SpawnPos18/Bomb(Clone)", "SpawnPos4/Bomb(Clone)", "SpawnPos2/Bomb(Clone)", "SpawnPos17/Bomb(Clone)" };
        Scores(Find(bombs), "tap " + bombs[0], "tap " + bombs[1], "tap " + bombs[2], "drag -100 0", "tap " + bombs[3]);
        Assert.Equal(Color.white, Master.bombMat.color);
        Assert.All(new[] { 2, 4, 17, 18 }, i => Assert.NotNull(GameObject.Find($"SpawnPos{i}/Wart(Clone)")));
    }

    /// <summary>The camera turns over the tapped fury; its first shot (aimed after 0.85 s of roulette) tags two
    /// furies round the globe, the second shot one more.</summary>
    [Fact] // J24
    public void FuryBulletTagsFourFuriesRoundTheGlobe()
    {
        Play("Lv18");
        const string fury = "SpawnPos18/Fury(Clone)";
        Do("tap " + fury, "wait 0.85");
        Assert.True(Vector3.Dot(Camera.main.transform.position, Commands.Find(fury).transform.position) > 3); // came over it
        Do("tap " + fury, "wait 3");
        Assert.Equal(3, MASTERSCRIPT.furyCombo);
        Scores(Objects(MASTERSCRIPT.furyGroup), "tap " + fury);
    }
}
