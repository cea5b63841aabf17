// The menu scene "Level Select": the four menu pages, the chapter map with its level and cutscene buttons,
// the settings, arcade, unlock, congratulation and rate panels, each button wired to what it calls.
using System;
using System.Linq;
using UnityEngine;
using static Kit;

public static class MenuScene
{
    /// <summary>
    /// Level numbers, 1 to 26, that LevelButton checks: boss levels get a BossIcon under the white
    /// overlay, and ability and virus levels get a hidden marker sprite and their detect flag set.
    /// </summary>
    static readonly int[] VirusLevels = { 3, 6, 8, 12, 14, 16, 18, 23 }, AbilityLevels = { 4, 11, 19 }, BossLevels = { 10, 25, 26 };
    /// <summary>The levelReached that opens each cutscene: the intro at once (a new save), 2..7 after levels
    /// 5, 10, 15, 20, 25, 26 (TimerSystem.MainMenuER); 8 has no level after it, so it opens with the ending.</summary>
    static readonly int[] CutsceneOpensAt = { 0, 6, 11, 16, 21, 26, 27, 27 };
    /// <summary>
    /// This array fixes the page order: index 0 is the main menu, 1 the campaign, 2 the arcade and
    /// 3 the settings. page(i) in Build and the checker toggles use the same indexes.
    /// </summary>
    static readonly string[] Options = { "MainMenu", "Campaign", "Arcade", "Settings" };

    public static void Build()
    {
        Localization.knownLanguages = new[] { "English", "French", "German", "Spanish" };
        var camera = Obj("Menu Camera", null, new Vector3(0, 0, -10));
        // Camera.main looks for this tag together with an enabled Camera, and that Camera is added
        // to this same object for the map below.
        camera.tag = "MainCamera";
        var menu = Obj("Menu");
        var master = menu.Add<MenuMaster>();
        var pp = menu.Add<PlayerPrefManager>();
        var map = Make<MapController2>("Map");
        var sound = Make<MenuSound>("MenuSound");
        sound.bgm = Make<AudioSource>("BGM", sound.gameObject);
        sound.bgm.clip = Sound("MenuMusic", 120);
        sound.bgm.loop = true;
        sound.sfx = Make<AudioSource>("SFX", sound.gameObject);
        sound.menuSounds = Sounds("menu", 23);
        sound.nucleusUnlock = Sound("NucleusUnlock");

        master.mapControl = map; master.ppManager = pp; master.menuSound = sound;
        // AddClip makes MenuCam (4.5 seconds) the Animation's default clip because it is the first
        // one added, so a bare Play() runs it.
        master.camAnim = camera.Add<Animation>();
        master.camAnim.AddClip("MenuCam", 4.5f);
        var ui = Obj("UI Root");
        var bgdark = Sprite("BGDark", ui).gameObject;
        bgdark.Clips("FadeOut");
        master.bgdark = bgdark;

        // The scroll view's pages; the content of each page hangs under its option.
        var view = Make<UICenterOnChild>("Scroll View", ui);
        master.daChild = view;
        // Each option becomes a child transform of the scroll view, in Options order, so
        // master.theOptions[i] is page i.
        master.theOptions = Options.Select(o => Obj(o, view.gameObject).transform).ToArray();
        view.centeredObject = master.theOptions[0].gameObject;
        GameObject page(int i) => master.theOptions[i].gameObject;
        var checkers = Obj("Checker Panel", ui);
        // There is one toggle per page, named after it, so checker i marks page i.
        master.checkers = Options.Select(o => Make<UIToggle>("Checker " + o, checkers)).ToArray();
        var bottom = Obj("Bottom Panel", ui);
        master.arrows = new[] { Sprite("Arrow Left", bottom, "Arrow"), Sprite("Arrow Right", bottom, "Arrow") };
        // Only the right arrow shows at first, which matches the view being centred on the main
        // menu page.
        master.arrows[0].enabled = false;

        // Main menu page: logo, finger hint, music toggle.
        master.logo = Sprite("Logo", page(0), "Logo");
        master.logo.gameObject.Clips("MenuLogo", "MenuLogoHide");
        master.fingerTutorial = Obj("Finger Tutorial", page(0));
        // This toggle and soundToggle1 on the settings page both call ToggleMusic, so the master
        // holds two toggles for the one setting.
        master.soundToggle2 = Button("Music Button", page(0), master.ToggleMusic).Add<UIToggle>();

        // Campaign page: the chapter map, one page of buttons per chapter, the chapter cores.
        map.cam = camera.Add<Camera>();
        map.menuMaster = menu; map.menuSound = sound;
        map.levelSelectPanel = Obj("Level Select Panel", page(1));
        map.BottomPanel = bottom; map.CheckerPanel = checkers;
        map.whichChapter = Label("Chapter Title", bottom);
        map.worldToggleColor = new Color(0.4f, 0.4f, 0.4f);
        map.camNucleusRef = Obj("Cam Nucleus Ref", map.gameObject, new Vector3(0, 3, -6)).transform;
        // This takes the menu camera's starting position (0, 0, -10). The nucleus reference sits
        // at (0, 3, -6), four units behind the cores at (0, 3, -2).
        map.camMapRef = Obj("Cam Map Ref", map.gameObject, camera.transform.position).transform;
        map.tableMat = Mat("Table"); map.tableCover = Mat("Table Cover");
        // Callback w selects chapter w + 1, matching the index of the buttons, worldButton,
        // nucleus and worldCoord arrays that the loop fills.
        EventDelegate.Callback[] chapters = { map.SelectWorld1, map.SelectWorld2, map.SelectWorld3, map.SelectWorld4, map.SelectWorld5, map.SelectWorld6 };
        map.buttons = new GameObject[6]; map.worldButton = new UISprite[6]; map.nucleus = new GameObject[6]; map.worldCoord = new Vector2[6];
        for (int w = 0; w < 6; w++)
        {
            map.buttons[w] = Obj("World " + (w + 1), map.levelSelectPanel);
            map.buttons[w].Clips("WorldButtonsIn");
            map.worldButton[w] = Button("Chapter " + (w + 1), bottom, chapters[w]).Add<UISprite>();
            // This spreads the chapters along x in sixths: chapter 1 at 0, chapter 4 at 0.5 and
            // chapter 6 at about 0.833.
            map.worldCoord[w] = new Vector2(w / 6f, 0);
            var core = map.nucleus[w] = Obj("Nucleus " + (w + 1), map.gameObject, new Vector3(0, 3, -2));
            Make<ParticleSystem>("MegaVirus Gass", core);
            Make<MeshRenderer>("Ball", core);
            core.SetActive(false);
        }
        // Each chapter page holds five levels, and the result is clamped to 0..5. Levels 1 and 5
        // give page 0 and level 6 gives page 1. Levels 26 and 27 both give page 5, since 25/5 and
        // 26/5 are 5. Level 0 gives page 0, because lvl - 1 is raised to 0 first.
        GameObject chapterOf(int lvl) => map.buttons[Math.Min(Math.Max(lvl - 1, 0) / 5, 5)];
        // levelButtons[n - 1] is the button for level n, and each one lands on its chapter's page.
        pp.levelButtons = Enumerable.Range(1, 26).Select(n => LevelButton(n, chapterOf(n), master, sound, bgdark)).ToArray();
        // Each cutscene sits on the page of the level that opens it: cutscene 1 (0) on page 0,
        // cutscene 2 (6) on page 1, and cutscenes 7 and 8 (27) on page 5.
        pp.cutsceneButtons = Enumerable.Range(1, 8).Select(n => CutsceneButton(n, chapterOf(CutsceneOpensAt[n - 1]), master, sound, bgdark)).ToArray();
        // The intro flash clip belongs to the first cutscene button.
        pp.introButtonFlash = pp.cutsceneButtons[0].gameObject.Clips("IntroButtonFlash");

        // Arcade page: locked until the game is finished.
        master.arcadeLock = Obj("Arcade Lock", page(2));
        var arcade = master.arcadePanel = Obj("Arcade Panel", page(2));
        Button("Arcade Normal", arcade, master.PlayArcadeNormal);
        master.arcadeHardButton = Button("Arcade Hard", arcade, master.PlayArcadeHard).gameObject;
        // The hard mode button starts hidden, and its lock object is created beside it.
        master.arcadeHardButton.SetActive(false);
        master.arcadeHardLock = Obj("Arcade Hard Lock", arcade);
        master.arcadeNormalLabel = Label("Arcade Normal Score", arcade);
        master.arcadeHardLabel = Label("Arcade Hard Score", arcade);
        // Each mode gets three glow stars, created disabled. reqs gives three requirement labels
        // per mode in the same 1..3 order.
        UISprite[] stars(string mode) => new[] { 1, 2, 3 }.Select(i => { var s = Sprite($"Arcade {mode} Star{i}", arcade, "StarGlow"); s.enabled = false; return s; }).ToArray();
        UILabel[] reqs(string mode) => new[] { 1, 2, 3 }.Select(i => Label($"Arcade {mode} Req{i}", arcade)).ToArray();
        master.arcadeNormalStar = stars("Normal"); master.arcadeHardStar = stars("Hard");
        master.arcadeNormalReq = reqs("Normal"); master.arcadeHardReq = reqs("Hard");

        // Settings page: its panel fades in when the page is centred.
        var settings = master.settingsPanel = Panel("Settings Panel", page(3));
        master.soundToggle1 = Button("Settings Music", settings.gameObject, master.ToggleMusic).Add<UIToggle>();
        Button("Settings Credits", settings.gameObject, master.LoadCredits);
        Button("Settings Rate", settings.gameObject, master.OpenRateGamePanel);
        Button("Settings Reset", settings.gameObject, master.AreYouSureON);
        Make<UIPopupList>("Language", settings.gameObject).Add<LanguageSelection>();
        settings.gameObject.SetActive(false);

        // Pop-up panels.
        var sure = master.areYouSurePanel = Panel("Are You Sure Panel", ui);
        Button("Reset Confirm", sure.gameObject, master.ResetGame);
        Button("Reset Cancel", sure.gameObject, master.AreYouSureOFF);
        // Confirm calls ResetGame and cancel calls AreYouSureOFF. The panel starts inactive, and
        // the settings page's AreYouSureON button is the one wired to open it.
        sure.gameObject.SetActive(false);
        master.congratsPanel = Panel("Congrats Panel", ui);
        Button("Congrats Close", master.congratsPanel.gameObject, master.CloseCongratsPanel);
        master.congratsPanel.gameObject.SetActive(false);
        var rate = master.rateGamePanel = Obj("Rate Game Panel", ui);
        // The settings button calls OpenRateGamePanel for this panel. Its two buttons call
        // RateGameButton and CloseRateGame.
        Button("Rate Yes", rate, master.RateGameButton);
        Button("Rate No", rate, master.CloseRateGame);
        rate.SetActive(false);
        var virus = master.levelUnlockPanel = UnlockPanel("Virus Unlock", ui);
        master.unlockVirus = Sprite("Unlock Virus", virus);
        master.viruSBannerMid = Sprite("Virus Banner", virus);
        Obj("Virus Icon Ref", virus).tag = "SpawnPos";
        master.virusColor = new[] { Color.red, Color.green, new Color(1, 0.5f, 0), Color.blue, new Color(1, 0.4f, 0.7f), new Color(0.6f, 0.3f, 1), Color.yellow };
        var ability = master.abilityUnlockPanel = UnlockPanel("Ability Unlock", ui);
        master.unlockAbilityIcon = Sprite("Ability Icon", ability);
        master.abilityName = Label("Ability Name", ability);
    }

    /// <summary>An unlock panel (inactive, with its clip) that its "… OK" button hides (UIButtonActivate).</summary>
    static GameObject UnlockPanel(string name, GameObject parent)
    {
        var panel = Obj(name + " Panel", parent);
        panel.Clips(name);
        // The button gets no callback of its own, so its only click behaviour is UIButtonActivate
        // setting the target panel to state false.
        var ok = Button(name + " OK", panel, null).Add<UIButtonActivate>();
        ok.target = panel;
        ok.state = false;
        panel.SetActive(false);
        return panel;
    }

    /// <summary>A map button (UIButton, the script, its Collider) whose click calls the script.</summary>
    static T MapButton<T>(string name, GameObject parent, Action<T> onClick) where T : Component
    {
        // The click lambda captures the variable, not its value. It is still null here, and the
        // lambda reads it only at click time, after the next line has assigned the added script.
        T script = null;
        var button = Button(name, parent, () => onClick(script));
        script = button.Add<T>();
        button.Add<SphereCollider>();
        return script;
    }

    static LevelSelect LevelButton(int n, GameObject chapter, MenuMaster master, MenuSound sound, GameObject bgdark)
    {
        string name = "Lv" + n;
        // A click calls LoadLevel on this button's own LevelSelect.
        var b = MapButton<LevelSelect>(name + " Button", chapter, s => s.LoadLevel());
        var g = b.gameObject;
        b.lvl = n; b.menuMaster = master; b.menuSound = sound; b.bgdark = bgdark;
        b.myButton = g.GetComponent<UIButton>();
        b.myAnim = g.Add<Animator>();
        // The Unlock trigger runs for one second. Through SendMessage on the button object, it
        // calls UnlockLevel at 0.5 and KilAnimator at 1. The event at exactly 1 still fires
        // because a run that ends includes events at its length.
        b.myAnim.AddTrigger("Unlock", 1, (0.5f, "UnlockLevel"), (1, "KilAnimator"));
        b.insideColorOn = new Color(0.3f, 0.8f, 1);
        b.myLabel = Label(name + " Number", g);
        b.myLock = Sprite(name + " Lock", g, "Lock");
        b.myInside = Sprite(name + " Inside", g, "Inside");
        b.myTitle = Label(name + " Title", g);
        b.starParent = Obj(name + " Stars", g);
        b.stars = new[] { 1, 2, 3 }.Select(i => Sprite(name + " Star" + i, b.starParent, "StarEmpty")).ToArray();
        b.myFlashWhite = Sprite("WhiteOverlay", g);
        b.myFlashWhite.gameObject.Clips("FlashWhite");
        // Only levels 10, 25 and 26 get a boss icon, and it is parented under the white overlay.
        if (BossLevels.Contains(n)) Sprite("BossIcon", b.myFlashWhite.gameObject, "BossIcon");
        // The assignment inside the condition stores whether the level is in the list, and only
        // those levels get the hidden marker sprite.
        if (b.detectAbility = AbilityLevels.Contains(n)) Sprite("MyAbility", g, "Ability").enabled = false;
        if (b.detectVirus = VirusLevels.Contains(n)) Sprite("MyVirus", g, "Virus").enabled = false;
        return b;
    }

    static LevelSelectCUTSCENE CutsceneButton(int n, GameObject chapter, MenuMaster master, MenuSound sound, GameObject bgdark)
    {
        string name = "Cutscene " + n;
        var b = MapButton<LevelSelectCUTSCENE>(name + " Button", chapter, s => s.LoadLevel());
        // lvl is the levelReached that opens this cutscene. For example, cutscene 3 gets 11, and
        // cutscenes 7 and 8 both get 27.
        b.scene = n; b.lvl = CutsceneOpensAt[n - 1];
        b.menuMaster = master; b.menuSound = sound; b.bgdark = bgdark;
        b.myButton = b.GetComponent<UIButton>();
        b.insideColor = new Color(1, 0.8f, 0.3f);
        b.myTitle = Label(name + " Title", b.gameObject, name);
        b.myFlashWhite = Sprite(name + " WhiteOverlay", b.gameObject);
        return b;
    }
}
