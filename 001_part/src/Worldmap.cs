/*
 * Spins five assigned transforms about their local up axes at the same steady rate on every
 * physics step.
 */
using UnityEngine;

public class Worldmap : MonoBehaviour {
	public Transform ball1;
    public Transform ball2;
    public Transform ball3;
    public Transform ball4;
    public Transform ball5;

    private float step;

    void FixedUpdate () {
		// Inside FixedUpdate, deltaTime is the fixed step, so a 0.02 s step turns each ball 0.06
		// degrees, which is 3 degrees per second.
		step = Time.deltaTime;
		ball1.transform.Rotate (Vector3.up * 3 * step);
		ball2.transform.Rotate (Vector3.up * 3 * step);
		ball3.transform.Rotate (Vector3.up * 3 * step);
		ball4.transform.Rotate (Vector3.up * 3 * step);
		ball5.transform.Rotate (Vector3.up * 3 * step);
	}
}
