/*
 * Runs one play scene. Start resets the shared static counters and selection lists, and
 * WaitForStart waits for the intro quote to close before starting either the HUD and timer or the
 * boss fight; the rest reacts to calls from other scripts. Every colour takes the same path: a
 * Combo or Tapped method drops the other selections, a static group list fills, and a Kill method
 * checks reqVirus[killType] against icons[0].spriteName, or asks a boss, then bursts orbs or plays
 * Incorrect, updates the arcade combo and calls CycleIconTray. killType, starSlot and spawnOrb are
 * shared by all Kill methods, and each Kill resets them before use. The abilities hide the HUD,
 * loop until a flag is cleared elsewhere, then run a cooldown, while pausing steps its animation
 * by real time measured in Update.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Collections;

[Serializable]
public class MASTERSCRIPT : MonoBehaviour
{
    public static float pinkProxy = 0.5f;
    /// <summary>
    /// True while the laser HUD is up. BioLaser loops until SummonClaw or ExitBioBullet sets it
    /// back to false, and BioLaser will not start a second time while it is still true.
    /// </summary>
    public static bool laserActive;
    /// <summary>
    /// True while the injection HUD is up. Injection keeps looping until ExitInjection clears it,
    /// and ExitInjection is reached through InjectionShoot.
    /// </summary>
    public static bool injectionActive;
    public int startingDNA;
    public float camFarClip;
    /// <summary>
    /// The selection lists and combo counters are static, so they outlive a scene reload; Start
    /// clears every list and zeroes the counters so a new level never begins with creeps from an
    /// earlier one.
    /// </summary>
    public static List<CreepREDv2> redGroup = new List<CreepREDv2>();
    public static List<CreepGreen> greenGroup = new List<CreepGreen>();
    public static List<CreepPurple> blueGroup = new List<CreepPurple>();
    public static List<GameObject> pinkGroup = new List<GameObject>();
    public static List<CreepQuadro> orangeGroup = new List<CreepQuadro>();
    public static List<CreepBomb> bombGroup = new List<CreepBomb>();
    public static List<CreepFury> furyGroup = new List<CreepFury>();
    /// <summary>
    /// Objects that receive the "BombRecover" message when a bomb selection is killed or
    /// deselected; both paths clear the list right after sending it.
    /// </summary>
    public static List<GameObject> bombedStuff = new List<GameObject>();
    public static float bombTime = 30;
    public SpawnerFullNucleus_v2 director;
    public TimerSystem theTimer;
    public GameObject pureRoot;
    public GameObject globe;
    public Camera mainCamera;
    public Transform camRoot;
    public UISprite camFadePanel;
    public UIPanel objectives;
    public UISprite screenSplash;
    private AnimationState timerAnim;
    public UIPanel theHUD;
    public UIPanel thePAUSE;
    public GameObject HUD_Circle;
    public AnimationState HUD_CircleAnim;
    public Transform Circle1;
    private GameObject hudHud;
    private UILabel bioLaserCounter;
    private UISprite bioLaserIconDark;
    private int bioLaserCD;
    /// <summary>
    /// Gate for BioLaserCoolDown. It is false from the start of a cooldown until
    /// BioLaserFinishRegen ends its flicker, so a second cooldown cannot start alongside the first.
    /// </summary>
    private bool bioLaserReady = false;
    public GameObject HUD_Injection;
    public Transform injectionCircle2;
    private AnimationState HUD_InjectionAnim;
    private UISprite injectSelection;
    public static GameObject tenseiVirus;
    private UILabel injectionCounter;
    private UISprite injectionIconDark;
    private int injectionCD;
    private bool injectionReady = false;
    private UILabel bioticsCounter;
    private UISprite bioticsIconDark;
    private int bioticsCD;
    private bool bioticsReady = false;
    private AnimationState theHUDanim;
    /// <summary>
    /// PauseLast, PauseNow and PauseDelta form a real-time clock. Update fills PauseDelta only
    /// while PausedGame is true, because Time.deltaTime is 0 once timeScale is 0, and the pause and
    /// resume loops step the animation by it.
    /// </summary>
    private float PauseLast = 0;
    private float PauseNow;
    private float PauseDelta;
    public static bool PausedGame = false;
    private AnimationState PauseState;
    private float scoreReq;
    private float scoreRatio;
    private int levelCurrent;
    private int levelReq = 10;
    private int myLevel;
    private bool redActive = true;
    private float progression;
    private int lanternSound;
    private int oldScore;
    private int surfaceCombo;
    /// <summary>
    /// Per-colour selection counts. CheckerCounter lights as many checkers as the count for the
    /// colour it is given, up to four.
    /// </summary>
    public static int redCombo;
    public static int greenCombo;
    public static int blueCombo;
    public static int pinkCombo;
    /// <summary>
    /// Goes up by one on each TappedOranges. KillOranges sets it back to 1 and Start sets it to 0;
    /// DeselectOrange leaves it unchanged.
    /// </summary>
    public static int orangeStatus;
    public static int purpleCombo;
    public static int furyCombo;
    private float currentTime;
    private float timer;
    private int intTimer;
    /// <summary>
    /// The currentLantern value seen on the previous lantern tap. A tap on a different value
    /// restarts the lantern chain in ComboLantern.
    /// </summary>
    private int oldLantern;
    /// <summary>
    /// Number of lanterns in yellowArray and also the index of the next free slot. When it reaches
    /// 4, PopLanterns runs, and the next tap starts a new chain.
    /// </summary>
    private int lanternCombo;
    private int currentLanternPitch;
    private int zeroValue;
    private bool blueComboStarter;
    public static bool orangeInTransit = false;
    private string whichColor;
    private int daColor;
    /// <summary>
    /// Four lantern slots filled from index 0 upward in tap order. DeselectLanterns stops at the
    /// first null slot and relies on that order.
    /// </summary>
    private GameObject[] yellowArray;
    private bool CountDownStarted;
    private bool surfaceCountDownStarted;
    private float t;
    private bool hasSentExplode;
    private bool playedEnding;
    private bool tappedLantern;
    private bool lvlUpSwitch;
    public static int Kills;
    public static int Score;
    public static int totalSurface;
    public static Vector3 deathCreep;
    public static int comboScore;
    public static bool ballRotating;
    /// <summary>
    /// Index into reqVirus for the last kill. The values set here are 4 red, 5 green, 6 blue, 7
    /// pink, 8 orange and 10 fury, each plus 8 when inverted, 11 for an inverted lantern, 100 for
    /// the forced tutorial lantern and 200 for antibiotics. CycleIconTray accepts any value of 100
    /// or more without a name check.
    /// </summary>
    public static int killType;
    public static bool pauseTime;
    public static int currentLantern;
    public static int generalKills;
    public static int deadSurfaceCount;
    public static bool blueOrbActive = false;
    /// <summary>
    /// ComboLantern reads lanternPitch2 at indices 0 to 2 only. Taps one to three play a pitched
    /// sound, and the fourth tap pops the chain with a fixed sound instead.
    /// </summary>
    public float[] lanternPitch;
    public float[] lanternPitch2;
    public float[] lanternPitch3;
    public Camera ParticleCam;
    private AnimationState rylusState;
    private bool rylusCheck1;
    private bool rylusCheck2;
    public static GameObject blueFlagShip;
    private GUIText textDisplay;
    public Material bombMaterial;
    private Ray ray;
    /// <summary>
    /// Four-point continuous line that joins the selected greens and the mouse guide ball;
    /// FixedUpdate redraws it each physics step while greens are selected.
    /// </summary>
    private VectorLine line;
    private Color[] lineColors;
    private Vector3[] linePoints;
    public Material lineMaterial;
    public Transform guideBall;
    public Transform rainbowPt;
    public UISprite[] checkers;
    /// <summary>
    /// Colour index used throughout the code: 0 yellow, 1 red, 2 green, 3 blue, 4 pink, 5 orange, 6
    /// bomb, 7 fury.
    /// </summary>
    public Color[] checkerColor;
    /// <summary>
    /// Sprite names indexed by virus number, read at indices 0 to 18. A requirement is met by
    /// comparing these strings with icons[0].spriteName, so two equal names would make two virus
    /// numbers match the same icon.
    /// </summary>
    public string[] reqVirus;
    /// <summary>
    /// icons[0] is the current requirement. CycleIconTray writes icons[4] as a spare slot while it
    /// rotates the array, so the array needs at least five entries.
    /// </summary>
    public UISprite[] icons;
    /// <summary>
    /// iconSmall is the scale given to the icon that re-enters the tray at the back.
    /// </summary>
    private float iconBig = 1.691748f;
    private float iconSmall = 0.7952364f;
    /// <summary>
    /// Tray anchor positions. trays[0] to trays[2] are the targets for icons 1 to 3, trays[3] is
    /// the back slot, and trays[4] is where the recycled icon starts before it slides in.
    /// </summary>
    public Transform[] trays;
    private ParticleSystem nucleusParticle;
    private NucleusCode nucleusCode;
    /// <summary>
    /// Set while CycleIconTray animates. A call that arrives during the animation skips the shift
    /// and counts as a fail in director.failCount.
    /// </summary>
    private bool trayActive;
    /// <summary>
    /// Start x positions of icons 1 to 3 for the slide; index 0 is never written.
    /// </summary>
    private float[] iconTemp = new float[4];
    private int[] whichVirusToSpawn;
    /// <summary>
    /// Exclusive upper bound for Random.Range over whichVirusToSpawn. With a repair bot it is one
    /// less, which leaves the last entry out of the picks.
    /// </summary>
    private int virusCount;
    private bool spawnOrb;
    /// <summary>
    /// Next FxCommander.softStar index to use. Each Kill method resets it to 0 and adds one for
    /// every creep that bursts.
    /// </summary>
    private int starSlot;
    public Transform furyBulletRoot;
    public FuryBullet furyBullet;
    public static bool bulletMoving;
    public static float bulletTime;
    [Header("-----SPECIAL ABILITIES STUFF-----")]
    public ability showAbility;
    public UILabel dnaTxt;
    public UILabel dnaErrorTxt;
    private int dnaMax = 50;
    public Collider button_biolaser;
    public Collider button_injection;
    public Collider button_biotics;
    public UIButton[] abilityButton;
    public static int dna;
    public UILabel[] dnaPopup;
    public UIWidget[] dnaPopupWidget;
    private bool dnaPopupBool = false;
    public Boss1 daBoss;
    public Boss1 daSecondBoss;
    public virus currentSelect;
    /// <summary>
    /// Result of the most recent CycleBot call, read back through RepairCheck.
    /// </summary>
    private bool repairMatches;
    [Header("-----COMBO SYSTEM STUFF-----")]
    public int comboCount = 0;
    public UILabel comboDescriptionLabel;
    public UILabel comboLabel;
    public GameObject comboRoot;
    public GameObject comboDescription;
    private RepairMaster repairMaster;
    private GameObject[] bots;
    private int botKills;
    /// <summary>
    /// Either 0 or 8. It chooses the normal or the inverted name for a randomly picked virus.
    /// </summary>
    private int iconOffset;
    /// <summary>
    /// Set to 1 when whichVirusToSpawn[0] is 0, so random icon picks skip that first entry;
    /// otherwise 0.
    /// </summary>
    private int startnum;
    /// <summary>
    /// Pitch for the orb sound. It rises by 0.05 on each counted tray cycle, and ResetOrbPitch and
    /// Start return it to 1.
    /// </summary>
    private float orbPitch = 1;
    private ParticleSystem electricGood;
    private ParticleSystem electricBad;
    private bool bioLaserON;
    private bool injectionON;
    private bool bioticsON;
    /// <summary>
    /// Length of each on or off step of the ready flicker; two full on-off cycles take four steps,
    /// 0.4 s at 0.1.
    /// </summary>
    private float fickerTime = 0.1f;
    /// <summary>
    /// boss1 and boss2 are set by InitBiotics from the active boss flags, and _Antibiotics uses
    /// them to decide whether the selected colour has a boss to hit.
    /// </summary>
    private bool boss1;
    private bool boss2;
    /// <summary>
    /// When true, abilities do not start their cooldowns, and one injection lasts four shots
    /// instead of one.
    /// </summary>
    public bool injectionTutorial;
    private int injectionBullets = 0;
    private UISprite helper1;
    private UISprite helper2;
    /// <summary>
    /// Set only for boss 3 by InitBossAbilityHelpers. Each correct hit then calls SetPanel(false)
    /// for the first boss's colours and SetPanel(true) for the second boss's colours.
    /// </summary>
    private bool doublePanel = false;
    
    /// <summary>
    /// Accessor over the inspector field. TappedBomb and BombFadeBack set the colour on this
    /// Material asset, so every renderer sharing it changes together.
    /// </summary>
    public Material bombMat
    {
        get { return bombMaterial; }
    }
    
    public Transform rainbowRef
    {
        get { return rainbowPt; }
    }
    
    public FuryBullet furybullet
    {
        get { return furyBullet; }
    }
    
    public Transform furybulletroot
    {
        get { return furyBulletRoot; }
    }
    
    /// <summary>
    /// Shows the fade panel in Awake, before any Start coroutine in the scene runs.
    /// </summary>
    public void Awake()
    {
        camFadePanel.enabled = true;
        camFadePanel.gameObject.SetActive(true);
    }
    
    /// <summary>
    /// Coroutine Start. It resets state, waits one frame, then builds the green line and hands over
    /// to WaitForStart.
    /// </summary>
    public IEnumerator Start()
    {
        objectives.gameObject.SetActive(true);
        theHUD.enabled = false;
        // A single chained assignment zeroes the pause clock, the score and the kill counters. The
        // float result of the float members is cast back to int for comboCount and dna.
        comboCount = dna = (int)(PauseLast = PauseNow = currentTime = Score = generalKills = Kills = 0);
        orangeStatus = (int)(bulletTime = redCombo = greenCombo = blueCombo = pinkCombo = 0);
        orbPitch = 1;
        // Starts at 200, the value _Antibiotics also uses, so CycleIconTray would accept it
        // without indexing reqVirus.
        killType = 200;
        injectionActive = dnaPopupBool = laserActive = bulletMoving = orangeInTransit = blueOrbActive = trayActive = PausedGame = doublePanel = false;
        spawnOrb = false;
        pureRoot.animation.Play("NucleusMovement");
        PauseState = thePAUSE.animation["PauseAnimation"];
        theHUDanim = theHUD.animation["HUDEntry"];
        hudHud = theHUD.transform.FindChild("HUD").gameObject;
        nucleusCode = pureRoot.GetComponent<NucleusCode>();
        yellowArray = new GameObject[4];
        redActive = true;
        // The lists are static, so leftovers from an earlier scene must be removed before any
        // creep registers.
        redGroup.Clear();
        greenGroup.Clear();
        blueGroup.Clear();
        pinkGroup.Clear();
        orangeGroup.Clear();
        bombGroup.Clear();
        furyGroup.Clear();
        
        // Defers the rest of Start by one frame, after the other Start calls of the first frame
        // have run.
        yield return null;
        
        if(!Globals.arcadeMode)
        {
            MenuMaster.previously = theTimer.thisLevel;
        }
        else
        {
            // Arcade mode records 40 for the menu instead of the timer's level number.
            MenuMaster.previously = 40;
        }
        
        InitialiseLine();
        StartCoroutine(WaitForStart());
    }
    
    /// <summary>
    /// Copies the spawn list from the director and fills the tray. It must run before the first
    /// CycleIconTray. Example: with {0,4,5,6} and a repair bot, virusCount is 3 and startnum is 1,
    /// so each pick uses entry 1 or 2, which means virus 4 or 5.
    /// </summary>
    public void SetVirusArray()
    {
        whichVirusToSpawn = director.whichVirusToSpawnYo;
        virusCount = whichVirusToSpawn.Length;
        if(director.repairBot) 
        {
            virusCount--;
        }
        InitIconTray();
    }
    
    /// <summary>
    /// Polls every frame for a mouse release. Each release asks the timer to advance the intro
    /// quote, and the loop ends only when that call returns true.
    /// </summary>
    public IEnumerator WaitForStart()
    {
        var quoteClosed = false;
        while (!quoteClosed)
        {
            if (Input.GetMouseButtonUp(0))
            {
                if (theTimer.SiftIntroQuoteSift())
                {
                    quoteClosed = true;
                }
            }
            yield return null;
        }
        // Ability buttons are set up only after the quote closes, so they cannot be pressed during
        // the intro.
        InitAbilities();
        objectives.animation.Play("ObjectivesFade");
        yield return new WaitForSeconds (0.2f);
        Globals.sfx.PlaySound(27);
        mainCamera.animation.Play("CameraIntro");
        ParticleCam.animation.Play();
        // Waits 1.6 s for the camera intro before showing the HUD or starting a boss.
        yield return new WaitForSeconds(1.6f);
        objectives.enabled = false;
        if (!Globals.bossFight)
        {
            theHUD.enabled = true;
            theHUD.animation.Play();
            Globals.gameActive = true;
            theTimer.StartTime();
        }
        else
        {
            if (Globals.boss1Active || Globals.boss3Active)
            {
                StartCoroutine(daBoss.StartBoss());
            }
            else if (Globals.boss2Active)
            {
                StartCoroutine(daSecondBoss.StartBoss());
            }
            Globals.sfx.BossTrackStart();
            // Boss 1 skips the helpers. SelectVirus also does nothing for boss 1, so the helper
            // sprites are never needed there.
            if(!Globals.boss1Active) 
            {
                InitBossAbilityHelpers();
            }
            // With boss 3, both bosses run: daBoss starts in the branch above and daSecondBoss
            // starts here.
            if(Globals.boss3Active) 
            {
                StartCoroutine(daSecondBoss.StartBoss());
            }
        }
        // The far clip plane from the inspector is applied only after the intro has played.
        mainCamera.farClipPlane = camFarClip;
    }
    
    public void ShowHUD()
    {
        theHUD.enabled = true;
        theHUD.animation.Play();
    }
    
    /// <summary>
    /// While paused, measures the real time between frames into PauseDelta;
    /// Time.realtimeSinceStartup keeps running when timeScale is 0.
    /// </summary>
    public void Update()
    {
        if(PausedGame)
        {
            PauseNow = Time.realtimeSinceStartup;
            PauseDelta = PauseNow - PauseLast;
            PauseLast = PauseNow;
        }
    }
    
    
    /// <summary>
    /// Draws a guide line from the selected greens to the mouse and drops the selection when the
    /// button is released.
    /// </summary>
    public void FixedUpdate()
    {
        //Line Drawing Stuff
        if (greenCombo > 0)
        {
            ray = Camera.main.ScreenPointToRay(Input.mousePosition);
            // The guide ball sits 4 units along the ray from the camera through the mouse.
            guideBall.position = ray.GetPoint(4);
            var counter = 0;
            
            //FOR GREENS
            foreach (CreepGreen green in greenGroup)
            {
                linePoints[counter] = green.transform.position;
                
                if (counter != 3)
                {
                    linePoints[counter + 1] = guideBall.position;
                    line.maxDrawIndex = counter + 1;  //MAX POSITIONS OF THE LINE IS COUNTER + 1
                }
                else
                {
                    line.maxDrawIndex = counter;
                }
                
                line.Draw();
                counter++;
            }
        }
        
        // Releasing the button with greens selected clears them. Since this runs in FixedUpdate,
        // the held state is sampled per physics step.
        if(!Input.GetMouseButton(0) && greenCombo > 0)
        {
            DeselectGreen();
        }
    }
    
    
    /// <summary>
    /// Asks whether the tray's icon is the opposite polarity of the virus just killed, using the
    /// unfolded index from AdvGetCurrentIcon. Example: an inverted red kill (12) matches icon 4,
    /// and a normal red kill (4) matches icon 12. The non-inverted branch reads the killType field,
    /// and every caller here passes killType, so both branches test the same value.
    /// </summary>
    public bool InvertoChecker(int virusNum)
    {
        int currentIcon = AdvGetCurrentIcon();
        if(Globals.inverted) 
        {
            if (virusNum - 8 == currentIcon)
            {
                return true;
            }
            else
            {
                return false;
            }
        }
        else
        {
            if(killType + 8 == currentIcon)
            {
                return true;
            }
            else
            {
                return false;
            }
        }
    }
    
    
     public void TappedWeed()
     {
     }
    
    
    /// <summary>
    /// Arcade only. Example: the first correct kill shows nothing, the second shows "2/3", the
    /// third shows "3x" and adds 3/2 = 1 second, and the fourth and fifth each add 2. Time is added
    /// on every call from the third on.
    /// </summary>
    public void IncreaseCombo()
    {
        if (Globals.arcadeMode)
        {
            comboCount += 1;
            if (comboCount >= 2)
            {
                if (!comboRoot.activeInHierarchy)
                {
                    comboRoot.SetActive(true);
                }
                if (comboCount >= 3)
                {
                    int thisComboCount = comboCount/2;
                    comboDescriptionLabel.text = "+" + thisComboCount + " secs";
                    if (!comboDescription.activeInHierarchy)
                    {
                        comboDescription.SetActive(true);
                    }
                    comboLabel.text = comboCount + "x";
                    theTimer.IncreaseTime(thisComboCount);
                }
                else
                {
                    comboLabel.text = comboCount + "/3";
                }
            }
        }
    }
    
    
    /// <summary>
    /// Resets the arcade streak and hides both combo widgets; outside arcade mode it does nothing.
    /// </summary>
    public void KillCombo()
    {
        if (Globals.arcadeMode) 
        {
            comboCount = 0;
            if (comboRoot.activeInHierarchy) 
            {
                comboRoot.SetActive(false);
            }
            if (comboDescription.activeInHierarchy) 
            {
                comboDescription.SetActive(false);
            }
        }
    }
    
    
    /// <summary>
    /// Kills is zeroed only when a chain was in progress. The loop stops at the first empty slot
    /// because slots fill from 0 upward.
    /// </summary>
    public void DeselectLanterns()
    {
        if (tappedLantern)
        {
            tappedLantern = false;
            Kills = 0;
        }
        
        for (int i=0; i<4; i++)
        {
            if(yellowArray[i] != null)
            {
                yellowArray[i].GetComponent<CreepLantern>().DeHighLight();
                yellowArray[i] = null;
            }
            else
            {
                break;
            }
        }
        lanternCombo = 0;
    }
    
    
    /// <summary>
    /// Called once for each lantern tap. currentLantern is a static that this code reads but never
    /// sets. The chain restarts when the lantern value changes, when no chain is running, or after
    /// a pop, so a set of four is always four taps on the same value.
    /// </summary>
    public IEnumerator ComboLantern(GameObject lantern)
    {
        SelectVirus(virus.yellow);
        if (oldLantern != currentLantern || !tappedLantern || lanternCombo == 4)
        {
            lanternCombo = 0;
            currentLanternPitch = 0;
            Kills = 0;
            DeselectLanterns();
            // After a restart, the rest of the tap waits one frame.
            yield return null;
        }
        //daColor 0 = yellow, 1 = red, 2 = green, 3 = blue
        
        if(lanternCombo == 0)
        {
            DeselectRed();
            DeselectBlue();
            DeselectPink();
            DeselectOrange();
            DeselectBombs();
            DeselectFury();
            DeselectRepairBot();
        }
        
        oldLantern = currentLantern;
        tappedLantern = true;
        yellowArray[lanternCombo] = lantern;
        lanternCombo++;
        // killType is changed here only when inverted; PopLanterns reads whatever value it holds.
        if(Globals.inverted)
        {
            killType = 11;
        }
        // Maps the lantern value to a sound, a colour name and a checkerColor index. Example: 1
        // gives "blue" and index 3. Any other value keeps the previous colour.
        switch (currentLantern)
        {
            case 0:
                lanternSound = 18;
                whichColor = "red";
                daColor = 1;
                break;
            case 1:
                lanternSound = 11;
                whichColor = "blue";
                daColor = 3;
                break;
            case 2:
                lanternSound = 18;
                whichColor = "green";
                daColor = 2;
                break;
            case 3:
                lanternSound = 11;
                whichColor = "yellow";
                daColor = 0;
                break;
            default:
                break;
        }
        // The fourth lantern pops the set. Taps one to three play lanternPitch2 at indices 0, 1
        // and 2, and the pitch index is reset whenever the chain restarts.
        if (lanternCombo == 4)
        {
            PopLanterns(whichColor);
            Globals.sfx.PlaySound(37);
        }
        else
        {
            Globals.sfx.PlayDynamicSound(20, lanternPitch2[currentLanternPitch]);
        }
        currentLanternPitch += 1;
        // The "yellow" case of CheckerCounter tints every checker by whichColor and animates the
        // filled slots.
        CheckerCounter("yellow");
    }
    
    
    /// <summary>
    /// Runs only when four lanterns are held, since the loop reads all four slots. Success comes
    /// from the tray name check, or from daBoss slot 0 for boss 1 or 3. tutorialForce 3 forces
    /// success and sets killType 100, so CycleIconTray accepts the kill and adds a combo step.
    /// </summary>
    public void PopLanterns(string color)
    {
        spawnOrb = false;
        if (reqVirus[killType] == icons[0].spriteName && !Globals.bossFight)
        {
            spawnOrb = true;
        }
        if (Globals.bossFight)
        {
            if (Globals.boss1Active || Globals.boss3Active)
            {
                spawnOrb = daBoss.IsVirusCorrect(0);
            }
        }
        if (director.tutorialForce == 3)
        {
            spawnOrb = true;
            killType = 100;
        }

        for (int i = 0; i < 4; i++)
        {
            if (spawnOrb)
            {
                if (doublePanel)
                {
                    StartCoroutine(FinalBoss_PanelManager.instance.SetPanel(false));
                }
                // Lantern i bursts at softStar[i], tinted with the lantern's colour.
                Globals.fX.SpawnOrb2(yellowArray[i].transform);
                yellowArray[i].GetComponent<CreepLantern>().Die();
                FxCommander.softStar[i].startColor = checkerColor[daColor];
                FxCommander.softStarBaby[i].startColor = checkerColor[daColor];
                FxCommander.softStar[i].transform.position = yellowArray[i].transform.position;
                FxCommander.softStar[i].Play();
            }
            else
            {
                yellowArray[i].GetComponent<CreepLantern>().Incorrect();
            }
        }
        if (spawnOrb)
        {
            IncreaseCombo();
        }
        else
        {
            KillCombo();
        }
        if(!spawnOrb)
        {
            if(director.inverto)
            {
                if(InvertoChecker(killType))
                {
                    ElectrifyBad();
                }
            }
        }
        spawnOrb = false;
        StartCoroutine(CycleIconTray());
        // Checkers clear after 0.4 s so the full set of four marks stays visible briefly.
        Invoke("ClearCheckerCounter", 0.4f);
    }
    
    
    /// <summary>
    /// Only acts when reds are selected; each red is deselected, then the list and redCombo are
    /// cleared.
    /// </summary>
    public void DeselectRed()
    {
        if (redGroup.Count > 0)
        {
            foreach (CreepREDv2 red in redGroup)
            {
                red.Deselect();
            }
            redGroup.Clear();
            redCombo = 0;
        }
    }
    
    
    /// <summary>
    /// Clears every other colour's selection and any earlier reds before recording red for
    /// SelectVirus, so a new red group always starts empty.
    /// </summary>
    public void ComboRed()    //Identifies which virus is being combo'ed
    {
        DeselectRed();
        DeselectLanterns();
        DeselectBlue();
        DeselectPink();
        DeselectOrange();
        DeselectBombs();
        DeselectFury();
        DeselectRepairBot();
        SelectVirus(virus.red);
    }
    
    
    /// <summary>
    /// Success needs the current tray icon to name this red type, or, in a boss fight with boss 1
    /// or 3, daBoss slot 1 to accept it; in any other boss fight it fails. Each red then either
    /// bursts or plays Incorrect.
    /// </summary>
    public void KillRedGroup()
    {
        starSlot = 0;
        spawnOrb = false;
        killType = 4;
        if(Globals.inverted) 
        {
            killType = 12;
        }
        if(reqVirus[killType] == icons[0].spriteName && !Globals.bossFight)
        {
            spawnOrb = true;
        }
        if (Globals.bossFight)
        {
            if (Globals.boss1Active || Globals.boss3Active)
            {
                spawnOrb = daBoss.IsVirusCorrect(1);
            }
        }
        foreach (CreepREDv2 red in redGroup)
        {
            if(spawnOrb)
            {
                if (doublePanel)
                {
                    StartCoroutine(FinalBoss_PanelManager.instance.SetPanel(false));
                }
                Globals.fX.SpawnOrb2(red.transform);
                // starSlot gives each dying red its own soft star, so the group must not be larger
                // than the softStar array.
                FxCommander.softStar[starSlot].startColor = checkerColor[1];
                FxCommander.softStarBaby[starSlot].startColor = checkerColor[1];
                FxCommander.softStar[starSlot].transform.position = red.transform.position;
                FxCommander.softStar[starSlot].Play();
                starSlot += 1;
                red.Die();
            }
            else
            {
                red.Incorrect();
            }
        }
        if(spawnOrb)
        {
            IncreaseCombo();
        }
        else
        {
            KillCombo();
        }
        // A failed kill in an inverto level shocks the globe only when the tray wanted the other
        // polarity of red.
        if(!spawnOrb)
        {
            if(director.inverto)
            {
                if(InvertoChecker(killType))
                {
                    ElectrifyBad();
                }
            }
        }
        redCombo = 0;
        // Random.Range with ints excludes the upper bound, so this plays sound 9 or 10.
        Globals.sfx.PlaySound(UnityEngine.Random.Range(9,11));
        spawnOrb = false;
        redGroup.Clear();
        // Red clears its checkers at once, unlike lanterns, greens and bombs, which clear after a
        // delay.
        ClearCheckerCounter();
        StartCoroutine(CycleIconTray());
    }
    
    
    /// <summary>
    /// Builds the shared four-point line at width 18 with welded joins. It must exist before
    /// FixedUpdate draws, and Start calls this one frame after loading.
    /// </summary>
    public void InitialiseLine()
    {
        VectorLine.SetCamera(mainCamera);
        linePoints = new Vector3[4];
        line = new VectorLine("Line", linePoints, lineMaterial, 18, LineType.Continuous);
        line.joins = Joins.Weld;
        line.minDrawIndex = 0;
    }
    
    /// <summary>
    /// Has no empty check, so it always zeroes and redraws the line, which erases it from the
    /// screen.
    /// </summary>
    public void DeselectGreen()
    {
        foreach (CreepGreen green in greenGroup)     //Turn off Special Effects for all Greens
        {
            green.DeSelect();
        }
        greenCombo = 0;
        greenGroup.Clear();
        line.ZeroPoints();
        line.Draw();
    }
    
    
    public void ComboGreen()
    {
        DeselectLanterns();
        DeselectBlue();
        DeselectRed();
        DeselectPink();
        DeselectOrange();
        DeselectBombs();
        DeselectFury();
        DeselectRepairBot();
        SelectVirus(virus.green);
    }
    
    
    /// <summary>
    /// Same decision as red, using daBoss slot 2 and checker colour 2. The line is erased before
    /// the tray cycles, and the checkers clear after 0.4 s.
    /// </summary>
    public IEnumerator KillGreenGroup()
    {
        starSlot = 0;
        killType = 5;
        if(Globals.inverted) 
        {
            killType = 13;
        }
        spawnOrb = false;
        if(reqVirus[killType] == icons[0].spriteName && !Globals.bossFight)
        {
            spawnOrb = true;
        }
        if (Globals.bossFight)
        {
            if (Globals.boss1Active || Globals.boss3Active)
            {
                spawnOrb = daBoss.IsVirusCorrect(2);
            }
        }
        foreach (CreepGreen green in greenGroup)
        {
            if(spawnOrb)
            {
                if (doublePanel)
                {
                    StartCoroutine(FinalBoss_PanelManager.instance.SetPanel(false));
                }
                Globals.fX.SpawnOrb2(green.transform);
                FxCommander.softStar[starSlot].startColor = checkerColor[2];
                FxCommander.softStarBaby[starSlot].startColor = checkerColor[2];
                FxCommander.softStar[starSlot].transform.position = green.transform.position;
                FxCommander.softStar[starSlot].Play();
                // Die on a green is a coroutine, so it is started here and not called.
                StartCoroutine(green.Die());
                starSlot += 1;
            }
            else
            {
                green.Incorrect();
            }
        }
        if(spawnOrb)
        {
            IncreaseCombo();
        }
        else
        {
            KillCombo();
        }
        if(!spawnOrb)
        {
            if(director.inverto)
            {
                if(InvertoChecker(killType))
                {
                    ElectrifyBad();
                }
            }
        }
        line.ZeroPoints();
        line.Draw();
        spawnOrb = false;
        greenGroup.Clear();
        // The tray cycle starts one frame after the group is cleared.
        yield return null;
        StartCoroutine(CycleIconTray());
        Invoke("ClearCheckerCounter", 0.4f);
    }
    
    
    /// <summary>
    /// Only acts when blues are selected; it resets blueCombo along with the list.
    /// </summary>
    public void DeselectBlue()
    {
        if (blueGroup.Count > 0)
        {
            foreach (CreepPurple blue in blueGroup)
            {
                blue.Deselect();
            }
            blueGroup.Clear();
            blueCombo = 0;
        }
    }
    
    
    public void ComboBlue()
    {
        DeselectBlue();
        DeselectLanterns();
        DeselectRed();
        DeselectPink();
        DeselectOrange();
        DeselectBombs();
        DeselectFury();
        DeselectRepairBot();
        SelectVirus(virus.blue);
    }
    
    
    /// <summary>
    /// Blue belongs to the second boss: in a boss fight only boss 2 or 4 can accept it, through
    /// daSecondBoss slot 0, and with doublePanel a hit calls SetPanel(true).
    /// </summary>
    public void KillBlueGroup()
    {
        starSlot = 0;
        killType = 6;
        if(Globals.inverted) 
        {
            killType = 14;
        }
        spawnOrb = false;
        if (reqVirus[killType] == icons[0].spriteName && !Globals.bossFight)
        {
            spawnOrb = true;
        }
        if (Globals.bossFight)
        {
            if (Globals.boss2Active || Globals.boss4Active)
            {
                spawnOrb = daSecondBoss.IsVirusCorrect(0);
            }
        }
        foreach (CreepPurple blue in blueGroup)
        {
            if(spawnOrb)
            {
                if (doublePanel)
                {
                    StartCoroutine(FinalBoss_PanelManager.instance.SetPanel(true));
                }
                Globals.fX.SpawnOrb2(blue.transform);
                FxCommander.softStar[starSlot].startColor = checkerColor[3];
                FxCommander.softStarBaby[starSlot].startColor = checkerColor[3];
                FxCommander.softStar[starSlot].transform.position = blue.transform.position;
                FxCommander.softStar[starSlot].Play();
                starSlot += 1;
                StartCoroutine(blue.Die());
            }
            else
            {
                blue.Incorrect();
            }
        }
        if(spawnOrb)
        {
            IncreaseCombo();
        }
        else
        {
            KillCombo();
        }
        if(!spawnOrb)
        {
            if(director.inverto)
            {
                if(InvertoChecker(killType))
                {
                    ElectrifyBad();
                }
            }
        }
        // Sound 37 plays whether or not the kill succeeded.
        Globals.sfx.PlaySound(37);
        blueGroup.Clear();
        blueCombo = 0;
        spawnOrb = false;
        ClearCheckerCounter();
        StartCoroutine(CycleIconTray());
    }
    
    
    /// <summary>
    /// Also clears any earlier pink selection before recording pink.
    /// </summary>
    public void ComboPink()        //Identifies which virus is being combo'ed
    {
        DeselectBlue();
        DeselectLanterns();
        DeselectRed();
        DeselectGreen();
        DeselectOrange();
        DeselectBombs();
        DeselectFury();
        DeselectPink();
        DeselectRepairBot();
        SelectVirus(virus.pink);
    }
    
    
    /// <summary>
    /// Starts KillPinky as a coroutine on this component.
    /// </summary>
    public void KillPink(Transform pinky)
    {
        StartCoroutine(KillPinky(pinky));
    }
    
    
    /// <summary>
    /// The tapped pink is passed to every selected object through GetPinkBombed, on success and on
    /// failure alike. Success uses daSecondBoss slot 1 for boss 2 or 4. After 0.35 s the tapped
    /// pink alone gets softStar 0, four orbs at its orb points, and dies; on failure only it plays
    /// PersonalIncorrect.
    /// </summary>
    public IEnumerator KillPinky(Transform pinky)
    {
        killType = 7;
        if(Globals.inverted) 
        {
            killType = 15;
        }
        spawnOrb = false;
        pinkCombo = 0;
        var thePinky = pinky.GetComponent<Creep4Eyes>();
        if (reqVirus[killType] == icons[0].spriteName && !Globals.bossFight)
        {
            spawnOrb = true;
        }
        if (Globals.bossFight)
        {
            if (Globals.boss2Active || Globals.boss4Active)
            {
                spawnOrb = daSecondBoss.IsVirusCorrect(1);
            }
        }
        foreach (GameObject target in pinkGroup)
        {
            if (spawnOrb)
            {
                if (doublePanel)
                {
                    StartCoroutine(FinalBoss_PanelManager.instance.SetPanel(true));
                }
                target.SendMessage("GetPinkBombed", pinky);
            }
            else
            {
                target.SendMessage("GetPinkBombed", pinky);
            }
        }
        if(spawnOrb)
        {
            yield return new WaitForSeconds(0.35f);
            FxCommander.softStar[0].startColor = checkerColor[4];
            FxCommander.softStarBaby[0].startColor = checkerColor[4];
            FxCommander.softStar[0].transform.position = pinky.position;
            FxCommander.softStar[0].Play();
            Globals.fX.SpawnOrb2(thePinky.orbPt1);
            Globals.fX.SpawnOrb2(thePinky.orbPt2);
            Globals.fX.SpawnOrb2(thePinky.orbPt3);
            Globals.fX.SpawnOrb2(thePinky.orbPt4);
            thePinky.Die();
            IncreaseCombo();   //INCREASE COMBO - ORB SUCCESS
        }
        else
        {
            KillCombo();
            StartCoroutine(thePinky.PersonalIncorrect());
        }
        if(!spawnOrb)
        {
            if(director.inverto)
            {
                if(InvertoChecker(killType))
                {
                    ElectrifyBad();
                }
            }
        }
        // The tray cycles and the list clears before the final 0.3 s wait, and the checkers clear
        // only after that wait.
        StartCoroutine(CycleIconTray());
        pinkGroup.Clear();
        spawnOrb = false;
        Globals.sfx.PlaySound(UnityEngine.Random.Range(9,11));
        yield return new WaitForSeconds(0.3f);
        ClearCheckerCounter();
    }
    
    
    /// <summary>
    /// Sends DeHighLight to every selected object, then clears the list and resets pinkCombo.
    /// </summary>
    public void DeselectPink()
    {
        if (pinkGroup.Count > 0)
        {
            foreach(GameObject target in pinkGroup)
            {
                target.SendMessage("DeHighLight");
            }
            pinkGroup.Clear();
            pinkCombo = 0;
        }
    }
    
    
    /// <summary>
    /// Drops the other selections without clearing orangeGroup, so oranges already tapped stay
    /// listed.
    /// </summary>
    public void ComboOrange()
    {
        DeselectBlue();
        DeselectLanterns();
        DeselectRed();
        DeselectGreen();
        DeselectPink();
        DeselectBombs();
        DeselectRepairBot();
        SelectVirus(virus.orange);
    }

    
    /// <summary>
    /// Every listed orange pops its head up, orangeStatus rises by one, and the checkers show
    /// orangeGroup.Count in orange.
    /// </summary>
    public void TappedOranges()
    {
        foreach (CreepQuadro orange in orangeGroup)
        {
            if (orange != null)
            {
                StartCoroutine(orange.HeadsUp());
            }
        }
        Globals.sfx.PlaySound(2);
        orangeStatus += 1;
        CheckerCounter("orange");
        Globals.sfx.PlaySound(20);
    }
    
    
    /// <summary>
    /// killType is set even when fewer than four oranges are listed; in that case nothing else
    /// happens. With four or more, success uses the tray check, or daBoss slot 3 for boss 1 or 3.
    /// </summary>
    public void KillOranges()
    {
        killType = 8;
        if(Globals.inverted) 
        {
            killType = 16;
        }
        if (orangeGroup.Count >= 4)        //BUH-BYE ORANGES
        {
            starSlot = 0;
            spawnOrb = false;
            if(reqVirus[killType] == icons[0].spriteName && !Globals.bossFight)
            {
                spawnOrb = true;
            }
            if (Globals.bossFight)
            {
                if (Globals.boss1Active || Globals.boss3Active)
                {
                    spawnOrb = daBoss.IsVirusCorrect(3);
                }
            }
            foreach (CreepQuadro orange in orangeGroup)
            {
                
                if(spawnOrb)
                {
                    if (orange != null)
                    {
                        // Only the first four oranges get orbs and soft stars, but every non-null
                        // orange is told to die.
                        if (starSlot < 4)
                        {
                            if (doublePanel)
                            {
                                StartCoroutine(FinalBoss_PanelManager.instance.SetPanel(false));
                            }
                            Globals.fX.SpawnOrb2(orange.transform);
                            FxCommander.softStar[starSlot].startColor = checkerColor[5];
                            FxCommander.softStarBaby[starSlot].startColor = checkerColor[5];
                            FxCommander.softStar[starSlot].transform.position = orange.transform.position;
                            FxCommander.softStar[starSlot].Play();
                            starSlot += 1;
                        }
                        StartCoroutine(orange.Die());
                    }
                }
                else
                {
                    if (orange != null)
                    {
                        orange.Incorrect();
                    }
                }
            }
            if(spawnOrb)
            {
                IncreaseCombo();
            }
            else
            {
                KillCombo();
            }
            if(!spawnOrb)
            {
                if(director.inverto)
                {
                    if(InvertoChecker(killType))
                    {
                        ElectrifyBad();
                    }
                }
            }
            Globals.sfx.PlaySound(8);
            spawnOrb = false;
            orangeGroup.Clear();
            StartCoroutine(CycleIconTray());
            ClearCheckerCounter();
            // After a kill, orangeStatus is set to 1, not 0.
            orangeStatus = 1;
        }
    }
    
    
    /// <summary>
    /// Sends each orange back into the ground with DigIn but leaves orangeGroup and orangeStatus
    /// unchanged; only KillOranges and Start reset them.
    /// </summary>
    public void DeselectOrange()
    {
        if (orangeGroup.Count > 0)
        {
            foreach (CreepQuadro orange in orangeGroup)
            {
                if (orange != null)
                {
                    StartCoroutine(orange.DigIn());
                }
            }
        }
    }
    
    
    /// <summary>
    /// Darkens the shared bomb material to black; KillBombs and DeselectBombs fade it back to
    /// white.
    /// </summary>
    public void TappedBomb()
    {
        DeselectLanterns();
        DeselectBlue();
        DeselectRed();
        DeselectPink();
        DeselectOrange();
        DeselectFury();
        DeselectRepairBot();
        bombMat.color = Color.black;
        SelectVirus(virus.bomb);
    }
    
    
    /// <summary>
    /// Fetches the director's virus 0 into tenseiVirus. Success uses daSecondBoss slot 2 for boss 2
    /// or 4. Every non-null bomb runs DieBomb whether or not the kill succeeded, while only a
    /// success adds orbs and soft stars.
    /// </summary>
    public IEnumerator KillBombs()
    {
        spawnOrb = false;
        purpleCombo = 0;
        starSlot = 0;
        tenseiVirus = director.GetVirus(0);
        if (Globals.inverted)
        {
            killType = 17;
        }
        if (reqVirus[killType] == icons[0].spriteName && !Globals.bossFight)
        {
            spawnOrb = true;
        }
        if (Globals.bossFight)
        {
            if (Globals.boss2Active || Globals.boss4Active)
            {
                spawnOrb = daSecondBoss.IsVirusCorrect(2);
            }
        }
        foreach (CreepBomb bomb in bombGroup)
        {
            if (spawnOrb)
            {
                if (doublePanel)
                {
                    StartCoroutine(FinalBoss_PanelManager.instance.SetPanel(true));
                }
                Globals.fX.SpawnOrb2(bomb.transform);
                FxCommander.softStar[starSlot].startColor = checkerColor[6];
                FxCommander.softStarBaby[starSlot].startColor = checkerColor[6];
                FxCommander.softStar[starSlot].transform.position = bomb.transform.position;
                FxCommander.softStar[starSlot].Play();
                starSlot += 1;
            }
            if(bomb != null)
            {
                StartCoroutine(bomb.DieBomb());
            }
        }
        // One frame later, the material fades back and every bombed object is told to recover.
        yield return null;
        StartCoroutine(BombFadeBack());
        foreach (GameObject bombed in bombedStuff)
        {
            if(bombed != null)
            {
                bombed.SendMessage("BombRecover");
            }
        }
        if(spawnOrb)
        {
            IncreaseCombo();
        }
        else
        {
            KillCombo();
        }
        if(!spawnOrb)
        {
            if(director.inverto)
            {
                if(InvertoChecker(killType))
                {
                    ElectrifyBad();
                }
            }
        }
        bombedStuff.Clear();
        bombGroup.Clear();
        spawnOrb = false;
        Globals.sfx.PlaySound(UnityEngine.Random.Range(9,11));
        StartCoroutine(CycleIconTray());
        Invoke("ClearCheckerCounter", 0.3f);
    }
    
    
    /// <summary>
    /// Only acts when bombs are selected: it fades the material, unhighlights bombs, restores
    /// bombed objects and clears both lists.
    /// </summary>
    public void DeselectBombs()
    {
        if (bombGroup.Count >0 )
        {
            StartCoroutine(BombFadeBack());
            foreach (CreepBomb bomb in bombGroup)
            {
                if (bomb != null)
                {
                    bomb.DeHighLight();
                }
            }
            foreach (GameObject bombed in bombedStuff)
            {
                if (bombed != null)
                {
                    bombed.SendMessage("BombRecover");
                }
            }
            bombedStuff.Clear();
            bombGroup.Clear();
            purpleCombo = 0;
        }
    }
    
    
    /// <summary>
    /// Fades the bomb material from black toward white over about 1/3 s (deltaTime × 3), then sets
    /// it to white.
    /// </summary>
    public IEnumerator BombFadeBack()
    {
        float time = 0;
        while(time < 1)
        {
            bombMat.color = Color.Lerp(Color.black, Color.white, time);
            time += Time.deltaTime * 3;
            yield return null;
        }
        bombMat.color = Color.white;
    }
    
    
    /// <summary>
    /// Drops the other selections and records fury; the fury list itself is left as it is.
    /// </summary>
    public void TappedFury()
    {
        DeselectLanterns();
        DeselectBlue();
        DeselectRed();
        DeselectPink();
        DeselectOrange();
        DeselectBombs();
        DeselectRepairBot();
        SelectVirus(virus.fury);
    }
    
    
    /// <summary>
    /// Turns the camera rig toward a virus. Slerp starts from the current rotation each frame with
    /// a growing t, so the turn speeds up as it goes: at t 0.5 each frame closes half of the
    /// remaining angle. It stops after about 1 s, or as soon as ballRotating is set.
    /// </summary>
    public IEnumerator CameraTrackFury(Transform virusRot)
    {
        float time = 0;
        var targetRotation = Quaternion.LookRotation(virusRot.position - camRoot.position);
        while(time < 1 && !ballRotating)
        {
            camRoot.rotation = Quaternion.Slerp(camRoot.rotation, targetRotation, time);
            time += Time.deltaTime;
            yield return null;
        }
    }
    
    
    /// <summary>
    /// Aligns the bullet root with the virus, then spins it 3.5 degrees a frame and orbits the
    /// camera by the same angle around the root's right axis. The motion is per frame, not per
    /// second, and the loop runs until bulletMoving is cleared elsewhere.
    /// </summary>
    public IEnumerator CameraTrackBullet(Transform theVirus)
    {
        bulletMoving = true;
        bulletTime = 0;
        furybulletroot.rotation = theVirus.rotation;
        BulletActivate();
        while(bulletMoving)
        {
            furybulletroot.Rotate(3.5f, 0, 0);
            bulletTime += Time.deltaTime;
            camRoot.RotateAround(furyBulletRoot.position, furyBulletRoot.right, 3.5f);
            yield return null;
        }
    }
    
    /// <summary>
    /// Brings the camera rig back to the origin in about 1/4 s. The extra orbit angle falls from 2
    /// to 0 degrees a frame as time goes from 0 to 1.
    /// </summary>
    public IEnumerator RevertCam()
    {
        float time = 0; 
        float angle = 0;
        while(time < 1)
        {
            // Each frame moves the rig part of the way toward the origin; as t nears 1, the
            // position reaches zero.
            camRoot.position = Vector3.Slerp(camRoot.position, Vector3.zero, time);
            time += Time.deltaTime * 4;
            angle = time * -2 + 2;
            camRoot.RotateAround(furyBulletRoot.position, furyBulletRoot.right, angle);
            yield return null;
        }
    }
    
    public void BulletSplash()
    {
        furyBullet.Splash();
    }
    
    /// <summary>
    /// The explosion and the camera return run at the same time.
    /// </summary>
    public void BulletExplode()
    {
        StartCoroutine(furyBullet.Explode());
        StartCoroutine(RevertCam());
    }

    public void BulletActivate() 
    {
        furyBullet.Activate();
    }
    
    /// <summary>
    /// Only acts when furies are selected; it unhighlights each non-null fury and resets furyCombo.
    /// </summary>
    public void DeselectFury()
    {
        if (furyGroup.Count > 0)
        {
            foreach (CreepFury fury in furyGroup)
            {
                if (fury != null)
                {
                    fury.DeHighLight();
                }
            }
            furyGroup.Clear();
            furyCombo = 0;
        }
    }
    
    
    /// <summary>
    /// Needs four or more furies. Success uses daSecondBoss slot 3 for boss 2 or 4.
    /// </summary>
    public void KillFury()
    {
        if (furyGroup.Count >= 4)
        {
            killType = 10;
            starSlot = 0;
            spawnOrb = false;
            if (Globals.inverted)
            {
                killType = 18;
            }
            if (reqVirus[killType] == icons[0].spriteName && !Globals.bossFight)
            {
                spawnOrb = true;
            }
            if (Globals.bossFight)
            {
                if (Globals.boss2Active || Globals.boss4Active)
                {
                    spawnOrb = daSecondBoss.IsVirusCorrect(3);
                }
            }
            foreach (CreepFury fury in furyGroup)
            {
                if (spawnOrb)
                {
                    if (doublePanel)
                    {
                        StartCoroutine(FinalBoss_PanelManager.instance.SetPanel(true));
                    }
                    Globals.fX.SpawnOrb2(fury.transform);
                    FxCommander.softStar[starSlot].startColor = checkerColor[7];
                    FxCommander.softStarBaby[starSlot].startColor = checkerColor[7];
                    FxCommander.softStar[starSlot].transform.position = fury.transform.position;
                    FxCommander.softStar[starSlot].Play();
                    starSlot += 1;
                    // The star slot wraps after index 4, so six furies use slots 0, 1, 2, 3, 4, 0,
                    // and softStar needs five entries.
                    if(starSlot > 4) 
                    {
                        starSlot = 0;
                    }
                    if (fury != null)
                    {
                        StartCoroutine(fury.Die());
                    }
                }
                else
                {
                    if (fury != null)
                    {
                        fury.Incorrect();
                    }
                }
            }
            if (spawnOrb)
            {
                IncreaseCombo();
            }
            else
            {
                KillCombo();
            }
            if(!spawnOrb)
            {
                if(director.inverto)
                {
                    if(InvertoChecker(killType))
                    {
                        ElectrifyBad();
                    }
                }
            }
            spawnOrb = false;
            furyGroup.Clear();
            StartCoroutine(CycleIconTray());
            ClearCheckerCounter();
            furyCombo = 0;
        }
    }
    
    
    /// <summary>
    /// Must run before ComboRepairBot or DeselectRepairBot uses repairMaster.
    /// </summary>
    public void InitRepairBot()
    {
        repairMaster = GetComponent<RepairMaster>();
    }
    
    
    /// <summary>
    /// Finds every object tagged RepairBot at this moment and highlights it; CycleBot later walks
    /// them in the order returned here, starting at botKills 0.
    /// </summary>
    public void ComboRepairBot()
    {
        DeselectLanterns();
        DeselectBlue();
        DeselectRed();
        DeselectPink();
        DeselectOrange();
        DeselectBombs();
        DeselectFury();
        SelectVirus(virus.bot);
        botKills = 0;
        bots = null;
        bots = GameObject.FindGameObjectsWithTag("RepairBot");
        foreach(GameObject bot in bots)
        {
            if(bot != null)
            {
                bot.GetComponent<RepairBot>().HighLight();
            }
        }
        Globals.sfx.PlaySound(6);
        repairMaster.ActivatePie();
    }
    
    
    /// <summary>
    /// bots is non-null only between ComboRepairBot and this call, so the pie is not closed when no
    /// bot selection exists.
    /// </summary>
    public void DeselectRepairBot()
    {
        if (bots != null)
        {
            StartCoroutine(repairMaster.DeactivatePie());
            foreach(GameObject bot in bots)
            {
                if(bot != null)
                {
                    bot.GetComponent<RepairBot>().DeHighLight();
                }
            }
            bots = null;
        }
    }
    
    
    /// <summary>
    /// Needs bots from ComboRepairBot. Each call explodes the next bot, good when who equals the
    /// folded icon index and bad otherwise, and returns whether bots remain. Example with three
    /// bots: the calls return true, true, false, and a fourth call explodes nothing and returns
    /// false.
    /// </summary>
    public bool CycleBot(int who)
    {
        if (botKills <= bots.Length - 1)
        {
            if (who == GetCurrentIcon()) 
            {
                StartCoroutine(bots[botKills].GetComponent<RepairBot>().GoodExplode());
                IncreaseCombo();
                repairMatches = true;
            } 
            else 
            {
                StartCoroutine(bots[botKills].GetComponent<RepairBot>().BadExplode());
                KillCombo();
                repairMatches = false;
            }
            botKills += 1;
            if (botKills > bots.Length - 1) 
            {
                return false;
            } 
            else 
            {
                return true;
            }
        } 
        else 
        {
            return false;
        }
    }
    
    
    /// <summary>
    /// Reports whether the last bot handled by CycleBot matched the icon.
    /// </summary>
    public bool RepairCheck()
    {
        return repairMatches;
    }
    
    
    public void DeselectAllVirus()
    {
        DeselectBlue();
        DeselectLanterns();
        DeselectRed();
        DeselectGreen();
        DeselectOrange();
        DeselectBombs();
        DeselectFury();
        DeselectPink();
        DeselectRepairBot();
    }
    
    
    /// <summary>
    /// For the given colour, tints all four checkers and animates the first N, where N is that
    /// colour's count or list size; the rest are disabled. Example: two reds animate checkers 0 and
    /// 1 and disable 2 and 3. An unknown colour name changes nothing.
    /// </summary>
    public void CheckerCounter(string color)         //Identifies and applies color to checkers
    {
        switch (color)
        {
            case "yellow":
            {
                for (int i=0; i<4; i++)
                {
                    switch (whichColor)
                    {
                        case "yellow":
                            checkers[i].color = checkerColor[0];
                            break;
                        
                        case "red":
                            checkers[i].color = checkerColor[1];
                            break;
                        
                        case "green":
                            checkers[i].color = checkerColor[2];
                            break;
                        
                        case "blue":
                            checkers[i].color = checkerColor[3];
                            break;
                    }
                    if(yellowArray[i] != null)
                    {
                        checkers[i].animation.Play("CheckMarker");
                    }
                    else
                    {
                        checkers[i].enabled = false;
                    }
                }
                break;
            }
            case "red": 
            {
                for (int i=0; i<4; i++)
                {
                    checkers[i].color = checkerColor[1];
                    if (redGroup.Count > i)
                    {
                        checkers[i].animation.Play("CheckMarker");
                    }
                    else
                    {
                        checkers[i].enabled = false;
                    }
                }
                break;
            }
            case "green": 
            {
                for (int i=0; i<4; i++)
                {
                    checkers[i].color = checkerColor[2];
                    if (greenCombo > i)
                    {
                        checkers[i].animation.Play("CheckMarker");
                    }
                    else
                    {
                        checkers[i].enabled = false;
                    }
                }
                break;
            }
            case "blue": 
            {
                for (int i=0; i<4; i++)
                {
                    checkers[i].color = checkerColor[3];
                    if (blueCombo > i)
                    {
                        checkers[i].animation.Play("CheckMarker");
                    }
                    else
                    {
                        checkers[i].enabled = false;
                    }
                }
                break;
            }
            case "pink": 
            {
                for (int i=0; i<4; i++)
                {
                    checkers[i].color = checkerColor[4];
                    if (pinkCombo > i)
                    {
                        checkers[i].animation.Play("CheckMarker");
                    }
                    else
                    {
                        checkers[i].enabled = false;
                    }
                }
                break;
            }
            case "orange": 
            {
                for (int i=0; i<4; i++)
                {
                    checkers[i].color = checkerColor[5];
                    if (orangeGroup.Count > i)
                    {
                        checkers[i].animation.Play("CheckMarker");
                    }
                    else
                    {
                        checkers[i].enabled = false;
                    }
                }
                break;
            }
            case "purple": 
            {
                for (int i=0; i<4; i++)
                {
                    checkers[i].color = checkerColor[6];
                    if (purpleCombo > i)
                    {
                        checkers[i].animation.Play("CheckMarker");
                    }
                    else
                    {
                        checkers[i].enabled = false;
                    }
                }
                break;
            }
            case "fury": 
            {
                for (int i=0; i<4; i++)
                {
                    checkers[i].color = checkerColor[7];
                    if (furyCombo > i)
                    {
                        checkers[i].animation.Play("CheckMarker");
                    }
                    else
                    {
                        checkers[i].enabled = false;
                    }
                }
                break;
            }
            default:
                break;
        }
    }
    
    
    /// <summary>
    /// ClearCheckerCounter is also started through Invoke by its name, so renaming it breaks those
    /// delayed calls.
    /// </summary>
    public void ClearCheckerCounter()
    {
        for (int i = 0; i < 4; i++)
        {
            checkers[i].animation.Play("CheckMarkerClear");
        }
    }
    
    
    /// <summary>
    /// Fills all four tray icons. A nonzero tutorialForce makes every icon the same name. In an
    /// inverto level, tutorialInverto forces the inverted name (+8); otherwise Random.Range(0, 11)
    /// gives 0 to 10 and values 5 and up keep the normal name, 6 chances in 11. Picks come from
    /// whichVirusToSpawn between startnum and virusCount - 1.
    /// </summary>
    public void InitIconTray()
    {
        if(whichVirusToSpawn[0] == 0)
        {
            startnum = 1;
        }
        else
        {
            startnum = 0;
        }
        for (int i = 0; i<4; i++)
        {
            if(director.tutorialForce != 0) 
            {
                icons[i].spriteName= reqVirus[director.tutorialForce];
            } 
            else 
            {
                if(director.inverto)
                {
                    if (director.tutorialInverto)
                    {
                        icons[i].spriteName = reqVirus[whichVirusToSpawn[UnityEngine.Random.Range(startnum, virusCount)] + 8];
                    }
                    else
                    {
                        if (UnityEngine.Random.Range(0, 11) >= 5) 
                        {
                            iconOffset = 0;
                        }
                        else 
                        {
                            iconOffset = 8;
                        }
                        icons[i].spriteName = reqVirus[whichVirusToSpawn[UnityEngine.Random.Range(startnum, virusCount)] + iconOffset];
                    }
                }
                else 
                {
                    icons[i].spriteName= reqVirus[whichVirusToSpawn[UnityEngine.Random.Range(startnum, virusCount)]];
                }
            }
        }
    }
    
    
    
    /// <summary>
    /// Returns the index of the first reqVirus entry equal to the current icon, with inverted names
    /// 11 to 18 folded onto 3 to 10 (minus 8). No match returns 0, the same as reqVirus[0].
    /// </summary>
    public int GetCurrentIcon()
    {
        var thisIcon = icons[0].spriteName;
        if (thisIcon == reqVirus[0])
        {
            return 0;
        }
        else if (thisIcon == reqVirus[1])
        {
            return 1;
        }
        else if (thisIcon == reqVirus[2])
        {
            return 2;
        }
        else if (thisIcon == reqVirus[3])
        {
            return 3;
        }
        else if (thisIcon == reqVirus[4])
        {
            return 4;
        }
        else if (thisIcon == reqVirus[5])
        {
            return 5;
        }
        else if (thisIcon == reqVirus[6])
        {
            return 6;
        }
        else if (thisIcon == reqVirus[7])
        {
            return 7;
        }
        else if (thisIcon == reqVirus[8])
        {
            return 8;
        }
        else if (thisIcon == reqVirus[9])
        {
            return 9;
        }
        else if (thisIcon == reqVirus[10])
        {
            return 10;
        }
        else if (thisIcon == reqVirus[11])
        {
            return 3;
        }
        else if (thisIcon == reqVirus[12])
        {
            return 4;
        }
        else if (thisIcon == reqVirus[13])
        {
            return 5;
        }
        else if (thisIcon == reqVirus[14])
        {
            return 6;
        }
        else if (thisIcon == reqVirus[15])
        {
            return 7;
        }
        else if (thisIcon == reqVirus[16])
        {
            return 8;
        }
        else if (thisIcon == reqVirus[17])
        {
            return 9;
        }
        else if (thisIcon == reqVirus[18])
        {
            return 10;
        }
        else 
        {
            return 0;
        }
    }
    
    
    /// <summary>
    /// Same lookup without folding, returning 0 to 18; no match also returns 0.
    /// </summary>
    public int AdvGetCurrentIcon()
    {
        var thisIcon = icons[0].spriteName;
        if (thisIcon == reqVirus[0]) 
        {
            return 0;
        } 
        else if (thisIcon == reqVirus[1]) 
        {
            return 1;
        } 
        else if (thisIcon == reqVirus[2]) 
        {
            return 2;
        } 
        else if (thisIcon == reqVirus[3]) 
        {
            return 3;
        } 
        else if (thisIcon == reqVirus[4]) 
        {
            return 4;
        } 
        else if (thisIcon == reqVirus[5]) 
        {
            return 5;
        } 
        else if (thisIcon == reqVirus[6]) 
        {
            return 6;
        } 
        else if (thisIcon == reqVirus[7]) 
        {
            return 7;
        } 
        else if (thisIcon == reqVirus[8]) 
        {
            return 8;
        } 
        else if (thisIcon == reqVirus[9]) 
        {
            return 9;
        } 
        else if (thisIcon == reqVirus[10]) 
        {
            return 10;
        } 
        else if (thisIcon == reqVirus[11]) 
        {
            return 11;
        } 
        else if (thisIcon == reqVirus[12]) 
        {
            return 12;
        } 
        else if (thisIcon == reqVirus[13]) 
        {
            return 13;
        } 
        else if (thisIcon == reqVirus[14]) 
        {
            return 14;
        } 
        else if (thisIcon == reqVirus[15]) 
        {
            return 15;
        } 
        else if (thisIcon == reqVirus[16]) 
        {
            return 16;
        } 
        else if (thisIcon == reqVirus[17]) 
        {
            return 17;
        } 
        else if (thisIcon == reqVirus[18]) 
        {
            return 18;
        } 
        else 
        {
            return 0;
        }
    }


    /// <summary>
    /// Must run before ElectrifyBad or ElectrifyGood, which play these two child particle systems.
    /// </summary>
    public void InitElectric()
    {
        electricGood = globe.transform.FindChild("ElectricGood").GetComponent<ParticleSystem>();
        electricBad = globe.transform.FindChild("ElectricBad").GetComponent<ParticleSystem>();
    }
    
    
    public void ElectrifyBad()
    {
        Globals.sfx.PlaySound(24);
        electricBad.Play();
        CameraShake();
    }
    
    
    public void ElectrifyGood()
    {
        electricGood.Play();
        CameraShake();
    }
    
    
    /// <summary>
    /// Tints the screen splash with the first checker's colour. In a boss fight it only shakes.
    /// Otherwise a kill counts when killType is 100 or more, or when its name matches icons[0]; a
    /// miss, or a call during a running animation, adds one to director.failCount. A counted kill
    /// resets failCount to 0.
    /// </summary>
    public IEnumerator CycleIconTray()
    {
        screenSplash.color = checkers[0].color;
        screenSplash.animation.Play();
        if(Globals.bossFight)
        {
            CameraShake();
            yield break;
        }
        if (killType >= 100 || reqVirus[killType] == icons[0].spriteName)
        {
            if(!trayActive)
            {
                trayActive = true;
                director.failCount = 0;
                // Antibiotics (200) play the poof without counting an orb. Other counted kills
                // raise the orb pitch and orb count, and 100 also adds a combo step.
                if (killType == 200) 
                {
                    Globals.sfx.PlaySound(45);
                    FxCommander.magicPoof.Play();
                } 
                else 
                {
                    if(killType == 100)
                    {
                        IncreaseCombo();
                    }
                    Globals.sfx.PlayDynamicSound(38, orbPitch);
                    orbPitch += 0.05f;
                    theTimer.IncreaseOrbs();
                }
                CameraShake();
                // Remaining orbs are read one frame after IncreaseOrbs.
                yield return null;
                var remainingOrbs = theTimer.GetRemainingOrbs();
                if(Globals.inverted) 
                {
                    ElectrifyGood();
                } 
                else 
                {
                    if (remainingOrbs != 0)
                    {
                        StartCoroutine(nucleusCode.ShortBurst());
                    }
                }
                float t = 0;
                for (int i = 1; i < 4; i++) 
                {
                    iconTemp[i] = icons[i].transform.localPosition.x;
                }
                icons[0].animation.Play("TrayIconClear");
                // After the clear animation, icon 0 is moved to the off-tray start, shrunk, and
                // given a new random name by the same rules as InitIconTray.
                yield return new WaitForSeconds(0.25f);
                icons[0].transform.localPosition = trays[4].localPosition;
                icons[0].transform.localScale = new Vector3(iconSmall, iconSmall, iconSmall);
                if(director.tutorialForce != 0) 
                {
                    icons[0].spriteName = reqVirus[director.tutorialForce];
                } 
                else 
                {
                    if(director.inverto)
                    {
                        if (director.tutorialInverto)
                        {
                            icons[0].spriteName = reqVirus[whichVirusToSpawn[UnityEngine.Random.Range(startnum, virusCount)]+ 8];
                        }
                        else
                        {
                            if (UnityEngine.Random.Range(0, 11) >= 5) 
                            {
                                iconOffset = 0;
                            }
                            else 
                            {
                                iconOffset = 8;
                            }
                            icons[0].spriteName = reqVirus[whichVirusToSpawn[UnityEngine.Random.Range(startnum, virusCount)] + iconOffset];
                        }
                    }
                    else 
                    {
                        icons[0].spriteName = reqVirus[whichVirusToSpawn[UnityEngine.Random.Range(startnum, virusCount)]];
                    }
                }
                // Outside arcade, when three or fewer orbs remain, the new back icon is hidden.
                if (remainingOrbs <= 3 && !Globals.arcadeMode)
                {
                    icons[0].enabled = false;
                }
                var icon0 = icons[0].transform.localPosition.y;
                icons[1].animation.Play("TrayIconGrow");
                // Over about 1/3 s, icons 1 to 3 slide in x to trays 0 to 2 while icon 0 slides in
                // y to the back slot; SmoothStep eases both ends of the slide.
                while(t < 1)
                {
                    var subTempX1 = Mathf.SmoothStep(iconTemp[1], trays[0].localPosition.x, t);
                    Vector3 icon1Pos = icons[1].transform.localPosition;
                    icon1Pos.x = subTempX1;
                    icons[1].transform.localPosition = icon1Pos;
                    var subTempX2 = Mathf.SmoothStep(iconTemp[2], trays[1].localPosition.x, t);
                    Vector3 icon2Pos = icons[2].transform.localPosition;
                    icon2Pos.x = subTempX2;
                    icons[2].transform.localPosition = icon2Pos;
                    var subTempX3 = Mathf.SmoothStep(iconTemp[3], trays[2].localPosition.x, t);
                    Vector3 icon3Pos = icons[3].transform.localPosition;
                    icon3Pos.x = subTempX3;
                    icons[3].transform.localPosition = icon3Pos;
                    var subTempY = Mathf.SmoothStep(icon0, trays[3].localPosition.y, t);
                    Vector3 icon0Pos = icons[0].transform.localPosition;
                    icon0Pos.y = subTempY;
                    icons[0].transform.localPosition = icon0Pos;
                    t += Time.deltaTime * 3;
                    yield return null;
                }
                icons[1].transform.localPosition = trays[0].localPosition;
                icons[2].transform.localPosition = trays[1].localPosition;
                icons[3].transform.localPosition = trays[2].localPosition;
                icons[0].transform.localPosition = trays[3].localPosition;
                // Rotates the array by one. Example: [A,B,C,D,X] becomes [B,C,D,A,A], so the old
                // front icon becomes icons[3] and icons[4] keeps a copy of it.
                icons[4] = icons[0];
                for (int i = 0; i < 4; i++) 
                {
                    icons[i] = icons[i+1];
                }
                // After antibiotics with three or fewer orbs left outside arcade, the first
                // remainingOrbs icons are shown again.
                if (killType == 200 && remainingOrbs <= 3 && !Globals.arcadeMode)
                {
                    for (int i = 0; i < remainingOrbs; i++)
                    {
                        icons[i].enabled = true;
                    }
                }
                trayActive = false;
                yield break;
            }
        }
        director.failCount += 1;
    }
    
    public void ResetOrbPitch()
    {
        orbPitch = 1;
    }
    
    
    /// <summary>
    /// Stop before Play restarts the error animation from the beginning even if it is still
    /// running.
    /// </summary>
    public void DNAError(int num)
    {
        dnaErrorTxt.animation.Stop();
        dnaErrorTxt.animation.Play();
    }
    
    
    /// <summary>
    /// Shows only the chosen ability buttons. A single button is centred at x 0, two buttons sit at
    /// -64 and 52, and all three keep their scene positions; none hides the biolaser button's
    /// parent. Each Init method fetches its own counter and icon, so an ability's cooldown needs
    /// its Init to have run.
    /// </summary>
    public void InitAbilities()
    {
        bioLaserON = false;
        injectionON = false;
        bioticsON = false;
        switch (showAbility)
        {
            case ability.none:
                button_biolaser.transform.parent.gameObject.SetActive(false);
                break;
            
            case ability.biolaser:
                button_biolaser.gameObject.SetActive(true);
                var locPos = button_biolaser.transform.localPosition;
                locPos.x = 0;
                button_biolaser.transform.localPosition = locPos;
                InitBiolaser();
                button_injection.gameObject.SetActive(false);
                button_biotics.gameObject.SetActive(false);
                break;
                
            case ability.bio_and_inject:
                button_biolaser.gameObject.SetActive(true);
                var locPosBio = button_biolaser.transform.localPosition;
                locPosBio.x = -64;
                button_biolaser.transform.localPosition = locPosBio;
                InitBiolaser();
                button_injection.gameObject.SetActive(true);
                var locPosInject = button_injection.transform.localPosition;
                locPosInject.x = 52;
                button_injection.transform.localPosition = locPosInject;
                InitInjection();
                button_biotics.gameObject.SetActive(false);
                break;
            
            case ability.all3:
                button_biolaser.gameObject.SetActive(true);
                InitBiolaser();
                button_injection.gameObject.SetActive(true);
                InitInjection();
                button_biotics.gameObject.SetActive(true);
                InitBiotics();
                break;
            
            case ability.inject:
                button_biolaser.gameObject.SetActive(false);
                button_injection.gameObject.SetActive(true);
                var locPosInject2 = button_injection.transform.localPosition;
                locPosInject2.x = 0;
                button_injection.transform.localPosition = locPosInject2;
                InitInjection();
                button_biotics.gameObject.SetActive(false);
                break;
            
            case ability.biotics:
                button_biolaser.gameObject.SetActive(false);
                button_injection.gameObject.SetActive(false);
                button_biotics.gameObject.SetActive(true);
                var locPosAnti = button_biotics.transform.localPosition;
                locPosAnti.x = 0;
                button_biotics.transform.localPosition = locPosAnti;
                InitBiotics();
                break;
                
            default:
                break;
        }
    }
       
    
    /// <summary>
    /// Buttons 0 and 1 belong to the laser, 2 and 3 to injection, 4 and 5 to biotics; the cooldowns
    /// disable the same pairs.
    /// </summary>
    public void InitBiolaser()
    {
        bioLaserON = true;
        HUD_CircleAnim = HUD_Circle.animation["Hud_Circles"];
        bioLaserCounter = button_biolaser.transform.FindChild("ButtonGroupBio/CoolDown").GetComponent<UILabel>();
        bioLaserIconDark = button_biolaser.transform.FindChild("ButtonGroupBio/IconDark").GetComponent<UISprite>();
        button_biolaser.enabled = true;
        abilityButton[0].isEnabled = true;
        abilityButton[1].isEnabled = true;
        bioLaserReady = true;
    }
    
    
    public void InitInjection()
    {
        injectionON = true;
        HUD_InjectionAnim = HUD_Injection.animation["Hud_Circles"];
        // Resets both the injection circle and the HUD entry animation to forward from the start.
        HUD_InjectionAnim.speed = theHUDanim.speed = 1;
        HUD_InjectionAnim.time = theHUDanim.time = 0;
        injectionCounter = button_injection.transform.FindChild("ButtonGroupInj/CoolDown").GetComponent<UILabel>();
        injectSelection = HUD_Injection.transform.FindChild("CurrentVirus").GetComponent<UISprite>();
        injectionIconDark = button_injection.transform.FindChild("ButtonGroupInj/IconDark").GetComponent<UISprite>();
        button_injection.enabled = true;
        abilityButton[2].isEnabled = true;
        abilityButton[3].isEnabled = true;
        injectionReady = true;
    }
    
    
    public void InitBiotics()
    {
        bioticsON = true;
        bioticsCounter = button_biotics.transform.FindChild("ButtonGroupAnti/CoolDown").GetComponent<UILabel>();
        bioticsIconDark = button_biotics.transform.FindChild("ButtonGroupAnti/IconDark").GetComponent<UISprite>();
        bioticsReady = true;
        // Records which boss's colours antibiotics can hit.
        if(Globals.boss1Active || Globals.boss3Active)
        {
            boss1 = true;
        }
        if(Globals.boss2Active || Globals.boss4Active)
        {
            boss2 = true;
        }
    }
    
    
    public void IndicateVirusClear()
    {
    }
    
    
    public void _BioLaser()
    {
        StartCoroutine(BioLaser());
    }
    
    
    /// <summary>
    /// Will not start while the laser is already active or a bullet is moving. The HUD plays
    /// backwards at double speed from its end and its main group is switched off after 0.5 s. The
    /// loop then waits in 0.05 s steps until laserActive is cleared, and finally restores the HUD
    /// and fades out the circle.
    /// </summary>
    public IEnumerator BioLaser()
    {
        if (!laserActive && !bulletMoving)
        {
            theHUDanim.speed = -2;
            theHUDanim.time = theHUDanim.length;
            theHUD.animation.Play();
            Invoke("TurnOffHUD", 0.5f);
            HUD_CircleAnim.speed = 1;
            HUD_CircleAnim.time = 0;
            HUD_Circle.GetComponent<UIWidget>().alpha = 0;
            HUD_Circle.SetActive(true);
            Globals.sfx.PlaySound(47);
            Globals.sfx.PlaySound(25);
            DeselectAllVirus();
            ClearCheckerCounter();
            laserActive = true;
            while (laserActive)
            {
                Circle1.Rotate(0, 0, 5 * Time.deltaTime);
                yield return new WaitForSeconds(0.05f);
            }
            laserActive = false;
            // If the laser ended within 0.5 s, the pending hide is cancelled so the HUD is not
            // switched off after it comes back.
            CancelInvoke("TurnOffHUD");
            hudHud.SetActive(true);
            Globals.sfx.PlaySound(26);
            theHUDanim.speed = 2;
            theHUDanim.time = 0;
            theHUD.animation.Play();
            HUD_CircleAnim.speed = -1;
            HUD_CircleAnim.time = HUD_CircleAnim.length;
            HUD_Circle.animation.Play();
            yield return new WaitForSeconds(0.5f);
            HUD_Circle.SetActive(false);
        }
    }
    
    
    /// <summary>
    /// Only acts while the laser is active. Clearing the flag ends the BioLaser loop. Every
    /// target's collider is disabled first so none can be tapped during the staggered Claw
    /// messages, which go out 0.05 s apart: six targets take about 0.25 s.
    /// </summary>
    public IEnumerator SummonClaw(string virusTag)
    {
        if (laserActive)
        {
            laserActive = false;
            if(!injectionTutorial)
            {
                StartCoroutine(BioLaserCoolDown());
            }
            var virusGroup = GameObject.FindGameObjectsWithTag(virusTag);
            director.failCount += 1;
            foreach (var target in virusGroup)
            {
                target.GetComponent<Collider>().enabled = false;
            }
            foreach(var target in virusGroup)
            {
                target.SendMessage("Claw");
                yield return new WaitForSeconds(0.05f);
            }
        }
    }
    
    
    /// <summary>
    /// Runs a 15 s countdown that updates the label each second from 15 down to 0. The ready flag
    /// is cleared up front, so a second call during the countdown does nothing.
    /// </summary>
    public IEnumerator BioLaserCoolDown()
    {
        if(bioLaserReady)
        {
            button_biolaser.enabled = false;
            abilityButton[0].isEnabled = false;
            abilityButton[1].isEnabled = false;
            bioLaserCD = 15;
            bioLaserCounter.enabled = true;
            bioLaserCounter.text = bioLaserCD.ToString();
            bioLaserIconDark.enabled = true;
            bioLaserReady = false;
            while (bioLaserCD > 0)
            {
                yield return new WaitForSeconds(1);
                bioLaserCD -= 1;
                bioLaserCounter.text = bioLaserCD.ToString();
            }
            StartCoroutine(BioLaserFinishRegen());
        }
    }
    
    
    /// <summary>
    /// Re-enables the buttons, then flickers the dark icon off and on twice before clearing it and
    /// marking the laser ready.
    /// </summary>
    public IEnumerator BioLaserFinishRegen()
    {
        button_biolaser.enabled = true;
        abilityButton[0].isEnabled = true;
        abilityButton[1].isEnabled = true;
        bioLaserCounter.enabled = false;
        Globals.sfx.PlaySound(46);
        for (int i = 0; i < 2; i++)
        {
            bioLaserIconDark.enabled = false;
            yield return new WaitForSeconds(fickerTime);
            bioLaserIconDark.enabled = true;
            yield return new WaitForSeconds(fickerTime);
        }
        bioLaserIconDark.enabled = false;
        bioLaserReady = true;
    }
    
    
    /// <summary>
    /// Invoked by name after 0.5 s; BioLaser and Injection cancel it by the same name.
    /// </summary>
    public void TurnOffHUD()
    {
        hudHud.SetActive(false);
    }

    
    public void ExitBioBullet()
    {
        Globals.sfx.PlaySound(52);
        theHUD.enabled = true;
        laserActive = false;
    }

    
    /// <summary>
    /// Injection cannot start while a bullet is moving.
    /// </summary>
    public void _Injection()
    {
        if (!bulletMoving)
        {
            StartCoroutine(Injection());
        }
    }
    
    
    public IEnumerator Injection()
    {
        if (!Globals.bossFight)
        {
            // Outside boss fights, the injection shows the current tray requirement; in boss
            // fights SelectVirus has already set it.
            injectSelection.spriteName = icons[0].spriteName;
        }
        theHUDanim.speed = -2;
        theHUDanim.time = theHUDanim.length;
        theHUD.animation.Play();
        Invoke("TurnOffHUD", 0.5f);
        HUD_InjectionAnim.speed = 1;
        HUD_InjectionAnim.time = 0;
        HUD_Injection.GetComponent<UIWidget>().alpha = 0;
        HUD_Injection.SetActive(true);
        Globals.sfx.PlaySound(48);
        Globals.sfx.PlaySound(25);
        DeselectAllVirus();
        injectionBullets = 0;
        injectionActive = true;
        // Finds the shown name in reqVirus and fetches that virus from the director, with indices
        // above 10 lowered by 8. Example: the inverted red name at 12 fetches virus 4.
        for (int i = 0; i < reqVirus.Length; i++) 
        {
            if(injectSelection.spriteName == reqVirus[i])
            {
                if (i > 10) 
                {
                    tenseiVirus = director.GetVirus(i - 8);
                }
                else 
                {
                    tenseiVirus = director.GetVirus(i);
                }
                break;
            }
        }
        // Loops until ExitInjection clears the flag, then restores the HUD the same way BioLaser
        // does.
        while (injectionActive)
        {
            injectionCircle2.Rotate(0, 0, 5 * Time.deltaTime);
            yield return new WaitForSeconds(0.05f);
        }
        injectionActive = false;
        CancelInvoke("TurnOffHUD");
        hudHud.SetActive(true);
        Globals.sfx.PlaySound(26);
        theHUDanim.speed = 2;
        theHUDanim.time = 0;
        theHUD.animation.Play();
        HUD_InjectionAnim.speed = -1;
        HUD_InjectionAnim.time = HUD_InjectionAnim.length;
        HUD_Injection.animation.Play();
        yield return new WaitForSeconds(0.50f);
        HUD_Injection.SetActive(false);
    }
    
    
    /// <summary>
    /// Returns whether a shot may be fired. Normally one shot starts the 35 s cooldown and closes
    /// the injection. In the tutorial there is no cooldown, and the fourth shot closes it. During a
    /// cooldown injectionReady is false, so every shot is refused.
    /// </summary>
    public bool InjectionShoot()
    {
        if(injectionReady)
        {
            if(!injectionTutorial)
            {
                StartCoroutine(InjectionCoolDown());
                ExitInjection();
            }
            else
            {
                injectionBullets += 1;
                if(injectionBullets >= 4)
                {
                    ExitInjection();
                }
            }
            return true;
        }
        else
        {
            return false;
        }
    }
    
    
    /// <summary>
    /// Same countdown pattern as the laser, over 35 s.
    /// </summary>
    public IEnumerator InjectionCoolDown()
    {
        if(injectionReady)
        {
            injectionReady = false;
            button_injection.enabled = false;
            abilityButton[2].isEnabled = false;
            abilityButton[3].isEnabled = false;
            injectionCD = 35;
            injectionCounter.enabled = true;
            injectionCounter.text = injectionCD.ToString();
            injectionIconDark.enabled = true;
            while (injectionCD > 0)
            {
                yield return new WaitForSeconds(1);
                injectionCD -= 1;
                injectionCounter.text = injectionCD.ToString();
            }
            StartCoroutine(InjectionFinishRegen());
        }
    }
    
    
    public IEnumerator InjectionFinishRegen()
    {
        button_injection.enabled = true;
        abilityButton[2].isEnabled = true;
        abilityButton[3].isEnabled = true;
        injectionCounter.enabled = false;
        Globals.sfx.PlaySound(46);
        for (int i = 0; i < 2; i++) 
        {
            injectionIconDark.enabled = false;
            yield return new WaitForSeconds(fickerTime);
            injectionIconDark.enabled = true;
            yield return new WaitForSeconds(fickerTime);
        }
        injectionIconDark.enabled = false;
        injectionReady = true;
    }
    
    
    public void ExitInjection()
    {
        Globals.sfx.PlaySound(52);
        theHUD.enabled = true;
        injectionActive = false;
    }
    
    
    public void Antibiotics()
    {
        _Antibiotics();
    }
    
    
    /// <summary>
    /// Outside boss fights, killType 200 makes CycleIconTray accept the cycle without a name check,
    /// and the cooldown starts unless in the tutorial. In a boss fight the selected colour picks a
    /// boss and slot. A hit needs that boss flagged by InitBiotics and its IsVirusCorrect to agree,
    /// and it starts the cooldown even in the tutorial; a miss only plays a sound.
    /// </summary>
    public void _Antibiotics()
    {
        if(!Globals.bossFight)
        {
            Globals.sfx.PlaySound(49);
            killType = 200;
            StartCoroutine(CycleIconTray());
            if(!injectionTutorial)
            {
                StartCoroutine(BioticsCoolDown());
            }
        }
        else
        {
            killType = 200;
            int slot = 0;
            var bossPresent = false;
            var secondBoss = false;
            // slot is the boss's slot; secondBoss picks the second boss (blue, pink, bomb, fury)
            // over the first.
            switch (currentSelect)
            {
                case virus.yellow:
                    slot = 0;
                    if(boss1)
                    {
                        bossPresent = true;
                    }
                    secondBoss = false;
                    break;
                
                case virus.red:
                    slot = 1;
                    if(boss1)
                    {
                        bossPresent = true;
                    }
                    secondBoss = false;
                    break;
                
                case virus.green:
                    slot = 2;
                    if(boss1)
                    {
                        bossPresent = true;
                    }
                    secondBoss = false;
                    break;
                
                case virus.orange:
                    slot = 3;
                    if(boss1)
                    {
                        bossPresent = true;
                    }
                    secondBoss = false;
                    break;
                
                case virus.blue:
                    slot = 0;
                    if(boss2)
                    {
                        bossPresent = true;
                    }
                    secondBoss = true;
                    break;
                
                case virus.pink:
                    slot = 1;
                    if(boss2)
                    {
                        bossPresent = true;
                    }
                    secondBoss = true;
                    break;

                case virus.bomb:
                    slot = 2;
                    if(boss2)
                    {
                        bossPresent = true;
                    }
                    secondBoss = true;
                    break;
                
                case virus.fury:
                    slot = 3;
                    if(boss2)
                    {
                        bossPresent = true;
                    }
                    secondBoss = true;
                    break;
                
                default:
                    break;
            }
            var correct = !secondBoss ? daBoss.IsVirusCorrect(slot) : daSecondBoss.IsVirusCorrect(slot);
            if(correct && bossPresent)
            {
                if (doublePanel)
                {
                    StartCoroutine(FinalBoss_PanelManager.instance.SetPanel(secondBoss));
                }
                Globals.sfx.PlaySound(49);
                Globals.sfx.PlaySound(45);
                FxCommander.magicPoof.Play();
                if (!secondBoss)
                {
                    StartCoroutine(daBoss.GetHitInstant(slot));
                }
                else
                {
                    StartCoroutine(daSecondBoss.GetHitInstant(slot));
                }
                StartCoroutine(BioticsCoolDown());
            }
            else
            {
                Globals.sfx.PlaySound(24);
            }
        }
    }
    
    
    /// <summary>
    /// Same countdown pattern as the laser, over 55 s.
    /// </summary>
    public IEnumerator BioticsCoolDown()
    {
        if (bioticsReady)
        {
            bioticsReady = false;
            button_biotics.enabled = false;
            abilityButton[4].isEnabled = false;
            abilityButton[5].isEnabled = false;
            bioticsCD = 55;
            bioticsCounter.enabled = true;
            bioticsCounter.text = bioticsCD.ToString();
            bioticsIconDark.enabled = true;
            while (bioticsCD > 0)
            {
                yield return new WaitForSeconds(1);
                bioticsCD -= 1;
                bioticsCounter.text = bioticsCD.ToString();
            }
            StartCoroutine(BioticsFinishRegen());
        }
    }
    
    
    public IEnumerator BioticsFinishRegen()
    {
        button_biotics.enabled = true;
        abilityButton[4].isEnabled = true;
        abilityButton[5].isEnabled = true;
        bioticsCounter.enabled = false;
        Globals.sfx.PlaySound(46);
        for (int i = 0; i < 2; i++)
        {
            bioticsIconDark.enabled = false;
            yield return new WaitForSeconds(fickerTime);
            bioticsIconDark.enabled = true;
            yield return new WaitForSeconds(fickerTime);
        }
        bioticsIconDark.enabled = false;
        bioticsReady = true;
    }
    
    
    /// <summary>
    /// Fetches the helper sprites that SelectVirus updates and starts with blue selected; boss 3
    /// turns on panel switching.
    /// </summary>
    public void InitBossAbilityHelpers()
    {
        helper1 = button_injection.transform.FindChild("ButtonGroupInj/helper").GetComponent<UISprite>();
        helper2 = button_biotics.transform.FindChild("ButtonGroupAnti/helper").GetComponent<UISprite>();
        SelectVirus(virus.blue);
        if(Globals.boss3Active)
        {
            doublePanel = true;
        }
    }
    
    
    /// <summary>
    /// Always records the selection, but only in boss fights other than boss 1 does it show the
    /// normal icon for that colour on the injection and helper sprites. Yellow shows index 3, red
    /// 4, green 5, blue 6, pink 7, orange 8, bomb 9 and fury 10. This needs InitInjection and
    /// InitBossAbilityHelpers to have run.
    /// </summary>
    public void SelectVirus(virus who)
    {
        currentSelect = who;
        if (Globals.bossFight && !Globals.boss1Active)
        {
            switch(currentSelect)
            {
            case virus.yellow:
                injectSelection.spriteName = reqVirus[3];
                break;
            
            case virus.red:
                injectSelection.spriteName = reqVirus[4];
                break;
            
            case virus.green:
                injectSelection.spriteName = reqVirus[5];
                break;
            
            case virus.orange:
                injectSelection.spriteName = reqVirus[8];
                break;
            
            case virus.blue:
                injectSelection.spriteName = reqVirus[6];
                break;
            
            case virus.pink:
                injectSelection.spriteName = reqVirus[7];
                break;

            case virus.bomb:
                injectSelection.spriteName = reqVirus[9];
                break;
            
            case virus.fury:
                injectSelection.spriteName = reqVirus[10];
                break;
            
            default:
                break;
            }
            helper1.spriteName = helper2.spriteName = injectSelection.spriteName;
        }
    }
    
    
    /// <summary>
    /// Starts fully white and fades alpha to 0 over about 1/3 s, then disables the panel.
    /// </summary>
    public IEnumerator FlashWhite()
    {
        float time = 0;
        camFadePanel.color = Color.white;
        camFadePanel.enabled = true;
        var fullColor = camFadePanel.color;
        fullColor.a = 1;
        camFadePanel.color = fullColor;
        while(time < 1)
        {
            var fadeColor = camFadePanel.color;
            var light = 1 - time;
            fadeColor.a = light;
            camFadePanel.color = fadeColor;
            time += Time.deltaTime * 3;
            yield return null;
        }
        var endColor = camFadePanel.color;
        endColor.a = 0;
        camFadePanel.color = endColor;
        camFadePanel.enabled = false;
    }
    
    /// <summary>
    /// Fades white in over about 1/6 s, holds for 0.2 s, then fades out over about 1/3 s.
    /// </summary>
    public IEnumerator FlashWhiteInverto()
    {
        float time = 0;
        camFadePanel.color = Color.white;
        var startColor = camFadePanel.color;
        startColor.a = 0;
        camFadePanel.color = startColor;
        camFadePanel.enabled = true;
        while(time < 1)
        {
            var fadeColor = camFadePanel.color;
            float light = time;
            fadeColor.a = light;
            camFadePanel.color = fadeColor;
            time += Time.deltaTime * 6;
            yield return null;
        }
        var fullColor = camFadePanel.color;
        fullColor.a = 1;
        camFadePanel.color = fullColor;
        yield return new WaitForSeconds (0.2f);
        time = 0;
        while(time < 1)
        {
            var fadeColor = camFadePanel.color;
            var light = 1 - time;
            fadeColor.a = light;
            camFadePanel.color = fadeColor;
            time += Time.deltaTime * 3;
            yield return null;
        }
        var endColor = camFadePanel.color;
        endColor.a = 0;
        camFadePanel.color = endColor;
        camFadePanel.enabled = false;
    }
    
    
    /// <summary>
    /// Plays the HUD entry animation backwards at double speed from its end.
    /// </summary>
    public void HideHud()
    {
        theHUDanim.speed = -2;
        theHUDanim.time = theHUDanim.length;
        theHUD.animation.Play();
    }
    
    
    /// <summary>
    /// Counts scoreRatio from oldScore to Score over about 1 s, rounded each frame. Example: from
    /// 100 to 200 at t 0.25 it shows 125.
    /// </summary>
    public IEnumerator LerpScore()
    {
        t = 0;
        while(t < 1)
        {
            scoreRatio = Mathf.Round(Mathf.Lerp(oldScore, Score, t));
            t += Time.deltaTime;
            yield return null;
        }
    }
    
    
    public float GetProgress()
    {
        return progression;
    }
    
    
    /// <summary>
    /// Plays the camera shake and the globe's default animation together.
    /// </summary>
    public void CameraShake()
    {
        mainCamera.animation.Play("CameraShake");
        globe.animation.Play();
    }
    
    
    public void CameraShakeLong()
    {
        mainCamera.animation.Play("CameraShakeLong");
        globe.animation.Play();
    }
    
    
    public void PauseIt()
    {
        StartCoroutine(PauseGame());
    }
    
    
    /// <summary>
    /// Freezes scaled time and plays the pause animation forward, advancing its time by hand with
    /// PauseDelta each frame; yield return null still resumes while timeScale is 0.
    /// </summary>
    public IEnumerator PauseGame()
    {
        PausedGame = true;
        // Update measures the first paused frame from here, not from the last pause.
        PauseLast = Time.realtimeSinceStartup;
        theTimer.SetPauseTexts();
        theHUD.enabled = false;
        thePAUSE.gameObject.SetActive(true);
        Globals.sfx.Pause();
        Time.timeScale = 0;
        thePAUSE.animation.Stop();
        PauseState.time = 0;
        thePAUSE.animation.Play();
        while(PauseState.time < PauseState.length)
        {
            PauseState.time = PauseState.time + PauseDelta;
            yield return null;
        }
    }
    
    
    public void ResumeIt()
    {
        StartCoroutine(ResumeGame());
    }
    
    
    /// <summary>
    /// Plays the pause animation backwards at three times real-time speed. PausedGame stays true
    /// until it finishes, so Update keeps supplying PauseDelta to this loop; only then are time,
    /// the HUD and sound restored.
    /// </summary>
    public IEnumerator ResumeGame()
    {
        PauseState.time = PauseState.length;
        thePAUSE.animation.Play();
        while (PauseState.time > 0)
        {
            PauseState.time = PauseState.time - PauseDelta * 3;
            yield return null;
        }
        PausedGame = false;
        Time.timeScale = 1;
        theHUD.enabled = true; 
        thePAUSE.gameObject.SetActive(false);
        Globals.sfx.Resume();
        theHUD.gameObject.animation.Play();
    }
    
    public void Main()
    {
    }
}
