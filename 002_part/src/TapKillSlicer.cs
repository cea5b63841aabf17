using UnityEngine;
using System.Collections;

/// <summary>
/// Drives the blue beam ring and the yellow slicer light, and taps the creep under a lifted finger.
/// </summary>
public class TapKillSlicer : MonoBehaviour 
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

	static public bool greenActive;
	static public bool redActive;
	static public bool purpActive;
	public bool startGreen ;
	public bool startPurple;

	public bool imShootingGreen;
	public bool imShootingBlue;
	
	Touch theTap ;
	string obstacle ;
	/// <summary>
	/// Layer masks are single bits: 512 is layer 9, 4096 is layer 12, 0x80000 is layer 19. Each
	/// cast tests only that one layer.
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
	//The minimum pixel position to startDrawing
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
	private Vector2 mousePos ;
	private Ray ray ;
	private GameObject previousGreenKill ;
	private RaycastHit hit ;

	void Start () 
	{
		// Caches the state so the sphere spin can be paused by setting its speed to 0 and resumed
		// at 1.
		PureRootAnim = PureRoot.animation["NucleusMovement"];
		// The static flags are shared by every instance, so the last Start to run sets them for
		// all.
		greenActive = startGreen;
		purpActive = startPurple;
	}

	void Update()
	{
		// A one-finger tap lands when the finger lifts; taps while the ball turns are ignored.
		if(Globals.gameActive && !MASTERSCRIPT.ballRotating && Input.touchCount == 1)
		{
			theTap = Input.GetTouch(0);
			if(theTap.phase == TouchPhase.Ended)
			{
				ray = Camera.main.ScreenPointToRay(theTap.position);
				if(Physics.Raycast(ray, out hit, 7.3f, tapMask))
					hit.collider.gameObject.SendMessage("TouchTap");
			}
		}
	}


	void RotateRings()
	{
		blueRingsActive = true;
		
		
		blueRingInGame.transform.Rotate(0, -10, 0);
		// Time.time * 2 keeps growing, so at 3 seconds the offset is 6. The texture wraps, which
		// makes the beam look like it scrolls.
		scrollSpeed = Time.time * 2;
		blueBeam.transform.Rotate(new Vector3(0,4,0));
		
		blueBeamMat.SetTextureOffset ("_MainTex", new Vector2(0, scrollSpeed));
	}

	/// <summary>
	/// Stops the repeating RotateRings calls and resumes the sphere. Without this the ring keeps
	/// spinning after release.
	/// </summary>
	void RotateRingsKill()
	{
		CancelInvoke("RotateRings");
		blueRingsActive = false;
		PureRootAnim.speed = 1;
		blueRingInGame.transform.position = Vector3.zero;
		blueRingInGame.SetActive(false);
		BlueLaserSound.Stop();
		
	}
	
	IEnumerator ClearDoodads()
	{		
		if(imShootingGreen)
		{
			YellowLaserSound.Stop();
			imShootingGreen = false;
			
			// The flags reset only after 0.2 seconds, so a new drag inside that window still sees
			// the old distanceChecking and lightMoved values.
			yield return new WaitForSeconds(0.2f);
			distanceChecking = false;
			lightMoved = false;
			StartCoroutine(ToggleLight(2));
		}
		
		if(blueRingsActive || imShootingBlue)
		{
			imShootingBlue = false;
			RotateRingsKill();
			BlueLaserSound.Stop();
		}

	}

	IEnumerator ToggleLight(int lightNumber)
	{
		yellowIntenseTime = 0 ;
		switch(lightNumber)
		{
			case 1:
			
			theSlicer.SetActive(true);
			// Fades in at three times the frame time, which reaches 1 in about a third of a
			// second. Lerp clamps, so the loop ends once the intensity hits 1.
			while(yellowLight.intensity < 1)
			{
				yellowLight.intensity = Mathf.Lerp(0, 1, yellowIntenseTime);
				yellowIntenseTime += Time.deltaTime * 3;
				
				yield return null;
			}
			
			break;
			
			case 2:
			// Fades out in about a quarter second. The slicer is hidden only after the light
			// reaches 0.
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
