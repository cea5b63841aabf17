/*
 * A Unity component for a creep that lives under a NucleusAura_v2 parent and takes part in a blue
 * combo. Taps go through TouchTap to a claw, an injection or the combo path, which fills the
 * shared static MASTERSCRIPT.blueGroup and raises blueCombo up to four. Every removal path asks
 * the parent to SpawnCreep2, or in the rainbow case leaves a spawned rainbow virus, and then hides
 * or destroys this object. The creepActive flag keeps the normal Die path and Claw from acting
 * twice on one creep.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[System.Serializable]
public class CreepPurple : MonoBehaviour
{
	public GameObject bloodParticle;
	public Renderer myRenderer;
	public Renderer myLoop;
	public Animation ringParent;
	public Material[] mat;
	private MASTERSCRIPT Master;
	private bool creepActive;
	private NucleusAura_v2 tempParent;
	private float t;
	private bool isFlagShip;
	private bool initialised;
	private bool selected;
	private Vector3 originalSize = new Vector3(0.17f,0.17f,0.17f);
	private Vector3 bigSize;
	private bool pinkKill;
	private bool rainbow;
	
	public virtual void Start()
	{
		selected = false;
		animation.Play("Growth2");
		
		if (Globals.gameActive)
			Globals.sfx.PlaySound(4);
		
		// The object must be parented under something that carries NucleusAura_v2, because
		// tempParent is used by every removal path.
		tempParent = gameObject.transform.parent.GetComponent<NucleusAura_v2>();
		// With originalSize at 0.17 per axis, this gives 0.22 per axis.
		bigSize = originalSize + new Vector3(0.05f,0.05f,0.05f);
	}
	
	public virtual void PlayIdle()
	{
		transform.localScale = originalSize;
		animation.Play("idleBlue");
	}
	
	public virtual void TouchTap()
	{ 
		// Taps are ignored while the game is inactive, the ball is rotating, the game is paused or
		// a bullet is moving; only then is the active tool checked.
		if (!Globals.gameActive)
			return;
		
		if (MASTERSCRIPT.ballRotating)
			return;
		if (MASTERSCRIPT.PausedGame)
			return;
		if (MASTERSCRIPT.bulletMoving)
			return;
		
		if (MASTERSCRIPT.laserActive)
			StartCoroutine(Globals.mS.SummonClaw(gameObject.tag));
		else if (MASTERSCRIPT.injectionActive)
			StartCoroutine(Injected(0));
		else
			StartCoroutine(Tapped());
	}
	
	public virtual IEnumerator Tapped()
	{
		
		// Tapping an already selected creep while the group holds four kills the group. Any other
		// tap starts the flagship spin, selects on the next frame and adds the combo ball on the
		// frame after that.
		if (selected && MASTERSCRIPT.blueCombo == 4)
			Globals.mS.KillBlueGroup();
		else
		{
			Globals.mS.ComboBlue();
			StartCoroutine(DeclareFlagShip());
			yield return null;

			Select();
			yield return null;

			Globals.fX.BlueComboBall(transform);
		}
	}
	
	public virtual void Select()
	{
		// The selected flag stops duplicate entries, and the blueCombo check caps the group at
		// four.
		if (!selected && MASTERSCRIPT.blueCombo < 4)
		{
			selected = true;
			MASTERSCRIPT.blueCombo++;
			MASTERSCRIPT.blueGroup.Add(GetComponent<CreepPurple>());
			
			Globals.sfx.PlaySound(20);
			
			myRenderer.material = mat[1];
			StartCoroutine(GrowSelect());
			Globals.mS.CheckerCounter("blue");
		}
	}
	
	public virtual IEnumerator GrowSelect()
	{
		float t = 0;
		while (t<1)
		{
			transform.localScale = Vector3.Lerp(originalSize,bigSize,Mathf.SmoothStep(0,1,t));
			// The factor of 16 finishes the growth in about a sixteenth of a second, roughly four
			// frames at 60 fps.
			t+=Time.deltaTime*16;
			yield return null;
		}
	}
	
	public virtual void DeHighLight()
	{
		Deselect();
	}
	
	public virtual void Deselect()
	{
		if (selected)
		{
			// Clearing isFlagShip also ends the spin loop in DeclareFlagShip.
			selected = false;
			myRenderer.material = mat[0];
			transform.localScale = originalSize;
			collider.enabled = true;
			myLoop.enabled = false;
			
			if (isFlagShip)
				Globals.fX.RemoveBlueComboBall();
			
			isFlagShip = false;
		}
	}
	
	public virtual IEnumerator Die()
	{
		// The rainbow branch does not check creepActive. It hides the visuals, waits one frame and
		// then swaps this creep for a rainbow virus.
		if (rainbow)
		{
			if (isFlagShip)
				Globals.fX.RemoveBlueComboBall();
				
			myRenderer.enabled = false;
			myLoop.enabled = false;
			
			yield return null;
			SpawnRainbow();
		}
		else
		{
			if (!creepActive)
			{
				creepActive = true;
				
				if (isFlagShip)
				{
					// BurstGrowth destroys a flagship after about 0.1 seconds. A non-flagship is
					// hidden at once and destroyed after one second.
					StartCoroutine(BurstGrowth());
					
					Globals.fX.RemoveBlueComboBall();
					
					// if killed by pink virus, dont play sound or star ring
					if (!pinkKill)
					{
						Globals.sfx.PlaySound(10);
						Globals.fX.SplashRing(transform);
					}		
					
					tempParent.SpawnCreep2();
					isFlagShip = false;
					MASTERSCRIPT.generalKills++;
				}
				else
				{
					tempParent.SpawnCreep2();
					MASTERSCRIPT.generalKills++;
					myRenderer.enabled = false;
					myLoop.enabled = false;
					Destroy(gameObject,1);
				}
			}
		}
	}
	
	public virtual void Incorrect()
	{
		// Unlike Die, this path never clears isFlagShip; destroying the object ends the spin
		// coroutine instead.
		if (isFlagShip)
				Globals.fX.RemoveBlueComboBall();
				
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
	
	public virtual IEnumerator DeclareFlagShip()
	{
		isFlagShip = true;
		// It records the parent nucleus object, not this creep.
		MASTERSCRIPT.blueFlagShip = tempParent.gameObject;
		while (isFlagShip)
		{
			transform.Rotate(0,1,0);
			yield return null;
		}
	}
	
	public virtual IEnumerator BurstGrowth()
	{
		t = 0;
		// t counts real seconds, but scale grows by a fixed step each frame. At 60 fps that is
		// about 6 frames, so y grows by roughly 0.24.
		while (t < 0.1f)
		{
			t += Time.deltaTime*1;
			transform.localScale = transform.localScale + new Vector3(0.02f,0.04f,0.02f);
			yield return null;
		}
		Destroy(gameObject);
	}
	
	public virtual void GetBombed()
	{
		myRenderer.material = Globals.mS.bombMat;
		collider.enabled = false;
		// Scale is halved and the collider turned off; BombRecover undoes both.
		transform.localScale = transform.localScale/2;
		MASTERSCRIPT.bombedStuff.Add(gameObject);
	}
	
	public virtual IEnumerator BombRecover()
	{
		Vector3 currentScale = transform.localScale;
		float daTime = 0;
		while (daTime < 1)
		{
			transform.localScale = Vector3.Lerp(currentScale,originalSize,daTime);
			transform.Rotate(0,1,0);
	
			// The factor of 3 brings the scale back to originalSize in about a third of a second.
			daTime+= Time.deltaTime*3;	
			yield return null;
		}
		
		collider.enabled = true;
		myRenderer.material = mat[0];
	}
	
	public virtual void GetFuried()
	{
	}
	
	public virtual void PinkHighLight()
	{
		transform.localScale = originalSize + new Vector3(0.02f, 0.02f, 0.02f);
		myRenderer.material = mat[1];
		myLoop.enabled = true;
		ringParent.Play();
		collider.enabled = false;
		// The creep is marked selected but is not added to blueGroup, and its collider is switched
		// off.
		selected = true;
	}
	
	public virtual IEnumerator GetPinkBombed( Transform pinkMaster )
	{
		// pinkKill makes the later Die skip the sound and the splash ring. Clearing rainbow here
		// sends Die down the normal path.
		pinkKill = true;
		if (rainbow)
		{
			rainbow = false;
			Globals.fX.RemoveRainbow();
			Globals.spawner.OrbCountMinus();
		}

		float speed = 0f;
		float distance = Vector3.Distance( transform.position, pinkMaster.position );
		float dist = MASTERSCRIPT.pinkProxy;
		
		while (distance > dist)
		{	
			if (transform.localScale.x > 0.1f)
				transform.localScale = transform.localScale * 0.97f;
			transform.position = Vector3.MoveTowards( transform.position , pinkMaster.position , speed*Time.deltaTime );
			distance = Vector3.Distance( transform.position, pinkMaster.position );
			// Speed grows by 0.3 per frame, while scale shrinks by 3 percent per frame until x
			// reaches 0.1. The loop ends once the creep is within MASTERSCRIPT.pinkProxy of
			// pinkMaster.
			speed += 0.3f;
			yield return null;
		}
		StartCoroutine(Die());
	}
	
	public virtual IEnumerator GetShot()
	{
		MASTERSCRIPT.killType = 0;

		Globals.fX.redLaserShoot(transform.position,transform.rotation,tempParent.transform);
		yield return null;
		// Destroy takes effect at the end of the frame, so the following lines can still read
		// transform.
		Incorrect();
		Globals.sfx.PlaySound(29);
		Globals.fX.SplashRing(transform);
		Globals.mS.CameraShake();
	}
	
	public virtual IEnumerator Claw()
	{
		if (!creepActive)
		{
			myRenderer.material = mat[1];
			transform.localScale = transform.localScale + new Vector3(0.05f,0.05f,0.05f);
			creepActive = true;
			Globals.fX.Grapple(gameObject);
			// The kill is counted at once. The stretch to a y scale of 1 and the parent respawn
			// happen after the 0.35 second grapple delay.
			MASTERSCRIPT.generalKills++;
			yield return new WaitForSeconds(0.35f);
			if (rainbow)
			{
				rainbow = false;
				Globals.fX.RemoveRainbow();
				Globals.spawner.OrbCountMinus();
			}
			Globals.fX.ClawParticle(transform);
			transform.localScale = new Vector3(transform.localScale.x,1,transform.localScale.z);
			tempParent.SpawnCreep2();
		}
	} // End of Claw
	
	public virtual IEnumerator Injected(int slot)
	{
		// Nothing happens unless InjectionShoot returns true.
		if (Globals.mS.InjectionShoot())
		{
			collider.enabled = false;
			Globals.fX.redLaserShoot(transform.position,transform.rotation,tempParent.transform);
			yield return new WaitForSeconds(0.1f);

			Globals.mS.CameraShake();
			myRenderer.enabled = false;
			
			// slot picks which star effect in the shared pool is reused; Start taps pass 0.
			FxCommander.softStar[slot].startColor = Color.green;
			FxCommander.softStarBaby[slot].startColor = Color.green;
	
			FxCommander.softStar[slot].transform.position = transform.position;
			FxCommander.softStar[slot].transform.rotation = transform.rotation;	
			FxCommander.softStar[slot].transform.Translate(new Vector3(0,0.4f,0));
			FxCommander.softStar[slot].Play();
			Globals.fX.InjectionVortex(transform);
			
			if (rainbow)
			{
			 	Globals.fX.RemoveRainbow();
			 	Globals.spawner.OrbCountMinus();
			}
			// The creep is replaced by a tenseiVirus under the same parent, and the original is
			// removed one second later.
			GameObject newCreepy = (GameObject) Instantiate(MASTERSCRIPT.tenseiVirus, transform.position, transform.rotation);
			newCreepy.transform.parent = tempParent.transform;
			Destroy(gameObject,1);
		}
	}
	
	public void RainbowMe()
	{
		rainbow = true;
		print (gameObject.name+ " is a rainbow!!");
		Globals.fX.RainbowAura(transform);
	}
	
	public void SpawnRainbow()
	{
		GameObject newCreepy = (GameObject) Instantiate(Globals.spawner.GetVirus(11), transform.position, transform.rotation);
		newCreepy.transform.parent = tempParent.transform;
		Destroy(gameObject);
	}
	
	public virtual IEnumerator Ending()
	{
		myRenderer.enabled = false;
		FxCommander.softStar[0].transform.position = transform.position;
		FxCommander.softStar[0].transform.rotation = transform.rotation;
		// The shared star is raised by one unit along its local y before it plays.
		FxCommander.softStar[0].transform.localPosition = new Vector3 (FxCommander.softStar[0].transform.localPosition.x,FxCommander.softStar[0].transform.localPosition.y + 1,FxCommander.softStar[0].transform.localPosition.z);
		FxCommander.softStar[0].Play();
		yield return null;
		// The object is deactivated on the next frame, not destroyed.
		gameObject.SetActive(false);		
	}
	
	public virtual void Main()
	{
	}
}
