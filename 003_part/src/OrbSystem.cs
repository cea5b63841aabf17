/*
 * Counts collected orbs against per-colour requirements, shows the yellow count as
 * collected/required, and returns all four counts and requirements through out parameters.
 */
using UnityEngine;

public class OrbSystem : MonoBehaviour {

	public TimerSystem theTimeSystem;

	public int yellowReq;
	public int redReq;
	public int blueReq;
	public int greenReq;

	public UILabel yellowText;
	public UILabel blueText;
	public UILabel greenText;
	public UILabel redText;

	private int yellowOrbScore = 0;
	private int redOrbScore = 0;
	private int greenOrbScore = 0;
	private int blueOrbScore= 0;

	void Start()
	{
		yellowText.text = yellowOrbScore.ToString() + "/" + yellowReq.ToString();
	}

	public void IncreaseOrbs(string color)
	{
		switch(color)
		{
		// Only "yellow" matches, so any other string changes nothing. With yellowReq 5, the third
		// call shows "3/5".
		case "yellow": yellowOrbScore++; yellowText.text = yellowOrbScore.ToString() + "/" +yellowReq.ToString(); break;
		}
	}
	
	public void RequestOrbs(out int yellow, out int red, out int green, out int blue, out int yReq , out int rReq, out int gReq, out int bReq)
	{	
		yellow = yellowOrbScore;
		red = redOrbScore;
		green = greenOrbScore;
		blue = blueOrbScore;
		
		yReq = yellowReq;
		rReq = redReq;
		gReq = greenReq;
		bReq = blueReq;
	}
}
