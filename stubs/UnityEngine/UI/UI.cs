// Stand-ins for the UnityEngine.UI components that the scripts read and set; they draw nothing.
namespace UnityEngine.UI
{
	public class Text : Behaviour
	{
		public string text = "";
		public Color color;
	}

	public class Button : Behaviour
	{
		public bool interactable = true;
	}

	public class Toggle : Behaviour
	{
		public bool isOn;
	}

	public class Image : Behaviour
	{
		public Color color;
	}
}
