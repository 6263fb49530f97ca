// Stand-in for Unity 4's static services: Screen, Time, Input, Application, Debug, Resources,
// PlayerPrefs (one file in the folder UNITY_PREFS_DIR names), Gizmos and GUI (which only record).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace UnityEngine
{
	public static class Screen
	{
		/// <summary>
		/// Fixed at 960 by 640 unless set internally, where Unity reports the real screen or window
		/// size.
		/// </summary>
		public static int width { get; internal set; } = 960;
		public static int height { get; internal set; } = 640;
	}

	public static class Time
	{
		/// <summary>
		/// Only an internal setter changes these, where Unity updates them every frame.
		/// </summary>
		public static float time { get; internal set; }
		public static float deltaTime { get; internal set; }
		public static float realtimeSinceStartup { get; internal set; }
		public static int frameCount { get; internal set; }
	}

	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public struct Touch
	{
		public int fingerId { get; set; }
		public Vector2 position { get; set; }
		public int tapCount { get; set; }
		public TouchPhase phase { get; set; }
	}

	public enum KeyCode { None, Escape, Space, Return, F12, Mouse0 }

	public static class Input
	{
		private static bool mouseDown;
		private static readonly HashSet<KeyCode> pressed = new HashSet<KeyCode>();
		public static Vector3 mousePosition { get; private set; }
		public static Touch[] touches { get; internal set; } = new Touch[0];
		public static int touchCount { get { return touches.Length; } }
		public static bool anyKey { get { return mouseDown || pressed.Count > 0; } }
		/// <summary>
		/// Only button 0 can read as held; Unity also reports buttons 1 and 2.
		/// </summary>
		public static bool GetMouseButton(int button) { return button == 0 && mouseDown; }
		public static bool GetKeyDown(KeyCode key) { return pressed.Contains(key); }
		/// <summary>
		/// Reads the same pressed set as GetKeyDown, so a key pressed this frame also reads as
		/// released; Unity's GetKeyUp is true only on the frame the key is let go.
		/// </summary>
		public static bool GetKeyUp(KeyCode key) { return pressed.Contains(key); }
		public static Touch GetTouch(int index) { return touches[index]; }

		internal static void SetMouse(Vector3 position, bool down) { mousePosition = position; mouseDown = down; }
		internal static void Press(KeyCode key) { pressed.Add(key); }
		internal static void EndFrame() { pressed.Clear(); }
		internal static void Reset() { mouseDown = false; mousePosition = Vector3.zero; pressed.Clear(); touches = new Touch[0]; }
	}

	public enum RuntimePlatform { OSXEditor, OSXPlayer, WindowsPlayer, WindowsEditor, IPhonePlayer, Android, LinuxPlayer }

	public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }

	public static class Application
	{
		internal static readonly Dictionary<int, Action> levelHooks = new Dictionary<int, Action>();
		public static RuntimePlatform platform { get; internal set; } = RuntimePlatform.WindowsPlayer;
		public static NetworkReachability internetReachability { get; internal set; } = NetworkReachability.ReachableViaLocalAreaNetwork;
		public static int loadedLevel { get; internal set; }
		public static readonly List<int> additiveLevels = new List<int>();

		public static void LoadLevel(int index)
		{
			World.UnloadLevel();
			loadedLevel = index;
			additiveLevels.Clear();
			if (levelHooks.TryGetValue(index, out Action build)) build();
		}

		public static void LoadLevelAdditive(int index)
		{
			additiveLevels.Add(index);
			if (levelHooks.TryGetValue(index, out Action build)) build();
		}

		public static void CaptureScreenshot(string filename, int superSize)
		{
			int s = Math.Max(1, superSize);
			// Writes a blank PNG sized to the screen times superSize, not the rendered frame that
			// Unity would capture.
			Texture2D.WriteBlankPng(filename, Screen.width * s, Screen.height * s);
		}

	}

	public static class Debug
	{
		public static readonly List<string> log = new List<string>();
		public static void Log(object message) { Write("", message); }
		public static void LogWarning(object message) { Write("Warning: ", message); }
		public static void LogError(object message) { Write("Error: ", message); }

		private static void Write(string prefix, object message)
		{
			string line = prefix + (message ?? "Null");
			log.Add(line);
			if (log.Count > 10000) log.RemoveRange(0, 5000);
			Console.WriteLine(line);
		}
	}

	/// <summary>Reads the game's Resources/ folder (beside the built game). Text gives a TextAsset; a .prefab
	/// (one object a line: two spaces a level, then "name: Component Component") gives a GameObject;
	/// .mat, .png and .wav give blank placeholders. A missing path gives null, as in Unity.</summary>
	public static class Resources
	{
		private static readonly Dictionary<string, Object> cache = new Dictionary<string, Object>();
		public static string Folder = Path.Combine(AppContext.BaseDirectory, "Resources");

		public static Object Load(string path)
		{
			if (cache.TryGetValue(path, out Object cached) && cached != null) return cached;
			string dir = Path.Combine(Folder, Path.GetDirectoryName(path) ?? "");
			if (!Directory.Exists(dir)) return null;
			foreach (string file in Directory.GetFiles(dir, Path.GetFileName(path) + ".*")) {
				Object asset = Read(file);
				if (asset == null) continue;
				asset.name = Path.GetFileName(path);
				cache[path] = asset;
				return asset;
			}
			return null;
		}

		private static Object Read(string file)
		{
			switch (Path.GetExtension(file)) {
			// Only .txt becomes a TextAsset here; Unity also loads .bytes, .xml, .json and other
			// text files as TextAsset.
			case ".txt": return new TextAsset(File.ReadAllText(file));
			case ".prefab": return ReadPrefab(File.ReadAllLines(file));
			case ".mat": return new Material(Shader.Find("Diffuse"));
			case ".png": return new Texture2D(2, 2);
			case ".wav": return new AudioClip();
			default: return null;
			}
		}

		private static GameObject ReadPrefab(string[] lines)
		{
			var stack = new List<GameObject>();
			GameObject root = null;
			foreach (string raw in lines) {
				if (raw.Trim().Length == 0 || raw.TrimStart().StartsWith("#")) continue;
				int depth = (raw.Length - raw.TrimStart().Length) / 2;
				string[] parts = raw.Trim().Split(new[] { ':' }, 2);
				GameObject go = new GameObject(parts[0].Trim());
				go.isAsset = true;
				World.objects.Remove(go);
				if (depth > 0) go.transform.SetParentRaw(stack[depth - 1].transform);
				else root = go;
				if (stack.Count > depth) stack.RemoveRange(depth, stack.Count - depth);
				stack.Add(go);
				if (parts.Length > 1)
					foreach (string typeName in parts[1].Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries))
						go.AddComponent(FindType(typeName));
			}
			return root;
		}

		internal static Type FindType(string name)
		{
			foreach (var asm in AppDomain.CurrentDomain.GetAssemblies()) {
				Type t = asm.GetType(name) ?? asm.GetType("UnityEngine." + name);
				if (t != null) return t;
			}
			throw new TypeLoadException("No component type " + name);
		}
	}

	public class TextAsset : Object
	{
		public string text { get; private set; }
		public TextAsset(string text) { this.text = text; }
	}

	/// <summary>Kept in memory and written to UNITY_PREFS_DIR/PlayerPrefs.txt on Save.</summary>
	public static class PlayerPrefs
	{
		private static Dictionary<string, string> values;

		internal static string Folder {
			get {
				string dir = Environment.GetEnvironmentVariable("UNITY_PREFS_DIR");
				if (string.IsNullOrEmpty(dir)) dir = Path.Combine(Path.GetTempPath(), "snail-playerprefs");
				Directory.CreateDirectory(dir);
				return dir;
			}
		}

		private static string FilePath { get { return Path.Combine(Folder, "PlayerPrefs.txt"); } }

		private static Dictionary<string, string> Values {
			get {
				if (values == null) Reload();
				return values;
			}
		}

		internal static void Reload()
		{
			values = new Dictionary<string, string>();
			if (!File.Exists(FilePath)) return;
			foreach (string line in File.ReadAllLines(FilePath)) {
				int tab = line.IndexOf('\t');
				if (tab > 0) values[Unescape(line.Substring(0, tab))] = Unescape(line.Substring(tab + 1));
			}
		}

		/// <summary>
		/// Only this call writes the file; Unity also saves PlayerPrefs when the application quits.
		/// </summary>
		public static void Save()
		{
			var sb = new StringBuilder();
			foreach (var kv in Values) sb.Append(Escape(kv.Key)).Append('\t').Append(Escape(kv.Value)).Append('\n');
			File.WriteAllText(FilePath, sb.ToString());
		}

		private static string Escape(string s) { return s.Replace("\\", "\\\\").Replace("\n", "\\n").Replace("\t", "\\t").Replace("\r", "\\r"); }

		private static string Unescape(string s)
		{
			var sb = new StringBuilder();
			for (int i = 0; i < s.Length; i++) {
				if (s[i] != '\\' || i + 1 == s.Length) { sb.Append(s[i]); continue; }
				char c = s[++i];
				sb.Append(c == 'n' ? '\n' : c == 't' ? '\t' : c == 'r' ? '\r' : c);
			}
			return sb.ToString();
		}

		public static bool HasKey(string key) { return Values.ContainsKey(key); }
		public static void DeleteKey(string key) { Values.Remove(key); }
		public static void DeleteAll() { Values.Clear(); }
		public static string GetString(string key) { return GetString(key, ""); }
		public static string GetString(string key, string defaultValue) { return Values.TryGetValue(key, out string v) ? v : defaultValue; }
		public static void SetString(string key, string value) { Values[key] = value ?? ""; }
		public static int GetInt(string key) { return GetInt(key, 0); }
		public static int GetInt(string key, int defaultValue)
		{
			// Values are kept as untyped strings, so after SetFloat("k", 3f) this returns 3 and
			// after SetString("k", "5") it returns 5, where Unity keeps each value's type and
			// gives the default for a key of another type.
			return Values.TryGetValue(key, out string v) && int.TryParse(v, NumberStyles.Integer, CultureInfo.InvariantCulture, out int i) ? i : defaultValue;
		}
		public static void SetInt(string key, int value) { Values[key] = value.ToString(CultureInfo.InvariantCulture); }
		public static float GetFloat(string key) { return GetFloat(key, 0); }
		public static float GetFloat(string key, float defaultValue)
		{
			return Values.TryGetValue(key, out string v) && float.TryParse(v, NumberStyles.Float, CultureInfo.InvariantCulture, out float f) ? f : defaultValue;
		}
		public static void SetFloat(string key, float value) { Values[key] = value.ToString("R", CultureInfo.InvariantCulture); }
	}

	public static class Gizmos
	{
		public static readonly List<string> drawn = new List<string>();
		public static Color color { get; set; }
		public static void DrawLine(Vector3 from, Vector3 to) { drawn.Add("line " + from + " " + to); }
		public static void DrawCube(Vector3 center, Vector3 size) { drawn.Add("cube " + center + " " + size); }
	}

	public static class GUI
	{
		public static readonly List<string> drawn = new List<string>();
		public static Color color { get; set; } = Color.white;
		public static int depth { get; set; }
		public static void DrawTexture(Rect position, Texture image)
		{
			drawn.Add(string.Format(CultureInfo.InvariantCulture, "{0} {1},{2},{3},{4} a={5}", image?.name, position.x, position.y, position.width, position.height, color.a));
			if (drawn.Count > 1000) drawn.RemoveRange(0, 500);
		}
	}
}
