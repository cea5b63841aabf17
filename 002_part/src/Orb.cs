/*
 * Flies an orb from its launch point to a target and reports when it arrives. Start caches a
 * reference point under the main camera and, in boss fights, the head components of the active
 * bosses. EnableMe detaches and shows the orb, then picks either that point or a boss hit point
 * chosen by MASTERSCRIPT.killType. OrbActive then moves the orb until it is within 0.15 units and
 * either hits the boss part or notifies the timer.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class Orb : MonoBehaviour
{
	public Renderer myTrail;
	public Transform theFXguy;
	public Transform dnaRoot;
	public Renderer dnaRend;
	private Camera mainCam;
	private Transform moveToRef;
	private Transform cellRef;
	private bool shot = false;
	private Boss1 theBoss;
	private Boss1 theSecondBoss;
	private Transform bossHead;
	private Transform bossHead2;
	private int bossBodyPart;
	private Quaternion rotation;
	private float speed = 0;
	private float distance = 10;
	private int whichBoss = 0;

	public virtual IEnumerator  Start (){
		mainCam = Camera.main;
		cellRef = mainCam.transform.FindChild("ORB_RefPoint");
		// Boss heads are looked up only after this one-second wait, and EnableMe reads them in
		// boss fights, so it must not run in a boss fight before the wait ends.
		yield return new WaitForSeconds(1);
		if(Globals.bossFight)
		{
			if(Globals.boss1Active || Globals.boss3Active)
			{
				theBoss = GameObject.FindWithTag("Boss1Head").GetComponent<Boss1>();
				bossHead = theBoss.transform;
			}
			
			if(Globals.boss2Active || Globals.boss4Active)
			{
				theSecondBoss = GameObject.FindWithTag("Boss2Head").GetComponent<Boss1>();
				bossHead2 = theSecondBoss.transform;
			}
		}
	}
	
	public virtual void  EnableMe (){
		transform.parent = null;
		transform.Translate(0, 0.5f, 0);
		shot = true;
		dnaRend.enabled = true;
		myTrail.enabled = true;
		speed = 0;
		moveToRef = cellRef;
		if(Globals.bossFight)
		{
			// Kill types 3, 4, 5 and 8 target hit points 0 to 3 of the first boss, and 6, 7, 9 and
			// 10 target those of the second. Any other value keeps the camera point.
			switch(MASTERSCRIPT.killType)
			{
				case 3:
					moveToRef = theBoss.hitpoints[0];
					bossBodyPart = 0;
					whichBoss = 0;
					StartCoroutine(theBoss.BlinkIcon(bossBodyPart));
					break;
				case 4:
					moveToRef = theBoss.hitpoints[1];
					bossBodyPart = 1;
					whichBoss = 0;
					StartCoroutine(theBoss.BlinkIcon(bossBodyPart));
					break;
				case 5:
					moveToRef = theBoss.hitpoints[2];
					bossBodyPart = 2;
					whichBoss = 0;
					StartCoroutine(theBoss.BlinkIcon(bossBodyPart));
					break;
				case 8:
					moveToRef = theBoss.hitpoints[3];
					bossBodyPart = 3;
					whichBoss = 0;
					StartCoroutine(theBoss.BlinkIcon(bossBodyPart));
					break;
				case 6:
					moveToRef = theSecondBoss.hitpoints[0];
					bossBodyPart = 0;
					whichBoss = 1;
					StartCoroutine(theSecondBoss.BlinkIcon(bossBodyPart));
					break;
				case 7:
					moveToRef = theSecondBoss.hitpoints[1];
					bossBodyPart = 1;
					whichBoss = 1;
					StartCoroutine(theSecondBoss.BlinkIcon(bossBodyPart));
					break;
				case 9:
					moveToRef  = theSecondBoss.hitpoints[2];
					bossBodyPart = 2;
					whichBoss = 1;
					StartCoroutine(theSecondBoss.BlinkIcon(bossBodyPart));
					break;
				case 10:
					moveToRef = theSecondBoss.hitpoints[3];
					bossBodyPart = 3;
					whichBoss = 1;
					StartCoroutine(theSecondBoss.BlinkIcon(bossBodyPart));
					break;
			}
		}
		StartCoroutine(OrbActive(true));
	}

	public virtual IEnumerator  OrbActive (bool sound)
	{
		dnaRoot.localEulerAngles = new Vector3(-90,180,0);
		distance = Vector3.Distance(transform.position, moveToRef.position);
		Quaternion targetRotation = default(Quaternion);
		// Each step first pushes the orb along its local up axis by half the remaining distance
		// per second. It then moves the orb straight toward the target at a speed that grows by
		// 0.3, or 0.4 in boss fights, every step, so the approach speeds up until it ends.
		while(distance >= 0.15f){
				transform.Translate(0, distance*Time.deltaTime/2, 0);
				distance = Vector3.Distance(transform.position, moveToRef.position);
				transform.position = Vector3.MoveTowards(transform.position, moveToRef.position, Time.deltaTime * speed);
			if((moveToRef.position-dnaRoot.position)!=Vector3.zero)
				targetRotation = Quaternion.LookRotation(moveToRef.position-dnaRoot.position);	
			
			// Slerping 9% of the way each step turns the DNA model gradually toward the target.
			// When the target sits exactly at its position, the last rotation is kept.
			dnaRoot.rotation=Quaternion.Slerp(dnaRoot.rotation, targetRotation, 0.09f);
			dnaRend.transform.Rotate(0, 0, -50);
			if(!Globals.bossFight)
			speed += 0.3f;
			else
			speed += 0.4f;
			yield return new WaitForSeconds(0.01f);
		}

		// Parenting the orb to the target makes it follow a moving boss part.
		transform.parent = moveToRef;
		shot = false;
	
		// Arrival with sound at a boss part hits that part; every other arrival, such as one at the
		// reference point near the camera, is reported to the timer.
		if(Globals.bossFight && sound && moveToRef != cellRef)
		{
			if(whichBoss==0)
				StartCoroutine(theBoss.GetHit(bossBodyPart)); // blinking eyes
				else if (whichBoss == 1)
				StartCoroutine(theSecondBoss.GetHit(bossBodyPart)); // blinking eyes
		}
		else
			Globals.timer.OrbArrived();
		
		dnaRend.enabled = false;
		// The trail stays visible 0.4 seconds after the model hides. The orb is then moved back to
		// theFXguy's position.
		yield return new WaitForSeconds(0.4f);
		myTrail.enabled = false;
		transform.position = theFXguy.position;
	}

	public void Main (){}
}
