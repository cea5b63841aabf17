using UnityEngine;
using System.Collections;

/// <summary>
/// Runs a cutscene scene, the twin of CreditsCode: when its clip ends or the player skips, the
/// cutscene is marked as seen, the first one opens level 1, and the menu loads.
/// </summary>
[System.Serializable]
public class CutsceneCode : MonoBehaviour {
    public cutscene cutscene;
    public UISprite bgdark;
    public AudioSource bgm;
    bool ending;

    public void SkipCutscene() {
        if(ending) return;
        UnityAnalyticsIntegration.SkipCutscene((int)cutscene + 1, Time.timeSinceLevelLoad);
        StartCoroutine(EndCutscene());
    }

    IEnumerator EndCutscene() {
        if(ending) yield break;
        ending = true;
        // Seen once, like the other one-time keys: a later win does not play it again.
        PlayerPrefs.DeleteKey("cutscene" + ((int)cutscene + 1));
        if(cutscene == cutscene.cutscene1 && PlayerPrefs.GetInt("levelReached") == 0)
            PlayerPrefs.SetInt("levelReached", 1);
        PlayerPrefs.Save();
        bgdark.animation.Play();
        while(bgm.volume > 0) {
            bgm.volume -= Time.deltaTime;
            yield return null;
        }
        Application.LoadLevel("Level Select");
    }
}
