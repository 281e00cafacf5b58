// Stand-in for the Unity 4.x engine (UnityEngine): time, the phone's input, the application, the screen, the log,
// layers and player preferences. Written from the calls in src/; not Unity's own code.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public static class Time
	{
		/// <summary>Simulated: one frame lasts 1 / Application.targetFrameRate (60 until it is set).</summary>
		public static float deltaTime { get { return 1f / (Application.targetFrameRate > 0 ? Application.targetFrameRate : 60); } }
		public static float time { get; internal set; }
	}

	public struct Touch
	{
		public Vector2 position { get; internal set; }
		public TouchPhase phase { get; internal set; }
	}

	/// <summary>The phone's touch screen and Back key.</summary>
	public static class Input
	{
		internal struct TouchState
		{
			public Vector2 position;
			public TouchPhase phase;
			public TouchState(Vector2 position, TouchPhase phase) { this.position = position; this.phase = phase; }
		}

		internal static TouchState[] s_touches = new TouchState[0];
		internal static bool s_escape, s_escapeQueued;

		public static int touchCount { get { return s_touches.Length; } }
		public static Touch GetTouch(int index)
		{
			if(index < 0 || index >= s_touches.Length) throw new ArgumentException("Index out of bounds.");
			Touch t = new Touch();
			t.position = s_touches[index].position;
			t.phase = s_touches[index].phase;
			return t;
		}

		public static bool GetKeyDown(KeyCode key) { return key == KeyCode.Escape && s_escape; }
	}

	public static class Application
	{
		public static int targetFrameRate = -1;
		public static RuntimePlatform platform { get { return RuntimePlatform.LinuxPlayer; } }
		public static bool isEditor { get { return false; } }

		/// <summary>The setting GAME_DATA_PATH, or the folder "Data" in the current directory.</summary>
		public static string dataPath
		{
			get
			{
				string path = Environment.GetEnvironmentVariable("GAME_DATA_PATH");
				return string.IsNullOrEmpty(path) ? Path.Combine(Directory.GetCurrentDirectory(), "Data") : path;
			}
		}
		public static string persistentDataPath { get { return dataPath; } }

		/// <summary>The phone's browser: the host prints the address.</summary>
		public static void OpenURL(string url) { Console.WriteLine("OpenURL " + url); }
		public static void Quit() { Engine.QuitRequested = true; }
	}

	/// <summary>A portrait phone screen of 720 x 1280 pixels.</summary>
	public static class Screen
	{
		internal const int width = 720, height = 1280;
		public static bool autorotateToPortrait, autorotateToPortraitUpsideDown, autorotateToLandscapeLeft, autorotateToLandscapeRight;
		public static ScreenOrientation orientation = ScreenOrientation.Portrait;
	}

	public static class Debug
	{
		public static void Log(object message) { Console.WriteLine(message); }
		public static void LogWarning(object message) { Console.WriteLine("Warning: " + message); }
		public static void LogError(object message) { Console.WriteLine("Error: " + message); }
	}

	public static class Shader
	{
		/// <summary>No renderer here: there is nothing to warm.</summary>
		public static void WarmupAllShaders() { }
	}

	/// <summary>Kept in memory for the run.</summary>
	public static class PlayerPrefs
	{
		internal static Dictionary<string, int> s_values = new Dictionary<string, int>();
		public static bool HasKey(string key) { return s_values.ContainsKey(key); }
		public static int GetInt(string key) { int v; return s_values.TryGetValue(key, out v) ? v : 0; }
		public static void SetInt(string key, int value) { s_values[key] = value; }
	}

	/// <summary>Layer names from ProjectSettings/Layers.txt beside the program, a line "N Name" each.</summary>
	public static class LayerMask
	{
		static Dictionary<string, int> s_layers;

		public static int NameToLayer(string layerName)
		{
			if(s_layers == null)
			{
				s_layers = new Dictionary<string, int>();
				string file = Path.Combine(AppContext.BaseDirectory, "ProjectSettings", "Layers.txt");
				foreach(string line in File.Exists(file) ? File.ReadAllLines(file) : new string[0])
				{
					string[] parts = line.Trim().Split(new[] { ' ' }, 2);
					int index;
					if(parts.Length == 2 && int.TryParse(parts[0], out index)) s_layers[parts[1].Trim()] = index;
				}
			}
			int layer;
			return s_layers.TryGetValue(layerName, out layer) ? layer : -1;
		}
	}
}
