// Stand-in for Unity's UnityEngine: sound and assets. No sound is made: Play and Stop are printed,
// and a source plays for the rest of its clip in unscaled time.
using System;
using System.IO;
using System.Text;
using System.Collections.Generic;

namespace UnityEngine
{
	public class AudioClip : Object
	{
		public float length { get; }

		// The length comes from the WAV header: the data chunk's size over the byte rate.
		internal AudioClip (byte[] wav)
		{
			int byteRate = 1;
			for (int i = 12; i + 8 <= wav.Length; i += 8 + BitConverter.ToInt32(wav, i + 4))
			{
				string id = Encoding.ASCII.GetString(wav, i, 4);
				if (id == "fmt ")
					byteRate = BitConverter.ToInt32(wav, i + 16);
				if (id == "data")
				{
					length = BitConverter.ToInt32(wav, i + 4) / (float)byteRate;
					break;
				}
			}
		}
	}

	public class AudioSource : Behaviour
	{
		AudioClip _clip;
		bool playing;
		double end;
		public float volume = 1;
		public float pitch = 1;
		public float panStereo;
		public float spatialBlend;
		public float maxDistance = 500;
		public float time;
		public bool mute;
		public bool loop;

		// As in Unity, a playing source that is given another clip stops.
		public AudioClip clip
		{
			get => _clip;
			set
			{
				if (value != _clip)
					playing = false;
				_clip = value;
			}
		}

		public bool isPlaying => playing && (loop || Engine.realtime < end);

		public void Play ()
		{
			playing = true;
			end = Engine.realtime + (_clip ? _clip.length - time : 0);
			Engine.Print("play " + (_clip ? _clip.name : "none") + " @" + gameObject.name);
		}

		public void Stop ()
		{
			playing = false;
			Engine.Print("stop @" + gameObject.name);
		}
	}

	public class TextAsset : Object
	{
		public string text { get; }
		public TextAsset (string text) => this.text = text;
	}

	public class Material : Object
	{
	}

	public static class RenderSettings
	{
		public static Material skybox;
	}

	public static class Resources
	{
		internal static Dictionary<string, Object> assets = new Dictionary<string, Object>();

		// An asset made in code, such as a prefab; a GameObject leaves the scene for it.
		public static void Register (string path, Object asset)
		{
			if (asset is GameObject prefab)
				Engine.Forget(prefab);
			assets[path] = asset;
		}

		public static Object Load (string path, Type type) => Load(path);

		// First the registered assets, then the files under Resources beside the program.
		public static Object Load (string path)
		{
			if (assets.TryGetValue(path, out Object asset))
				return asset;
			string file = Path.Combine(AppContext.BaseDirectory, "Resources", path);
			if (File.Exists(file + ".txt"))
				asset = new TextAsset(File.ReadAllText(file + ".txt"));
			else if (File.Exists(file + ".wav"))
				asset = new AudioClip(File.ReadAllBytes(file + ".wav"));
			else if (File.Exists(file + ".mat"))
				asset = new Material();
			else
				return null;
			asset.name = path;
			return assets[path] = asset;
		}
	}
}
