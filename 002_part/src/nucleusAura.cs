/*
 * Tracks a spawn point's health from 3 down to 1, shown by swapping the aura between blue, yellow
 * and red materials and moving it between layers 7 and 15. MinusHp, Replenish and GotBombed change
 * health and start HealthCheck or SpawnCreep. SpawnCreep releases a shared slot and later frees
 * the position. SurfaceShot sends a repair bot at health 1 or clears the cell at health 3.
 * Identify must run first, because HealthCheck uses the aura renderer.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class NucleusAura : MonoBehaviour
{
	// THIS BELONGS TO A CHILD OF THE CELL 
	public Unlocks unlock;
	public SpawnerFullNucleus_v2 nucleus;
	public int health = 3;
	public bool virgin = true; // first time "using"
	public Material AuraRed;
	public Material AuraBlue;
	public Material AuraYellow;
	public bool hasCreep = true;
	public GameObject purpPrefab;
	public GameObject redPrefab;
	public GameObject greenPrefab;
	public GameObject lanternPrefab;
	public GameObject repairBot;
	public GameObject purpPrefabInactive;
	public GameObject redPrefabInactive;
	public GameObject greenPrefabInactive;
	public GameObject MasterObj;
	private GameObject myAura;
	private GameObject nomaCreep;
	private bool underRepair = false;
	private bool healable = false;
	private bool healBotted = false;
	private bool cellCleared = false;
	private bool gotBombed = false;
	private bool imDead = false;
	private Renderer auraRender;
	private GameObject newCreep = null;
	private Transform newCreepXform;
	public int myArrayId;
	private float waitTime = 0.5f;
	public IEnumerator  Identify()
	{
		myAura = this.transform.FindChild("AuraBlue(Clone)").gameObject;
		yield return null;
		auraRender = myAura.renderer;
	}

	public IEnumerator  HealthCheck()
	{
		switch(health)
		{
			case 1:
				auraRender.material = AuraRed;
				// At health 1 the aura moves to layer 15 after 0.2 seconds, and only while the
				// point has no creep and is not dead. Otherwise it stays on layer 7.
				if (!hasCreep && !imDead) // it's waiting for a new’un....
				{
					
					yield return new WaitForSeconds(0.2f);
					myAura.gameObject.layer = 15;
				}
				else
				{
					myAura.layer = 7;
				}
				break;
			
			case 2:
				auraRender.material = AuraYellow;
				myAura.layer = 7;
				break;
			
			case 3:
				auraRender.material = AuraBlue;
				myAura.layer = 7;
				break;
		}
	}
	
	public  void  MinusHp()
	{
		// Health never drops below 1 here.
		if (health > 1)
		{
			health--;
			StartCoroutine(HealthCheck());
		}
	}
	
	public  void  Replenish()
	{
		// At health 2 a replenish frees the point through SpawnCreep instead of raising health.
		// healBotted makes that SpawnCreep skip the anti-heal step.
		if (health == 2)
		{
			StartCoroutine(SpawnCreep()); // no incrementing the counter...
			underRepair = false;
			healBotted = true;
		}
		else
		{
			health++;
			StartCoroutine(HealthCheck());
		}
	}
	
	public  void  GotBombed()
	{
		if (!gotBombed)
		{
			print("GAT BAMBED");
			gotBombed = true;
			health = 1;
			StartCoroutine(SpawnCreep());
		}
	}
	
	public IEnumerator  SpawnCreep()
	{
		hasCreep = false;
		SpawnerFullNucleus_v2.usedSlot--;
		StartCoroutine(HealthCheck());
		// Example: from health 3 without healBotted, health falls to 2, the wait becomes 4
		// seconds, and health returns to 3 before the position is freed. At health 1 there is no
		// wait, and the position stays taken.
		if (health != 1 && !hasCreep)
		{
			if ((health == 3) && (!healBotted))
			{
				myAura.animation.Play("AuraAntiHealZ");
				healable = true;
				waitTime = 4.0f;
				health = 2;
				StartCoroutine(HealthCheck()); //extra one
			}
			healBotted = false;
			yield return new WaitForSeconds(waitTime);
			if (gotBombed)
			{
				gotBombed = false;
			}
			if (health == 2)
			{
				health++;
			}
			SpawnerFullNucleus_v2.activePositions[myArrayId] = false;
			
		}
		StartCoroutine(HealthCheck());
	}
	
	public  void  SurfaceShot()
	{
		if ((!underRepair) && (!hasCreep) && (health == 1))
		{
			Globals.sfx.PlaySound(6); //REPAIRBOT SOUND
			underRepair = true;
			GameObject bot = (GameObject) Instantiate(repairBot, transform.position, transform.rotation);
			bot.transform.parent = transform;
			bot.transform.Translate(0, 0.06f, 0);
		}
		else if ((!underRepair) && (!hasCreep) && (health == 3) && (healable))
		{
			healable = false;
			MASTERSCRIPT.deathCreep = transform.position;
			Globals.mS.SendMessage("clearSurface");
			imDead = true;
			Destroy(myAura.gameObject);
			cellCleared = true;
			MasterObj.SendMessage("UpdateRemaining");
		}
	}

	public void Main (){}
}
