/*
 * Runs a timed level: Start reads the level number from the scene name and sets up the HUD, star
 * thresholds and loss counter. StartTime then ticks the minutes and seconds fields down once a
 * second through TimerCount. Orb pickups go through IncreaseOrbs. In story levels, reaching the
 * orb target stops the timer and plays an ending animation; in arcade mode it raises the target
 * and adds time. When the clock runs out, or a caller passes a clear type, ActivateWinPanel or
 * ActivateArcadeWinPanel saves progress to PlayerPrefs and plays the results. The shared
 * timerActive flag gates both ticking and the instruction typing, and buttonHax, set on a loss,
 * swaps what the replay and menu routes load.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class TimerSystem : MonoBehaviour {

	[Header("-----Game Settings!-----")]
	public bool bossFight, arcadeMode;
	bool isHardMode;
	public int[] starReq;
	/// <summary>
	/// Only seconds has a default here (10); minutes starts at 0 unless set in the inspector.
	/// Together they are the live countdown that TimerCount lowers and IncreaseTime raises.
	/// </summary>
	public float minutes, seconds = 10;
	public int reqOrbs;
	[Multiline(2)]
	public string[] introQuote;
	public int thisLevel;
	bool winGame;
	/// <summary>
	/// Number of orbs added to reqOrbs at each arcade level-up.
	/// </summary>
	int arcadeModeRound = 10;

	[Header("-----Variable Cache-----")]
	public Animation pureRoot;
	public UISprite theProgressBar;
	public UIPanel WinPanel, HUDPanel;
	public Animation WinPanelANIM;
	public UISprite[] Stars;
	public UILabel[] starReqText;
	public UILabel ClearText, timeLeftText;
	public UILabel rylusSpeechBubble;
	string rylusEndingQuote;
	UILabel instructions;
	public AnimationState timerProgressAnimState;
	public GameObject timerProgressionBar;
	public UILabel timerText;
	public GameObject theMaster;
	float totalTime;
	float score;
	float timePercentageTotal;
	bool timerActive;
	public Color fullHealth, halfHealth, lowHealth;
	public GameObject SoundMaster;
	public UISprite BGDARK;
	int totalOrbs;
	public UILabel orbScore;
	GameObject orbIcon;
	public UILabel[] pauseTexts;


	[Header("-----OBJECTIVES PANEL-----")]
	public UILabel[] ObjectiveDisplay;
	public UILabel rylusIntroQuote;
	public GameObject drRylus;
	int currentQuote = 0;
	string str;
	bool txting, introed;


	[Header("-----SFX Cache-----")]
	public AudioClip tenSecs;
	public AudioClip thirtySecs, levelComplete, timesUp, levelFailure, EndMusicLose;
	public AudioClip StarChime1, StarChime2, StarChime3, StarChimeFinal1, StarChimeFinal2, StarChimeFinal3;
	public AudioClip OrbCount, OrbComplete, RylusHey, swish, blip;
	public AudioClip threeToGo, lastOne, bossNeutralized, bonusTime;

	[Header("-----ARCADE SYSTEM STUFF-----")]
	public UILabel bonusTimeUI;
	public UIWidget lvlUpPanel;
	public UILabel lvlUpLabel;
	int arcadeCurrentLevel, arcadeNextLevelReq;
	public UIPanel ArcadeWinPanelANIM;
	public UILabel arcadeScoreFinal, arcadeScoreBEST, rylusArcadeQuote, arcadeClearText;
	public UISprite[] arcadeStars;
	public UILabel[] arcadeReqLabel;
	public AudioClip levelUp;
	int req1, req2, req3;
	string pref_losses;

	bool invertoActive;
	GameObject inverto;
	/// <summary>
	/// Set by HackNextLevelButton after a loss or an arcade ending. Once set, Replayer loads Level
	/// Select and MainMenuER reloads the current scene, which swaps their usual targets.
	/// </summary>
	bool buttonHax;
	public bool simulation;

	/// <summary>
	/// Stores the three arcade star thresholds as orb counts and shows them on the results labels.
	/// ActivateArcadeWinPanel checks both the old best and the new total against them.
	/// </summary>
	public void SetArcadeReq(int star1, int star2, int star3)
	{
		req1 = star1;
		req2 = star2;
		req3 = star3;

		arcadeReqLabel[0].text = req1.ToString();
		arcadeReqLabel[1].text = req2.ToString();
		arcadeReqLabel[2].text = req3.ToString();
	}

	// Use this for initialization
	void Start () {
		// The level number is read from the scene name after its first two characters, so a scene
		// named "Lv12" gives 12. For "ARCADE_Normal" the rest is not a number, and TryParse sets
		// thisLevel to 0.
		int.TryParse(Application.loadedLevelName.Substring(2), out thisLevel);
		totalOrbs = 0;
		currentQuote = 0;
		AudioSource[] sounds = SoundMaster.GetComponents<AudioSource>();

		orbIcon = orbScore.transform.parent.gameObject;

		instructions = HUDPanel.transform.FindChild("HUD/AnchorTOP/Instructions").GetComponent<UILabel>();
		// Speed 0 freezes the progress bar animation where it is; this class never sets the speed
		// again.
		timerProgressAnimState = timerProgressionBar.animation["NGUI ProgressionANIM"];
		timerProgressAnimState.speed = 0;

		timePercentageTotal = minutes * 60 + seconds;

		timerText.text = minutes.ToString() + ":" + seconds.ToString("00");
		totalTime = minutes * 60 + seconds;
		orbScore.text = totalOrbs + "/" + reqOrbs;
		if(!arcadeMode)
		{
			pauseTexts[0].text = "Level " + thisLevel;
			ObjectiveDisplay[0].text = "Level " + thisLevel;
			ObjectiveDisplay[1].text = RylusQuotes.title[thisLevel - 1];
			ObjectiveDisplay[2].text = reqOrbs.ToString();
		}
		else
		{
			ObjectiveDisplay[0].text = "Arcade";
			// Only these two arcade scene names are recognised. For any other name, isHardMode
			// stays false and the two objective lines keep their inspector text.
			if(Application.loadedLevelName == "ARCADE_Normal")
			{
				ObjectiveDisplay[1].text = "Normal Mode";
				ObjectiveDisplay[2].text = "Best: " + PlayerPrefs.GetInt("ArcadeNormalScore");
				isHardMode = false;
			}
				
			else if(Application.loadedLevelName == "ARCADE_Hard")
			{
				ObjectiveDisplay[1].text = "HARD Mode!";
				ObjectiveDisplay[2].text = "Best: " + PlayerPrefs.GetInt("ArcadeHardScore");
				isHardMode = true;
			}
		}


		invertoActive = false;
		simulation = false;
		buttonHax = false;
		winGame = false;

		// DefineStarReq fills starReq, which the win panel needs. CheckInstructions starts now but
		// only begins typing once StartTime sets timerActive. InitLossTracking depends on
		// thisLevel, so it must run after the parse above.
		DefineStarReq();
		StartCoroutine("CheckInstructions");
		CheckIfSimulation();
		InitLossTracking();

		if(arcadeMode)
		{
			// Delayed half a second; InitArcade resets the arcade counters and bumps the play
			// count for the mode chosen above.
			Invoke("InitArcade", 0.5f);
		}
	}

	/// <summary>
	/// Pressing O starts the results sequence as a boss defeat (clear type 4).
	/// </summary>
	void Update(){ if(Input.GetKeyDown(KeyCode.O)){ StartCoroutine(ActivateWinPanel(4)); } }

	/// <summary>
	/// Marks the listed level numbers as simulation levels. These get the quick win animation, no
	/// star animations, a different clear text and a different Rylus entrance.
	/// </summary>
	void CheckIfSimulation(){
		switch(thisLevel)
		{
		case 1:
		case 3:
		case 6:
		case 8:
		case 12:
		case 14:
		case 16:
		case 18:
		case 21:
		case 23:
			simulation = true;
			break;
		}
	}

	/// <summary>
	/// Overwrites starReq with fixed thresholds of 0, 10 and 30 seconds remaining, then formats
	/// each as m:ss; for example, 30 gives remainder 30 and shows 0:30, and 75 would show 1:15. The
	/// local minutes and seconds shadow the countdown fields, so the live timer is untouched.
	/// </summary>
	void DefineStarReq() {

		starReq[0] = 0;
		starReq[1] = 10;
		starReq[2] = 30;

		int minutes, seconds;
		for(int i = 0; i < 3; i++)
		{
			minutes = 0;
			seconds = 0;
			int remainder = starReq[i];
			
			while(remainder >= 60)
			{
				minutes++;
				remainder = remainder - 60;
			}
			
			seconds = remainder;

			starReqText[i].text = minutes + ":" + seconds.ToString("00");
			// Pause slots 1 to 3 mirror the star times; SetPauseTexts fills slots 4 and 5.
			pauseTexts[i+1].text = starReqText[i].text;
		}
	}

	/// <summary>
	/// Shows whatever str currently holds, then types out the first quote. Setting introed is what
	/// lets SiftIntroQuoteSift advance.
	/// </summary>
	public void IntroText(){
		rylusIntroQuote.text = str;
		introed = true;
		StartCoroutine(AnimateText(introQuote[0]));
	}

	/// <summary>
	/// While a quote is still typing, this call does not advance; it starts AnimateText again,
	/// which only clears txting, so the running loop stops and the full line appears. Otherwise it
	/// moves to the next quote and returns true once past the last one. With two quotes: after the
	/// first finishes, one call types the second and the next call returns true.
	/// </summary>
	public bool SiftIntroQuoteSift(){
		if(introed)
		{
			if(!txting)
				currentQuote++;
	
			if(currentQuote >= introQuote.Length && !txting)
				return true;
	
			StartCoroutine(AnimateText(introQuote[currentQuote]));
			return false;
		}
		return false;
	}

	/// <summary>
	/// Reveals one character per frame. The loop also ends when txting is cleared from outside,
	/// after which the full string is shown. A second call made while one is running only clears
	/// txting, so it acts as a skip.
	/// </summary>
	IEnumerator AnimateText(string strComplete){
		if(!txting)
		{
			txting = true;
			int i = 0;
			str = string.Empty;
			while(i < strComplete.Length && txting)
			{
				str += strComplete[i++];
				rylusIntroQuote.text = str;
				yield return null;
			}
			rylusIntroQuote.text = strComplete;
			txting = false;
		}
		else
		{
			txting = false;
		}
	}

	// Coroutine function
	IEnumerator CheckInstructions()
	{
		// Does anything only if the instructions label is active when Start runs. It blanks the
		// label, polls every 0.2 s until timerActive, then types the text back about 15 ms per
		// character. blipNext starts false, so the blip plays on the 2nd, 4th and later even
		// characters.
		if(instructions.gameObject.activeSelf)
		{
			string fullInstructions = instructions.text;
			string tempString = string.Empty;
			int i = 0;
			bool blipNext = false;

			instructions.text = tempString;

			while(!timerActive)
				yield return new WaitForSeconds(0.2f);

			while(i < fullInstructions.Length)
			{
				tempString += fullInstructions[i++];
				instructions.text = tempString;
				if(blipNext)
					audio.PlayOneShot(blip);
				blipNext = !blipNext;
				yield return new WaitForSeconds(0.015f);
			}
			instructions.text = fullInstructions;
		}
	}

	/// <summary>
	/// Whole time left in seconds; 1:05 gives 65.
	/// </summary>
	public float GetTime(){
		return minutes * 60 + seconds;
	}

	public void StartTime() {

		timerActive = true;

		if(timerText.transform.parent.gameObject.activeSelf)
			timerText.transform.parent.gameObject.animation.Play();
		// The first tick comes one second after this call, then once a second. StopTime cancels
		// the repeat, while TimerActive(false) only makes ticks do nothing.
		InvokeRepeating("TimerCount", 1, 1);
	}

	public void StopTime() {
		timerActive = false;
		CancelInvoke("TimerCount");
	}

	/// <summary>
	/// Each tick lowers seconds. Going below zero borrows a minute, so 1:00 becomes 0:59. At 0:00
	/// the next tick holds 0:00, stops the timer and opens the arcade panel or the times-up panel
	/// (clear type 1). The repeat keeps firing afterwards but does nothing while timerActive is
	/// false.
	/// </summary>
	void TimerCount()
	{
		if(timerActive){
			seconds--;
			
			if(seconds == -1 && minutes > 0)
			{
				seconds = 59;
				minutes--;
			}
			
			else if(seconds == -1 && minutes == 0)
			{
				seconds = 0;
				timerActive = false;
				if(arcadeMode)
				{
					StartCoroutine(ActivateArcadeWinPanel());
				}
				else
					StartCoroutine(ActivateWinPanel(1));
			}
			
			timerText.text = minutes.ToString() + ":" + seconds.ToString("00");
			
			// A mark is caught only on the tick that lands exactly on it, since IncreaseTime can
			// move the clock past it.
			if(minutes == 0 && seconds == 30)
			{
				theProgressBar.color = halfHealth;
				timerText.color = halfHealth;
				Invoke("Play30Secs", 0.5f);
				if(!arcadeMode)
					SoundMaster.SendMessage("CountDown");
				StartCoroutine(FlashWarning());
			}
			if(minutes == 0 && seconds == 10)
			{
				theProgressBar.color = lowHealth;
				timerText.color = lowHealth;
				audio.PlayOneShot(tenSecs);
			}
		}
	}

	void Play30Secs(){
		audio.PlayOneShot(thirtySecs, 0.8f);
	}

	public void TimerActive(bool active){
		timerActive = active;
	}

	/// <summary>
	/// Blinks the Warning label three times, half a second on and half a second off, about 3 s in
	/// all.
	/// </summary>
	IEnumerator FlashWarning()
	{
		UILabel warning = HUDPanel.transform.FindChild("HUD/AnchorTOP/Warning").GetComponent<UILabel>();
		int i = 0;
		while(i < 3)
		{
			warning.enabled = true;
			yield return new WaitForSeconds(0.5f);
			warning.enabled = false;
			yield return new WaitForSeconds(0.5f);
			
			i++;
		}
	}

	/// <summary>
	/// Adds whole seconds with a single carry: 0:45 plus 40 gives seconds 85, then 1:25. newTime is
	/// taken before the carry but equals the same total. The colour follows that total: above 30 is
	/// full, above 15 is half, below 15 is low, and exactly 15 keeps the current colour. The timer
	/// text itself is refreshed on the next tick.
	/// </summary>
	public void IncreaseTime(int howMuch){
		seconds = seconds + howMuch;
		
		float newTime = minutes * 60 + seconds;
		
		bonusTimeUI.text = "+0:" + howMuch.ToString("00");
		bonusTimeUI.animation.Play();
		audio.PlayOneShot(bonusTime);
		
		if(seconds > 59)
		{
			minutes++;
			seconds = seconds - 60;
		}

		
		if(newTime > 30)
		{
			timerText.color = fullHealth;
		}
		else if(newTime > 15)
		{
			timerText.color = halfHealth;
		}
		else if(newTime < 15)
		{
			timerText.color = lowHealth;
		}
	}

	/// <summary>
	/// Creates the per-level fail counter at 0 if it is missing. TrackLosing only adds to an
	/// existing key.
	/// </summary>
	void InitLossTracking()
	{
		pref_losses = "lvl_" + thisLevel + "_failCount";
		if(!PlayerPrefs.HasKey(pref_losses))
		{
			PlayerPrefs.SetInt(pref_losses, 0);
		}
	}

	void TrackLosing()
	{
		if(PlayerPrefs.HasKey(pref_losses))
		{
			int lose = PlayerPrefs.GetInt(pref_losses);
			lose++;
			PlayerPrefs.SetInt(pref_losses, lose);
		}
	}

	/// <summary>
	/// Clear types are 1 times up, 2 level complete, 3 level failed and 4 boss defeated; only 2 and
	/// 4 count as wins. The first call enables WinPanel, so later calls skip everything. GameOver
	/// is sent to every component on this GameObject.
	/// </summary>
	public IEnumerator ActivateWinPanel(int clearType)
	{
		if(!WinPanel.enabled)
		{
			HUDPanel.enabled = false;
			WinPanel.enabled = true;
			SendMessage("GameOver");

			switch (clearType)
			{
				case 1:
					ClearText.text = "TIMES UP!";
					audio.PlayOneShot(levelFailure);
					// The integer Random.Range excludes its upper bound, so this picks index 0 to
					// 4.
					rylusSpeechBubble.text = RylusQuotes.loseQuotes[Random.Range(0,5)];
					winGame = false;

					HackNextLevelButton();
					break;
				case 2:
					ClearText.text = simulation ? "SIMULATION COMPLETE!" : "LEVEL COMPLETE!" ;
					timerActive = false;
					audio.PlayOneShot(levelComplete);
					winGame = true;

					rylusSpeechBubble.text = RylusQuotes.quotes[thisLevel - 1];
					break;
				case 3:
					ClearText.text = "LEVEL FAILED!"; 
					timerActive = false;
					winGame = false;
					audio.PlayOneShot(levelFailure);

					HackNextLevelButton();
					break;
				case 4:
					ClearText.text = "BOSS DEFEATED!"; 
					timerActive = false;
					winGame = true;
					audio.PlayOneShot(bossNeutralized);

					rylusSpeechBubble.text = RylusQuotes.quotes[thisLevel - 1];
					break;
			}
			
			// Stars come from the seconds left. 0:25 is 25 s, which meets 0 and 10 but not 30,
			// giving 2 stars and the half colour. Because starReq[0] is 0, any win earns at least
			// one star; a loss always counts 0 and gets the low colour.
			totalTime = minutes * 60 + seconds;
			
			timeLeftText.text = minutes + ":" + seconds.ToString("00");
			int tempStars = 0;
			if(winGame)
			{
				if(totalTime >= starReq[0])	tempStars++;
				if(totalTime >= starReq[1]) tempStars++;
				if(totalTime >= starReq[2]) tempStars++;
			}

			switch(tempStars){
			case 0:	timeLeftText.color = lowHealth;	break;
			case 1:	timeLeftText.color = lowHealth;	break;
			case 2:	timeLeftText.color = halfHealth;	break;
			case 3:	timeLeftText.color = Color.green;	break;
			}
			
			if(tempStars > 0 && winGame)
			{
				
				// Unlocks the next level only from the furthest level reached, keeps the best star
				// count per level, and sets finishedGame on level 26.
				if(thisLevel >= PlayerPrefs.GetInt("levelReached"))
				{
					PlayerPrefs.SetInt("levelReached", thisLevel + 1);
				}
				
				if(tempStars > PlayerPrefs.GetInt("starsInLevel" + thisLevel.ToString()))
				{
					PlayerPrefs.SetInt("starsInLevel" + thisLevel.ToString(), tempStars);
				}

				if(thisLevel == 26)
					PlayerPrefs.SetInt("finishedGame", 0);

				PlayerPrefs.Save();
				
			}

			// Sequence the Animation
			if(winGame)
			{
				// Show YOU WIN Panel
				if(simulation)
				{
					WinPanelANIM.Play("WinPanel_QuickANIM");
					yield return new WaitForSeconds(1.5f);
				}
				else
				{
					WinPanelANIM.Play("WinPanel_ANIM");
					yield return new WaitForSeconds(2f);
				}

				// The loss count sent here is the number of fails recorded for this level before
				// this win.
				UnityAnalyticsIntegration.LeveComplete(thisLevel, PlayerPrefs.GetInt(pref_losses), totalTime, tempStars);
				
			}
			else
			{
				// Show fAIL Panel
				TrackLosing();

				if(!bossFight)
				{
					WinPanelANIM.Play("WinPanel_LoseANIM");
					// The loss panel copies the HUD orb text, such as "7/20", into its
					// remaining-orbs label.
					UILabel remainTxt = WinPanel.transform.FindChild("WIN_PANEL/Panel/Final SCORE/RemainOrbsTEXT").GetComponent<UILabel>();
					remainTxt.text = orbScore.text;
					yield return new WaitForSeconds(2f);
				}
				else
				{
					WinPanelANIM.Play("WinPanel_LoseANIM_Boss");
					yield return new WaitForSeconds(1.8f);
				}
			}

			// Play the Results Screen
			if(!winGame)
				audio.PlayOneShot(StarChimeFinal1);

			// Stars animate only for non-simulation wins, 0.3 s apart, one per star earned.
			if(winGame && !simulation)
			{
				// FIRST STAR
				if(tempStars >= 1)
				{
					Stars[0].animation.Play();
					audio.PlayOneShot(StarChime1);
					yield return new WaitForSeconds(0.3f);
				}
				// SECOND STAR
				if(tempStars >= 2)
				{
					Stars[1].animation.Play();
					audio.PlayOneShot(StarChime2);
					yield return new WaitForSeconds(0.3f);
				}
				// THIRD STAR
				if(tempStars == 3)
				{
					Stars[2].animation.Play();
					audio.PlayOneShot(StarChime3);
					yield return new WaitForSeconds(0.3f);
				}
			}

			// Play Rylus Quote
			if(winGame)
			{
				if(!simulation)
				{
					yield return new WaitForSeconds(0.3f);
				}
				else
				{
					yield return new WaitForSeconds(0.1f);
				}
			}

			
			// Simulation levels use a different Rylus entrance animation.
			if(simulation)
				WinPanelANIM.Play("WinPanel_RylusComesInV2");
			else
				WinPanelANIM.Play("WinPanel_RylusComesIn");
		}
	}


	/// <summary>
	/// Runs once, because the first call enables the panel. The previous best is read before
	/// saving, so stars the old best had already earned appear at once and only new ones animate.
	/// With thresholds 10, 20 and 30, an old best of 15 and a run of 25: star 1 shows, star 2
	/// animates and star 3 stays hidden.
	/// </summary>
	public IEnumerator ActivateArcadeWinPanel()
	{
		if(!ArcadeWinPanelANIM.enabled)
		{
			HUDPanel.enabled = false;
			ArcadeWinPanelANIM.enabled = true;
			SendMessage("GameOver");

			// Set up the Text!
			arcadeClearText.text = "TIMES UP!";
			audio.PlayOneShot(timesUp);
			rylusArcadeQuote.text = RylusQuotes.tips[Random.Range(0, RylusQuotes.tips.Length)];

			// Comes in out the door!
			ArcadeWinPanelANIM.animation.Play("ArcadeWinPanel_ANIM");
			
			// Do all the Score Setup
			string whichPref = isHardMode ? "ArcadeHardScore" : "ArcadeNormalScore";
			int previousHighScore= PlayerPrefs.GetInt(whichPref);

			if(totalOrbs > previousHighScore)
			{
				PlayerPrefs.SetInt(whichPref, totalOrbs);
			}
				

			arcadeScoreFinal.text = totalOrbs.ToString();
			arcadeScoreBEST.text = PlayerPrefs.GetInt(whichPref).ToString();

			if(!isHardMode)
				UnityAnalyticsIntegration.ArcadeNormalScore(totalOrbs, PlayerPrefs.GetInt("ArcadeNormalScore"), Time.timeSinceLevelLoad, PlayerPrefs.GetInt("ArcadeNormalPlays"));
			else
				UnityAnalyticsIntegration.ArcadeHardScore(totalOrbs, PlayerPrefs.GetInt("ArcadeHardScore"), Time.timeSinceLevelLoad, PlayerPrefs.GetInt("ArcadeHardPlays"));
			// Flags buttonHax for arcade too, so Replayer leads to Level Select and MainMenuER
			// reloads the arcade scene.
			HackNextLevelButton();

			SoundMaster.SendMessage("PlayArcadeEnding");
			// Wait for stuff to partially load
			yield return new WaitForSeconds(2f);
			arcadeClearText.text = "RESULTS!";

			// Reward the stars!
			bool star1 = false;
			bool star2 = false;
			bool star3 = false;

			if(previousHighScore >= req1)
			{
				arcadeStars[0].enabled = star1 = true;
			}
			if(previousHighScore >= req2)
			{
				arcadeStars[1].enabled = star2 = true;
			}
			if(previousHighScore >= req3)
			{
				arcadeStars[2].enabled = star3 = true;
			}

			// Show the results!
			if(totalOrbs >= req1 && !star1)
			{
				// turn the stars
				arcadeStars[0].animation.Play();
				// audio
				audio.PlayOneShot(StarChime1);
				// wait
				yield return new WaitForSeconds(0.3f);
			}
			if(totalOrbs >= req2 && !star2)
			{
				// turn the stars
				arcadeStars[1].animation.Play();
				// audio
				audio.PlayOneShot(StarChime2);
				// wait
				yield return new WaitForSeconds(0.3f);
			}
			if(totalOrbs >= req3 && !star3)
			{
				// turn the stars
				arcadeStars[2].animation.Play();
				// audio
				audio.PlayOneShot(StarChime3);
				// wait
				yield return new WaitForSeconds(0.3f);
			}
			yield return new WaitForSeconds(0.3f);
			ArcadeWinPanelANIM.animation.Play("WinPanel_RylusComesIn");
		}
	}

	/// <summary>
	/// Starts the play count for the current mode at 1 on first play, and adds one on each later
	/// play.
	/// </summary>
	void InitArcade()
	{
		arcadeCurrentLevel = 0;
		arcadeNextLevelReq = 10;

		string pref = isHardMode ? "ArcadeHardPlays" : "ArcadeNormalPlays";

		if(!PlayerPrefs.HasKey(pref))
			PlayerPrefs.SetInt(pref, 1);
		else
			PlayerPrefs.SetInt(pref, PlayerPrefs.GetInt(pref) + 1);
	}

	/// <summary>
	/// Both modes count the orb and queue a callout half a second later when 3 or 1 orbs remain. On
	/// reaching reqOrbs, a story level stops the timer and plays NucleusEnding, while arcade starts
	/// LevelUpPanel, which raises the target.
	/// </summary>
	public void IncreaseOrbs(){

		if(!arcadeMode)
		{
			totalOrbs++;
			orbScore.text = totalOrbs + "/" + reqOrbs;

			if((reqOrbs - totalOrbs) == 3)				Invoke("Three", 0.5f);
			if((reqOrbs - totalOrbs) == 1)				Invoke("One", 0.5f);
			
			if(totalOrbs >= reqOrbs)
			{
				timerActive = false;
				pureRoot.Play("NucleusEnding");
			}
		}
		else
		{
			totalOrbs++;
			orbScore.text = totalOrbs + "/" + reqOrbs;
			if((reqOrbs - totalOrbs) == 3)				Invoke("Three", 0.5f);
			if((reqOrbs - totalOrbs) == 1)				Invoke("One", 0.5f);
			
			if(totalOrbs >= reqOrbs)
			{
				// Level Complete!
				StartCoroutine("LevelUpPanel");
			}
		}

	}

	/// <summary>
	/// Pauses the countdown, adds 40 s and raises reqOrbs by arcadeModeRound, so 10/10 becomes
	/// 10/20 and the label shows 10, then 20 the next time. The timer resumes only after the
	/// level-up animation stops, checked every 0.2 s.
	/// </summary>
	IEnumerator LevelUpPanel()
	{

		timerActive = false;

		arcadeNextLevelReq += 10;
		arcadeCurrentLevel += 10;
		IncreaseTime(40);

		reqOrbs += arcadeModeRound;
		orbScore.text = totalOrbs + "/" + reqOrbs;

		lvlUpLabel.text = arcadeCurrentLevel.ToString();
		lvlUpPanel.gameObject.SetActive(true);
		lvlUpPanel.animation.Play();
		gameObject.SendMessage("ResetOrbPitch");
		SoundMaster.SendMessage("StopSound");
		audio.PlayOneShot(levelUp);

		while(lvlUpPanel.animation.isPlaying)
		{
			yield return new WaitForSeconds(0.2f);
		}
		SoundMaster.SendMessage("ArcadeLvlUp");
		timerActive = true;
	}
	/// <summary>
	/// The check skips orbs that arrive while the icon animation is still playing, so it is not
	/// restarted.
	/// </summary>
	public void OrbArrived(){
		if(!orbIcon.animation.isPlaying)
		{
			orbIcon.animation.Play();
			pureRoot.SendMessage("PlayOrbArrive");
		}
	}

	public int GetRemainingOrbs(){
		return reqOrbs - totalOrbs;
	}

	void Three(){
		audio.PlayOneShot(threeToGo);
	}
	void One(){
		audio.PlayOneShot(lastOne);
	}

	/// <summary>
	/// Swaps the next-level and replay button sprites to replay and home. buttonHax makes the scene
	/// routes follow the new icons.
	/// </summary>
	void HackNextLevelButton(){
		WinPanel.transform.FindChild("WIN_PANEL/Panel/BUTTON - NextLevel/Background").GetComponent<UISprite>().spriteName = "BigReplayButton";
		WinPanel.transform.FindChild("WIN_PANEL/Panel/BUTTON - Replay/Background").GetComponent<UISprite>().spriteName = "HomeButton";
		buttonHax = true;
	}

	/// <summary>
	/// Finds the object tagged Inverto so the scene-exit coroutines can send it SetToDefault before
	/// loading.
	/// </summary>
	public void InvertoInPlay(){
		print("Inverto detected... Timer system acknowledged");
		invertoActive = true;
		inverto = GameObject.FindGameObjectWithTag("Inverto");
		print("Inverto is " + inverto);
	}

	public void MainMenu(){
		StartCoroutine("MainMenuER");
	}

	/// <summary>
	/// Restores Time.timeScale to 1 because WaitForSeconds runs on scaled time and would not finish
	/// while paused. After a win on level 5, 10, 15, 20, 25 or 26, it loads that level's cutscene
	/// if its key exists. Otherwise it loads Level Select, or reloads this scene after a loss.
	/// </summary>
	public IEnumerator MainMenuER(){
		BGDARK.gameObject.SetActive(true);
		BGDARK.enabled = true;
		BGDARK.animation.Play("FadeOut");
		DisableUICam();
		Time.timeScale = 1;
		if(invertoActive)
			inverto.SendMessage("SetToDefault");
		yield return new WaitForSeconds(1f);
		bool letsCutscene = false;

		if(winGame)
		{
			switch(thisLevel)
			{
			case 5: if(PlayerPrefs.HasKey("cutscene2")){letsCutscene = true;	Application.LoadLevel("CUTSCENE_2");} break;
			case 10:if(PlayerPrefs.HasKey("cutscene3")){letsCutscene = true;	Application.LoadLevel("CUTSCENE_3");} break;
			case 15:if(PlayerPrefs.HasKey("cutscene4")){letsCutscene = true;	Application.LoadLevel("CUTSCENE_4");} break;
			case 20:if(PlayerPrefs.HasKey("cutscene5")){letsCutscene = true;	Application.LoadLevel("CUTSCENE_5");} break;
			case 25:if(PlayerPrefs.HasKey("cutscene6")){letsCutscene = true;	Application.LoadLevel("CUTSCENE_6");} break;
			case 26:if(PlayerPrefs.HasKey("cutscene7")){letsCutscene = true;	Application.LoadLevel("CUTSCENE_7");} break;
			}
		}

		if(!letsCutscene)
		{
			if(!buttonHax)
				Application.LoadLevel("Level Select");
			else
				Application.LoadLevel(Application.loadedLevel);
		}
	}

	

	/// <summary>
	/// Goes two parents up from the HUD panel to its UICamera and disables it, blocking UI input
	/// during the fade.
	/// </summary>
	public void DisableUICam(){
		HUDPanel.transform.parent.transform.parent.GetComponent<UICamera>().enabled = false;
	}

	public void Replay(){
		StartCoroutine("Replayer");
	}

	public IEnumerator Replayer(){
		BGDARK.enabled = true;
		BGDARK.animation.Play("FadeOut");
		DisableUICam();
		Time.timeScale = 1;
		if(invertoActive)
			inverto.SendMessage("SetToDefault");
		yield return new WaitForSeconds(1f);
		if(!buttonHax)
			Application.LoadLevel(Application.loadedLevel);
		else
			Application.LoadLevel("Level Select");
	}

	public void NextLevel(){
		StartCoroutine("_NextLevel");
	}

	/// <summary>
	/// Loads the scene after this one by build index.
	/// </summary>
	public IEnumerator _NextLevel(){
		BGDARK.enabled = true;
		BGDARK.animation.Play("FadeOut");
		SoundMaster.SendMessage("FadeOut");
		DisableUICam();
		if(invertoActive)
			inverto.SendMessage("SetToDefault");
		yield return new WaitForSeconds(1f);
		Application.LoadLevel(Application.loadedLevel + 1);
	}

	public IEnumerator ThankYou(){
		BGDARK.enabled = true;
		BGDARK.animation.Play("FadeOut");
		yield return new WaitForSeconds(1f);
		Application.LoadLevel("Level ThankYou");
	}

	public void SetPauseTexts(){
		pauseTexts[4].text = totalOrbs + "/" + reqOrbs;
		pauseTexts[5].text = timerText.text;
	}

	void OnApplicationQuit (){
		UnityAnalyticsIntegration.QuitGame();
	}

	/// <summary>
	/// Unity calls this on both pause and resume; QuitGame is reported on pause only.
	/// </summary>
	void OnApplicationPause(bool paused){
		if(paused)
			UnityAnalyticsIntegration.QuitGame();
	}

}
