/*
 * Stands in for the Unity engine's UI (UnityEngine.UI): only the members that src/ calls. Nothing
 * is drawn; Host.Show lists what these show.
 */
namespace UnityEngine.UI {

	public class Image : Behaviour {
		public Sprite sprite;
		public Color color = new Color(1, 1, 1);
	}

	public class Text : Behaviour {
		public string text;
		public Color color = new Color(1, 1, 1);
	}

	public class Slider : Behaviour {
		public float value;
	}
}
