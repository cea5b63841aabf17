using UnityEngine;
using System.Collections;

[System.Serializable]
public class RepairBot : MonoBehaviour {

	public Animator myAnim;
	public Renderer myRenderer;
	public Renderer myLoop;
	public Animation ringParent;
	public Transform myRoboRoot;
	public ParticleSystem myParticle;

	/// <summary>
	/// mat1 is the resting look and mat2 the highlighted one; DeHighLight and BombRecover restore
	/// mat1, while HighLight, PinkHighLight and Claw switch to mat2.
	/// </summary>
	public Material mat1;
	public Material mat2;

	/// <summary>
	/// creepActive lets HighLight and Claw run only until it is set; DeHighLight clears it, while
	/// GoodExplode and PinkHighLight set it and so block both.
	/// </summary>
	bool creepActive;
	Vector3 originalSize;
	Vector3 bigSize;
	/// <summary>
	/// While rotate is true SpinLoop keeps turning; clearing it ends that coroutine on its next
	/// frame.
	/// </summary>
	bool rotate;

	NucleusAura_v2 tempParent;

	/// <summary>
	/// dead makes BadExplode, GoodExplode and Die run once, and makes DeHighLight call SilentDie
	/// instead of restoring the look.
	/// </summary>
	bool dead;

	// Use this for initialization
	public virtual IEnumerator Start () {

		// Setup waits one frame; transform.parent must then carry a NucleusAura_v2, because
		// tempParent is used by every SpawnCreep2 call below.
		yield return null;
		tempParent = transform.parent.GetComponent<NucleusAura_v2>();
		originalSize = transform.localScale;
		// Example: a starting scale of (1,1,1) gives a highlighted size of (1.05,1.05,1.05).
		bigSize = originalSize + new Vector3 (0.05f, 0.05f, 0.05f);
		dead = rotate = false;
		if (Globals.gameActive) Globals.sfx.PlaySound(4);



	}

	public virtual void TouchTap() {

		// Taps are ignored while the ball rotates, the game is paused or a bullet moves; otherwise
		// laser mode wins over injection mode, which wins over the default combo repair.
		if (!MASTERSCRIPT.ballRotating && !MASTERSCRIPT.PausedGame && !MASTERSCRIPT.bulletMoving) {

			if (MASTERSCRIPT.laserActive)
				StartCoroutine (Globals.mS.SummonClaw (gameObject.tag));
			else if (MASTERSCRIPT.injectionActive)
				StartCoroutine (Injected (0));
			else
				Globals.mS.ComboRepairBot ();

		}
	}

	public virtual void HighLight() {
		if (!creepActive) {
			creepActive = true;
			// The collider stays off until DeHighLight turns it back on.
			collider.enabled = false;
			transform.localScale = bigSize;
			myRenderer.material = mat2;
			myLoop.enabled = true;
			StartCoroutine( SpinLoop() );
			ringParent.Play ();
			myAnim.SetTrigger("Float");
		}
	}

	public virtual void DeHighLight() {

		if (!dead) {
			creepActive = rotate = false;
			collider.enabled = true;
			myLoop.enabled = false;
			transform.localScale = originalSize;
			myRenderer.material = mat1;
			myAnim.SetTrigger ("DeHighLight");
		} else SilentDie();

	}

	public virtual IEnumerator SpinLoop() {

		rotate = true;
		while (rotate) {

			// The loop turns a fixed 1 degree per frame, while the bot turns 100 degrees per
			// second whatever the frame rate.
			myLoop.transform.Rotate (0, 1, 0);
			transform.Rotate (0, 100 * Time.deltaTime, 0);
			yield return null;

		}
	}

	public virtual IEnumerator BadExplode() {

		if (!dead) {

			dead = true;

			StartCoroutine( Globals.mS.CameraTrackFury(transform) );
			collider.enabled = false;
			myRenderer.material = Globals.mS.bombMat;
			// dead is already set, so a second call during this half-second wait does nothing.
			yield return new WaitForSeconds (0.5f);
			Globals.mS.CameraShake ();
			Globals.fX.DarkHit (myParticle.transform);
			myRenderer.enabled = false;
			myLoop.enabled = false;
			rotate = false;


		}
	}

	public virtual IEnumerator GoodExplode() {


		if (!dead) {

			dead = true;
			MASTERSCRIPT.killType = 300;
			StartCoroutine( Globals.mS.CameraTrackFury(transform) );
			collider.enabled = false;
			creepActive = true;
			yield return new WaitForSeconds (0.5f);
			Globals.mS.CameraShake ();
			Globals.fX.SpawnOrb2 (myParticle.transform);

			// Integer Random.Range excludes its upper bound, so slot is 0 to 3 and colorIndex 0 to
			// 7; softStar and softStarBaby need at least 4 entries and checkerColor at least 8.
			int slot = Random.Range (0, 4);
			int colorIndex = Random.Range (0, 8);

			FxCommander.softStar [slot].startColor = Globals.mS.checkerColor [colorIndex];
			FxCommander.softStarBaby [slot].startColor = Globals.mS.checkerColor [colorIndex];
			FxCommander.softStar [slot].transform.position = myParticle.transform.position;

			FxCommander.softStar [slot].Play ();

			myRenderer.enabled = false;
			myLoop.enabled = false;
			rotate = false;

			StartCoroutine (Globals.mS.CycleIconTray ());

		}
	}

	public virtual IEnumerator Incorrect() {
		myRenderer.material = Globals.mS.bombMat;
		collider.enabled = false;
		// Shrinks by 0.05 per axis, which brings a bot at bigSize back to originalSize.
		transform.localScale = transform.localScale - new Vector3 (0.05f, 0.05f, 0.05f);
		yield return new WaitForSeconds (0.3f);
		tempParent.SpawnCreep2 ();
		Globals.fX.DarkHit (transform);
		Destroy (gameObject);
	}

	public virtual void SilentDie() {
		tempParent.SpawnCreep2 ();
		// The object is removed after a one-second delay.
		Destroy (gameObject, 1);
	}

	public virtual IEnumerator Die() {
		if (!dead) {
			dead = true;
			tempParent.SpawnCreep2 ();
			// Shrinks 0.01 per axis each frame; from an x scale of 1 this takes about 100 frames,
			// ending once x reaches zero or below.
			while (transform.localScale.x > 0) {
				transform.localScale = transform.localScale - new Vector3 (0.01f, 0.01f, 0.01f);
				yield return null;
			}
			Destroy (gameObject);
		}
	}

	public virtual void GetBombed() {
		myRenderer.material = Globals.mS.bombMat;
		collider.enabled = false;
		// Halving the scale is undone later by BombRecover, which lerps from whatever scale it
		// finds back to originalSize.
		transform.localScale = transform.localScale / 2;
		MASTERSCRIPT.bombedStuff.Add (gameObject);
	}



	public virtual IEnumerator BombRecover() {
		Vector3 currentScale = transform.localScale;
		float daTime = 0;
		// daTime advances at three times real time, so the recovery lasts about a third of a
		// second.
		while (daTime < 1) {
			transform.localScale = Vector3.Lerp (currentScale, originalSize, daTime);
			transform.Rotate (0, 1, 0);
			daTime += Time.deltaTime * 3;
			yield return null;
		}
		collider.enabled = true;
		myRenderer.material = mat1;
	}

	public virtual IEnumerator Injected(int slot) {
		// Runs only if InjectionShoot returns true. The slot argument is not used.
		if (Globals.mS.InjectionShoot ()) {
			collider.enabled = false;
			Globals.fX.redLaserShoot (transform.position, transform.rotation, tempParent.transform);
			yield return new WaitForSeconds (0.1f);
			Globals.mS.CameraShake ();
			myRenderer.enabled = false;
			Globals.fX.InjectionVortex (transform);
			// The new virus object is parented to the same NucleusAura_v2 as this bot, which is
			// destroyed one second later.
			GameObject newCreepy = (GameObject) Instantiate (MASTERSCRIPT.tenseiVirus, transform.position, transform.rotation);
			newCreepy.transform.parent = tempParent.transform;


			Destroy (gameObject, 1);
		}
	}

	public virtual void PinkHighLight() {
		transform.localScale = originalSize + new Vector3 (0.02f, 0.02f, 0.02f);
		myRenderer.material = mat2;
		myLoop.enabled = true;
		ringParent.Play ();
		collider.enabled = false;
		creepActive = true;
	}

	public virtual IEnumerator GetPinkBombed(Transform pinkMaster) {

		float speed = 0;
		float distance = Vector3.Distance (transform.position, pinkMaster.position);
		float dist = MASTERSCRIPT.pinkProxy;
		// speed grows by 0.3 each frame, so the pull toward pinkMaster speeds up; the scale
		// shrinks 3% per frame until x is 0.1 or less, and Die starts once the bot is within
		// pinkProxy.
		while (distance > dist) {

			if (transform.localScale.x > 0.1f)
				transform.localScale = transform.localScale * 0.97f;
			transform.position = Vector3.MoveTowards (transform.position, pinkMaster.position, speed * Time.deltaTime);
			distance = Vector3.Distance (transform.position, pinkMaster.position);
			speed += 0.3f;
			yield return null;

		}
		StartCoroutine( Die() );

	}


	public virtual IEnumerator Claw() {
		if (!creepActive) {
			myRenderer.material = mat2;
			transform.localScale = transform.localScale + new Vector3 (0.05f, 0.05f, 0.05f);
			creepActive = true;
			Globals.fX.Grapple (gameObject);
			MASTERSCRIPT.generalKills++;
			yield return new WaitForSeconds (0.35f);
			Globals.fX.ClawParticle (transform);
			// The y scale is set to exactly 1 while x and z keep their enlarged values.
			transform.localScale = new Vector3 (transform.localScale.x, 1, transform.localScale.z);
			tempParent.SpawnCreep2 ();
		}
	}



}
