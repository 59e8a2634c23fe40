// Stand-in for UnityEngine.UI's ScrollRect and GridLayoutGroup (Unity UI, not available here): no layout is done.
namespace UnityEngine.UI
{
    public class ScrollRect : MonoBehaviour { }

    public class GridLayoutGroup : MonoBehaviour
    {
        [SerializeField] private Vector2 m_Spacing;

        public Vector2 spacing { get => m_Spacing; set => m_Spacing = value; }
    }
}
