// Stand-in for the Unity engine (Application, Time, Debug, PlayerPrefs, Screen, Resources, Input):
// values a host or test can set; Resources reads the project's Resources/ folder.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	public enum RuntimePlatform { OSXEditor, OSXPlayer, WindowsPlayer, WindowsEditor, IPhonePlayer, Android, LinuxPlayer }

	public static class Application
	{
		public static RuntimePlatform platform = RuntimePlatform.Android;
		public static string persistentDataPath = Path.Combine(Path.GetTempPath(), "game-data");
		public static string loadedLevelName = "";
		public static bool isWebPlayer { get { return false; } }
		public static bool isEditor { get { return platform == RuntimePlatform.OSXEditor || platform == RuntimePlatform.WindowsEditor; } }
		// Levels are numbered in the order they are first loaded; the boot scene is 0.
		static readonly List<string> levels = new List<string> { "" };
		public static int loadedLevel { get { int i = levels.IndexOf(loadedLevelName); return i < 0 ? levels.Count : i; } }
		public static bool quitRequested;
		public static readonly List<string> openedURLs = new List<string>();

		// The level loads at the end of the frame, as in Unity.
		public static void LoadLevel(string name) { Engine.pendingLevel = name; if (!levels.Contains(name)) levels.Add(name); }
		/// <summary>
		/// Nothing shuts down here, unlike a Unity player, which closes. The call only sets
		/// quitRequested for a host or test to read.
		/// </summary>
		public static void Quit() { quitRequested = true; }
		public static void OpenURL(string url) { openedURLs.Add(url); }
	}

	public static class Time
	{
		public static float time { get; private set; }
		public static float deltaTime { get; private set; }
		public static float realtimeSinceStartup { get; private set; }
		public static int frameCount { get; private set; }
		public static float timeScale = 1f;

		internal static void Advance(float dt)
		{
			frameCount++;
			deltaTime = dt * timeScale;
			time += deltaTime;
			realtimeSinceStartup += dt;
		}
		internal static void Reset() { time = deltaTime = realtimeSinceStartup = 0f; frameCount = 0; timeScale = 1f; }
	}

	public static class Debug
	{
		public static readonly List<string> messages = new List<string>();
		/// <summary>
		/// This is always true here, whatever the build. In Unity it is false in a release player.
		/// </summary>
		public static bool isDebugBuild { get { return true; } }
		public static void Log(object message) { Write("", message); }
		public static void LogWarning(object message) { Write("Warning: ", message); }
		public static void LogError(object message) { Write("Error: ", message); }
		static void Write(string kind, object message)
		{
			messages.Add(kind + message);
			Console.WriteLine(kind + message);
		}
	}

	public static class PlayerPrefs
	{
		static readonly Dictionary<string, object> values = new Dictionary<string, object>();
		public static int GetInt(string key) { return GetInt(key, 0); }
		/// <summary>
		/// Values live only in memory in this version. Unity saves them on the device, but here
		/// they are lost when the process exits and are cleared by Engine.Reset through DeleteAll.
		/// </summary>
		public static int GetInt(string key, int defaultValue) { return values.TryGetValue(key, out object v) && v is int i ? i : defaultValue; }
		public static void SetInt(string key, int value) { values[key] = value; }
		public static string GetString(string key) { return GetString(key, ""); }
		public static string GetString(string key, string defaultValue) { return values.TryGetValue(key, out object v) && v is string s ? s : defaultValue; }
		public static void SetString(string key, string value) { values[key] = value; }
		public static void DeleteAll() { values.Clear(); }
	}

	public enum ScreenOrientation { Unknown, Portrait, PortraitUpsideDown, LandscapeLeft, LandscapeRight, AutoRotation, Landscape = LandscapeLeft }

	public static class Screen
	{
		public static int width = 1024;
		public static int height = 768;
		public static ScreenOrientation orientation = ScreenOrientation.LandscapeLeft;
	}

	public class TextAsset : Object
	{
		public string text { get; internal set; }
	}

	public static class Resources
	{
		static readonly Dictionary<string, Object> handed = new Dictionary<string, Object>();
		public static string folder = Path.Combine(AppContext.BaseDirectory, "Resources");

		// A host or test hands an object (a prefab, a texture) to Resources under a path; a GameObject
		// becomes an asset: out of the scene, its scripts get no messages until it is instantiated.
		public static void Add(string path, Object obj)
		{
			if (obj is GameObject go)
				foreach (GameObject g in go.SelfAndDescendants()) { g.isAsset = true; Engine.Scene.Remove(g); g.registered = false; }
			handed[path] = obj;
		}
		internal static void Clear() { handed.Clear(); }

		public static Object Load(string path)
		{
			if (handed.TryGetValue(path, out Object obj)) return obj;
			foreach (string ext in new[] { ".xml", ".txt", ".bytes" })
			{
				string file = Path.Combine(folder, path + ext);
				if (File.Exists(file)) return new TextAsset { name = Path.GetFileName(path), text = File.ReadAllText(file) };
			}
			return null;
		}
		public static Object Load(string path, Type type)
		{
			Object obj = Load(path);
			return obj != null && type.IsInstanceOfType(obj) ? obj : null;
		}
		/// <summary>
		/// This does nothing and returns nothing. Unity frees unreferenced assets and returns an
		/// AsyncOperation.
		/// </summary>
		public static void UnloadUnusedAssets() { }
	}

	[AttributeUsage(AttributeTargets.Method)] public sealed class ContextMenu : Attribute { public ContextMenu(string name) { } }
	[AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
	[AttributeUsage(AttributeTargets.Field)] public sealed class HideInInspector : Attribute { }
	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)] public sealed class RequireComponent : Attribute { public RequireComponent(Type type) { } }
	[AttributeUsage(AttributeTargets.Class)] public sealed class AddComponentMenu : Attribute { public AddComponentMenu(string menu) { } }
}
