// Stand-in for UnityEngine's AudioSource and AudioClip (Unity engine, not available here): the clip, volume and
// pitch the game sets; no sound.
namespace UnityEngine
{
    public sealed class AudioClip : Object
    {
        public AudioClip() { }

        // Read-only in the engine (from the sound file); settable here.
        public float length { get; set; }
    }

    public sealed class AudioSource : Behaviour
    {
        [SerializeField] private AudioClip m_Clip;
        [SerializeField] private float m_Volume = 1f;
        [SerializeField] private float m_Pitch = 1f;

        public AudioClip clip { get => m_Clip; set => m_Clip = value; }
        public float volume { get => m_Volume; set => m_Volume = Mathf.Clamp01(value); }
        public float pitch { get => m_Pitch; set => m_Pitch = value; }

        public void Play() { }

        public void Stop() { }
    }
}
