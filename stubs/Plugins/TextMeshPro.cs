// Stand-in for TextMeshPro (TMPro): a text component that keeps its string; nothing is drawn.
using UnityEngine;

namespace TMPro
{
    public class TMP_FontAsset : Object { }

    public class TextMeshProUGUI : Behaviour
    {
        public string text = "";
    }
}
