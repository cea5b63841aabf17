/*
 * Unity component that forwards a parameterless call to the assigned TimerSystem's IntroText.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
public class CodeDelegate : MonoBehaviour
{
	/// <summary>
	/// Must be assigned before RylusIntroText runs, or the call throws.
	/// </summary>
	public TimerSystem timer;

	public void RylusIntroText()
	{
		timer.IntroText ();
		}
}
