// Stand-in for Unity's 2D physics, raycasts only: box and edge colliders placed by their objects'
// world transforms, and renderers whose bounds the player sets.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public struct RaycastHit2D
	{
		public Collider2D collider;
		public Vector2 point;
		public Vector2 normal;
	}

	public class Renderer : Component
	{
		public Bounds bounds;
	}

	public abstract class Collider2D : Behaviour
	{
		/// <summary>
		/// The outline in world x and y; a closed one joins its last point to its first.
		/// </summary>
		internal abstract List<Vector2> outline (out bool closed);

		public Bounds bounds {
			get {
				bool closed;
				List<Vector2> points = outline (out closed);
				float minX = float.MaxValue, minY = float.MaxValue, maxX = float.MinValue, maxY = float.MinValue;
				foreach (Vector2 point in points) {
					minX = Math.Min (minX, point.x);
					minY = Math.Min (minY, point.y);
					maxX = Math.Max (maxX, point.x);
					maxY = Math.Max (maxY, point.y);
				}
				return new Bounds (new Vector3 ((minX + maxX) / 2, (minY + maxY) / 2), new Vector3 (maxX - minX, maxY - minY));
			}
		}
	}

	public class BoxCollider2D : Collider2D
	{
		public Vector2 size = new Vector2 (1, 1);
		public Vector2 offset;

		internal override List<Vector2> outline (out bool closed)
		{
			closed = true;
			List<Vector2> corners = new List<Vector2> ();
			foreach (Vector2 corner in new[] { new Vector2 (-1, -1), new Vector2 (1, -1), new Vector2 (1, 1), new Vector2 (-1, 1) }) {
				corners.Add (transform.transformPoint (new Vector3 (offset.x + corner.x * size.x / 2, offset.y + corner.y * size.y / 2)));
			}
			return corners;
		}
	}

	public class EdgeCollider2D : Collider2D
	{
		public Vector2[] points = new Vector2[0];

		internal override List<Vector2> outline (out bool closed)
		{
			closed = false;
			List<Vector2> worldPoints = new List<Vector2> ();
			foreach (Vector2 point in points) {
				worldPoints.Add (transform.transformPoint (point));
			}
			return worldPoints;
		}
	}

	public static class Physics2D
	{
		public static RaycastHit2D Raycast (Vector2 origin, Vector2 direction)
		{
			// Every layer counts here, Ignore Raycast included, whereas Unity's overload without a
			// mask uses Physics2D.DefaultRaycastLayers, which leaves that layer out.
			return Raycast (origin, direction, float.PositiveInfinity, -1);
		}

		/// <summary>
		/// The nearest hit beyond the origin on an enabled collider of an active scene object whose
		/// layer is in the mask; the normal faces back along the ray.
		/// </summary>
		public static RaycastHit2D Raycast (Vector2 origin, Vector2 direction, float distance, int layerMask)
		{
			RaycastHit2D hit = new RaycastHit2D ();
			Vector3 unit = direction;
			unit.Normalize ();
			float nearest = distance;
			foreach (GameObject gameObject in Engine.objects) {
				if (gameObject.destroyed || !gameObject.activeInHierarchy || (layerMask & (1 << gameObject.layer)) == 0) {
					continue;
				}
				foreach (Component component in gameObject.components) {
					Collider2D collider = component as Collider2D;
					if (collider == null || !collider.enabled) {
						continue;
					}
					bool closed;
					List<Vector2> points = collider.outline (out closed);
					int segments = closed ? points.Count : points.Count - 1;
					for (int i = 0; i < segments; i++) {
						Vector2 a = points [i];
						Vector2 b = points [(i + 1) % points.Count];
						float ex = b.x - a.x, ey = b.y - a.y;
						float across = unit.x * ey - unit.y * ex;
						if (Math.Abs (across) < 1e-9f) {
							continue;
						}
						float wx = a.x - origin.x, wy = a.y - origin.y;
						float along = (wx * ey - wy * ex) / across;
						float at = (wx * unit.y - wy * unit.x) / across;
						// A hit nearer than 1e-4 to the origin is skipped, so a ray that starts
						// inside a box meets its far side; Unity, by default, reports that box at
						// the origin, at distance zero.
						if (along > 1e-4f && along < nearest && at >= 0 && at <= 1) {
							nearest = along;
							Vector3 normal = new Vector3 (-ey, ex);
							normal.Normalize ();
							if (normal.x * unit.x + normal.y * unit.y > 0) {
								normal = normal * -1;
							}
							hit.collider = collider;
							hit.point = new Vector2 (origin.x + unit.x * along, origin.y + unit.y * along);
							hit.normal = normal;
						}
					}
				}
			}
			return hit;
		}
	}
}
