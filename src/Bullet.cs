/*
 * Drives one projectile or timed effect described by a BulletInfo: SetBullet places, scales and
 * optionally aims the object, then Fire starts it. Each frame, Update does one of two things. It
 * either counts time toward finishTime, dealing damage once and destroying the object half a
 * second later, or it moves the object toward a target or along a direction. Hits go through
 * SetDamage. With a finish animation, SetDamage runs twice: first to deal damage and stop the
 * flight, then from the animation-complete callback to destroy the object.
 */
using UnityEngine;
using System.Collections.Generic;

public class Bullet : MonoBehaviour
{
    private BulletInfo bi;
    /// <summary>
    /// Set at the end of the first SetDamage call; once true, Update stops moving the bullet and
    /// the next SetDamage destroys it instead of dealing damage again.
    /// </summary>
    private bool playedBulletAni;

    private tk2dSpriteAnimator animator;
    private tk2dSprite sprite;

    private bool fired;             //子弹是否发射了
    private float sumTimeForPlay;

    /// <summary>
    /// Equals finishTime plus 0.5 s, so a timed bullet lingers half a second after its damage;
    /// stays zero when finishTime is not positive.
    /// </summary>
    private float autoDestroyTime;
    private bool hitted;        //是否已经命中了

    /// <summary>
    /// World position captured in Fire, measured against maxFlyDistance by FlyToDirection bullets.
    /// </summary>
    private Vector2 firedPos = Vector2.zero;

    public Unit GetAttacker()
    {
        return bi.attacker;
    }

    /// <summary>
    /// Scale is settled in order: the Bullet prefab's 0.8 default comes first, an explicit
    /// initScale overrides it, and an initRotate with no explicit scale resets it to 1.
    /// </summary>
    public void SetBullet(BulletInfo bi)
    {
        this.bi = bi;

        if (bi.gpt == GamePrefabType.Bullet)
        {
            sprite = gameObject.GetComponent<tk2dSprite>();
            animator = gameObject.GetComponent<tk2dSpriteAnimator>();
            animator.AnimationEventTriggered = AnimationEventDelegate;                        // For animation event callback
            animator.AnimationCompleted = AnimationCompleteDelegate;                        // For animation complete event callback

            if (bi.initScale == Vector3.zero)
            {
                transform.localScale = new Vector3(0.8f, 0.8f, 1f);
            }
        }

        if (bi.initScale != Vector3.zero)
        {
            transform.localScale = bi.initScale;
        }

        //处理初始位置
        if (bi.parentTransform != null)
        {
            // With a parent transform, initPos is applied as a local offset; finish effects
            // spawned in SetDamage rely on this by passing the target's transform.
            transform.localPosition = bi.initPos;
        }
        else
        {
            transform.position = bi.initPos;
        }

        if (bi.finishTime > 0f)
        {
            autoDestroyTime = bi.finishTime + 0.5f;
        }

        if (bi.initRotate != Vector3.zero)
        {
            if (bi.initScale == Vector3.zero)
            {
                transform.localScale = new Vector3(1f, 1f, 1f);
            }
            // Resetting to identity first makes initRotate an absolute orientation rather than an
            // addition to the current one.
            transform.rotation = Quaternion.identity;
            transform.Rotate(bi.initRotate);
        }

        if (bi.canRotate)
        {
            // Aiming turns relative to the current orientation, so it applies on top of any
            // initRotate.
            Rotate();
        }

        Fire();
    }

    private void Fire()
    {
        if (bi.gpt == GamePrefabType.Bullet)
        {
            animator.Play(bi.ani);
        }

        firedPos = transform.position;
        fired = true;
    }

    /// <summary>
    /// 旋转子弹
    /// </summary>
    private void Rotate()
    {
        // The target is taken into the bullet's local space and its angle in the local x-y plane
        // found. For example, a target straight along local +y gives a = 90, so a front-view
        // bullet with initAngle 0 turns 90 degrees about Z.
        Vector3 dir = transform.InverseTransformPoint(bi.target.GetCurPos());
        float a = Mathf.Atan2(dir.y, dir.x) * Mathf.Rad2Deg;
        if (bi.initAngleY > 0f)
        {
            //初始为侧视角
            transform.Rotate(-a, bi.initAngleY, 0f);
        }
        else
        {
            //初始为正视角
            transform.Rotate(new Vector3(0, 0, a - bi.initAngle));
        }
    }

    void OnCollisionEnter(Collision other)
    {
        Debug.Log("collision:" + other.transform.gameObject.name);
    }
    void OnTriggerEnter(Collider other)
    {
    }

    private void Start()
    {

    }

    private void Update()
    {
        if (fired)
        {
            // Timed mode: damage lands once, when the summed frame time first exceeds finishTime.
            // The object is removed once the sum reaches finishTime + 0.5. For example, finishTime
            // 1 deals damage just after 1 s and destroys at about 1.5 s.
            if (bi.finishTime > 0f)
            {
                if (bi.destroyWhenTargetDead)
                {
                    if (bi.attacker.IsDie())
                    {
                        DestroyObject(gameObject);
                    }

                    if (bi.target.IsDie())
                    {
                        DestroyObject(gameObject);
                    }
                }

                if (sumTimeForPlay < autoDestroyTime)
                {
                    sumTimeForPlay += GameManager.GetDeltaTime();

                    if (sumTimeForPlay > bi.finishTime && !hitted)
                    {
                        // HelixHealing hits only the target and allows critical hits. Other timed
                        // effects ignore criticals and also hit the target's teammates within
                        // affectRange for value × inRangeTargetValue, rounded up; value 7 with
                        // factor 0.5 gives 4.
                        if (bi.skillType == SkillType.HelixHealing)
                        {
                            bi.target.OnBeHit(bi.attacker, Mathf.CeilToInt(bi.value), false);
                        }
                        else if (bi.target != null)
                        {
                            bi.target.OnBeHit(bi.attacker, Mathf.CeilToInt(bi.value), true);

                            List<Unit> units = SingletonMono<UnitManager>.Instance.GetInRangeSameTeamUnit(bi.target, bi.affectRange);
                            for (int i = 0; i < units.Count; i++)
                            {
                                units[i].OnBeHit(bi.attacker, Mathf.CeilToInt(bi.value * bi.inRangeTargetValue), true);
                            }
                        }
                        hitted = true;
                    }
                }
                else
                {
                    DestroyObject(gameObject);
                }
            }
        }

        //处理飞行
        if (bi.bt == BulletType.FlyToGoal || bi.bt == BulletType.FlyToDirection)
        {
            if (fired && !playedBulletAni)
            {
                if (bi.bt == BulletType.FlyToDirection)
                {
                    Vector2 newPos = GetCurPos() + bi.flyDirection * GameManager.GetDeltaTime() * bi.speed;

                    SetCurPos(newPos);

                    float d = Vector2.Distance(firedPos, GetCurPos());
                    if (d < bi.maxFlyDistance)
                    {
                        // Any enemy of the attacker within 0.1 of the bullet becomes the target,
                        // so the first enemy the bullet touches is hit.
                        Unit enemyUnit = SingletonMono<UnitManager>.Instance.GetInDistanceEnemy(bi.attacker, this, 0.1f);

                        if (enemyUnit != null)
                        {
                            bi.target = enemyUnit;
                            if (bi.finishAni == string.Empty)
                            {
                                SetDamage();
                            }
                            else
                            {
                                animator.Play(bi.finishAni);
                                SetDamage();
                            }
                        }
                    }
                    else
                    {
                        // Past maxFlyDistance the bullet is hidden and destroyed without dealing
                        // damage.
                        gameObject.SetActive(false);
                        DestroyObject(gameObject);
                    }
                }
                else
                {                    

                    // A missing target removes the bullet without damage.
                    if (bi.target == null)
                    {
                        DestroyObject(gameObject);
                    }
                    else if (bi.target.GetCurPos() != GetCurPos() && bi.target.IsAlive())
                    {
                        Vector2 direction = (bi.target.GetCurPos() - GetCurPos()).normalized;
                        Vector2 newPos = GetCurPos() + direction * GameManager.GetDeltaTime() * bi.speed;

                        // If this step would pass the target, the direction from the new position
                        // to the target flips and the dot product drops to zero or below, so the
                        // bullet snaps onto the target. The next frame then sees equal positions
                        // and takes the hit branch.
                        Vector2 fp = (bi.target.GetCurPos() - newPos).normalized;
                        if (Vector2.Dot(direction, fp) <= 0)
                        {
                            SetCurPos(bi.target.GetCurPos());
                        }
                        else
                        {
                            SetCurPos(newPos);
                        }
                    }
                    else
                    {
                        // Reached when the bullet sits on the target or the target is no longer
                        // alive.
                        if (bi.finishAni == string.Empty)
                        {
                            SetDamage();
                        }
                        else
                        {
                            animator.Play(bi.finishAni);
                            SetDamage();
                        }
                    }
                }

            }
        }
    }

    public Vector2 GetCurPos()
    {
        return transform.position;
    }

    private void SetCurPos(Vector2 worldPos)
    {
        transform.position = worldPos;
    }

    private void AnimationEventDelegate(tk2dSpriteAnimator ani, tk2dSpriteAnimationClip clip, int frameNum)
    {
        tk2dSpriteAnimationFrame animFrame = clip.GetFrame(frameNum);
        if (animFrame.eventInfo == "attack")
        {
          
        }
    }

    /// <summary>
    /// Runs for any completed clip, including the flight clip started by Fire. FlyToDirection
    /// bullets always call SetDamage here; FlyToGoal ones do so only when they have a finish
    /// animation, making the second, destroying SetDamage call.
    /// </summary>
    private void AnimationCompleteDelegate(tk2dSpriteAnimator sprite, tk2dSpriteAnimationClip clip)
    {
        if (bi.bt == BulletType.FlyToDirection)
        {
            SetDamage();
        }
        else
        {
            if (bi.finishAni != string.Empty)
            {
                SetDamage();
            }
        }
    }

    /// <summary>
    /// 处理伤害
    /// </summary>
    private void SetDamage()
    {
        // Timed bullets return before playedBulletAni is set, so a hit neither damages nor halts
        // them; Update's timer deals their damage.
        if (bi.finishTime > 0f)
        {
            //有结束时间，那么就在这个时间结束的时候计算
            return;
        }

        bool shouldDestroy = false;
        bool shouldSetDamage = false;
        // Without a finish animation one call both damages and destroys; with one, the first call
        // damages and the second destroys.
        if (bi.finishAni == string.Empty)
        {
            shouldDestroy = true;
            shouldSetDamage = true;
        }
        else
        {
            if (playedBulletAni)
            {
                shouldDestroy = true;
            }
            else
            {
                shouldSetDamage = true;
            }
        }

        if (shouldSetDamage)
        {
            if (bi.target != null)
            {
                bi.target.OnBeHit(bi.attacker, Mathf.CeilToInt(bi.value), false);
                // Splash runs here only for a positive affectRange, at value × inRangeTargetValue
                // rounded up.
                if (bi.affectRange > 0f)
                {
                    List<Unit> units = SingletonMono<UnitManager>.Instance.GetInRangeSameTeamUnit(bi.target, bi.affectRange);
                    for (int i = 0; i < units.Count; i++)
                    {
                        units[i].OnBeHit(bi.attacker, Mathf.CeilToInt(bi.value * bi.inRangeTargetValue), true);
                    }
                }

                if (bi.finishEffect != null)
                {

                    // The finish effect becomes a new bullet whose parentTransform is the target,
                    // so its initPos is taken relative to the target.
                    BulletInfo finishBi = bi.finishEffect.GetBulletInfo();

                    finishBi.parentTransform = bi.target.transform;

                    SingletonMono<BulletManager>.Instance.CreateBullet(finishBi);
                }
            }
        }

        if (shouldDestroy)
        {
            gameObject.SetActive(false);
            DestroyObject(gameObject);
        }

        playedBulletAni = true;
    }

    void OnDrawGizmos()
    {
        // Draws the splash radius in green for bullets whose splash factor is nonzero.
        if (bi.inRangeTargetValue != 0)
        {
            Gizmos.color = Color.green;
            Gizmos.DrawWireSphere(GetCurPos(), bi.affectRange);
        }
    }
}
