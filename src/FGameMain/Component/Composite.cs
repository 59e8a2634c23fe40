/*
 * Groups Components into one list in insertion order, and is itself a Component, so composites can
 * nest. Adding a child initializes it, and removing one calls its OnDestroy before it leaves the
 * list. Update, FixedUpdate and LateUpdate pass down only while the composite is active, and only
 * to active children. OnDestroy on the composite destroys and clears all children.
 */
using System.Collections.Generic;

namespace FGameMain.Component
{
    public class Composite : Component
    {
        public Composite()
        {
        }

        //子物体集合
        protected List<Component> m_children = new List<Component>();

        //添加一个组件
        public virtual void Add(Component component)
        {
            m_children.Add(component);
            // Init runs Awake and Start at once when the child is active and not yet initialized.
            // A child added inactive gets them when it is first activated.
            component.Init();
        }

        //泛型添加组件
        public virtual T Add<T>() where T : Component, new()
        {
            T t = new T();
            m_children.Add(t);
            t.Init();
            return t;
        }

        //根据类型获取组件
        public virtual T Get<T>() where T : Component, new()
        {
            for (int i = 0; i < m_children.Count; i++)
            {
                if (m_children[i] is T)
                {
                    // Returns the first match in insertion order, including subclasses of T. It
                    // returns null when nothing matches.
                    return m_children[i] as T;
                }
            }

            return default;
        }

        public virtual List<Component> GetAll()
        {
            // Hands out the live list, not a copy. Adding or removing through it skips the Init
            // and OnDestroy calls that Add and Remove make.
            return m_children;
        }

        //获取所有组件
        public virtual List<T> GetAll<T>() where T : Component, new()
        {
            List<T> lst = new List<T>();
            for (int i = 0; i < m_children.Count; i++)
            {
                if (m_children[i] is T)
                {
                    lst.Add(m_children[i] as T);
                }
            }

            return lst;
        }

        //移除某个组件
        public virtual void Remove(Component component)
        {
            component.OnDestroy();
            m_children.Remove(component);
        }

        //移除某个类型的组件
        public virtual void Remove<T>() where T : Component, new()
        {
            for (int i = 0; i < m_children.Count; i++)
            {
                if (m_children[i] is T)
                {
                    m_children[i].OnDestroy();
                    // Only the first match is removed. Returning straight away keeps the loop from
                    // reading indexes that shifted after RemoveAt.
                    m_children.RemoveAt(i);
                    return;
                }
            }
        }

        //移除所有组件
        public virtual void RemoveAll()
        {
            // OnDestroy runs on every child before the list is cleared. A nested Composite child
            // therefore clears its own children too.
            for (int i = 0; i < m_children.Count; i++)
            {
                m_children[i].OnDestroy();
            }

            m_children.Clear();
        }

        //移除所有同类型的组件
        public virtual void RemoveAll<T>() where T : Component, new()
        {
            // Walking backwards lets RemoveAt run without skipping an element. For example, with
            // matches at 0 and 1, removing 1 first leaves index 0 unchanged.
            for (int i = m_children.Count - 1; i >= 0; i--)
            {
                if (m_children[i] is T)
                {
                    m_children[i].OnDestroy();
                    m_children.RemoveAt(i);
                }
            }
        }

        public override void Update(float dt)
        {
            if (!IsActive)
            {
                return;
            }

            // Count is read on each pass, so a child added during this loop is updated in the same
            // frame.
            for (var i = 0; i < m_children.Count; i++)
            {
                if (m_children[i].IsActive)
                {
                    m_children[i].Update(dt);
                }
            }
        }

        public override void FixedUpdate(float dt)
        {
            if (!IsActive)
            {
                return;
            }

            for (var i = 0; i < m_children.Count; i++)
            {
                if (m_children[i].IsActive)
                {
                    m_children[i].FixedUpdate(dt);
                }
            }
        }

        public override void LateUpdate()
        {
            if (!IsActive)
            {
                return;
            }

            for (var i = 0; i < m_children.Count; i++)
            {
                if (m_children[i].IsActive)
                {
                    m_children[i].LateUpdate();
                }
            }
        }

        public override void OnDestroy()
        {
            RemoveAll();
        }
    }
}
