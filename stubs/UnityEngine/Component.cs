// Stand-ins for UnityEngine.Component, Behaviour and MonoBehaviour: what a script attached to a
// GameObject reaches through them.
using System.Collections;

namespace UnityEngine
{
	public class Component : Object
	{
		internal GameObject owner;

		public GameObject gameObject {
			get { return owner; }
		}

		public Transform transform {
			get { return owner.transform; }
		}

		public override string name {
			get { return owner.name; }
			set { owner.name = value; }
		}

		public T GetComponent<T> () where T : Component
		{
			return owner.GetComponent<T> ();
		}

		public T GetComponentInChildren<T> () where T : Component
		{
			return owner.GetComponentInChildren<T> ();
		}

		public Renderer renderer {
			get { return GetComponent<Renderer> (); }
		}

		public Collider2D collider2D {
			get { return GetComponent<Collider2D> (); }
		}

		public AudioSource audio {
			get { return GetComponent<AudioSource> (); }
		}

		public GUITexture guiTexture {
			get { return GetComponent<GUITexture> (); }
		}
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
	}

	/// <summary>
	/// The engine sends Awake, Start, Update and OnGUI to the methods of those names.
	/// </summary>
	public class MonoBehaviour : Behaviour
	{
		internal bool awoken;
		internal bool started;

		public Coroutine StartCoroutine (IEnumerator routine)
		{
			return Engine.startCoroutine (this, routine);
		}

		public void StopAllCoroutines ()
		{
			Engine.stopCoroutines (this);
		}
	}
}
