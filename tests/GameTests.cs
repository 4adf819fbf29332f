/*
 * Drives the Game scene through the shared Play helpers: Race loads a track, then each test steps
 * frames or waits and checks GameManager fields, scene objects and the audio lines that were
 * logged. Tests read and write fields on the GameManager instance directly and find AudioSource
 * children by object name. Coverage runs from road building and sound placement through weather,
 * the race clock and score, idle reminders, the pause menu and music toggling, to the finish menus
 * of single races, tournaments and championships.
 */
using System;
using UnityEngine;
using Xunit;
using static UnityEngine.KeyCode;
using static GameManager;

public class GameTests : Play
{
	/// <summary>
	/// Assert.Equal with a precision of 3 rounds each component to three decimals before comparing,
	/// so float error from rotations and joint positions is ignored.
	/// </summary>
	static void Near (Vector3 expected, Vector3 actual)
	{
		Assert.Equal(expected.x, actual.x, 3);
		Assert.Equal(expected.y, actual.y, 3);
		Assert.Equal(expected.z, actual.z, 3);
	}

	/// <summary>
	/// Returns null instead of throwing when the parent has no child of that name, which lets a
	/// test assert that a sound was never spawned.
	/// </summary>
	static AudioSource Child (string parent, string child = "AudioPrefab(Clone)") =>
		GameObject.Find(parent).transform.FindChild(child)?.GetComponent<AudioSource>();

	/// <summary>
	/// The 0.6 s wait lets the race_finished speech end, after which waitForSpeech is expected to
	/// be false and the finish menu takes input.
	/// </summary>
	static void Finish ()
	{
		GameObject.Find("GameManager").SendMessage("YouWin");
		Wait(0.6);
	}

	[Fact]
	public void RaceSetUpChainsTheRoadAndPlacesItsSounds ()
	{
		// Track 2: Windy1, Desert; Birds at 12 on the left, River at 42 on the right, Crowd at 72 in the middle.
		// Its data files end with a line end here, as most text files do.
		foreach (string file in new[] { "_CarsTxt/cars", "_TracksTxt/track2", "_TracksSoundsTxt/tracksound2" })
			Resources.Register(file, new TextAsset(((TextAsset)Resources.Load(file)).text + "\n"));
		Race(2);
		// Every per-piece array holds one entry for each of the 90 road pieces.
		Assert.All(new Array[] { game.trackType, game.trackDegree, game.trackAltitude, game.roadActualDegree, game.roadDegreeCar }, a => Assert.Equal(90, a.Length));
		Assert.Equal("Skyboxes/Windy1", RenderSettings.skybox.name);

		// The third piece must be a turn, so the alternation check below cannot pass on an
		// all-straight road.
		Assert.NotEqual(RoadType.GoStraight, game.trackType[2]);
		// Pieces start facing 180 degrees about Y, and each turn changes the heading only for the
		// pieces after it.
		int heading = 180;
		for (int i = 0; i < 90; i++)
		{
			Transform piece = GameObject.Find("Track" + i).transform;
			Assert.Same(GameObject.Find("TrackGenerator").transform, piece.parent);
			// Only the first piece's CarCheck starts enabled.
			Assert.Equal(i == 0, piece.FindChild("CarCheck").GetComponent<CarCheck>().enabled);
			// Odd pieces and both ends are straight, and each even piece from 4 on differs in type
			// from the even piece two places before it.
			if (i % 2 == 1 || i == 0 || i == 89)
				Assert.Equal(RoadType.GoStraight, game.trackType[i]);
			else if (i > 2)
				Assert.NotEqual(game.trackType[i - 2], game.trackType[i]);
			if (i == 0)
				continue;
			// Each piece starts at the last one's joint, with the heading reached so far; its own turn is for the next.
			Near(GameObject.Find("Track" + (i - 1)).transform.FindChild("Joint").position, piece.position);
			// The joint lies 10 units ahead along the heading: at heading 180, a piece at the
			// origin has its joint at (0, 0, -10).
			Near(piece.position + Quaternion.Euler(0, heading, 0) * new Vector3(0, 0, 10), piece.FindChild("Joint").position);
			// Example: a Medium TurnLeft reached at heading 180 gives 180 - 60 = 120, which
			// roadActualDegree must hold for that piece.
			int angle = game.trackDegree[i] == RoadDegree.Hard ? 90 : game.trackDegree[i] == RoadDegree.Medium ? 60 : 30;
			heading += game.trackType[i] == RoadType.TurnLeft ? -angle : game.trackType[i] == RoadType.TurnRight ? angle : 0;
			Assert.Equal(heading, game.roadActualDegree[i]);
		}

		(string track, string clip, Vector3 at, float volume, float distance)[] sounds = {
			("Track12", "Birds", new Vector3(5, 0, 0), 0.5f, 30), ("Track42", "River", new Vector3(-8, 0, 0), 0.8f, 40), ("Track72", "Crowd", Vector3.zero, 1, 50) };
		foreach (var s in sounds)
		{
			AudioSource sound = Child(s.track);
			Assert.Equal("Environment/" + s.clip, sound.clip.name);
			Near(s.at, sound.transform.localPosition);
			// Each sound's volume from the file is scaled by 0.33, so Birds at 0.5 plays at 0.165.
			Assert.Equal(s.volume * 0.33f, sound.volume, 4);
			Assert.Equal(s.distance, sound.maxDistance);
			Assert.True(sound.isPlaying);
		}

		AudioSource ambient = Child("Car");
		// The ground ambience plays in 2D on the car, while the weather sound below is fully 3D
		// and heard up to 100 units away.
		Assert.Equal(("Environment/Desert", 0f), (ambient.clip.name, ambient.spatialBlend));
		// With wind the ambience is halved and then scaled by 0.33: 0.33 / 2 * 0.33 ≈ 0.0545.
		Assert.Equal(0.33f / 2 * 0.33f, ambient.volume, 4);
		AudioSource wind = Child("WeatherCompass");
		Assert.Equal(("Environment/Windy1", 1f, 100f), (wind.clip.name, wind.spatialBlend, wind.maxDistance));
		Assert.Equal(0.66f, wind.volume, 4);
		Vector3 direction = TrackCarType.instance.windDirection;
		Assert.Equal(0, direction.y);
		Assert.Equal(1, direction.x * direction.x + direction.z * direction.z, 4);
		// The wind sound sits 10 units away along the negative of the wind's unit XZ direction, so
		// it is heard from where the wind comes.
		Near(-direction * 10, wind.transform.localPosition);

		// Track 02: nation digit 0 and region digit 2.
		Assert.Equal(("Loops/Loop1", 0f), (Child("Car", "JingleNation").clip.name, Child("Car", "JingleNation").volume));
		// Both jingles start silent.
		Assert.Equal(("Loops/Arm3", 0f), (Child("Car", "JingleRegion").clip.name, Child("Car", "JingleRegion").volume));
	}

	[Fact]
	public void WeatherSetsTheAmbientLevelAndTheWeatherSound ()
	{
		// Track 1 has no weather, so the ambience stays at 0.33 and nothing is spawned under
		// WeatherCompass.
		Race(1);
		Assert.Equal(0.33f, Child("Car").volume, 4);
		Assert.Null(Child("WeatherCompass"));

		Race(5);
		Assert.Equal((2, 0), (TrackCarType.instance.rainStrength, TrackCarType.instance.windStrength));
		// Rain strength 2 divides the ambience by 3 before the 0.33 scale: 0.11 * 0.33 ≈ 0.0363.
		Assert.Equal(0.33f / 3 * 0.33f, Child("Car").volume, 4);
		AudioSource rain = Child("WeatherCompass");
		// The rain plays in 2D at 0.33, centred on the compass, unlike the wind sound, which is
		// placed off-centre.
		Assert.Equal(("Environment/Rain2", 0f, 0.33f), (rain.clip.name, rain.spatialBlend, rain.volume));
		Near(Vector3.zero, rain.transform.localPosition);
	}

	[Fact]
	public void RaceClockAndScoreFollowRaceTimeAndDamage ()
	{
		Race(1);
		// raceTime advances only while isRaceStarted is set, and clearing it keeps the value
		// written below from moving during the next frame.
		game.isRaceStarted = true;
		Wait(2);
		Assert.Equal(2, game.raceTime, 1);
		game.isRaceStarted = false;
		game.raceTime = 135.7f;
		game.damageAmount = 30;
		Engine.Frame();
		// 135.7 s gives 2 min 15 s with the fraction dropped, and the score is 90 pieces times 7,
		// minus the rounded seconds, minus damage: 630 - 136 - 30 = 464.
		Assert.Equal((2, 15, 90 * 7 - 136 - 30), (game.raceMin, game.raceSec, game.finalScore));
	}

	[Fact]
	public void IdleRemindersComeAfterEightSecondsBeforeTheStartAndFourWhileDriving ()
	{
		Race(1);
		game.carStatus = CarStatus.Start;
		// Before the start the limit is eight seconds: 5 says nothing, while 8.1 says press_enter
		// and resets the idle timer to 0.
		game.timeWithoutInput = 5;
		Engine.Frame();
		Assert.Empty(Said("AudioManager"));
		game.timeWithoutInput = 8.1f;
		Engine.Frame();
		Assert.Equal(new[] { "press_enter" }, Said("AudioManager"));
		Assert.Equal(0, game.timeWithoutInput);
		game.carStatus = CarStatus.Drive;
		// While driving, 5 seconds is already past the four-second limit.
		game.timeWithoutInput = 5;
		Engine.Frame();
		Assert.Equal(new[] { "use_arrow_keys" }, Said("AudioManager"));
	}

	[Fact]
	public void PauseStopsTimeMutesTheCarAndItsMenuCyclesAndActs ()
	{
		Race(1);
		game.carStatus = CarStatus.Drive;
		Press(Escape);
		// Escape while driving freezes time and mutes the engine.
		Assert.Equal(0, Time.timeScale);
		Assert.True(Source("EngineSound").mute);
		PressEach(Tab, Tab, Tab, Tab);
		// The menu first announces pause, then Tab cycles through three items and wraps back to
		// resume_game.
		Assert.Equal(new[] { "pause", "resume_game", "return_menu", "restart", "resume_game" }, Said("PauseMenu"));
		// Return on resume_game restores time and the engine sound.
		Press(Return);
		Assert.Equal(1, Time.timeScale);
		Assert.False(Source("EngineSound").mute);

		// Taps wait in real time, so they work while time stands still. Three fingers held for half a
		// second are one tap, and leave no count behind for the next.
		for (int i = 0; i < 30; i++)
			Tap(3);
		Wait(0.3);
		// Thirty frames of three fingers count as a single tap, and that tap does not leave the
		// pause.
		Assert.Equal(0, Time.timeScale);
		Tap(1);
		Wait(0.3);
		// A one-finger tap afterwards leaves the selection on Resume, showing that no three-finger
		// count carried over.
		Assert.Equal(PauseMenu.Resume, game.pauseMenu);
		Press(Escape);
		Assert.Equal(1, Time.timeScale);

		// Two Tabs select return_menu, and leaving this way must also set timeScale back to 1.
		PressEach(Escape, Tab, Tab, Return);
		Assert.True(Printed("scene Menu"));
		Assert.Equal(1, Time.timeScale);

		Race(1);
		game.carStatus = CarStatus.Drive;
		// Three Tabs select restart, which reloads through the Loading scene.
		PressEach(Escape, Tab, Tab, Tab, Return);
		Assert.True(Printed("scene Loading"));
	}

	[Fact]
	public void MusicTogglesWithMOrFourTapsOnlyOnceTheRaceIsOn ()
	{
		Race(1);
		// Before driving, M is ignored and the music stays off.
		Press(M);
		Assert.False(Source("BackgroundMusic").isPlaying);
		game.carStatus = CarStatus.Drive;
		Press(M);
		Assert.True(Source("BackgroundMusic").isPlaying);
		// A four-finger tap toggles the music the same way M does.
		Tap(4);
		Wait(0.3);
		Assert.False(Source("BackgroundMusic").isPlaying);
	}

	[Fact]
	public void FinishEndsTheRaceSoundsThenOffersRestartOrMenu ()
	{
		Race(1);
		game.carStatus = CarStatus.Drive;
		// A single YouWin call stops the music, plays the finish jingle, speaks race_finished and
		// mutes both jingles.
		GameObject.Find("GameManager").SendMessage("YouWin");
		Assert.True(Printed("stop @BackgroundMusic") && Printed("play Music/finish @FinishJingle"));
		Assert.Equal(new[] { "race_finished" }, Said("AudioManager"));
		Assert.True(game.waitForSpeech);
		Assert.True(Source("JingleNation").mute && Source("JingleRegion").mute);
		// One frame later the race loop sound objects are destroyed.
		Engine.Frame();
		foreach (string gone in new[] { "AmbientSound", "WindSound", "AsphaltSound", "DirtSound", "BackgroundMusic" })
			Assert.Null(GameObject.Find(gone));

		// The idle time starts once the speech is over.
		Wait(0.6);
		Assert.False(game.waitForSpeech);
		// 7.5 s plus 0.6 s puts the idle time at 8.1 s, just past the eight-second limit, and at
		// 7.5 s nothing has been said yet.
		Wait(7.5);
		Assert.Empty(Said("AudioManager"));
		Wait(0.6);
		Assert.Equal(new[] { "press_to_menu" }, Said("AudioManager"));
		// After a single race, Return restarts and Escape goes back to the menu.
		Press(Return);
		Assert.True(Printed("scene Loading"));

		Race(1);
		Finish();
		Press(Escape);
		Assert.True(Printed("scene Menu"));
	}

	[Fact]
	public void TournamentFinishOffersNextTrackOrSaveAndExit ()
	{
		PlayerPrefs.SetInt("tournamentTrackGoal", 5);
		Race(3, tournament: true);
		Finish();
		// Tab then Return picks next_track: track 4 loads, and the saved progress points at it.
		PressEach(Tab, Return);
		Assert.True(Printed("scene Loading"));
		Assert.Equal((4, 4, 1), (TrackCarType.instance.trackNum, PlayerPrefs.GetInt("tournamentTrack", 0), PlayerPrefs.GetInt("inTournament", 0)));

		Race(4, tournament: true);
		Finish();
		// Two Tabs pick save_exit: the next track, 5, is saved while the current track number
		// stays 4.
		PressEach(Tab, Tab, Return);
		Assert.True(Printed("scene Menu"));
		Assert.Equal(new[] { "next_track", "save_exit" }, Said("PauseMenu"));
		Assert.Equal((4, 5), (TrackCarType.instance.trackNum, PlayerPrefs.GetInt("tournamentTrack", 0)));
	}

	[Fact]
	public void LastRaceClearsTheProgressAndHeavyDamageKeepsTheRaceOverKeys ()
	{
		PlayerPrefs.SetInt("tournamentTrackGoal", 5);
		Race(5, tournament: true);
		Finish();
		// Track 5 meets the goal, so only the finished menu is active, and it offers press_to_menu
		// alone.
		Assert.Equal((false, true), (game.tournamentMenuActive, game.tournamentMenuActiveFinished));
		Assert.Equal(new[] { "press_to_menu" }, Said("PauseMenu"));
		Press(Escape);
		Assert.True(Printed("scene Menu"));
		// All three keys read back 0 rather than the -1 default, so they were written as 0, not
		// removed.
		Assert.Equal((0, 0, 0), (PlayerPrefs.GetInt("tournamentTrackGoal", -1), PlayerPrefs.GetInt("tournamentTrack", -1), PlayerPrefs.GetInt("inTournament", -1)));

		// A championship's last race is track 40, the last of nation 8.
		Race(39, championship: true);
		Finish();
		Assert.True(game.tournamentMenuActive);
		Race(40, championship: true);
		Finish();
		// Track 40 ends the championship.
		Assert.True(game.tournamentMenuActiveFinished);

		Race(3, tournament: true);
		// Damage of 90 ends the race without either tournament menu, and Return retries the same
		// track.
		game.damageAmount = 90;
		Finish();
		Assert.False(game.tournamentMenuActive || game.tournamentMenuActiveFinished);
		Press(Return);
		Assert.True(Printed("scene Loading"));
		Assert.Equal(3, TrackCarType.instance.trackNum);
	}
}
