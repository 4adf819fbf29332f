/*
 * Checks scene-level behaviour outside the menu and race flows: the intro's timed hand-off, the
 * options file, the startup resolution and the Italian clip paths. Each test loads a scene and
 * asserts on the logged lines or on component state.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class SceneTests : Play
{
	[Fact]
	public void IntroWaitsForItsClipThenLoadsTheRace ()
	{
		Engine.LoadScene("Intro");
		// The intro clip is still playing at 0.4 s and has ended by 0.7 s, when Loading and then
		// Game follow.
		Wait(0.4);
		Assert.False(Printed("scene Loading"));
		Wait(0.3);
		Assert.Equal(new[] { "scene Intro", "play Music/intro @Intro", "scene Loading", "scene Game" }, Engine.lines.Take(4));
	}

	[Fact]
	public void OptionsEnableTheDebugMenuOnlyForOn ()
	{
		Engine.LoadScene("Menu");
		// Without an options file the debug menu stays off, and the text debugMenu:on turns it on
		// at the next load.
		Assert.False(Camera.main.GetComponent<DebugMenu>().enabled);
		Resources.Register("_OptionsTxt/options", new TextAsset("debugMenu:on"));
		Engine.LoadScene("Menu");
		Assert.True(Camera.main.GetComponent<DebugMenu>().enabled);
	}

	[Fact]
	public void GameStartsFullScreenAtTheDisplaysResolution ()
	{
		// The display's size becomes the full-screen resolution after the first frame.
		Engine.display = new Resolution { width = 1280, height = 720 };
		Engine.LoadScene("Menu");
		Engine.Frame();
		Assert.True(Printed("resolution 1280x720 fullscreen"));
	}

	[Fact]
	public void ItalianScenesSpeakTheBareSfxItClips ()
	{
		Scenes.Register("Italian");
		Engine.LoadScene("Menu");
		Engine.Frame();
		Wait(1.1);
		Press(KeyCode.Return);
		Wait(2.2);
		Assert.Equal(MenuManager.Phase.MainPhase, menu.phase);
		// Raw lines are checked here because Said strips only the Sfx-en prefix; the Italian clips
		// sit under Sfx-it/Menu with no variant suffix.
		Assert.Equal(new[] { "voiceover", "headphones", "welcome", "menu_instructions", "single_race" }.Select(clip => "play Sfx-it/Menu/" + clip + " @MenuManager"),
			Engine.lines.Where(l => l.EndsWith("@MenuManager")));

		Race(1);
		game.carStatus = GameManager.CarStatus.Drive;
		PressEach(KeyCode.Escape, KeyCode.Escape);
		GameObject.Find("GameManager").SendMessage("YouWin");
		// Race clips come from Sfx-it without the Menu folder.
		Assert.True(Printed("play Sfx-it/pause @PauseMenu") && Printed("play Sfx-it/race_finished @AudioManager"));
	}
}
