/*
 * Drives a cutscene button on the level select screen. It enables the button once levelReached
 * reaches lvl. Loading sends the cutscene scene name through LevelLoader's static field and opens
 * the LOADER scene, which loads it.
 */
using System;
using System.Collections;
using UnityEngine;
[Serializable]
public class LevelSelectCUTSCENE : MonoBehaviour {
	public bool buttonActive;
	public int scene;
	public int lvl;
	public UILabel myRedLabel;
	public UIButton myButton;
	public GameObject bgdark;
	public Color insideColor;
	public UILabel myTitle;
	public MenuSound menuSound;
	public MenuMaster menuMaster;
	public UISprite myFlashWhite;
	/// <summary>
	/// Unlike LevelSelect, this leaves the collider untouched.
	/// </summary>
	public virtual void CheckIfActive() {
		buttonActive = lvl <= PlayerPrefs.GetInt("levelReached");
		myButton.isEnabled = buttonActive;
		myTitle.enabled = buttonActive;
		myFlashWhite.color = !buttonActive ? new Color(0, 0, 0, 0.75f) : insideColor;
	}
	public virtual void UnlockLevel() {
		buttonActive = true;
		myButton.isEnabled = collider.enabled = buttonActive;
		myFlashWhite.color = !buttonActive ? new Color(0, 0, 0, 0.75f) : insideColor;
		myTitle.enabled = buttonActive;
		StartCoroutine(AnimateText());
	}
	/// <summary>
	/// Retypes the label's current text one character every 0.02 s.
	/// </summary>
	public virtual IEnumerator AnimateText() {
		string fullText = myTitle.text;
		int i = 0;
		string str = String.Empty;
		while(i < fullText.Length)
 		{
    	 	str += fullText[i++];
			myTitle.text = str;
			yield return new WaitForSeconds(0.02f);
		}
		myTitle.text = fullText;
	}
	public virtual void LoadLevel() {
		if(buttonActive) {
			bgdark.animation.Play("FadeOut");
			menuSound.PlayMenuSound(UnityEngine.Random.Range(8, 14));
			Invoke("LoadThatShit", 1f);
		}
	}
	/// <summary>
	/// Records lvl in MenuMaster.previously before leaving. Scene 3 becomes "CUTSCENE_3".
	/// </summary>
	public virtual void LoadThatShit() {
		MenuMaster.previously = lvl;
		MenuSound.instance.StoreBGMTime();
		LevelLoader.levelToLoad = "CUTSCENE_" + scene;
		Application.LoadLevelAsync("LOADER");
	}
	public virtual void Main() {
	}
		
}
