/*
 * Event payload with a static stack pool: Get reuses a returned instance or makes a new one, and
 * Return pushes it back.
 */
using System.Collections.Generic;

namespace FToolBox
{
    public class FTEventContext
    {
        public int type;
        public object data;
        internal bool _defaultPrevented;
        
        static Stack<FTEventContext> pool = new Stack<FTEventContext>();

        internal static FTEventContext Get()
        {
            if (pool.Count > 0)
            {
                FTEventContext ret = pool.Pop();
                // Only the prevented flag is reset. type and data keep their old values until the
                // caller overwrites them.
                ret._defaultPrevented = false;
                return ret;
            }
            else
                return new FTEventContext();
        }
        
        internal static void Return(FTEventContext value)
        {
            pool.Push(value);
        }
    }
}
