/*
 * Animates a collected 原石 pickup. Init places it and starts a coroutine that first hops on a sine
 * arc, then adds Value to PrimogemNum, then flies and shrinks toward the card bar's 原石 child
 * before destroying itself. Init registers Destroy with LevelManager's level-over actions and
 * Destroy unregisters it, so a level that ends mid-animation still removes the object.
 */
using UnityEngine;
using UnityEngine.Events;

public class 原石 : MonoBehaviour
{
    public int Value;
    public float size;
    private Vector3 targetPos;

    public void Init(Vector3 pos)
    {
        transform.position = pos;
        // 1.5 is the flight time after the hop; the 0.5 second jump comes first.
        StartCoroutine(FlyToTarget(1.5f));

        // 如果关卡因为意外的情况结束了但是这个原石还在，那么这个原石销毁时会出现改不掉的错误，所以这里需要添加一个当关卡结束时销毁自己的方法
        Singleton<LevelManager>.Instance.AddLevelOverActionLins(Destroy);
    }

    // 先跳一下再飞
    private System.Collections.IEnumerator JumpBeforeFlying(float jumpDuration, float jumpHeight)
    {
        float elapsedTime = 0f;
        Vector3 startPosition = transform.position;
        // Up to one unit left or right, applied in proportion to t so the full drift is reached at
        // the end of the hop.
        Vector3 randomHorizontalOffset = new Vector3(UnityEngine.Random.Range(-1f, 1f), 0, 0);

        // The last frame can push t a little past 1, so the pickup can end slightly below its
        // starting height.
        while (elapsedTime < jumpDuration)
        {
            // 更新时间
            elapsedTime += Time.deltaTime;

            // 使用 Lerp 计算跳跃过程中的位置
            float t = elapsedTime / jumpDuration;

            // 使用 Sin 曲线来实现跳跃的高度变化
            float yOffset = Mathf.Sin(t * Mathf.PI) * jumpHeight;

            // 缓慢地在横向添加偏移，使跳跃更自然
            transform.position = startPosition + new Vector3(randomHorizontalOffset.x * t, yOffset, 0);

            yield return null;
        }
    }

    private System.Collections.IEnumerator FlyToTarget(float time)
    {
        // 先跳一下
        yield return JumpBeforeFlying(0.5f, UnityEngine.Random.Range(0.5f, 1f));

        Singleton<AudioManager>.Instance.PlayEFAudio(Singleton<GameManager>.Instance.GameConf.点击原石, 1f);
        // The value is credited before the flight, so it still counts if the 原石 child is missing
        // or the level ends during the flight.
        Singleton<PlayerManager>.Instance.PrimogemNum += Value;
        var elapsedTime = 0f;

        if (UIManager.Instance.CardBar.transform.Find("原石") != null)
        {
            targetPos = UIManager.Instance.CardBar.transform.Find("原石").transform.position;

            while (elapsedTime < time)
            {
                // While paused the loop waits without moving or shrinking; the per-frame shrink
                // below is not scaled by time and would otherwise go on.
                if (Time.timeScale <= 0)
                {
                    yield return null;
                    continue;
                }

                float t = Mathf.Lerp(0, 1, elapsedTime / time); // 必须用Lerp方法，否则飞出去再飞回来时会不动
                // Lerping from the current position with a growing t eases into the target; at
                // half the time t is 0.5, so that frame covers half the remaining gap.
                transform.position = Vector3.Lerp(transform.position, targetPos, t);
                elapsedTime += Time.deltaTime;
                if (transform.localScale.x > 0)
                {
                    // A fixed 0.02 per frame, so the shrink speed depends on frame rate, and the
                    // scale can step just below zero before the check stops it.
                    transform.localScale -= new Vector3(0.02f, 0.02f, 0);
                }
                yield return null;
            }
        }

        Destroy();
    }

    private void Destroy()
    {
        // 移除委托
        Singleton<LevelManager>.Instance.RemoveLevelOverActionLins(Destroy);

        if (gameObject != null)
        {
            Destroy(gameObject);
        }
    }
}
