// Stand-in for TextMesh Pro (TMPro): text components holding their text and color, written from the game's calls.
using UnityEngine;

namespace TMPro
{
    public class TMP_Text : Behaviour
    {
        public string text;
        public Color color = Color.white;
    }

    /// Text in the 3D world.
    public class TextMeshPro : TMP_Text
    {
    }

    /// Text on a UI canvas.
    public class TextMeshProUGUI : TMP_Text
    {
    }
}
