/*
 * A game object with an ID, a component tree and an optional view, ticked by EntityManager. Each
 * Update pass runs the components first and then the entity's own On… hook. Dispose only marks the
 * entity and tears down its parts; EntityManager drops marked entities on its next FixedUpdate.
 */
using FGameMain.Component;

namespace FGameMain
{
    public class Entity : iEntity
    {
        public virtual EntityViewBase EntityView { get; protected set; }

        public int ID { get; private set; }

        public Composite components { get; set; } = new Composite();

        public bool isDispose { get; private set; }

        public void Init()
        {
            // Takes the next ID from the EntityManager singleton. EntityManager.AddEntity calls
            // Init before keying its dictionary by ID for that reason.
            ID = EntityManager.Instance.GetNewID();
            OnInit();
        }

        public virtual void OnInit()
        {
        }

        public void Update(float dt)
        {
            components.Update(dt);
            OnUpdate(dt);
        }

        public virtual void OnUpdate(float dt)
        {
        }

        public void FixedUpdate(float dt)
        {
            components.FixedUpdate(dt);
            OnFixedUpdate(dt);
        }

        public virtual void OnFixedUpdate(float dt)
        {
        }

        public void LateUpdate()
        {
            components.LateUpdate();
            OnLateUpdate();
        }

        public virtual void OnLateUpdate()
        {
        }

        public void Dispose()
        {
            // Components are destroyed first, then the flag is set that EntityManager checks to
            // stop ticking and to drop the entity. The view is disposed only if one was assigned,
            // and the subclass hook runs last.
            components.OnDestroy();
            isDispose = true;
            EntityView?.Dispose();
            OnDispose();
        }

        public virtual void OnDispose()
        {
        }
    }
}
