/*
 * Runs a repair mini-game with a panel holding a ring of pie segments. The highlighted segment is
 * raised 15 units at full alpha, the others sit at y 0 with alpha 0.6, and it steps forward on a
 * timer while its virus sprite is shown. ActivatePie plays the panel's intro animation and starts
 * SpinPie. Once D_SpinPie stops the stepping, the chosen segment is mapped to a number, passed to
 * Globals.mS.CycleBot and judged by Globals.mS.RepairCheck, which sets the circle colour, a sound
 * and a new step interval. Rounds repeat until CycleBot returns false, and DeactivatePie plays the
 * intro backwards and then hides the panel.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class RepairMaster : MonoBehaviour
{
	public UIPanel panel;
	public UISprite circleSprite;
	public UISprite virusSprite;
	public GameObject repairBarrier;
	public UISprite[] pie;
	public string[] virus;
	public string[] darkVirus;
	public Color circleDarkColor = new Color(0.3f, 0.3f, 0.3f);
	public int currentPie;
	
	private Color circleColor;
	private bool spin;
	private bool haveBots;
	private int whosThis;
	private bool isItDark;
	private bool busy;
	private AnimationState panelState;
	private float speed;
	/// <summary>
	/// Seconds between segment steps at the start of each activation; hits shorten the interval and
	/// misses lengthen it back toward this value.
	/// </summary>
	private float defaultSpeed = 0.095f;

	public virtual void Start()
	{
		circleColor = circleSprite.color;
		currentPie = 0;
		busy = isItDark = haveBots = spin = false;
		panelState = panel.animation["RepairPanelINTRO"];
		panelState.time = 0f;
		panelState.speed = 1;
		InitPie();
	}

	public virtual void InitPie()
	{
		for (int i = 0; i < pie.Length; i++)
		{
			if (i == currentPie)
			{
				Vector3 pos = pie[i].transform.localPosition;
				pos.y = 15;
				pie[i].transform.localPosition = pos;
				Color col = pie[i].color;
				col.a = 1f;
				pie[i].color = col;
				virusSprite.spriteName = virus[i];
			}
			else
			{
				Vector3 pos = pie[i].transform.localPosition;
				pos.y = 0;
				pie[i].transform.localPosition = pos;
				Color col = pie[i].color;
				col.a = 0.6f;
				pie[i].color = col;
			}
		}
	}

	public virtual void ActivatePie()
	{
		panelState.time = 0f;
		panelState.speed = 1;
		panel.gameObject.SetActive(true);
		repairBarrier.SetActive(true);
		panel.animation.Play("RepairPanelINTRO");
		speed = defaultSpeed;
		StartCoroutine(SpinPie());
	}

	/// <summary>
	/// Plays the intro from its end at speed -1.5, so the panel animates out; clearing haveBots and
	/// spin ends SpinPie's loops once its current wait finishes, and the panel is hidden after the
	/// clip's full length.
	/// </summary>
	public virtual System.Collections.IEnumerator DeactivatePie()
	{
		panelState.time = panelState.length;
		panelState.speed = -1.5f;
		panel.animation.Play("RepairPanelINTRO");
		haveBots = busy = spin = false;
        
		yield return new WaitForSeconds(panelState.length);
        
		panel.gameObject.SetActive(false);
		repairBarrier.SetActive(false);
	}

	public virtual void NextPie()
	{
		Vector3 oldPos = pie[currentPie].transform.localPosition;
		oldPos.y = 0;
		pie[currentPie].transform.localPosition = oldPos;
		Color oldCol = pie[currentPie].color;
		oldCol.a = 0.6f;
		pie[currentPie].color = oldCol;

		currentPie += 1;

		// Wraps past the last segment: with 8 segments, index 7 steps to 0.
		if (currentPie > pie.Length - 1)
			currentPie = 0;

		Vector3 newPos = pie[currentPie].transform.localPosition;
		newPos.y = 15;
		pie[currentPie].transform.localPosition = newPos;
		Color newCol = pie[currentPie].color;
		newCol.a = 1f;
		pie[currentPie].color = newCol;

		virusSprite.spriteName = isItDark ? darkVirus[currentPie] : virus[currentPie];
		Globals.sfx.PlaySound(59);
	}

	public virtual void D_SpinPie()
	{
		// busy is set while a result blinks, so input is ignored then; otherwise the call stops a
		// running spin or starts a new round.
		if (!busy)
		{
			if (spin)
				spin = false;
			else
				StartCoroutine(SpinPie());
		}
	}

	public virtual IEnumerator SpinPie()
	{
		bool check;
		haveBots = true;
       
		while (haveBots)
		{
			spin = true;
			circleSprite.color = circleColor;
			if (Globals.mS.AdvGetCurrentIcon() > 10)
			{
				isItDark = true;
				circleSprite.color = circleDarkColor;
			}
			else
			{
				isItDark = false;
				circleSprite.color = circleColor;
			}
           
			while (spin)
			{
				NextPie();
                yield return new WaitForSeconds(speed);
			}
           
			whosThis = WhatVirusIsThis();
			haveBots = Globals.mS.CycleBot(whosThis);
			yield return null;
			check = Globals.mS.RepairCheck();
			
			if (check)
			{
				circleSprite.color = Color.green;
				Globals.sfx.PlaySound(UnityEngine.Random.Range(12, 18));
				
				// Trace from 0.095: hits give 0.085, 0.075, 0.065, 0.055, 0.045 and 0.035, where
				// the test stops further cuts.
				if (speed > 0.040f)
					speed -= 0.010f;
			}
			else
			{
				circleSprite.color = Color.red;
				Globals.sfx.PlaySound(24);
				
				// Each miss adds 0.005 until the interval reaches about 0.095 again.
				if (speed < defaultSpeed)
					speed += 0.005f;
			}
            busy = true;
			
			// Blinks the chosen segment three times, 0.6 seconds in all, plus 0.3 seconds more
			// after a hit.
			for (int i = 0; i < 3; i++)
			{
				yield return new WaitForSeconds(0.10f);
				pie[currentPie].enabled = false;
				yield return new WaitForSeconds(0.10f);
				pie[currentPie].enabled = true;
			}
			if (check)
			{
				yield return new WaitForSeconds(0.3f);
			}
			busy = false;
		}
		
		print(" NO MORE BOTS AVAILABLE");
		Globals.mS.DeselectRepairBot();
	}

	/// <summary>
	/// Index 3 gives 8 and index 4 gives 6, so the values are not in index order; any index outside
	/// 0 to 7 gives 3.
	/// </summary>
	public virtual int WhatVirusIsThis()
	{
		switch (currentPie)
		{
			case 0:
				return 3;
			case 1:
				return 4;
			case 2:
				return 5;
			case 3:
				return 8;
			case 4:
				return 6;
			case 5:
				return 7;
			case 6:
				return 9;
			case 7:
				return 10;
			default:
				return 3;
		}
	}

}
