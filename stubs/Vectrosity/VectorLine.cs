// Stand-in for the Vectrosity line library: no drawing, only the line's points, its scene object
// and, when asked for, an edge collider through its points.
using UnityEngine;

namespace Vectrosity
{
	public enum LineType
	{
		Continuous
	}

	public enum Joins
	{
		Weld
	}

	public enum EndCap
	{
		Mirror
	}

	public class VectorLine
	{
		private static Camera camera3D;
		private static string endCapName;
		private EdgeCollider2D edge;
		private Color color;

		public static int vectorLayer3D;

		/// <summary>
		/// The array given, so that changes to its points are seen.
		/// </summary>
		public Vector3[] points3;
		public int drawEnd;
		public bool active = true;
		public string endCap;
		public float maxWeldDistance;
		public readonly GameObject vectorObject;

		public VectorLine (string name, Vector3[] points, Material material, float width)
		{
			points3 = points;
			drawEnd = points.Length - 1;
			vectorObject = new GameObject (name);
			vectorObject.layer = vectorLayer3D;
		}

		public VectorLine (string name, Vector3[] points, Material material, float width, LineType lineType, Joins joins)
			: this (name, points, material, width)
		{
		}

		public int layer {
			get { return vectorObject.layer; }
			set { vectorObject.layer = value; }
		}

		/// <summary>
		/// True gives the line's object an edge collider through its points, in world space.
		/// </summary>
		public bool collider {
			get { return edge != null; }
			set {
				if (value && edge == null) {
					edge = vectorObject.AddComponent<EdgeCollider2D> ();
					Draw ();
				}
			}
		}

		public void SetColor (Color color)
		{
			this.color = color;
		}

		/// <summary>
		/// Refreshes the collider from the points up to drawEnd. A destroyed line throws, as a
		/// destroyed object does in Unity.
		/// </summary>
		public void Draw ()
		{
			if (vectorObject == null) {
				throw new System.InvalidOperationException ("VectorLine " + vectorObject.name + ": drawn after it was destroyed");
			}
			if (edge != null) {
				Vector2[] points = new Vector2[drawEnd + 1];
				for (int i = 0; i <= drawEnd; i++) {
					points [i] = points3 [i];
				}
				edge.points = points;
			}
		}

		public void Draw3D ()
		{
			Draw ();
		}

		public static void SetCamera3D (Camera camera)
		{
			camera3D = camera;
		}

		public static void SetEndCap (string name, EndCap capType, Material material, float offset, Texture2D texture)
		{
			endCapName = name;
		}

		public static void Destroy (ref VectorLine line, GameObject gameObject)
		{
			Object.Destroy (line.vectorObject);
			Object.Destroy (gameObject);
			line = null;
		}
	}
}
