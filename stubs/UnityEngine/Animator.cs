// Stand-in for UnityEngine's Animator, AnimatorStateInfo, AnimationClip and AnimationEvent (Unity engine, not
// available here). No controller graph: each clip in Animator.clips is a state named after the clip; the first
// is the default state, entered when the Animator starts or is enabled again. The current state's time advances
// with scaled time times speed; the clip's events call methods on the object's behaviours as time passes them.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    // Not the engine's asset format: the host fills these from data/.
    public class AnimationClip : Object
    {
        public float length;                 // seconds
        public bool loop;                    // the engine's isLooping (a clip import setting)
        public string next;                  // not the engine's API: state entered when this clip ends
                                             // (the controller's exit-time transition); null stays at the end
        public List<AnimationEvent> events = new List<AnimationEvent>();
    }

    public class AnimationEvent
    {
        public string functionName;
        public float time;                   // seconds into the clip
        public int intParameter;             // given to a receiver that takes an int
    }

    public struct AnimatorStateInfo
    {
        internal string name;

        public float normalizedTime { get; internal set; }
        public bool IsName(string name) => this.name == name;
    }

    public sealed class Animator : Behaviour, IEngineTick
    {
        // Not the engine's API: the states (clips) of this Animator; clips[0] is the default state.
        public List<AnimationClip> clips = new List<AnimationClip>();

        [SerializeField] private float m_Speed = 1f;
        private string state;                // null until the default state is entered
        private AnimationClip clip;
        private float time;                  // seconds since the state was entered (not wrapped)
        private bool fresh;                  // events at the start time are still due
        private int plays;
        private long seen;                   // last frame the state was entered or ticked

        private static readonly Dictionary<int, string> names = new Dictionary<int, string>();

        public float speed { get => m_Speed; set => m_Speed = value; }

        public static int StringToHash(string name)
        {
            unchecked
            {
                int hash = (int)2166136261;
                foreach (char c in name) hash = (hash ^ c) * 16777619;
                names[hash] = name;
                return hash;
            }
        }

        public void Play(string stateName) { Play(stateName, -1, float.NegativeInfinity); }

        public void Play(int stateNameHash, int layer, float normalizedTime)
        {
            Play(names.TryGetValue(stateNameHash, out string n) ? n : stateNameHash.ToString(), layer, normalizedTime);
        }

        // Like the engine, without a start time a state that is already playing goes on.
        public void Play(string stateName, int layer, float normalizedTime)
        {
            EnsureState();
            if (float.IsNegativeInfinity(normalizedTime))
            {
                if (stateName == state) return;
                normalizedTime = 0f;
            }
            Enter(stateName, normalizedTime);
        }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            EnsureState();
            float length = clip != null ? clip.length : 0f;
            float normalized = length > 0f ? time / length : (fresh ? 0f : 1f);
            return new AnimatorStateInfo { name = state, normalizedTime = normalized };
        }

        // Like the engine, an Animator that was inactive or disabled starts again from the default state: one
        // that missed the last frame's tick is taken for that (a same-frame off and on goes unnoticed).
        private void EnsureState()
        {
            if (state != null && seen < EngineDriver.s_Frame - 1) state = null;
            if (state == null) Enter(clips.Count > 0 ? clips[0].name : "", 0f);
        }

        private void Enter(string stateName, float normalizedTime)
        {
            state = stateName;
            clip = clips.Find(c => c != null && c.name == stateName);
            time = clip != null ? clip.length * normalizedTime : 0f;
            fresh = true;
            plays++;
            seen = EngineDriver.s_Frame;
        }

        void IEngineTick.EngineTick(float scaledDelta)
        {
            EnsureState();
            seen = EngineDriver.s_Frame;
            float delta = scaledDelta * m_Speed;
            if (delta <= 0f && !fresh) return;
            float from = time;
            time += delta;
            bool inclusive = fresh;
            fresh = false;
            int play = plays;
            if (clip == null || clip.length <= 0f)
            {
                if (inclusive) { if (!Fire(clip, 0f, 0f, true, play)) return; }
                Finish(play);
                return;
            }
            float length = clip.length;
            if (clip.loop)
            {
                int first = (int)(from / length), last = (int)(time / length);
                for (int cycle = first; cycle <= last && cycle < first + 100; cycle++)
                {
                    float start = cycle * length;
                    float lo = Mathf.Max(from, start) - start, hi = Mathf.Min(time, start + length) - start;
                    if (!Fire(clip, lo, hi, inclusive || (cycle > first && lo == 0f), play)) return;
                }
                return;
            }
            if (from >= length && !inclusive) return;
            if (!Fire(clip, from, Mathf.Min(time, length), inclusive, play)) return;
            if (time >= length) Finish(play);
        }

        private void Finish(int play)
        {
            if (play == plays && clip != null && !string.IsNullOrEmpty(clip.next)) Enter(clip.next, 0f);
        }

        // Sends the clip's events with time in (lo, hi] ([lo, hi] when inclusive); false once a receiver
        // changed the state or disabled the Animator.
        private bool Fire(AnimationClip c, float lo, float hi, bool inclusive, int play)
        {
            if (c == null) return true;
            foreach (AnimationEvent e in c.events.OrderBy(e => e.time).ToArray())
            {
                if (e.time > hi || e.time < lo || (e.time == lo && !inclusive)) continue;
                MonoBehaviour.SendAnimationEvent(gameObject, e);
                if (play != plays || this == null || !enabled || !gameObject.activeInHierarchy) return false;
            }
            return true;
        }
    }
}
