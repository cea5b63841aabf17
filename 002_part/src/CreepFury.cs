/*
 * Controls one selectable "fury" creep that sits under a NucleusAura_v2 parent. A first tap
 * selects and highlights it, then Roulette spins the aim reference. A tap while spinning runs
 * Shoot, which sets the shared MASTERSCRIPT.bulletMoving flag. A bullet that touches other creeps
 * highlights them into MASTERSCRIPT.furyGroup and raises furyCombo; when it returns to the
 * original shooter, a combo of 4 or more calls KillFury, otherwise the shooter re-aims. Claw,
 * injection, bomb, pink and rainbow paths replace the creep, remove it or restore it, mostly
 * through tempParent.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class CreepFury : MonoBehaviour {
	
	public Renderer myRenderer;
	public Renderer myLoop;
	public Animation ringParent;
	public Material mat1;
	public Material mat2;
	public Transform shootRef;
	public Renderer shootQuad;
	private bool spinning;
	private bool originalShooter;
	private int virusType;
	private bool rotate;
	private bool creepActive;
	private NucleusAura_v2 tempParent;
	private Vector3 originalSize;
	private SphereCollider myCollider;
	private Vector3 bigSize;
	private bool pinkKill;
	private bool rainbow;
	
	/// <summary>
	/// originalSize is the resting scale that PlayIdle, DeHighLight and BombRecover return to, and
	/// Start derives bigSize from it.
	/// </summary>
	public CreepFury () {
		virusType = 10;
		originalSize = new Vector3 (0.2f, 0.2f, 0.2f);
	}
	
	public virtual IEnumerator Start () {
		// Setup waits one frame, then reads the parent's NucleusAura_v2; Shoot, Die, Incorrect,
		// Claw and the other spawning paths depend on tempParent.
		yield return null;
		rotate = false;
		tempParent = transform.parent.GetComponent<NucleusAura_v2> ();
		animation.Play ("Growth2");
		if (Globals.gameActive)
			Globals.sfx.PlaySound (4);
		animation["Shoot"].speed = 2;
		// With the 0.2 base this gives 0.25 on each axis, the target of GrowSelect.
		bigSize = originalSize + new Vector3 (0.05f, 0.05f, 0.05f);
		myCollider = GetComponent<SphereCollider> ();
	}
	
	public virtual void PlayIdle () {
		transform.localScale = originalSize;
		animation.Play ("Idle");
	}
	
	public virtual void TouchTap () {
		// Input is ignored unless all four global flags allow it; laser mode takes precedence over
		// injection, and both take precedence over selecting or firing.
		if (Globals.gameActive && !MASTERSCRIPT.ballRotating && !MASTERSCRIPT.PausedGame && !MASTERSCRIPT.bulletMoving) {
			if (MASTERSCRIPT.laserActive) {
				StartCoroutine (Globals.mS.SummonClaw (gameObject.tag));
			} else if (MASTERSCRIPT.injectionActive) {
				StartCoroutine (Injected (0));
			} else if (!spinning && !creepActive) {
				StartCoroutine (Tapped ());
				StartCoroutine (Roulette ());
			} else if (spinning) {
				StartCoroutine (Shoot ());
			}
		}
	}
	
	public virtual IEnumerator Tapped () {
		// Any previous group is cleared first, and the yields spread the deselect, TappedFury and
		// HighLight steps across separate frames.
		if (MASTERSCRIPT.furyGroup.Count > 0)
			Globals.mS.DeselectFury ();
		yield return null;
		Globals.mS.TappedFury ();
		yield return null;
		HighLight ();
		StartCoroutine (Globals.mS.CameraTrackFury (transform));
	}
	
	public virtual IEnumerator ReTap () {
		Globals.mS.TappedFury ();
		yield return null;
		HighLight ();
		StartCoroutine (Globals.mS.CameraTrackFury (transform));
	}
	
	public virtual void HighLight () {
		// The guard stops a creep from being added to furyGroup or counted in furyCombo twice.
		if (!creepActive) {
			creepActive = true;
			// The collider widens from the idle radius of 0.17 set in DeHighLight to 0.38.
			myCollider.radius = 0.38f;
			MASTERSCRIPT.furyGroup.Add (GetComponent<CreepFury> ());
			StartCoroutine (GrowSelect ());
			myRenderer.material = mat2;
			Globals.fX.SplashRing (transform);
			MASTERSCRIPT.furyCombo++;
			// Combos 1 to 4 play sounds 32 to 35, and any higher combo repeats sound 35.
			if (MASTERSCRIPT.furyCombo <= 4)
				Globals.sfx.PlaySound (31 + MASTERSCRIPT.furyCombo);
			else
				Globals.sfx.PlaySound (35);
			Globals.mS.CheckerCounter ("fury");
			myLoop.enabled = true;
			StartCoroutine (SpinLoop ());
			ringParent.Play ();
		}
	}
	
	public virtual IEnumerator GrowSelect () {
		float t = 0;
		while (t<1) {
			transform.localScale = Vector3.Lerp (originalSize, bigSize, Mathf.SmoothStep (0, 1, t));
			// At rate 16 the eased grow takes about a sixteenth of a second, and it stops just
			// short of bigSize.
			t += Time.deltaTime * 16;
			yield return null;
		}
	}
	
	public virtual IEnumerator Roulette () {
		spinning = true;
		shootQuad.enabled = true;
		// Rotation is 2 degrees per frame, so the aim speed depends on frame rate; the loop ends
		// when Shoot or DeHighLight clears spinning.
		while (spinning) {
			shootRef.Rotate (0, 2, 0);
			yield return null;
		}
	}
	
	public virtual IEnumerator Shoot () {
		spinning = false;
		Quaternion tempRot = shootRef.rotation;
		float timey = 0;
		ringParent.Play ();
		shootRef.parent = tempParent.transform;
		float origin = transform.localPosition.y;
		float offset = 0;
		Globals.sfx.PlaySound (28);
		MASTERSCRIPT.bulletMoving = true;
		animation.Play ("Shoot");
		while (timey<1) {
			transform.rotation = Quaternion.Slerp (transform.rotation, tempRot, timey);
			transform.localPosition = new Vector3 (transform.localPosition.x, origin + Mathf.PingPong (timey / 6.3f, 0.07f), transform.localPosition.z);
			timey += Time.deltaTime * 3;
			yield return null;
		}
		transform.localPosition = new Vector3 (transform.localPosition.x, origin, transform.localPosition.z);
		transform.rotation = tempRot;
		shootRef.parent = transform;
		// This marks the creep so that BulletHit treats the bullet reaching it as the end of the
		// shot, not as a new hit.
		originalShooter = true;
		yield return new WaitForSeconds (0.3f);
		Globals.sfx.PlaySound (29);
		StartCoroutine (Globals.mS.CameraTrackBullet (transform));
		yield return new WaitForSeconds (0.5f);
		shootQuad.enabled = false;
	}
	
	public virtual IEnumerator WaitForBullet () {
		// This polls every 0.2 s; after the bullet stops, the shooter flag is dropped unless
		// Roulette has restarted.
		while (MASTERSCRIPT.bulletMoving)
			yield return new WaitForSeconds (0.2f);
		yield return null;
		if (!spinning)
			originalShooter = false;
	}
	
	public virtual void BulletHit () {
		if (!originalShooter && !creepActive) {
			StartCoroutine (GetHitRedFlash ());
			HighLight ();
		} else if (originalShooter) {
			// Contact with the shooter is ignored until MASTERSCRIPT.bulletTime passes 0.3.
			if (MASTERSCRIPT.bulletTime > 0.3f) {
				MASTERSCRIPT.bulletMoving = false;
				Globals.mS.BulletExplode ();
				Globals.mS.CameraShake ();
				Globals.sfx.PlaySound (20);
				Globals.fX.SplashRing (transform);
				if (MASTERSCRIPT.furyCombo >= 4)
					Globals.mS.KillFury ();
				else {
					StartCoroutine (ReTap ());
					StartCoroutine (Roulette ());
				}
			}
		}
	}
	
	public virtual IEnumerator GetHitRedFlash () {
		// The two-frame wait lets HighLight, called right after this starts in BulletHit, assign
		// mat2 first, so the red fade tints that material.
		yield return null;
		yield return null;
		float t = 0;
		while (t<1) {
			myRenderer.material.color = Color.Lerp (Color.red, Color.white, t);
			t += Time.deltaTime * 3;
			yield return null;
		}
	}
	
	public virtual void DeHighLight () {
		transform.localScale = originalSize;
		myRenderer.material = mat1;
		creepActive = false;
		collider.enabled = true;
		shootQuad.enabled = myLoop.enabled = false;
		// Clearing spinning and rotate ends Roulette and SpinLoop.
		originalShooter = spinning = rotate = false;
		myCollider.radius = 0.17f;
	}
	
	public virtual IEnumerator SpinLoop () {
		rotate = true;
		while (rotate) {
			myLoop.transform.Rotate (0, 2, 0);
			yield return null;
		}
	}
	
	public virtual IEnumerator Die () {
		// A rainbow creep is replaced by virus 11 and does not shrink.
		if (rainbow) {
			SpawnRainbow ();
		} else {
			tempParent.SpawnCreep2 ();
			if (!pinkKill)
				Globals.fX.SplashRing (transform);
			// At 0.012 per frame a 0.2 scale reaches zero in about 17 frames.
			while (transform.localScale.x>0) {
				transform.localScale -= new Vector3 (0.012f, 0.012f, 0.012f);
				yield return null;
			}
			Destroy (gameObject);
		}
	}
	
	public virtual void Incorrect () {
		if (rainbow) {
			SpawnRainbow ();
		} else {
			tempParent.SpawnCreep2 ();
			Globals.fX.DarkHit (transform);
			Destroy (gameObject);
		}
	}
	
	public virtual void GetBombed () {
		myRenderer.material = Globals.mS.bombMat;
		collider.enabled = false;
		// BombRecover later lerps from this halved scale back to originalSize over about a third
		// of a second.
		transform.localScale = transform.localScale / 2;
		MASTERSCRIPT.bombedStuff.Add (gameObject);
	}
	
	public virtual IEnumerator BombRecover () {
		Vector3 currentScale = transform.localScale;
		float daTime = 0;
		while (daTime<1) {
			transform.localScale = Vector3.Lerp (currentScale, originalSize, daTime);
			transform.Rotate (0, 1, 0);
			daTime += Time.deltaTime * 3;
			yield return null;
		}
		collider.enabled = true;
		myRenderer.material = mat1;
	}
	
	public virtual void PinkHighLight () {
		transform.localScale = originalSize + new Vector3 (0.02f, 0.02f, 0.02f);
		myRenderer.material = mat2;
		myLoop.enabled = true;
		ringParent.Play ();
		// With the collider off, the creep cannot be tapped or hit while pink-highlighted.
		collider.enabled = false;
		creepActive = true;
	}
	
	public virtual IEnumerator GetPinkBombed (Transform pinkMaster) {
		pinkKill = true;
		// The rainbow flag is cleared first so that the final Die call takes the shrinking path.
		if (rainbow) {
			rainbow = false;
			Globals.fX.RemoveRainbow ();
			Globals.spawner.OrbCountMinus ();
		}
		float speed = 0;
		float distance = Vector3.Distance (transform.position, pinkMaster.position);
		float dist = MASTERSCRIPT.pinkProxy;
		// Speed grows by 0.3 each frame and scale drops 3% each frame while x stays above 0.1,
		// until the creep is within MASTERSCRIPT.pinkProxy of pinkMaster.
		while (distance > dist) {
			if (transform.localScale.x > 0.1f)
				transform.localScale = transform.localScale * 0.97f;
			transform.position = Vector3.MoveTowards (transform.position, pinkMaster.position, speed * Time.deltaTime);
			distance = Vector3.Distance (transform.position, pinkMaster.position);
			speed += 0.3f;
			yield return null;
		}
		StartCoroutine (Die ());
	}
	
	public virtual IEnumerator GetShot () {
		MASTERSCRIPT.killType = 0;
		Globals.fX.redLaserShoot (transform.position, transform.rotation, tempParent.transform);
		yield return null;
		Incorrect ();
		Globals.sfx.PlaySound (29);
		Globals.fX.SplashRing (transform);
		Globals.mS.CameraShake ();
	}
	
	public virtual IEnumerator Claw () {
		if (!creepActive) {
			myRenderer.material = mat2;
			transform.localScale = transform.localScale + new Vector3 (0.05f, 0.05f, 0.05f);
			creepActive = true;
			Globals.fX.Grapple (gameObject);
			MASTERSCRIPT.generalKills++;
			// Effects run for 0.35 s before the creep is stretched and its parent spawns a
			// replacement.
			yield return new WaitForSeconds (0.35f);
			if (rainbow) {
				rainbow = false;
				Globals.fX.RemoveRainbow ();
				Globals.spawner.OrbCountMinus ();
			}
			Globals.fX.ClawParticle (transform);
			transform.localScale = new Vector3 (transform.localScale.x, 1, transform.localScale.z);
			tempParent.SpawnCreep2 ();
		}
	}
	
	public virtual IEnumerator Injected (int slot) {
		// Nothing happens unless InjectionShoot reports a hit; slot picks which pooled softStar
		// effect is used.
		if (Globals.mS.InjectionShoot ()) {
			collider.enabled = false;
			Globals.fX.redLaserShoot (transform.position, transform.rotation, tempParent.transform);
			yield return new WaitForSeconds (0.1f);
			Globals.mS.CameraShake ();
			myRenderer.enabled = false;
			FxCommander.softStar [slot].startColor = Color.green;
			FxCommander.softStarBaby [slot].startColor = Color.green;
			FxCommander.softStar [slot].transform.position = transform.position;
			FxCommander.softStar [slot].transform.rotation = transform.rotation;
			FxCommander.softStar [slot].transform.Translate (new Vector3 (0, 0.4f, 0));
			FxCommander.softStar [slot].Play ();
			Globals.fX.InjectionVortex (transform);
			if (rainbow) {
				Globals.fX.RemoveRainbow ();
				Globals.spawner.OrbCountMinus ();
			}
			// The replacement takes this pose and parent, and the 1 s delayed destroy lets the
			// effects play first.
			GameObject newCreepy = (GameObject)Instantiate (MASTERSCRIPT.tenseiVirus, transform.position, transform.rotation);
			newCreepy.transform.parent = tempParent.transform;
			Destroy (gameObject, 1f);
		}
	}
	
	public virtual void RainbowMe () {
		rainbow = true;
		print (gameObject.name + " is a rainbow!!");
		Globals.fX.RainbowAura (transform);
	}
	
	public virtual void SpawnRainbow () {
		// The virus 11 prefab takes over this creep's position, rotation and parent.
		GameObject newEnemy = (GameObject)Instantiate (Globals.spawner.GetVirus (11), transform.position, transform.rotation);
		newEnemy.transform.parent = tempParent.transform;
		Destroy (gameObject);
	}
	
	public virtual IEnumerator Ending () {
		myRenderer.enabled = false;
		FxCommander.softStar [0].transform.position = transform.position;
		FxCommander.softStar [0].transform.rotation = transform.rotation;
		// After moving to this creep, the shared star effect is raised one unit on its local y.
		FxCommander.softStar [0].transform.localPosition = new Vector3 (FxCommander.softStar [0].transform.localPosition.x, FxCommander.softStar [0].transform.localPosition.y + 1, FxCommander.softStar [0].transform.localPosition.z);
		FxCommander.softStar [0].Play ();
		yield return null;
		gameObject.SetActive (false);
	}
	
	public virtual void Main () {
		
	}
}
