/*
 * A touch-driven green creep that players chain-select and that reacts to the game's kill effects.
 * A press held for chargeTime selects this creep and marks it charged; from then on Update
 * raycasts from the first touch each frame and selects every "Green" creep it crosses. Each Select
 * bumps the shared MASTERSCRIPT.greenCombo and adds to greenGroup, and at four the group kill
 * starts. Die, Incorrect, Claw, Injected and GetPinkBombed are the exits; the ones that call
 * SpawnCreep2 make the parent NucleusAura_v2 spawn a creep, while a rainbow creep is swapped for
 * spawner virus 11 instead.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class CreepGreen : MonoBehaviour  {
	/// <summary>
	/// Set once the creep is claimed by a kill; it blocks further input and stops Die from running
	/// its death twice.
	/// </summary>
	bool creepActive;
	NucleusAura_v2 tempParent;
	bool selected;
	bool holding;
	/// <summary>
	/// True only on the creep whose own held press completed Charge; it drives the per-frame touch
	/// raycast in Update.
	/// </summary>
	bool charged;
	public Renderer myLoop;
	public Renderer myRenderer;
	public Animation ringParent;
	float time;
	RaycastHit hit;
	Ray ray;
	Touch theTap;
	float chargeTime = 0.05f;
	/// <summary>
	/// Resting scale; selection grows it to bigSize (0.22) and pink highlight to 0.19.
	/// </summary>
	Vector3 originalSize = new Vector3(0.17f,0.17f,0.17f);
	public Material deathMat;
	public Material mat1;
	public Material mat2;
	Vector3 bigSize;
	bool pinkKill;
	bool rainbow;

	public virtual void Start () {
		animation.Play("Growth2");
		tempParent = transform.parent.GetComponent<NucleusAura_v2>();
		if(Globals.gameActive)
			Globals.sfx.PlaySound(4);
		// 0.17 + 0.05 gives 0.22 on each axis.
		bigSize = originalSize + new Vector3(0.05f,0.05f,0.05f);
	}
	public virtual void PlayIdle ()	{
		transform.localScale = originalSize;
		animation.Play("idleGreen");
	}
	public virtual void OnMouseDown () {
		if(Globals.gameActive){
			if(!MASTERSCRIPT.PausedGame && !MASTERSCRIPT.bulletMoving && !creepActive){
				if(MASTERSCRIPT.laserActive)
					return;
				if(MASTERSCRIPT.injectionActive)
					return;

				holding = true;
				StartCoroutine(this.Charge());
			}
		}
	}
	public virtual void  OnMouseUp  (){
		// With the claw or injection tool armed, releasing on this creep fires that tool instead
		// of ending a chain.
		if(!MASTERSCRIPT.PausedGame && !MASTERSCRIPT.bulletMoving && !creepActive){
			if(MASTERSCRIPT.laserActive){
				StartCoroutine(Globals.mS.SummonClaw(gameObject.tag));
				creepActive = true; 
			}else if(MASTERSCRIPT.injectionActive)
				StartCoroutine(Injected(0));
			else{
				holding = false;
				if(selected)
					Globals.mS.DeselectGreen ();
			}
		}
	}
	public virtual void OnMouseExit (){
		holding = false;
	}
	public virtual IEnumerator GrowSelect () {
		float t =0;
		while(t < 1){
			transform.localScale = Vector3.Lerp(originalSize,bigSize,Mathf.SmoothStep(0,1,t));
			// Speed 16 finishes the growth in about 1/16 of a second.
			t += Time.deltaTime * 16;
			yield return null;
		}
	}
	public virtual void Update () {
		if(charged){
			theTap = Input.GetTouch(0);
			ray = Camera.main.ScreenPointToRay(theTap.position);
			// Rays reach 7.7 units; selected creeps have their colliders off, so later frames pass
			// through them.
			if(Physics.Raycast(ray, out hit, 7.7f)){
				if(hit.transform.CompareTag("Green")){
					hit.transform.GetComponent<CreepGreen>().Select();
				}
			}
			// The fourth selection triggers the group kill, and clearing charged stops further
			// selecting.
			if(MASTERSCRIPT.greenCombo >= 4){
				StartCoroutine(Globals.mS.KillGreenGroup());
				charged=false;
			}
		}
		if(myLoop.enabled)
			myLoop.transform.Rotate(0,1,0);
	}
	public virtual IEnumerator Charge () {
		time = 0;
		while(time < chargeTime){
			time += Time.deltaTime;
			if(!holding){
				Globals.mS.DeselectGreen();
				break;
			}
			yield return null;
		}
		// A press released by now never selects, even on the frame its time is reached.
		if(holding && time >= chargeTime){
			Select();
			charged = true;
		}
	}
	/// <summary>
	/// The selected guard makes repeat hits from the raycast count once toward greenCombo.
	/// </summary>
	public virtual void  Select  () {
		if(!selected){
			collider.enabled = false;
			selected = true;
			StartCoroutine(this.GrowSelect());
			myLoop.enabled = true;
			ringParent.Play();
			myRenderer.material = mat2;
			MASTERSCRIPT.killType = 5;
			MASTERSCRIPT.greenCombo++;
			// Combo counts 1 to 4 play rising sounds; higher counts play none.
			switch(MASTERSCRIPT.greenCombo){
			case 1:
				Globals.sfx.PlaySound(32);
				break;
			case 2:
				Globals.sfx.PlaySound(33);
				break;
			case 3:
				Globals.sfx.PlaySound(34);
				break;
			case 4:
				Globals.sfx.PlaySound(35);
				break;
			}

			if(MASTERSCRIPT.greenCombo == 2)
				Globals.mS.ComboGreen();
			MASTERSCRIPT.greenGroup.Add(GetComponent<CreepGreen>());
			Globals.mS.CheckerCounter("green");
		}
	}
	public virtual void DeHighLight () {
		DeSelect();
	}
	public virtual void DeSelect () {
		charged=false;
		myLoop.enabled = false;
		collider.enabled = true;
		selected=false;
		transform.localScale = originalSize;
		myRenderer.material = mat1;
	}
	/// <summary>
	/// Creeps removed through Die pass through SpawnCreep2, while rainbow creeps are replaced by
	/// SpawnRainbow.
	/// </summary>
	public virtual IEnumerator Die () {
		if(rainbow){
			if(charged)
				Globals.mS.CameraShake();	
			yield return null;		
			SpawnRainbow();
		}
		else if(!creepActive){
			creepActive = true;
			if(charged)
				Globals.mS.CameraShake();	
			// Stored before Destroy so the bullet has a position to use after this object is gone.
			MASTERSCRIPT.deathCreep = transform.position;//death position for bullet
			tempParent.SpawnCreep2();
			
			// Pink-bombed creeps were already shrunk while being pulled in, so they skip the
			// splash and shrink.
			if(!pinkKill){
				Globals.sfx.PlaySound(5);				
				Globals.fX.SplashRing(transform);
		        // Losing 0.01 a frame, a 0.17 creep vanishes in about 17 frames, a 0.22 one in
		        // about 22.
		        while (transform.localScale.x > 0 ) { 
		            transform.localScale = transform.localScale - new Vector3(0.01F,0.01F,0.01F);
		            yield return null; 
		        }
	        }
	        Destroy(gameObject);
    	}  
	}
	public virtual void Incorrect () {
		if(rainbow)
			SpawnRainbow();
		else{
			tempParent.SpawnCreep2();
			Globals.fX.DarkHit(transform);
			Destroy(gameObject);
		}
	}
	public virtual void GetBombed () {	
		myRenderer.material = Globals.mS.bombMat;
		collider.enabled = false;
		// Halving 0.17 gives 0.085; BombRecover later restores the collider and base material.
		transform.localScale = transform.localScale/2;
		MASTERSCRIPT.bombedStuff.Add(this.gameObject);
	}
	public virtual IEnumerator BombRecover () {
		Vector3 currentScale = transform.localScale;
		float daTime = 0;
		// Speed 3 makes the recovery take about a third of a second.
		while(daTime < 1){
			transform.localScale = Vector3.Lerp(currentScale,originalSize,daTime);
			transform.Rotate(0,1,0);
			daTime += Time.deltaTime * 3;
			yield return null;
		}
		collider.enabled = true;
		myRenderer.material = mat1;
	}
	public virtual void GetFuried () {
	}
	public virtual void PinkHighLight () {
		transform.localScale = originalSize + new Vector3(0.02f,0.02f,0.02f);
		myRenderer.material = mat2;
		myLoop.enabled = true;
		ringParent.Play();
		gameObject.collider.enabled = false;
	}
	/// <summary>
	/// pinkKill is set first so the Die call at the end skips the shrink animation.
	/// </summary>
	public virtual IEnumerator GetPinkBombed (Transform pinkMaster) {
		pinkKill=true;
		if(rainbow){
			rainbow = false;
			Globals.fX.RemoveRainbow();
			Globals.spawner.OrbCountMinus();
		}
		float speed =0;
		float distance = Vector3.Distance(transform.position, pinkMaster.position);
		float dist = MASTERSCRIPT.pinkProxy;
		// If already within pinkProxy, the loop is skipped and Die starts at once.
		while(distance > dist){
			// Scale shrinks 3% a frame until it drops to 0.1 or below.
			if(transform.localScale.x > 0.1f)
				transform.localScale = transform.localScale * 0.97f;
			transform.position = Vector3.MoveTowards(transform.position, pinkMaster.position, speed * Time.deltaTime);
			distance = Vector3.Distance(transform.position, pinkMaster.position);
			// Speed starts at 0 and rises 0.3 each frame, so the pull accelerates.
			speed += 0.3f;
			yield return null;
		}
		StartCoroutine(this.Die());
	}
	public virtual IEnumerator GetShot () {
		MASTERSCRIPT.killType = 0;
		Globals.fX.redLaserShoot(transform.position,transform.rotation, tempParent.transform);
		yield return null;
		// Destroy inside Incorrect takes effect at the end of the frame, so the effects below can
		// still read this transform.
		Incorrect();
		Globals.sfx.PlaySound(29);
		Globals.fX.SplashRing(transform);
		Globals.mS.CameraShake();
	}
	public virtual IEnumerator Claw () {
		myRenderer.material = mat2;
		transform.localScale += new Vector3(0.05f,0.05f,0.05f);
		creepActive = true;
		Globals.fX.Grapple(gameObject);
		MASTERSCRIPT.generalKills++;
		yield return new WaitForSeconds(0.35f);
		if(rainbow){
			rainbow = false;
			Globals.fX.RemoveRainbow();
			Globals.spawner.OrbCountMinus();
		}
		Globals.fX.ClawParticle(transform);
		// Stretches the creep to unit height for the claw effect; this method leaves the object in
		// the scene.
		transform.localScale = new Vector3(transform.localScale.x, 1, transform.localScale.z);
		tempParent.SpawnCreep2();
	}
	public virtual IEnumerator Injected (int slot) {
		// Nothing happens unless InjectionShoot returns true.
		if(Globals.mS.InjectionShoot()){
			collider.enabled = false;
			Globals.fX.redLaserShoot(transform.position,transform.rotation,tempParent.transform);
			yield return new WaitForSeconds(0.1f);
			Globals.mS.CameraShake();
			myRenderer.enabled = false;
			FxCommander.softStar[slot].startColor = Color.green;
			FxCommander.softStarBaby[slot].startColor = Color.green;
			FxCommander.softStar[slot].transform.position = transform.position;
			FxCommander.softStar[slot].transform.rotation = transform.rotation;
			// Raises the burst 0.4 units along the creep's own up axis.
			FxCommander.softStar[slot].transform.Translate (new Vector3 (0,.4f,0));
			FxCommander.softStar[slot].Play();
			Globals.fX.InjectionVortex(transform);
			if(rainbow){
				Globals.fX.RemoveRainbow();
				Globals.spawner.OrbCountMinus();
			}

			GameObject newCreepy = (GameObject) Instantiate(MASTERSCRIPT.tenseiVirus, transform.position, transform.rotation);
			newCreepy.transform.parent = tempParent.transform;
			// The one-second delay keeps the object alive while the effects started here play.
			Destroy(gameObject,1);
		}
	}
	public virtual void RainbowMe () {
		rainbow = true;
		print (gameObject.name + " is a rainbow!!");
		Globals.fX.RainbowAura(transform);
	}
	public virtual void SpawnRainbow () {
		GameObject daRainbow = (GameObject) Instantiate(Globals.spawner.GetVirus(11),transform.position, transform.rotation);
		daRainbow.transform.parent = tempParent.transform;
		Destroy(gameObject);
	}
	public virtual IEnumerator Ending () {
		myRenderer.enabled = false;
		FxCommander.softStar[0].transform.position = transform.position;
		FxCommander.softStar[0].transform.rotation = transform.rotation;
		// Lifts the burst one unit in its parent's local space before playing.
		FxCommander.softStar[0].transform.localPosition = new Vector3(FxCommander.softStar[0].transform.localPosition.x, FxCommander.softStar[0].transform.localPosition.y + 1, FxCommander.softStar[0].transform.localPosition.z);
		FxCommander.softStar[0].Play();
		yield return null;
		// Deactivated rather than destroyed, after one frame so the burst has started.
		this.gameObject.SetActive(false);
	}
}
