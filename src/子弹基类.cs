/*
 * Base for projectiles and effects. Init sets damage, row, side and motion, and launches the
 * object in a straight line or on a ballistic arc. Trigger contacts are then filtered by tag,
 * side, row and air status before damage goes to the damage calculator and the elemental reaction
 * manager. Subclasses supply the element, element amount and poise damage, and may hook hits and
 * removal. Update turns the sprite along its velocity and removes it when it leaves the bounds or
 * an arc misses, and a level-over callback also removes it.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.Events;
public abstract class 子弹基类 : MonoBehaviour
{
    protected Rigidbody2D Rigidbody;

    /// <summary>
    /// character is the friendly owner and akuma the monster owner, and which one is set decides
    /// master.
    /// </summary>
    protected 角色基类 character;
    protected 魔物基类 akuma;
    protected List<魔物基类> akumas;
    protected int lineNum;
    protected bool onlyLine;
    public 角色基类 onlychar;
    protected int atk;
    protected string hurtType;
    /// <summary>
    /// When master is true the shot belongs to the player side and hits monsters and shields. When
    /// it is false the shot hits characters.
    /// </summary>
    protected bool master;

    protected bool isParabolic;
    protected Vector2 startPos;
    protected Vector2 targetPos;
    protected float initialAngle;

    protected bool isThroughout;
    public bool canHurtAir;//可以击中飞行怪物
    public bool justAir;
    /// <summary>
    /// Once set, any later trigger contact is ignored. It is set only for shots that do not pierce.
    /// </summary>
    protected bool isHit;

    protected bool isShoot;
    //创建子弹时候传
    public void Init(int atk, Vector3 pos, float speed, int lineNum, bool isParabolic, Vector3 targetPos, 角色基类 character, 魔物基类 akuma, bool master = true, string hurtType = "usual", bool onlyLine=true)
    {
        initialAngle = transform.eulerAngles.z;
        this.atk = atk;
        this.lineNum = lineNum;
        this.onlyLine = onlyLine;
        this.isParabolic = isParabolic;
        this.hurtType = hurtType;
        this.character = character;
        this.akuma = akuma;
        // A monster owner forces master to false even if true was passed, so a monster-fired shot
        // with the default argument becomes hostile.
        master = master && akuma == null;
        this.master = master;
        // Higher row numbers draw lower: row 0 gives sortingOrder 499 and row 4 gives 99.
        GetComponent<SpriteRenderer>().sortingOrder = (5 - lineNum) * 100 - 1;
        GetComponent<SpriteRenderer>().color = Color.white;
        if (isShoot)
        {
            Debug.Log("重复调用"+gameObject.name+",");
        }
        isShoot = true;
        isHit=false;
        transform.position = pos;
        startPos = pos;
        this.targetPos = targetPos;
        Rigidbody = GetComponent<Rigidbody2D>();
        if (isParabolic)
        {
            Rigidbody.gravityScale = 1;
            //力=质量*（末速度-初速度）/时间
            float distanceX = targetPos.x - pos.x;
            // The apex height is one fifth of the horizontal distance, made positive: a target 10
            // units to the left gives a height of 2.
            float height = distanceX / 5f;
            if (height < 0)
            {
                height = -height;
            }
            float timeToTarget = CalculateTimeToTarget(pos.y, targetPos.y, height);
            // The horizontal speed spreads the distance over the rise plus fall time, so the arc
            // comes down near the target's x. For example, 10 units over about 1.28 seconds is
            // about 7.8.
            float velocityX = distanceX / timeToTarget;
            // This is the vertical launch speed needed to rise by height, sqrt(2·|g|·h). With |g|
            // at 9.81 and h at 2 it is about 6.26.
            float velocityY = Mathf.Sqrt(2 * Mathf.Abs(Physics2D.gravity.y) * height);
            Vector2 initialVelocity = new Vector2(velocityX, velocityY);
            Vector2 force = Rigidbody.mass * initialVelocity;
            // An impulse of mass times velocity sets that velocity regardless of mass, and
            // gravityScale 1 matches the gravity used in the timing.
            Rigidbody.AddForce(force, ForceMode2D.Impulse);
        }
        else
        {
            Rigidbody.gravityScale = 0;
            if (master)
            {
                // Straight shots get a single Force-mode push scaled by speed, not an impulse, so
                // the resulting velocity depends on mass and the physics step.
                Rigidbody.AddForce((targetPos - pos).normalized * speed);
            }
            else
            {
                // Shots owned by monsters are pushed the opposite way, away from targetPos.
                Rigidbody.AddForce((targetPos - pos).normalized * -speed);
            }
        }
        // This registers a level-over callback, and GoToPool removes it again, so every launched
        // shot is cleared when the level ends.
        LevelManager.Instance.AddLevelOverActionLins(OnLevelOverAction);
    }
    private float CalculateTimeToTarget(float startY, float endY, float height)
    {
        // timeUp is the rise to the apex, sqrt(2h/|g|). timeDown is the fall from the apex through
        // h plus the absolute height difference. With h at 2, no height difference and |g| at
        // 9.81, each is about 0.64 seconds.
        float timeUp = Mathf.Sqrt(-2 * height / Physics2D.gravity.y);

        float timeDown = Mathf.Sqrt(-2 * (height + Mathf.Abs(endY - startY)) / Physics2D.gravity.y);

        return timeUp + timeDown;
    }

    /// <summary>
    /// 动态加物理碰撞
    /// </summary>
    /// <param name="coll"></param>
    void OnTriggerEnter2D(Collider2D coll)
    {
        if (isHit)//如果是穿越式。那么一次只打一次
        {
            return;
        }
        // The monster branch applies only to player-side shots.
        if (coll.CompareTag("Akuma")&&master)
        {
            if (!coll.TryGetComponent(out 魔物基类 akumaBase))
                return;
            // A monster without a grid or info is skipped, and the shot is not used up.
            if(akumaBase.CurrGrid==null||akumaBase.akumaInfo==null)
                return;
            bool sameLine=lineNum == akumaBase.CurrGrid.Point.y;//是否是同一行
            // A monster of Weight 99 whose lineNums contain this row counts as in the same row
            // even when its grid row differs.
            bool isLavaBlock = akumaBase.akumaInfo.Weight == 99f&&akumaBase.lineNums.Contains(lineNum);
            // With onlyLine false, the shot can hit monsters in any row.
            if (onlyLine && !sameLine &&!isLavaBlock)
                return;
            if(!canHurtAir && akumaBase.isFlying)
                return;
            if (justAir && !akumaBase.isFlying)
                return;
            // A shot that does not pierce stops and sets isHit before damage, so a second overlap
            // is rejected.
            if (!isThroughout)
            {
                Rigidbody.velocity = Vector2.zero;
                isHit = true;
            }
            // The subclass hook runs before damage is computed or applied.
            OnHitAkuma(akumaBase);

            (float hurtValue, bool crit) = 伤害计算器.Instance.HurtAkuma(atk, Element, elementAmount, character, akumaBase, hurtType);
            string htp = hurtType;
            // A crit adds a suffix to the hurt type passed to Hurt, so "usual" becomes "usual暴击".
            if (crit)
                htp += "暴击";
            // Reactions are resolved before Hurt applies the damage.
            元素反应管理器.Instance.ElementalReactions(Element, elementAmount, poiseDamage, akumaBase, character);
            akumaBase.Hurt(hurtValue, Element, elementAmount, poiseDamage, htp);
        }
        else if (coll.CompareTag("Char")&&!master)
        {
            if(!coll.TryGetComponent(out 角色基类 characterBase))
                return;
            if(characterBase.CurrGrid==null)
                return;
            if (lineNum!=characterBase.CurrGrid.Point.y&&onlyLine)//不是同一行
            {
                return;
            }
            // When onlychar is set, a hostile shot can hurt only that one character.
            if (onlychar!=null&&characterBase!=onlychar)
            {
                return;
            }
            if (!isThroughout)
            {
                Rigidbody.velocity = Vector2.zero;
                isHit = true;
            }
            OnHitChar(characterBase);
            float hurtValue= 伤害计算器.Instance.HurtChara(atk, Element, elementAmount, characterBase, akuma, hurtType);
            元素反应管理器.Instance.ElementalReactions(Element, elementAmount, poiseDamage, akuma, characterBase, null, 1);
            characterBase.Hurt(hurtValue, Element, elementAmount, poiseDamage, hurtType);
        }
        else if (coll.CompareTag("AkumaShield")&&master)
        {
            if (!coll.TryGetComponent(out 盾牌基类 shield))
                return;
            // For shields, the row and flight checks use the owning monster.
            if (lineNum != shield.akuma.CurrGrid.Point.y&&onlyLine)//不是同一行
            {
                return;
            }
            if (!canHurtAir && shield.akuma.isFlying)
                return;
            if (justAir && !shield.akuma.isFlying)
                return;
            if (!isThroughout)
            {
                Rigidbody.velocity = Vector2.zero;
                isHit = true;
            }
            OnHitShield(shield);
            (float hurtValue, bool crit) = 伤害计算器.Instance.HurtAkuma(atk, Element, elementAmount, character, shield.akuma, hurtType);
            string htp = hurtType;
            if (crit)
                htp += "暴击";
            元素反应管理器.Instance.ElementalReactions(Element, elementAmount, poiseDamage, shield.akuma, character, shield, 2);
            // The damage goes through the owner's shield handler instead of Hurt.
            shield.akuma.OnHurtShield(hurtValue, Element, elementAmount, poiseDamage, htp);
        }
    }
    protected virtual void OnHitChar(角色基类 character)
    { }
    protected virtual void OnHitAkuma(魔物基类 akuma)
    { }
    protected virtual void OnHitShield(盾牌基类 shield)
    { }
    protected abstract Element Element { get; }
    protected abstract int elementAmount { get; }
    protected abstract int poiseDamage { get; }
    void Update()
    {
        // The shot is removed once x is outside -20 to 9 or y is outside -10 to 10.
        if (transform.position.x > 9f || transform.position.x < -20f || transform.position.y > 10f || transform.position.y < -10f)
        {
            GoToPool();
            return;
        }
        //让箭矢朝向飞行方向
        if (Rigidbody != null)
        {
            //当箭矢越过墙体的瞬间，箭矢方向的起始值为0，0，导致其方向被反向，因此需验证速率是否为0，为0则保持上一帧方向
            var v = -Rigidbody.velocity;
            if (v != Vector2.zero)
            {
                // 57.29578 converts radians to degrees. The angle is taken from the negated
                // velocity.
                float angle = Mathf.Atan2(v.y, v.x) * 57.29578f;
                angle += initialAngle;
                // Straight player shots add 180°, which turns the negated-velocity angle back
                // toward the direction of travel. initialAngle keeps the prefab's own tilt.
                if (!isParabolic&&master)
                {
                    angle += 180f;
                }
                transform.rotation = Quaternion.AngleAxis(angle, Vector3.forward);
            }
        }
        if (isParabolic && !isHit)
        {
            // An arc shot that is left of the target and more than 0.5 below it without hitting
            // ends through OnDead.
            if (transform.position.x < targetPos.x&&transform.position.y<targetPos.y-0.5f)
            {
                OnDead();
            }
        }
    }

    /// <summary>
    /// 可由派生类重写用于自定义子弹消失行为
    /// </summary>
    protected virtual void OnDead()
    {
        GoToPool();
    }
    private void OnLevelOverAction()
    {
        GoToPool();
    }
    public void GoToPool()
    {
        LevelManager.Instance.RemoveLevelOverActionLins(OnLevelOverAction);
        // Unity's overloaded null check skips Destroy when the component is already destroyed.
        if (this != null)
            Destroy(gameObject);
    }
}
