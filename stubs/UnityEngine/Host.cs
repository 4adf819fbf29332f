// Stand-in for Unity's UnityEngine: time, input, the application, the screen, prefs and logging.
using System;
using System.Linq;
using System.Collections.Generic;

namespace UnityEngine
{
	// Simulated time: a fixed frame of 1/60 s, never the wall clock.
	public static class Time
	{
		public static float timeScale = 1;
		public static float deltaTime => (float)(Engine.frame * timeScale);
		public static float time => (float)Engine.time;
		public static float realtimeSinceStartup => (float)Engine.realtime;
	}

	public enum KeyCode { None, Return, Escape, Space, Tab, LeftShift, M, UpArrow, DownArrow, LeftArrow, RightArrow }

	// A key that the host presses is down for that one frame.
	public static class Input
	{
		public static bool GetKeyDown (KeyCode key) => Engine.down.Contains(key);
		public static bool GetKey (KeyCode key) => Engine.down.Contains(key);
		public static bool anyKey => Engine.down.Count > 0;
		public static int touchCount => Engine.fingers;
		public static float GetAxis (string axisName) => 0;
	}

	public enum RuntimePlatform { OSXEditor, IPhonePlayer, LinuxPlayer }

	public static class Application
	{
		public static RuntimePlatform platform => RuntimePlatform.LinuxPlayer;
		public static int targetFrameRate;

		// Takes effect at the end of the frame.
		public static void LoadLevel (string name) => Engine.nextScene = name;

		public static void Quit ()
		{
			Engine.Print("quit");
			Engine.quit = true;
		}

		public static void OpenURL (string url) => Engine.Print("url " + url);
	}

	public struct Resolution
	{
		public int width;
		public int height;
	}

	public static class Screen
	{
		public static Resolution currentResolution => Engine.display;

		public static void SetResolution (int width, int height, bool fullscreen) =>
			Engine.Print("resolution " + width + "x" + height + (fullscreen ? " fullscreen" : " windowed"));
	}

	public class Camera : Behaviour
	{
		public static Camera main => Engine.objects.Where(o => o.tag == "MainCamera")
			.Select(o => o.GetComponent<Camera>()).FirstOrDefault(c => c && c.enabled);
	}

	public static class Debug
	{
		public static void Log (object message) => Engine.Print("log " + message);
	}

	// Kept in memory only.
	public static class PlayerPrefs
	{
		static Dictionary<string, int> ints = new Dictionary<string, int>();
		public static int GetInt (string key, int defaultValue) => ints.TryGetValue(key, out int value) ? value : defaultValue;
		public static void SetInt (string key, int value) => ints[key] = value;
		public static void DeleteAll () => ints.Clear();
	}
}

// src/ only names these namespaces in using lines; an internal type is what makes each one exist.
namespace UnityEngine.UI
{
	internal static class Placeholder { }
}

namespace DG.Tweening
{
	internal static class Placeholder { }
}
