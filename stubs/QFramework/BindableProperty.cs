// Stand-in for QFramework's BindableProperty<T> and EasyEvent (QFramework library, not available here):
// a value that calls its listeners when it changes, and a parameterless event.
using System;
using System.Collections.Generic;

namespace QFramework
{
    public class BindableProperty<T>
    {
        private T mValue;
        private Action<T> mOnValueChanged = v => { };

        public BindableProperty(T defaultValue = default) { mValue = defaultValue; }

        public T Value
        {
            get => mValue;
            set
            {
                if (EqualityComparer<T>.Default.Equals(value, mValue)) return;
                mValue = value;
                mOnValueChanged(value);
            }
        }

        /// <summary>
        /// In this stub Register returns nothing, while QFramework's returns an IUnRegister handle,
        /// so here a listener is removed only through UnRegister.
        /// </summary>
        public void Register(Action<T> onValueChanged) { mOnValueChanged += onValueChanged; }

        public void RegisterWithInitValue(Action<T> onValueChanged)
        {
            onValueChanged(mValue);
            Register(onValueChanged);
        }

        public void UnRegister(Action<T> onValueChanged) { mOnValueChanged -= onValueChanged; }

        public override string ToString() => Value.ToString();
    }

    public class EasyEvent
    {
        private Action mOnEvent = () => { };

        public void Register(Action onEvent) { mOnEvent += onEvent; }
        public void UnRegister(Action onEvent) { mOnEvent -= onEvent; }
        public void Trigger() { mOnEvent(); }
    }
}
