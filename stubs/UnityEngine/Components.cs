// Stand-ins for Unity components and assets with no engine behind them here: what a player would
// see or hear prints one line instead.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Material : Object
	{
	}

	public class AudioClip : Object
	{
	}

	public class Texture2D : Object
	{
	}

	public class Animator : Behaviour
	{
		private readonly Dictionary<string, int> integers = new Dictionary<string, int> ();

		public void SetTrigger (string name)
		{
			Console.WriteLine (gameObject.name + ": " + name);
		}

		public void SetInteger (string name, int value)
		{
			integers [name] = value;
		}
	}

	public class ParticleSystem : Component
	{
		public void Play ()
		{
			Console.WriteLine (gameObject.name + ": particles");
		}
	}

	public class ParticleEmitter : Component
	{
		public Vector3 localVelocity;
	}

	public class AudioSource : Behaviour
	{
		public bool mute;

		public void PlayOneShot (AudioClip clip)
		{
			if (!mute) {
				Console.WriteLine ("Sound: " + clip.name);
			}
		}
	}

	public class TextMesh : Component
	{
		public string text = "";
	}

	public class GUITexture : Behaviour
	{
		public Color color;
		public Rect pixelInset;
	}
}
