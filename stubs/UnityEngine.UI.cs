// Stand-in for Unity's UI (not Unity's code): Text, Image and Toggle hold what they would show; nothing is drawn.
namespace UnityEngine.UI
{
	public class CanvasRenderer
	{
		private float alpha = 1f;

		public void SetAlpha(float value)
		{
			alpha = value;
		}

		public float GetAlpha()
		{
			return alpha;
		}
	}

	public class Text : MonoBehaviour
	{
		public string text;

		public Color color = new Color(1f, 1f, 1f);

		public FontStyle fontStyle;

		public CanvasRenderer canvasRenderer { get; } = new CanvasRenderer();
	}

	public class Image : MonoBehaviour
	{
		public Sprite sprite;
	}

	public class Toggle : MonoBehaviour
	{
		public bool isOn;
	}
}
