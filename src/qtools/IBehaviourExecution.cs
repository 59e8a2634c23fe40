/*
 * Lists types only. Each type is instantiated once per world through its parameterless
 * constructor.
 */
using System;

namespace qtools
{
    /// <summary>
    /// 世界的脚本执行顺序：World按数据、逻辑、消息的顺序创建这里列出的类型
    /// </summary>
    public interface IBehaviourExecution
    {
        Type[] GetDataBehaviourExecution();
        Type[] GetLogicBehaviourExecution();
        Type[] GetMsgBehaviourExecution();
    }
}
