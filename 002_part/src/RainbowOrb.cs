/*
 * Runs an orb that the player charges by holding a press on it. GrowBig raises myLife once per
 * frame while the press holds, growing and brightening the quad under the laser; at 60 it sets
 * myLife to 100, swaps in the rainbow texture and starts OrbCollect. An early release runs
 * HideLaser and lets GrowBig drain the charge. OrbCollect flies the orb to the rainbow reference
 * point, plays effects, lowers the spawner's orb count, has the parent aura spawn a creep and
 * destroys the orb. The mouse handlers and GrowBig share fingerIsDown and initialised, so only one
 * charge loop starts per press.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class RainbowOrb : MonoBehaviour
{
	public Transform myOrb;
	public Transform myQuad;
	public Renderer myQuadMat;
	public TrailRenderer myTrail;
	public ParticleSystem myParticle;
	public GameObject myOrbParticle;
	public Renderer laser;
	public Animation laserAnim;
	
	AnimationState laserState;
	
	public Texture rainbowTexture;
	NucleusAura_v2 tempParent;
	bool collected;
	
	Transform moveToRef;
	float distance;
	float speed;
	
	bool initialised;
	bool fingerIsDown;
	float daPitch;
	int myLife;//getBig
	float rot, offset;
	Vector3 originalSize;
	
	bool iamRainbow;
	bool layerHacked;

	public virtual void Start()
	{
		// Starts dark grey; GrowBig lerps this colour toward white as the charge rises.
		myQuadMat.material.SetColor("_Color",new Color(0.1f,0.1f,0.1f));
		collected = false;
		moveToRef = Globals.mS.rainbowRef;
		
		rot = 1;
		offset = myLife = 0;

		laserState = laserAnim["BlueLaser"];
		originalSize = myQuad.localScale;
		iamRainbow = false;
		
		// The parent must carry a NucleusAura_v2, since OrbCollect calls SpawnCreep2 on it.
		tempParent = transform.parent.GetComponent<NucleusAura_v2>();
		
		Globals.sfx.PlaySound(51);
	}

	public virtual void FixedUpdate()
	{
		if(!collected)
			myQuad.Rotate(0,0,rot);
	}
	
	public virtual void OnMouseDown()
	{
		// myLife is 100 only after a full charge; a later press then marks the orb for collection
		// on release.
		if(myLife != 100)
			StartCoroutine(GrowBig());
		else
			iamRainbow = true;
	}
	
	public virtual void OnMouseUp()
	{
		if(!iamRainbow)
		{
			fingerIsDown = false;
			initialised = false;
			rot = 1;
			
			StartCoroutine(HideLaser());
		}
		else if(!MASTERSCRIPT.ballRotating && !MASTERSCRIPT.PausedGame && iamRainbow)
			StartCoroutine(OrbCollect());
	}

	public virtual IEnumerator HideLaser()
	{
		Globals.sfx.blueLaserSrc.Stop();
		
		// When the laser is not playing, jumping to its end lets the speed of -2 play it backward
		// at double rate.
		if(!laserAnim.IsPlaying("BlueLaser"))
			laserState.time = laserState.length;
		
		laserState.speed = -2;
		laserAnim.Play();
		
		while(laserAnim.IsPlaying("BlueLaser"))
			yield return new WaitForSeconds(0.1f);
		
		laser.enabled = false;
	}
	
	public virtual IEnumerator OrbCollect()
	{
		collected = true;
		// With the collider off, the orb gets no more mouse presses or releases.
		collider.enabled = false;
		
		transform.position = myQuad.position;
		myOrb.localPosition = myQuad.localPosition = new Vector3(0,0,0);

		Globals.fX.RemoveRainbow();

		myTrail.enabled = true;
		Globals.sfx.PlaySound(1);
		distance = Vector3.Distance(transform.position, moveToRef.position);

		gameObject.layer = myParticle.gameObject.layer = myOrbParticle.layer = 21;
		layerHacked = true;

		// Each step nudges the orb up by the remaining distance, then moves it toward the target
		// at a speed that starts at 0 and grows 0.5 per step, so it accelerates until within 0.05
		// units.
		while (distance >= 0.05f)
		{
			transform.Translate(0,distance * Time.deltaTime, 0);
			distance = Vector3.Distance(transform.position, moveToRef.position);
			transform.position = Vector3.MoveTowards(transform.position, moveToRef.position, Time.deltaTime * speed);
			speed += 0.5f;
			yield return new WaitForSeconds(0.01f);
		}
		
		Globals.sfx.PlaySound(3);
		Globals.sfx.PlaySound(Random.Range(12,18));
		FxCommander.magicPoof.Play();
		myOrb.GetComponent<Animator>().SetTrigger("Explode");

		MASTERSCRIPT.killType = 100;
		Globals.spawner.OrbCountMinus();

		yield return null;

		StartCoroutine (Globals.mS.CycleIconTray ());
		tempParent.SpawnCreep2();

		yield return new WaitForSeconds(1);
		
		myTrail.enabled = false;
		Destroy(this.gameObject);
	}

	public virtual IEnumerator GrowBig()
	{
		float val = 0.1f;

		if(!initialised)
		{
			fingerIsDown = true;
			initialised = true;
			daPitch = 0.8f;
			
			laserState.time = 0;
			laserState.speed = 1;
			laserAnim.Play();
			laser.enabled = true;
			
			Globals.sfx.blueLaserSrc.pitch = 1;
			Globals.sfx.PlayBlueLaser();
			
			// Casting 0.1 to int gives 0, so the lerp runs from black to white, e.g. myLife 30
			// gives grey 0.3 and a scale 0.15 above the original.
			int b = (int)val;
			
			float qs = 0;
			myParticle.Play();
			
			// At most 60 frames; the pitch starts at 0.8 and reaches 3.16 on the 60th frame.
			while(fingerIsDown && myLife < 60)
			{
				myLife ++;
				qs = myLife * 0.005f;
				
				Globals.sfx.blueLaserSrc.pitch = daPitch;
				daPitch += 0.04f;
				
				myQuad.localScale = originalSize + new Vector3(qs, qs, qs);
				laser.material.mainTextureOffset = new Vector2(0, offset);
				
				myQuadMat.material.SetColor("_Color",Color.Lerp(new Color(b, b, b),Color.white, myLife/100.0f));
				
				offset += 0.05f;
				
				// Wrapping the offset keeps the laser texture scrolling in a loop.
				if(offset > 1)
					offset = 0;
				
				yield return null;
			}
			
			if(fingerIsDown && myLife >= 60)
			{
				myLife = 100;
				myQuad.renderer.material.SetTexture("_MainTex", rainbowTexture);
				
				rot = 1;

				myOrb.GetComponent<Animator>().enabled = true;
				Globals.sfx.PlaySound(0);
				StartCoroutine(Globals.mS.FlashWhite());
				Globals.mS.CameraShake();
				Globals.fX.SplashRing(myOrb.transform);
				
				StartCoroutine(HideLaser());
				myParticle.Stop();
				StartCoroutine(OrbCollect());
			}
			else
			{
				myParticle.Stop();

				while(!fingerIsDown && myLife > 0)
				{
					// The charge drains 2 per frame, twice the growth rate, until it is no longer
					// positive.
					myLife -= 2;
					qs = myLife * 0.005f;
					
					myQuad.localScale = originalSize + new Vector3(qs, qs, qs);
					myQuadMat.material.SetColor("_Color",Color.Lerp(new Color(b, b, b),Color.white, myLife/100.0f));
					
					yield return null;
				}
				
				// A new press meanwhile keeps the charge left for its own growth.
				if(!fingerIsDown)
					offset = myLife = 0;
			}
		}
	}

	public virtual void Main()
	{

	}
}
