/*
 * Rotates its object in world space while the middle mouse button is held. Vertical mouse motion
 * becomes X rotation and inverted horizontal motion becomes Y rotation, scaled by deltaTime times
 * 200. On release, the last frame's rotation on each axis is clamped to ±6 and keeps being applied
 * each frame while it shrinks toward zero, so the object coasts to a stop. The axis with the
 * larger magnitude shrinks by defaultSpin per frame and the other proportionally, so both stop
 * together.
 */
using System;
using UnityEngine;

[Serializable]
public class RotateViaMouse : MonoBehaviour
{
	private bool placing;					// Used to check if the screen is being swiped on
	private bool finalPlacing;				// Used to slowly bring back object to its original rotation
	private bool finalPlacingX;				// Checks if the object fully reverted 
	private bool finalPlacingY;				// Checks if the object fully reverted 
	private float myX;						// X value for rotation
	private float myY;						// Y value for rotation
	private float tempX;        
	private float tempY;						
	public float defaultSpin = 0.1f;			// Main float value for spin
	private float spinRatioX;
	private float spinRatioY;
	private bool meCanRelease;

	public virtual void Start()
	{	
		placing = false;
		finalPlacing = false;
		finalPlacingX = false;
		finalPlacingY = false;
	}

	public virtual void Update()
	{
		if (Input.GetMouseButtonDown(2))
		{
			placing = true;
			finalPlacing = false;
			meCanRelease = true;
		}
		
		// meCanRelease ties each release to an earlier press, so the coast settings are computed
		// once per drag.
		if (Input.GetMouseButtonUp(2) && meCanRelease)
		{
			placing = false;
			finalPlacing = true;
			finalPlacingX = false;
			finalPlacingY = false;

			if (myX < 0)
			{
				if (myX < -6)
					myX = -6;
		
				tempX = -myX;
			}

			if (myY < 0)
			{
				if (myY < -6)
					myY = -6;
		
				tempY = -myY;
			}
			
			if (myX > 0)
			{
				if (myX > 6)
					myX = 6;
		
				tempX = myX;
			}

			if (myY > 0)
			{
				if (myY > 6)
					myY = 6;
		
				tempY = myY;
			}
			
			// Example: myX 6 and myY -3 give spinRatioX 0.1 and spinRatioY 0.05, so both axes
			// reach zero after 60 frames.
			if (tempX > tempY)
			{
				spinRatioX = defaultSpin;
				spinRatioY = defaultSpin * (tempY / tempX);
			}
			
			else if (tempX < tempY)
			{
				spinRatioX = defaultSpin * (tempX / tempY);
				spinRatioY = defaultSpin;
			}
			meCanRelease = false;
		}
		
		if (placing)
		{
			myY = Input.GetAxis("Mouse X") * Time.deltaTime * 200 * -1;
			myX = Input.GetAxis("Mouse Y") * Time.deltaTime * 200;
			
			transform.Rotate(new Vector3(myX, myY, 0), Space.World);
		}
		
		if (finalPlacing)
		{
			if (myY < 0)
			{
				myY += spinRatioY;
				if (myY >= -0.01f)
				{
					myY = 0;
					finalPlacingY = true;
				}
			}
			
			else if (myY > 0)
			{
				myY -= spinRatioY;
				if (myY <= 0.01f)
				{
					myY = 0;
					finalPlacingY = true;
				}
			}
		
			if (myX < 0)
			{
				myX += spinRatioX;
				if (myX >= -0.01f)
				{
					myX = 0;
					finalPlacingX = true;
				}
			}
			
			else if (myX > 0)
			{
				myX -= spinRatioX;
				if (myX <= 0.01f)
				{
					myX = 0;
					finalPlacingX = true;
				}
			}
			transform.Rotate(new Vector3(myX, myY, 0), Space.World);
		}
	}
}
