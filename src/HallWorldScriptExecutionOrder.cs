/*
 * Supplies three fixed type lists through IBehaviourExecution: the logic list holds only
 * GameLogic.Hall.HallLogicCtrl, and the data and message lists are empty arrays.
 */
using System;
using qtools;

public class HallWorldScriptExecutionOrder : IBehaviourExecution
{
    private static Type[] LogicBehaviourExecutions = new Type[]
   {
        typeof(GameLogic.Hall.HallLogicCtrl),
   };

    private static Type[] DataBehaviourExecutions = new Type[]
    {
    };

    private static Type[] MsgBehaviourExecutions = new Type[]
    {
    };


    public Type[] GetDataBehaviourExecution()
    {
        return DataBehaviourExecutions;
    }

    public Type[] GetLogicBehaviourExecution()
    {
        return LogicBehaviourExecutions;
    }

    public Type[] GetMsgBehaviourExecution()
    {
        return MsgBehaviourExecutions;
    }
}
