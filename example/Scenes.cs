// The scenes that Unity would load from its scene files, built in code for the stand-in in stubs/.
// Objects are created in the scene's order: Awake, Start and Update run in that order.
using UnityEngine;

public static class Scenes
{
	// The language that the scene files set in the MenuManager's and GameManager's inspectors.
	static string language;

	public static void Register (string language = "English")
	{
		Scenes.language = language;
		Engine.scenes["Menu"] = Menu;
		Engine.scenes["Loading"] = Loading;
		Engine.scenes["Intro"] = Intro;
		Engine.scenes["Game"] = Game;
	}

	static T Add<T> (string name) where T : Component, new() => new GameObject(name).AddComponent<T>();

	static AudioSource Sound (string name, string clip = null)
	{
		AudioSource source = Add<AudioSource>(name);
		if (clip != null)
			source.clip = Resources.Load(clip) as AudioClip;
		return source;
	}

	static GameObject Camera ()
	{
		GameObject camera = new GameObject("Main Camera") { tag = "MainCamera" };
		camera.AddComponent<Camera>();
		return camera;
	}

	public static void Menu ()
	{
		GameObject camera = Camera();
		AudioSource music = camera.AddComponent<AudioSource>();
		music.clip = Resources.Load("Music/menu") as AudioClip;
		music.loop = true;
		music.Play();
		camera.AddComponent<DebugMenu>();
		Add<TrackCarType>("TrackCarType");
		Add<CarLoader>("CarLoader");
		Add<TrackLoader>("TrackLoader");
		Add<OptionsManager>("OptionsManager");
		Add<OnGameStart>("OnGameStart");
		// gameType stays BackerDemo, the default: the edition check.
		Sound("MenuManager").gameObject.AddComponent<MenuManager>().language = System.Enum.Parse<MenuManager.Language>(language);
	}

	public static void Loading ()
	{
		Add<LoadLevel>("Loading");
	}

	public static void Intro ()
	{
		AudioSource intro = Sound("Intro", "Music/intro");
		intro.Play();
		intro.gameObject.AddComponent<Intro>();
	}

	public static void Game ()
	{
		foreach (string road in new[] { "RoadStraight", "RoadTurnLeft90", "RoadTurnLeft60", "RoadTurnLeft30", "RoadTurnRight90", "RoadTurnRight60", "RoadTurnRight30" })
			Road(road);
		Add<TrackCarType>("TrackCarType");
		Camera().AddComponent<DebugMenu>();
		Add<OptionsManager>("OptionsManager");
		Add<InputManager>("InputManager");
		Add<SkyboxManager>("SkyboxManager");
		// Before GameManager, which clears the four-finger tap at the end of its Update.
		Sound("BackgroundMusic", "Music/race").gameObject.AddComponent<MusicManager>();
		GameManager game = Add<GameManager>("GameManager");
		game.language = System.Enum.Parse<GameManager.Language>(language);
		game.engineSound = Sound("EngineSound").gameObject;
		game.dirtSound = Sound("DirtSound").gameObject;
		game.dirtSoundMud = Sound("DirtSoundMud").gameObject;
		game.asphaltSound = Sound("AsphaltSound").gameObject;
		game.pauseMenuPrefab = Sound("PauseMenu").gameObject;
		Sound("AudioManager").gameObject.AddComponent<AudioManager>();
		new GameObject("Car");
		new GameObject("WeatherCompass");
		Sound("FinishJingle", "Music/finish");
		new GameObject("AmbientSound");
		new GameObject("WindSound");
		Add<TrackLoader>("TrackLoader");
		Add<TrackGenerator>("TrackGenerator");
		Add<SoundManager>("SoundManager").audioPrefab = Prefab("AudioPrefab");
		Add<JingleManager>("JingleManager").jinglePrefab = Prefab("JinglePrefab");
	}

	static GameObject Prefab (string name)
	{
		GameObject prefab = Sound(name).gameObject;
		Resources.Register("Prefabs/" + name, prefab);
		return prefab;
	}

	// A road piece: its Road, the Joint at its far end where the next piece starts, and a CarCheck.
	static void Road (string name)
	{
		GameObject road = new GameObject(name);
		new GameObject("Road").transform.parent = road.transform;
		GameObject joint = new GameObject("Joint");
		joint.transform.localPosition = new Vector3(0, 0, 10);
		joint.transform.parent = road.transform;
		CarCheck check = Add<CarCheck>("CarCheck");
		check.enabled = false;
		check.transform.parent = road.transform;
		Resources.Register("Prefabs/" + name, road);
	}
}
