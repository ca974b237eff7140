/*
 * Serves one laser's inspector material and halo, plus working lists of angles, directions and hit
 * mirrors, with a line width sized to the screen.
 */
using UnityEngine;
using System.Collections.Generic;
using Vectrosity;

namespace AssemblyCSharp
{
	public class LaserParams : MonoBehaviour
	{
		private static readonly float LASER_FRACTION_HEIGHT = 0.02f;

		[SerializeField] Material material;
		[SerializeField] GameObject halo;

		VectorLine laserVectorLine;
		List<float> angles = new List<float> ();
		List<Vector3> directions = new List<Vector3> ();
		/// <summary>
		/// Has one slot more than LaserTrajectory.MAX_LASER_PARTS.
		/// </summary>
		GameObject[] hitMirrors = new GameObject[LaserTrajectory.MAX_LASER_PARTS+1];
		private int width;

		public VectorLine LaserLine {
			get { return laserVectorLine; }
			set { laserVectorLine = value; }
		}

		public List<float> Angles {
			get { return angles; }
		}

		public Material Material {
			get { return material; }
		}

		public int Width {
			get {
				// Zero means not yet computed, so the width is worked out once on first read: at a
				// screen height of 1080, 0.02 × 1080 = 21.6 rounds up to 22 pixels.
				if (width == 0) {
					width = Mathf.CeilToInt (LASER_FRACTION_HEIGHT * Screen.height);
				}
				return width;
			}
		}

		public List<Vector3> Directions {
			get { return directions; }
		}

		public GameObject[] HitMirrors {
			get { return hitMirrors; }
		}

		public GameObject Halo {
			get { return halo; }
		}
	}
}
