/*
 * Rotates its object in world space with a two-finger drag, and optionally with the keyboard axes
 * at 3 degrees per frame. While two touches are down it sets the shared MASTERSCRIPT.ballRotating
 * flag, which is cleared once no touches remain. The first finger's movement drives the rotation.
 * When a finger lifts or is cancelled, the last rotation is clamped to ±6 per axis and coasted
 * down to zero as in RotateViaMouse, with a larger default step.
 */
using System;
using UnityEngine;

[Serializable]
public class RotateViaTouch : MonoBehaviour
{
	public GameObject centerObj;
	public bool enableKeyboard = false;

	private bool placing;					// Used to check if the screen is being swiped on
	private bool finalPlacing;				// Used to slowly bring back object to its original rotation
	private bool finalPlacingX;				// Checks if the object fully reverted 
	private bool finalPlacingY;				// Checks if the object fully reverted 
	private float myX;						// X value for rotation
	private float myY;						// Y value for rotation
	private float tempX;        
	private float tempY;						
	public float defaultSpin = 0.3f;			// Main float value for spin
	private float spinRatioX;
	private float spinRatioY;
	private Touch finger1;
	private Touch finger2;
	/// <summary>
	/// Static, so every instance shares this flag.
	/// </summary>
	[NonSerialized]
	public static bool meCanRelease;


	public virtual void Update()
	{
		if (enableKeyboard)
			transform.Rotate(new Vector3(Input.GetAxis("Vertical") * 3, -Input.GetAxis("Horizontal") * 3, 0), Space.World);
		
		if (Input.touchCount == 0 && MASTERSCRIPT.ballRotating)
			MASTERSCRIPT.ballRotating = false;
        
		if (Input.touchCount == 2)
		{
			MASTERSCRIPT.ballRotating = true;
			finger1 = Input.GetTouch(0);
			finger2 = Input.GetTouch(1);
			meCanRelease = true;
			
			if (finger1.phase == TouchPhase.Moved && finger2.phase == TouchPhase.Moved)
			{
                placing = true;             
                finalPlacing = false;
				// Only the first finger's delta is used, halved: moving it 10 pixels right gives
				// myY -5, a Y rotation of -5 degrees that frame.
				myX = finger1.deltaPosition.y / 2;
				myY = finger1.deltaPosition.x / 2 * -1;					
				transform.Rotate(new Vector3(myX, myY, 0), Space.World);
			}
			
			if (finger1.phase == TouchPhase.Ended && finger2.phase == TouchPhase.Ended)
				MASTERSCRIPT.ballRotating = false;
			
			// Because && binds tighter than ||, meCanRelease only qualifies the Canceled tests; an
			// Ended phase on either finger enters this block on its own.
			if (finger1.phase == TouchPhase.Ended || finger2.phase == TouchPhase.Ended || (finger1.phase == TouchPhase.Canceled || finger2.phase == TouchPhase.Canceled) && meCanRelease)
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
				
				// With defaultSpin 0.3, myX 6 and myY 2 give steps of 0.3 and 0.1, so both axes
				// reach zero after 20 frames.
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
			
			// The coast stops only once both axes have snapped to zero.
			if (finalPlacingX && finalPlacingY)
				finalPlacing = false;
		}
	}
}
