/*
 * Base for objects held in a Composite, with lifecycle hooks named like Unity's MonoBehaviour
 * messages. Activation state and a one-time init flag decide when Awake, Start, OnEnable and
 * OnDisable fire. Update, FixedUpdate and LateUpdate are only called by an owning Composite, which
 * skips inactive children.
 */
namespace FGameMain.Component
{
    public abstract class Component
    {
        public string Name { get; set; }

        public bool IsActive
        {
            get => m_isActive;
            // Going from active to inactive fires OnDisable. Going from inactive to active fires
            // Awake and Start first, only if they never ran, and then OnEnable. Setting the
            // current value again fires nothing.
            set
            {
                //如果已经激活而且设置为关闭
                if (m_isActive && !value)
                {
                    //设置isActive
                    m_isActive = value;
                    //调用onDisable
                    OnDisable();
                }

                //如果没有激活
                if (!m_isActive)
                {
                    //如果被设置激活
                    if (value)
                    {
                        //设置激活
                        m_isActive = value;
                        //如果没有激活过
                        if (!m_isInit)
                        {
                            Awake();
                            Start();
                            m_isInit = true;
                        }

                        //调用onEnable
                        OnEnable();
                    }
                }
            }
        }

        /// <summary>
        /// Starts true, so setting IsActive to true on a new component changes nothing and runs no
        /// hooks. For a component created active, Init is what runs Awake and Start.
        /// </summary>
        private bool m_isActive = true;
        private bool m_isInit;


        public Component()
        {
        }

        public Component(string name = "", bool isActive = true)
        {
            Name = name;
            m_isActive = isActive;
        }

        /// <summary>
        /// Runs Awake and Start once for an active component. It does nothing if the component is
        /// inactive, in which case activation runs them later, or if they already ran.
        /// </summary>
        public void Init()
        {
            if (!IsActive || m_isInit)
            {
                return;
            }

            Awake();
            Start();
            m_isInit = true;
        }
        
        public virtual void SetActive(bool active)
        {
            IsActive = active;
        }

        public virtual bool GetActive()
        {
            return IsActive;
        }

        public virtual void Awake()
        {
        }

        public virtual void OnEnable()
        {
        }

        public virtual void Start()
        {
        }

        public virtual void Update(float dt)
        {
        }

        public virtual void FixedUpdate(float dt)
        {
        }

        public virtual void LateUpdate()
        {
        }

        public virtual void OnDisable()
        {
        }

        public virtual void OnDestroy()
        {
        }
    }
}
