using UnityEngine;
using System.Collections;

public class MonitorManager : MonoBehaviour {

	/// <summary>
	/// Blacks and whites are paired by index; whites must be at least as long as blacks.
	/// </summary>
	public GameObject[] blacks;
	public GameObject[] whites;

	void InitBlacks()
	{

	}

	void InitWhites()
	{
		StartCoroutine("_InitWhites");
	}

	/// <summary>
	/// Turns one monitor from black to white every 0.3 s.
	/// </summary>
	IEnumerator _InitWhites()
	{
		int num = blacks.Length;

		for (int a = 0; a < num; a++)		{

			blacks[a].SetActive(false);
			whites[a].SetActive(true);
			yield return new WaitForSeconds(0.3f);
		}

	}
}
