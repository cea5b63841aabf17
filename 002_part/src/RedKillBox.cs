/*
 * Tells each collider tagged RedVirus that enters this trigger to run its Select method.
 */
using UnityEngine;

[System.Serializable]
public class RedKillBox : MonoBehaviour
{
	public virtual void OnTriggerEnter(Collider hitObjs)
	{
		if(hitObjs.CompareTag("RedVirus"))
			hitObjs.gameObject.SendMessage("Select");
	}

	public virtual void Main()
	{

	}
}
