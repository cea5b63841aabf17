/*
 * Casts the mouse pointer into the scene each frame to drive two weapons: a blue ring pinned to a
 * purple creep and a yellow slicer that follows a dragged pointer. A press chooses between them,
 * held or dragging frames keep the chosen beam going, and a release fires tap and surface shots
 * and then starts ClearDoodads. The shooting flags and the latches distanceChecking and lightMoved
 * carry state across frames until ClearDoodads resets them. ToggleLight is started and stopped by
 * name, so only one fade runs at a time.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// Mouse-driven copy of TapKillSlicer with the input loop filled in. All casting happens in
/// Update, where every press and release is seen once.
/// </summary>
public class TapKillSlicerKeyboard : MonoBehaviour 
{
	public Material blueBeamMat;
	public GameObject blueBeam;
	public GameObject blueRingInGame;
	
	public GameObject PureRoot;
	public AnimationState PureRootAnim;

	public AudioSource YellowLaserSound;
	public AudioSource BlueLaserSound;

	public Light blueLight;
	public Light yellowLight;
	
	public GameObject theSlicer;
	public Material GillSanGreen;
	public System.Type killCode =  typeof(RedKillBox);
	
	public Material lineMaterial;
	public GameObject lassoRef;
	public GameObject LassoHitBox;
	
	/// <summary>
	/// These statics are shared by every instance; Start seeds greenActive and purpActive from
	/// startGreen and startPurple.
	/// </summary>
	static public bool upgradeMenuActive;
	static public bool greenActive;
	static public bool redActive;
	static public bool purpActive;
	public bool startGreen ;
	public bool startPurple;
	
	public bool imShootingGreen;
	public bool imShootingBlue;
	
	Vector2 theTap ;
	string obstacle ;
	/// <summary>
	/// Each mask is a single bit, so it selects one physics layer, for example 512 selects layer 9.
	/// </summary>
	int greenMask = 512 ;
	int greenCreep = 1024 ;
	int redMask = 2048 ;
	int purpleMask = 4096 ;
	int surface = 32768;
	int bombMask = 65536;
	int lanternMask = 131072;
	int tapMask = 0x80000;
	
	private object ballMove ;
	private float holdingTime ;
	bool newRing ;
	private GameObject blueRing ;
	private float scrollSpeed ;
	public bool blueRingsActive ;
	
	private float yellowIntenseTime ;
	private int maxPoints = 100;
	//width of the line
	private int lineWidth = 60;
	// The minimum pixel move to start drawing a lasso
	private int minPixelMove = 10 ;
	//previous position of the finger
	private Vector2 previous2DPosition ;
	//The minimum pixel position to start DrawingS
	private int sqrMinPixelMove ;
	
	//boolean to determine if u can draw to the screen
	private bool canDraw = false ;
	private bool lightMoved = false ;
	private bool distanceChecking = false ;
	
	//the mesh
	private Mesh myMesh ;
	//the bounding bos
	private Bounds bounds ;
	//the sphere collider
	private SphereCollider col ;
	private GameObject ball ;
	Vector2 mousePos ;
	RaycastHit hit ;
	Ray ray;
	bool virginGreen;
	GameObject previousGreenKill;
	float mouseX;
	float mouseY;
	
	void Start () 
	{
		PureRootAnim = PureRoot.animation["NucleusMovement"];
		upgradeMenuActive = false;
		greenActive = startGreen;
		purpActive = startPurple;
		// Holds 10 * 10 = 100, so the drag test can compare squared pixel distances without a
		// square root.
		sqrMinPixelMove = minPixelMove * minPixelMove;
	}
	
	void Update()	
	{
		mouseX = Input.GetAxis("Mouse X");
		mouseY = Input.GetAxis("Mouse Y");
		if(Globals.gameActive)
		{
			bool blueHeld = false;
			
			if(Input.GetButton("Fire1"))
			{
				// The ray and theTap are refreshed only while Fire1 is held, so release-frame
				// casts use the last held position.
				hit = new RaycastHit();
				theTap = Input.mousePosition;
				ray = Camera.main.ScreenPointToRay(theTap);
				Globals.fingerIsDown = true;
			}
			
			if(Input.GetMouseButtonDown(0))
			{
				// Set on every press; the lightMoved branch below uses it to restart the fade-in
				// when the latch survives from an earlier drag.
				virginGreen = true ;
				holdingTime = Time.time ;
				
				// The sphere cast runs before purpActive is tested, so hit is filled even when
				// purple is disabled. A hit freezes the nucleus animation and starts RotateRings
				// every 0.02 s.
				if(Physics.SphereCast(ray, 0.3f, out hit, 7.3f, purpleMask) && purpActive)
				{
						PureRootAnim.speed = 0;
						newRing = true ;
						imShootingBlue = true ;
						
						blueRingInGame.transform.position = hit.transform.position;
						blueRingInGame.transform.rotation = hit.transform.rotation;
						blueRingInGame.transform.Translate(new Vector3(0,0.1f,0));
						blueRingInGame.SetActive(true);
						InvokeRepeating("RotateRings",0, 0.02f);
						
						
						MASTERSCRIPT.deathCreep = hit.transform.position;			
				}
				
				else if(Physics.Raycast(ray, out hit, 100, greenMask))
				{
					if(greenActive)
					{
						// Records the press point as the origin for the drag distance test.
						previous2DPosition = theTap ;
					}

				}
				
			}

			else
			{

				if(purpActive)
				{
					// A button held still keeps the beam on a purple under the pointer.
					if(Input.GetButton("Fire1") && mouseX == 0 && mouseY == 0)
					{
						// The button must have been held more than 0.05 s since the press.
						if((Time.time - holdingTime) > 0.05f)
						{
							if(Physics.SphereCast(ray, 0.3f, out hit, 7.5f, purpleMask))
							{
								if(!imShootingGreen)
								{
									
									if(newRing)
									{
										BlueLaserSound.Play();
										imShootingBlue = true ;
										blueLight.enabled = true;
										newRing = false;
									}
									blueHeld = true;
								}
							}
						}
					}
				}

				// The summed axis movement must be at least 0.3 this frame, and a held blue beam
				// blocks the slicer.
				if(!blueHeld && Mathf.Abs(mouseX) + Mathf.Abs(mouseY) >= 0.3f)
				{
					if(!imShootingBlue)
					{
						if(greenActive)
						{
							if(Input.GetButton("Fire1"))
							{

								if(!distanceChecking)
								{

									// The pointer must move more than minPixelMove pixels from
									// where it was pressed.
									if((theTap - previous2DPosition).sqrMagnitude > sqrMinPixelMove)
									{
										// These latches stay set until ClearDoodads clears them,
										// so the distance test only fires once per drag.
										distanceChecking = true;
										lightMoved = true;
										imShootingGreen = true ;
										
										StopCoroutine("ToggleLight");
										StartCoroutine("ToggleLight", 1);
										
										virginGreen = false;
										yellowLight.intensity = 0;
										YellowLaserSound.pitch = 0.5f;
										YellowLaserSound.Play();
									}	
								}
								
								if(lightMoved)
								{
									// Reached only when lightMoved was still set from before this
									// press, since the first-crossing path already cleared
									// virginGreen.
									if(virginGreen)
									{
										StopCoroutine("ToggleLight");
										StartCoroutine("ToggleLight", 1);
										virginGreen = false;
									}
									
									
									// The pitch rises by 0.01 per frame from 0.5 up to about
									// 1.8, which is roughly 130 frames.
									if(YellowLaserSound.pitch < 1.8f)
									YellowLaserSound.pitch += 0.01f;
									if(Physics.Raycast(ray, out hit, 100, greenMask))
									{
										// The slicer follows the pointer wherever it hits the
										// green surface.
										theSlicer.transform.position = hit.point;
									}
									
									if(Physics.SphereCast(ray, 0.3f, out hit, 7.7f, greenCreep))
									{
										hit.transform.gameObject.SendMessage("Slice");
									}

									
									if(Physics.SphereCast(ray, 0.3f, out hit, 7.7f, bombMask))
									{
										hit.collider.gameObject.SendMessage("GetShot");
									}
								}
							}
							
						}
					}
				}
			}
			
			
			
			
			if(Input.GetMouseButtonUp(0))
			{
				if(!MASTERSCRIPT.ballRotating)
                {
				print("I REEEEALLLLASSSEED");
				if(Physics.SphereCast(ray, 0.3f, out hit, 7.3f, surface))
				{
					// Surface shots are skipped while the blue beam is active.
					if(!imShootingBlue)
					hit.transform.parent.gameObject.SendMessage("SurfaceShot");
				}
				
				if(Physics.SphereCast(ray, 0.3f, out hit, 7.3f, tapMask))
				{
					hit.collider.gameObject.SendMessage("GetShot");
				}
				
				Globals.fingerIsDown = false;
				StartCoroutine(ClearDoodads());
                }
			}	
		
		}
		
		else
		{
			
			// With the game inactive, a released button still cleans up any beam left running.
			if(!Input.GetButton("Fire1"))
			{
				if(blueRingsActive || imShootingBlue || imShootingGreen)
				{
					YellowLaserSound.Stop();
					Globals.fingerIsDown = false;
					StartCoroutine(ClearDoodads());
				}
			}
			
		}
	}

	void RotateRings()
	{
		// Runs every 0.02 s, so the ring turns about 500 degrees a second, while the texture
		// offset of Time.time * 2 scrolls at 2 units a second whatever the call rate.
		blueRingsActive = true;
		
		
		blueRingInGame.transform.Rotate(0, -10, 0);
		scrollSpeed = Time.time * 2;
		blueBeam.transform.Rotate(new Vector3(0,4,0));
		
		blueBeamMat.SetTextureOffset ("_MainTex", new Vector2(0, scrollSpeed));
	}

	void RotateRingsKill()
	{
		// Undoes the press setup: stops the repeating call, restores the animation speed that was
		// set to 0, and hides the ring.
		CancelInvoke("RotateRings");
		blueRingsActive = false;
		PureRootAnim.speed = 1;
		blueRingInGame.transform.position = Vector3.zero;
		blueRingInGame.SetActive(false);
		BlueLaserSound.Stop();
		blueLight.enabled = false;
		
	}

	/// <summary>
	/// The green cleanup stops the sound at once but waits 0.2 s before clearing the latches and
	/// fading out; when both beams were active, the blue cleanup runs after that wait.
	/// </summary>
	IEnumerator ClearDoodads()
	{		
		if(imShootingGreen)
		{
			
			YellowLaserSound.Stop();
			imShootingGreen = false;
			
			yield return new WaitForSeconds(0.2f);
			distanceChecking = false;
			lightMoved = false;
			StopCoroutine("ToggleLight");
			StartCoroutine("ToggleLight", 2);
		}
		
		
		if(blueRingsActive || imShootingBlue)
		{
			
			imShootingBlue = false;
			RotateRingsKill();
			BlueLaserSound.Stop();
		}
	}

	/// <summary>
	/// Mode 1 shows the slicer and fades the light up, and mode 2 fades it down, then hides the
	/// slicer. Each start resets the shared timer, so at 60 fps a fade-in takes about 20 frames and
	/// a fade-out about 15.
	/// </summary>
	IEnumerator ToggleLight(int lightNumber)
	{
		yellowIntenseTime = 0 ;
		switch(lightNumber)
		{
			case 1:
			
			theSlicer.SetActive(true);
			while(yellowLight.intensity < 1)
			{
				yellowLight.intensity = Mathf.Lerp(0, 1, yellowIntenseTime);
				yellowIntenseTime += Time.deltaTime * 3;
				
				yield return null;
			}
			
			break;
			
			case 2:
			while(yellowLight.intensity > 0)
			{
				yellowLight.intensity = Mathf.Lerp(1, 0, yellowIntenseTime);
				yellowIntenseTime += Time.deltaTime * 4;
				
				yield return null;
			}
			
			theSlicer.SetActive(false);
			break;
		}
	}

}
