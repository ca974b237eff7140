// Stand-in for UnityEngine.Object, the base of all that the engine owns: a name, copying,
// destroying, and Unity's rule that a destroyed object compares equal to null.
namespace UnityEngine
{
	public class Object
	{
		private string objectName = "";
		internal bool destroyed;

		public virtual string name {
			get { return objectName; }
			set { objectName = value; }
		}

		public static bool operator == (Object a, Object b)
		{
			bool aNull = (object)a == null || a.destroyed;
			bool bNull = (object)b == null || b.destroyed;
			return aNull || bNull ? aNull && bNull : (object)a == (object)b;
		}

		public static bool operator != (Object a, Object b)
		{
			return !(a == b);
		}

		public static Object Instantiate (Object original)
		{
			return Engine.copy ((GameObject)original);
		}

		/// <summary>
		/// The object counts as null at once; it leaves the scene at the end of the frame.
		/// </summary>
		public static void Destroy (Object obj)
		{
			Engine.destroy (obj, false);
		}

		public static void DestroyImmediate (Object obj)
		{
			Engine.destroy (obj, true);
		}

		public static void DontDestroyOnLoad (Object target)
		{
			((GameObject)target).kept = true;
		}
	}
}
