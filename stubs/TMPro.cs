// Stand-in for TextMesh Pro (TMPro): a UI text keeps its text and colour; nothing is rendered.
using UnityEngine;
using UnityEngine.EventSystems;

namespace TMPro
{
    public class TMP_Text : UIBehaviour
    {
        public string text { get; set; } = "";

        public Color color { get; set; } = Color.white;
    }

    public class TextMeshProUGUI : TMP_Text
    {
    }
}
