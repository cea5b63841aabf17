/*
 * Floating label for combo feedback: Rise picks text and colour from colorType and kills, and
 * starts the animation for most types. Over 1.5 s it then turns toward mainCam, drifts up 0.3
 * units per second and fades alpha from 1.5 to zero. A kills value of zero leaves the label
 * untouched.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class ComboScore_v2 : MonoBehaviour {
    public Transform mainCam;
    public TextMesh myTextMesh;
    float t;
    int theScore;

    void Start() {
            Color tmp     = myTextMesh.color;
       tmp.a = 1;
       myTextMesh.color = tmp;
    }

    IEnumerator Rise(int colorType,int kills) {
        theScore = MASTERSCRIPT.comboScore;
        animation.Stop();
        // t is a field, so overlapping Rise calls all decrement the same timer and the fade
        // finishes sooner.
        t = 1.5f;
        if(kills != 0) {
            switch(colorType) {
            case 1:  myTextMesh.color = Color.red;
                     myTextMesh.text = kills+"/5";
                     animation.Play(); break;
            case 2:  myTextMesh.color = Color.green;
                     myTextMesh.text = kills+"/5"; 
                     animation.Play(); break;  
            case 3:  myTextMesh.color = Color.blue;
                     myTextMesh.text = kills+"/5";
                     animation.Play(); break;
            case 4:  myTextMesh.color = Color.yellow;
                     myTextMesh.text = kills+"/5"; 
                     animation.Play(); break;
            // Case 5 grades kills: under 5 shows kills/5 in red, 5 or 6 shows Combo! in yellow,
            // and above 6 shows SUPER Combo! in blue, so 7 gives three lines of text.
            case 5:  if(kills<5) {
                         myTextMesh.text = kills+"/5";  
                         myTextMesh.color = Color.red;
                     }
                     else if(kills == 5 || kills == 6) {
                         myTextMesh.text = kills+"\n"+"Combo!";
                         myTextMesh.color = Color.yellow;
                     }
                     else if(kills > 6) {
                         myTextMesh.text = kills+"\n"+"SUPER\nCombo!";
                         myTextMesh.color = Color.blue;
                     }
                     animation.Play();break;
            // Case 6 shows greenCombo rather than kills; below 6 it is green at a fixed small
            // scale, otherwise yellow.
            case 6:  if(MASTERSCRIPT.greenCombo < 6) {
                         myTextMesh.color = Color.green;
                         transform.localScale = new Vector3(0.1464047f,0.1464047f,0.1464047f);
                     }
                     else {
                         myTextMesh.color = Color.yellow;
                         animation.Play();
                     }
                     myTextMesh.text = ""+MASTERSCRIPT.greenCombo;
                     animation.Play(); break;
            // Case 7 shows the score captured on entry and starts no animation.
            case 7:  myTextMesh.color = Color.blue;
                     myTextMesh.text = ""+theScore;
                     break;
            default: break;
            }
            while(t > 0) {
                transform.LookAt(mainCam);
                transform.Translate(new Vector3(0,0.3f*Time.deltaTime,0));
                Color tmp     = myTextMesh.color;
                tmp.a = t;
                myTextMesh.color = tmp;
                t -= Time.deltaTime;
                yield return null;
            }
        }
    }
}
