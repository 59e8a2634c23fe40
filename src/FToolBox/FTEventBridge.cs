/*
 * Stores one event type's two kinds of listeners as multicast delegates and invokes them when that
 * type is fired.
 */
namespace FToolBox
{
    /// <summary>
    /// 一个事件类型的全部监听。同一回调重复添加只保留一份
    /// </summary>
    public class FTEventBridge
    {
        private readonly int _type;
        private FTEventCallbackWithContext _callbackWithContext;
        private FTEventCallback _callback;

        internal FTEventBridge(int type)
        {
            _type = type;
        }

        internal void Add(FTEventCallbackWithContext callback)
        {
            // Removing before adding keeps at most one copy, so adding the same callback twice
            // leaves it registered once.
            _callbackWithContext -= callback;
            _callbackWithContext += callback;
        }

        internal void Add(FTEventCallback callback)
        {
            _callback -= callback;
            _callback += callback;
        }

        internal void Remove(FTEventCallbackWithContext callback)
        {
            _callbackWithContext -= callback;
        }

        internal void Remove(FTEventCallback callback)
        {
            _callback -= callback;
        }

        internal void Clear()
        {
            _callbackWithContext = null;
            _callback = null;
        }

        /// <summary>
        /// 先调用带上下文的回调，再调用无参回调；没有监听时什么也不做
        /// </summary>
        internal void CallInternal(FTEventContext context)
        {
            // Stamps the type so listeners can tell which event fired; listeners that take a
            // context run before the plain ones.
            context.type = _type;
            _callbackWithContext?.Invoke(context);
            _callback?.Invoke();
        }
    }
}
