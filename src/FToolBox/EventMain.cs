/*
 * Static front end over one shared FTEventDispatcher. String event types are turned into ints with
 * GetHashCode, so a string and an int type with the same hash reach the same listeners. Add and
 * Remove create the dispatcher on demand, but Trigger does nothing until one exists. Trigger wraps
 * its arguments in a pooled FTEventContext before calling the listeners.
 */
namespace FToolBox
{
    public class EventMain
    {
        /// <summary>
        /// Shared dispatcher used by every static call. AwakeEvent replaces it and Dispose clears
        /// it.
        /// </summary>
        private static FTEventDispatcher Event;

        /// <summary>
        /// 初始化游戏管理器
        /// </summary>
        public static void AwakeEvent()
        {
            Event = new FTEventDispatcher();
        }

        public static FTEventDispatcher GetEventDispatcher()
        {
            // Returns a separate new dispatcher, not the shared one used by Add, Remove and
            // Trigger.
            return new FTEventDispatcher();
        }

        /// <summary>
        /// 注册同步事件（string类型的事件）
        /// </summary>
        /// <param name="strType">事件类型</param>
        /// <param name="callback">事件回调</param>
        public static void Add(string strType, FTEventCallbackWithContext callback)
        {
            if (Event == null)
            {
                AwakeEvent();
            }

            // The int overload checks Event as well, so the check here is repeated.
            Add(strType.GetHashCode(), callback);
        }

        public static void Add(string strType, FTEventCallback callback)
        {
            if (Event == null)
            {
                AwakeEvent();
            }

            Add(strType.GetHashCode(), callback);
        }

        /// <summary>
        /// 注册同步事件（int类型的事件）
        /// </summary>
        /// <param name="strType"></param>
        /// <param name="callback"></param>
        public static void Add(int strType, FTEventCallbackWithContext callback)
        {
            if (Event == null)
            {
                AwakeEvent();
            }

            // Registers on the shared dispatcher under the given int type.
            Event.AddEventListener(strType, callback);
        }

        public static void Add(int strType, FTEventCallback callback)
        {
            if (Event == null)
            {
                AwakeEvent();
            }

            Event.AddEventListener(strType, callback);
        }

        /// <summary>
        /// 移除同步事件（string类型的事件）
        /// </summary>
        /// <param name="strType"></param>
        /// <param name="callback"></param>
        public static void Remove(string strType, FTEventCallbackWithContext callback)
        {
            if (Event == null)
            {
                AwakeEvent();
            }

            Remove(strType.GetHashCode(), callback);
        }

        public static void Remove(string strType, FTEventCallback callback)
        {
            if (Event == null)
            {
                AwakeEvent();
            }

            Remove(strType.GetHashCode(), callback);
        }

        /// <summary>
        /// 移除同步事件（int类型的事件）
        /// </summary>
        /// <param name="strType"></param>
        /// <param name="callback"></param>
        public static void Remove(int strType, FTEventCallbackWithContext callback)
        {
            if (Event == null)
            {
                AwakeEvent();
            }

            Event.RemoveEventListener(strType, callback);
        }

        public static void Remove(int strType, FTEventCallback callback)
        {
            if (Event == null)
            {
                AwakeEvent();
            }

            Event.RemoveEventListener(strType, callback);
        }

        //通知触发
        public static void Trigger(string strType, params object[] objs)
        {
            if (Event == null)
            {
                // Returns without effect when no listener was ever added or after Dispose.
                return;
            }

            Trigger(strType.GetHashCode(), objs);
        }

        public static void Trigger(int strType, params object[] objs)
        {
            if (Event == null)
            {
                return;
            }

            // Takes a recycled context, so fields other than data and the prevented flag can hold
            // values from earlier use.
            var context = FTEventContext.Get();
            context.data = objs;
            Trigger(strType, context);
        }

        public static void Trigger(int strType, FTEventContext context)
        {
            if (Event == null)
            {
                return;
            }

            // Looks up the bridge for this type and invokes its listeners with the context.
            var evt = Event.TryGetEventBridge(strType);
            evt.CallInternal(context);
        }

        //释放资源
        public static void Dispose()
        {
            if (Event != null)
            {
                // Later Add or Remove calls create a fresh dispatcher, while Trigger stays silent
                // until then.
                Event.Dispose();
                Event = null;
            }
        }
    }
}
