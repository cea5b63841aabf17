/*
 * Plays a projectile's trail, particle, animation and audio effects on Activate, and reports
 * trigger hits on "Fury"-tagged objects to their CreepFury; Splash and Explode fade its audio out.
 */
using UnityEngine;
using System.Collections;

public class FuryBullet : MonoBehaviour {
	public TrailRenderer myTrail;
	public ParticleSystem myPuff;
	public ParticleSystem myFireBall;

	float t;

	public void Activate () {
		myTrail.enabled = true;
		collider.enabled = true;
		animation.Play ();
		myFireBall.Play ();
		myPuff.Play ();

		audio.volume = .4f;
		audio.Play ();

		Globals.sfx.PlaySound (29);
		Globals.mS.CameraShake ();

	}
	
	public void OnTriggerEnter (Collider other) {

        if (other.tag == "Fury") other.GetComponent<CreepFury>().BulletHit();

	}

	public void Splash () {
		StartCoroutine (KillSound ());
	}

	public IEnumerator Explode () {
		StartCoroutine (KillSound ());
		collider.enabled = false;
		myFireBall.Stop ();
		yield return new WaitForSeconds (1.0f);
		if (!renderer.enabled) {
			myTrail.enabled =false;
		}
	}

	public IEnumerator KillSound() {
		float vol = audio.volume;
		t = 0;
		while (t < 1) {
			// Volume falls linearly from its starting value to zero over about one second of frame
			// time; from 0.4, at t=0.5 it is 0.2.
			audio.volume = Mathf.Lerp (vol, 0 ,t);
			t += Time.deltaTime;	
			yield return null;
		}
		audio.Stop ();
	}

	public void Main() {
	}
}
