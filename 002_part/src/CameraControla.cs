/*
 * Rotates this object by single-finger drags while the game is unpaused and active, then lets the
 * spin coast to a stop after the finger lifts. Drag deltas are scaled by frame time and clamped to
 * maxSpeed. They are applied only once moved frames have added up to 0.03 s, so short taps do not
 * spin it. MASTERSCRIPT.ballRotating is raised while spinning and cleared one frame after a
 * mouse-button release.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class CameraControla : MonoBehaviour {
    float diminishSpeed   = 0.05f;
    float spinSpeed       = 20;
    float maxSpeed        = 17;

    public Transform barrier;
    float verti,hori,horiDirection,vertiDirection;
    bool virgin,diminishing;
    float initialTime;

    bool hardSetZeroHori, hardSetZeroVerti;

    Touch t;
    float myDeltaX;
    float myDeltaY;

    void Start() {
        virgin = true;
        barrier.parent = null;
    }

    void Update() {
        if(!MASTERSCRIPT.PausedGame && Globals.gameActive) {
            if (Input.touchCount > 0) {//If there's a touch...
                diminishing = false;
                t = Input.GetTouch(0);
                if(t.phase == TouchPhase.Began) {
                    myDeltaX = myDeltaY = initialTime = 0;
                    virgin = false;
                }
                // Drags are ignored while greenCombo is non-zero.
                if(t.phase == TouchPhase.Moved && MASTERSCRIPT.greenCombo == 0) {
                    myDeltaX = t.deltaPosition.x*Time.deltaTime*spinSpeed;
                    myDeltaY = t.deltaPosition.y*Time.deltaTime*spinSpeed;
                    // Example: a 50-pixel x delta at deltaTime 0.02 gives 50 × 0.02 × 20 = 20,
                    // which is clamped to 17.
                    hori = Mathf.Clamp(myDeltaX,-maxSpeed,maxSpeed);
                    verti = Mathf.Clamp(myDeltaY,-maxSpeed,maxSpeed);
                    if(initialTime>=0.03f) transform.Rotate(new Vector3(verti,hori,0)); else initialTime += Time.deltaTime;
                    if(Mathf.Abs(hori) > 0.1f || Mathf.Abs(verti) > 0.1f) MASTERSCRIPT.ballRotating = true;
                }
            }//end tap recognition
            else if(hori != 0 || verti != 0) {
                if(initialTime > 0.03f) {
                    diminishing = true;
                    if(verti != 0) {
                        // Each coasting frame keeps 94% of the speed, so 17 becomes 15.98; below
                        // 0.2 it snaps to zero, which ends coasting.
                        verti = Mathf.Lerp(verti,0,0.06f);
                        hardSetZeroVerti = false; if(Mathf.Abs(verti) < 0.2f) { verti = 0; hardSetZeroVerti = true; }
                    }
                    if(hori != 0) {
                        hori = Mathf.Lerp(hori,0,0.06f);
                        hardSetZeroHori = false; if(Mathf.Abs(hori) < 0.2f) { hori = 0; hardSetZeroHori = true; }
                    }
                    transform.Rotate(new Vector3(verti,hori,0));
                }
            }
	        if (Input.GetMouseButtonUp(0)) StartCoroutine(NotRotate()); //ballRotating variable
        }
    }

    IEnumerator NotRotate() {
        yield return null;
        virgin = true;
        MASTERSCRIPT.ballRotating = false;
    }
}
