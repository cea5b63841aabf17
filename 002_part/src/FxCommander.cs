/*
 * Places and fires reusable visual effects around the nucleus. Most public methods move a
 * pre-placed transform, particle system or animated object onto a target, parent it under nucleus
 * so it follows that object, then play it, often with a sound through Globals.sfx. Effects with
 * several copies are reused round-robin through counters, and darkCount is shared by DarkHit,
 * Fireworks and ClawParticle. Start publishes the star arrays as statics and fills softStarBaby,
 * which Fireworks reads.
 */
using System;
using UnityEngine;
using System.Collections;
[Serializable]
public class FxCommander : MonoBehaviour {
	public bool invertoActive;
	public Transform nucleus;			// object representing the main nucleus for things to parent off of
	
	public Transform redLaserX;			// shoots 'X' thing

	public Transform splashRing;		// ring which splashes at a target
	private Animator splashRingAnim;
	
	public Transform redComboSphere;	// cast red combo sphere from transform
	public Transform redComboSphere2;
	public Transform blueComboSphere;	// turn combo sphere on and parent off of blue orb one at a time
	private BlueKillBox blueComboScript;
	
	public Material splashMat;
	public Color[] splashColor;

	public ParticleSystem injectionVortex;
	public ParticleSystem[] darkHits;	// "hit_" particle systems to be cast when dark light collides with orb
	public ParticleSystem[] fireworks;
	public ParticleSystem[] clawParticle;
	private int darkCount;				// keeps count for "hit_" particle systems to cast them one at a time
	
	public ParticleSystem endingParticle;
	
	[Header("-----NEW ORB!-----")]
	
	public Transform[] newOrbXform;
	public Orb[] newOrbCode;
	
	[Header("-----OTHERS-----")]
	
	public Claw[] claw;				// claw objects which can be casted at nucleus at certain times
	public ParticleSystem[] softStars;
	[NonSerialized]
	public static ParticleSystem[] softStar;
	[NonSerialized]
	public static ParticleSystem[] softStarBaby;
	public ParticleSystem[] blueStars;
	[NonSerialized]
	public static ParticleSystem[] blueStar;
	public GameObject rainbowAura;
	private int clawCounter;			// used to cast claw objects one at a time
	private bool yellow;
	private bool gestureActive;
	private bool redToggle = true;
	private Material LanternSplashMat;
	private bool comboSphereToggle;		// toggles combo sphere between the two red transforms
	private float comboTimer;
	[NonSerialized]
	public static ParticleSystem magicPoof;
	[NonSerialized]
	public static int invertoStyle;
	
	private int orbCounter;			// keeps track of which pre-defined new orb spawn location to move new orb to and activate particle.....
	
		/// <summary>
		/// Publishes the statics, caches components, then waits briefly before looking up each
		/// star's Bubbles child. softStarBaby entries stay null until that wait ends.
		/// </summary>
		public virtual IEnumerator Start() {
			darkCount = clawCounter = invertoStyle = 0;
			softStar = softStars;
			softStarBaby = new ParticleSystem[softStars.Length];
			blueStar = blueStars;
			magicPoof = Camera.main.transform.FindChild("Rainbow_RefPoint/MagicPoof").GetComponent<ParticleSystem>();
			blueComboScript = blueComboSphere.GetComponent<BlueKillBox>();
			splashRingAnim = splashRing.GetComponent<Animator>();
			// Waits about one frame's length.
			yield return new WaitForSeconds(Time.deltaTime);
			int i = 0;
			foreach(ParticleSystem s in softStars) {
				softStarBaby[i] = s.transform.FindChild("Bubbles").GetComponent<ParticleSystem>();
				i++;
			}
		}
		/// <summary>
		/// Moves the next claw onto the grabbed object and starts its Engage coroutine. With 3
		/// claws the claws go 0, 1, 2, 0.
		/// </summary>
		public virtual void Grapple(GameObject thing) {
			Globals.sfx.PlaySound(21);
			claw[clawCounter].transform.position = thing.transform.position;
			claw[clawCounter].transform.rotation = thing.transform.rotation;
			StartCoroutine(claw[clawCounter].Engage(thing));
			clawCounter++;
			if(clawCounter > claw.Length-1) clawCounter = 0;
		}
		/// <summary>
		/// Alternates between the two red spheres. The toggle flips before the move, so consecutive
		/// calls place sphere 2, then sphere 1, and so on. After 0.1 s both spheres are parked back
		/// at this object's position.
		/// </summary>
		public virtual IEnumerator ComboSphere(Vector3 position) {
			if(comboSphereToggle) { comboSphereToggle = !comboSphereToggle; redComboSphere.position = position; }
			else { comboSphereToggle = !comboSphereToggle; redComboSphere2.position = position; }
			yield return new WaitForSeconds(0.1f); 
			redComboSphere.position = redComboSphere2.position = this.transform.position;
		}
		/// <summary>
		/// Places the ring on the target under the nucleus and fires its "Splash" animator trigger.
		/// </summary>
		public virtual void SplashRing(Transform target) {
			splashRing.parent = nucleus;
			splashRing.position = target.position;
			splashRing.rotation = target.rotation;
			// Translate works in local space by default, so this lifts the ring 0.2 units along
			// the target's own up axis.
			splashRing.Translate(0, 0.2f, 0);
			splashRingAnim.SetTrigger("Splash");
		}
		public virtual void redLaserShoot(Vector3 pos, Quaternion rot, Transform par) {
			// Stopping before moving makes the animation restart from its beginning at the new
			// pose.
			redLaserX.animation.Stop();
			redLaserX.position = pos;
			redLaserX.rotation = rot;
			redLaserX.parent = par;
			redLaserX.animation.Play();
			Globals.sfx.PlaySound(7);
		}
		/// <summary>
		/// Starts the sphere's rotation and pins it on the given blue object. RemoveBlueComboBall
		/// undoes each step.
		/// </summary>
		public virtual void BlueComboBall(Transform theBlueGuy) {
			StartCoroutine(blueComboScript.RotatePlz());
			blueComboSphere.parent = nucleus;
			blueComboSphere.position = theBlueGuy.position;
			blueComboSphere.rotation = theBlueGuy.rotation;
			blueComboSphere.gameObject.SetActive(true);
		}
		/// <summary>
		/// Parks the sphere at this object's position, hides it and detaches it from the nucleus.
		/// </summary>
		public virtual void RemoveBlueComboBall() {
			blueComboScript.StopRotatePlz();
			blueComboSphere.position = this.transform.position;
			blueComboSphere.gameObject.SetActive(false);
			blueComboSphere.parent = null;
		}
		/// <summary>
		/// Moves the next of 12 pre-made orbs to xform and enables it. orbCounter runs 0 to 11,
		/// then wraps to 0.
		/// </summary>
		public virtual void SpawnOrb2(Transform xform) {
			Globals.sfx.PlaySound(0);
			newOrbXform[orbCounter].position = xform.position;
			newOrbXform[orbCounter].rotation = xform.rotation;
			newOrbCode[orbCounter].EnableMe();
			orbCounter++;
			if (orbCounter >= 12)
				orbCounter = 0;
		}
		public virtual void InjectionVortex(Transform pos) {
			injectionVortex.transform.parent = nucleus;
			injectionVortex.transform.position = pos.position;
			injectionVortex.transform.rotation = pos.rotation;
			// Tilts the vortex 90 degrees about its local x axis relative to the target's
			// rotation.
			injectionVortex.transform.Rotate(-90,0,0);
			injectionVortex.Play();
			Globals.sfx.PlaySound(50);
		}
		/// <summary>
		/// Plays the next hit effect and its audio 0.3 units above the target along the target's up
		/// axis.
		/// </summary>
		public virtual void DarkHit(Transform target) {
			darkHits[darkCount].transform.parent = nucleus;
			darkHits[darkCount].transform.position = target.position;
			darkHits[darkCount].transform.rotation = target.rotation;
			darkHits[darkCount].transform.Translate(0,0.3f,0);
			darkHits[darkCount].Play();
			darkHits[darkCount].audio.Play();
			darkCount++;
			// Cycles 0 to 3. Fireworks and ClawParticle advance the same counter, so each call
			// also moves where the others start.
			if(darkCount > 3) darkCount = 0;
		}
		/// <summary>
		/// Whitens the next soft star and its Bubbles child, then plays the star at pos. The
		/// counter here wraps after 4, giving 0 to 4.
		/// </summary>
		public virtual void Fireworks(Vector3 pos) {
			softStar[darkCount].startColor = Color.white;
			softStarBaby[darkCount].startColor = Color.white;
			softStars[darkCount].transform.position = pos;
			softStars[darkCount].Play();
			
			darkCount++;
			if(darkCount > 4) darkCount = 0;
		}
		/// <summary>
		/// Flashes the screen and plays the ending effect at the nucleus object held by NucleusCode
		/// rather than the nucleus field.
		/// </summary>
		public virtual void Fireworks2() {
			StartCoroutine(Globals.mS.FlashWhite());
			endingParticle.transform.parent = NucleusCode.nucleus.transform;
			endingParticle.transform.position = NucleusCode.nucleus.transform.position;
			endingParticle.Play();
		}
		/// <summary>
		/// Same placement as DarkHit, with a fixed sound instead of the effect's own audio.
		/// </summary>
		public virtual void ClawParticle(Transform target) {
			clawParticle[darkCount].transform.parent = nucleus;
			clawParticle[darkCount].transform.position = target.position;
			clawParticle[darkCount].transform.rotation = target.rotation;
			clawParticle[darkCount].transform.Translate(0,0.3f,0);
			clawParticle[darkCount].Play();
			Globals.sfx.PlaySound(54);
			darkCount++;
			if(darkCount > 3) darkCount = 0;
		}
		public virtual void RainbowAura(Transform target) {
			rainbowAura.transform.parent = nucleus;
			rainbowAura.transform.position = target.position;
			rainbowAura.transform.rotation = target.rotation;
			rainbowAura.transform.Translate(0,0.05f,0);
			// The aura object is activated before its particle system is told to play.
			rainbowAura.SetActive(true);
			rainbowAura.particleSystem.Play();
		}
		public virtual void RemoveRainbow() {
			print ("removing rainbow");
			rainbowAura.SetActive(false);
		}
		public virtual void Main() {
		}
			
}
