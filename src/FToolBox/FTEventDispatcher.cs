/*
 * Maps int event types to bridges, creating a bridge when the first listener is added, and hands
 * callers the bridge to fire. Removing a listener never creates a bridge, and Dispose clears every
 * listener and forgets all types.
 */
using System.Collections.Generic;

namespace FToolBox
{
    /// <summary>
    /// 按int事件类型保存监听，触发时交给该类型的FTEventBridge
    /// </summary>
    public class FTEventDispatcher
    {
        private Dictionary<int, FTEventBridge> _bridges = new Dictionary<int, FTEventBridge>();

        /// <summary>
        /// A type has a stored bridge only after something has listened to it.
        /// </summary>
        private FTEventBridge GetOrCreateBridge(int type)
        {
            if (!_bridges.TryGetValue(type, out FTEventBridge bridge))
            {
                bridge = new FTEventBridge(type);
                _bridges.Add(type, bridge);
            }

            return bridge;
        }

        public void AddEventListener(int type, FTEventCallbackWithContext callback)
        {
            GetOrCreateBridge(type).Add(callback);
        }

        public void AddEventListener(int type, FTEventCallback callback)
        {
            GetOrCreateBridge(type).Add(callback);
        }

        public void RemoveEventListener(int type, FTEventCallbackWithContext callback)
        {
            if (_bridges.TryGetValue(type, out FTEventBridge bridge))
            {
                bridge.Remove(callback);
            }
        }

        public void RemoveEventListener(int type, FTEventCallback callback)
        {
            if (_bridges.TryGetValue(type, out FTEventBridge bridge))
            {
                bridge.Remove(callback);
            }
        }

        /// <summary>
        /// 从未被监听的类型返回一个空的桥（不保存），触发它什么也不做
        /// </summary>
        public FTEventBridge TryGetEventBridge(int type)
        {
            if (_bridges.TryGetValue(type, out FTEventBridge bridge))
            {
                return bridge;
            }

            // Each call makes a new, unstored bridge, and firing it only stamps the context type.
            return new FTEventBridge(type);
        }

        public void Dispose()
        {
            // Each bridge is cleared before the map is dropped, so a bridge a caller still holds
            // no longer fires old listeners.
            foreach (FTEventBridge bridge in _bridges.Values)
            {
                bridge.Clear();
            }

            _bridges.Clear();
        }
    }
}
