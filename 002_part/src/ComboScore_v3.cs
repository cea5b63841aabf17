/*
 * Rising label that colours myMaterial: Rise starts the animation, sets colour and text by
 * colorType, then drifts up and fades the material's alpha from 1.5 to zero over 1.5 s. Types 1 to
 * 4 show MASTERSCRIPT.Kills out of 8, and types 5 to 7 show comboScore.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class ComboScore_v3 : MonoBehaviour {
    public Material myMaterial;
    public TextMesh myTextMesh;
    float t;
    int theScore;

    IEnumerator Rise(int colorType) {
        theScore = MASTERSCRIPT.comboScore;
        animation.Play();
        t = 1.5f;
        // A zero comboScore skips text, colour and fade, though the animation has already started.
        if(theScore != 0) {
            switch(colorType) {
            case 1:  myMaterial.color = Color.red;
                     myTextMesh.text = MASTERSCRIPT.Kills+"/8";  break;
            case 2:  myMaterial.color = Color.green;
                     myTextMesh.text = MASTERSCRIPT.Kills+"/8";break;  
            case 3:  myMaterial.color = Color.blue;
                     myTextMesh.text = MASTERSCRIPT.Kills+"/8";break;
            case 4:  myMaterial.color = Color.yellow;
                     myTextMesh.text = MASTERSCRIPT.Kills+"/8";break; 
            case 5:  myMaterial.color = Color.red;
                     myTextMesh.text = ""+theScore; break; 
            case 6:  myMaterial.color = Color.green;
                     myTextMesh.text = ""+theScore;break;  
            case 7:  myMaterial.color = Color.blue;
                     myTextMesh.text = ""+theScore;break;
            default: break;
            }
            while(t > 0) {
                transform.Translate(new Vector3(0,0.3f*Time.deltaTime,0));
                Color tmp     = myMaterial.color;
                tmp.a = t;
                myMaterial.color = tmp;
                // As in the other label, t is a field shared by overlapping Rise calls.
                t -= Time.deltaTime;
                yield return null;
            }
        }
    }
}
