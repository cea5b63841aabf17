/*
 * Runs the nucleus's ending effects. Start publishes this GameObject through a static field, and
 * the J key plays the ending animation. MassiveBoom calls the spawner's KillAllVirus, starts the
 * endless SpinRay spin and, outside boss fights, asks the timer to show the win panel.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class NucleusCode : MonoBehaviour
{
	public GameObject sunBurst;
	private float sunAlpha;
	private Color tempColor = Color.white;
	[NonSerialized]
	public static GameObject nucleus;

	public virtual void  Start ()
	{
		nucleus = gameObject;
	}

	public virtual void  Update ()
	{
		if(Input.GetKeyDown(KeyCode.J))
			animation.Play("NucleusEnding");
	}

	public virtual void  ResumeAnim ()
	{
		animation.CrossFade("NucleusMovement");
	}

	public virtual void  HideTheHUD ()
	{
		Globals.mS.HideHud();
		if(!Globals.bossFight)
			Globals.sfx.PlayEnding();
		
		Globals.sfx.PlayDynamicSound(56,1.1f);
		Globals.mS.DeselectAllVirus();
	}
	
	public virtual IEnumerator  MassiveBoom (){
		Globals.spawner.KillAllVirus();
		sunBurst.SetActive(true);
		StartCoroutine(SpinRay());
		Globals.sfx.PlayDynamicSound(57,1.1f);
		yield return new WaitForSeconds(0.5f);
		if(!Globals.bossFight)
			Globals.timer.StartCoroutine("ActivateWinPanel",2);
	}

	public virtual IEnumerator SpinRay (){	
		float scale = 0.5f;
		sunBurst.SetActive(true);
		tempColor.a = 0.3f;
		sunBurst.renderer.material.SetColor("_TintColor", tempColor);
		
		// Scale grows by 2 per second from 0.5, so it reaches 2.5 after about one second. The
		// burst then keeps spinning at 12 degrees per second until the coroutine stops.
		while(scale < 2.5f)
		{
			sunBurst.transform.localScale = new Vector3(scale, scale, scale);
			scale += (Time.deltaTime*2f);
			sunBurst.transform.Rotate(new Vector3(0, -12*Time.deltaTime, 0));
			yield return null;
		}
		
		while(true)
		{
			sunBurst.transform.Rotate(new Vector3(0, -12*Time.deltaTime, 0));
			yield return null;
		}
	}

	public virtual IEnumerator  ShortBurst ()
	{
		sunBurst.SetActive(true);
		sunAlpha = 0.08f;
		tempColor.a = sunAlpha;
		sunBurst.renderer.material.SetColor("_TintColor", tempColor);
		
		// Alpha falls by 1/15 per second from 0.08, so the fade lasts about 1.2 seconds before the
		// burst is hidden.
		while(sunAlpha > 0)
		{
			sunAlpha -= Time.deltaTime/15;
			tempColor.a = sunAlpha;
			sunBurst.renderer.material.SetColor("_TintColor", tempColor);
			sunBurst.transform.Rotate(new Vector3(0, -10*Time.deltaTime, 0));
			yield return null;
		}
		
		sunBurst.SetActive(false);
	}

	public virtual void  PlayOrbArrive ()
	{
		Globals.sfx.PlaySound(53);
	}

	public virtual void Main (){}
}
