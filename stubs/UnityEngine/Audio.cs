// Stand-in for UnityEngine's AudioSource and AudioClip (Unity engine, not available here): playback state only,
// no sound. A source stops by itself once its clip's length has passed in real time, unless it loops.
namespace UnityEngine
{
    public sealed class AudioClip : Object
    {
        public AudioClip() { }

        // Read-only in the engine (from the sound file); here the host sets it.
        public float length { get; set; }
    }

    public sealed class AudioSource : Behaviour, IEngineTick
    {
        [SerializeField] private AudioClip m_Clip;
        [SerializeField] private float m_Volume = 1f;
        [SerializeField] private float m_Pitch = 1f;
        [SerializeField] private bool m_Loop;
        private float playedTime;

        public AudioClip clip { get => m_Clip; set => m_Clip = value; }
        public float volume { get => m_Volume; set => m_Volume = Mathf.Clamp01(value); }
        public float pitch { get => m_Pitch; set => m_Pitch = value; }
        public bool loop { get => m_Loop; set => m_Loop = value; }
        public bool isPlaying { get; private set; }

        public void Play()
        {
            isPlaying = true;
            playedTime = 0f;
        }

        public void Stop() { isPlaying = false; }

        void IEngineTick.EngineTick(float scaledDelta)
        {
            if (!isPlaying || m_Loop) return;
            playedTime += Time.unscaledDeltaTime;
            if (m_Clip == null || playedTime >= m_Clip.length) isPlaying = false;
        }
    }
}
