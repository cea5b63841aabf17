/*
 * Runs in a loading scene. It frees memory, waits a frame, then asynchronously loads the scene
 * named in the static levelToLoad, or the level select scene when none is set.
 */
using System;
using System.Collections;
using UnityEngine;
[Serializable]
public class LevelLoader : MonoBehaviour {
	[NonSerialized]
	public static string levelToLoad;
	public LevelLoader() {
	}
	public virtual IEnumerator Start() {
		print("INITIATING LEVEL LOADER");
		// Collects garbage, then yields one frame before starting the load.
		System.GC.Collect(); yield return null; 
		print("Garbage COLLECTED");
		if(levelToLoad != null) Application.LoadLevelAsync(levelToLoad);
		else {
			print ("Unable to Load level");
			Application.LoadLevelAsync("Level Select");
		}
	}
	public virtual void Main() {
	}
		
}
