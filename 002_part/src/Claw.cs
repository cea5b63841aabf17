/*
 * Engage plays the lunge and closes the claw, parents obj to myCollider, destroys it 0.7 s in and
 * parks the claw at height 1000. Start moves the claw under nucleus one frame in.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class Claw : MonoBehaviour {
    public Animation myClaw;
    public Transform myCollider;
    public Transform nucleus;
    
    IEnumerator Start() {
        yield return null;
        transform.parent = nucleus;
    }

    public IEnumerator Engage(GameObject obj) {
        myClaw.animation.Play("ClawIdle");
        animation.Play("ClawLunge");
        yield return new WaitForSeconds(0.2f);
        myClaw.Play();
        yield return new WaitForSeconds(0.1f);
        obj.transform.parent = myCollider;
        yield return new WaitForSeconds(0.4f);
        Destroy(obj);
        transform.position = new Vector3(0,1000,0);
    }
}
