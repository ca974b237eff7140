using System;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

// The engine is one static world, as Unity's is: one test at a time.
[assembly: CollectionBehavior (DisableTestParallelization = true)]

/// <summary>
/// Starts the game once for the run, as the phone does: a fresh PlayerPrefs file and the main menu,
/// which makes the persistent services. Each test loads the level it needs, reads what the game
/// printed, and fails if a script threw.
/// </summary>
public abstract class GameTest : IDisposable
{
	private readonly TextWriter console = Console.Out;
	private readonly int exceptionsBefore = Engine.exceptions;
	private readonly StringWriter output = new StringWriter ();
	private int read;

	static GameTest ()
	{
		PlayerPrefs.path = Path.GetTempFileName ();
		Levels.register (false);
		Engine.loadLevel (0);
		Engine.frame ();
	}

	protected GameTest ()
	{
		Console.SetOut (output);
	}

	public void Dispose ()
	{
		Console.SetOut (console);
		Assert.True (exceptionsBefore == Engine.exceptions, output.ToString ());
	}

	/// <summary>
	/// What the game printed since the last call.
	/// </summary>
	protected string printed ()
	{
		string text = output.ToString ().Substring (read);
		read += text.Length;
		return text;
	}

	protected static void run (params string[] commands)
	{
		foreach (string command in commands) {
			Program.run (command);
		}
	}

	protected static GameObject find (string name)
	{
		return Engine.find (name, true);
	}

	protected static T find<T> (string name) where T : Component
	{
		return find (name).GetComponent<T> ();
	}

	protected static string text (string name)
	{
		return find<UnityEngine.UI.Text> (name).text;
	}

	protected static PreferencesManager preferences {
		get { return find<PreferencesManager> ("Persistent Services"); }
	}

	/// <summary>
	/// Loads the game level with these settings and runs its first frame.
	/// </summary>
	protected static void startGame (bool tutorial = false, bool leftHanded = false)
	{
		preferences.setTutorial (tutorial);
		preferences.setLeftHanded (leftHanded);
		Engine.loadLevel (1);
		Engine.frame ();
	}

	/// <summary>
	/// Once the third stage has loaded, draws the two mirrors that lead the beam up and over the
	/// opener's wall; it then runs on at y = 3.
	/// </summary>
	protected static void drawMirrorsThroughGap ()
	{
		run ("frames 130", "press 648 432", "drag 760 540", "release 864 648",
			"press 648 756", "drag 760 860", "release 864 972");
	}

	/// <summary>
	/// Sets a [SerializeField] as a scene can, or reads it as the inspector does.
	/// </summary>
	protected static void setSerialized (object target, string field, object value)
	{
		serialized (target, field).SetValue (target, value);
	}

	protected static object getSerialized (object target, string field)
	{
		return serialized (target, field).GetValue (target);
	}

	private static FieldInfo serialized (object target, string field)
	{
		return target.GetType ().GetField (field, BindingFlags.Instance | BindingFlags.NonPublic);
	}
}
