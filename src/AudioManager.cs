/*
 * Plays sound effects and background music from AudioSources assigned in the inspector, choosing
 * the effect by a SOUNDEFFECT value. The saved "music" and "sound" PlayerPrefs values, both
 * defaulting to 1, decide whether music is audible and whether effects play at all. Switching
 * between the title and race tracks fades the single music source out, swaps its clip and fades it
 * back in.
 */
using System.Collections;
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.SceneManagement;

public class AudioManager : MonoBehaviour
{
	public AudioSource swipeAS;
	public AudioSource uiAS;
	public AudioSource levelCompletedAS;
	public AudioSource respawnAS;
	public AudioSource CounDownAS;
	public AudioSource bottlebreak;
	public AudioSource bottleSideHitAS;
	public AudioSource slideAS;

	public AudioSource musicAudioSource;

	public AudioClip racingMusic;
	public AudioClip TitleMusic;


	private bool isMusicOn = true;

	//Singleton

	static AudioManager _instance = null;
	/// <summary>
	/// Same lookup as the other managers: the cached instance, one found in the scene, or a new
	/// component on a hidden GameObject.
	/// </summary>
	public static AudioManager getInstance
	{
		get
		{
			if (!_instance)
			{
				_instance = FindObjectOfType(typeof(AudioManager)) as AudioManager;
				if (_instance == null)
				{
					GameObject container = new GameObject();
					container.hideFlags = HideFlags.HideAndDontSave;
					_instance = container.AddComponent(typeof(AudioManager)) as AudioManager;
				}
			}
			return _instance;
		}
	}

	void Awake()
	{
		// Only the first instance to wake is kept; a later duplicate destroys its GameObject,
		// though the rest of this Awake still runs for it.
		if (_instance == null)
			_instance = this;
		else {
			Destroy(gameObject);
		}

		// Music starts at volume 0 when the saved "music" value is anything other than 1.
		if (PlayerPrefs.GetInt ("music", 1) == 1) {
			musicAudioSource.volume = 1;
			isMusicOn = true;
		}
		else
		{
			isMusicOn = false;
			musicAudioSource.volume = 0;
		}
	}

	// Update is called once per frame
	void Update()
	{

	}


	/// <summary>
	/// Only changes volume and writes no PlayerPrefs, so the fade coroutines still follow the saved
	/// "music" value.
	/// </summary>
	public void UpdateMusic(bool turnon)
	{
		if(turnon){
			musicAudioSource.volume = 1;
		}
		else
		{
			musicAudioSource.volume = 0;
		}
	}

	public void PlayEffect(SOUNDEFFECT effect)
	{
		// Every effect is gated by the saved "sound" value, read on each call; the cases that only
		// break play nothing.
		if (PlayerPrefs.GetInt ("sound", 1) == 1) {
			switch (effect) {
			case SOUNDEFFECT.UITAP:
				uiAS.Play ();
				break;
			case SOUNDEFFECT.SLIDE:
				slideAS.Play ();
				break;
			case SOUNDEFFECT.RESPAWN:
				respawnAS.Play ();
				break;
			case SOUNDEFFECT.NOCOINS:
				break;
			case SOUNDEFFECT.ONUPGRADE:
				break;
			case SOUNDEFFECT.BOTTLEBREAK:
				bottlebreak.Play ();
				break;
			case SOUNDEFFECT.TIMETRAVEL:
				break;
			case SOUNDEFFECT.COUNTDOWN:
				CounDownAS.Play ();
				break;
			case SOUNDEFFECT.ADDXP:
				break;
			case SOUNDEFFECT.ADDCOIN:
				break;
			case SOUNDEFFECT.BOTTLESIDEHIT:
				bottleSideHitAS.Play ();
				break;
			case SOUNDEFFECT.ITEMUNLOCKED:
				break;
			case SOUNDEFFECT.SWIPE:
				swipeAS.Play ();
				break;
			case SOUNDEFFECT.LEVELCOMPLETE:
				levelCompletedAS.Play ();
				break;
			default:
				break;
			}
		}
	}

	/// <summary>
	/// 0 fades to the title track; any other value fades to the race track.
	/// </summary>
	public void ChangeMusic(int into)
	{
        if(into==0)
        {
            StartCoroutine (FadeMusicFromRaceToTitle());
        }
        else
        {
            StartCoroutine (FadeMusicFromTitleToRace ());
        }
	}

	IEnumerator FadeMusicFromTitleToRace()
	{
		// With music off, nothing fades and the clip is not swapped.
		if (PlayerPrefs.GetInt ("music", 1) == 1) {
			// Volume drops 0.03 per step and AudioSource clamps it at 0, so fading from 1 takes
			// about 34 steps of at least one frame each.
			while (musicAudioSource.volume > 0) {
				musicAudioSource.volume -= 0.03f;
				yield return new WaitForSeconds (0.01f);
			}
			musicAudioSource.clip = racingMusic;
			musicAudioSource.Play ();
			// Fades back in by 0.05 per step to about 0.8, roughly 16 steps, whereas the title
			// track returns to full volume.
			while (musicAudioSource.volume < 0.8f) {
				musicAudioSource.volume += 0.05f;
				yield return new WaitForSeconds (0.01f);
			}
		}
		yield return null;
	}

	IEnumerator FadeMusicFromRaceToTitle()
	{
		if (PlayerPrefs.GetInt ("music", 1) == 1) {
			while (musicAudioSource.volume > 0) {
				musicAudioSource.volume -= 0.03f;
				yield return new WaitForSeconds (0.01f);
			}
			musicAudioSource.clip = TitleMusic;
			musicAudioSource.Play ();
			while (musicAudioSource.volume < 1) {
				musicAudioSource.volume += 0.05f;
				yield return new WaitForSeconds (0.01f);
			}
		}
		yield return null;
	}

}
