/*
 * Drives the Menu scene with key presses and finger taps, checking the menu phase, the clips
 * MenuManager spoke, scene loads and saved PlayerPrefs. Most tests start from MainList, which
 * skips the intro and clears the spoken list, then read Said after each step. The tests walk the
 * intro, the main list's order and wrapping, taps, the single-race choice of track and vehicle
 * with their descriptions, and the channel check before loading. They also cover locked and full
 * tournament and championship starts, and the help, credits and shop entries.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using static UnityEngine.KeyCode;

public class MenuTests : Play
{
	[Fact]
	public void IntroPromptsFollowOnWhenTheirClipEndsAndReturnSkipsOne ()
	{
		Engine.LoadScene("Menu");
		Engine.Frame();
		// If the instructions have not been heard yet, the menu opens on the voiceover.
		Assert.Equal(MenuManager.Phase.Voiceover, menu.phase);
		// When the voiceover clip ends, the headphones prompt follows on its own, and Return then
		// skips it straight to Welcome.
		Wait(1.1);
		Assert.Equal(MenuManager.Phase.UseHeadphones, menu.phase);
		Press(Return);
		Assert.Equal(MenuManager.Phase.Welcome, menu.phase);
		// Welcome, menu_instructions and the single_race item follow one another as each clip
		// ends.
		Wait(2.2);
		Assert.Equal(MenuManager.Phase.MainPhase, menu.phase);
		Assert.Equal(new[] { "voiceover", "headphones", "welcome", "menu_instructions", "single_race" }, Said());

		// Back in the menu once the intro was heard, it goes straight to the main list.
		Engine.LoadScene("Menu");
		Engine.Frame();
		Assert.Equal(MenuManager.Phase.MainPhase, menu.phase);
	}

	[Fact]
	public void MainListMovesBothWaysAndEscapeOnSingleRaceQuits ()
	{
		MainList();
		// The list has six items: six Tabs from single_race wrap back to it.
		for (int i = 0; i < 6; i++)
			Press(Tab);
		Press(LeftShift, Tab);
		Press(LeftShift, Tab);
		Assert.Equal(new[] { "tournament", "championship", "how_to_play", "credits", "buy_game", "single_race", "credits", "how_to_play" }, Said());

		// The paid edition, set by this test alone, leaves Buy game out.
		menu.gameType = MenuManager.GameType.Full;
		// In the full edition, Tab from credits goes straight to single_race.
		PressEach(Tab, Tab);
		Assert.Equal(new[] { "credits", "single_race" }, Said());
		// Escape on single_race quits the application.
		Press(Escape);
		Assert.True(Engine.quit);
	}

	[Fact]
	public void TheHighestFingerCountWithinATapIsTheTap ()
	{
		MainList();
		// Both taps fall inside one window, so the two-finger count wins and confirms single race;
		// three fingers then go back, and one finger moves to the next item.
		Tap(1);
		Tap(2);
		Wait(0.3);
		Assert.Equal(MenuManager.Phase.SelCircuitPhase, menu.phase);
		Tap(3);
		Wait(0.3);
		Assert.Equal(MenuManager.Phase.MainPhase, menu.phase);
		Tap(1);
		Wait(0.3);
		Assert.Equal(MenuManager.MainPhase.Tournament, menu.mainPhase);
	}

	[Fact]
	public void SingleRaceChoosesTrackAndVehicleDescribesThemAndLoadsTheRace ()
	{
		MainList();
		PressEach(Return, Tab, Tab, Return, Tab, Escape);
		Assert.Equal(new[] { "Circuits/0", "Circuits/1", "Circuits/11", "InternalCircuits/0", "InternalCircuits/111", "Circuits/0" }, Said());
		Assert.Equal(51, TrackCarType.instance.trackNum);

		// Nation 1, track 2: a medium, high and dry track.
		PressEach(Tab, Return, Tab, Tab, Return, Tab, Return);
		// The wait lets the description clips finish before confirm_circuit is spoken again.
		Wait(6);
		Assert.Equal(new[] { "Circuits/1", "InternalCircuits/0", "InternalCircuits/11", "InternalCircuits/12", "confirm_circuit", "description",
			"CircuitType/track_length", "CircuitType/medium", "CircuitType/ground_level", "CircuitType/high", "CircuitType/mud_presence", "CircuitType/dry",
			"confirm_circuit" }, Said());

		// The BackerDemo's vehicles go 1, 2, 9; vehicle 9 is low, low and medium.
		PressEach(Return, Tab, Tab, Tab, Return);
		Wait(3);
		PressEach(Tab, Return);
		Wait(6);
		var said = Said();
		// Choosing a vehicle plays its engine sample before the confirm prompt.
		Assert.Equal(new[] { "vehicle0", "vehicle1", "vehicle2", "vehicle9", "CarSfx/engine8", "confirm_vehicle" }, said.Take(6));
		Assert.Equal(new[] { "confirm_vehicle", "description", "VehicleType/top_speed", "VehicleType/low", "VehicleType/acceleration", "VehicleType/low",
			"VehicleType/maneuverability", "VehicleType/medium", "confirm_vehicle" }, said.SkipWhile(s => s != "confirm_vehicle"));

		PressEach(Return, Return);
		AudioSource voice = menu.GetComponent<AudioSource>();
		// The channel check pans the voice left for left_channel, right after 1.1 s, and back to
		// centre for start_ready.
		Assert.Equal(-1, voice.panStereo);
		Wait(1.1);
		Assert.Equal(1, voice.panStereo);
		Wait(1.5);
		Assert.Equal(0, voice.panStereo);
		Press(Return);
		Wait(1.5);
		Assert.True(Printed("scene Loading") && Printed("scene Game"));
		Assert.Equal(new[] { "start_race", "left_channel", "beep", "right_channel", "beep", "start_ready", "loading" }, Said());
		// carNum is one less than the spoken vehicle number, so vehicle 9 gives 8.
		Assert.Equal((2, 8), (TrackCarType.instance.trackNum, TrackCarType.instance.carNum));
	}

	[Fact]
	public void TournamentAndChampionshipAreLockedInTheBackerDemo ()
	{
		MainList();
		PressEach(Tab, Return);
		Wait(0.6);
		PressEach(Tab, Tab, Return);
		Wait(0.6);
		// In the default edition, each of the two modes says locked and falls back to single_race
		// without setting its mode flag.
		Assert.Equal(new[] { "tournament", "locked", "single_race", "tournament", "championship", "locked", "single_race" }, Said());
		Assert.Equal(MenuManager.Phase.MainPhase, menu.phase);
		Assert.False(TrackCarType.instance.tournamentMode || TrackCarType.instance.championshipMode);
	}

	[Fact]
	public void FullTournamentStartsAtTheNationsFirstTrackAndResumesTheSavedOne ()
	{
		MainList(full: true);
		PressEach(Tab, Return, Return);
		// A tournament's nations go 1 to 8: back from the prompt is 8, then 1 and 2.
		Press(LeftShift, Tab);
		// Confirming nation 2 leads on to the vehicle list.
		PressEach(Tab, Tab, Return, Return);
		FirstVehicleToRace();
		Assert.True(Printed("scene Game"));
		Assert.Equal(new[] { "tournament", "new_tournament", "Circuits/0", "Circuits/8", "Circuits/1", "Circuits/2", "confirm_nation", "vehicle0" }, Said().Take(8));
		// Nation 2 starts at track 6 with a goal of 10, matching five tracks per nation, along
		// with a score of 0 and the tournament flag set.
		Assert.Equal((6, 2, 10, 0, 1), (PlayerPrefs.GetInt("tournamentTrack", -1), PlayerPrefs.GetInt("tournamentNation", -1),
			PlayerPrefs.GetInt("tournamentTrackGoal", -1), PlayerPrefs.GetInt("tournamentFinalScore", -1), PlayerPrefs.GetInt("inTournament", -1)));
		Assert.Equal((6, 2), (TrackCarType.instance.trackNum, TrackCarType.instance.trackNat));

		// A saved track switches the prompt to resume_tournament, and the race starts on that
		// track.
		PlayerPrefs.SetInt("tournamentTrack", 8);
		MainList(full: true);
		PressEach(Tab, Return);
		Assert.Equal(new[] { "tournament", "resume_tournament" }, Said());
		Press(Return);
		FirstVehicleToRace();
		Assert.True(Printed("scene Game"));
		Assert.Equal(8, TrackCarType.instance.trackNum);
	}

	[Fact]
	public void FullChampionshipStartsAtTrackOneAndResumesWithTheSavedCar ()
	{
		MainList(full: true);
		PressEach(Tab, Tab, Return, Return);
		FirstVehicleToRace();
		Assert.True(Printed("scene Game"));
		var said = Said();
		Assert.Equal(new[] { "tournament", "championship", "new_championship", "vehicle0", "vehicle1" }, said.Take(5));
		Assert.Equal(new[] { "start_championship", "left_channel", "beep", "right_channel", "beep", "start_championship_ready", "loading" }, said.TakeLast(7));
		// A new championship saves car 0 for vehicle1, along with track 1, nation 1 and the flag.
		Assert.Equal((0, 1, 1, 1), (PlayerPrefs.GetInt("championshipCar", -1), PlayerPrefs.GetInt("championshipTrack", -1),
			PlayerPrefs.GetInt("championshipNation", -1), PlayerPrefs.GetInt("inChampionship", -1)));

		PlayerPrefs.SetInt("championshipTrack", 7);
		PlayerPrefs.SetInt("championshipCar", 4);
		MainList(full: true);
		// Back from the start prompt, the description is of the saved car: vehicle 5 is medium, medium and high.
		PressEach(Tab, Tab, Return, Return, Escape, Tab, Return);
		Wait(6);
		PressEach(Return, Return);
		Wait(3);
		Press(Return);
		Wait(1.5);
		Assert.True(Printed("scene Game"));
		Assert.Equal(new[] { "tournament", "championship", "resume_championship", "resume_championship_start", "confirm_vehicle", "description",
			"VehicleType/top_speed", "VehicleType/medium", "VehicleType/acceleration", "VehicleType/medium", "VehicleType/maneuverability", "VehicleType/high",
			"confirm_vehicle" }, Said().Take(13));
		// The race loads the saved championship track and car.
		Assert.Equal((7, 4), (TrackCarType.instance.trackNum, TrackCarType.instance.carNum));
	}

	[Fact]
	public void HowToPlayAndCreditsSpeakThenReturnAndBuyGameOpensTheShop ()
	{
		MainList();
		// How to play and credits each speak their text, then the list returns to single_race.
		PressEach(Tab, Tab, Tab, Return);
		Wait(0.6);
		Press(LeftShift, Tab);
		Press(Return);
		Wait(0.6);
		Press(LeftShift, Tab);
		PressEach(Tab, Return);
		// Return on buy_game logs a request for the shop page, and the menu stays in its main
		// phase.
		Assert.True(Printed("url http://www.studio.example/audiogame/audiorallyracing.html?lang=ita"));
		Assert.Equal(new[] { "tournament", "championship", "how_to_play", "instructions", "single_race", "credits", "credits_text", "single_race",
			"credits", "buy_game", "single_race" }, Said());
		Assert.Equal(MenuManager.Phase.MainPhase, menu.phase);
	}
}
