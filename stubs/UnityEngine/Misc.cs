// Stand-in for Unity's engine (UnityEngine): application, scenes, saved settings, resources, sprites, sound,
// particles, camera, UI, logging, the social API and analytics. No renderer: what a player would see or hear is printed.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	public enum SystemLanguage { Arabic, Chinese, English, French, German, Italian, Japanese, Korean, Portuguese, Russian, Spanish, Thai, Turkish, Unknown }
	public enum NetworkReachability { NotReachable, ReachableViaLocalAreaNetwork }

	public static class Application
	{
		public static SystemLanguage systemLanguage = SystemLanguage.English;
		public static NetworkReachability internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
		public static int loadedLevel => Engine.loadedLevel;
		public static void LoadLevelAsync(int index) => Engine.RequestLoad(index);
		public static void OpenURL(string url) => Console.WriteLine("[url] " + url);
	}

	public static class Debug
	{
		public static void Log(object message) => Console.WriteLine(message);
		public static void LogWarning(object message) => Console.WriteLine("Warning: " + message);
		public static void LogError(object message) => Console.WriteLine("Error: " + message);
	}

	/// <summary>Kept in memory; loaded from and saved to the file given to Open.</summary>
	public static class PlayerPrefs
	{
		static readonly Dictionary<string, string> values = new Dictionary<string, string>();
		static string file;

		public static void Open(string path)
		{
			file = path;
			values.Clear();
			if (File.Exists(path))
				foreach (var line in File.ReadAllLines(path).Where(l => l.Contains('\t')))
					values[line.Substring(0, line.IndexOf('\t'))] = line.Substring(line.IndexOf('\t') + 1);
		}

		public static void Save()
		{
			if (file != null) File.WriteAllLines(file, values.Select(p => p.Key + "\t" + p.Value));
		}

		public static string GetString(string key, string def = "") => values.TryGetValue(key, out var v) ? v : def;
		public static void SetString(string key, string value) => values[key] = value;
		/// <summary>
		/// Parses whatever string is stored under the key, so a value set with SetString reads back
		/// as an int when it parses; Unity keeps ints and strings apart, and GetInt on a key set as
		/// a string gives the default.
		/// </summary>
		public static int GetInt(string key, int def = 0) => values.TryGetValue(key, out var v) && int.TryParse(v, out int i) ? i : def;
		public static void SetInt(string key, int value) => values[key] = value.ToString();
	}

	public class TextAsset : Object
	{
		public string text { get; }
		public TextAsset(string text) { this.text = text; }
	}

	public static class Resources
	{
		internal static readonly Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();
		public static void RegisterPrefab(string path, GameObject asset) => prefabs[path] = asset;

		public static T Load<T>(string path) where T : Object
		{
			if (typeof(T) == typeof(GameObject)) return prefabs.TryGetValue(path, out var g) ? (T)(Object)g : null;
			// Only these three extensions are read, and each call builds a new TextAsset named by
			// the whole path; Unity also loads .json, .xml and other text files, returns the same
			// asset on each call and names it by the file name alone.
			foreach (var ext in new[] { ".txt", ".csv", ".bytes" })
			{
				string f = Path.Combine(AppContext.BaseDirectory, "Resources", path + ext);
				if (File.Exists(f)) return (T)(Object)new TextAsset(File.ReadAllText(f)) { name = path };
			}
			return null;
		}
	}

	public class Sprite : Object
	{
		public static Sprite Create(string name) => new Sprite { name = name };
	}

	public class Font : Object
	{
		public Font(string name) { this.name = name; }
	}

	public class SpriteRenderer : Behaviour
	{
		public Sprite sprite;
		public Color color = Color.white;
	}

	public class TextMesh : Component
	{
		public string text;
	}

	public class ParticleSystem : Component
	{
		public int emitted;
		public void Emit(int count) => emitted += count;
	}

	public class Camera : Behaviour
	{
		public static Camera main => Object.FindObjectsOfType<Camera>().FirstOrDefault(c => c.CompareTag("MainCamera"));
	}

	public class AudioClip : Object
	{
		public float length { get; private set; }
		public static AudioClip Create(string name, float length) => new AudioClip { name = name, length = length };
	}

	/// <summary>Prints each sound it plays.</summary>
	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1, pitch = 1;
		public bool mute, loop;
		public void Play() => Sound(clip);
		public void Stop() { } // nothing sounds on after a play here, so there is nothing to stop
		public void PlayOneShot(AudioClip c) => Sound(c);

		void Sound(AudioClip c)
		{
			if (mute) return;
			Console.WriteLine("[sound] " + c?.name);
		}
	}

	public static class Social
	{
		public static SocialPlatforms.ISocialPlatform Active { get; set; } = new LocalPlatform();
		public static SocialPlatforms.ILocalUser localUser => Active.localUser;
		public static void ReportScore(long score, string board, Action<bool> callback) => Active.ReportScore(score, board, callback);
		public static void ReportProgress(string id, double progress, Action<bool> callback) => Active.ReportProgress(id, progress, callback);
		public static void ShowLeaderboardUI() => Active.ShowLeaderboardUI();

		// Unity's default platform before another is activated: nobody signed in, nothing reported.
		class LocalPlatform : SocialPlatforms.ISocialPlatform, SocialPlatforms.ILocalUser
		{
			public SocialPlatforms.ILocalUser localUser => this;
			public bool authenticated => false;
			public void Authenticate(Action<bool> callback) => callback(false);
			public void ReportScore(long score, string board, Action<bool> callback) => callback(false);
			public void ReportProgress(string id, double progress, Action<bool> callback) => callback(false);
			public void ShowLeaderboardUI() { }
		}
	}
}

namespace UnityEngine.SocialPlatforms
{
	public interface ILocalUser
	{
		void Authenticate(Action<bool> callback);
		bool authenticated { get; }
	}

	public interface ISocialPlatform
	{
		ILocalUser localUser { get; }
		void ReportScore(long score, string board, Action<bool> callback);
		void ReportProgress(string id, double progress, Action<bool> callback);
		void ShowLeaderboardUI();
	}
}

namespace UnityEngine.SceneManagement
{
	public static class SceneManager
	{
		public static void LoadScene(int index) => Engine.RequestLoad(index);
	}
}

namespace UnityEngine.UI
{
	public class Image : Behaviour
	{
		public Sprite sprite;
		public Color color = Color.white;
	}

	public class Text : Behaviour
	{
		public string text;
	}
}

namespace UnityEngine.Analytics
{
	public static class Analytics
	{
		public static void CustomEvent(string name) => Console.WriteLine("[analytics] " + name);
	}
}

namespace UnityEngine.Assertions
{
	// The scripts import this namespace without calling into it.
	public static class Assert { }
}
