/*
 * A Creep-tagged collider entering this trigger makes its parent run SpawnCreep, plays sound 8,
 * then is destroyed.
 */
using UnityEngine;

[System.Serializable]
public class BossMouth : MonoBehaviour {
    void OnTriggerEnter(Collider thing) {
	    if(thing.tag == "Creep") {
            thing.transform.parent.SendMessage("SpawnCreep");
            Globals.sfx.PlaySound(8);
            Destroy(thing.gameObject);
	    }
    }
}
