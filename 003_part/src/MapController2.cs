/*
 * Drives the chapter-select map. SelectWorld shows only the chosen chapter's level button, tints
 * the world toggles and fades a cover material over the table while the table texture is moved to
 * that chapter's UV offset. SelectWorldNoAnim makes the same state change instantly, with no sound
 * or fade. UnlockNucleus stores the chapter in a shared field and starts a coroutine that cuts the
 * camera to a close-up of that nucleus, eases camera and nucleus back toward the map, and then
 * messages menuMaster to resume. Both selection paths update oldChapter, so reselecting the
 * current chapter through SelectWorld does nothing.
 */
using UnityEngine;
using System.Collections;

public class MapController2 : MonoBehaviour {

	public Camera cam;
	public GameObject menuMaster;
	public GameObject levelSelectPanel;
	public GameObject BottomPanel;
	public GameObject CheckerPanel;

	public MenuSound menuSound;

	/// <summary>
	/// buttons, worldButton and worldCoord are all indexed by the same chapter number, and the
	/// loops run to buttons.Length, so worldButton must be at least that long.
	/// </summary>
	public GameObject[] buttons;
	public GameObject[] nucleus;

	public int whichScene; 

	public UILabel whichChapter;
	public UISprite[] worldButton;
	public Color worldToggleColor;

	public Transform camNucleusRef;
	public Transform camMapRef;

	[Header("UV Coordinates for Menu Table")]
	public Vector2[] worldCoord;
	public Material tableMat;
	public Material tableCover;

	int nucleusToUnlock;
	/// <summary>
	/// Starting at 10, which none of the SelectWorld1 to SelectWorld6 wrappers pass (they pass 0 to
	/// 5), means the first SelectWorld call always passes the change check.
	/// </summary>
	int oldChapter = 10;

	/// <summary>
	/// Alpha starts at 0, and TableTransition changes only the alpha before writing the colour to
	/// tableCover each frame.
	/// </summary>
	Color coverColor = new Color(1,1,1,0);
	
	public void SelectWorld1(){ SelectWorld(0); }
	public void SelectWorld2(){ SelectWorld(1); }
	public void SelectWorld3(){ SelectWorld(2); }
	public void SelectWorld4(){ SelectWorld(3); }
	public void SelectWorld5(){ SelectWorld(4); }
	public void SelectWorld6(){ SelectWorld(5); }

	public void SelectWorld(int world)
	{

		if(world != oldChapter)
		{
			menuSound.PlayMenuSound(21);
			whichChapter.text = "Chapter "+(world+1);
			//for the  level select button...
			
			for (int a = 0; a < buttons.Length; a++)
				if(a == world){ worldButton[a].color = Color.white; buttons[a].SetActive(true); buttons[a].animation.Play(); }
				else{ buttons[a].SetActive(false); worldButton[a].color = worldToggleColor; }

			// The string overload passes world as the coroutine's single argument.
			StartCoroutine("TableTransition",world);
			oldChapter = world;
		}
	}

	/// <summary>
	/// Each phase adds ten times the frame time, so it lasts about 0.1 s. At 60 fps t grows by
	/// about 0.167 per frame and reaches 1 after 6 frames.
	/// </summary>
	IEnumerator TableTransition(int world)
	{
		float t = 0;
		
		while(t < 1)
		{
			t += Time.deltaTime * 10;
			coverColor.a = t;
			tableCover.color = coverColor;
			
			yield return null;
		}

		// The offset is swapped between the two loops, while the cover is at full alpha.
		tableMat.mainTextureOffset = worldCoord[world];
		
		t = 0;
		
		while(t < 1)
		{
			t += Time.deltaTime * 10;
			coverColor.a = 1-t;
			tableCover.color = coverColor;
			
			yield return null;
		}
	}

	/// <summary>
	/// Unlike SelectWorld, this does not compare against oldChapter, plays no sound, does not
	/// animate the button and does not fade the table.
	/// </summary>
	public void SelectWorldNoAnim(int chapter)
	{
		whichChapter.text = "Chapter "+(chapter+1);

		for (int a = 0; a < buttons.Length; a++)
		{
			if(a == chapter){ buttons[a].SetActive(true); worldButton[a].color = Color.white; }
			else{ buttons[a].SetActive(false); worldButton[a].color = worldToggleColor; }
		}

		tableMat.mainTextureOffset = worldCoord[chapter];
		oldChapter = chapter;
	}

	/// <summary>
	/// Chapter indexes nucleus and worldButton, so it must be below both lengths.
	/// </summary>
	public void UnlockNucleus(int chapter)
	{
		// UnlockNucleuso and RemoveNucleus both read this field. RemoveNucleus reads it 3 s after
		// the animation ends, so a second UnlockNucleus call before then changes which nucleus
		// gets deactivated.
		nucleusToUnlock = chapter;
		StartCoroutine(UnlockNucleuso());
	}

	void RemoveNucleus()
	{
		nucleus[nucleusToUnlock].SetActive(false);
	}

	IEnumerator UnlockNucleuso()
	{
		cam.transform.position = camNucleusRef.position;
		cam.transform.rotation = camNucleusRef.rotation;
		cam.fieldOfView = 80;
		BottomPanel.SetActive(false);
		CheckerPanel.SetActive(false);

		menuSound.PlayNucleusUnlock();
		nucleus[nucleusToUnlock].SetActive(true);
		// FindChild returns null when no child has that name, so a nucleus without a "MegaVirus
		// Gass" child throws here.
		nucleus[nucleusToUnlock].transform.FindChild("MegaVirus Gass").GetComponent<ParticleSystem>().Stop();

		// Holds the close-up for 2.5 s before the camera starts moving.
		yield return new WaitForSeconds(2.5f);
		
		float t = 0;
		Vector3 currentPos = camNucleusRef.position;
		Vector3 toPos = camMapRef.position;
		Quaternion rot1 = camNucleusRef.rotation;
		Quaternion rot2 = camMapRef.rotation;
		// The nucleus flies toward its chapter's world toggle while shrinking from full size to
		// zero.
		Vector3 nucleusTarget = worldButton[nucleusToUnlock].transform.position;
		Vector3 nucleusPos = nucleus[nucleusToUnlock].transform.position;
		
		while(t < 1)
		{
			cam.transform.position = Vector3.Lerp(currentPos, toPos, t);
			cam.fieldOfView = Mathf.Lerp(80, 31, t);
			cam.transform.rotation = Quaternion.Lerp(rot1, rot2, t);
			nucleus[nucleusToUnlock].transform.position = Vector3.Lerp(nucleusPos, nucleusTarget, t);

			nucleus[nucleusToUnlock].transform.localScale = Vector3.Lerp(Vector3.one, Vector3.zero, t);

			// t is increased after it is used, so the loop lasts about 2.4 s. At 60 fps t grows by
			// about 0.0069 per frame, and the last pass uses a t just below 1, leaving the camera
			// a hair short of camMapRef and the field of view near 31.
			t += Time.deltaTime / 2.4f;
			yield return null;
		}

		// The ball is hidden at once, while the whole nucleus object is deactivated by the Invoke
		// 3 s later.
		nucleus[nucleusToUnlock].transform.FindChild("Ball").GetComponent<Renderer>().enabled = false;
		Invoke("RemoveNucleus",3f);
		levelSelectPanel.SetActive(true);
		BottomPanel.SetActive(true);
		CheckerPanel.SetActive(true);
		// SendMessage looks these methods up by name on menuMaster's components; with the default
		// options, a message that no component receives logs an error.
		menuMaster.SendMessage("ResumeLevelCheck");
		menuMaster.SendMessage("ResumeCam");

		// Index 2 is the third chapter.
		if(nucleusToUnlock == 2)
			menuMaster.SendMessage("RateGamePromptLvl10");
		
	}
}
