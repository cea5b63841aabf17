using UnityEngine;
using System.Collections;

public class LifeBar : MonoBehaviour {
	
	private float cutoff = 0.99f;
	public GameObject myRing;
	public ParticleSystem mySparky;
	
	void Update () {
		
	}
	
	IEnumerator Start () {
		transform.Translate(0, 0, -0.001f); //Dirty fix.
		StartCoroutine(Yep());
		// Runs alongside Yep; after 9.5 seconds the bar is swapped for the ring whether or not the
		// fade has finished.
		yield return new WaitForSeconds(9.5f);
		Expand();
	}
	
	IEnumerator Yep () {
		renderer.material.SetFloat("_Cutoff", cutoff);
		yield return new WaitForSeconds(4);
		mySparky.Play ();
		yield return new WaitForSeconds(1);
		// Lowers _Cutoff by 0.005 each frame, so from 0.99 it takes about 198 frames to reach
		// zero.
		while (cutoff > 0) {
			renderer.material.SetFloat("_Cutoff", cutoff);
			cutoff -= 0.005f;
			yield return null;
		}
	}
	
	void Expand () {
		gameObject.SetActive(false);
		myRing.SetActive(true);
	}
}
