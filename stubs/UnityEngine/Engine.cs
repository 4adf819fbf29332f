// Stand-in for Unity's UnityEngine: the host's side, which Unity itself holds. It builds the scenes
// registered by the host, runs fixed frames of simulated time, feeds the keys and prints what the
// game does. Nothing here makes a sound or draws.
using System;
using System.Linq;
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Engine
	{
		public const double frame = 1.0 / 60;
		// Scene builders by name: the code that creates a scene's objects.
		public static Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		// Keys down and fingers touching in the next frame.
		public static HashSet<KeyCode> keys = new HashSet<KeyCode>();
		public static int touches;
		public static Resolution display;
		public static bool quit;
		// Every line printed since the last Reset.
		public static List<string> lines = new List<string>();

		internal static int frameCount;
		internal static double time;
		internal static double realtime => frameCount * frame;
		internal static HashSet<KeyCode> down = new HashSet<KeyCode>();
		internal static int fingers;
		internal static List<GameObject> objects = new List<GameObject>();
		internal static List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		internal static List<MonoBehaviour> waking = new List<MonoBehaviour>();
		internal static List<Coroutine> routines = new List<Coroutine>();
		internal static List<Object> doomed = new List<Object>();
		internal static string nextScene;
		internal static bool building;

		public static void Print (string line)
		{
			lines.Add(line);
			Console.WriteLine(line);
		}

		// Starts clean: no scene, objects, time, input, prefs or registered assets.
		public static void Reset ()
		{
			objects.ToList().ForEach(Kill);
			behaviours.Clear();
			waking.Clear();
			routines.Clear();
			doomed.Clear();
			lines.Clear();
			keys.Clear();
			touches = 0;
			quit = false;
			nextScene = null;
			frameCount = 0;
			time = 0;
			Time.timeScale = 1;
			display = new Resolution { width = 1920, height = 1080 };
			PlayerPrefs.DeleteAll();
			Resources.assets.Clear();
			RenderSettings.skybox = null;
			Random.InitState(0);
		}

		// Destroys what DontDestroyOnLoad did not keep, builds the scene, then wakes its components.
		public static void LoadScene (string name)
		{
			objects.Where(o => !Root(o).kept).ToList().ForEach(Kill);
			Print("scene " + name);
			building = true;
			scenes[name]();
			building = false;
			List<MonoBehaviour> woken = waking.ToList();
			waking.Clear();
			woken.Where(b => b).ToList().ForEach(b => b.Send("Awake"));
		}

		public static void Frame ()
		{
			frameCount++;
			time += frame * Time.timeScale;
			(down, keys) = (keys, down);
			keys.Clear();
			fingers = touches;
			touches = 0;

			List<MonoBehaviour> live = behaviours.ToList();
			foreach (MonoBehaviour b in live)
				if (b && b.enabled && !b.started)
				{
					b.started = true;
					b.Send("Start");
				}
			foreach (MonoBehaviour b in live)
				if (b && b.enabled && b.started)
					b.Send("Update");
			foreach (Coroutine c in routines.ToList())
				if (!c.done && c.owner && c.ready())
					c.Step();
			routines.RemoveAll(c => c.done || !c.owner);

			List<Object> gone = doomed.ToList();
			doomed.Clear();
			gone.ForEach(Kill);
			if (nextScene != null)
			{
				string name = nextScene;
				nextScene = null;
				LoadScene(name);
			}
			down.Clear();
			fingers = 0;
		}

		// Runs frames for that many seconds, or until the game quits.
		public static void Wait (double seconds)
		{
			for (int i = 0; i < Math.Round(seconds / frame) && !quit; i++)
				Frame();
		}

		// Takes a prefab out of the scene: it is an asset, not a live object.
		internal static void Forget (GameObject o)
		{
			objects.Remove(o);
			foreach (MonoBehaviour b in o.components.OfType<MonoBehaviour>())
			{
				behaviours.Remove(b);
				waking.Remove(b);
			}
			o.transform.children.ForEach(c => Forget(c.gameObject));
		}

		static GameObject Root (GameObject o) => o.transform.parent is null ? o : Root(o.transform.parent.gameObject);

		static void Kill (Object o)
		{
			if (!o)
				return;
			o.destroyed = true;
			if (o is GameObject g)
			{
				g.transform.children.ToList().ForEach(c => Kill(c.gameObject));
				g.transform.Attach(null);
				g.components.ForEach(Kill);
				objects.Remove(g);
			}
			else if (o is MonoBehaviour b)
				behaviours.Remove(b);
		}
	}
}
