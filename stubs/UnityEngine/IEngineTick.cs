// Not the engine's API: components of the stand-in that advance with the frame (Animator, tween runner)
// implement this; EngineDriver ticks it on enabled components of active objects after coroutines.
namespace UnityEngine
{
    internal interface IEngineTick
    {
        void EngineTick(float scaledDelta);
    }
}
