/*
 * Builds a linear curve from (0,0) to (5,5) and logs its second key's value.
 */
using UnityEngine;

public class TrayIcon : MonoBehaviour {
	
	public float myPos, endPos;
	public int myId;


	AnimationCurve curve;
	
	// Use this for initialization
	void Start () {
		curve = AnimationCurve.Linear(0, 0, 5, 5);
		Debug.Log("ROBIN IS" + curve[1].value);
	}
}
