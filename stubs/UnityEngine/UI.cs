// Stand-in for Unity's UI package (UnityEngine.UI): plain replacement written from the game's calls.
namespace UnityEngine.UI
{
    public class Image : Behaviour
    {
        public float fillAmount { get; set; } = 1f;
        public Color color { get; set; } = Color.white;

        public Sprite sprite { get; set; }
    }

    public class GraphicRaycaster : Behaviour
    {
    }

    public class CanvasScaler : Behaviour
    {
        public float matchWidthOrHeight { get; set; }
    }
}
