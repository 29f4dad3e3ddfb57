// Stand-in for Unity's UI (UnityEngine.UI): nothing is drawn; the widgets keep what the scripts set for the host to read.
namespace UnityEngine.UI
{
	public abstract class Graphic : Behaviour
	{
		public Color color { get; set; } = Color.white;
	}

	public class Text : Graphic
	{
		public string text { get; set; }
	}

	public class Image : Graphic
	{
		public Sprite sprite { get; set; }
		public float fillAmount { get; set; } = 1;
	}

	public class InputField : Behaviour
	{
		public string text { get; set; }
	}
}
