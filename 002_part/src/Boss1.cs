/*
 * Drives a segmented boss enemy: it builds a tail of pivots, plays an entry sequence, then loops
 * it around its parent while four body parts take damage, and finally runs a death sequence. Start
 * builds the UI and health state and spawns the tail one pivot per frame. StartBoss is then
 * expected to be called from elsewhere to run the camera intro and choose Intro (boss1 and boss2)
 * or Simulate2 (boss3 and boss4). Both paths hand off to a repeating Simulate plus RandomRotate.
 * GetHit or GetHitInstant lower part health, which leads through PauseBoss and CameraFocus to
 * KillBoss, BossDie or BossDieSmall. The shared tail arrays, turn and the Globals flags link these
 * steps, so their order matters.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A Unity component on the boss head, whose transform parent acts as the orbit centre. It needs
/// the child pivots Pivot0 and Pivot1, the children Body2 onward, at least four bar sets with at
/// least bodyHits sprites each, at least six bodyMesh renderers and at least ten ray objects.
/// </summary>
[Serializable]
public class Boss1 : MonoBehaviour
{
	public boss whichBoss;

	/// <summary>
	/// Number of bar segments per part; each part's HP starts here and InitUI blacks out this many
	/// sprites in each bar set.
	/// </summary>
	public int bodyHits = 4;

	/// <summary>
	/// Sets tail spacing in SpawnTail and the roll per tick in Simulate and Simulate2.
	/// </summary>
	public float speed;

	public AudioClip screech;

	public AudioClip introScreech;

	public AudioClip bossAttack;

	public AudioClip bossDying;

	public AudioClip winSound;

	public AudioClip rockCrumble;

	public AudioClip warning;

	public NucleusCode nucleusCode;

	public Texture texture1;

	public Texture texture2;

	public Material bossMat;

	public ParticleSystem bodyPartExplosion;

	/// <summary>
	/// pivots, rot and pos are parallel arrays of length aLength; rot and pos hold one tick's
	/// snapshot so each pivot can take its predecessor's old pose.
	/// </summary>
	private Transform[] pivots;

	private Quaternion[] rot;

	private Vector3[] pos;

	public GameObject[] ray;

	public Transform[] hitpoints;

	public Transform d3;

	public Transform d2;

	public Transform d1;

	public Transform dLow;

	public UISprite whiteFade;

	public Transform lookAtGizmo;

	/// <summary>
	/// Yaw per Simulate tick, written by RandomRotate.
	/// </summary>
	private float turn;

	private float t;

	/// <summary>
	/// Pivot count held as a float; SpawnTail sets it to segments plus the two existing pivots.
	/// </summary>
	private float aLength;

	/// <summary>
	/// Keeps RandomRotate looping; the death coroutines clear it, and the loop stops at the next
	/// cycle check.
	/// </summary>
	private bool actives;

	private Transform parent;

	/// <summary>
	/// Parts still alive, from 4 to 0; reaching 0 calls KillBoss.
	/// </summary>
	private int bossLife;

	/// <summary>
	/// Hits left before the next bar segment fills; it is shared by all parts and reset to 4.
	/// </summary>
	private int armor;

	/// <summary>
	/// Raised as parts die; it speeds up Simulate through PauseBoss and shortens the attack-sound
	/// interval in RandomRotate.
	/// </summary>
	private int bossLevel;

	/// <summary>
	/// While true, StartBoss keeps the camera aimed at the boss; Intro or Simulate2 clears it.
	/// </summary>
	private bool isIntro;

	private int ran;

	private Camera cam;

	private Transform orbRef;

	private int[] bodyPartHP;

	public Renderer[] bodyMesh;

	private Color[] originalColor;

	private Quaternion rotation;

	private Quaternion originalRotation;

	[Header("UI STUFF")]
	public UISprite[] barSet1;

	public UISprite[] barSet2;

	public UISprite[] barSet3;

	public UISprite[] barSet4;

	public GameObject[] barSet;

	public UISprite[] bgs;

	public UISprite[] icons;

	/// <summary>
	/// Each bar set's original first-segment colour, saved by InitUI before the segments are
	/// blacked out and used to fill segments back in.
	/// </summary>
	private Color[] barColor;

	private bool rumbling;

	public virtual IEnumerator Start()
	{
		// One frame passes before the Globals active flag is set, so another object that checks
		// that flag in the same frame as this Start still sees it unset.
		turn = (ran = 0);
		actives = true;
		parent = transform.parent.transform;
		isIntro = true;
		bossMat.color = Color.white;
		cam = Camera.main;
		// InitUI must read the bar colours before painting them black, and SpawnTail allocates the
		// pivot arrays before its first yield, so these are usable after Start's first step.
		InitUI();
		InitHealth();
		StartCoroutine(SpawnTail());
		yield return null;
		if (whichBoss == boss.boss1)
		{
			Globals.boss1Active = true;
		}
		else if (whichBoss == boss.boss2)
		{
			Globals.boss2Active = true;
		}
		else if (whichBoss == boss.boss3)
		{
			Globals.boss3Active = true;
		}
		else if (whichBoss == boss.boss4)
		{
			Globals.boss4Active = true;
		}
	}

	/// <summary>
	/// Each of the four parts begins with bodyHits HP, the boss with four lives, and armor resets
	/// to 4.
	/// </summary>
	public virtual void InitHealth()
	{
		bossLife = 4;
		armor = 4;
		bossLevel = 0;
		bodyPartHP = new int[4];
		for (int i = 0; i < bodyPartHP.Length; i++)
		{
			bodyPartHP[i] = bodyHits;
		}
	}

	public virtual void InitUI()
	{
		barColor = new Color[4];
		barColor[0] = barSet1[0].color;
		barColor[1] = barSet2[0].color;
		barColor[2] = barSet3[0].color;
		barColor[3] = barSet4[0].color;
		for (int i = 0; i < bodyHits; i++)
		{
			barSet1[i].color = Color.black;
			barSet2[i].color = Color.black;
			barSet3[i].color = Color.black;
			barSet4[i].color = Color.black;
		}
	}

	public virtual void CacheColour()
	{
		// Saves the material colours of the first four body meshes in originalColor.
		originalColor = new Color[4];
		for (int i = 0; i < originalColor.Length; i++)
		{
			originalColor[i] = bodyMesh[i].material.color;
		}
	}

	public virtual void Update()
	{
		// Pressing F starts the death sequence directly, whatever the health.
		if (Input.GetKeyDown(KeyCode.F))
		{
			StartCoroutine(BossDie());
		}
	}

	/// <summary>
	/// Worked example at speed 12: spacing is 0.6, segments is ceil(4.8 / 0.6) = 8, pivotsPerBody
	/// is 2 and aLength is 10. Pivots 2 to 9 are then created one per frame.
	/// </summary>
	public virtual IEnumerator SpawnTail()
	{
		float spacing = 1.2f * (speed / 24f);
		float segments = Mathf.Ceil(4.8f / spacing);
		float pivotsPerBody = segments / 4f;
		aLength = segments + 2f;
		pivots = new Transform[(int)aLength];
		rot = new Quaternion[(int)aLength];
		pos = new Vector3[(int)aLength];
		pivots[0] = transform.FindChild("Pivot0");
		pivots[1] = transform.FindChild("Pivot1");
		float count = 0f;
		int bodyCount = 2;
		for (int i = 2; i < aLength; i++)
		{
			count += 1f;
			GameObject pivot = new GameObject("Pivot" + i);
			pivot.transform.parent = transform;
			pivot.transform.localRotation = pivots[0].localRotation;
			pivots[i] = pivot.transform;
			// Each new pivot sits spacing further back along local z from Pivot0; pivot 2 at speed
			// 12 is 0.6 behind.
			pivot.transform.localPosition = pivots[0].localPosition + new Vector3(0f, 0f, 0f - spacing * (i - 1));
			// This attaches Body2, Body3 and so on to every pivotsPerBody-th generated pivot. At
			// speed 12 they land on pivots 3, 5, 7 and 9, so they ride the trail instead of the head.
			// A fractional pivotsPerBody (speed 20 gives 1.25) carries its remainder to the next body.
			if (count >= pivotsPerBody)
			{
				Transform body = this.transform.FindChild("Body" + bodyCount);
				body.parent = pivot.transform;
				bodyCount++;
				count -= pivotsPerBody;
			}
			yield return null;
		}
	}

	public virtual IEnumerator StartBoss()
	{
		originalRotation = cam.transform.localRotation;
		// Polls every 0.05 s until the camera's CameraIntro animation ends.
		while (cam.animation.IsPlaying("CameraIntro"))
		{
			yield return new WaitForSeconds(0.05f);
		}
		if (whichBoss == boss.boss1)
		{
			StartCoroutine(Intro());
		}
		else if (whichBoss == boss.boss2)
		{
			StartCoroutine(Intro());
		}
		else if (whichBoss == boss.boss3)
		{
			Intro2();
		}
		else if (whichBoss == boss.boss4)
		{
			Intro2();
		}
		// For boss1, boss2 and boss3 the camera follows the boss (boss3 follows the parent) until
		// isIntro is cleared. It then turns toward the world origin for one second before the
		// game, timer and HUD start. Boss4 skips all of this.
		cam.orthographicSize = 3.5f;
		StartCoroutine(BossScreech(1.4f));
		Quaternion targetRotation;
		if (whichBoss != boss.boss4)
		{
			if (whichBoss == boss.boss3)
			{
				while (isIntro)
				{
					targetRotation = Quaternion.LookRotation(parent.position - cam.transform.position);
					cam.transform.rotation = Quaternion.Slerp(cam.transform.rotation, targetRotation, Time.deltaTime * 6f);
					yield return null;
				}
			}
			else
			{
				while (isIntro)
				{
					targetRotation = Quaternion.LookRotation(transform.position - cam.transform.position);
					cam.transform.rotation = Quaternion.Slerp(cam.transform.rotation, targetRotation, Time.deltaTime * 6f);
					yield return null;
				}
			}
			float waiter = 0f;
			while (waiter < 1f)
			{
				targetRotation = Quaternion.LookRotation(Vector3.zero - cam.transform.position);
				cam.transform.rotation = Quaternion.Slerp(cam.transform.rotation, targetRotation, Time.deltaTime * 2f);
				waiter += Time.deltaTime;
				yield return null;
			}
			if (whichBoss != boss.boss4)
			{
				Globals.gameActive = true;
				Globals.timer.StartTime();
				Globals.mS.ShowHUD();
			}
		}
	}

	public virtual IEnumerator BossScreech(float delay)
	{
		yield return new WaitForSeconds(delay);
		audio.PlayOneShot(introScreech);
	}

	/// <summary>
	/// Flies the head through the waypoints d3, d2 and d1 at 5 units per second, each until it is
	/// within 0.5. Every frame it snapshots all pivots, moves and turns the head, then gives pivot
	/// i the pre-move pose of pivot i-1, so the tail follows the head's path.
	/// </summary>
	public virtual IEnumerator Intro()
	{
		Transform currentD = d3;
		float distance = Vector3.Distance(transform.position, d3.position);
		while (distance > 0.5f)
		{
			for (float i = aLength - 1f; i > -1f; i -= 1f)
			{
				rot[(int)i] = pivots[(int)i].localRotation;
				pos[(int)i] = pivots[(int)i].position;
			}
			distance = Vector3.Distance(transform.position, currentD.position);
			transform.position = Vector3.MoveTowards(transform.position, currentD.position, Time.deltaTime * 5f);
			SmoothLooks(currentD);
			for (float i = 2f; i < aLength; i += 1f)
			{
				pivots[(int)i].position = pos[(int)(i - 1f)];
				pivots[(int)i].localRotation = rot[(int)(i - 1f)];
			}
			yield return null;
		}
		currentD = d2;
		distance = Vector3.Distance(transform.position, currentD.position);
		while (distance > 0.5f)
		{
			for (float i = aLength - 1f; i > -1f; i -= 1f)
			{
				rot[(int)i] = pivots[(int)i].localRotation;
				pos[(int)i] = pivots[(int)i].position;
			}
			distance = Vector3.Distance(transform.position, currentD.position);
			transform.position = Vector3.MoveTowards(transform.position, currentD.position, Time.deltaTime * 5f);
			SmoothLooks(currentD);
			for (float i = 2f; i < aLength; i += 1f)
			{
				pivots[(int)i].position = pos[(int)(i - 1f)];
				pivots[(int)i].localRotation = rot[(int)(i - 1f)];
			}
			yield return null;
		}
		audio.PlayOneShot(warning);
		currentD = d1;
		distance = Vector3.Distance(transform.position, currentD.position);
		while (distance > 0.5f)
		{
			for (float i = aLength - 1f; i > -1f; i -= 1f)
			{
				rot[(int)i] = pivots[(int)i].localRotation;
				pos[(int)i] = pivots[(int)i].position;
			}
			distance = Vector3.Distance(transform.position, currentD.position);
			transform.position = Vector3.MoveTowards(transform.position, currentD.position, Time.deltaTime * 5f);
			SmoothLooks(currentD);
			for (float i = 2f; i < aLength; i += 1f)
			{
				pivots[(int)i].position = pos[(int)(i - 1f)];
				pivots[(int)i].localRotation = rot[(int)(i - 1f)];
			}
			yield return null;
		}
		// From here the Simulate orbit, at a 0.04 s interval, and random tilting take over; the
		// head is set to local yaw 90.
		isIntro = false;
		orbRef = cam.transform.FindChild("ORB_RefPoint").transform;
		Quaternion localRotation = transform.localRotation;
		localRotation.eulerAngles = new Vector3(0f, 90f, 0f);
		transform.localRotation = localRotation;
		InvokeRepeating("Simulate", 0.01f, 0.04f);
		StartCoroutine(RandomRotate());
	}

	public virtual void Intro2()
	{
		// The boss3 and boss4 entry: Simulate2 runs every 0.03 s until it switches itself over to
		// Simulate.
		InvokeRepeating("Simulate2", 0.01f, 0.03f);
	}

	public virtual void SmoothLooks(Transform target)
	{
		Quaternion targetRotation = Quaternion.LookRotation(target.position - transform.position);
		transform.rotation = Quaternion.Slerp(transform.rotation, targetRotation, Time.deltaTime * 2f);
	}

	/// <summary>
	/// Each cycle waits 0.2 to 0.7 s and picks peakTurn in the range ±3.5. It ramps turn to that
	/// value over about 2 s (t grows by deltaTime / 2), holds for 0.5 to 2.5 s, then ramps back to
	/// 0. Pivot0's pitch is -turn * 10 degrees, at most ±35.
	/// </summary>
	public virtual IEnumerator RandomRotate()
	{
		actives = true;
		while (actives)
		{
			yield return new WaitForSeconds(UnityEngine.Random.Range(0.2f, 0.7f));
			float peakTurn = UnityEngine.Random.Range(-3.5f, 3.5f);
			t = 0f;
			while (t < 1f)
			{
				turn = Mathf.Lerp(0f, peakTurn, t);
				t += Time.deltaTime / 2f;
				Quaternion pivotRotation = pivots[0].localRotation;
				pivotRotation.eulerAngles = new Vector3((0f - turn) * 10f, 270f, 0f);
				pivots[0].localRotation = pivotRotation;
				yield return null;
			}
			Quaternion tiltRotation = pivots[0].localRotation;
			tiltRotation.eulerAngles = new Vector3((0f - peakTurn) * 10f, 270f, 0f);
			pivots[0].localRotation = tiltRotation;
			yield return new WaitForSeconds(UnityEngine.Random.Range(0.5f, 2.5f));
			t = 0f;
			while (t < 1f)
			{
				turn = Mathf.Lerp(peakTurn, 0f, t);
				t += Time.deltaTime / 2f;
				Quaternion pivotRotation = pivots[0].localRotation;
				pivotRotation.eulerAngles = new Vector3((0f - turn) * 10f, 270f, 0f);
				pivots[0].localRotation = pivotRotation;
				yield return null;
			}
			Quaternion restRotation = pivots[0].localRotation;
			restRotation.eulerAngles = new Vector3(0f, 270f, 0f);
			pivots[0].localRotation = restRotation;
			ran++;
			// At bossLevel 0 the attack sound plays every fifth cycle, and at level 2 every third.
			if (ran >= 5 - bossLevel)
			{
				audio.PlayOneShot(bossAttack);
				ran = 0;
			}
		}
	}

	/// <summary>
	/// Rotating the parent moves the head and Pivot0. Pivots 1 onward are then set to their
	/// predecessor's world pose from before the rotation, so each segment lags one tick behind the
	/// one in front.
	/// </summary>
	public virtual void Simulate()
	{
		for (float i = aLength - 1f; i > -1f; i -= 1f)
		{
			rot[(int)i] = pivots[(int)i].rotation;
			pos[(int)i] = pivots[(int)i].position;
		}
		parent.transform.Rotate(new Vector3(0f, turn, 0f - speed));
		for (int j = 1; j < aLength; j++)
		{
			pivots[j].position = pos[j - 1];
			pivots[j].rotation = rot[j - 1];
		}
	}

	public virtual void Simulate2()
	{
		for (float i = aLength - 1f; i > -1f; i -= 1f)
		{
			rot[(int)i] = pivots[(int)i].rotation;
			pos[(int)i] = pivots[(int)i].position;
		}
		// While the parent is left of world x = 0 it moves 0.1 right and rolls by -speed per tick.
		// The head's local y eases 0.8% of the remaining gap per tick toward 3.5 (boss3) or 7.5
		// (boss4), but only while y is below 4.
		if (parent.position.x < 0f)
		{
			parent.transform.Translate(0.1f, 0f, 0f, Space.World);
			parent.transform.Rotate(new Vector3(0f - speed, 0f, 0f), Space.World);
			if (transform.localPosition.y < 4f)
			{
				if (whichBoss == boss.boss3)
				{
					float y = Mathf.Lerp(transform.localPosition.y, 3.5f, 0.008f);
					Vector3 localPos = transform.localPosition;
					localPos.y = y;
					transform.localPosition = localPos;
				}
				else if (whichBoss == boss.boss4)
				{
					float y = Mathf.Lerp(transform.localPosition.y, 7.5f, 0.008f);
					Vector3 localPos = transform.localPosition;
					localPos.y = y;
					transform.localPosition = localPos;
				}
			}
		}
		for (int j = 1; j < aLength; j++)
		{
			pivots[j].position = pos[j - 1];
			pivots[j].rotation = rot[j - 1];
		}
		// Once the parent reaches x >= 0 the intro ends and the standard orbit and tilting begin.
		if (!(parent.position.x < 0f))
		{
			isIntro = false;
			CancelInvoke("Simulate2");
			InvokeRepeating("Simulate", 0.01f, 0.04f);
			StartCoroutine(RandomRotate());
		}
	}

	/// <summary>
	/// Each call spends one armor point and flashes red. When armor runs out it resets to 4 and one
	/// segment is filled, so with bodyHits 4 a part dies after 16 hits in total across all parts.
	/// The bar index is bodyHits - HP: at full HP 4 it is segment 0, then 1, 2 and 3.
	/// </summary>
	public virtual IEnumerator GetHit(int whichPart)
	{
		if (armor > 0)
		{
			armor--;
			Globals.sfx.PlaySound(8);
			StartCoroutine(DamageBodyPart(whichPart));
		}
		if (armor <= 0)
		{
			armor = 4;
			if (bodyPartHP[whichPart] > 0)
			{
				switch (whichPart)
				{
				case 0:
					barSet1[bodyHits - bodyPartHP[whichPart]].color = barColor[0];
					break;
				case 1:
					barSet2[bodyHits - bodyPartHP[whichPart]].color = barColor[1];
					break;
				case 2:
					barSet3[bodyHits - bodyPartHP[whichPart]].color = barColor[2];
					break;
				case 3:
					barSet4[bodyHits - bodyPartHP[whichPart]].color = barColor[3];
					break;
				}
				bodyPartHP[whichPart] = bodyPartHP[whichPart] - 1;
				if (bodyPartHP[whichPart] <= 0)
				{
					bossLife--;
					audio.PlayOneShot(screech);
					// Trace: lives 4→3 raises the level to 1 and 4→3→2 raises it to 2. At 2→1 the
					// level does not rise and PauseBoss(2) runs again.
					if (bossLife > 0)
					{
						if (bossLife != 1)
						{
							StartCoroutine(Globals.sfx.Boss1Increase());
							bossLevel++;
						}
						StartCoroutine(PauseBoss(bossLevel));
						StartCoroutine(CameraFocus(whichPart));
						yield return new WaitForSeconds(1f);
					}
					else if (bossLife == 0)
					{
						KillBoss(whichPart);
					}
				}
			}
			else
			{
				// Sound 24 plays when a hit lands on a part that is already dead.
				Globals.sfx.PlaySound(24);
			}
		}
	}

	/// <summary>
	/// Skips armor, so each call removes one segment. Here the level rises at 3 and 1 lives left
	/// but not at 2, giving PauseBoss(1), PauseBoss(1), then PauseBoss(2).
	/// </summary>
	public virtual IEnumerator GetHitInstant(int whichPart)
	{
		if (bodyPartHP[whichPart] > 0)
		{
			// BlinkChecker reads HP before the decrement below, so it colours the segment that
			// this hit fills.
			StartCoroutine(BlinkChecker(whichPart));
			StartCoroutine(BlinkIcon(whichPart));
			bodyPartHP[whichPart] = bodyPartHP[whichPart] - 1;
			if (bodyPartHP[whichPart] <= 0)
			{
				bossLife--;
				audio.PlayOneShot(screech);
				if (bossLife > 0)
				{
					if (bossLife != 2)
					{
						StartCoroutine(Globals.sfx.Boss1Increase());
						bossLevel++;
					}
					StartCoroutine(PauseBoss(bossLevel));
					StartCoroutine(CameraFocus(whichPart));
					yield return new WaitForSeconds(1f);
				}
				else if (bossLife == 0)
				{
					KillBoss(whichPart);
				}
			}
		}
		else
		{
			Globals.sfx.PlaySound(24);
		}
	}

	public virtual IEnumerator BlinkIcon(int whichPart)
	{
		int i = 0;
		while (i < 3)
		{
			icons[whichPart].enabled = false;
			yield return new WaitForSeconds(0.1f);
			icons[whichPart].enabled = true;
			yield return new WaitForSeconds(0.1f);
			i++;
		}
	}

	public virtual IEnumerator BlinkChecker(int whichPart)
	{
		UISprite segment = null;
		switch (whichPart)
		{
		case 0:
			segment = barSet1[bodyHits - bodyPartHP[whichPart]];
			break;
		case 1:
			segment = barSet2[bodyHits - bodyPartHP[whichPart]];
			break;
		case 2:
			segment = barSet3[bodyHits - bodyPartHP[whichPart]];
			break;
		case 3:
			segment = barSet4[bodyHits - bodyPartHP[whichPart]];
			break;
		}
		segment.color = barColor[whichPart];
		int i = 0;
		while (i < 3)
		{
			segment.enabled = false;
			yield return new WaitForSeconds(0.1f);
			segment.enabled = true;
			yield return new WaitForSeconds(0.1f);
			i++;
		}
	}

	public virtual void KillBoss(int whichPart)
	{
		// Greys out and explodes the final part, then stops the orbit for good through stage 3.
		// During the boss3 fight the first boss to fall gets BossDieSmall and sets the shared
		// flag; a later one gets the full BossDie.
		bodyMesh[whichPart].material.color = new Color(0.2f, 0.2f, 0.2f);
		bodyPartExplosion.transform.position = bodyMesh[whichPart].transform.position;
		bodyPartExplosion.Play();
		Globals.mS.CameraShakeLong();
		bgs[whichPart].enabled = false;
		barSet[whichPart].SetActive(false);
		icons[whichPart].transform.localScale = new Vector3(1f, 1f, 1f);
		StartCoroutine(PauseBoss(3));
		if (Globals.boss3Active)
		{
			if (FinalBoss_PanelManager.instance.oneBossDown)
			{
				StartCoroutine(BossDie());
			}
			else
			{
				FinalBoss_PanelManager.instance.oneBossDown = true;
				StartCoroutine(BossDieSmall());
			}
		}
		else
		{
			StartCoroutine(BossDie());
		}
	}

	public virtual IEnumerator DamageBodyPart(int whichPart)
	{
		// Flashes the shared material red for 0.1 s; it stays red if the boss has died in the
		// meantime.
		if (bodyPartHP[whichPart] != 0)
		{
			bossMat.color = Color.red;
			yield return new WaitForSeconds(0.1f);
			if (bossLife != 0)
			{
				bossMat.color = Color.white;
			}
		}
	}

	public virtual bool IsVirusCorrect(int whichPart)
	{
		// True while the part still has HP left.
		return bodyPartHP[whichPart] != 0;
	}

	/// <summary>
	/// Pauses timer, music and gameplay. It swings the camera over 0.5 s from the world origin
	/// toward the part's hitpoint, waits 0.4 s, then greys, explodes and hides the part's bar.
	/// After 1.25 s it eases back over 1 s and resumes play.
	/// </summary>
	public virtual IEnumerator CameraFocus(int whichPart)
	{
		float tt = 0f;
		Vector3 bodyPos = hitpoints[whichPart].position;
		Globals.timer.TimerActive(false);
		Globals.sfx.PauseBossTrack();
		Globals.gameActive = false;
		Globals.mS.CameraShake();
		float perc = 0f;
		while (tt < 1f)
		{
			tt += Time.deltaTime * 2f;
			lookAtGizmo.transform.position = Vector3.Slerp(Vector3.zero, bodyPos, Mathf.SmoothStep(0f, 1f, tt));
			cam.transform.LookAt(lookAtGizmo, cam.transform.up);
			yield return null;
		}
		yield return new WaitForSeconds(0.4f);
		bodyMesh[whichPart].material.color = new Color(0.2f, 0.2f, 0.2f);
		bodyPartExplosion.transform.position = bodyPos;
		bodyPartExplosion.Play();
		Globals.mS.CameraShakeLong();
		audio.PlayOneShot(rockCrumble);
		audio.PlayOneShot(bossAttack);
		bgs[whichPart].enabled = false;
		barSet[whichPart].SetActive(false);
		icons[whichPart].transform.localScale = new Vector3(1f, 1f, 1f);
		yield return new WaitForSeconds(1.25f);
		tt = 0f;
		StartCoroutine(Globals.sfx.ResumeBossTrack());
		while (tt < 1f)
		{
			tt += Time.deltaTime;
			perc = tt / 1f;
			lookAtGizmo.transform.position = Vector3.Lerp(bodyPos, Vector3.zero, Mathf.SmoothStep(0f, 1f, perc));
			cam.transform.LookAt(lookAtGizmo, cam.transform.up);
			yield return null;
		}
		Globals.gameActive = true;
		Globals.timer.TimerActive(true);
	}

	/// <summary>
	/// Refills only parts whose bar set is still active, that is parts not yet destroyed, and
	/// blacks out their whole bar.
	/// </summary>
	public virtual void ResetBarHealth()
	{
		for (int i = 0; i < 4; i++)
		{
			if (barSet[i].activeSelf)
			{
				bodyPartHP[i] = bodyHits;
				ClearBarSet(i);
			}
		}
	}

	public virtual void ClearBarSet(int whichPart)
	{
		switch (whichPart)
		{
		case 0:
		{
			for (int i = 0; i < barSet1.Length; i++)
			{
				barSet1[i].color = Color.black;
			}
			break;
		}
		case 1:
		{
			for (int i = 0; i < barSet2.Length; i++)
			{
				barSet2[i].color = Color.black;
			}
			break;
		}
		case 2:
		{
			for (int i = 0; i < barSet3.Length; i++)
			{
				barSet3[i].color = Color.black;
			}
			break;
		}
		case 3:
		{
			for (int i = 0; i < barSet4.Length; i++)
			{
				barSet4[i].color = Color.black;
			}
			break;
		}
		}
	}

	/// <summary>
	/// Simulate stops for 2 s, then resumes faster: stage 1 at 0.03 s and stage 2 at 0.02 s. Stage
	/// 3, or any other value, leaves it stopped.
	/// </summary>
	public virtual IEnumerator PauseBoss(int stage)
	{
		CancelInvoke("Simulate");
		yield return new WaitForSeconds(2f);
		switch (stage)
		{
		case 1:
			InvokeRepeating("Simulate", 0.01f, 0.03f);
			break;
		case 2:
			InvokeRepeating("Simulate", 0.01f, 0.02f);
			break;
		case 3:
			break;
		}
	}

	/// <summary>
	/// The full death: the camera swings to hitpoint 0 over 1 s, rumble starts, ten rays spawn at
	/// random intervals, a white fade rises over 1 s, BlowUp runs, the fade drops, the camera pans
	/// back over 2 s, then the win panel shows and the component is disabled.
	/// </summary>
	public virtual IEnumerator BossDie()
	{
		actives = false;
		float tt = 0f;
		Vector3 bodyPos = hitpoints[0].position;
		Globals.gameActive = false;
		Globals.timer.StopTime();
		audio.PlayOneShot(bossAttack);
		Globals.sfx.StopSound();
		audio.PlayOneShot(winSound);
		while (tt < 1f)
		{
			tt += Time.deltaTime;
			lookAtGizmo.transform.position = Vector3.Slerp(Vector3.zero, bodyPos, Mathf.SmoothStep(0f, 1f, tt));
			cam.transform.LookAt(lookAtGizmo, cam.transform.up);
			yield return null;
		}
		StartCoroutine(Rumble());
		audio.PlayOneShot(bossDying);
		for (int i = 0; i < 10; i++)
		{
			// Ray origins are picked from every pivot of the tail. The ray array must hold at least
			// 10 entries.
			ray[i].transform.position = pivots[UnityEngine.Random.Range(0, pivots.Length)].transform.position;
			ray[i].transform.LookAt(cam.transform);
			int angle = UnityEngine.Random.Range(0, 360);
			Quaternion localRotation = ray[i].transform.localRotation;
			Vector3 eulerAngles = localRotation.eulerAngles;
			eulerAngles.z = angle;
			localRotation.eulerAngles = eulerAngles;
			ray[i].transform.localRotation = localRotation;
			ray[i].transform.localScale = Vector3.zero;
			ray[i].SetActive(true);
			StartCoroutine(RayGrowth(i));
			yield return new WaitForSeconds(UnityEngine.Random.Range(0.05f, 0.4f));
		}
		// The fade sprite is made transparent white before it is enabled so it starts invisible.
		whiteFade.color = Color.white;
		Color clearColor = whiteFade.color;
		clearColor.a = 0f;
		whiteFade.color = clearColor;
		whiteFade.enabled = true;
		whiteFade.gameObject.SetActive(true);
		nucleusCode.animation.Play("NucleusEnding");
		// Indices 4 and 5 are the two meshes beyond the four parts; BlowUp also detaches them.
		bodyMesh[4].material.color = new Color(0.2f, 0.2f, 0.2f);
		bodyMesh[5].material.color = new Color(0.2f, 0.2f, 0.2f);
		float a = 0f;
		while (a < 1f)
		{
			a += Time.deltaTime;
			Color fadeColor = whiteFade.color;
			fadeColor.a = Mathf.Lerp(0f, 1f, a);
			whiteFade.color = fadeColor;
			yield return null;
		}
		Color fullColor = whiteFade.color;
		fullColor.a = 1f;
		whiteFade.color = fullColor;
		for (int i = 0; i < ray.Length; i++)
		{
			ray[i].SetActive(false);
		}
		yield return new WaitForSeconds(0.1f);
		// Clearing this ends the Rumble loop, leaving the camera where the last shake put it.
		rumbling = false;
		StartCoroutine(BlowUp());
		yield return null;
		a = 0f;
		while (a < 1f)
		{
			Color fadeColor = whiteFade.color;
			fadeColor.a = Mathf.Lerp(1f, 0f, a);
			whiteFade.color = fadeColor;
			a += Time.deltaTime;
			yield return null;
		}
		whiteFade.gameObject.SetActive(false);
		yield return new WaitForSeconds(0.3f);
		tt = 0f;
		while (tt < 1f)
		{
			tt += Time.deltaTime * 0.5f;
			lookAtGizmo.transform.position = Vector3.Slerp(bodyPos, Vector3.zero, Mathf.SmoothStep(0f, 1f, tt));
			cam.transform.LookAt(lookAtGizmo, cam.transform.up);
			yield return null;
		}
		StartCoroutine(Globals.timer.ActivateWinPanel(4));
		Globals.sfx.StopSound();
		yield return null;
		enabled = false;
	}

	/// <summary>
	/// The shorter death used for the first boss to fall in the boss3 fight; it keeps the game and
	/// timer running.
	/// </summary>
	public virtual IEnumerator BossDieSmall()
	{
		actives = false;
		float tt = 0f;
		Vector3 bodyPos = hitpoints[0].position;
		audio.PlayOneShot(bossAttack);
		while (tt < 1f)
		{
			tt += Time.deltaTime;
			lookAtGizmo.transform.position = Vector3.Slerp(Vector3.zero, bodyPos, Mathf.SmoothStep(0f, 1f, tt));
			cam.transform.LookAt(lookAtGizmo, cam.transform.up);
			yield return null;
		}
		yield return new WaitForSeconds(0.2f);
		StartCoroutine(BlowUp());
		yield return new WaitForSeconds(1f);
		tt = 0f;
		while (tt < 1f)
		{
			tt += Time.deltaTime * 0.5f;
			lookAtGizmo.transform.position = Vector3.Slerp(bodyPos, Vector3.zero, Mathf.SmoothStep(0f, 1f, tt));
			cam.transform.LookAt(lookAtGizmo, cam.transform.up);
			yield return null;
		}
		enabled = false;
	}

	/// <summary>
	/// Adds a gravity-free Rigidbody with random impulse and torque to the parent of each of the
	/// first six meshes, 0.1 s apart, with explosions on meshes 0, 2 and 4.
	/// </summary>
	public virtual IEnumerator BlowUp()
	{
		float strength = 1.5f;
		Globals.mS.CameraShake();
		int i = 0;
		while (i < 6)
		{
			bodyMesh[i].transform.parent.gameObject.AddComponent(typeof(Rigidbody));
			bodyMesh[i].transform.parent.rigidbody.useGravity = false;
			bodyMesh[i].transform.parent.rigidbody.AddForce(new Vector3(UnityEngine.Random.Range(-1, 1) * strength, UnityEngine.Random.Range(-1, 1) * strength, UnityEngine.Random.Range(-1, 1) * strength), ForceMode.Impulse);
			bodyMesh[i].transform.parent.rigidbody.AddTorque(new Vector3(UnityEngine.Random.Range(-1, 1) * strength, UnityEngine.Random.Range(-1, 1) * strength, UnityEngine.Random.Range(-1, 1) * strength), ForceMode.Impulse);
			audio.PlayOneShot(rockCrumble);
			if (i == 0 || i == 2 || i == 4)
			{
				bodyPartExplosion.transform.position = bodyMesh[i].transform.parent.transform.position;
				Globals.mS.CameraShake();
				bodyPartExplosion.Play();
			}
			yield return new WaitForSeconds(0.1f);
			i++;
		}
		Globals.mS.CameraShakeLong();
	}

	public virtual IEnumerator RayGrowth(int whichRay)
	{
		// The integer overload gives 2 to 5 for x and 2 to 4 for y.
		float ranX = UnityEngine.Random.Range(2, 6);
		float ranY = UnityEngine.Random.Range(2, 5);
		float perc = 0f;
		while (perc < 1f)
		{
			ray[whichRay].transform.localScale = Vector3.Lerp(Vector3.zero, new Vector3(ranX, ranY, 1f), Mathf.SmoothStep(0f, 1f, perc));
			perc += Time.deltaTime;
			yield return null;
		}
	}

	/// <summary>
	/// Shakes the camera around the pose it had when the rumble started; intensity grows 0.0001 per
	/// frame up to about 0.1, reached after roughly 1000 frames.
	/// </summary>
	public virtual IEnumerator Rumble()
	{
		rumbling = true;
		float shake_intensity = 0f;
		Vector3 originPosition = cam.transform.position;
		Quaternion originRotation = cam.transform.rotation;
		while (rumbling)
		{
			cam.transform.position = originPosition + UnityEngine.Random.insideUnitSphere * shake_intensity;
			cam.transform.rotation = new Quaternion(originRotation.x + UnityEngine.Random.Range(0f - shake_intensity, shake_intensity) * 0.2f, originRotation.y + UnityEngine.Random.Range(0f - shake_intensity, shake_intensity) * 0.2f, originRotation.z + UnityEngine.Random.Range(0f - shake_intensity, shake_intensity) * 0.2f, originRotation.w + UnityEngine.Random.Range(0f - shake_intensity, shake_intensity) * 0.2f);
			if (shake_intensity < 0.1f)
			{
				shake_intensity += 0.0001f;
			}
			yield return null;
		}
	}
}
