// Stand-in for TextMeshPro's TMP_Text and TextMeshProUGUI (TextMeshPro package, not available here): text and
// (through Graphic) colour; nothing is drawn.
using UnityEngine;
using UnityEngine.UI;

namespace TMPro
{
    public abstract class TMP_Text : MaskableGraphic
    {
        [SerializeField] private string m_text = "";

        public virtual string text { get => m_text; set => m_text = value; }
    }

    public class TextMeshProUGUI : TMP_Text { }
}
