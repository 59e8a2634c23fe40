/*
 * Lifecycle contract with Init, three update hooks and Dispose; Update and FixedUpdate receive a
 * delta time.
 */
namespace FGameMain
{
    /// <summary>
    /// 由MainManager/EntityManager逐帧驱动的对象（BaseManager、Entity）
    /// </summary>
    public interface iEntity
    {
        void Init();
        void Update(float dt);
        void FixedUpdate(float dt);
        void LateUpdate();
        void Dispose();
    }
}
