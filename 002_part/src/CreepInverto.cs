/*
 * Two creep behaviours that sit under a NucleusAura_v2 parent and react to taps and to the game's
 * kill effects. CreepInverto flips the whole scene into an inverted look and back on each accepted
 * tap. It swaps the atlas texture on two shared materials, recolours the background camera, the
 * background renderer and the nucleus, sets Globals.inverted and FxCommander.invertoStyle, and
 * pulses a glow object on a repeating timer. Initialise must run before any tap, because Invert
 * relies on the nucleus renderer and the colours it caches. CreepLantern picks claw, injection or
 * highlight by the MASTERSCRIPT flags, and its kill paths either ask the parent for a new creep or
 * replace the lantern with another virus.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class CreepInverto : MonoBehaviour
{
	/// <summary>
	/// Filled by Initialise and written back by Invert(false); until Initialise runs these hold the
	/// default Color.
	/// </summary>
	private Color ballColor;

	private Color bgColor;

	public Color bgColorInvert;

	public Color nucleusNormal;

	public Color nucleusInvert;

	public Renderer bg;

	public Camera bgcam;

	public Animation whiteFlash;

	public GameObject myGlower;

	public Transform myBody;

	public Transform top;

	public Transform bot;

	public Material mainAtlas;

	public Material mainAtlasHighlight;

	public Texture texNormal;

	public Texture texInvert;

	private Texture ball;

	public Texture altBall;

	private bool creepActive;

	private NucleusAura_v2 tempParent;

	private bool playSmall;

	private bool invert;

	private Renderer nucleus;

	private bool flipSwitch;

	public virtual void Start()
	{
		SetToDefault();
	}

	/// <summary>
	/// Both materials are edited directly, so every object using them keeps the swapped texture
	/// until this puts texNormal back.
	/// </summary>
	public virtual void SetToDefault()
	{
		print("SETTING BACK TO DEFAULT TEXTURE");
		mainAtlas.SetTexture("_MainTex", texNormal);
		mainAtlasHighlight.SetTexture("_MainTex", texNormal);
	}

	public virtual void Initialise()
	{
		// Die uses this parent to spawn the replacement creep.
		tempParent = transform.parent.GetComponent<NucleusAura_v2>();
		Globals.sfx.PlaySound(4);
		animation.Play();
		// Invert writes to this renderer's material in both branches, so an object tagged Nucleus
		// must exist when Initialise runs.
		nucleus = GameObject.FindGameObjectWithTag("Nucleus").renderer;
		// Taken before any inversion so Invert(false) can restore the original colours.
		ballColor = bg.material.color;
		bgColor = bgcam.backgroundColor;
		Globals.timer.InvertoInPlay();
		Globals.mS.InitElectric();
	}

	public virtual void PlayIdle()
	{
		transform.localScale = new Vector3(0.14f, 0.14f, 0.14f);
	}

	public virtual IEnumerator TouchTap()
	{
		// creepActive blocks new taps for the whole sequence, about 0.43 s plus 0.5 s.
		if (Globals.gameActive && !MASTERSCRIPT.ballRotating && !MASTERSCRIPT.PausedGame && !MASTERSCRIPT.bulletMoving && !creepActive)
		{
			creepActive = true;
			Globals.mS.DeselectAllVirus();
			StartCoroutine(Globals.mS.FlashWhiteInverto());
			Globals.sfx.PlaySound(30);
			if (!invert)
			{
				Globals.sfx.PlaySound(31);
				// The body jumps to the bot marker at once, while the texture and colour switch
				// follows after the 0.43 s wait.
				myBody.position = bot.position;
				yield return new WaitForSeconds(0.43f);
				// The flag is flipped before Invert runs, so the next accepted tap takes the other
				// branch.
				invert = true;
				Invert(true);
			}
			else
			{
				myBody.position = top.position;
				yield return new WaitForSeconds(0.43f);
				invert = false;
				Invert(false);
			}
			yield return new WaitForSeconds(0.5f);
			creepActive = false;
		}
	}

	public virtual void Invert(bool option)
	{
		if (option)
		{
			mainAtlas.SetTexture("_MainTex", texInvert);
			mainAtlasHighlight.SetTexture("_MainTex", texInvert);
			FxCommander.invertoStyle = 1;
			bgcam.backgroundColor = bgColorInvert;
			bg.material.color = bgColorInvert;
			nucleus.material.color = nucleusInvert;
			Globals.inverted = true;
			// Calls GlowTime at once and then every 0.05 s, 20 times a second, until CancelInvoke
			// in the other branch.
			InvokeRepeating("GlowTime", 0, 0.05f);
			myGlower.SetActive(true);
		}
		else
		{
			mainAtlas.SetTexture("_MainTex", texNormal);
			mainAtlasHighlight.SetTexture("_MainTex", texNormal);
			bg.material.color = ballColor;
			bgcam.backgroundColor = bgColor;
			nucleus.material.color = nucleusNormal;
			Globals.inverted = false;
			FxCommander.invertoStyle = 0;
			myGlower.SetActive(false);
			CancelInvoke("GlowTime");
		}
	}

	public virtual void GlowTime()
	{
		// Each call turns the glow 2 degrees and moves its y scale 0.02 toward 5, then back toward
		// 4, with flipSwitch holding the direction. Going from 4 to 5 takes about 50 calls, which
		// is 2.5 s.
		myGlower.transform.Rotate(0, 2, 0);
		if (!flipSwitch)
		{
			if (myGlower.transform.localScale.y < 5)
			{
				Vector3 glowScale = myGlower.transform.localScale;
				glowScale.y += 0.02f;
				myGlower.transform.localScale = glowScale;
			}
			else
			{
				flipSwitch = true;
			}
		}
		else
		{
			if (myGlower.transform.localScale.y > 4)
			{
				Vector3 glowScale = myGlower.transform.localScale;
				glowScale.y -= 0.02f;
				myGlower.transform.localScale = glowScale;
			}
			else
			{
				flipSwitch = false;
			}
		}
	}

	public virtual void OnDisable()
	{
		// Only the textures are reset here; colours, Globals.inverted and the glow timer are left
		// as they were.
		SetToDefault();
	}

	public virtual IEnumerator Die()
	{
		// The replacement is spawned first, and this object is destroyed one frame later.
		tempParent.SpawnCreep2();
		yield return null;
		UnityEngine.Object.Destroy(gameObject);
	}

	public virtual void Main()
	{
	}
}
[Serializable]
public class CreepLantern : MonoBehaviour
{
	public int lanternType;

	public Renderer myRenderer;

	public Renderer myLoop;

	public Animation ringParent;

	public Material mat1;

	public Material mat2;

	private bool rotate;

	private bool creepActive;

	private NucleusAura_v2 tempParent;

	private Vector3 originalSize;

	/// <summary>
	/// Set in Start to originalSize plus 0.05, which is 0.19 on each axis.
	/// </summary>
	private Vector3 bigSize;

	private bool pinkKill;

	private bool rainbow;

	public CreepLantern()
	{
		originalSize = new Vector3(0.14f, 0.14f, 0.14f);
	}

	public virtual IEnumerator Start()
	{
		// The parent is read only after one frame, so tempParent stays null until then.
		yield return null;
		tempParent = transform.parent.GetComponent<NucleusAura_v2>();
		animation.Play("Growth2");
		bigSize = originalSize + new Vector3(0.05f, 0.05f, 0.05f);
		if (Globals.gameActive)
		{
			Globals.sfx.PlaySound(4);
		}
	}

	public virtual void PlayIdle()
	{
		transform.localScale = originalSize;
		animation.Play("idleLantern");
	}

	public virtual void TouchTap()
	{
		// If both are set, the laser wins over injection; highlight happens only when neither is
		// active.
		if (!MASTERSCRIPT.ballRotating && !MASTERSCRIPT.PausedGame && !MASTERSCRIPT.bulletMoving && Globals.gameActive)
		{
			print("THIS IS A TOUCH TAP");
			if (MASTERSCRIPT.laserActive)
			{
				StartCoroutine(Globals.mS.SummonClaw(gameObject.tag));
			}
			else if (MASTERSCRIPT.injectionActive)
			{
				// A tap always uses effect slot 0.
				StartCoroutine(Injected(0));
			}
			else
			{
				HighLight();
			}
		}
	}

	public virtual void HighLight()
	{
		if (!creepActive)
		{
			// Stays true until DeHighLight, so repeated taps don't restart the highlight or the
			// combo.
			creepActive = true;
			transform.localScale = bigSize;
			myRenderer.material = mat2;
			myLoop.enabled = true;
			StartCoroutine(SpinLoop());
			ringParent.Play();
			// These statics pass the lantern's position and type to ComboLantern and the kill
			// handling.
			MASTERSCRIPT.deathCreep = transform.position;
			MASTERSCRIPT.currentLantern = lanternType;
			MASTERSCRIPT.killType = lanternType;
			StartCoroutine(Globals.mS.ComboLantern(gameObject));
		}
	}

	public virtual IEnumerator GrowSelect()
	{
		float t = 0f;
		while (t < 1)
		{
			transform.localScale = Vector3.Lerp(originalSize, bigSize, Mathf.SmoothStep(0, 1, t));
			// With t growing by 16 times the frame time, the grow takes about 1/16 s; the loop
			// ends without setting t = 1, so the last scale comes from the final t below 1.
			t += Time.deltaTime * 16;
			yield return null;
		}
	}

	public virtual void DeHighLight()
	{
		transform.localScale = originalSize;
		myRenderer.material = mat1;
		creepActive = false;
		rotate = false;
		myLoop.enabled = false;
		collider.enabled = true;
	}

	public virtual IEnumerator SpinLoop()
	{
		rotate = true;
		// Turns the loop 1 degree per frame until DeHighLight clears rotate.
		while (rotate)
		{
			myLoop.transform.Rotate(0, 1, 0);
			yield return null;
		}
	}

	public virtual void Die()
	{
		// A rainbow lantern is swapped for virus 11 and skips the parent respawn.
		if (rainbow)
		{
			SpawnRainbow();
		}
		else
		{
			tempParent.SpawnCreep2();
			myRenderer.enabled = false;
			// The lantern is hidden now and destroyed 0.5 s later.
			UnityEngine.Object.Destroy(gameObject, 0.5f);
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
			UnityEngine.Object.Destroy(gameObject);
		}
	}

	public virtual void GetBombed()
	{
		myRenderer.material = Globals.mS.bombMat;
		collider.enabled = false;
		// The scale is halved and the collider turned off; BombRecover grows it back to
		// originalSize over about 1/3 s, then turns the collider on again.
		transform.localScale /= 2;
		MASTERSCRIPT.bombedStuff.Add(gameObject);
	}

	public virtual IEnumerator BombRecover()
	{
		Vector3 currentScale = transform.localScale;
		float daTime = 0f;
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
		myLoop.enabled = true;
		ringParent.Play();
		collider.enabled = false;
		creepActive = true;
	}

	public virtual IEnumerator GetPinkBombed(Transform pinkMaster)
	{
		float speed = 0f;
		float distance = Vector3.Distance(transform.position, pinkMaster.position);
		float dist = MASTERSCRIPT.pinkProxy;
		// Rainbow is cleared first, so the Die at the end always takes the respawn path.
		pinkKill = true;
		if (rainbow)
		{
			rainbow = false;
			Globals.fX.RemoveRainbow();
			Globals.spawner.OrbCountMinus();
		}
		// The speed starts at 0 and rises by 0.3 each frame; after 10 frames the lantern moves 3
		// units per second. It also shrinks by 3% per frame while x is above 0.1.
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
		// killType is set to 0 before Incorrect runs the kill.
		MASTERSCRIPT.killType = 0;
		Globals.fX.redLaserShoot(transform.position, transform.rotation, tempParent.transform);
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
			// The lantern grows and is grappled first; after 0.35 s its y scale is set to 1 and
			// the parent spawns a new creep, but this object isn't destroyed here.
			yield return new WaitForSeconds(0.35f);
			if (rainbow)
			{
				rainbow = false;
				Globals.fX.RemoveRainbow();
				Globals.spawner.OrbCountMinus();
			}
			Globals.fX.ClawParticle(transform);
			Vector3 tempScale = transform.localScale;
			tempScale.y = 1;
			transform.localScale = tempScale;
			tempParent.SpawnCreep2();
		}
	}

	public virtual IEnumerator Injected(int slot)
	{
		// Nothing happens unless InjectionShoot returns true.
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
			// A tenseiVirus takes its place under the same parent, and the lantern is destroyed 1
			// s later.
			GameObject newCreepy = (GameObject)UnityEngine.Object.Instantiate(MASTERSCRIPT.tenseiVirus, transform.position, transform.rotation);
			newCreepy.transform.parent = tempParent.transform;
			UnityEngine.Object.Destroy(gameObject, 1);
		}
	}

	public virtual void RainbowMe()
	{
		rainbow = true;
		Globals.fX.RainbowAura(transform);
	}

	public virtual void SpawnRainbow()
	{
		GameObject myRainbow = (GameObject)UnityEngine.Object.Instantiate(Globals.spawner.GetVirus(11), transform.position, transform.rotation);
		myRainbow.transform.parent = tempParent.transform;
		UnityEngine.Object.Destroy(gameObject);
	}

	public virtual IEnumerator Ending()
	{
		myRenderer.enabled = false;
		// softStar[0] is moved to the lantern and raised by 1 on local y before it plays; the
		// lantern is deactivated a frame later.
		FxCommander.softStar[0].transform.position = transform.position;
		FxCommander.softStar[0].transform.rotation = transform.rotation;
		Vector3 pos = FxCommander.softStar[0].transform.localPosition;
		pos.y += 1;
		FxCommander.softStar[0].transform.localPosition = pos;
		FxCommander.softStar[0].Play();
		yield return null;
		gameObject.SetActive(false);
	}

	public virtual void Main()
	{
	}
}
