/*
 * EndCredits plays the bgdark animation, lowers bgm volume by one unit per second to zero, then
 * loads Level Select.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class CreditsCode : MonoBehaviour {
    public UISprite bgdark;
    public AudioSource bgm;
    
    void Start() {
    }

    IEnumerator EndCredits() {
        bgdark.animation.Play();
	    while(bgm.volume > 0) {
		    bgm.volume -= Time.deltaTime;
		    yield return null;
	    }
	    Application.LoadLevel("Level Select");
    }
}
