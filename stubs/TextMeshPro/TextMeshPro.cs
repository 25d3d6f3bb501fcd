// Stand-in for TextMesh Pro's 3D text (TMPro): it keeps its text and colour; nothing is drawn.
using UnityEngine;

namespace TMPro
{
    public class TextMeshPro : Behaviour
    {
        public string text = string.Empty;
        public Color color = Color.white;
    }
}
