// Warts, repair bots, inverto, rainbow orb, the three abilities and the orb flight (J25-J32), and the
// repair-wheel and fury-rainbow slips, each played in its level scene as a player would.
using System.Linq;
using UnityEngine;
using Xunit;

public class AbilityTests : GameTest
{
    /// <summary>The level, past Dr Rylus's two lines, with the clock running.</summary>
    static void Play(string level)
    {
        Boot(level);
        Do("wait 2", "tap", "tap", "tap", "wait 3");
    }

    /// <summary>Watches the repair wheel and presses StopWheel while it shows that virus.</summary>
    static void StopWheelOn(string virus)
    {
        var shown = Get<UISprite>("VirusSprite");
        for (int i = 0; i < 300 && shown.spriteName != virus; i++) Do("wait 0.02");
        Do("button StopWheel");
    }

    static bool Seen(GameObject g) => Physics.Raycast(Camera.main.ScreenPointToRay(Commands.ScreenPoint(g)), out var hit) && hit.collider.gameObject == g;
    static GameObject[] Creeps() => GameObject.FindGameObjectsWithTag("SpawnPos").Where(p => p.transform.childCount > 0).Select(p => p.transform.GetChild(0).gameObject).ToArray();

    /// <summary>Turns the globe with one finger until the camera sees the creep.</summary>
    static void Face(GameObject creep)
    {
        for (int i = 0; i < 20 && !Seen(creep); i++) Do("drag 60 0", "wait 0.5");
    }

    [Fact] // J29, and J25 with the claw: a wart claws only itself
    public void BioClawTakesEveryCreepOfTheTappedKindThenCoolsDown()
    {
        Play("Lv4");
        var reds = GameObject.FindGameObjectsWithTag("RedVirus");
        Do("button BioClaw", "button ExitClaw", "tap SpawnPos2/Red(Clone)", "wait 1"); // cancelled: a plain tap
        Assert.All(reds, r => Assert.True(r != null));
        Do("button BioClaw", "wait 0.5", "tap SpawnPos2/Red(Clone)", "wait 1.5");
        Assert.All(reds, r => Assert.True(r == null));
        Assert.Equal("14", Get<UILabel>("ButtonGroupBio/CoolDown").text);
        var wart = GameObject.FindWithTag("Weed");
        Do("wait 14.5");
        Assert.True(Printed("sound", "sfx46"));
        Face(wart);
        Do("button BioClaw", "wait 0.5");
        Commands.Tap(wart);
        Do("wait 1");
        Assert.True(wart == null && MASTERSCRIPT.laserActive); // the claw stays ready for another kind
        Do("button ExitClaw", "wait 1");
        Assert.False(MASTERSCRIPT.laserActive || Get<MASTERSCRIPT>("Master").HUD_Circle.activeSelf || Get<UILabel>("ButtonGroupBio/CoolDown").enabled);
        NoErrors();
    }

    [Fact] // J25 (tap and injection; the claw is in the bio-claw test)
    public void WartPopsForOneToThreeAndInjectionRewritesWarts()
    {
        Play("Lv11");
        var wart = Get<CreepDNA>("SpawnPos2/Wart(Clone)");
        Do("tap SpawnPos2/Wart(Clone)", "wait 0.1");
        Assert.Matches(@"^\+[123]$", wart.myText.text);
        Do("wait 2");
        Assert.True(wart == null);
        Assert.Single(GameObject.Find("SpawnPos2").transform.Cast<Transform>()); // a new creep in its place
        Do("button Injection", "wait 0.5"); // tutorial: four shots of the front icon's virus, no cooldown
        Assert.Equal("v_lanternBlue", Get<UISprite>("CurrentVirus").spriteName);
        foreach (int p in new[] { 5, 7, 10, 12 }) Do($"tap SpawnPos{p}/Wart(Clone)", "wait 0.3");
        Do("wait 1");
        Assert.All(new[] { 5, 7, 10, 12 }, p => Assert.NotNull(GameObject.Find($"SpawnPos{p}/LanternBlue(Clone)")));
        Assert.False(MASTERSCRIPT.injectionActive || Get<UILabel>("ButtonGroupInj/CoolDown").enabled);
        NoErrors();
    }

    [Fact] // J30
    public void InjectionTurnsATappedCreepIntoTheFrontIconsVirusThenCoolsDown()
    {
        Play("Lv12");
        var lantern = GameObject.Find("SpawnPos10/LanternGreen(Clone)");
        Do("button Injection", "wait 0.5");
        Assert.Equal("v_blue", Get<UISprite>("CurrentVirus").spriteName);
        Do("tap SpawnPos10/LanternGreen(Clone)", "wait 1.5");
        Assert.True(lantern == null && GameObject.Find("SpawnPos10/Blue(Clone)") != null);
        Assert.False(MASTERSCRIPT.injectionActive);
        Assert.Equal("34", Get<UILabel>("ButtonGroupInj/CoolDown").text);
        Do("wait 35");
        Assert.False(Get<UILabel>("ButtonGroupInj/CoolDown").enabled);
        NoErrors();
    }

    [Fact] // J31
    public void AntibioticsSkipTheFrontIconWithoutAnOrbThenCoolDown()
    {
        Play("Lv19");
        var icons = Get<MASTERSCRIPT>("Master").icons; // the tray: front icon first
        string next = icons[1].spriteName;
        Do("button Antibiotics", "wait 1");
        Assert.True(Printed("sound", "sfx49") && Printed("fx", "MagicPoof"));
        Assert.Equal((next, "0/10"), (icons[0].spriteName, Get<UILabel>("OrbScore").text));
        Assert.Equal("54", Get<UILabel>("ButtonGroupAnti/CoolDown").text);
        Assert.Throws<System.ArgumentException>(() => Do("button Antibiotics")); // cooling down: the button is off
        Do("wait 1");
        Assert.Equal("53", Get<UILabel>("ButtonGroupAnti/CoolDown").text);
        Assert.Single(Session.Log, l => l.text.EndsWith("sfx49"));
        NoErrors();
    }

    [Fact] // J27
    public void TappingTheInvertoFlipsTheChargeAndBack()
    {
        Play("Lv21");
        var inverto = Get<CreepInverto>("Inverto");
        Face(inverto.gameObject);
        Do("tap Inverto", "wait 1");
        Assert.True(Globals.inverted && inverto.myGlower.activeSelf && Printed("sound", "sfx31"));
        Assert.Equal(inverto.texInvert, inverto.mainAtlas.mainTexture);
        Do("tap Inverto", "wait 1");
        Assert.False(Globals.inverted || inverto.myGlower.activeSelf);
        Assert.Equal(inverto.texNormal, inverto.mainAtlasHighlight.mainTexture);
        NoErrors();
    }

    [Fact] // J28
    public void ARolledRainbowCreepLeavesAnOrbThatAFullChargeCollects()
    {
        Play("Lv20");
        var aura = Get<FxCommander>("FxCommander").rainbowAura;
        Do("wait 14");
        for (int round = 0; round < 10 && !aura.activeSelf; round++) // from 20 s on, each respawn rolls: claw the commonest kind
        {
            var kind = Creeps().Where(g => g.tag != "Weed").GroupBy(g => g.tag).Where(k => k.Any(Seen)).OrderByDescending(k => k.Count()).First();
            Do("button BioClaw", "wait 0.5");
            Commands.Tap(kind.First(Seen));
            for (int s = 0; s < 16 && !aura.activeSelf; s++) Do("wait 1");
        }
        var rainbow = Creeps().OrderBy(g => Vector3.Distance(g.transform.position, aura.transform.position)).First();
        Assert.True(Printed("log", "ORB SUCCESS") && rainbow.tag == "Orange" && Seen(rainbow));
        string at = rainbow.transform.parent.name;
        Do($"tap {at}/Orange(Clone)", "wait 0.3", $"tap {at}/Orange(Clone)", "wait 0.5"); // all oranges go off
        var orb = GameObject.Find(at + "/RainbowOrb(Clone)");
        var score = Get<UILabel>("OrbScore");
        string before = score.text;
        Do($"hold {at}/RainbowOrb(Clone) 0.5", "wait 1"); // let go too soon: the charge drains
        Assert.Equal(before, score.text);
        Do($"hold {at}/RainbowOrb(Clone) 1.1", "wait 2");
        Assert.True(orb == null && Printed("log", "Just finished an orb"));
        Assert.Equal(int.Parse(before.Split('/')[0]) + 1 + "/14", score.text);
        NoErrors();
    }

    [Fact] // slip 3: InitPie puts the first slice's virus on the wheel's sprite (not on its object's name)
    public void TheRepairWheelIsSetOnItsFirstVirus()
    {
        Play("Lv23");
        var sprite = Get<RepairMaster>("Master").virusSprite;
        Assert.Equal(("VirusSprite", "v_lanternYellow"), (sprite.name, sprite.spriteName));
    }

    [Fact] // J26
    public void RepairWheelStoppedOnTheTargetExplodesABotForAnOrb()
    {
        Play("Lv23");
        var repair = Get<RepairMaster>("Master");
        Do("tap SpawnPos2/RepairBot(Clone)");
        Assert.All(GameObject.FindGameObjectsWithTag("RepairBot"), b => Assert.False(b.GetComponent<Collider>().enabled));
        Assert.True(repair.panel.gameObject.activeSelf);
        StopWheelOn(Get<UISprite>("Icon0").spriteName);
        Do("wait 1");
        Assert.Equal("1/4", Get<UILabel>("OrbScore").text);
        Assert.Equal("v_red_dark", Get<UISprite>("Icon0").spriteName);
        StopWheelOn("v_bomb_dark"); // the wheel spins on; stopped off the new target, the next bot fails
        Do("wait 1");
        Assert.True(Printed("fx", "DarkHit") && Printed("sound", "sfx24"));
        Assert.Equal("1/4", Get<UILabel>("OrbScore").text);
        NoErrors();
    }

    [Fact] // J32
    public void AnOrbFliesToTheCameraAndPopsTheOrbIcon()
    {
        Play("Lv23");
        Do("tap SpawnPos2/RepairBot(Clone)");
        StopWheelOn(Get<UISprite>("Icon0").spriteName);
        var orb = Get<Orb>("Orb0");
        Do("wait 0.6");
        Assert.Null(orb.transform.parent);
        Do("wait 1.5");
        Assert.Equal("ORB_RefPoint", orb.transform.parent.name);
        Assert.True(Printed("clip", "OrbIcon: OrbIconPop") && Printed("sound", "sfx53"));
        NoErrors();
    }

    [Fact] // slip 5: CreepFury.Claw clears only its own rainbow
    public void ClawingPlainFuriesLeavesAnotherCreepsRainbow()
    {
        Play("Lv24");
        var furies = GameObject.FindGameObjectsWithTag("Fury");
        GameObject.Find("SpawnPos20/Blue(Clone)").SendMessage("RainbowMe"); // as the spawner's roll does
        Do("button BioClaw", "wait 0.5", "tap SpawnPos10/Fury(Clone)", "wait 1.5");
        Assert.All(furies, f => Assert.True(f == null));
        Assert.True(Get<FxCommander>("FxCommander").rainbowAura.activeSelf);
        Assert.False(Printed("log", "removing rainbow"));
        NoErrors();
    }

    [Fact] // slip 6: CreepFury.GetPinkBombed ends its rainbow, so the spawner may roll orbs again
    public void ARainbowFuryPulledInByAPinkEndsItsRainbow()
    {
        Play("Lv21");
        var fury = GameObject.Find("SpawnPos13/Fury(Clone)");
        fury.SendMessage("RainbowMe"); // as the spawner's roll does
        Do("tap SpawnPos5/Pink(Clone)", "wait 0.3", "tap SpawnPos5/Pink(Clone)", "wait 0.3", "tap SpawnPos5/Pink(Clone)", "wait 0.5");
        Assert.Contains(fury, MASTERSCRIPT.pinkGroup);
        Do("tap SpawnPos5/Pink(Clone)", "wait 2");
        Assert.True(fury == null && Printed("log", "Just finished an orb"));
        Assert.False(Get<FxCommander>("FxCommander").rainbowAura.activeSelf);
        Assert.Null(GameObject.Find("RainbowOrb(Clone)"));
        NoErrors();
    }
}
