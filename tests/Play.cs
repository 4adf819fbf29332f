// Each test starts clean on the example's scenes and drives them through the stand-in's frames.
using System.Linq;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using UnityEngine;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

public abstract class Play
{
	protected Play ()
	{
		Scenes.Register();
		Engine.Reset();
		MenuManager.alreadyReadInstructions = false;
	}

	protected static MenuManager menu => MenuManager.instance;
	protected static GameManager game => GameManager.instance;

	// The keys are down for one frame; a second frame lets the next prompt start.
	protected static void Press (params KeyCode[] keys)
	{
		Engine.keys.UnionWith(keys);
		Engine.Frame();
		Engine.Frame();
	}

	protected static void PressEach (params KeyCode[] keys)
	{
		foreach (KeyCode key in keys)
			Press(key);
	}

	protected static void Tap (int fingers)
	{
		Engine.touches = fingers;
		Engine.Frame();
	}

	protected static void Wait (double seconds) => Engine.Wait(seconds);

	// The clips that a source played since the last call, without the language folder and the variant.
	protected static List<string> Said (string source = "MenuManager")
	{
		List<string> said = Engine.lines.Where(l => l.StartsWith("play ") && l.EndsWith("@" + source))
			.Select(l => Regex.Replace(l.Split(' ')[1], @"^Sfx-en/(Menu/)?|_\d$", "")).ToList();
		Engine.lines.Clear();
		return said;
	}

	protected static bool Printed (string line) => Engine.lines.Contains(line);

	// The main list, in the menu that comes back after the intro was heard; full is the paid edition.
	protected static void MainList (bool full = false)
	{
		MenuManager.alreadyReadInstructions = true;
		Engine.LoadScene("Menu");
		if (full)
			menu.gameType = MenuManager.GameType.Full;
		Engine.Frame();
		Engine.Frame();
		Said();
	}

	// From the vehicle list: the first vehicle, its engine, start, the channel check, ready and loading.
	protected static void FirstVehicleToRace ()
	{
		PressEach(KeyCode.Tab, KeyCode.Return);
		Wait(3);
		PressEach(KeyCode.Return, KeyCode.Return);
		Wait(3);
		Press(KeyCode.Return);
		Wait(1.5);
	}

	// The Game scene on that track, with the settings that came from the menu.
	protected static void Race (int track, bool tournament = false, bool championship = false)
	{
		Engine.LoadScene("Menu");
		TrackCarType.instance.trackNum = track;
		TrackCarType.instance.tournamentMode = tournament;
		TrackCarType.instance.championshipMode = championship;
		Engine.LoadScene("Game");
		Engine.Frame();
		Engine.lines.Clear();
	}

	protected static AudioSource Source (string name) => GameObject.Find(name).GetComponent<AudioSource>();
}
