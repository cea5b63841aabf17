/*
 * Runs one four-headed creep in a Unity scene. Start registers it in MASTERSCRIPT.orangeGroup,
 * shrinks its heads and plays a growth animation. Taps are routed to the laser claw, the
 * injection, or the shared tapped and kill handlers on Globals.mS, depending on game state. The
 * creepActive flag moves it between dormant and raised-heads states through HeadsUp and DigIn,
 * while HighLight and DeHighLight swap materials and the spinning loop. The removal paths use
 * tempParent and bigSize, which Start sets one frame after it begins, and a rainbow flag turns Die
 * and Incorrect into replacement by virus 11.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class CreepQuadro : MonoBehaviour {
public Renderer myRenderer;
public Renderer myLoop;
public Animation ringParent;
public Material mat1;
public Material mat2;
public Transform[] heads;
public ParticleSystem myParticle;
int virusType = 8;
bool rotate;
bool creepActive = false;
NucleusAura_v2 tempParent;
/// <summary>
/// Base scale that PlayIdle, DeHighLight and BombRecover restore.
/// </summary>
Vector3 originalSize = new Vector3(0.29f,0.2f,0.29f);
bool highlight = false;
Vector3 bigSize;
bool pinkKill = false;
bool rainbow;

public virtual IEnumerator Start()
{
	// Waits one frame before reading the parent and registering, so whatever set up this object in
	// its spawning frame has already run.
	yield return null;

	tempParent = transform.parent.GetComponent<NucleusAura_v2>();
	if (Globals.gameActive) Globals.sfx.PlaySound(4);
	MASTERSCRIPT.orangeGroup.Add(GetComponent<CreepQuadro>());
	Camping();
	animation.Play("Growth2");
	// Highlight target, e.g. (0.29,0.2,0.29) + 0.04 gives (0.33,0.24,0.33).
	bigSize = (originalSize + new Vector3(0.04f, 0.04f, 0.04f)); 
}

public virtual void PlayIdle()
{
	transform.localScale = originalSize;
	animation.Play("Idle");
}

public virtual void HeadCheck()
{
// Heads below orangeStatus are shown at full size and the rest shrink to 0.1, e.g. orangeStatus 2
// shows heads 0 and 1 only.
for (int i = 0; i < 4; i ++)
	{
	if (i < MASTERSCRIPT.orangeStatus) heads[i].localScale = new Vector3(1,1,1);
	else heads[i].localScale = new Vector3(0.1f,0.1f,0.1f);
	}
}

public virtual void Camping()
{
for (int i = 0; i < 4; i ++)
	{
	heads[i].localScale = new Vector3(0.1f,0.1f,0.1f);
	}
}

public virtual void TouchTap()
{
// Taps are ignored while any of these busy flags are set. Laser takes priority over injection,
// which takes priority over the creepActive choice.
if (Globals.gameActive && !MASTERSCRIPT.ballRotating && !MASTERSCRIPT.PausedGame && !MASTERSCRIPT.bulletMoving)
		{
		if (MASTERSCRIPT.laserActive) StartCoroutine(Globals.mS.SummonClaw(gameObject.tag));
		else if (MASTERSCRIPT.injectionActive) StartCoroutine(Injected(0));
		else if (!creepActive) Globals.mS.TappedOranges();
		else Globals.mS.KillOranges();
		}
}

public virtual IEnumerator HeadsUp()
{
// creepActive is set only after the staggered head animations (about 0.08 s), so a tap during the
// stagger still sees a dormant creep.
if (!creepActive)
	{
	HighLight();
	for (int i = 0; i < 4; i ++)
		{
		heads[i].animation.Play("QuadroScaleUp");
		yield return new WaitForSeconds(0.02f);
		}
	creepActive = true;
	}
}

public virtual IEnumerator DigIn()
{
// Mirrors HeadsUp. The particle burst and de-highlight run at once, and the flag is cleared after
// the heads finish.
if (creepActive)
	{
	myParticle.Play();
	DeHighLight();
	for (int i = 0; i < 4; i ++)
		{
		heads[i].animation.Play("QuadroScaleDown");
		yield return new WaitForSeconds(0.02f);
		}
	creepActive = false;
	}
}

public virtual void HighLight()
{
// The guard keeps ComboOrange from counting twice and stops a second SpinLoop from starting.
if (!highlight)
	{
	highlight = true;
	Globals.mS.ComboOrange();
	StartCoroutine(GrowSelect());
	myRenderer.material = mat2;
	myLoop.enabled = true;
	StartCoroutine(SpinLoop());
	ringParent.Play();
	}
}

public virtual void DeHighLight()
{
	// Clearing rotate ends SpinLoop on its next frame.
	highlight = false;
	collider.enabled = true;
	transform.localScale = originalSize;
	myRenderer.material = mat1;
	creepActive = false;
	rotate = false;
	myLoop.enabled = false;
}

public virtual IEnumerator GrowSelect()
{
	float t = 0;
	while (t < 1)
	{
		transform.localScale = Vector3.Lerp(originalSize, bigSize, Mathf.SmoothStep(0, 1, t));
		// t rises by 16 per second, so the grow lasts about a sixteenth of a second.
		t += Time.deltaTime * 16;
		yield return null;
	}
}

public virtual IEnumerator SpinLoop()
{
	rotate = true;
	while (rotate)
	{
	// Turns one degree per frame, so the spin speed follows the frame rate.
	myLoop.transform.Rotate(0,1,0);
	yield return null;
	}
}

public virtual IEnumerator Die()
{
if (rainbow) SpawnRainbow();
else
	{
	tempParent.SpawnCreep2();
	while (transform.localScale.x > 0)
	{
	// At 0.05 per frame, a 0.29 scale passes zero after six frames and ends slightly negative.
	// Destroy then follows after a random 0.2–0.4 s.
	transform.localScale = transform.localScale - new Vector3(0.05f,0.05f,0.05f);
	yield return null;
	}
	Destroy(gameObject, Random.Range(0.2f,0.4f));
	}
}

public virtual void Incorrect()
{
if (rainbow) SpawnRainbow();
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
	// Halved scale is the starting point that BombRecover grows back from.
	transform.localScale = transform.localScale / 2;
	MASTERSCRIPT.bombedStuff.Add(gameObject);
}

public virtual IEnumerator BombRecover()
{
	Vector3 currentScale = transform.localScale;
	float daTime = 0;
	// daTime rises by 3 per second, so recovery takes about a third of a second. The collider and
	// material come back only after it ends.
	while (daTime < 1)
	{
	transform.localScale = Vector3.Lerp(currentScale, originalSize, daTime);
	transform.Rotate(0,1,0);
	daTime += Time.deltaTime * 3;
	yield return null;
	}
	collider.enabled = true;
	myRenderer.material = mat1;
}

public virtual void GetFuried()
{
	
}

public virtual IEnumerator PinkHighLight()
{
	transform.localScale = originalSize + new Vector3(0.02f,0.02f,0.02f);
	myRenderer.material = mat2;
	myLoop.enabled = true;
	ringParent.Play();
	// With the collider off, the creep cannot be tapped while pink-highlighted.
	collider.enabled = false;
	for (int i = 0; i < 4; i ++)
		{
		heads[i].animation.Play("QuadroScaleUp");
		yield return new WaitForSeconds(0.05f);
		}
}

public virtual IEnumerator GetPinkBombed(Transform pinkMaster)
{
	pinkKill = true;
	// Rainbow is cleared first so the Die call at the end takes the normal path and not
	// SpawnRainbow.
	if (rainbow)
		{
		rainbow = false;
		Globals.fX.RemoveRainbow();
		Globals.spawner.OrbCountMinus();
		}
	float speed = 0;
 	float distance = Vector3.Distance(transform.position, pinkMaster.position);
 	float dist = MASTERSCRIPT.pinkProxy;
 	// Speed grows by 0.3 per frame, and the scale shrinks by 3% per frame until x reaches 0.1,
 	// e.g. 0.29 drops below 0.1 after about 35 frames.
 	while (distance > dist) 
	{	
	if (transform.localScale.x > 0.1f) transform.localScale = (transform.localScale * 0.97f);
	transform.position = Vector3.MoveTowards(transform.position, pinkMaster.position, speed * Time.deltaTime);
	distance = Vector3.Distance(transform.position, pinkMaster.position);
	speed += 0.3f;
	yield return null; 
	}
	StartCoroutine(Die());
}

public virtual IEnumerator GetShot()
{
MASTERSCRIPT.killType = 0;
Globals.fX.redLaserShoot(transform.position, transform.rotation, tempParent.transform);
// Incorrect destroys the object at the end of this frame, so the sound, ring and shake below still
// run.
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
	transform.localScale = (transform.localScale + new Vector3(0.05f, 0.05f, 0.05f));
	creepActive = true;
	Globals.fX.Grapple(gameObject);
	MASTERSCRIPT.generalKills ++;
	// Waits for the grapple effect before stretching Y to 1 and asking the parent to spawn the
	// next creep.
	yield return new WaitForSeconds(0.35f);
	
	if (rainbow)
		{
		rainbow = false;
		Globals.fX.RemoveRainbow();
		Globals.spawner.OrbCountMinus();
		}
	Globals.fX.ClawParticle(transform);
	transform.localScale = new Vector3(transform.localScale.x, 1, transform.localScale.z);
	tempParent.SpawnCreep2();
	}
}

public virtual IEnumerator Injected(int slot)
{
// Does nothing unless InjectionShoot reports success.
if (Globals.mS.InjectionShoot())
	{
	collider.enabled = false;
	Globals.fX.redLaserShoot(transform.position, transform.rotation, tempParent.transform);
	yield return new WaitForSeconds(0.1f);
	Globals.mS.CameraShake();
	myRenderer.enabled = false;
	// slot picks which shared softStar effect is reused. Ending always uses slot 0.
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
	// The replacement tenseiVirus takes this creep's pose and parent. The original, already
	// hidden, is destroyed a second later.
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
// Replaces the creep with virus 11 from the spawner, keeping its pose and parent.
GameObject aCreepy = (GameObject)Instantiate(Globals.spawner.GetVirus(11), transform.position, transform.rotation);
aCreepy.transform.parent = tempParent.transform;
Destroy(gameObject);
}

public virtual IEnumerator Ending()
{
myRenderer.enabled = false;
FxCommander.softStar[0].transform.position = transform.position;
FxCommander.softStar[0].transform.rotation = transform.rotation;
// Lifts the star one unit on its local Y after placing it. The creep is then deactivated, not
// destroyed.
FxCommander.softStar[0].transform.localPosition = new Vector3(FxCommander.softStar[0].transform.localPosition.x, FxCommander.softStar[0].transform.localPosition.y + 1, FxCommander.softStar[0].transform.localPosition.z);
FxCommander.softStar[0].Play();
yield return null;
gameObject.SetActive(false);
}
}
