/*
 * The race's voice. Speaks the idle reminders that GameManager asks for and, once YouWin starts
 * GameFinish, the end of the race. After that speech a tournament or championship race that the
 * car finished with damage of at most 80 opens the tournament menu, or its finish prompt after the
 * last race.
 */
using UnityEngine;
using System.Collections;

public class AudioManager : MonoBehaviour
{
	public static AudioManager instance { get; private set; }
	public enum Speech { PressEnter, UseArrowKeys, PressToMenu }
	public bool trackFinished;

	void Awake ()
	{
		instance = this;
	}

	public void Speak (Speech speech, int variants)
	{
		switch (speech)
		{
			case Speech.PressEnter:
				Say("press_enter", variants);
				break;
			case Speech.UseArrowKeys:
				Say("use_arrow_keys", variants);
				break;
			case Speech.PressToMenu:
				Say("press_to_menu", variants);
				break;
		}
	}

	/// <summary>
	/// Plays a clip from the language's Sfx folder. As in MenuManager.SayClip, a count of 0 loads the
	/// bare name and any other count one of the English variants _0 to _(count - 1).
	/// </summary>
	void Say (string clipName, int variants)
	{
		if (variants != 0 && GameManager.instance.language == GameManager.Language.English)
		{
			clipName += "_" + Random.Range(0, variants);
		}
		GetComponent<AudioSource>().clip = Resources.Load("Sfx" + GameManager.instance.langFolder + "/" + clipName) as AudioClip;
		GetComponent<AudioSource>().Play();
	}

	public IEnumerator GameFinish ()
	{
		// The finish screen's idle time waits while this speech plays.
		GameManager.instance.waitForSpeech = true;
		Say("race_finished", 0);
		while (GetComponent<AudioSource>().isPlaying)
		{
			yield return null;
		}
		GameManager.instance.waitForSpeech = false;

		if ((TrackCarType.instance.tournamentMode || TrackCarType.instance.championshipMode) && GameManager.instance.damageAmount <= 80)
		{
			// A tournament ends at its goal track; a championship runs tracks 1 to 40 and ends at
			// the last track of nation 8.
			bool lastRace;
			if (TrackCarType.instance.tournamentMode)
				lastRace = TrackCarType.instance.trackNum >= PlayerPrefs.GetInt("tournamentTrackGoal", 0);
			else
				lastRace = TrackCarType.instance.trackNum >= 40;

			if (lastRace)
				GameManager.instance.tournamentMenuActiveFinished = true;
			else
				GameManager.instance.tournamentMenuActive = true;
		}
	}
}
