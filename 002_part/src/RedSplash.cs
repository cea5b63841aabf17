/*
 * Spawns a comboSphere under the same parent, then grows from zero to 5.7 scale and destroys
 * itself.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class RedSplash : MonoBehaviour
{
	float t;
	Vector3 startScale, endScale;

	public GameObject comboSphere;

	public RedSplash()
	{
		startScale = new Vector3 (0, 0, 0);
		endScale = new Vector3 (5.7f, 5.7f, 5.7f);
	}

	public virtual void Start()
	{
		StartCoroutine(Growth());
	}

	public virtual IEnumerator Growth()
	{
		GameObject newCombo = (GameObject)Instantiate (comboSphere, transform.position, transform.rotation);
		newCombo.transform.parent = transform.parent;

		while(t < 1)
		{
			// t rises 6 per second, so growth takes about a sixth of a second; Lerp clamps any
			// overshoot past 1 to 5.7.
			t += Time.deltaTime * 6;
			transform.localScale = Vector3.Lerp(startScale, endScale, t);
			yield return null;
		}
		
		Destroy(this.gameObject);
	}

	public virtual void Main()
	{

	}
}
