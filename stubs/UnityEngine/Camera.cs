// Stand-in for UnityEngine.Camera: an orthographic camera looking along z, which maps between
// world and screen pixels through its position, size, aspect and projection matrix. It renders
// nothing.
namespace UnityEngine
{
	public class Camera : Behaviour
	{
		public float orthographicSize = 5;
		public Matrix4x4 projectionMatrix = Matrix4x4.Scale (new Vector3 (1, 1, 1));

		/// <summary>
		/// The first active camera tagged MainCamera.
		/// </summary>
		public static Camera main {
			get {
				foreach (GameObject gameObject in Engine.objects) {
					Camera camera = gameObject.GetComponent<Camera> ();
					if (camera != null && gameObject.tag == "MainCamera" && gameObject.activeInHierarchy) {
						return camera;
					}
				}
				return null;
			}
		}

		/// <summary>
		/// Screen width over height.
		/// </summary>
		public float aspect {
			get { return (float)Screen.width / Screen.height; }
		}

		/// <summary>
		/// Screen z is the distance in front of the camera.
		/// </summary>
		public Vector3 WorldToScreenPoint (Vector3 position)
		{
			Vector3 view = position - transform.position;
			float x = view.x / (orthographicSize * aspect) * projectionMatrix.diagonal.x;
			float y = view.y / orthographicSize * projectionMatrix.diagonal.y;
			return new Vector3 ((x + 1) / 2 * Screen.width, (y + 1) / 2 * Screen.height, view.z);
		}

		public Vector3 ScreenToWorldPoint (Vector3 position)
		{
			float x = (position.x / Screen.width * 2 - 1) / projectionMatrix.diagonal.x;
			float y = (position.y / Screen.height * 2 - 1) / projectionMatrix.diagonal.y;
			return transform.position + new Vector3 (x * orthographicSize * aspect, y * orthographicSize, position.z);
		}
	}
}
