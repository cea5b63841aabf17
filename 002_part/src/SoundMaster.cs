/*
 * Plays the level's music and sound effects through several AudioSources. IntroMusic picks clips
 * by whichTrack: most tracks play an intro on IntroBeat, wait a fixed time, then start the main
 * clip on theBgmusic only if Globals.timer.GetTime() is above 30. Overtures play at once, and boss
 * tracks first wait for BossTrackStart unless in arcade mode. CountDown cross-fades from the music
 * to a countdown clip, DuckBGM and UnDuckBGM lower and restore both sources, and Pause and Resume
 * save and restore their positions. Globals.soundOn is the mute state: CheckBGM and ToggleBGM set
 * both sources to 1 or 0, and CountDown, UnDuckBGM, FadeOut and IntroMusic's 0.7 settings are
 * skipped when it is off.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class SoundMaster : MonoBehaviour
{
	public bgTrack whichTrack;
	// ********* AUDIO SOURCES *********

	[HeaderAttribute("AudioSources")]
	public AudioClip[] audioArray;
	public AudioSource sfx;
	public AudioSource audio1;
	public AudioSource theBgmusic;
	public AudioSource IntroBeat;

	// ********** BackGround Musics **********
	[HeaderAttribute("BGM")]
	public AudioClip bgm1;
	public AudioClip bgm2;
	public AudioClip bgm3;
	public AudioClip bgm4;
	public AudioClip bgm5;
	public AudioClip bgm6;

	// ********** Intro ***********
	[HeaderAttribute("Intros")]
	public AudioClip intro1;
	public AudioClip intro2;
	public AudioClip intro3;
	public AudioClip intro4;
	public AudioClip intro5;
	public AudioClip intro6;

	// ********** Boss Musics **********
	[HeaderAttribute("Boss Tracks")]
	public AudioClip boss1;
	public AudioClip boss2Intro;
	public AudioClip boss2Main;
	public AudioClip boss3Intro;
	public AudioClip boss3Main;

	// ********* Boss Musics Crowd *********
	[HeaderAttribute("Boss 30Secs")]		
	public AudioClip bossCount1;
	public AudioClip bossCount2;
	public AudioClip bossCount3;

	// ********** Count Down **********
	[HeaderAttribute("CountDowns")]
	public AudioClip countdownclip1;
	public AudioClip countdownclip2;
	public AudioClip countdownclip3;
	public AudioClip countdownclip4;
	public AudioClip countdownclip5;
	public AudioClip countdownclip6;
	
	// ********* Overture Tracks *******
	[HeaderAttribute("Overtures")]
	public AudioClip ova1;
	public AudioClip ova2;
	public AudioClip ova3;
	public AudioClip ova4;
	
	// ********** Ending Track **********
	[HeaderAttribute("Endings")]
	public AudioClip endingTrack;
	public AudioClip endingTrack2;
	public AudioClip endingLoseTrack;
    public AudioSource blueLaser;
    //////// PAUSE SOUND ICON

    public UIToggle pauseSoundIcon;
    
	/// <summary>
	/// track1 and track1Time hold theBgmusic's playing state and position, track2 and track2Time
	/// IntroBeat's, as captured by Pause for Resume.
	/// </summary>
	private bool track1;
	private bool track2;
	private float track1Time;
	private float track2Time;
    private bool paused;
	private bool bossTrackStart;
	/// <summary>
	/// Makes the first ToggleBGM call do nothing but set this flag.
	/// </summary>
	private bool virginPause;
	
	public virtual AudioSource blueLaserSrc
	{
		get
		{
			return blueLaser;
		}
	}

	public virtual void Start()
	{
		virginPause = bossTrackStart = false;
		// Volumes are set from Globals.soundOn before the music coroutine starts, so a muted game
		// starts its tracks silent.
		CheckBGM();
		StartCoroutine(IntroMusic());
	}

	public virtual IEnumerator IntroMusic()
	{
		switch (whichTrack)
		{			
		case bgTrack.track1:
			theBgmusic.clip = bgm1;
			IntroBeat.clip = intro1;
			yield return null;
			IntroBeat.Play();
			// The 8 second wait is fixed; if GetTime() has dropped to 30 or below by then, the
			// main clip is not started here.
			yield return new WaitForSeconds(8f);
			if (Globals.timer.GetTime() > 30)
				theBgmusic.Play();
			break;
		case bgTrack.track2:
			theBgmusic.clip = bgm2;
			IntroBeat.clip = intro2;
			yield return null;
			IntroBeat.Play();
			yield return new WaitForSeconds(23.96f);
			if (Globals.timer.GetTime() > 30)
				theBgmusic.Play();
			break;
		case bgTrack.track3:
			theBgmusic.clip = bgm3;
			IntroBeat.clip = intro3;
			// Only when sound is on, so a muted source is not raised back to 0.7; tracks 1 and 2
			// keep the volume CheckBGM set.
			if (Globals.soundOn)
			{
				IntroBeat.volume = 0.7f;
				theBgmusic.volume = 0.7f;
			}
			yield return null;
			IntroBeat.Play();
			
			yield return new WaitForSeconds(17.94f);
			if (Globals.timer.GetTime() > 30)
				theBgmusic.Play();
			break;
		case bgTrack.track4:
			theBgmusic.clip = bgm4;
			IntroBeat.clip = intro4;
			if (Globals.soundOn)
			{
				IntroBeat.volume = 0.7f;
				theBgmusic.volume = 0.7f;
			}
			yield return null;
			IntroBeat.Play();
			yield return new WaitForSeconds(24f);
			if (Globals.timer.GetTime() > 30)
				theBgmusic.Play();
			break;
		case bgTrack.track5:
			theBgmusic.clip = bgm5;
			IntroBeat.clip = intro5;
			if (Globals.soundOn)
			{
				IntroBeat.volume = 0.7f;
				theBgmusic.volume = 0.7f;
			}
			yield return null;
			IntroBeat.Play();
			yield return new WaitForSeconds(30.3f);
			if (Globals.timer.GetTime() > 30)
				theBgmusic.Play();
			break;
		case bgTrack.track6:
			theBgmusic.clip = bgm6;
			IntroBeat.clip = intro6;
			if (Globals.soundOn)
			{
				IntroBeat.volume = 0.7f;
				theBgmusic.volume = 0.7f;
			}
			yield return null;
			IntroBeat.Play();
			yield return new WaitForSeconds(15.97f);
			if (Globals.timer.GetTime() > 30)
				theBgmusic.Play();
			break;
		case bgTrack.overture1:
			theBgmusic.clip = ova1;
			if (Globals.soundOn)
			{
				IntroBeat.volume = 0.7f;
				theBgmusic.volume = 0.7f;
			}
			yield return null;
			theBgmusic.Play();
			break;
		case bgTrack.overture2:
			theBgmusic.clip = ova2;
			if (Globals.soundOn)
			{
				IntroBeat.volume = 0.7f;
				theBgmusic.volume = 0.7f;
			}
			yield return null;
			theBgmusic.Play();
			break;
		case bgTrack.overture3:
			theBgmusic.clip = ova3;
			if (Globals.soundOn)
			{
				IntroBeat.volume = 0.7f;
				theBgmusic.volume = 0.7f;
			}
			yield return null;
			theBgmusic.Play();
			break;
		case bgTrack.overture4:
			theBgmusic.clip = ova4;
			if (Globals.soundOn)
			{
				IntroBeat.volume = 0.7f;
				theBgmusic.volume = 0.7f;
			}
			yield return null;
			theBgmusic.Play();
			break;
			
		case bgTrack.boss1:
			// Polls every 0.03 seconds; bossTrackStart is reset only in Start, so once
			// BossTrackStart has been called, later boss tracks do not wait.
			if (!Globals.arcadeMode)
				while (!bossTrackStart)
					yield return new WaitForSeconds(0.03f);
			theBgmusic.clip = boss1;
			theBgmusic.Play();
			break;
		case bgTrack.boss2:
			if (!Globals.arcadeMode)
				while (!bossTrackStart)
					yield return new WaitForSeconds(0.03f);
			theBgmusic.clip = boss2Main;
			IntroBeat.clip = boss2Intro;
			yield return null;
			IntroBeat.Play();
			yield return new WaitForSeconds(8f);
			if (Globals.timer.GetTime() > 30)
				theBgmusic.Play();
			break;
		case bgTrack.boss3:
			if (!Globals.arcadeMode)
				while (!bossTrackStart)
					yield return new WaitForSeconds(0.03f);
			theBgmusic.clip = boss3Main;
			IntroBeat.clip = boss3Intro;
			yield return null;
			IntroBeat.Play();
			yield return new WaitForSeconds(16f);
			if (Globals.timer.GetTime() > 30)
				theBgmusic.Play();
			break;
		}
	}

	public virtual void BossTrackStart()
	{
		bossTrackStart = true;
	}

	/// <summary>
	/// An index outside audioArray throws IndexOutOfRangeException.
	/// </summary>
	public virtual void PlaySound(int ArrayIndex)
	{
		sfx.PlayOneShot(audioArray[ArrayIndex]);
	}

	public virtual void PlayDynamicSound(int ArrayIndex, float thePitch)
	{
		// The pitch stays on audio1 for later calls.
		audio1.pitch = thePitch;
		audio1.PlayOneShot(audioArray[ArrayIndex]);
	}
	
	
	public virtual IEnumerator CountDown()
	{
		if (Globals.soundOn)
		{
			switch (whichTrack)
			{
			case bgTrack.track1:
				IntroBeat.clip = countdownclip1;
				break;
			case bgTrack.track2:
				IntroBeat.clip = countdownclip2;
				break;
			case bgTrack.track3:
				IntroBeat.clip = countdownclip3;
				break;
			case bgTrack.track4:
				IntroBeat.clip = countdownclip4;
				break;
			case bgTrack.track5:
				IntroBeat.clip = countdownclip5;
				break;
			case bgTrack.track6:
				IntroBeat.clip = countdownclip6;
				break;				
			case bgTrack.boss1:
				IntroBeat.clip = bossCount1;
				break;
			case bgTrack.boss2:
				IntroBeat.clip = bossCount2;
				break;
			case bgTrack.boss3:
				IntroBeat.clip = bossCount3;
				break;
			// Overtures reuse the countdown clips of tracks 1 to 4.
			case bgTrack.overture1:
				IntroBeat.clip = countdownclip1;
				break;
			case bgTrack.overture2:
				IntroBeat.clip = countdownclip2;
				break;
			case bgTrack.overture3:
				IntroBeat.clip = countdownclip3;
				break;
			case bgTrack.overture4:
				IntroBeat.clip = countdownclip4;
				break;
			}
			IntroBeat.volume = 0f;
			IntroBeat.Play();
			
			// IntroBeat rises 0.5 per second, so the fade takes about 1.4 seconds; theBgmusic
			// drops by the same amount, e.g. from 1 to about 0.3, before it is stopped and reset
			// to 0.7 for the next play.
			while (IntroBeat.volume < 0.7f)
			{
				IntroBeat.volume += Time.deltaTime / 2;
				theBgmusic.volume -= Time.deltaTime / 2;
				yield return null;
			}
			theBgmusic.Stop();
			theBgmusic.volume = .7f;
		}
	}
	
	public virtual void DuckBGM()
	{
		// Muted music stays silent.
		if (!Globals.soundOn)
			return;
		theBgmusic.volume = 0.2f;
		IntroBeat.volume = 0.2f;
	}
	
	public virtual IEnumerator UnDuckBGM()
	{
		// Raises both sources from the ducked 0.2 to full volume over about 0.8 seconds, then sets
		// exactly 1 to remove the overshoot. Muted music stays silent.
		if (!Globals.soundOn)
			yield break;
		while (theBgmusic.volume < 1)
		{
			theBgmusic.volume += Time.deltaTime;
			IntroBeat.volume += Time.deltaTime;
			yield return null;
		}
		theBgmusic.volume = IntroBeat.volume = 1;
	}
	
	public virtual void PlayEnding()
	{
		theBgmusic.Stop();
		IntroBeat.Stop();
		// Outside simulation mode the second ending is used; PlayArcadeEnding always uses the
		// first.
		if (Globals.timer.simulation)
			theBgmusic.clip = endingTrack;
		else
			theBgmusic.clip = endingTrack2;
		theBgmusic.Play();
	}
	public virtual void PlayArcadeEnding()
	{
		theBgmusic.Stop();
		IntroBeat.Stop();
		theBgmusic.clip = endingTrack;
		theBgmusic.Play();
	}
	public virtual IEnumerator FadeOut()
	{
		if (Globals.soundOn)
		{
			// Fades the legacy audio source on this GameObject, not the named sources; t grows 1.1
			// per second, so the fade lasts about 0.9 seconds.
			float vol = audio.volume;
			float t = 0f;
			while (t < 1f)
			{
				audio.volume = Mathf.Lerp(vol, 0, t);
				t += Time.deltaTime * 1.1f;
				yield return null;
			}
		}
	}
	
	public virtual void Pause()
	{
		// The guard keeps a second Pause from overwriting the saved state with the already paused
		// sources.
		if (!paused)
		{
			paused = true;
			track1 = theBgmusic.isPlaying;
			track2 = IntroBeat.isPlaying;
			track1Time = theBgmusic.time;
			track2Time = IntroBeat.time;
			theBgmusic.Pause();
			IntroBeat.Pause();
			PlaySound(25);
		}
	}
	
	public virtual void Resume()
	{
		if (track1)
		{
			// Play comes before setting time, and only sources that were playing at Pause are
			// restarted.
			theBgmusic.Play();
			theBgmusic.time = track1Time;
		}
		if (track2)
		{
			IntroBeat.Play();
			IntroBeat.time = track2Time;
		}             
		paused = false;
		PlaySound(26);
	}
	
	public virtual void StopSound()
	{
		theBgmusic.Stop();
	}
	
	public virtual void PlayBlueLaser()
	{
		blueLaser.Play();
	}

	public virtual IEnumerator Boss1Increase()
	{
		if (Globals.timer.GetTime() > 30)
		{
			// Stop rewinds the clip, so after the 1.5 second gap the music restarts from its
			// beginning; the 0.05 pitch rise adds up over calls.
			theBgmusic.Stop();
			theBgmusic.pitch += 0.05f;
			yield return new WaitForSeconds(1.5f);
			theBgmusic.Play();
		}
	}
	
	public virtual void ArcadeLvlUp()
	{
		StopSound();
		whichTrack++;
		
		// Steps through bgTrack in declaration order and wraps any value past boss3 back to
		// track1.
		if (whichTrack > bgTrack.boss3)
			whichTrack = bgTrack.track1;
		
		StartCoroutine(IntroMusic());
		print("Now Playing Track: " + (int)whichTrack + " which is called " + whichTrack);
	}

	public virtual void PauseBossTrack()
	{
		if (Globals.timer.GetTime() <= 30)
		{
			if (IntroBeat.isPlaying)
				IntroBeat.Pause();
		}
	}

	public virtual IEnumerator ResumeBossTrack()
	{
		if (Globals.timer.GetTime() <= 30)
		{
			if (!IntroBeat.isPlaying)
			{
				IntroBeat.volume = 0f;
				// Rewinds one second, not below 0, then fades IntroBeat in from 0 to 0.7 over
				// about 0.7 seconds.
				IntroBeat.time = Mathf.Max(0, IntroBeat.time - 1);
				IntroBeat.Play();

				while (IntroBeat.volume < 0.7f)
				{
					IntroBeat.volume += Time.deltaTime;
					yield return null;
				}
				IntroBeat.volume = 0.7f;
			}
		}
	}
	
	public virtual void ToggleBGM()
	{
		// The first call is swallowed; each later call flips Globals.soundOn and sets both sources
		// to 1 or 0.
		if (!virginPause)
		{
			virginPause = true;
			return;
		}
		Globals.soundOn = !Globals.soundOn;
		IntroBeat.volume = theBgmusic.volume = Globals.soundOn ? 1 : 0;
		print("DA VOLUME IZ : " + theBgmusic.volume);
	}
	
	public virtual void CheckBGM()
	{
		print("Checking sound and it says : " + Globals.soundOn);
		IntroBeat.volume = theBgmusic.volume = Globals.soundOn ? 1 : 0;
		// The toggle is set to the opposite of soundOn, so it is on while sound is muted.
		pauseSoundIcon.Set(!Globals.soundOn);
	}

}
