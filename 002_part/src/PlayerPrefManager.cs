/*
 * Keeps the menu's saved progress in PlayerPrefs and refreshes the level and cutscene buttons from
 * it. Start records how many level buttons there are, starts NewPlayer when the "virginPlayer" key
 * is absent, and flashes the intro button while levelReached is 0. NewPlayer, FullUnlock and
 * SpecialHack each write keys, wait a frame, then call LevelCheck and the MenuMaster on the same
 * object so the buttons read the new values. These coroutines depend on levelCount, which Start
 * sets.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class PlayerPrefManager : MonoBehaviour
{
	public option gameType;
	public LevelSelectCUTSCENE[] cutsceneButtons;
	public LevelSelect[] levelButtons;
	public MapController2 mapControl;
	public GameObject tutorialFinger;
	public Animation introButtonFlash;
	int levelCount;

	public virtual void Start()
	{
		// levelCount sets both how many starsInLevel and virginLevel keys get written and how many
		// buttons LevelCheck visits.
		levelCount = levelButtons.Length;
		if (!PlayerPrefs.HasKey("virginPlayer"))
			StartCoroutine(NewPlayer());
		// GetInt returns 0 for a missing key, so a first launch also counts as not started.
		if (PlayerPrefs.GetInt("levelReached") == 0)
			introButtonFlash.Play();

	}

	public virtual void LevelCheck()
	{
		for(int i = 0 ; i < levelCount ; i++)
		{
			// The loop runs over every level button, but cutscene buttons are refreshed only for
			// indices they have, e.g. 26 levels and 8 cutscenes refresh cutscenes 0 to 7.
			if(i < cutsceneButtons.Length)
				cutsceneButtons[i].CheckIfActive();
			levelButtons[i].CheckIfActive();
		}
	}

	public virtual IEnumerator NewPlayer()
	{
		print ("MADE A NEW GAME");
		// Wiping every key first means no earlier progress survives into the new defaults.
		PlayerPrefs.DeleteAll ();//Refresh if already known

		yield return null;

		PlayerPrefs.SetInt("virginPlayer",1);
		PlayerPrefs.SetInt ("levelReached", 0);
		PlayerPrefs.SetInt ("virginNucleus20", 1);
		PlayerPrefs.SetInt ("virginNucleus32", 1);
		PlayerPrefs.SetInt ("virginNucleus42", 1);
		PlayerPrefs.SetInt ("virginNucleusDark", 1);
		PlayerPrefs.SetInt ("virginNucleusFinal", 1);
		PlayerPrefs.SetInt ("virginArcade", 1);
		PlayerPrefs.SetInt ("cutscene1", 0);
		PlayerPrefs.SetInt ("cutscene2", 0);
		PlayerPrefs.SetInt ("cutscene3", 0);
		PlayerPrefs.SetInt ("cutscene4", 0);
		PlayerPrefs.SetInt ("cutscene5", 0);
		PlayerPrefs.SetInt ("cutscene6", 0);
		PlayerPrefs.SetInt ("cutscene7", 0);
		PlayerPrefs.SetInt ("cutscene8", 0);

		// Each level button gets one stars key and one virginLevel key, for level numbers 1 to levelCount.
		for(int i = 1 ; i <= levelCount ; i++)
		{
			PlayerPrefs.SetInt("starsInLevel" + i, 0);
			PlayerPrefs.SetInt("virginLevel" + i, 0);
		}
		
		PlayerPrefs.Save ();
		gameType = option.continueGame;

		yield return null;

		// Buttons are refreshed only after Save and a further frame, so they see the reset values.
		LevelCheck();
		GetComponent<MenuMaster>().ArcadeChecker();
		introButtonFlash.Play();
	}

	//Unlock All
	public virtual IEnumerator FullUnlock()
	{
		PlayerPrefs.DeleteAll ();//Refresh if already known

		yield return null;

		PlayerPrefs.SetInt("virginPlayer",1);
		// One past the last level number, e.g. 26 buttons give 27; no virginLevel or cutscene keys
		// are written here.
		PlayerPrefs.SetInt ("levelReached", levelCount + 1);

		for(int i = 1 ; i <= levelCount ; i++)
			PlayerPrefs.SetInt("starsInLevel" + i, 0);

		PlayerPrefs.SetInt ("finishedGame", 0);

		PlayerPrefs.Save ();

		yield return null;

		LevelCheck();
		GetComponent<MenuMaster>().ArcadeChecker();
	}

	public virtual IEnumerator SpecialHack()
	{
		// Only this key changes, and Save is not called.
		PlayerPrefs.SetInt("levelReached", 26);
		gameType = option.continueGame;

		yield return null;

		LevelCheck();
		GetComponent<MenuMaster>().ArcadeChecker();
	}

	//Main function
	public virtual void Main()
	{

	}
}
