using UnityEngine;
using System.Collections;

/// <summary>
/// The menu's music and sound effects. The music's position is kept across scenes, so the menu
/// music picks up where it was when the player comes back from a level.
/// </summary>
public class MenuSound : MonoBehaviour
{
	static public MenuSound instance;
	static float bgmTime;

	public AudioSource bgm;
	public AudioSource sfx;
	public AudioClip[] menuSounds;
	public AudioClip nucleusUnlock;

	void Awake()
	{
		instance = this;
	}

	void Start()
	{
		bgm.Play();
		bgm.time = bgmTime;
	}

	public void PlayMenuSound(int i)
	{
		sfx.PlayOneShot(menuSounds[i]);
	}

	public void PlayNucleusUnlock()
	{
		sfx.PlayOneShot(nucleusUnlock);
	}

	public void StoreBGMTime()
	{
		bgmTime = bgm.time;
	}

	// Same ducked level as SoundMaster.DuckBGM; muted music stays silent.
	public void DuckBGM()
	{
		bgm.volume = Globals.soundOn ? 0.2f : 0;
	}

	public void ToggleBGM(bool on)
	{
		bgm.volume = on ? 1 : 0;
	}
}
