/*
 * Swaps each blacks entry for the whites entry at the same index, one pair every 0.3 s, in a
 * coroutine started by InitWhites; whites must be at least as long as blacks.
 */
using UnityEngine;
using System.Collections;

public class MonitorManager : MonoBehaviour {

	public GameObject[] blacks;
	public GameObject[] whites;

	void InitBlacks()
	{

	}

	void InitWhites()
	{
		StartCoroutine("_InitWhites");
	}

	IEnumerator _InitWhites()
	{
		for (int i = 0; i < blacks.Length; i++)		{

			blacks[i].SetActive(false);
			whites[i].SetActive(true);
			yield return new WaitForSeconds(0.3f);
		}

	}
}
