// Stand-in for the Unity player's loop, which the player/ program drives: the scene's objects,
// level loading, prefabs, Instantiate's copying, and the frame with Awake, Start, Update,
// coroutines and OnGUI sent to each script's methods of those names.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public sealed class Coroutine
	{
		internal bool done;
	}

	public static class Engine
	{
		private class Routine
		{
			public MonoBehaviour owner;
			public IEnumerator steps;
			public Coroutine handle = new Coroutine ();
			public Coroutine waitingFor;
			public int frameStarted;
		}

		internal static readonly List<GameObject> objects = new List<GameObject> ();
		private static readonly Dictionary<int, Action> levels = new Dictionary<int, Action> ();
		private static readonly Dictionary<string, MethodInfo> messages = new Dictionary<string, MethodInfo> ();
		private static readonly Dictionary<Type, int> executionOrder = new Dictionary<Type, int> ();
		private static List<Routine> routines = new List<Routine> ();
		private static bool building;
		private static int pendingLevel = -1;
		private static int frameCount;
		internal static double time, timeSinceLevelLoad;

		public static bool quitting { get; private set; }

		public static int exceptions { get; private set; }

		public static void registerLevel (int index, Action build)
		{
			levels [index] = build;
		}

		/// <summary>
		/// The project's script execution order: Update goes to scripts of a lower order first (0
		/// unless set), and to scripts of equal order in scene order.
		/// </summary>
		public static void setExecutionOrder (Type type, int order)
		{
			executionOrder [type] = order;
		}

		/// <summary>
		/// Destroys each scene object not kept by DontDestroyOnLoad, builds the level, then wakes it.
		/// </summary>
		public static void loadLevel (int index)
		{
			foreach (GameObject gameObject in objects) {
				if (!root (gameObject).kept) {
					mark (gameObject);
				}
			}
			objects.RemoveAll (gameObject => gameObject.destroyed);
			building = true;
			levels [index] ();
			building = false;
			wake (new List<GameObject> (objects));
			timeSinceLevelLoad = 0;
			Console.WriteLine ("Loaded level " + index);
		}

		internal static void requestLevel (int index)
		{
			pendingLevel = index;
		}

		/// <summary>
		/// Takes a built object and its children out of the scene: a prefab gets no messages, is
		/// not found and is never hit.
		/// </summary>
		public static void makePrefab (GameObject prefab)
		{
			prefab.inScene = false;
			objects.Remove (prefab);
			foreach (Transform child in prefab.transform.children) {
				makePrefab (child.gameObject);
			}
		}

		public static void frame ()
		{
			List<MonoBehaviour> pending;
			while ((pending = scripts ().FindAll (script => !script.started)).Count > 0) {
				foreach (MonoBehaviour script in pending) {
					if (live (script) && !script.started) {
						script.started = true;
						send (script, "Start");
					}
				}
			}
			foreach (MonoBehaviour script in scripts ().OrderBy (each => executionOrder.GetValueOrDefault (each.GetType ()))) {
				if (live (script) && script.started) {
					send (script, "Update");
				}
			}
			runRoutines ();
			foreach (MonoBehaviour script in scripts ()) {
				if (live (script) && script.started) {
					send (script, "OnGUI");
				}
			}
			foreach (GameObject gameObject in objects) {
				if (gameObject.destroyed) {
					detach (gameObject);
				}
			}
			objects.RemoveAll (gameObject => gameObject.destroyed);
			Input.endFrame ();
			frameCount++;
			time += Time.deltaTime;
			timeSinceLevelLoad += Time.deltaTime;
			if (pendingLevel >= 0) {
				int level = pendingLevel;
				pendingLevel = -1;
				loadLevel (level);
			}
		}

		public static GameObject find (string name, bool includeInactive)
		{
			foreach (GameObject gameObject in objects) {
				if (!gameObject.destroyed && gameObject.name == name && (includeInactive || gameObject.activeInHierarchy)) {
					return gameObject;
				}
			}
			return null;
		}

		internal static void quit ()
		{
			Console.WriteLine ("Application.Quit");
			quitting = true;
		}

		internal static Coroutine startCoroutine (MonoBehaviour owner, IEnumerator steps)
		{
			Routine routine = new Routine { owner = owner, steps = steps, frameStarted = frameCount };
			if (!step (routine)) {
				routines.Add (routine);
			}
			return routine.handle;
		}

		internal static void stopCoroutines (MonoBehaviour owner)
		{
			routines.RemoveAll (routine => (object)routine.owner == owner);
		}

		/// <summary>
		/// Resumes each coroutine whose wait is over, once a frame; one that waits on another
		/// resumes in the frame that the other ends, and one stopped earlier in the frame doesn't.
		/// </summary>
		private static void runRoutines ()
		{
			foreach (Routine routine in new List<Routine> (routines)) {
				if (!routines.Contains (routine)) {
					continue;
				}
				if (routine.owner.destroyed) {
					routines.Remove (routine);
				} else if (routine.frameStarted != frameCount && (routine.waitingFor == null || routine.waitingFor.done) && step (routine)) {
					routines.Remove (routine);
				}
			}
		}

		private static bool step (Routine routine)
		{
			bool more;
			try {
				more = routine.steps.MoveNext ();
			} catch (Exception e) {
				report (e, routine.owner.GetType ().FullName + " coroutine " + routine.steps.GetType ().Name);
				more = false;
			}
			if (!more) {
				routine.handle.done = true;
				return true;
			}
			routine.waitingFor = routine.steps.Current as Coroutine;
			return false;
		}

		internal static void destroy (Object target, bool immediate)
		{
			GameObject gameObject = target as GameObject;
			if (gameObject == null) {
				target.destroyed = true;
				return;
			}
			mark (gameObject);
			if (immediate) {
				detach (gameObject);
				List<GameObject> hierarchy = new List<GameObject> ();
				collect (gameObject, hierarchy);
				objects.RemoveAll (hierarchy.Contains);
			}
		}

		private static void detach (GameObject gameObject)
		{
			Transform parent = gameObject.transform.parentTransform;
			if ((object)parent != null && !parent.destroyed) {
				parent.children.Remove (gameObject.transform);
			}
		}

		private static void mark (GameObject gameObject)
		{
			gameObject.destroyed = true;
			foreach (Component component in gameObject.components) {
				component.destroyed = true;
			}
			foreach (Transform child in gameObject.transform.children) {
				mark (child.gameObject);
			}
		}

		private static GameObject root (GameObject gameObject)
		{
			Transform parent = gameObject.transform.parentTransform;
			return (object)parent == null ? gameObject : root (parent.gameObject);
		}

		/// <summary>
		/// Sends Awake once to each script of an active scene object in and under the given one;
		/// while a level is built, the whole level wakes at its end instead.
		/// </summary>
		internal static void wake (GameObject gameObject)
		{
			if (!building && gameObject.inScene) {
				List<GameObject> hierarchy = new List<GameObject> ();
				collect (gameObject, hierarchy);
				wake (hierarchy);
			}
		}

		private static void wake (List<GameObject> gameObjects)
		{
			foreach (GameObject gameObject in gameObjects) {
				foreach (Component component in new List<Component> (gameObject.components)) {
					MonoBehaviour script = component as MonoBehaviour;
					if (script != null && !script.awoken && !gameObject.destroyed && gameObject.activeInHierarchy) {
						script.awoken = true;
						send (script, "Awake");
					}
				}
			}
		}

		private static void collect (GameObject gameObject, List<GameObject> into)
		{
			into.Add (gameObject);
			foreach (Transform child in gameObject.transform.children) {
				collect (child.gameObject, into);
			}
		}

		private static List<MonoBehaviour> scripts ()
		{
			List<MonoBehaviour> found = new List<MonoBehaviour> ();
			foreach (GameObject gameObject in objects) {
				foreach (Component component in gameObject.components) {
					MonoBehaviour script = component as MonoBehaviour;
					if (script != null && script.awoken && live (script)) {
						found.Add (script);
					}
				}
			}
			return found;
		}

		private static bool live (MonoBehaviour script)
		{
			return !script.destroyed && script.enabled && script.gameObject.activeInHierarchy;
		}

		/// <summary>
		/// As in Unity, an exception in a script is printed and counted, and the frame goes on.
		/// </summary>
		internal static bool send (MonoBehaviour script, string message)
		{
			string key = script.GetType ().FullName + "." + message;
			MethodInfo method;
			if (!messages.TryGetValue (key, out method)) {
				method = script.GetType ().GetMethod (message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
				messages [key] = method;
			}
			if (method == null) {
				return false;
			}
			try {
				method.Invoke (script, null);
			} catch (TargetInvocationException e) {
				report (e.InnerException, key);
			}
			return true;
		}

		private static void report (Exception e, string where)
		{
			exceptions++;
			Console.WriteLine ("Exception in " + where + ": " + e.GetType ().Name + ": " + e.Message);
		}

		/// <summary>
		/// A live copy in the scene: the same hierarchy and transforms; each component a new
		/// instance with its public and [SerializeField] fields copied, lists into new lists, and
		/// references inside the copied hierarchy pointed at their copies.
		/// </summary>
		internal static GameObject copy (GameObject original)
		{
			Dictionary<Object, Object> copies = new Dictionary<Object, Object> ();
			GameObject clone = copyHierarchy (original, null, copies);
			clone.name = original.name + "(Clone)";
			foreach (KeyValuePair<Object, Object> pair in copies) {
				if (pair.Key is Component && !(pair.Key is Transform)) {
					copyFields ((Component)pair.Key, (Component)pair.Value, copies);
				}
			}
			wake (clone);
			return clone;
		}

		private static GameObject copyHierarchy (GameObject original, Transform parent, Dictionary<Object, Object> copies)
		{
			GameObject clone = new GameObject (original.name);
			clone.tag = original.tag;
			clone.layer = original.layer;
			clone.active = original.active;
			copies [original] = clone;
			copies [original.transform] = clone.transform;
			Transform transform = clone.transform;
			transform.localPosition = original.transform.localPosition;
			transform.localRotation = original.transform.localRotation;
			transform.localScale = original.transform.localScale;
			if ((object)parent != null) {
				transform.parentTransform = parent;
				parent.children.Add (transform);
			}
			foreach (Component component in original.components) {
				if (!(component is Transform)) {
					Component componentCopy = (Component)Activator.CreateInstance (component.GetType ());
					clone.attach (componentCopy);
					copies [component] = componentCopy;
				}
			}
			foreach (Transform child in original.transform.children) {
				copyHierarchy (child.gameObject, transform, copies);
			}
			return clone;
		}

		private static void copyFields (Component original, Component clone, Dictionary<Object, Object> copies)
		{
			for (Type type = original.GetType (); type != typeof(Component); type = type.BaseType) {
				foreach (FieldInfo field in type.GetFields (BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
					if (field.IsPublic || field.IsDefined (typeof(SerializeField), false)) {
						field.SetValue (clone, copyValue (field.GetValue (original), copies));
					}
				}
			}
		}

		private static object copyValue (object value, Dictionary<Object, Object> copies)
		{
			Object copied;
			if (value is Object && copies.TryGetValue ((Object)value, out copied)) {
				return copied;
			}
			IList list = value as IList;
			if (list != null && !value.GetType ().IsArray) {
				IList listCopy = (IList)Activator.CreateInstance (value.GetType ());
				foreach (object item in list) {
					listCopy.Add (copyValue (item, copies));
				}
				return listCopy;
			}
			return value;
		}
	}
}
