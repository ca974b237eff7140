/*
 * Holds a fixed pairing of a world position with the mirror GameObject found at that point.
 */
using UnityEngine;

namespace AssemblyCSharp
{
	public class Intersection
	{
		private Vector3 position;
		private GameObject mirror;

		public Intersection(Vector3 position, GameObject mirror) {
			this.position = position;
			this.mirror = mirror;
		}

		public Vector3 Position {
			get { return position; }
		}

		public GameObject Mirror {
			get { return mirror; }
		}
	}
}
