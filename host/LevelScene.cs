// Builds a level scene (Lv1..Lv26, ARCADE_Normal, ARCADE_Hard) from its row of the level table: master,
// sound, cameras, globe with spawn points, spawner with its virus prefabs, effects, HUD, panels, bosses.
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using static Kit;

/// <summary>
/// Builds one level scene from a Level row in a single pass. Most objects are made, have their
/// fields set by hand, and then go through Fill. The order matters because Fill only fills public
/// fields that are still empty, and some later lines read fields that Fill created.
/// </summary>
public static class LevelScene
{
    // layers the slicers cast on: 9 the nucleus surface, 12 the purples (blue creeps) of the desktop slicer, 19 taps
    const int TapLayer = 19, IgnoreRaycast = 2, SpawnPoints = 30, SurfaceLayer = 9, PurpleLayer = 12;
    /// <summary>
    /// The nucleus collider has radius 1.5, so a spawn point at this height sits 0.05 above it; the
    /// fury bullet also starts at this height above the top of the globe.
    /// </summary>
    const float Surface = 1.55f; // spawn points sit just above the nucleus (radius 1.5); the camera is 5.5 away

    /// <summary>Tray icon sprites by the game's reqVirus index; 11..18 are the inverted twins of 3..10.</summary>
    static readonly string[] Icons = { "v_lanternRed", "v_lanternBlue", "v_lanternGreen", "v_lanternYellow", "v_red", "v_green", "v_blue", "v_lola", "v_orange", "v_bomb", "v_fury" };
    /// <summary>
    /// Appends the eight entries Icons[3..10] with "_dark" added, at indexes 11..18, so index v+8
    /// is the dark twin of v; for example ReqVirus[3] is "v_lanternYellow" and ReqVirus[11] is
    /// "v_lanternYellow_dark", 19 entries in all.
    /// </summary>
    static readonly string[] ReqVirus = Icons.Concat(Icons.Skip(3).Select(n => n + "_dark")).ToArray();
    /// <summary>
    /// Eight colours handed to MASTERSCRIPT as checkerColor; BuildBoss colours its four health bars
    /// with entries 1..4.
    /// </summary>
    static readonly Color[] Colors = { Color.yellow, Color.red, Color.green, Color.blue, new Color(1, 0.4f, 0.8f), new Color(1, 0.5f, 0), new Color(0.5f, 0.3f, 0.6f), new Color(1, 0.2f, 0.1f) };

    /// <summary>
    /// Master and timer are given their references near the end, once every object they point to
    /// exists, and Globals is filled in last.
    /// </summary>
    public static void Build(Level lv)
    {
        // Any non-empty Boss counts as a boss fight, but only "1", "2" and "34" create bosses
        // below; Levels gives these to Lv10, Lv25 and Lv26.
        bool bossFight = lv.Boss != "";

        // cameras: the main camera orbits the nucleus on CamRoot, out along CamRoot's forward and looking
        // back, so CameraTrackFury (CamRoot's forward to a fury) brings it over that fury; it starts at -z
        var camRoot = Obj("CamRoot");
        // A 180° turn about y makes CamRoot's forward point along -z, so the camera at local z 5.5
        // lands at world (0, 0, -5.5).
        camRoot.transform.rotation = Quaternion.Euler(0, 180, 0);
        var camObj = Obj("MainCamera", camRoot, new Vector3(0, 0, 5.5f));
        // Turned back by 180° inside CamRoot, the camera's forward points at the origin, where the
        // nucleus sits.
        camObj.transform.localRotation = Quaternion.Euler(0, 180, 0);
        camObj.tag = "MainCamera";
        var cam = camObj.Add<Camera>();
        camObj.Clips("CameraIntro", "CameraShake", "CameraShakeLong");
        // Lies 2 units in front of the camera, toward the nucleus, and 1.3 up; it moves with the
        // camera as CamRoot turns.
        Obj("ORB_RefPoint", camObj, new Vector3(0, 1.3f, 2));
        var rainbowPt = Obj("Rainbow_RefPoint", camObj, new Vector3(0, 0.9f, 2));
        Make<ParticleSystem>("MagicPoof", rainbowPt);
        // Parented to CamRoot, so the particle and background cameras turn with the orbit together
        // with the main camera.
        var particleCam = Make<Camera>("ParticleCam", camRoot);
        particleCam.gameObject.Clips("ParticleCamIntro");
        var bgCam = Make<Camera>("BgCam", camRoot);
        // The same background renderer and camera are passed to Inverto when the level has the
        // inverto switch.
        var background = Make<Renderer>("Background", bgCam.gameObject);

        // the globe the player turns: nucleus (pureRoot) and the spawn points on its surface
        var globe = Obj("Globe");
        globe.Clips("GlobeShake");
        // Touch, mouse and keyboard input components are all added to the one globe object.
        globe.Add<CameraControla>().barrier = Obj("Barrier", globe).transform;
        globe.Add<RotateViaTouch>().centerObj = globe;
        globe.Add<RotateViaMouse>();
        globe.Add<KeyboardNucleus>();
        Make<ParticleSystem>("ElectricGood", globe);
        Make<ParticleSystem>("ElectricBad", globe);
        var pure = Obj("pureRoot", globe);
        (pure.tag, pure.layer) = ("Nucleus", SurfaceLayer);
        // Layer 9 with a 1.5 sphere collider gives the slicers the nucleus surface to cast
        // against.
        pure.Add<Renderer>();
        pure.Add<SphereCollider>().radius = 1.5f;
        var pureAnim = pure.Clips("NucleusMovement");
        // A 2 s clip played once, firing HideTheHUD at 0.2 s and MassiveBoom at 2 s; this
        // Animation is later handed to the timer as ts.pureRoot.
        pureAnim.AddClip("NucleusEnding", 2, WrapMode.Once, (0.2f, "HideTheHUD"), (2f, "MassiveBoom"));
        var nucleus = pure.Add<NucleusCode>();
        nucleus.sunBurst = Make<Renderer>("SunBurst", pure).gameObject;
        // The sun burst is created hidden.
        nucleus.sunBurst.SetActive(false);
        // Spreads 30 spawn points over the sphere in a spiral, evenly in height.
        for (int i = 0; i < SpawnPoints; i++)
        {
            // y steps by 2/30 from 0.967 (i = 0) to -0.967 (i = 29), r is the radius of the circle
            // at that height, and phi grows by a fixed angle per point; for example i = 0 gives y
            // ≈ 0.967, r ≈ 0.256, phi = 0.
            float y = 1 - (i + 0.5f) * 2 / SpawnPoints, r = MathF.Sqrt(1 - y * y), phi = i * 2.39996f;
            // n is a unit vector because r² + y² = 1; with i = 0 it is about (0.256, 0.967, 0).
            var n = new Vector3(MathF.Cos(phi) * r, y, MathF.Sin(phi) * r);
            var p = Obj("SpawnPos" + i, globe, n * Surface);
            // Tilts local up onto n by the angle between them, about the axis up × n, so each
            // point's up axis is the outward normal; |y| never reaches 1, so that axis is never
            // zero.
            p.transform.localRotation = Quaternion.AngleAxis(MathF.Acos(n.y) * Mathf.Rad2Deg, Vector3.Cross(Vector3.up, n));
            p.tag = "SpawnPos";
            p.Add<NucleusAura_v2>();
        }

        // effects, parked away from the globe
        var fxObj = Obj("FxCommander", null, new Vector3(0, -100, 0));
        // fx.nucleus is the globe, the transform the player turns, not pureRoot.
        var fx = fxObj.Add<FxCommander>();
        fx.nucleus = globe.transform;
        fx.redLaserX = Obj("RedLaserX", fxObj).transform;
        fx.redLaserX.gameObject.Clips("RedLaser");
        fx.splashRing = Make<Animator>("SplashRing", fxObj).transform;
        // a red sphere reaches the nearest spawn points and each red it selects casts one in turn; the blue
        // ball stays on the tapped blue alone, so it reaches the whole ring of spawn points around it
        fx.redComboSphere = ComboSphere<RedKillBox>("RedComboSphere", fxObj, true, 0.9f);
        fx.redComboSphere2 = ComboSphere<RedKillBox>("RedComboSphere2", fxObj, true, 0.9f);
        fx.blueComboSphere = ComboSphere<BlueKillBox>("BlueComboSphere", fxObj, false, 1.25f);
        fx.injectionVortex = Make<ParticleSystem>("InjectionVortex", fxObj);
        fx.darkHits = Particles("DarkHit", fxObj, 4);
        // Each dark hit has its own AudioSource with the DarkHit clip, so the four can sound at
        // the same time.
        foreach (var d in fx.darkHits) d.Add<AudioSource>().clip = Sound("DarkHit");
        fx.clawParticle = Particles("ClawParticle", fxObj, 4);
        fx.endingParticle = Make<ParticleSystem>("EndingParticle", fxObj);
        fx.softStars = Particles("SoftStar", fxObj, 5);
        // Each soft star gets its own Bubbles particle child.
        foreach (var s in fx.softStars) Make<ParticleSystem>("Bubbles", s.gameObject);
        fx.blueStars = Particles("BlueStar", fxObj, 4);
        fx.rainbowAura = Make<ParticleSystem>("RainbowAura", fxObj).gameObject;
        fx.rainbowAura.SetActive(false);
        // Twelve orbs, each pointing back at FxCommander and then filled.
        fx.newOrbCode = Enumerable.Range(0, 12).Select(i =>
        {
            var o = Make<Orb>("Orb" + i, fxObj);
            o.theFXguy = fxObj.transform;
            return Fill(o);
        }).ToArray();
        // newOrbXform holds the same twelve orbs in the same order, so index i in either array is
        // the same orb.
        fx.newOrbXform = fx.newOrbCode.Select(o => o.transform).ToArray();
        // Six claws, parked 1000 units up until they are used.
        fx.claw = Enumerable.Range(0, 6).Select(i =>
        {
            var c = Make<Claw>("Claw" + i, fxObj);
            c.transform.position = new Vector3(0, 1000, 0);
            c.gameObject.Clips("ClawLunge");
            c.nucleus = globe.transform;
            // myClaw is read after Fill, so an empty engine-typed field has already become a child
            // by then.
            Fill(c).myClaw.gameObject.Clips("ClawIdle");
            return c;
        }).ToArray();
        var bulletRoot = Obj("FuryBulletRoot");
        var bullet = Make<FuryBullet>("FuryBullet", bulletRoot);
        // The bullet starts on the nucleus surface, directly above the root's centre.
        bullet.transform.localPosition = new Vector3(0, Surface, 0);
        // On layer 2 (Ignore Raycast), so taps and slicer casts pass through the bullet.
        bullet.gameObject.layer = IgnoreRaycast;
        var bulletCol = bullet.Add<SphereCollider>();
        bulletCol.isTrigger = true;
        bulletCol.radius = 0.35f;
        // The trigger starts off; the kinematic Rigidbody added next lets the engine report its
        // trigger contacts while it is moved by code.
        bulletCol.enabled = false;
        bullet.Add<Rigidbody>().isKinematic = true;
        bullet.Add<Renderer>();
        bullet.Add<AudioSource>().clip = Sound("FuryBullet");
        bullet.gameObject.Clips("BulletFly");
        Fill(bullet);

        // spawner and its virus prefabs (index table of SpawnerFullNucleus_v2)
        var spawner = Make<SpawnerFullNucleus_v2>("Spawner");
        // Each flag is true when its letter appears in Kinds, and the letters are case-sensitive;
        // Lv3's "wbgyR" turns on warts, the three lanterns and red, and nothing else.
        spawner.warts = lv.Has('w'); spawner.lanternBlue = lv.Has('b'); spawner.lanternGreen = lv.Has('g'); spawner.lanternYellow = lv.Has('y');
        spawner.red = lv.Has('R'); spawner.green = lv.Has('G'); spawner.blue = lv.Has('B'); spawner.pink = lv.Has('P');
        spawner.orange = lv.Has('O'); spawner.bomb = lv.Has('X'); spawner.fury = lv.Has('F');
        spawner.orb = lv.Has('o'); spawner.repairBot = lv.Has('r'); spawner.inverto = lv.Has('i');
        spawner.runTutorial = lv.Tutorial;
        // The spawner indexes these prefabs by position, so the order returned by Prefabs must
        // stay as its summary lists.
        spawner.virusType = Prefabs();
        // Only levels whose Kinds contain 'i' (Lv21..Lv24) get the inverto switch.
        if (spawner.inverto) Inverto(spawner.gameObject, background, bgCam);

        // master: Globals, MASTERSCRIPT, TimerSystem (and RepairMaster) on one object
        var master = Obj("Master");
        var globals = master.Add<Globals>();
        var ms = master.Add<MASTERSCRIPT>();
        var ts = master.Add<TimerSystem>();
        master.Add<AudioSource>();
        // RepairMaster exists only when the level has repair bots ('r', Lv23 and Lv24); otherwise
        // repair stays null and the repair panel below is skipped.
        var repair = spawner.repairBot ? master.Add<RepairMaster>() : null;

        var sound = Obj("Sound");
        sound.Add<AudioSource>();
        var sm = sound.Add<SoundMaster>();
        sm.whichTrack = lv.Track;
        sm.audioArray = Sounds("sfx", 60);
        sm.sfx = Make<AudioSource>("SFX", sound);
        sm.audio1 = Make<AudioSource>("Audio1", sound);
        sm.theBgmusic = Make<AudioSource>("BGM", sound);
        sm.theBgmusic.loop = true; // the background music loops
        // IntroBeat's clips last as long as the code counts on (IntroMusic waits out each intro, a countdown
        // fills the last 30 s), so Pause and the boss track find them still playing
        foreach (var (clip, length) in new (string, float)[] { ("intro1", 8), ("intro2", 23.96f), ("intro3", 17.94f), ("intro4", 24), ("intro5", 30.3f), ("intro6", 15.97f), ("boss2Intro", 8), ("boss3Intro", 16) }
            .Concat(Enumerable.Range(1, 6).Select(i => ("countdownclip" + i, 30f))).Concat(Enumerable.Range(1, 3).Select(i => ("bossCount" + i, 30f))))
            typeof(SoundMaster).GetField(clip).SetValue(sm, Sound(clip, length));
        sm.IntroBeat = Make<AudioSource>("IntroBeat", sound);
        sm.blueLaser = Make<AudioSource>("BlueLaser", sound);
        sm.blueLaser.clip = Sound("blueLaser");
        Fill(sm);

        // NGUI: the UICamera is the grandparent of the HUD panel; the root sits far from the globe
        var uiCam = Obj("UICamera", Obj("UI Root", null, new Vector3(0, -1000, 0)));
        uiCam.Add<UICamera>();
        var ui = Obj("Anchor", uiCam);
        var hudPanel = W<UIPanel>("HUDPanel", ui, "HUDEntry");
        var hud = Obj("HUD", hudPanel.gameObject);
        var top = Obj("AnchorTOP", hud);
        // Instruction returns null for non-tutorial levels; the label then gets an empty text and
        // is deactivated, so only tutorial levels show it.
        Label("Instructions", top, Levels.Instruction(lv.Tutorial) ?? "").gameObject.SetActive(Levels.Instruction(lv.Tutorial) != null);
        // The HURRY! label starts disabled.
        Label("Warning", top, "HURRY!").enabled = false;
        // Clips returns the Animation it adds, whose gameObject here is Timer, so the timer text
        // is a child of the animated Timer object.
        ts.timerText = Label("TimerText", Obj("Timer", top).Clips("TimerPop").gameObject);
        ts.theProgressBar = Sprite("ProgressBar", top);
        ts.timerProgressionBar = Obj("ProgressionBar", top).Clips("NGUI ProgressionANIM").gameObject;
        ts.orbScore = Label("OrbScore", Obj("OrbIcon", top).Clips("OrbIconPop").gameObject);
        ts.bonusTimeUI = W<UILabel>("BonusTime", top, "BonusTimePop");
        var tray = Obj("Tray", top);
        // Five tray slots: 0..3 in a row at x = 0, 70, 140 and 210, and slot 4 at (210, 80), above
        // the last one.
        ms.trays = Enumerable.Range(0, 5).Select(i => Obj("Tray" + i, tray, i < 4 ? new Vector3(i * 70, 0, 0) : new Vector3(210, 80, 0)).transform).ToArray();
        // The icons are children of Tray, not of the slots, so the next line copies each slot's
        // local position onto its icon.
        ms.icons = ms.trays.Select((t, i) => W<UISprite>("Icon" + i, tray, "TrayIconClear", "TrayIconGrow")).ToArray();
        for (int i = 0; i < 5; i++) ms.icons[i].transform.localPosition = ms.trays[i].localPosition;
        // The fifth icon starts hidden.
        ms.icons[4].enabled = false;
        ms.checkers = Enumerable.Range(0, 4).Select(i => W<UISprite>("Checker" + i, top, "CheckMarker", "CheckMarkerClear")).ToArray();
        ms.screenSplash = W<UISprite>("ScreenSplash", hud, "Splash");
        Button("Pause", hud, ms.PauseIt);
        var abilities = Obj("Abilities", hud);
        (Collider, UIButton, UIButton) Ability(string name, string group, float x, EventDelegate.Callback click)
        {
            // Each ability is a button shifted along x, with a ButtonGroup child holding a
            // cooldown label and a dark icon (both disabled) and a helper sprite.
            var b = Button(name, abilities, click);
            b.transform.localPosition = new Vector3(x, 0, 0);
            var g = Obj("ButtonGroup" + group, b.gameObject);
            Label("CoolDown", g).enabled = false;
            Sprite("IconDark", g).enabled = false;
            Sprite("helper", g);
            // Returns the BoxCollider added to the button, the button itself, and a second
            // UIButton on its group.
            return (b.Add<BoxCollider>(), b, g.Add<UIButton>());
        }
        // Bio-Claw, Injection and Antibiotics sit at x = -120, 0 and 120.
        var bio = Ability("BioClaw", "Bio", -120, ms._BioLaser);
        var inj = Ability("Injection", "Inj", 0, ms._Injection);
        var anti = Ability("Antibiotics", "Anti", 120, ms.Antibiotics);
        (ms.button_biolaser, ms.button_injection, ms.button_biotics) = (bio.Item1, inj.Item1, anti.Item1);
        // Six entries in pairs, each ability's button followed by its group's button, in the order
        // bio, injection, antibiotics.
        ms.abilityButton = new[] { bio.Item2, bio.Item3, inj.Item2, inj.Item3, anti.Item2, anti.Item3 };
        ms.comboRoot = Obj("ComboRoot", hud);
        ms.comboLabel = Label("ComboLabel", ms.comboRoot);
        // The combo root and the combo description are created inactive.
        ms.comboRoot.SetActive(false);
        ms.comboDescription = Obj("ComboDescription", hud);
        ms.comboDescriptionLabel = Label("ComboDescriptionLabel", ms.comboDescription);
        ms.comboDescription.SetActive(false);

        // aiming overlays of the bio-claw and the injection (outside HUD, which hides while aiming)
        ms.HUD_Circle = W<UIWidget>("HUD_Circle", ui, "Hud_Circles").gameObject;
        ms.Circle1 = Obj("Circle1", ms.HUD_Circle).transform;
        Button("ExitClaw", ms.HUD_Circle, ms.ExitBioBullet);
        ms.HUD_Circle.SetActive(false);
        ms.HUD_Injection = W<UIWidget>("HUD_Injection", ui, "Hud_Circles").gameObject;
        Sprite("CurrentVirus", ms.HUD_Injection);
        ms.injectionCircle2 = Obj("Circle2", ms.HUD_Injection).transform;
        Button("ExitInjection", ms.HUD_Injection, ms.ExitInjection);
        ms.HUD_Injection.SetActive(false);
        // CamFade is a sprite directly under Anchor.
        ms.camFadePanel = Sprite("CamFade", ui);
        var lvlUp = W<UIWidget>("LvlUpPanel", ui, "LvlUpPop");
        ts.lvlUpPanel = lvlUp;
        ts.lvlUpLabel = Label("LvlUpLabel", lvlUp.gameObject);
        // The level-up panel starts inactive.
        lvlUp.gameObject.SetActive(false);

        // objectives and Dr Rylus: his intro clip plays by itself and ends by starting his lines
        var objectives = W<UIPanel>("Objectives", ui, "ObjectivesFade");
        ms.objectives = objectives;
        // Three objective lines and three star-requirement lines.
        ts.ObjectiveDisplay = Labels("Objective", objectives.gameObject, 3);
        ts.starReqText = Labels("StarReq", objectives.gameObject, 3);
        ts.rylusIntroQuote = Label("RylusIntroQuote", objectives.gameObject);
        ts.drRylus = Obj("DrRylus", objectives.gameObject);
        // CodeDelegate receives the timer, so the clip's event at 1 s (RylusIntroText) has a
        // TimerSystem to reach.
        ts.drRylus.Add<CodeDelegate>().timer = ts;
        ts.drRylus.Add<Animation>().AddClip("RylusIntro", 1, WrapMode.Once, (1f, "RylusIntroText"));
        // Starts playing during the build.
        ts.drRylus.animation.Play("RylusIntro");

        var pause = W<UIPanel>("PausePanel", ui, "PauseAnimation");
        ms.thePAUSE = pause;
        // Six pause texts.
        ts.pauseTexts = Labels("PauseText", pause.gameObject, 6);
        Button("Resume", pause.gameObject, ms.ResumeIt);
        Button("PauseMainMenu", pause.gameObject, ts.MainMenu);
        Button("PauseReplay", pause.gameObject, ts.Replay);
        sm.pauseSoundIcon = Make<UIToggle>("PauseSound", pause.gameObject);
        // Every change of the sound toggle calls SoundMaster.ToggleBGM.
        sm.pauseSoundIcon.onChange.Add(new EventDelegate(sm.ToggleBGM));
        // The pause panel starts inactive.
        pause.gameObject.SetActive(false);

        var win = Panel("WinPanel", ui);
        // The win panel starts with its component disabled.
        win.enabled = false;
        ts.WinPanel = win;
        // The win panel gets six clips that cover quick win, win, lose, boss lose and two Rylus
        // entrances.
        ts.WinPanelANIM = win.gameObject.Clips("WinPanel_QuickANIM", "WinPanel_ANIM", "WinPanel_LoseANIM", "WinPanel_LoseANIM_Boss", "WinPanel_RylusComesIn", "WinPanel_RylusComesInV2");
        var winp = Obj("Panel", Obj("WIN_PANEL", win.gameObject));
        ts.ClearText = Label("ClearText", winp);
        ts.timeLeftText = Label("TimeLeft", winp);
        ts.rylusSpeechBubble = Label("RylusSpeech", winp);
        ts.Stars = Enumerable.Range(0, 3).Select(i => W<UISprite>("Star" + i, winp, "StarPop")).ToArray();
        Label("RemainOrbsTEXT", Obj("Final SCORE", winp));
        // Builds one "BUTTON - <slot>" object per result button, with a background sprite named
        // <slot>Button and a button wired to that timer method.
        foreach (var (slot, click) in new (string, EventDelegate.Callback)[] { ("MainMenu", ts.MainMenu), ("Replay", ts.Replay), ("NextLevel", ts.NextLevel) })
        {
            var s = Obj("BUTTON - " + slot, winp);
            Sprite("Background", s, slot + "Button");
            Button("Win" + slot, s, click);
        }
        ts.BGDARK = W<UISprite>("BGDark", ui, "FadeOut");
        // The dark backdrop starts disabled.
        ts.BGDARK.enabled = false;

        var arcade = W<UIPanel>("ArcadeWinPanel", ui, "ArcadeWinPanel_ANIM", "WinPanel_RylusComesIn");
        // The arcade results panel also starts disabled.
        arcade.enabled = false;
        ts.ArcadeWinPanelANIM = arcade;
        (ts.arcadeScoreFinal, ts.arcadeScoreBEST, ts.rylusArcadeQuote, ts.arcadeClearText) =
            (Label("ArcadeScore", arcade.gameObject), Label("ArcadeBest", arcade.gameObject), Label("ArcadeQuote", arcade.gameObject), Label("ArcadeClearText", arcade.gameObject));
        ts.arcadeStars = Enumerable.Range(0, 3).Select(i => W<UISprite>("ArcadeStar" + i, arcade.gameObject, "StarPop")).ToArray();
        // Three arcade requirement labels.
        ts.arcadeReqLabel = Labels("ArcadeReq", arcade.gameObject, 3);
        // the arcade results swap the two targets (HackNextLevelButton), so the wiring is crossed to match
        Button("ArcadeReplay", arcade.gameObject, ts.MainMenu);
        Button("ArcadeMainMenu", arcade.gameObject, ts.Replay);

        if (repair != null)
        {
            var panel = W<UIPanel>("RepairPanel", ui, "RepairPanelINTRO");
            repair.panel = panel;
            repair.circleSprite = Sprite("Circle", panel.gameObject);
            repair.virusSprite = Sprite("VirusSprite", panel.gameObject);
            int[] slice = { 3, 4, 5, 8, 6, 7, 9, 10 }; // the virus each slice stands for (RepairMaster.WhatVirusIsThis)
            // Eight pie sprites, in the same order as slice.
            repair.pie = slice.Select((v, i) => Sprite("Pie" + i, panel.gameObject)).ToArray();
            repair.virus = slice.Select(v => ReqVirus[v]).ToArray();
            // darkVirus[i] is the twin at index slice[i] + 8: slice 3 gives ReqVirus[11], and
            // slice 10 gives ReqVirus[18], the last entry.
            repair.darkVirus = slice.Select(v => ReqVirus[v + 8]).ToArray();
            // StopWheel calls RepairMaster.D_SpinPie.
            Button("StopWheel", panel.gameObject, repair.D_SpinPie);
            repair.repairBarrier = Obj("RepairBarrier", ui);
            repair.repairBarrier.SetActive(false);
            // The repair barrier and the repair panel start inactive.
            panel.gameObject.SetActive(false);
        }

        if (bossFight)
        {
            // The white fade and the look-at gizmo are made once and shared by both bosses of
            // "34".
            var fade = Sprite("WhiteFade", ui);
            fade.gameObject.SetActive(false);
            var gizmo = Obj("LookAtGizmo").transform;
            Boss1 Boss(boss which, Vector3 rootAt, int[] slots) => BuildBoss(which, rootAt, slots, ui, nucleus, fade, gizmo);
            // Boss1 shows the icons at indexes 3, 4, 5 and 8 (yellow lantern, red, green, orange);
            // Boss 2 shows 6, 7, 9 and 10 (blue, lola, bomb, fury).
            if (lv.Boss == "1") ms.daBoss = Boss(boss.boss1, Vector3.zero, new[] { 3, 4, 5, 8 });
            // On Lv25 only daSecondBoss is set, and daBoss stays unset.
            if (lv.Boss == "2") ms.daSecondBoss = Boss(boss.boss2, Vector3.zero, new[] { 6, 7, 9, 10 });
            if (lv.Boss == "34")
            {
                // Boss3 and Boss4 have their roots at x = -3 and x = -4, with their heads 2.5 up
                // and no entrance offset.
                ms.daBoss = Boss(boss.boss3, new Vector3(-3, 0, 0), new[] { 3, 4, 5, 8 });
                ms.daSecondBoss = Boss(boss.boss4, new Vector3(-4, 0, 0), new[] { 6, 7, 9, 10 });
                var panels = Make<FinalBoss_PanelManager>("FinalBossPanels", ui);
                // bgs[0] is a direct child of its boss's panel, so its parent carries the UIPanel
                // that Panel made for that boss.
                panels.firstBossPanel = ms.daBoss.bgs[0].transform.parent.GetComponent<UIPanel>();
                panels.secondBossPanel = ms.daSecondBoss.bgs[0].transform.parent.GetComponent<UIPanel>();
            }
        }

        // On the desktop the keyboard slicer is used, otherwise the tap slicer; the variable is
        // typed only as MonoBehaviour.
        var slicer = Scenes.Desktop ? (MonoBehaviour)Obj("Slicer").Add<TapKillSlicerKeyboard>() : Obj("Slicer").Add<TapKillSlicer>();
        // PureRoot is set by name so one line serves both slicer classes; this must happen before
        // Fill, so that Fill finds the field already set and leaves it alone.
        slicer.GetType().GetField("PureRoot").SetValue(slicer, pure);
        // Fill has to run before the desktop branch below, which uses objects Fill creates: the
        // blue ring, the slicer and the light.
        Fill(slicer);
        if (slicer is TapKillSlicerKeyboard k)
        {
            // the desktop slicer arms its purple ring and green light (nothing else sets them); both start hidden, the light off
            (k.startPurple, k.startGreen) = (true, true);
            k.blueRingInGame.SetActive(false);
            k.theSlicer.SetActive(false);
            // The yellow light, a child that Fill created, starts with intensity 0.
            k.yellowLight.intensity = 0;
        }
        Make<UnityAnalyticsIntegration>("Analytics");

        (globals.theMaster, globals.theFxCommander, globals.theSoundMaster, globals.theSpawner, globals.theTimer) = (ms, fx, sm, spawner, ts);
        (globals.m_bossFight, globals.isArcadeMode) = (bossFight, lv.Arcade);

        ms.director = spawner; ms.theTimer = ts; ms.pureRoot = pure; ms.globe = globe; ms.mainCamera = cam; ms.ParticleCam = particleCam;
        ms.camRoot = camRoot.transform; ms.theHUD = hudPanel; ms.rainbowPt = rainbowPt.transform; ms.guideBall = Obj("GuideBall").transform;
        ms.furyBulletRoot = bulletRoot.transform; ms.furyBullet = bullet;
        ms.camFarClip = 100;
        // All three pitch fields point to one array, so a change made through any of them shows in
        // all three.
        ms.lanternPitch = ms.lanternPitch2 = ms.lanternPitch3 = new[] { 1f, 1.12f, 1.25f, 1.4f };
        ms.bombMaterial = Mat("BombMat"); ms.lineMaterial = Mat("LineMat");
        // These are the static arrays themselves, shared by every level built in the process.
        ms.checkerColor = Colors; ms.reqVirus = ReqVirus;
        // The injection tutorial flag is true only for Lv11.
        ms.showAbility = lv.Ability; ms.injectionTutorial = lv.Tutorial == tutorial.injection;

        ts.bossFight = bossFight; ts.arcadeMode = lv.Arcade;
        ts.starReq = new int[3];
        // Splits the time limit, so Lv5's 105 s gives 1 min 45 s and Lv26's 240 s gives 4 min 0 s.
        ts.minutes = lv.Seconds / 60; ts.seconds = lv.Seconds % 60; ts.reqOrbs = lv.Orbs; ts.introQuote = lv.Intro;
        // ts.pureRoot receives the nucleus Animation that holds NucleusEnding, not the pureRoot
        // object.
        ts.pureRoot = pureAnim; ts.HUDPanel = hudPanel; ts.theMaster = master; ts.SoundMaster = sound;
        (ts.fullHealth, ts.halfHealth, ts.lowHealth) = (Color.green, Color.yellow, Color.red);
        // The timer is filled last, after all its fields have been set by hand.
        Fill(ts);
    }

    /// <summary>The virus prefabs in the spawner's index order: 0 warts, 1-3 lanterns, 4 red, 5 green,
    /// 6 blue, 7 pink, 8 orange, 9 bomb, 10 fury, 11 rainbow orb, 12 repair bot.</summary>
    static GameObject[] Prefabs()
    {
        // Warts stay on layer 0, so casts on the tap layer 19 never hit them.
        var wart = Creep<CreepDNA>("Wart", "Weed", 0.15f, 1.3f, 0, "TextPop");
        var dna = wart.GetComponent<CreepDNA>();
        dna.myRenderer.sharedMaterials = new[] { Mat("Wart"), Mat("WartSpots") };
        dna.weedColor = new[] { Color.white, Color.green, Color.yellow, Color.red };
        // Growth2 is the clip Creep adds first.
        wart.animation["Growth2"].enabled = true; // the wart's default clip plays by itself on spawn
        GameObject Lantern(int type, string colour)
        {
            var g = Creep<CreepLantern>("Lantern" + colour, "Lantern" + colour, 0.14f, 1.4f, TapLayer, "idleLantern");
            // The lantern types 1..3 match their spawner indexes 1..3.
            g.GetComponent<CreepLantern>().lanternType = type;
            return g;
        }
        var red = Creep<CreepREDv2>("Red", "RedVirus", 0.13f, 1.5f, TapLayer, "idleRed");
        Make<Animator>("RedSplash", red);
        // On the desktop blues go on layer 12, which the keyboard slicer casts on; elsewhere they
        // use the tap layer.
        var blue = Creep<CreepPurple>("Blue", "BlueVirus", 0.17f, 1.2f, Scenes.Desktop ? PurpleLayer : TapLayer, "idleBlue");
        blue.GetComponent<CreepPurple>().mat = new[] { Mat("Blue"), Mat("BlueLit") };
        // As a Creep4Eyes, Pink is the only creep with a CapsuleCollider.
        var pink = Creep<Creep4Eyes>("Pink", "Pink", 0.19f, 1f, TapLayer, "Idle");
        var eyes = pink.GetComponent<Creep4Eyes>();
        eyes.myHead = Enumerable.Range(0, 4).Select(i => Obj("Head" + i, pink).transform).ToArray();
        // Eight collider sizes.
        eyes.colliderSize = new[] { 0, 0.2f, 0.4f, 0.6f, 2, 2.4f, 2.8f, 3.2f };
        // Fill skips Collider fields, so myCollider is assigned here from the capsule that Creep
        // added.
        eyes.myCollider = pink.GetComponent<CapsuleCollider>();
        // myWarp was created by the Fill call inside Creep, so it exists when the Animator is
        // added.
        eyes.myWarp.Add<Animator>();
        var orange = Creep<CreepQuadro>("Orange", "Orange", 1, 0.7f, TapLayer, "Idle");
        // This replaces Creep's uniform scale of 1 with a shape flattened in y.
        orange.transform.localScale = new Vector3(0.29f, 0.2f, 0.29f);
        orange.GetComponent<CreepQuadro>().heads = Enumerable.Range(0, 4).Select(i => Obj("Head" + i, orange).Clips("QuadroScaleUp", "QuadroScaleDown").transform).ToArray();
        var bomb = Creep<CreepBomb>("Bomb", "Bomb", 0.14f, 1.4f, TapLayer, "idleBomb", "dieBomb2");
        // The bomb's force field, which Fill created, starts inactive.
        bomb.GetComponent<CreepBomb>().forceField.SetActive(false);
        // The rainbow orb is built without Creep, so it has no Growth2 clip and no layer is set
        // here.
        var orb = Prefab("RainbowOrb");
        orb.tag = "RainbowOrb";
        orb.Add<SphereCollider>().radius = 0.2f;
        var ro = orb.Add<RainbowOrb>();
        ro.myQuadMat = Make<Renderer>("Quad", orb);
        ro.myQuad = ro.myQuadMat.transform;
        ro.myOrb = Make<Animator>("Orb", orb).transform;
        ro.laserAnim = Obj("Laser", orb).Clips("BlueLaser");
        Fill(ro);
        // The order here is the spawner index order: wart 0, lanterns 1..3, red 4, green 5 and so
        // on through repair bot 12; green is built inline on layer 0, and fury has scale 0.2,
        // collider radius 0.17, and the clips Idle and Shoot.
        return new[] { wart, Lantern(1, "Blue"), Lantern(2, "Green"), Lantern(3, "Yellow"), red,
            Creep<CreepGreen>("Green", "Green", 0.17f, 1.2f, 0, "idleGreen"), blue, pink, orange, bomb,
            Creep<CreepFury>("Fury", "Fury", 0.2f, 0.17f, TapLayer, "Idle", "Shoot"), orb,
            Creep<RepairBot>("RepairBot", "RepairBot", 0.15f, 1.3f, TapLayer) };
    }

    /// <summary>A creep prefab: its class, its own tag, the layer taps use (green and warts are picked by
    /// the mouse instead), a collider, and an Animation whose Growth2 ends with PlayIdle.</summary>
    static GameObject Creep<T>(string name, string tag, float scale, float radius, int layer, params string[] clips) where T : MonoBehaviour
    {
        var g = Prefab(name);
        (g.tag, g.layer, g.transform.localScale) = (tag, layer, Vector3.one * scale);
        // A 0.3 s clip played once that fires PlayIdle at its end.
        g.Add<Animation>().AddClip("Growth2", 0.3f, WrapMode.Once, (0.3f, "PlayIdle"));
        g.Clips(clips);
        // The collider radius is in local units and is multiplied by the scale, so red's 1.5 at
        // scale 0.13 spans about 0.195.
        if (typeof(T) == typeof(Creep4Eyes)) g.Add<CapsuleCollider>().radius = radius;
        else g.Add<SphereCollider>().radius = radius;
        // The creep component is added after the collider, and Fill creates no colliders, so any
        // collider field stays empty unless it is set afterwards.
        Fill(g.Add<T>());
        return g;
    }

    /// <summary>The inverto switch: the spawner's child "Inverto", moved onto the last spawn point in play.</summary>
    static void Inverto(GameObject spawner, Renderer background, Camera bgCam)
    {
        var g = Obj("Inverto", spawner);
        (g.tag, g.layer, g.transform.localScale) = ("Inverto", TapLayer, Vector3.one * 0.14f);
        // A radius of 1.5 at scale 0.14 spans about 0.21.
        g.Add<SphereCollider>().radius = 1.5f;
        // Uses the same Growth2 clip as the creeps.
        g.Add<Animation>().AddClip("Growth2", 0.3f, WrapMode.Once, (0.3f, "PlayIdle"));
        var c = g.Add<CreepInverto>();
        (c.bg, c.bgcam) = (background, bgCam);
        // The glower is created by Fill and then hidden.
        Fill(c).myGlower.SetActive(false);
    }

    /// <summary>A boss: a turning root, the head (Boss1) with Pivot0/1, four tail bodies (the hit points),
    /// six meshes, ten rays, a mouth, its entrance path, and a panel with its four health bars.</summary>
    static Boss1 BuildBoss(boss which, Vector3 rootAt, int[] slots, GameObject ui, NucleusCode nucleus, UISprite fade, Transform gizmo)
    {
        string name = which.ToString();
        // Only Boss1 and Boss2 start their heads offset at (0, 5, 6) from their root, while Boss3
        // and Boss4 start at (0, 2.5, 0).
        bool entrance = which == boss.boss1 || which == boss.boss2;
        var head = Obj(name, Obj(name + "Root", null, rootAt), entrance ? new Vector3(0, 5, 6) : new Vector3(0, 2.5f, 0));
        // Boss1 and Boss3 are tagged Boss1Head, and the others Boss2Head.
        head.tag = which == boss.boss1 || which == boss.boss3 ? "Boss1Head" : "Boss2Head";
        head.Add<AudioSource>();
        var b = head.Add<Boss1>();
        b.whichBoss = which;
        b.speed = 12; // a tail of 10 pivots with a body every 2nd
        Obj("Pivot0", head);
        Obj("Pivot1", head, new Vector3(0, 0, -0.1f));
        // Range(2, 4) yields 2 to 5, so Body2..Body5 sit at z = -0.6, -0.9, -1.2 and -1.5 behind
        // the head.
        b.hitpoints = Enumerable.Range(2, 4).Select(i => Obj("Body" + i, head, new Vector3(0, 0, -0.3f * i)).transform).ToArray();
        // There are six meshes: the four bodies in order, then Head and Jaw.
        b.bodyMesh = b.hitpoints.Select(t => Make<Renderer>("Mesh", t.gameObject))
            .Concat(new[] { "Head", "Jaw" }.Select(n => Make<Renderer>("Mesh", Obj(n, head)))).ToArray();
        // Ten rays, all inactive at the start.
        b.ray = Enumerable.Range(0, 10).Select(i => Make<Renderer>("Ray" + i, head).gameObject).ToArray();
        foreach (var r in b.ray) r.SetActive(false);
        var mouth = Make<BossMouth>("Mouth", head);
        // The mouth is on Ignore Raycast, with a trigger of radius 0.3.
        mouth.gameObject.layer = IgnoreRaycast;
        var bite = mouth.Add<SphereCollider>();
        (bite.isTrigger, bite.radius) = (true, 0.3f);
        (b.d3, b.d2, b.d1) = (Obj("D3", null, new Vector3(0, 3.5f, 2)).transform, Obj("D2", null, new Vector3(3.5f, 1.5f, -1)).transform, Obj("D1", null, new Vector3(3.5f, 0, 0)).transform);
        (b.nucleusCode, b.whiteFade, b.lookAtGizmo, b.bossMat) = (nucleus, fade, gizmo, Mat(name));
        // Fill runs after all the hand-set fields, so it only creates what is still empty.
        Fill(b);
        var panel = Panel(name + "Panel", ui).gameObject;
        b.barSet = Enumerable.Range(0, 4).Select(i => Obj("Bar" + i, panel)).ToArray();
        // Bar i gets four segments tinted Colors[i + 1], so bars 0..3 take colour entries 1..4.
        var bars = b.barSet.Select((bar, i) => Enumerable.Range(0, 4).Select(j => { var s = Sprite("Seg" + j, bar); s.color = Colors[i + 1]; return s; }).ToArray()).ToArray();
        (b.barSet1, b.barSet2, b.barSet3, b.barSet4) = (bars[0], bars[1], bars[2], bars[3]);
        b.bgs = Enumerable.Range(0, 4).Select(i => Sprite("Bg" + i, panel)).ToArray();
        // Slot values index Icons directly, for example 3 gives "v_lanternYellow".
        b.icons = slots.Select((v, i) => Sprite("Icon" + i, panel, Icons[v])).ToArray();
        return b;
    }

    /// <summary>
    /// Makes a trigger sphere carrying a T component, on Ignore Raycast so taps pass through it,
    /// and returns its transform.
    /// </summary>
    static Transform ComboSphere<T>(string name, GameObject parent, bool active, float radius) where T : MonoBehaviour
    {
        var s = Obj(name, parent);
        s.layer = IgnoreRaycast;
        var c = s.Add<SphereCollider>();
        (c.isTrigger, c.radius) = (true, radius);
        s.Add<T>();
        s.SetActive(active);
        return s.transform;
    }

    /// <summary>
    /// Makes n particle systems named name0 up to name(n-1).
    /// </summary>
    static ParticleSystem[] Particles(string name, GameObject parent, int n) => Enumerable.Range(0, n).Select(i => Make<ParticleSystem>(name + i, parent)).ToArray();
    /// <summary>
    /// Makes n labels named the same way.
    /// </summary>
    static UILabel[] Labels(string name, GameObject parent, int n) => Enumerable.Range(0, n).Select(i => Label(name + i, parent)).ToArray();
    /// <summary>An NGUI widget or panel with an Animation of these blank clips.</summary>
    static T W<T>(string name, GameObject parent, params string[] clips) where T : Component
    {
        var w = Make<T>(name, parent);
        w.gameObject.Clips(clips);
        return w;
    }

    /// <summary>Gives every still-empty public field of an engine type a placeholder: a child named after the
    /// field holding that component (or just a transform or object), or a material, texture or sound of that name.</summary>
    static T Fill<T>(T script) where T : Component
    {
        // Visits the public instance fields of the script's real type, including inherited ones.
        foreach (var f in script.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
        {
            Type t = f.FieldType;
            // Skips any field that already has a value, as well as struct fields such as Color,
            // which are never null. It also skips types outside UnityEngine, such as NGUI or game
            // classes, and it skips colliders and cameras.
            if (f.GetValue(script) != null || t.Namespace != "UnityEngine" || typeof(Collider).IsAssignableFrom(t) || t == typeof(Camera)) continue;
            // A yellowLight field of type Light, for example, becomes a child named "yellowLight"
            // with a Light on it; a GameObject field becomes a child with a Renderer.
            object v = t == typeof(Material) ? Mat(f.Name) : t == typeof(Texture) ? Tex(f.Name) : t == typeof(AudioClip) ? Sound(f.Name)
                : t == typeof(GameObject) ? Make<Renderer>(f.Name, script.gameObject).gameObject
                : t == typeof(Transform) ? Obj(f.Name, script.gameObject).transform
                : typeof(Component).IsAssignableFrom(t) ? Obj(f.Name, script.gameObject).AddComponent(t) : null;
            // Array fields of engine types match no case, so they stay empty.
            if (v != null) f.SetValue(script, v);
        }
        // Returns the same script so that calls can chain, as in Fill(c).myClaw.
        return script;
    }
}
