/*
 * Base class for an Entity's view; subclasses override Dispose to release their resources.
 */
namespace FGameMain
{
    /// <summary>
    /// Entity的表现层，Entity销毁时随之释放（子类在Dispose里释放自己的资源）
    /// </summary>
    public class EntityViewBase
    {
        public virtual void Dispose()
        {
        }
    }
}
