/*
 * Copies scene references set in the inspector into static fields, so other scripts can reach the
 * master script, effects, sound, spawner and timer through Globals. It also resets the game-state
 * flags each time the scene loads. Static values outlive a scene, so Awake is what clears them. In
 * arcade mode it picks star requirements by scene name.
 */
using System;
using UnityEngine;
[Serializable]
public class Globals : MonoBehaviour {
	[NonSerialized]
	public static MASTERSCRIPT mS;
	[NonSerialized] 
	public static FxCommander fX;
	[NonSerialized]
	public static SoundMaster sfx;
	[NonSerialized]
	public static bool soundOn = true;
	[NonSerialized]
	public static SpawnerFullNucleus_v2 spawner;
	[NonSerialized]
	public static TimerSystem timer;
	[NonSerialized]
	public static bool blueOrbSpawn;
	[NonSerialized]
	public static bool fingerIsDown;
	[NonSerialized]
	public static bool gameActive;
	[NonSerialized]
	public static bool spawnActive;
	[NonSerialized]
	public static bool bossFight;
	[NonSerialized]
	public static bool inverted;
	[NonSerialized]
	public static bool boss1Active;
	[NonSerialized]
	public static bool boss2Active;
	[NonSerialized]
	public static bool boss3Active;
	[NonSerialized]
	public static bool boss4Active;
	[NonSerialized]
	public static bool arcadeMode;
	
	public MASTERSCRIPT theMaster;
	public FxCommander theFxCommander;
	public SoundMaster theSoundMaster;
	public SpawnerFullNucleus_v2 theSpawner;
	public TimerSystem theTimer;
	public bool m_bossFight;
	public bool isArcadeMode;
	
	/// <summary>
	/// Bosses, inversion and finger state always start cleared. bossFight and arcadeMode come from
	/// this object's inspector fields.
	/// </summary>
	public virtual void Awake() {
		mS = theMaster;
		fX = theFxCommander;
		sfx = theSoundMaster;
		spawner = theSpawner;
		timer = theTimer;
		gameActive = false;
		spawnActive = true;
		fingerIsDown = false;
		bossFight = m_bossFight;
		inverted = false;
		arcadeMode = isArcadeMode;
		
		boss1Active = boss2Active = boss3Active = boss4Active = false;
		if(arcadeMode) SetArcadeReq();
	}
	/// <summary>
	/// Clears both flags, stopping play and spawning.
	/// </summary>
	public virtual void GameOver() {
		gameActive = false;
		spawnActive = false;
	}
	/// <summary>
	/// Only the two arcade scene names pass thresholds to the timer. Any other scene leaves the
	/// timer untouched.
	/// </summary>
	public virtual void SetArcadeReq() {
		if(Application.loadedLevelName == "ARCADE_Normal")
			timer.SetArcadeReq(MenuMaster.arcadeNormalStarReq1, MenuMaster.arcadeNormalStarReq2, MenuMaster.arcadeNormalStarReq3);
		else if(Application.loadedLevelName == "ARCADE_Hard")
			timer.SetArcadeReq(MenuMaster.arcadeHardStarReq1, MenuMaster.arcadeHardStarReq2, MenuMaster.arcadeHardStarReq3);
	}
	public virtual void Main() {
	}
		
}
