// Stand-in for UnityEngine's Renderer, SpriteRenderer, Sprite, Material and Canvas (Unity engine, not available
// here): the state the game sets (sprite, colour, sorting, material floats); nothing is drawn.
namespace UnityEngine
{
    public sealed class Sprite : Object
    {
        public Sprite() { }
    }

    public class Material : Object
    {
        public void SetFloat(string name, float value) { }
    }

    public class Renderer : Component
    {
        [SerializeField] private int m_SortingOrder;
        [SerializeField] private string m_SortingLayerName = "Default";
        private Material m_Material;

        public int sortingOrder { get => m_SortingOrder; set => m_SortingOrder = value; }
        public string sortingLayerName { get => m_SortingLayerName; set => m_SortingLayerName = value; }
        // The engine gives each renderer its own material instance on first use.
        public Material material { get => m_Material ??= new Material(); set => m_Material = value; }
    }

    public sealed class SpriteRenderer : Renderer
    {
        [SerializeField] private Sprite m_Sprite;
        [SerializeField] private Color m_Color = Color.white;

        public Sprite sprite { get => m_Sprite; set => m_Sprite = value; }
        public Color color { get => m_Color; set => m_Color = value; }
    }

    public sealed class Canvas : Behaviour { public Camera worldCamera { get; set; } }
}
