/*
 * Fills every object tagged SpawnPos with a creep prefab, then keeps refilling free positions
 * while spawning is active. Start runs two coroutines side by side: one turns the inspector flags
 * into the whichVirusToSpawn index list and sets phase to its length, and the other gathers the
 * positions, numbers their auras and then runs the initial fill, which hands off to the respawn
 * loop once the game is active. The static activePositions array and usedSlot counter record which
 * positions are occupied. This class only marks positions as used and never clears them. Tutorial
 * settings override which prefab is picked.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class SpawnerFullNucleus_v2 : MonoBehaviour
{
	public bool weedRepeat;
	public bool dontPseudoRandom;
	public tutorial runTutorial;
	public int tutorialForce;
	public bool tutorialInverto;
	public GameObject[] virusType;
	[Header("-----WHICH VIRUS TO SPAWN?!-----")]
	[Tooltip("0. lanternBlue\n1. lanternGreen\n2. warts\n3. lanternYellow\n4. red\n5. green\n6. blue\n7. pink\n8. orange\n9. bomb\n10. fury\n11. orb\n12. repairBot")]
	public bool lanternBlue;
	public bool lanternGreen;
	public bool warts;
	public bool lanternYellow;
	public bool red;
	public bool green;
	public bool blue;
	public bool pink;
	public bool orange;
	public bool bomb;
	public bool fury;
	[Header("----POWERUPS-----")]
	public bool orb;
	public bool repairBot;
	public bool inverto;
	private int orbCount;
	/// <summary>
	/// Holds virusType indices for the enabled types, in the order VirusArraySetup writes them, so
	/// warts is always at index 0 when enabled.
	/// </summary>
	private int[] whichVirusToSpawn;
	private int creepCount;
	private int oldCreepCount;
	private int randInt;
	private int bombInt;
	private int slotTries;
	private GameObject[] SpawnPosTag;
	[NonSerialized]
	public static bool[] activePositions;
	private int totalSlots;
	[NonSerialized]
	public static int usedSlot;
	private int posNumber;
	private bool slotLock;
	private GameObject pos;
	private GameObject creepPos;
	private GameObject newBlueAura;
	private GameObject newCreepy;
	private int phase;
	public int lowPhase;
	private int randSelect;
	private bool tempBool;
	private float waitTime;
	private int rainbowChance;
	[Header("-----TUTORIAL STUFF-----")]
	public int[] tutorialSpots;
	public int[] greenTutorialSpots;
	public int[] bombTutorialSpots;
	public int[] redTutorialSpots;
	public int[] repairBotTutorialSpots;
	public int[] blueTutorialSpots;
	public List<GameObject> bombPositions;
	private bool initialSpawn;
	private bool broken;
	public int failCount;
	public int failChance;
	private bool rainbowAura;
	private float lastOrbTime;

	/// <summary>
	/// These defaults apply before Unity loads serialized values, so inspector settings for public
	/// fields replace them; failChance starts at 1, which makes the first pseudo-random roll
	/// certain.
	/// </summary>
	public SpawnerFullNucleus_v2()
	{
		phase = 1;
		waitTime = 0.05f;
		bombPositions = new List<GameObject>();
		failChance = 1;
	}

	public virtual GameObject GetVirus(int num)
	{
		return virusType[num];
	}

	public virtual int[] whichVirusToSpawnYo
	{
		get
		{
			return whichVirusToSpawn;
		}
	}

	public virtual void Start()
	{
		// usedSlot is static, so it is reset here to keep a count left over from an earlier
		// instance from blocking respawns.
		lastOrbTime = failCount = tutorialForce = orbCount = usedSlot = 0;
		tempBool = true;
		slotLock = true;
		broken = false;
		initialSpawn = true;
		tutorialInverto = false;
		StartCoroutine(VirusArraySetup());
		StartCoroutine(InitialiseAura());
	}

	public virtual IEnumerator InitialiseAura()
	{
		SpawnPosTag = GameObject.FindGameObjectsWithTag("SpawnPos");
		activePositions = new bool[SpawnPosTag.Length];
		for (int i = 0; i < SpawnPosTag.Length; i++)
		{
			pos = SpawnPosTag[i];
			// Waits one frame per position before giving its aura the id i, which is also its
			// index into activePositions.
			yield return null;
			pos.GetComponent<NucleusAura_v2>().myArrayId = i;
		}
		totalSlots = SpawnPosTag.Length;
		StartCoroutine(InitialSpawn());
	}

	/// <summary>
	/// Counts the enabled types first, sizes the array, then fills it in a fixed order; phase
	/// becomes the count and later serves as the exclusive upper bound for Random.Range. For
	/// example, warts and red enabled gives {0, 4} and phase 2.
	/// </summary>
	public virtual IEnumerator VirusArraySetup()
	{
		int count = 0;
		if (warts)
		{
			count++;
		}
		if (lanternBlue)
		{
			count++;
		}
		if (lanternGreen)
		{
			count++;
		}
		if (lanternYellow)
		{
			count++;
		}
		if (red)
		{
			count++;
		}
		if (green)
		{
			count++;
		}
		if (blue)
		{
			count++;
		}
		if (pink)
		{
			count++;
		}
		if (orange)
		{
			count++;
		}
		if (bomb)
		{
			count++;
		}
		if (fury)
		{
			count++;
		}
		if (repairBot)
		{
			count++;
			StartCoroutine(ActivateRepairBot());
		}
		phase = count;
		whichVirusToSpawn = new int[count];
		yield return null;
		int counta = 0;
		if (warts)
		{
			whichVirusToSpawn[counta] = 0;
			counta++;
		}
		if (lanternBlue)
		{
			whichVirusToSpawn[counta] = 1;
			counta++;
		}
		if (lanternGreen)
		{
			whichVirusToSpawn[counta] = 2;
			counta++;
		}
		if (lanternYellow)
		{
			whichVirusToSpawn[counta] = 3;
			counta++;
		}
		if (red)
		{
			whichVirusToSpawn[counta] = 4;
			counta++;
		}
		if (green)
		{
			whichVirusToSpawn[counta] = 5;
			counta++;
		}
		if (blue)
		{
			whichVirusToSpawn[counta] = 6;
			counta++;
		}
		if (pink)
		{
			whichVirusToSpawn[counta] = 7;
			counta++;
		}
		if (orange)
		{
			whichVirusToSpawn[counta] = 8;
			counta++;
		}
		if (bomb)
		{
			whichVirusToSpawn[counta] = 9;
			counta++;
		}
		if (fury)
		{
			whichVirusToSpawn[counta] = 10;
			counta++;
		}
		if (repairBot)
		{
			whichVirusToSpawn[counta] = 12;
			counta++;
		}
		// Runs only after the array is filled, one frame after Start.
		TutorialCheck();
		Globals.mS.SetVirusArray();
	}

	public virtual IEnumerator ActivateRepairBot()
	{
		yield return new WaitForSeconds(1);
		Globals.mS.InitRepairBot();
	}

	/// <summary>
	/// Resets the orb count and stamps the time, so Respawn waits at least 20 seconds before
	/// rolling for the next orb.
	/// </summary>
	public virtual void OrbCountMinus()
	{
		orbCount = 0;
		lastOrbTime = Time.time;
		print("Just finished an orb, and the time is now : " + lastOrbTime);
	}

	/// <summary>
	/// Maps the tutorial to a virusType index; bioclaw and red both give 4, and inverto sets a flag
	/// instead of an index.
	/// </summary>
	public virtual void TutorialCheck()
	{
		if (runTutorial == tutorial.bioclaw)
		{
			tutorialForce = 4;
		}
		else if (runTutorial == tutorial.lantern)
		{
			tutorialForce = 3;
		}
		else if (runTutorial == tutorial.red)
		{
			tutorialForce = 4;
		}
		else if (runTutorial == tutorial.green)
		{
			tutorialForce = 5;
		}
		else if (runTutorial == tutorial.blue)
		{
			tutorialForce = 6;
		}
		else if (runTutorial == tutorial.orange)
		{
			tutorialForce = 8;
		}
		else if (runTutorial == tutorial.bomb)
		{
			tutorialForce = 9;
		}
		else if (runTutorial == tutorial.pink)
		{
			tutorialForce = 7;
		}
		else if (runTutorial == tutorial.fury)
		{
			tutorialForce = 10;
		}
		else if (runTutorial == tutorial.inverto)
		{
			tutorialInverto = true;
		}
	}

	public virtual IEnumerator InitialSpawn()
	{
		if (inverto)
		{
			SpawnInverto();
			yield return new WaitForSeconds(0.1f);
		}
		// SpawnInverto has already taken the last position, so the loop stops one short.
		int slots = inverto ? totalSlots - 1 : totalSlots;
		for (int i = 0; i < slots; i++)
		{
			creepPos = SpawnPosTag[i];
			lowPhase = 0;
			// Starting the range at 1 skips index 0, where warts sits, so the first fill never
			// places warts. With warts, red and green enabled the array is {0, 4, 5}, phase 3, and
			// Range(1, 3) returns 1 or 2, giving red or green.
			int gotWarts = warts ? 1 : 0;
			if (runTutorial == tutorial.weed)
			{
				randSelect = whichVirusToSpawn[0];
			}
			else if (runTutorial == tutorial.injection)
			{
				randSelect = 0;
			}
			else if (runTutorial == tutorial.biotics)
			{
				// phase - 1 leaves out the last enabled type.
				randSelect = whichVirusToSpawn[UnityEngine.Random.Range(gotWarts, phase - 1)];
			}
			else if (runTutorial == tutorial.repair)
			{
				randSelect = 12;
			}
			else
			{
				randSelect = whichVirusToSpawn[UnityEngine.Random.Range(gotWarts, phase)];
			}
			newCreepy = (GameObject)UnityEngine.Object.Instantiate(virusType[randSelect], creepPos.transform.position, creepPos.transform.rotation);
			newCreepy.transform.parent = creepPos.transform;
			activePositions[i] = true;
			creepPos.SendMessage("HasCreep");
			usedSlot++;
			yield return new WaitForSeconds(waitTime);
		}
		initialSpawn = false;
		StartCoroutine(RespawnSpawnCheck());
	}

	public virtual IEnumerator RespawnSpawnCheck()
	{
		while (!Globals.gameActive)
		{
			yield return new WaitForSeconds(0.2f);
		}
		StartCoroutine(Respawn());
	}

	/// <summary>
	/// Each pass, if some position is free, it finds the lowest free index, picks a type,
	/// instantiates it and marks the position used, then waits waitTime before the next pass.
	/// </summary>
	public virtual IEnumerator Respawn()
	{
		while (Globals.spawnActive)
		{
			if (usedSlot < totalSlots)
			{
				while (slotLock)
				{
					// The increment clause sets slotLock back to true on every step, so it is
					// false only after a break on a free entry; if none is free, the outer loop
					// waits 0.2 seconds and scans again.
					for (int j = 0; j < activePositions.Length; slotLock = true, j++)
					{
						if (!activePositions[j])
						{
							posNumber = j;
							slotLock = false;
							break;
						}
					}
					if (slotLock)
					{
						yield return new WaitForSeconds(0.2f);
					}
				}
				slotTries = 0;
				if (!activePositions[posNumber])
				{
					creepPos = SpawnPosTag[posNumber];
					// An orb roll needs orbs enabled, no rainbow pending, orbCount 0 and 20
					// seconds since the last orb; Range(0, 100) gives 0 to 99, so values under 3
					// succeed 3 times in 100.
					if (!rainbowAura && orb && orbCount == 0 && Time.time - lastOrbTime >= 20)
					{
						rainbowChance = UnityEngine.Random.Range(0, 100);
						if (rainbowChance < 3)
						{
							print("ORB SUCCESS!! cuz chance was " + rainbowChance);
							orbCount++;
							rainbowAura = true;
						}
					}
					randSelect = whichVirusToSpawn[UnityEngine.Random.Range(lowPhase, phase)];
					// A warts pick gets one reroll half the time, which lowers how often warts
					// appears.
					if (randSelect == 0 && warts && UnityEngine.Random.Range(0, 2) == 1)
					{
						randSelect = whichVirusToSpawn[UnityEngine.Random.Range(lowPhase, phase)];
					}
					if (!dontPseudoRandom)
					{
						// While failCount is positive, the spawn is replaced by the current icon
						// with chance 1 in failChance, and failChance then grows: certain at 1,
						// then 1 in 2, then 1 in 3. It goes back to 1 once failCount is 0.
						if (failCount > 0)
						{
							if (UnityEngine.Random.Range(0, failChance) == 0)
							{
								randSelect = Globals.mS.GetCurrentIcon();
								failChance++;
							}
						}
						else if (failCount == 0)
						{
							failChance = 1;
						}
					}
					// Tutorial overrides come last, so they win over the pseudo-random pick.
					if (runTutorial == tutorial.biotics)
					{
						randSelect = whichVirusToSpawn[UnityEngine.Random.Range(0, phase - 1)];
					}
					if (runTutorial == tutorial.repair)
					{
						randSelect = 12;
					}
					newCreepy = (GameObject)UnityEngine.Object.Instantiate(virusType[randSelect], creepPos.transform.position, creepPos.transform.rotation);
					newCreepy.transform.parent = creepPos.transform;
					// Warts (0) and repair bot (12) never get the rainbow, so it stays pending for
					// a later spawn; the call waits one frame after instantiation before sending
					// RainbowMe.
					if (rainbowAura && randSelect != 0 && randSelect != 12)
					{
						yield return null;
						newCreepy.SendMessage("RainbowMe");
						rainbowAura = false;
					}
					// When broken is set, the position is left unmarked and only the flag is
					// cleared; otherwise slotLock is re-armed for the next search.
					if (!broken)
					{
						activePositions[posNumber] = true;
						creepPos.SendMessage("HasCreep");
						usedSlot++;
						slotLock = true;
					}
					else
					{
						broken = false;
					}
				}
			}
			yield return new WaitForSeconds(waitTime);
		}
	}

	/// <summary>
	/// Hides the first child of each position and plays a sound for every position, empty ones
	/// included; activePositions and usedSlot are left unchanged.
	/// </summary>
	public virtual void KillAllVirus()
	{
		StartCoroutine(Globals.mS.FlashWhite());
		Globals.mS.CameraShake();
		Fireworks2();
		for (int i = 0; i < SpawnPosTag.Length; i++)
		{
			Transform pos = SpawnPosTag[i].transform;
			Globals.sfx.PlaySound(4);
			if (pos.childCount > 0)
			{
				pos.GetChild(0).gameObject.SetActive(false);
			}
		}
	}

	public virtual IEnumerator Fireworks()
	{
		for (int i = 0; i < 20; i++)
		{
			// The integer overload of Range excludes its maximum, so each axis lands on -3 to 2.
			Vector3 pos = new Vector3(UnityEngine.Random.Range(-3, 3), UnityEngine.Random.Range(-3, 3), UnityEngine.Random.Range(-3, 3));
			Globals.sfx.PlayDynamicSound(58, UnityEngine.Random.Range(0.9f, 1.2f));
			Globals.fX.Fireworks(pos);
			yield return new WaitForSeconds(UnityEngine.Random.Range(0.1f, 0.4f));
		}
	}

	public virtual void Fireworks2()
	{
		Globals.fX.Fireworks2();
	}

	/// <summary>
	/// Moves the existing child named Inverto onto the last position and parents it there rather
	/// than creating a new object; it needs SpawnPosTag, totalSlots and activePositions to be set
	/// first.
	/// </summary>
	public virtual void SpawnInverto()
	{
		Transform inverto = transform.FindChild("Inverto");
		creepPos = SpawnPosTag[totalSlots - 1];
		inverto.position = creepPos.transform.position;
		inverto.rotation = creepPos.transform.rotation;
		inverto.parent = creepPos.transform;
		inverto.GetComponent<CreepInverto>().Initialise();
		activePositions[totalSlots - 1] = true;
		creepPos.SendMessage("HasCreep");
		usedSlot++;
	}

	public virtual void Main()
	{
	}
}
