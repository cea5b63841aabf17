using UnityEngine;
using System.Collections;

/// <summary>
/// The blue combo sphere: the blue twin of RedKillBox. It sits on the flagship blue, and the blues
/// it touches join the group.
/// </summary>
[System.Serializable]
public class BlueKillBox : MonoBehaviour
{
	bool rotating;

	public virtual void OnTriggerEnter(Collider hitObjs)
	{
		if(hitObjs.CompareTag("BlueVirus"))
			hitObjs.gameObject.SendMessage("Select");
	}

	public virtual IEnumerator RotatePlz()
	{
		rotating = true;
		while (rotating)
		{
			transform.Rotate(0, 90 * Time.deltaTime, 0);
			yield return null;
		}
	}

	public virtual void StopRotatePlz()
	{
		rotating = false;
	}
}
