/*
 * Drives melee units: a plain hit lands directly on the current target through OnBeHit, and a
 * lunge coroutine moves the unit toward the target and back. OnStartAttack starts the lunge and
 * keeps its handle in ieStartAttack. ProcessAttack then applies either the plain hit or a skill
 * chosen by GetUseableSkill, creating bullets through BulletManager. startedAttackMotion is set
 * while the lunge runs.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Melee : Unit
{
    public Melee()
    {

    }

    public override void Init()
    {
        base.Init();
    }

    /// <summary>
    /// In a skill motion, the lunge runs only when the usable skill has needMoveToUseSkill, and
    /// then it holds for that skill's stayDelayForUseSkill. base.OnStartAttack runs in every case.
    /// </summary>
    protected override void OnStartAttack()
    {
        if(IsSkillMotion() == false)
        {
            ieStartAttack = coStartAttack();
            StartCoroutine(ieStartAttack);
        }
        else
        {
            if(GetUseableSkill() != null && GetUseableSkill().needMoveToUseSkill)
            {
                ieStartAttack = coStartAttack(GetUseableSkill().stayDelayForUseSkill);
                StartCoroutine(ieStartAttack);
            }
        }
        base.OnStartAttack();
    }

    /// <summary>
    /// Lunges toward the current target and back. Direction and gap are read once at the start, so
    /// the move does not follow a target that moves meanwhile.
    /// </summary>
    IEnumerator coStartAttack(float stayDelay = 0.0f)
    {
        if (GetCurTarget() == null)
        {
            yield break;
        }

        startedAttackMotion = true;
        Vector2 orgPos = GetCurPos();
        Vector2 attackDirection = (GetCurTarget().GetCurPos() - GetCurPos()).normalized;
        // The lunge stops 0.8 short of the target: a target 3 units away gives a lunge of 2.2. A
        // target closer than 0.8 gives 0, which skips movement and only waits stayDelay + 0.2
        // seconds.
        float distance = Mathf.Clamp(Vector2.Distance(GetCurPos(), GetCurTarget().GetCurPos()) - 0.8f, 0, 999);
        float sumTime = 0.0f;
        float prevValue = 0.0f;
        float value = 0.0f;
        float r = 0.0f;
        int runCount = 0;
        float runTime = 0.3f;

        while (true)
        {
            // Death ends the coroutine at once, without the reset of startedAttackMotion at the
            // end.
            if(IsDie())
            {
                yield break;
            }
            if(distance == 0)
            {
                yield return new WaitForSeconds(stayDelay+0.2f);
                break;
            }
            if (sumTime < runTime)
            {
                sumTime += GameManager.GetDeltaTime();
                // Each 0.3-second run eases from 0 to distance. Only r, the change since the
                // previous frame, is applied as this frame's step along attackDirection.
                value = Interpolate.EaseInOutCubic(0.0f, distance, sumTime / runTime);
                r = value - prevValue;
                prevValue = value;
                // Run 0 moves toward the target, and run 1 moves back along the same direction.
                if (runCount == 0)
                {
                    this.transform.position = GetCurPos() + attackDirection * r;
                }
                else
                {
                    this.transform.position = GetCurPos() - attackDirection * r;
                }
            }
            else
            {
                // After each run the unit pauses for distance + stayDelay seconds, so a 2.2 lunge
                // with no stay delay pauses 2.2 seconds. The loop ends after the second run.
                yield return new WaitForSeconds(distance+stayDelay);
                prevValue = 0.0f;
                sumTime = 0.0f;
                ++runCount;
                if(runCount >= 2)
                {
                    break;
                }
            }
            yield return null;
        }
        startedAttackMotion = false;
    }

    protected override void OnFinishAttack()
    {
        base.OnFinishAttack();
    }

    protected override void ProcessAttack()
    {
        if(IsSkillMotion() == false)
        {
            // A plain hit is dealt at once through OnBeHit rather than by a bullet.
            GetCurTarget().OnBeHit(this);
            PlayAttackSound();
        }
        else
        {
            if(GetCurTarget() != null && currentUseSkill == null)
            {
                Skill skill = GetUseableSkill();
                UseSkill(skill);
                // Flame skills attach their bullet to the attacker's own transform and aim it at
                // the current target.
                if(skill.skillType == SkillType.Fire30 || skill.skillType == SkillType.Fire31 || skill.skillType == SkillType.FireBreath)
                {
                    BulletInfo bulletInfo = skill.GetBulletInfo();
                    bulletInfo.attacker = this;
                    bulletInfo.target = GetCurTarget();
                    bulletInfo.parentTransform = this.transform;
                    bulletInfo.value = GetSkillValue(skill.skillType);
                    BulletManager.Instance.CreateBullet(bulletInfo);
                    SoundManager.instance.playSound("flame-big");
                }
                else if (skill.skillType == SkillType.BloodEffect1Flash || skill.skillType == SkillType.HitEffect4Flash || skill.skillType == SkillType.LightningExplosion)
                {
                    BulletInfo bulletInfo = skill.GetBulletInfo();
                    bulletInfo.attacker = this;
                    bulletInfo.target = GetCurTarget();
                    bulletInfo.parentTransform = GetCurTarget().transform;
                    // Damage here is applied directly: the skill value scales GetAttack(true) and
                    // is rounded up, so 1.5 × 15 = 22.5 becomes 23. The bullet created next only
                    // shows the effect and has no value set.
                    GetCurTarget().OnBeHit(this, Mathf.CeilToInt(GetSkillValue(skill.skillType) * GetAttack(true)));
                    BulletManager.Instance.CreateBullet(bulletInfo);
                    SoundManager.instance.playSound("explosion");
                }
                else if(skill.skillType == SkillType.GroundImpact)
                {
                    // One bullet and one explosion sound are created for each living enemy of this
                    // unit's attribute.
                    List<Unit> list = UnitManager.Instance.GetEnemyList(this.unitAttribute);
                    for (int i = 0; i < list.Count; ++i)
                    {
                        if (list[i].IsDie()) continue;
                        BulletInfo bulletInfo = skill.GetBulletInfo();
                        bulletInfo.attacker = this;
                        bulletInfo.target = list[i];
                        bulletInfo.parentTransform = list[i].transform;
                        bulletInfo.value = GetSkillValue(skill.skillType);
                        BulletManager.Instance.CreateBullet(bulletInfo);
                        SoundManager.instance.playSound("explosion");
                    }
                }
                else if(skill.skillType == SkillType.Flare26)
                {
                    BulletInfo bulletInfo = skill.GetBulletInfo();
                    bulletInfo.attacker = this;
                    bulletInfo.target = GetCurTarget();
                    bulletInfo.parentTransform = this.transform;
                    bulletInfo.value = GetSkillValue(skill.skillType);
                    // Every living enemy is told to target this unit for the finishTime that the
                    // skill's bullet info carries.
                    List<Unit> list = UnitManager.Instance.GetEnemyList(this.unitAttribute);
                    for (int i = 0; i < list.Count; ++i)
                    {
                        if (list[i].IsDie()) continue;
                        list[i].SetSelectedTarget(this, bulletInfo.finishTime);
                    }
                    BulletManager.Instance.CreateBullet(bulletInfo);
                }
            }
        }
        base.ProcessAttack();
    }
}
