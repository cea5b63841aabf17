using UnityEngine;

public class LookAtCam : MonoBehaviour {
	
	private Transform mainCam;
	
	void Start () {
		mainCam = Camera.main.transform;
	}
	
	/// <summary>
	/// Faces the camera once per physics step, not per rendered frame.
	/// </summary>
	void FixedUpdate () {
		transform.LookAt(mainCam);
	}
}
