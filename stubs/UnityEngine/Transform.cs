// Stand-in for UnityEngine.Transform: a position, rotation and scale relative to a parent, so a
// child moves, turns and flips with it. Enumerating it gives the direct children in order.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Transform : Component, IEnumerable
	{
		internal Transform parentTransform;
		internal readonly List<Transform> children = new List<Transform> ();
		/// <summary>
		/// Unity has public localPosition and localRotation properties; here they are internal
		/// fields, so scripts reach them only through position, rotation and parent.
		/// </summary>
		internal Vector3 localPosition;
		internal Quaternion localRotation = Quaternion.identity;
		public Vector3 localScale = new Vector3 (1, 1, 1);

		public Vector3 position {
			get { return (object)parentTransform == null ? localPosition : parentTransform.transformPoint (localPosition); }
			set { localPosition = (object)parentTransform == null ? value : parentTransform.inverseTransformPoint (value); }
		}

		public Quaternion rotation {
			get { return (object)parentTransform == null ? localRotation : parentTransform.rotation * localRotation; }
			set { localRotation = (object)parentTransform == null ? value : Quaternion.Inverse (parentTransform.rotation) * value; }
		}

		/// <summary>
		/// Setting it keeps the world position and rotation.
		/// </summary>
		public Transform parent {
			get { return parentTransform; }
			set {
				Vector3 worldPosition = position;
				Quaternion worldRotation = rotation;
				if ((object)parentTransform != null) {
					parentTransform.children.Remove (this);
				}
				parentTransform = value;
				if ((object)value != null) {
					value.children.Add (this);
				}
				position = worldPosition;
				rotation = worldRotation;
			}
		}

		public void Rotate (float xAngle, float yAngle, float zAngle)
		{
			localRotation = localRotation * Quaternion.Euler (xAngle, yAngle, zAngle);
		}

		public void Rotate (Vector3 axis, float angle)
		{
			localRotation = localRotation * Quaternion.AngleAxis (angle, axis);
		}

		internal Vector3 transformPoint (Vector3 point)
		{
			Vector3 scaled = new Vector3 (point.x * localScale.x, point.y * localScale.y, point.z * localScale.z);
			Vector3 inParent = localRotation * scaled + localPosition;
			return (object)parentTransform == null ? inParent : parentTransform.transformPoint (inParent);
		}

		internal Vector3 inverseTransformPoint (Vector3 point)
		{
			if ((object)parentTransform != null) {
				point = parentTransform.inverseTransformPoint (point);
			}
			Vector3 unrotated = Quaternion.Inverse (localRotation) * (point - localPosition);
			return new Vector3 (unrotated.x / localScale.x, unrotated.y / localScale.y, unrotated.z / localScale.z);
		}

		public IEnumerator GetEnumerator ()
		{
			return new List<Transform> (children).GetEnumerator ();
		}
	}
}
