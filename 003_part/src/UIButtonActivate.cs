using UnityEngine;

/// <summary>
/// Custom script that will activate/deactivate the specified game object when the button gets clicked.
/// </summary>

[AddComponentMenu("NGUI/Interaction/Button Activate")]
public class UIButtonActivate : MonoBehaviour
{
	/// <summary>
	/// Target game object to activate.
	/// </summary>

	public GameObject target;

	/// <summary>
	/// Whether to activate or to deactivate.
	/// </summary>

	public bool state = true;

	/// <summary>
	/// Activate the specified game object.
	/// </summary>

	void OnClick ()
	{
		// With no target assigned the click is ignored; with state false the click hides the
		// target, and repeat clicks change nothing.
		if (target != null)
			NGUITools.SetActive(target, state);
	}
}
