/*
 * Runs a Unity menu scene. It moves between pages named by the item centered in a scrolling UI,
 * and scrubs a camera animation's clip time toward a target for each page. It also shows unlock
 * popups, fills in arcade scores and stars, fades a settings panel, and opens rating prompts.
 * Start resets the camera and then runs CheckPrevious, which reads the static `previously` value
 * to restore a page and run one-time unlocks keyed by PlayerPrefs. Update sends every mouse
 * release to NextScene, and FixedUpdate eases the camera unless camInterrupt is set. The settings
 * fades share inTransit and settingsActive so that one fade can cut off another.
 */
using UnityEngine;
using System.Collections;


public class MenuMaster : MonoBehaviour 
{
	public cam currentScene;
	public MapController2 mapControl;
	public MenuSound menuSound;
	public PlayerPrefManager ppManager;
	
	public Animation camAnim;
	/// <summary>
	/// State of the "MenuCam" clip. Its speed stays 0, so the clip never advances on its own;
	/// FixedUpdate writes its time directly.
	/// </summary>
	AnimationState camState;	
	
	public Animator rylus;
	bool transition;
	public UICenterOnChild daChild;	
	public UISprite logo;	
	
	public UIToggle[] checkers;	
	public Renderer[] nucleus;
	
	public GameObject[] buttons;	
	/// <summary>
	/// Target clip time for the camera: 0 for MainMenu, 1.5 for Campaign, 3 for Arcade and 4.5 for
	/// Settings, as NextScene sets them.
	/// </summary>
	float nextTime;	
	/// <summary>
	/// Name of the last centered item that NextScene handled, so that clicks on the same item are
	/// ignored.
	/// </summary>
	string lastSelection;	
	public UISprite[] arrows;
	
	/// <summary>
	/// Static, so it keeps its value across scene loads. CheckPrevious treats 0 as a fresh start
	/// and 40 as the arcade page, and maps other values to a campaign chapter.
	/// </summary>
	public static int previously =0;
	public bool camInterrupt;
	
	public Transform[] theOptions;
	
	public GameObject levelSelectPanel;
	
	public UIPanel congratsPanel;
	public GameObject levelUnlockPanel;
	public GameObject abilityUnlockPanel;
	public UISprite unlockVirus;
	public UISprite unlockAbilityIcon;
	public UILabel abilityName;
	public Color[] virusColor;
	public UISprite viruSBannerMid;
	public GameObject fingerTutorial;
	
	 /// <summary>
	 /// Runs as a coroutine. The yield before CheckPrevious lets one frame pass, so the Start of
	 /// every object in the loaded scene has already run.
	 /// </summary>
	 IEnumerator Start ()
	{
		print("WE ARE IN MENU");
		currentScene = cam.menu;
		mapControl.whichScene = 0;
		
		camState = camAnim["MenuCam"];
		camInterrupt = transition = false;
		// The chained assignment sets the speed, the clip time and the target all to 0.
		camState.speed = camState.time = nextTime =0;
		camAnim.Play ();
		CheckMusic();
		yield return null;
		
		StartCoroutine(CheckPrevious());
		
		
		
	}
	
	
	void Update()
	{
		if( Input.GetMouseButtonUp(0))
		{
			NextScene();	
		}		
	}
	
	void FixedUpdate ()
	{		
		if(!camInterrupt)
			camState.time = Mathf.Lerp(camState.time, nextTime, Time.deltaTime *1.5f);
		
	}
	
	public void InteruptCam()
	{
		// The flag is set before Stop so that FixedUpdate no longer writes the clip time.
		camInterrupt = true;
		camAnim.Stop();	
		print("CAM INTERRUPTED");
	}
	
	
	public void ResumeCam()
	{
		// Time and target are both set to 1.5, so the camera jumps to the campaign view with no
		// easing.
		camState.speed = 0;
		camState.time = 1.5f;
		nextTime = 1.5f;
		lastSelection = "Campaign";
		camAnim.Play();
		camInterrupt = false;
	}
	
	public IEnumerator CheckPrevious()
	{
		int whatChapter;
		print("PREIVOUSLY WE CAN FROM + " + previously);
		if(previously == 0)
		{
			logo.enabled = true;
			logo.animation.Play("MenuLogo");
			fingerTutorial.SetActive(true);
			ppManager.LevelCheck();
			ArcadeChecker();
			mapControl.SelectWorldNoAnim(0);
		}
    	else if(previously == 40)
		{
			ppManager.LevelCheck();
			ArcadeChecker();
			lastSelection = "Arcade";
			currentScene  = cam.arcade;			
			daChild.TeleportCenterOn(theOptions[2]);
			// The time is set along with the target, so the camera starts on the arcade view
			// rather than easing to it.
			camState.time = nextTime  = 3;
			checkers[2].Set(true);			
			mapControl.whichScene = 2;
			arrows[0].enabled = true;
			arrows[1].enabled = true;
		}
		else
		{
			
			// Maps the level the player came back from to a chapter. For example, 7 gives chapter
			// 1 and 26 gives chapter 5; anything above 26, such as 30, gives 0.
			if(previously <=5)
				whatChapter = 0;
			else if (previously <=10)
				whatChapter = 1;
			else if (previously <=15)
				whatChapter = 2;
			else if (previously <=20)
				whatChapter = 3;
			else if (previously <=25)
				whatChapter = 4;
			else if (previously <=26)
				whatChapter = 5;
			else 
				whatChapter = 0;
				
			
			
			currentScene = cam.campaign;
			lastSelection = "Campaign";
			camState.time = nextTime = 1.5f;
			checkers[1].Set(true);
			mapControl.whichScene = 1;
			arrows[0].enabled = true;
			arrows[1].enabled = true;
			mapControl.SelectWorldNoAnim(whatChapter);
			daChild.TeleportCenterOn(theOptions[1]);
			// Waits one frame after selecting the world before the unlock checks run.
			yield return null;
			
			
			// Each nucleus unlock fires only when all three hold: the player came back from a
			// chapter's last level, the one-time key still exists, and levelReached is the next
			// level. Deleting the key stops a repeat, and InteruptCam stops FixedUpdate from
			// writing the camera while the unlock plays.
			if(previously == 5 && PlayerPrefs.HasKey("virginNucleus20") && PlayerPrefs.GetInt("levelReached") == 6)
			{
				
				PlayerPrefs.DeleteKey("virginNucleus20");
				InteruptCam();
				mapControl.SelectWorldNoAnim(1);
				mapControl.UnlockNucleus(1);
			}
			else if(previously == 10 && PlayerPrefs.HasKey("virginNucleus32") && PlayerPrefs.GetInt("levelReached") == 11)
			{
				
				PlayerPrefs.DeleteKey("virginNucleus32");
				InteruptCam();
				mapControl.SelectWorldNoAnim(2);
				mapControl.UnlockNucleus(2);
			}			
			else if(previously == 15 && PlayerPrefs.HasKey("virginNucleus42") && PlayerPrefs.GetInt("levelReached") == 16)
			{
				
				PlayerPrefs.DeleteKey("virginNucleus42");
				InteruptCam();
				mapControl.SelectWorldNoAnim(3);
				mapControl.UnlockNucleus(3);
			}			
			else if(previously == 20 && PlayerPrefs.HasKey("virginNucleusDark") && PlayerPrefs.GetInt("levelReached") == 21)
			{
				
				PlayerPrefs.DeleteKey("virginNucleusDark");
				InteruptCam();
				mapControl.SelectWorldNoAnim(4);
				mapControl.UnlockNucleus(4);
			}			
			else if(previously == 25  && PlayerPrefs.HasKey("virginNucleusFinal") && PlayerPrefs.GetInt("levelReached") == 26)
			{
				
				PlayerPrefs.DeleteKey("virginNucleusFinal");
				InteruptCam();
				mapControl.SelectWorldNoAnim(5);
				mapControl.UnlockNucleus(5);
			}
			
					
			
			else
			{
				
				// Coming back from level 26 or 30 with both keys present runs the one-time arcade
				// unlock; the level buttons are checked first, as nothing sends ResumeLevelCheck on
				// this path.
				if(previously == 26 || previously == 30)
					if(PlayerPrefs.HasKey("virginArcade") && PlayerPrefs.HasKey("finishedGame"))
					{
						print("We are Commencing with VIRGIN ARCADE");
						PlayerPrefs.DeleteKey("virginArcade");
						ppManager.LevelCheck();
						StartCoroutine(UnlockThatArcade());
						// Returns before the ArcadeChecker call below; UnlockThatArcade calls it
						// after its delay.
						yield break;	
					}
				
				
					
				ppManager.LevelCheck();
				ArcadeChecker();
			}
		}
	}
	
	public void ResumeLevelCheck()
	{
		ppManager.LevelCheck();
	}
	public void NextScene ()
	{
		
		
		// Update calls this method on every mouse release, so this guard is what stops a repeated
		// click from replaying the page's sound and settings fade.
		if (lastSelection != daChild.centeredObject.name)
		{
			switch (daChild.centeredObject.name)
			{
			// arrows[0] is hidden only here and arrows[1] only on Settings, the two end pages.
			case "MainMenu":
				lastSelection = "MainMenu";
				currentScene = cam.menu;
				nextTime = 0;
				checkers[0].Set(true);
				logo.enabled = true;
				logo.animation.Play("MenuLogo");
				fingerTutorial.SetActive(true);
				mapControl.whichScene = 0;
				arrows[0].enabled = false;
				arrows[1].enabled = true;
				menuSound.PlayMenuSound(15);
				// SettingsOFF does nothing unless the settings panel is active, so it can be
				// called on every page that isn't Settings.
				StartCoroutine(SettingsOFF());
			
				break;	
			
			case "Campaign":
				lastSelection = "Campaign";
				currentScene = cam.campaign;
				nextTime = 1.5f;
				checkers[1].Set(true);
				if(logo.enabled)
					logo.animation.Play("MenuLogoHide");
				fingerTutorial.SetActive(false);
				mapControl.whichScene = 1;
				arrows[0].enabled = true;
				arrows[1].enabled = true;
				menuSound.PlayMenuSound(16);
				StartCoroutine(SettingsOFF());
			
				break;
				
			case "Arcade":
				lastSelection = "Arcade";
				currentScene = cam.arcade;
				nextTime = 3;
				checkers[2].Set(true);
				if(logo.enabled)
					logo.animation.Play("MenuLogoHide");
				fingerTutorial.SetActive(false);
				mapControl.whichScene = 2;
				arrows[0].enabled = true;
				arrows[1].enabled = true;
				menuSound.PlayMenuSound(17);
				StartCoroutine(SettingsOFF());
				
				break;
				
			case "Settings":
				lastSelection = "Settings";
				currentScene = cam.settings;
				nextTime = 4.5f;
				checkers[3].Set(true);
				if(logo.enabled)
					logo.animation.Play("MenuLogoHide");
				fingerTutorial.SetActive(false);
				mapControl.whichScene = 3;
				arrows[0].enabled = true;
				arrows[1].enabled = false;
				menuSound.PlayMenuSound(18);
				StartCoroutine(SettingsON());
			
				break;
				
			}
		}
	}
	
	/// <summary>
	/// Opens the unlock panel and picks the virus sprite and banner colour by level. Any level
	/// without a case leaves the sprite and colour as they were. Levels 16 and 23 both use
	/// virusColor[5].
	/// </summary>
	public void UnlockLevel(int level)
	{
		levelUnlockPanel.SetActive(true);
		levelUnlockPanel.animation.Play();
		
		menuSound.PlayMenuSound(3);
		
		switch (level)
		{
			case 3:
			unlockVirus.spriteName = "v_red";
			viruSBannerMid.color = virusColor[0];
			break;
			case 6:
			unlockVirus.spriteName = "v_green";
			viruSBannerMid.color = virusColor[1];
			break;
			
			case 8:
			unlockVirus.spriteName = "v_orange";
			viruSBannerMid.color = virusColor[2];
			break;
			
			case 12:
			unlockVirus.spriteName = "v_blue";
			viruSBannerMid.color = virusColor[3];
			break;
			
			case 14:
			unlockVirus.spriteName = "v_lola";
			viruSBannerMid.color = virusColor[4];
			break;
			
			case 16:
			unlockVirus.spriteName = "v_bomb";
			viruSBannerMid.color = virusColor[5];
			break;
			
			case 18:
			unlockVirus.spriteName = "v_fury";
			viruSBannerMid.color = virusColor[6];
			break;
			
			case 23:
			unlockVirus.spriteName = "v_repairBot";
			viruSBannerMid.color = virusColor[5];
			break;
			
          
				
		}
	}
	
	/// <summary>
	/// It only runs when started with StartCoroutine. The two sounds play one second after the
	/// panel opens, and a level without a case keeps the previous icon and name.
	/// </summary>
	public IEnumerator UnlockAbility(int level)
	{
		abilityUnlockPanel.SetActive(true);
		abilityUnlockPanel.animation.Play();
		switch (level)
		{
			case 4:
			unlockAbilityIcon.spriteName = "AP_Cannon";
			abilityName.text = "Bio-Claw";
			break;
		
			case 11:
			unlockAbilityIcon.spriteName = "AP_Needle";
			abilityName.text = "Injection";
			break;
		
			case 19:
			unlockAbilityIcon.spriteName = "AP_Drip";
			abilityName.text = "AntiBiotics";
			break;
		}
		yield return new WaitForSeconds(1);
		
		menuSound.PlayMenuSound(4);
		menuSound.PlayMenuSound(5);
	}
	
	
	
	/// <summary>
	/// Sequence: wait 0.4 s, refresh the arcade UI (CheckPrevious only starts this when
	/// finishedGame exists), fade in the congrats panel, duck the music, then show the rating
	/// prompt 7 s later.
	/// </summary>
	public IEnumerator UnlockThatArcade()
	{
		print("TRYING TO UNLOCK THAT ARCADE");
		yield return new WaitForSeconds(0.4f);
		ArcadeChecker();
		StartCoroutine(OpenCongratsPanel());
		menuSound.PlayMenuSound(20);
		menuSound.DuckBGM();
		menuSound.PlayMenuSound(22);
		yield return new WaitForSeconds(7);
		RateGamePromptEndGame();
		
	}
	
	
	/// <summary>
	/// Fades alpha in at twice the frame time, so it takes about 0.5 s; at 60 fps t grows by about
	/// 0.033 a frame, about 30 frames in all. Alpha is set to 1 at the end because t can overshoot.
	/// </summary>
	public IEnumerator OpenCongratsPanel()
	{
		congratsPanel.alpha = 0;
		congratsPanel.gameObject.SetActive(true);
		
		float t = 0;
		while(t< 1)
		{
			t += Time.deltaTime * 2;
			congratsPanel.alpha = t;
			yield return null;
		}
		congratsPanel.alpha = 1;		
	}
	public void CloseCongratsPanel()
	{
		StartCoroutine(_CloseCongratsPanel());	
	}
	
	/// <summary>
	/// Fades out over about 0.5 s the same way, then deactivates the panel.
	/// </summary>
	public IEnumerator _CloseCongratsPanel()
	{
		congratsPanel.alpha = 1;
		
		float t = 0;
		while(t< 1)
		{
			t += Time.deltaTime * 2;
			congratsPanel.alpha = 1 - t;
			yield return null;
		}
		congratsPanel.gameObject.SetActive(false);
	}
	
	
	[Header("-----ARCADE MODE STUFF-----")]
	public GameObject arcadeLock;
	public GameObject arcadePanel;
	public UILabel arcadeNormalLabel;
	public UILabel arcadeHardLabel;
	public GameObject arcadeHardLock;
	public GameObject arcadeHardButton;
	public UISprite[] arcadeNormalStar;
	public UISprite[] arcadeHardStar;
	public UILabel[] arcadeNormalReq;
	public UILabel[] arcadeHardReq;
	int arcadeNormalScore;
	int arcadeHardScore;
	
	/// <summary>
	/// The star thresholds are public static, so every instance and any other code read the same
	/// values.
	/// </summary>
	public static int arcadeNormalStarReq1 = 15;
	public static int arcadeNormalStarReq2 = 30;
	public static int arcadeNormalStarReq3 = 50;
	public static int arcadeHardStarReq1 = 10;
	public static int arcadeHardStarReq2 = 25;
	public static int arcadeHardStarReq3 = 40;
	
	/// <summary>
	/// Arcade stays locked until finishedGame exists. Missing scores are stored as 0 first, so
	/// later reads find a key. For example, a normal score of 35 turns on the first two normal
	/// stars and, being at least 10, unlocks hard mode. This method only ever turns stars on.
	/// </summary>
	public void ArcadeChecker()
	{
		
		
		if(PlayerPrefs.HasKey("finishedGame"))
		{		
			
			if(!PlayerPrefs.HasKey("ArcadeNormalScore"))
				PlayerPrefs.SetInt("ArcadeNormalScore",0);
			
			if(!PlayerPrefs.HasKey("ArcadeHardScore"))
				PlayerPrefs.SetInt("ArcadeHardScore",0);
			
			arcadeNormalScore = PlayerPrefs.GetInt("ArcadeNormalScore");
			arcadeHardScore = PlayerPrefs.GetInt("ArcadeHardScore");
			
			
			arcadeNormalReq[0].text = arcadeNormalStarReq1.ToString();
			arcadeNormalReq[1].text = arcadeNormalStarReq2.ToString();
			arcadeNormalReq[2].text = arcadeNormalStarReq3.ToString();
			
			arcadeHardReq[0].text = arcadeHardStarReq1.ToString();
			arcadeHardReq[1].text = arcadeHardStarReq2.ToString();
			arcadeHardReq[2].text = arcadeHardStarReq3.ToString();
			
			arcadeNormalLabel.text = arcadeNormalScore.ToString();
			arcadeHardLabel.text = arcadeHardScore.ToString();
			arcadeLock.SetActive(false);
			arcadePanel.SetActive(true);
			
			if(arcadeNormalScore >= arcadeNormalStarReq1)
				arcadeNormalStar[0].enabled = true;
			if(arcadeNormalScore >= arcadeNormalStarReq2)
				arcadeNormalStar[1].enabled = true;
			if(arcadeNormalScore >= arcadeNormalStarReq3)
				arcadeNormalStar[2].enabled = true;
			
			if(arcadeNormalScore >= 10)
			{
				arcadeHardLock.SetActive(false);
				arcadeHardButton.SetActive(true);
				
				if(arcadeHardScore >= arcadeHardStarReq1)
					arcadeHardStar[0].enabled = true;
				if(arcadeHardScore >= arcadeHardStarReq2)
					arcadeHardStar[1].enabled = true;
				if(arcadeHardScore >= arcadeHardStarReq3)
					arcadeHardStar[2].enabled = true;
			}
			
			
					
		}
		else
		{
			arcadeLock.SetActive(true);
			arcadePanel.SetActive(false);
		}
	}
	
	public void PlayArcadeNormal()
	{
		bgdark.animation.Play("FadeOut");
		// The integer Random.Range excludes its max, so this picks a sound from 8 to 13.
		menuSound.PlayMenuSound(UnityEngine.Random.Range(8,14));
		// Invoke looks the method up by its name as a string, and the 1 s delay gives FadeOut time
		// to play before the load.
		Invoke("Arcade_Normal",1);
	}
	
	public void PlayArcadeHard()
	{
		bgdark.animation.Play("FadeOut");
		menuSound.PlayMenuSound(UnityEngine.Random.Range(8,14));
		Invoke("Arcade_Hard",1);
	}
	
	void Arcade_Normal()
	{
		MenuSound.instance.StoreBGMTime();
		// Only LOADER is loaded, so the scene to go to is passed through the static
		// LevelLoader.levelToLoad.
		LevelLoader.levelToLoad = "ARCADE_Normal";
		Application.LoadLevelAsync("LOADER");
	
	}
	
	void Arcade_Hard()
	{
		MenuSound.instance.StoreBGMTime();
		LevelLoader.levelToLoad = "ARCADE_Hard";
		Application.LoadLevelAsync("LOADER");
		
	}
	
	
	/// <summary>
	/// inTransit is true while a settings fade runs; clearing it makes that fade's loop stop at its
	/// next check. settingsActive is true from the start of a fade-in until a fade-out begins.
	/// </summary>
	bool inTransit;
	bool settingsActive;
	public IEnumerator SettingsON()
	{
		
		// When a fade is already running, clearing the flag and waiting one frame lets that loop
		// exit first.
		if(inTransit)
		{
			inTransit = false;
			
			yield return null ;
		}
		
		settingsPanel.alpha =0;
		settingsPanel.gameObject.SetActive(true);
		settingsActive = true;
		inTransit = true;
		// Fades in at rate 1, about 1 s. If SettingsOFF cuts in, this loop exits and still sets
		// alpha to 1. SettingsOFF then resumes a frame later and fades out from 1.
		while(settingsPanel.alpha < 1 && inTransit)
		{			
			
			settingsPanel.alpha += Time.deltaTime*1;
			yield return null;
		}
		inTransit = false;
		settingsPanel.alpha =1;
	}
	
	public IEnumerator SettingsOFF()
	{
		// The panel fades out at rate 2, about 0.5 s, and is deactivated even when the fade was
		// cut off.
		if(settingsActive)
		{
			if(inTransit)
			{
				inTransit =false ;
				
				yield return null ;
			}
			settingsActive = false;
			inTransit = true;
			while(settingsPanel.alpha > 0 && inTransit)
			{			
				
				settingsPanel.alpha -= Time.deltaTime*2;
				yield return null;
			}
			inTransit = false;
		
			settingsPanel.gameObject.SetActive(false);
		}
	}
	
	
	
	public void LoadCredits()
	{
		bgdark.animation.Play("FadeOut");
		menuSound.PlayMenuSound(UnityEngine.Random.Range(8,14));
		Invoke("LoadCredits2",1);
	}
	
	public void LoadCredits2()
	{
		MenuSound.instance.StoreBGMTime();
		// Unlike the arcade path, this loads the scene directly and synchronously.
		Application.LoadLevel("Credits");
	}
	public GameObject bgdark;
	
	public UIPanel settingsPanel;
	public UIPanel areYouSurePanel;
	
	public UIToggle soundToggle1;
	public UIToggle soundToggle2;
	public void AreYouSureON()
	{
		areYouSurePanel.gameObject.SetActive(true);
	}
	
	public void AreYouSureOFF()
	{
		areYouSurePanel.gameObject.SetActive(false);
	}
	
	
	public void ResetGame()
	{
		areYouSurePanel.gameObject.SetActive(false);
		StartCoroutine(ppManager.NewPlayer());
		bgdark.animation.Play("FadeOut");
		menuSound.PlayMenuSound(UnityEngine.Random.Range(8,14));
		// Setting this to 0 makes the reloaded scene take the fresh-start branch of CheckPrevious.
		previously = 0;
		Invoke("RestartLevel",1);
	}
	public void RestartLevel()
	{
		Application.LoadLevel("Level Select");
	}

	public void ToggleMusic()
	{
		menuSound.PlayMenuSound(21);
		// Flips the shared sound flag and applies it to the music.
		Globals.soundOn = !Globals.soundOn;
		menuSound.ToggleBGM(Globals.soundOn);

	}
	
	public void CheckMusic()
	{
		bool soundOn = Globals.soundOn;
		menuSound.ToggleBGM(soundOn);
		// The toggles are set to the inverse of soundOn, so a checked toggle means sound is off.
		soundToggle1.Set(!soundOn);
		soundToggle2.Set(!soundOn);
	}
	
	
		
	/// <summary>
	/// Says where the rating panel came from: 0 for the level-10 prompt, 1 for the end of the game,
	/// 2 for settings. It is sent to analytics on rate or close.
	/// </summary>
	int rateType;
	public GameObject rateGamePanel;
	
	public void RateGamePromptLvl10()
	{
		// This is the only prompt that also calls ShowPrompt; the end-game prompt shows just the
		// panel.
		if (UniRate.Instance.ShouldPromptForRating ()) 
		{
			UniRate.Instance.ShowPrompt();
			rateType = 0;
			rateGamePanel.SetActive(true);
		}
		
		
	}
	
	
	public void RateGamePromptEndGame()
	{
		if (UniRate.Instance.ShouldPromptForRating ()) 
		{
			rateGamePanel.SetActive(true);
			rateType = 1;
		}
	}
	
	
	public void OpenRateGamePanel()
	{
		// The settings panel is faded out first. Both close methods fade it back in when Settings
		// is still the centered page.
		StartCoroutine(SettingsOFF());
		rateType = 2;
		rateGamePanel.SetActive(true);
	}
	
	public void RateGameButton()
	{
		UnityAnalyticsIntegration.UserRateGame(rateType, true);
		UniRate.Instance.RateIfNetworkAvailable ();

		// Closes the panel 0.5 s after the rating request.
		Invoke("CloseRateGameAfterRate", 0.5f);

	}
	
	public void CloseRateGame()
	{
		rateGamePanel.SetActive(false);
		UnityAnalyticsIntegration.UserRateGame(rateType, false);
		if(daChild.centeredObject.name == "Settings")
			StartCoroutine(SettingsON());

	}
	public void CloseRateGameAfterRate()
	{
		rateGamePanel.SetActive(false);
		if(daChild.centeredObject.name == "Settings")
			StartCoroutine(SettingsON());
	}

	void OnApplicationQuit()
	{
		// Reports the quit to analytics; OnApplicationPause reports it too.
		UnityAnalyticsIntegration.QuitGame();
	}
	
		/// <summary>
		/// Quit is also reported on pause, because on mobile a paused app may be closed without
		/// OnApplicationQuit running; a resume reports nothing.
		/// </summary>
		void OnApplicationPause(bool paused)
	{
		if (paused)
			UnityAnalyticsIntegration.QuitGame();
	}

}
