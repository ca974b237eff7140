// Stand-in for UnityEngine.GameObject: a named scene object with a Transform and components.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component> ();
		internal bool active = true;
		internal bool kept;
		internal bool inScene = true;
		private readonly Transform ownTransform;

		public string tag = "Untagged";
		public int layer;

		public GameObject (string name)
		{
			this.name = name;
			ownTransform = new Transform ();
			attach (ownTransform);
			Engine.objects.Add (this);
		}

		public Transform transform {
			get { return ownTransform; }
		}

		public bool activeSelf {
			get { return active; }
		}

		internal bool activeInHierarchy {
			get { return active && ((object)ownTransform.parentTransform == null || ownTransform.parentTransform.gameObject.activeInHierarchy); }
		}

		public Renderer renderer {
			get { return GetComponent<Renderer> (); }
		}

		public Collider2D collider2D {
			get { return GetComponent<Collider2D> (); }
		}

		/// <summary>
		/// The first active scene object of that name, or null.
		/// </summary>
		public static GameObject Find (string name)
		{
			return Engine.find (name, false);
		}

		public void SetActive (bool value)
		{
			active = value;
			if (value) {
				Engine.wake (this);
			}
		}

		public T GetComponent<T> () where T : Component
		{
			foreach (Component component in components) {
				if (component is T && !component.destroyed) {
					return (T)component;
				}
			}
			return null;
		}

		/// <summary>
		/// This object first, then its active children, depth first.
		/// </summary>
		public T GetComponentInChildren<T> () where T : Component
		{
			T found = GetComponent<T> ();
			foreach (Transform child in ownTransform.children) {
				if (found == null && child.gameObject.active) {
					found = child.gameObject.GetComponentInChildren<T> ();
				}
			}
			return found;
		}

		/// <summary>
		/// Calls the method of that name, with no arguments, on each script of this object.
		/// </summary>
		public void SendMessage (string methodName)
		{
			bool received = false;
			foreach (Component component in new List<Component> (components)) {
				MonoBehaviour script = component as MonoBehaviour;
				received |= script != null && !script.destroyed && Engine.send (script, methodName);
			}
			if (!received) {
				Console.WriteLine ("SendMessage " + methodName + " has no receiver!");
			}
		}

		public T AddComponent<T> () where T : Component, new()
		{
			T component = new T ();
			attach (component);
			Engine.wake (this);
			return component;
		}

		internal void attach (Component component)
		{
			component.owner = this;
			components.Add (component);
		}
	}
}
