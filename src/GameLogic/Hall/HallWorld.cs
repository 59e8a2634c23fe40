/*
 * Hall world; all its behaviour comes from the execution order passed to World.
 */
namespace GameLogic.Hall
{
    /// <summary>
    /// 大厅世界，执行HallWorldScriptExecutionOrder列出的逻辑（HallLogicCtrl）
    /// </summary>
    public class HallWorld : World
    {
        public HallWorld() : base(new HallWorldScriptExecutionOrder())
        {
        }
    }
}
