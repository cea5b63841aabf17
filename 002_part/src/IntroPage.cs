/*
 * Shows a title page whose text blinks every half second; lifting or cancelling the first touch
 * starts NewPlayer, which seeds a fresh save in PlayerPrefs when none is marked and then loads the
 * level-select scene.
 */
using UnityEngine;
using System.Collections;

public class IntroPage : MonoBehaviour {

	public GameObject blinkText;

	int blinkState;

	public void Start() {
		InvokeRepeating ("BlinkText", 0, .5f);
	}
	
	public void Update() {
		
		if (Input.touchCount > 0) {
			if (Input.GetTouch(0).phase == TouchPhase.Canceled || Input.GetTouch (0).phase == TouchPhase.Ended) {
				StartCoroutine(NewPlayer());
			}
		}
	}
	
	public void BlinkText() {
		
		switch (blinkState) {

		case 0: {
			blinkText.SetActive(true);
		    blinkState = 1;
			break;
		}
		case 1: {
			blinkText.SetActive(false);
			blinkState = 0;
			break;
		}
		}
	}

	public IEnumerator NewPlayer() {

		if (!PlayerPrefs.HasKey ("virginPlayer")) {
			// No virginPlayer key means a new player, so leftover prefs are wiped before seeding
			// level progress, unlocking only level 0 and zeroing the three virgin flags.
			PlayerPrefs.DeleteAll();
			yield return null;
			// virginPlayer is left unset: the menu's PlayerPrefManager writes the new save.

			PlayerPrefs.SetInt("level0", 0);
			PlayerPrefs.SetInt("level1", 0);
			PlayerPrefs.SetInt("level2", 0);
			PlayerPrefs.SetInt("level3", 0);
			PlayerPrefs.SetInt("level4", 0);
			PlayerPrefs.SetInt("level5", 0);
			PlayerPrefs.SetInt("level6", 0);
			PlayerPrefs.SetInt("level7", 0);
			PlayerPrefs.SetInt("level8", 0);

			PlayerPrefs.SetInt ("activateLevel0", 1);

			PlayerPrefs.SetInt ("virginRed", 0);
			PlayerPrefs.SetInt ("virginGreen", 0);
			PlayerPrefs.SetInt ("virginBomb", 0);
		

			// Writes the seeded values to disk before the scene change.
			PlayerPrefs.Save ();

		}

		Application.LoadLevel ("Level Select");
	
	}
	
	public void Main() {
	}
}
