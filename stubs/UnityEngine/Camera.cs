// Stand-in for UnityEngine's Camera (Unity engine, not available here): orthographic screen/world mapping around
// the camera's position, with the aspect of Screen; Camera.main is the first live enabled camera tagged MainCamera.
namespace UnityEngine
{
    public sealed class Camera : Behaviour
    {
        [SerializeField] private float m_OrthographicSize = 5f;

        public float aspect => (float)Screen.width / Screen.height;

        public static Camera main
        {
            get
            {
                foreach (Camera c in EngineDriver.LiveComponents<Camera>())
                    if (c.CompareTag("MainCamera")) return c;
                return null;
            }
        }

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            Vector3 p = transform.position;
            float halfH = m_OrthographicSize, halfW = halfH * aspect;
            return new Vector3(p.x + (position.x / Screen.width * 2f - 1f) * halfW,
                p.y + (position.y / Screen.height * 2f - 1f) * halfH, p.z + position.z);
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 p = transform.position;
            float halfH = m_OrthographicSize, halfW = halfH * aspect;
            return new Vector3(((position.x - p.x) / halfW + 1f) * 0.5f * Screen.width,
                ((position.y - p.y) / halfH + 1f) * 0.5f * Screen.height, position.z - p.z);
        }
    }
}
