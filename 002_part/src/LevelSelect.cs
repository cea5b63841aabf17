/*
 * Drives one level button on the level select screen from saved progress. CheckIfActive either
 * starts a one-time unlock animation for the newest level or sets the button's enabled, locked and
 * star state directly. UnlockLevel reveals the button, with extra steps for boss, virus and
 * ability levels. LoadLevel fades out, then opens the scene "Lv" plus the level number.
 */
using System;
using System.Collections;
using UnityEngine;
[Serializable]
public class LevelSelect : MonoBehaviour {
	public bool detectVirus;
	public bool detectAbility;
	public bool buttonActive;
	public int lvl;
	public UILabel myLabel;
	public UILabel myRedLabel;
	public UISprite myLock;
	public UISprite myInside;
	public UIButton myButton;
	public GameObject bgdark;
	public Color insideColorOn;
	public UISprite[] stars;
	public GameObject starParent;
	public UILabel myTitle;
	public Animator myAnim;
	public MenuSound menuSound;
	public MenuMaster menuMaster;
	public UISprite myFlashWhite;
	/// <summary>
	/// PlayerPrefs.GetInt returns 0 for a missing key, so with no progress saved every level from 1
	/// up stays locked.
	/// </summary>
	public virtual void CheckIfActive() {
		// The "virginLevel" key is deleted here, so the unlock sequence plays only once per level.
		if(PlayerPrefs.GetInt("levelReached") == lvl && PlayerPrefs.HasKey("virginLevel"+lvl)) {
			PlayerPrefs.DeleteKey("virginLevel"+lvl);
			myLabel.enabled = false;
			myLock.enabled = true;
			myButton.isEnabled = false;
			collider.enabled = false;
			myTitle.enabled = false;
			starParent.SetActive(false);
			myLabel.text = lvl.ToString();
			if(!myAnim.enabled) myAnim.enabled = true;
			StartCoroutine(StartUnlock());
		}
		else {
			// With levelReached 5, levels 1 to 5 are active and 6 onward are locked.
			buttonActive = lvl <= PlayerPrefs.GetInt("levelReached");
			myLabel.text = lvl.ToString();
			myLabel.enabled = buttonActive;
			myLock.enabled = !buttonActive;
			myButton.isEnabled = collider.enabled = buttonActive;
			myInside.enabled = buttonActive;
			myTitle.enabled = buttonActive;
			// Titles are indexed from lvl - 1, so lvl counts from 1.
			myTitle.text = RylusQuotes.title[lvl-1];
			starParent.SetActive(buttonActive);
			myFlashWhite.color = !buttonActive ? new Color(0, 0, 0, 0.75f) : insideColorOn;
			if(lvl == 10 || lvl == 25 || lvl == 26) myLabel.enabled = false;
			myAnim.enabled = false;
			StarCheck();
		}
	}
	/// <summary>
	/// Fires the "Unlock" trigger after 0.2 s.
	/// </summary>
	public virtual IEnumerator StartUnlock() {
		yield return new WaitForSeconds(0.2f);
		GetComponent<Animator>().SetTrigger("Unlock");
		yield return null;
	}
	public virtual void UnlockLevel() {
		menuSound.PlayMenuSound(2);
		buttonActive = true;
		myLabel.text = lvl.ToString();
		myLabel.enabled = buttonActive;
		
		// Boss levels tint the icon, hide the number and play an extra sound.
		if(lvl == 10 || lvl == 25 || lvl == 26) {
			UISprite bossM = this.transform.FindChild("WhiteOverlay/BossIcon").GetComponent<UISprite>();
			bossM.color = new Color(.949f, .647f, 0);
			myLabel.enabled = false;
			menuSound.PlayMenuSound(7);
		}
		
		myLock.enabled = !buttonActive;
		myButton.isEnabled = collider.enabled = buttonActive;
		myInside.enabled = buttonActive;
		// Virus levels replace the number with an icon that flies into place.
		if(detectVirus) {
			menuMaster.UnlockLevel(lvl);
			myLabel.enabled = false;
			StartCoroutine(VirusIconAnimate());
		}
		
		if(detectAbility) {
			StartCoroutine(menuMaster.UnlockAbility(lvl));
			this.transform.FindChild("MyAbility").GetComponent<UISprite>().enabled = true;
			myFlashWhite.animation.Play();
		}
		
		myTitle.enabled = buttonActive;
		myTitle.text = RylusQuotes.title[lvl-1];
		starParent.SetActive(buttonActive);
		StartCoroutine(AnimateText());
		StarCheck();
	}
	/// <summary>
	/// Starts the icon at the object tagged "SpawnPos" and waits 3 s. It then slides the icon back
	/// to its saved local position over about one second. Scale grows from 1 to its saved scale,
	/// not from the 1.1 it was first set to.
	/// </summary>
	public virtual IEnumerator VirusIconAnimate() {
		GameObject iconRef = GameObject.FindGameObjectWithTag("SpawnPos");
		UISprite myIcon = this.transform.FindChild("MyVirus").GetComponent<UISprite>();
		Vector3 mySize = myIcon.transform.localScale;
		Vector3 myPos = myIcon.transform.localPosition;
		myIcon.transform.position = iconRef.transform.position;
		myIcon.transform.localScale = new Vector3(1.1f, 1.1f, 1.1f);
		yield return new WaitForSeconds(3f);
		myFlashWhite.animation.Play();
		myIcon.enabled = true;
		Vector3 pos = myIcon.transform.localPosition;
		for(float t = 0; t < 1; t += Time.deltaTime) {
			myIcon.transform.localPosition = Vector3.Lerp(pos, myPos, t);
			myIcon.transform.localScale = Vector3.Lerp(Vector3.one, mySize, t);
			yield return null;
		}
	}
	/// <summary>
	/// Types the title one character every 0.02 s, so a 20-character title takes about 0.4 s. It
	/// then sets the full string.
	/// </summary>
	public virtual IEnumerator AnimateText() {
		string name = RylusQuotes.title[lvl-1];
		int i = 0;
		string str = String.Empty;
		while(i < name.Length)
 		{
    	 	str += name[i++];
			myTitle.text = str;
			yield return new WaitForSeconds(0.02f);
		}
		myTitle.text = name;
	}
	/// <summary>
	/// Lights one star per earned star. With 2 earned, stars 0 and 1 glow and star 2 is empty.
	/// </summary>
	public virtual void StarCheck() {
		int earned = PlayerPrefs.GetInt("starsInLevel"+lvl);
		for(int i = 0; i < 3; i++) {
			if(earned > i) stars[i].spriteName = "StarGlow";
			else stars[i].spriteName = "StarEmpty";
		}
	}
	public virtual void KilAnimator() {
		myAnim.enabled = false;
	}
	/// <summary>
	/// Disabling the collider blocks repeat taps during the 1 s fade. Range with ints excludes the
	/// maximum, so the sound is 8 to 13.
	/// </summary>
	public virtual void LoadLevel() {
		if(buttonActive) {
			bgdark.animation.Play("FadeOut");
			collider.enabled = false;
			menuSound.PlayMenuSound(UnityEngine.Random.Range(8, 14));
			Invoke("LoadThatShit", 1f);
		}
	}
	/// <summary>
	/// Saves the music position before switching. Level 7 loads scene "Lv7".
	/// </summary>
	public virtual void LoadThatShit() {
		MenuSound.instance.StoreBGMTime();
		Application.LoadLevel("Lv" + lvl);
	}
	public virtual void Main() {
	}
		
}
