/*
 * Runs one bomb creep that sits under a NucleusAura_v2 parent, and routes player taps to a claw
 * summon, an injection or a detonation. Detonating swaps to the angry renderer, spins the ring,
 * pops the force field and sends GetBombed to nearby colliders. It then counts the bomb in
 * MASTERSCRIPT.purpleCombo and bombGroup. The fourth bomb in a chain starts the shared KillBombs
 * sequence. DieBomb, Die, Incorrect, GetShot, Claw and Injected replace this creep through the
 * parent or spawn a new virus, unless the rainbow flag sends them to SpawnRainbow. DeHighLight
 * undoes a detonation that did not finish the chain.
 */
using UnityEngine;
using System.Collections;
	
[System.Serializable]

public class CreepBomb : MonoBehaviour {
	
	/// <summary>
	/// The two renderers are swapped on detonation and reset; myRenderer tracks whichever is shown,
	/// so material changes land on the visible one.
	/// </summary>
	public Renderer idle;
	public Renderer angry;
	public Animation ringParent;
	public Renderer myLoop;
	
	public Material mat1;
	public Material mat2;
	
	public GameObject forceField;
	/// <summary>
	/// Captured in Start, so Start must run before ForceFieldPop or ForceFieldShrink, which use it
	/// as their full size.
	/// </summary>
	private Vector3 forceFieldScale;
	
	private Renderer myRenderer;

	private float explosionRadius = 1.1f;
	private bool bombAlarmed = true;


	/// <summary>
	/// Blocks repeat taps, detonations and claws; only DeHighLight clears it.
	/// </summary>
	private bool creepActive = false;
	private NucleusAura_v2 tempParent;
	private float t;
	private bool rotate;
	/// <summary>
	/// Set just before OverlapSphere, which also finds this bomb's own collider, so its own
	/// GetBombed call is ignored.
	/// </summary>
	private bool iamBomb = false;
	private Vector3 originalSize = new Vector3(0.14f,0.14f,0.14f);
	private Vector3 bigSize;
	/// <summary>
	/// Marks the bomb that brought purpleCombo to 4 or more; DieBomb adds a camera shake and vortex
	/// for it.
	/// </summary>
	private bool finalBomb;
	
	private bool pinkKill = false;
	private bool rainbow;
	
	public void Start () {
		finalBomb = iamBomb = creepActive = false;
		
		myRenderer = idle;
		animation.Play("Growth2");
		// Start needs a parent carrying NucleusAura_v2, since replacements are spawned through it
		// and parented to it.
		tempParent = transform.parent.GetComponent<NucleusAura_v2>();
		
		if(Globals.gameActive)
			Globals.sfx.PlaySound(4);
	
		// 0.14 + 0.04 gives 0.18 on each axis, the size GrowSelect eases toward.
		bigSize = originalSize + new Vector3(0.04f,0.04f,0.04f);
		forceFieldScale = forceField.transform.localScale;
	}
	

	public void PlayIdle(){
		bombAlarmed = false;
		transform.localScale = originalSize;
		animation.Play( "idleBomb" );
	}
	
	public void TouchTap(){
		// Taps are ignored while the ball rotates, the game is paused, a bullet is moving or this
		// bomb is already active.
		if(Globals.gameActive && !MASTERSCRIPT.ballRotating && ! MASTERSCRIPT.PausedGame && ! MASTERSCRIPT.bulletMoving && ! creepActive){
						
			if(MASTERSCRIPT.laserActive)			
				StartCoroutine ( Globals.mS.SummonClaw(gameObject.tag));
			
			else if( MASTERSCRIPT.injectionActive)
				StartCoroutine( Injected(0));
			
			else{	
				Tapped();
			}
		}
	}
	
	public void Tapped(){
		if(! creepActive){
			creepActive = true;
			
			// Only the first bomb of a chain, when the combo is still 0, notifies TappedBomb.
			if(MASTERSCRIPT.purpleCombo == 0)
				Globals.mS.TappedBomb();
			
			
			myLoop.enabled = true;
			ringParent.Play();
			
			StartCoroutine(SpinLoop());
			StartCoroutine(GrowSelect());
			
			bombAlarmed = true;
			StartCoroutine( bombExplode() );
		}
	}
	
	
	public IEnumerator SpinLoop(){
		rotate = true;
		while( rotate ){
			// One degree per frame, so the spin speed follows the frame rate; it stops when
			// DeHighLight clears rotate.
			myLoop.transform.Rotate( 0, 1, 0 );
			yield return null;
		}
	}
	
	
	
	public IEnumerator bombExplode(){
		idle.enabled = false;
		angry.enabled = true;
		myRenderer = angry;
		
		animation.Play("dieBomb2");
		
		Globals.sfx.PlaySound(23);
		
		Globals.fX.SplashRing( transform );
		
		StartCoroutine( ForceFieldPop() );
		
		iamBomb = true;
		Collider[] hitColliders = Physics.OverlapSphere(transform.position, explosionRadius);
		for(int i= 0; i< hitColliders.Length; i++)
		{
        	// SendMessage with default options makes Unity report an error for any hit object that
        	// has no GetBombed method.
        	if( hitColliders[i].tag != "Nucleus")
				hitColliders[i].SendMessage("GetBombed");
		}
		
		MASTERSCRIPT.killType = 9; 
		MASTERSCRIPT.generalKills++;
		
		// The combo count and bombGroup entry are delayed by one frame; the bomb that moves
		// purpleCombo from 3 to 4 becomes finalBomb.
		yield return null;
		MASTERSCRIPT.purpleCombo++;
		
		MASTERSCRIPT.bombGroup.Add(GetComponent<CreepBomb>());
		
		Globals.mS.CheckerCounter("purple");
		if( MASTERSCRIPT.purpleCombo >= 4){
			finalBomb = true;
			StartCoroutine( Globals.mS.KillBombs() );
		}
	}
	
	public IEnumerator ForceFieldPop(){
		// The scale restarts near zero on each pop and grows over about 1/9 second; the last line
		// snaps it to the exact stored size.
		forceField.transform.localScale = new Vector3(0.001f, 0.001f, 0.001f); 
		forceField.SetActive(true);
		
		
		float t=0;
		while(t<1){
			forceField.transform.localScale = Vector3.Lerp(Vector3.zero, forceFieldScale, t);
			t += Time.deltaTime * 9;
			yield return null;
		}
		forceField.transform.localScale = forceFieldScale;
		
	}
	
	public IEnumerator ForceFieldShrink(){
		
		float t=0;
		while(t<1){
			forceField.transform.localScale = Vector3.Lerp( forceFieldScale, Vector3.zero, t);
			// After about 1/10 second the field is hidden without a final snap, and the next pop
			// resets its scale.
			t += Time.deltaTime * 10;
			yield return null;
		}
		
		forceField.SetActive(false);
	}
	
	public IEnumerator GrowSelect(){
		float t=0;
		while(t<1){
			transform.localScale = Vector3.Lerp( originalSize, bigSize, Mathf.SmoothStep(0, 1, t) );
			// This takes about 1/16 second and has no final snap, so the scale may stop just short
			// of bigSize.
			t += Time.deltaTime * 16;
			yield return null;
		}
	}

	
	public IEnumerator DieBomb(){
		if(rainbow){
			if(finalBomb) Globals.mS.CameraShake();
			yield return null;
			SpawnRainbow();
		}
		
		else{
			if(finalBomb){
				Globals.fX.InjectionVortex( transform );
				Globals.mS.CameraShake();
			}
			
			// The bomb is replaced by a tenseiVirus under the same parent and destroyed one frame
			// later.
			GameObject newCreepy = (GameObject) Instantiate(MASTERSCRIPT.tenseiVirus, transform.position, transform.rotation);
			newCreepy.transform.parent = tempParent.transform;
			yield return null;
			Destroy(gameObject);
		}
	}
	
	public void Die(){
		if(rainbow)
			SpawnRainbow();
		
		else{	
			tempParent.SpawnCreep2();
			Destroy(gameObject);
		}
	}
	
	public void Incorrect(){
		if(rainbow)
			SpawnRainbow();
		
		else{
			tempParent.SpawnCreep2();
			Globals.fX.DarkHit(transform);
			Destroy(gameObject);
		}
	}
	
	
	/// <summary>
	/// Reverses Tapped and bombExplode: collider, renderers, scale and material come back, the loop
	/// spin ends and the field shrinks.
	/// </summary>
	public void DeHighLight(){
		creepActive = false;
		collider.enabled = true;
		idle.enabled = true;
		angry.enabled = false;
		myRenderer = idle;
		
		myLoop.enabled = false;
		
		transform.localScale = originalSize;
		
		myRenderer.material = mat1;
		
		rotate = false;
		
		iamBomb = false;
		StartCoroutine( ForceFieldShrink() );
		animation.Stop("dieBomb2");
		animation.Play( "idleBomb" );
	}
	
	
	public void GetBombed(){
		if(! iamBomb){
			
			// Other bombs caught in a blast get the bomb material, lose their collider and halve
			// in size, for example 0.14 to 0.07, and are listed in bombedStuff.
			myRenderer.material = Globals.mS.bombMat;
			collider.enabled = false;
			
			transform.localScale  = transform.localScale / 2;
			MASTERSCRIPT.bombedStuff.Add(gameObject);
		}
	}
	
	public IEnumerator BombRecover(){
		// Eases from the current, possibly halved, scale back to originalSize over about 1/3
		// second, then turns the collider back on.
		Vector3 currentScale = transform.localScale;
		float daTime = 0;
		while(daTime < 1){
			transform.localScale = Vector3.Lerp(currentScale, originalSize, daTime);
			transform.Rotate(0,1,0);
			daTime += Time.deltaTime * 3;
			yield return null;
		}
		collider.enabled = true;
		animation.Play("idleBomb");
		myRenderer.material = mat1;
	}

	public void GetFuried(){
		
	}
	

	public void PinkHighLight(){
		// The highlight size is 0.14 + 0.02 = 0.16 per axis.
		transform.localScale = originalSize + new Vector3(.02f,.02f,.02f);
		myRenderer.material = mat2;
		myLoop.enabled = true;
		ringParent.Play();
		
		collider.enabled = false;
	}
	
	
	
	public IEnumerator  GetPinkBombed(Transform pinkMaster){
		pinkKill = true;
		// The rainbow flag is cleared first so that the Die call at the end takes the normal path.
		if(rainbow){
			rainbow = false;
			Globals.fX.RemoveRainbow();
			Globals.spawner.OrbCountMinus();
		}
		float speed=0;
		float distance = Vector3.Distance(transform.position, pinkMaster.position);
		float dist = MASTERSCRIPT.pinkProxy;
		// The creep shrinks 3% per frame until its x scale is no more than 0.1, and its speed
		// rises by 0.3 each frame until it is within pinkProxy of pinkMaster.
		while( distance > dist ){
			
			if(transform.localScale.x > .1f ){
				transform.localScale = transform.localScale * .97f;
				}
			transform.position = Vector3.MoveTowards(transform.position, pinkMaster.position, speed * Time.deltaTime);
			
			distance = Vector3.Distance(transform.position, pinkMaster.position);
			speed += .3f;
			yield return null;
		}
		Die();
	}
	
	public IEnumerator GetShot(){
		MASTERSCRIPT.killType = 0;
		Globals.fX.redLaserShoot(transform.position, transform.rotation, tempParent.transform);
		yield return null;
		Incorrect();
		Globals.sfx.PlaySound(29);
		Globals.fX.SplashRing( transform );
		Globals.mS.CameraShake();
	}
	
	#region claws
	public IEnumerator  Claw(){
		
		
		// The creep is grabbed, counted as a kill and, after 0.35 s, its y scale is set to 1 and
		// the parent spawns a creep; the object itself is not destroyed here.
		if(! creepActive){
			
			myRenderer.material = mat2;
			transform.localScale = transform.localScale + new Vector3(.05f,.05f,.05f);
			creepActive = true;
			Globals.fX.Grapple(gameObject);
			MASTERSCRIPT.generalKills++;
			
			yield return new WaitForSeconds(.35f);
			
			if(rainbow){
				rainbow = false;
				Globals.fX.RemoveRainbow();
				Globals.spawner.OrbCountMinus();
			}
			
			Globals.fX.ClawParticle(transform);
			transform.localScale = new Vector3( transform.localScale.x , 1 , transform.localScale.z );
			tempParent.SpawnCreep2();
		}
	}
	#endregion
	
	#region injection
	public IEnumerator Injected(int slot){
		// When InjectionShoot returns false, the coroutine does nothing.
		if(Globals.mS.InjectionShoot()){
			collider.enabled = false;
			Globals.fX.redLaserShoot(transform.position, transform.rotation, tempParent.transform);
		
			yield return new WaitForSeconds(.1f);
			Globals.mS.CameraShake();
		
			myRenderer.enabled = false;
			
			// The slot index picks the soft star effect slot; a tap always passes 0.
			FxCommander.softStar[slot].startColor = Color.green;
			FxCommander.softStarBaby[slot].startColor = Color.green;
		
			FxCommander.softStar[slot].transform.position = transform.position;
			FxCommander.softStar[slot].transform.rotation = transform.rotation;
			FxCommander.softStar[slot].transform.Translate( new Vector3(0, .4f, 0));
			
			FxCommander.softStar[slot].Play();
			Globals.fX.InjectionVortex( transform );
			
			if(rainbow){
				Globals.fX.RemoveRainbow();
				Globals.spawner.OrbCountMinus();
			}
			
			GameObject newCreepy = (GameObject) Instantiate(MASTERSCRIPT.tenseiVirus, transform.position, transform.rotation);
			newCreepy.transform.parent = tempParent.transform;
			// The renderer is hidden right away, but the object lingers one second while the
			// effects play.
			Destroy(gameObject,1);
		}
	}
	#endregion
	
	
	
	public void RainbowMe(){
		rainbow = true;
		print (gameObject.name + " is a rainbow!!");
		Globals.fX.RainbowAura( transform );
	}
	
	public void SpawnRainbow(){
		// The creep is replaced by the spawner's virus for index 11, parented like the other
		// replacements.
		GameObject newCreepy = (GameObject) Instantiate(Globals.spawner.GetVirus(11), transform.position, transform.rotation);
		newCreepy.transform.parent = tempParent.transform;
		Destroy(gameObject);
	}
	
	
	
	// the ending functions
	public IEnumerator Ending(){
		myRenderer.enabled = false;
		
		FxCommander.softStar[0].transform.position = transform.position;
		FxCommander.softStar[0].transform.rotation = transform.rotation;
		// The effect is moved to the creep's position, then raised by one unit along its local y.
		FxCommander.softStar[0].transform.localPosition = new Vector3(FxCommander.softStar[0].transform.localPosition.x,
																		FxCommander.softStar[0].transform.localPosition.y +1,
																		FxCommander.softStar[0].transform.localPosition.z);
		
		FxCommander.softStar[0].Play();
		
		yield return null;
		gameObject.SetActive(false);
	}
	
}
