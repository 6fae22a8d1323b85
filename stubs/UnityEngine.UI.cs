// Stand-in for Unity's UI components (UnityEngine.UI): graphics, images, texts and selectables keep their state; nothing is drawn.
namespace UnityEngine.UI
{
	[RequireComponent(typeof(CanvasRenderer))]
	public class Graphic : MonoBehaviour
	{
		public Color color { get; set; } = Color.white;
		public Material material { get; set; }
		public CanvasRenderer canvasRenderer => GetComponent<CanvasRenderer>();
	}

	public class Image : Graphic
	{
		public Sprite sprite { get; set; }

		public void SetNativeSize()
		{
		}
	}

	public class Text : Graphic
	{
		public string text { get; set; } = "";
	}

	public class Selectable : MonoBehaviour
	{
		public bool interactable { get; set; } = true;
	}
}
