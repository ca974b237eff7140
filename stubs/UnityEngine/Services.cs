// Stand-ins for Unity's static services: Time (a fixed 1/60 s a frame), Screen, Input (set by the
// player), Application, Debug, GUI (labels print when their text changes), PlayerPrefs (a plain
// text file), and the attributes that the scripts carry.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

namespace UnityEngine
{
	[AttributeUsage (AttributeTargets.Field)]
	public class SerializeField : Attribute
	{
	}

	[AttributeUsage (AttributeTargets.Class)]
	public class ExecuteInEditMode : Attribute
	{
	}

	public enum KeyCode
	{
		Escape
	}

	public static class Time
	{
		public static float deltaTime {
			get { return 1f / 60; }
		}

		public static float time {
			get { return (float)Engine.time; }
		}

		public static float timeSinceLevelLoad {
			get { return (float)Engine.timeSinceLevelLoad; }
		}
	}

	public static class Screen
	{
		public static int width { get; set; } = 1920;
		public static int height { get; set; } = 1080;
	}

	/// <summary>
	/// One pointer with the button Fire1, and keys held for a frame. Down and up are seen only in
	/// the frame after the change.
	/// </summary>
	public static class Input
	{
		private static bool held, down, up;
		private static readonly HashSet<KeyCode> keys = new HashSet<KeyCode> ();
		private static readonly HashSet<KeyCode> keysBefore = new HashSet<KeyCode> ();

		public static Vector3 mousePosition { get; set; }

		public static bool GetButtonDown (string buttonName)
		{
			return down;
		}

		public static bool GetButton (string buttonName)
		{
			return held;
		}

		public static bool GetButtonUp (string buttonName)
		{
			return up;
		}

		public static bool GetKey (KeyCode key)
		{
			return keys.Contains (key);
		}

		/// <summary>
		/// True in the frame the key is held after a frame it wasn't.
		/// </summary>
		public static bool GetKeyDown (KeyCode key)
		{
			return keys.Contains (key) && !keysBefore.Contains (key);
		}

		public static void setButton (bool pressed)
		{
			down = pressed && !held;
			up = !pressed && held;
			held = pressed;
		}

		public static void holdKey (KeyCode key)
		{
			keys.Add (key);
		}

		internal static void endFrame ()
		{
			down = false;
			up = false;
			keysBefore.Clear ();
			keysBefore.UnionWith (keys);
			keys.Clear ();
		}
	}

	public static class Application
	{
		/// <summary>
		/// The level loads at the end of the frame.
		/// </summary>
		public static void LoadLevel (int index)
		{
			Engine.requestLevel (index);
		}

		public static void Quit ()
		{
			Engine.quit ();
		}
	}

	public static class Debug
	{
		public static void Log (object message)
		{
			Console.WriteLine (message);
		}
	}

	public static class GUI
	{
		private static readonly Dictionary<string, string> shown = new Dictionary<string, string> ();

		public static void Label (Rect position, string text)
		{
			string where = position.x + "," + position.y + "," + position.width + "," + position.height;
			string before;
			if (!shown.TryGetValue (where, out before) || before != text) {
				shown [where] = text;
				Console.WriteLine ("Label: " + text);
			}
		}
	}

	/// <summary>
	/// Values in memory, read from the file at path on first use and written through on each set.
	/// </summary>
	public static class PlayerPrefs
	{
		private static string loadedPath;
		private static Dictionary<string, object> values;

		public static string path { get; set; } = "PlayerPrefs.txt";

		public static bool HasKey (string key)
		{
			return store ().ContainsKey (key);
		}

		public static string GetString (string key)
		{
			object value;
			return store ().TryGetValue (key, out value) && value is string ? (string)value : "";
		}

		public static int GetInt (string key)
		{
			object value;
			return store ().TryGetValue (key, out value) && value is int ? (int)value : 0;
		}

		public static float GetFloat (string key)
		{
			object value;
			return store ().TryGetValue (key, out value) && value is float ? (float)value : 0;
		}

		public static void SetString (string key, string value)
		{
			set (key, value);
		}

		public static void SetInt (string key, int value)
		{
			set (key, value);
		}

		public static void SetFloat (string key, float value)
		{
			set (key, value);
		}

		private static void set (string key, object value)
		{
			store () [key] = value;
			List<string> lines = new List<string> ();
			foreach (KeyValuePair<string, object> pair in values) {
				lines.Add (pair.Key + "\t" + pair.Value.GetType ().Name + "\t" + Convert.ToString (pair.Value, CultureInfo.InvariantCulture));
			}
			File.WriteAllLines (path, lines);
		}

		private static Dictionary<string, object> store ()
		{
			if (values == null || loadedPath != path) {
				values = new Dictionary<string, object> ();
				loadedPath = path;
				if (File.Exists (path)) {
					foreach (string line in File.ReadAllLines (path)) {
						string[] parts = line.Split (new[] { '\t' }, 3);
						if (parts [1] == "Int32") {
							values [parts [0]] = int.Parse (parts [2], CultureInfo.InvariantCulture);
						} else if (parts [1] == "Single") {
							values [parts [0]] = float.Parse (parts [2], CultureInfo.InvariantCulture);
						} else {
							values [parts [0]] = parts [2];
						}
					}
				}
			}
			return values;
		}
	}
}
