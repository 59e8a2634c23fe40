/*
 * Gives each game-wide manager a fixed lifecycle: Init, the LoadData coroutine, Reset, per-frame
 * Update, FixedUpdate and LateUpdate, and Dispose. Each public method only forwards to a matching
 * virtual On… hook, so subclasses override the hooks and MainManager calls the public methods.
 * LoadData yields the hook's enumerator, so a manager's loading may run over several frames before
 * MainManager moves on.
 */
using System.Collections;

namespace FGameMain
{
    /// <summary>
    /// 基础接口，所有涉及需要物理帧和每帧刷新的对象继承此类
    /// </summary>
    public class BaseManager : iEntity
    {
        /// <summary>
        /// When true, MainManager still ticks this manager while MainManager.IsRunning is false. It
        /// does not bypass the GameWatch pause, which stops MonoUpdater from calling MainManager at
        /// all.
        /// </summary>
        public bool IgnorePause;

        public void Init()
        {
            OnInit();
        }

        public virtual void OnInit()
        {
        }

        public IEnumerator LoadData(LoadPress loadPress)
        {
            yield return OnLoadData(loadPress);
        }

        public virtual IEnumerator OnLoadData(LoadPress loadPress)
        {
            yield break;
        }

        public void Reset()
        {
            OnReset();
        }

        public virtual void OnReset()
        {
        }

        public void Update(float dt)
        {
            OnUpdate(dt);
        }

        public virtual void OnUpdate(float dt)
        {
        }

        public void FixedUpdate(float dt)
        {
            OnFixedUpdate(dt);
        }

        public virtual void OnFixedUpdate(float dt)
        {
        }

        public void LateUpdate()
        {
            OnLateUpdate();
        }

        public virtual void OnLateUpdate()
        {
        }

        public void Dispose()
        {
            OnDispose();
        }

        public virtual void OnDispose()
        {
        }
    }
}
