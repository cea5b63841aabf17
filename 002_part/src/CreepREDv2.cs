/*
 * Drives one red creep that sits under a NucleusAura_v2 parent: it joins a red combo of up to
 * four, and it handles each way the creep can be removed. A tap is routed by global mode flags.
 * Laser mode summons a claw, injection mode runs Injected, and otherwise Tapped either kills the
 * full group or adds this creep through Select. Die, Incorrect and Claw ask the parent for a new
 * creep through SpawnCreep2, and Injected swaps in another virus instead. Combo state is shared
 * through static MASTERSCRIPT fields (redCombo, redGroup, killType).
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class CreepREDv2 : MonoBehaviour
{
	public GameObject redSplash;
	public GameObject comboSphere;
	/// <summary>
	/// Set once the creep is committed to dying or being clawed. It blocks further taps, a second
	/// Die and a second Claw.
	/// </summary>
	private bool creepActive;
	private NucleusAura_v2 tempParent;
	private float t;
	private bool selected;
	/// <summary>
	/// Base scale that PlayIdle, Deselect and BombRecover return to. Start derives bigSize from it
	/// as 0.18 on each axis.
	/// </summary>
	private Vector3 originalSize = new Vector3(0.13f, 0.13f, 0.13f);
	public GameObject myLoop;
	public Animation ringParent;
	public Material mat1;
	public Material mat2;
	public Renderer myRenderer;
	private Vector3 bigSize;
	/// <summary>
	/// Set by GetPinkBombed so that Die skips the splash animation.
	/// </summary>
	private bool pinkKill;
	/// <summary>
	/// Set by RainbowMe. While true, Die and Incorrect replace the creep with virus 11 instead of
	/// killing it.
	/// </summary>
	private bool rainbow;

	public virtual void Start()
	{
		animation.Play("Growth2");
		// The parent must carry NucleusAura_v2, because every later SpawnCreep2 call goes through
		// this reference.
		tempParent = transform.parent.GetComponent<NucleusAura_v2>();
		if (Globals.gameActive)
		{
			Globals.sfx.PlaySound(4);
		}
		bigSize = originalSize + new Vector3(0.05f, 0.05f, 0.05f);
	}

	public virtual void PlayIdle()
	{
		transform.localScale = originalSize;
		animation.Play("idleRed");
	}

	public virtual void TouchTap()
	{
		// Taps are ignored while the ball rotates, the game is paused or a bullet is moving. Laser
		// mode is checked before injection mode.
		if (Globals.gameActive && !MASTERSCRIPT.ballRotating && !MASTERSCRIPT.PausedGame && !MASTERSCRIPT.bulletMoving)
		{
			if (MASTERSCRIPT.laserActive)
			{
				StartCoroutine(Globals.mS.SummonClaw(gameObject.tag));
			}
			else
			{
				if (MASTERSCRIPT.injectionActive)
				{
					StartCoroutine(Injected(0));
				}
				else
				{
					if (!creepActive)
					{
						StartCoroutine(Tapped());
					}
				}
			}
		}
	}

	public virtual IEnumerator Tapped()
	{
		// Tapping an already selected creep once four are chosen kills the group. Any other tap
		// registers ComboRed and then calls Select a frame later, which does nothing if the creep
		// is already selected.
		if (selected && MASTERSCRIPT.redCombo == 4)
		{
			Globals.mS.KillRedGroup();
		}
		else
		{
			Globals.mS.ComboRed();
			yield return null;
			Select();
		}
	}

	public virtual IEnumerator ShowDashCircle()
	{
		yield return new WaitForSeconds(0.1f);
		// After 0.1 s the ring appears only if the combo reached four. CircleRotate then turns it
		// 1 degree every 0.05 s (20 degrees per second) until Deselect cancels it.
		if (MASTERSCRIPT.redCombo == 4)
		{
			myLoop.renderer.enabled = true;
			InvokeRepeating("CircleRotate", 0, 0.05f);
			ringParent.Play();
		}
	}

	public virtual IEnumerator GrowSelect()
	{
		float t = 0;
		while (t < 1)
		{
			transform.localScale = Vector3.Lerp(originalSize, bigSize, Mathf.SmoothStep(0, 1, t));
			// The factor of 16 makes the eased growth finish in about 1/16 s, roughly four frames
			// at 60 fps.
			t += Time.deltaTime * 16;
			yield return null;
		}
	}

	public virtual void Select()
	{
		// This guard stops a creep from being added to redGroup twice and keeps redCombo at four
		// or less.
		if (!selected && MASTERSCRIPT.redCombo < 4)
		{
			selected = true;
			MASTERSCRIPT.killType = 4;
			Globals.sfx.PlaySound(20);
			myRenderer.material = mat2;
			MASTERSCRIPT.redCombo++;
			MASTERSCRIPT.redGroup.Add(GetComponent<CreepREDv2>());
			StartCoroutine(GrowSelect());
			StartCoroutine(Globals.fX.ComboSphere(transform.position));
			Globals.mS.CheckerCounter("red");
			StartCoroutine(ShowDashCircle());
		}
	}

	public virtual void DeHighLight()
	{
		Deselect();
	}

	public virtual void Deselect()
	{
		selected = false;
		CancelInvoke("CircleRotate");
		collider.enabled = true;
		myLoop.renderer.enabled = false;
		myRenderer.material = mat1;
		transform.localScale = originalSize;
	}

	public virtual void CircleRotate()
	{
		myLoop.transform.Rotate(new Vector3(0, 1, 0));
	}

	public virtual void Die()
	{
		if (rainbow)
		{
			SpawnRainbow();
		}
		else
		{
			if (!creepActive)
			{
				creepActive = true;
				collider.enabled = false;
				myLoop.renderer.enabled = false;
				myRenderer.enabled = false;
				if (!pinkKill)
				{
					// This needs a child named "RedSplash" that has an Animator.
					transform.FindChild("RedSplash").GetComponent<Animator>().SetTrigger("Splash");
				}
				tempParent.SpawnCreep2();
				// The destroy is delayed by one second so the splash can play while the renderer
				// and collider are already off.
				Destroy(gameObject, 1);
			}
		}
	}

	public virtual void Incorrect()
	{
		if (rainbow)
		{
			SpawnRainbow();
		}
		else
		{
			tempParent.SpawnCreep2();
			Globals.fX.DarkHit(transform);
			Destroy(gameObject);
		}
	}

	public virtual void GetBombed()
	{
		myRenderer.material = Globals.mS.bombMat;
		collider.enabled = false;
		// Halves the scale. BombRecover later lerps it back to originalSize over about 1/3 s while
		// spinning the creep.
		transform.localScale = transform.localScale / 2;
		MASTERSCRIPT.bombedStuff.Add(gameObject);
	}

	public virtual IEnumerator BombRecover()
	{
		Vector3 currentScale = transform.localScale;
		float daTime = 0;
		while (daTime < 1)
		{
			transform.localScale = Vector3.Lerp(currentScale, originalSize, daTime);
			transform.Rotate(0, 1, 0);
			daTime += Time.deltaTime * 3;
			yield return null;
		}
		collider.enabled = true;
		myRenderer.material = mat1;
	}

	public virtual void GetFuried()
	{
	}

	public virtual void PinkHighLight()
	{
		transform.localScale = originalSize + new Vector3(0.02f, 0.02f, 0.02f);
		myRenderer.material = mat2;
		myLoop.renderer.enabled = true;
		ringParent.Play();
		collider.enabled = false;
	}

	public virtual IEnumerator GetPinkBombed(Transform pinkMaster)
	{
		pinkKill = true;
		if (rainbow)
		{
			rainbow = false;
			Globals.fX.RemoveRainbow();
			Globals.spawner.OrbCountMinus();
		}
		float speed = 0;
		float distance = Vector3.Distance(transform.position, pinkMaster.position);
		float dist = MASTERSCRIPT.pinkProxy;
		// The pull speed grows by 0.3 each frame, so after 10 frames the creep moves at 3 units/s.
		// Its scale shrinks 3% per frame while x stays above 0.1. Once the creep is within
		// pinkProxy, it dies.
		while (distance > dist)
		{
			if (transform.localScale.x > 0.1f)
			{
				transform.localScale = transform.localScale * 0.97f;
			}
			transform.position = Vector3.MoveTowards(transform.position, pinkMaster.position, speed * Time.deltaTime);
			distance = Vector3.Distance(transform.position, pinkMaster.position);
			speed += 0.3f;
			yield return null;
		}
		Die();
	}

	public virtual IEnumerator GetShot()
	{
		MASTERSCRIPT.killType = 0;
		Globals.fX.redLaserShoot(transform.position, transform.rotation, tempParent.transform);
		// Waits one frame after the laser effect. The calls after Incorrect still run, because
		// Destroy only takes effect at the end of the frame.
		yield return null;
		Incorrect();
		Globals.sfx.PlaySound(29);
		Globals.fX.SplashRing(transform);
		Globals.mS.CameraShake();
	}

	public virtual IEnumerator Claw()
	{
		if (!creepActive)
		{
			myRenderer.material = mat2;
			transform.localScale = transform.localScale + new Vector3(0.05f, 0.05f, 0.05f);
			creepActive = true;
			Globals.fX.Grapple(gameObject);
			MASTERSCRIPT.generalKills++;
			yield return new WaitForSeconds(0.35f);
			if (rainbow)
			{
				rainbow = false;
				Globals.fX.RemoveRainbow();
				Globals.spawner.OrbCountMinus();
			}
			Globals.fX.ClawParticle(transform);
			Vector3 clawScale = transform.localScale;
			// Forcing y to 1 stretches the creep. The creep itself is not destroyed here.
			clawScale.y = 1;
			transform.localScale = clawScale;
			tempParent.SpawnCreep2();
		}
	}

	public virtual IEnumerator Injected(int slot)
	{
		// Proceeds only when InjectionShoot returns true. The slot value indexes the softStar
		// arrays, and TouchTap passes 0.
		if (Globals.mS.InjectionShoot())
		{
			collider.enabled = false;
			Globals.fX.redLaserShoot(transform.position, transform.rotation, tempParent.transform);
			yield return new WaitForSeconds(0.1f);
			Globals.mS.CameraShake();
			myRenderer.enabled = false;
			FxCommander.softStar[slot].startColor = Color.green;
			FxCommander.softStarBaby[slot].startColor = Color.green;
			FxCommander.softStar[slot].transform.position = transform.position;
			FxCommander.softStar[slot].transform.rotation = transform.rotation;
			FxCommander.softStar[slot].transform.Translate(new Vector3(0, 0.4f, 0));
			FxCommander.softStar[slot].Play();
			Globals.fX.InjectionVortex(transform);
			if (rainbow)
			{
				Globals.fX.RemoveRainbow();
				Globals.spawner.OrbCountMinus();
			}
			GameObject newCreepy = (GameObject)Instantiate(MASTERSCRIPT.tenseiVirus, transform.position, transform.rotation);
			newCreepy.transform.parent = tempParent.transform;
			Destroy(gameObject, 1);
		}
	}

	public virtual void RainbowMe()
	{
		rainbow = true;
		print(gameObject.name + " is a rainbow!!");
		Globals.fX.RainbowAura(transform);
	}

	public virtual void SpawnRainbow()
	{
		GameObject newCreepy = (GameObject)Instantiate(Globals.spawner.GetVirus(11), transform.position, transform.rotation);
		newCreepy.transform.parent = tempParent.transform;
		Destroy(gameObject);
	}

	public virtual IEnumerator Ending()
	{
		myRenderer.enabled = false;
		FxCommander.softStar[0].transform.position = transform.position;
		FxCommander.softStar[0].transform.rotation = transform.rotation;
		// Lifts the star one unit in its parent's local space.
		Vector3 starPosition = FxCommander.softStar[0].transform.localPosition;
		starPosition.y = starPosition.y + 1;
		FxCommander.softStar[0].transform.localPosition = starPosition;
		FxCommander.softStar[0].Play();
		yield return null;
		// The creep is deactivated rather than destroyed.
		gameObject.SetActive(false);
	}

	public virtual void Main()
	{
	}
}
