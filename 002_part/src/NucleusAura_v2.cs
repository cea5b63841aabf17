/*
 * Marks one spawn position as holding a creep and, when asked, frees that position in the
 * spawner's shared static tables after a short delay.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class NucleusAura_v2 : MonoBehaviour
{
	// THIS BELONGS TO A CHILD OF THE CELL 
	public int myArrayId;
	private bool hasCreep = true;
	private bool imDead = false;
	private SpawnerFullNucleus_v2 nucleus;

	private float waitTime = 0.5f;
	public IEnumerator  Start()
	{
		yield return null;
		nucleus = Globals.spawner;
	}

	public  void  HasCreep()
	{
		hasCreep = true;
	}

	public  bool  GetCreep ()
	{
		return hasCreep;
	}

	public  void  SpawnCreep2()
	{
		StartCoroutine(SpawnCreepy2());
	}
	
	public IEnumerator SpawnCreepy2 ()
	{
		// The shared slot count drops only when a creep was still present and the count is
		// positive, so a second call cannot lower it again.
		if(hasCreep && SpawnerFullNucleus_v2.usedSlot > 0)
				SpawnerFullNucleus_v2.usedSlot--;
		
		hasCreep = false;
		yield return new WaitForSeconds(0.4f);
		SpawnerFullNucleus_v2.activePositions[myArrayId] = false;
	}

	public void Main (){}
}
