/*
 * Drives ranged units. ProcessAttack fires a plain arrow at the current target, or during a skill
 * motion casts the skill from GetUseableSkill by building bullets for it. GetBulletInfo supplies
 * the arrow template that both paths reuse. All projectiles go through
 * BulletManager.Instance.CreateBullet with this unit as attacker, and base.ProcessAttack runs last
 * except when a plain attack finds no target.
 */
using System.Collections.Generic;
using UnityEngine;

public class Range : Unit
{
    public Range()
    {

    }

    public override void Init()
    {
        base.Init();
    }

    protected override void ProcessAttack()
    {
        if (IsSkillMotion() == false)
        {
            // Without a current target, no arrow is fired and base.ProcessAttack is skipped.
            if (GetCurTarget() == null)
            {
                return;
            }

            BulletInfo bulletInfo = GetBulletInfo();
            bulletInfo.attacker = this;
            bulletInfo.target = GetCurTarget();
            bulletInfo.flyDirection = (GetCurTarget().GetCurPos() - GetCurPos()).normalized;
            BulletManager.Instance.CreateBullet(bulletInfo);
            SoundManager.instance.playSound("bow");
        }
        else
        {
            // A skill is cast only when there is a current target and no skill is already in
            // progress.
            if(GetCurTarget() != null && currentUseSkill == null)
            {
                Skill skill = GetUseableSkill();
                UseSkill(skill);
                if(skill.skillType == SkillType.FireRain)
                {
                    BulletInfo bulletInfo = skill.GetBulletInfo();
                    bulletInfo.attacker = this;
                    bulletInfo.parentTransform = GetCurTarget().transform;
                    bulletInfo.target = GetCurTarget();
                    bulletInfo.value = GetSkillValue(skill.skillType);
                    bulletInfo.inRangeTargetValue = 0.3f;
                    BulletManager.Instance.CreateBullet(bulletInfo);
                    SoundManager.instance.playSound("crossbow-fire");
                }
                else if(skill.skillType == SkillType.FireExplosion)
                {
                    // FireExplosion launches two bullets. The first is a Trail1 prefab bullet with
                    // value -1. The second is the arrow template turned into a "MissileFireN"
                    // missile that carries the skill value and the FireExplosion finish effect.
                    // The trail travels at 3.5 with a 5-unit limit, and the missile at the
                    // template's 6.5 with 10.
                    BulletInfo trailBulletInfo = new BulletInfo();
                    trailBulletInfo.gpt = GamePrefabType.Trail1;
                    trailBulletInfo.canRotate = false;
                    trailBulletInfo.speed = 3.5f;
                    trailBulletInfo.bt = BulletType.FlyToGoal;
                    trailBulletInfo.initPos = GetCurPos();
                    trailBulletInfo.maxFlyDistance = 5.0f;
                    trailBulletInfo.flyDirection = (GetCurTarget().GetCurPos() - GetCurPos()).normalized;
                    trailBulletInfo.attacker = this;
                    trailBulletInfo.target = GetCurTarget();
                    trailBulletInfo.value = -1;
                    BulletManager.Instance.CreateBullet(trailBulletInfo);

                    BulletInfo bulletInfo = GetBulletInfo();
                    bulletInfo.ani = "MissileFireN";
                    bulletInfo.attacker = this;
                    bulletInfo.target = GetCurTarget();
                    bulletInfo.flyDirection = (GetCurTarget().GetCurPos() - GetCurPos()).normalized;
                    bulletInfo.value = GetSkillValue(skill.skillType);
                    bulletInfo.finishEffect = SkillManager.GetSkill(SkillType.FireExplosion);
                    BulletManager.Instance.CreateBullet(bulletInfo);
                    SoundManager.instance.playSound("bow-puny-fire");
                }
                else if(skill.skillType == SkillType.VisionBuff)
                {
                    // One buff bullet is created for each living ally of this unit's attribute.
                    List<Unit> list = UnitManager.Instance.GetAllyList(this.unitAttribute);
                    for (int i = 0; i < list.Count; ++i)
                    {
                        if (list[i].IsDie()) continue;
                        BulletInfo bulletInfo = skill.GetBulletInfo();
                        bulletInfo.attacker = this;
                        bulletInfo.parentTransform = list[i].transform;
                        bulletInfo.target = list[i];
                        bulletInfo.value = GetSkillValue(skill.skillType);
                        BulletManager.Instance.CreateBullet(bulletInfo);
                    }
                }
                else if(skill.skillType == SkillType.Multishot)
                {
                    // Multishot hits at most three living enemies, taken in list order rather than
                    // by distance. With five enemies where the second is dead, the first, third
                    // and fourth are hit. Each gets a missile carrying the skill value plus a
                    // trail bullet, and one bow sound plays for the whole volley.
                    List<Unit> list = UnitManager.Instance.GetEnemyList(this.unitAttribute);
                    int enemyCount = 0;
                    for (int i = 0; i < list.Count; ++i)
                    {
                        if (list[i].IsDie()) continue;
                        // The check comes before firing, so the loop stops at the next living
                        // enemy once three have been hit.
                        if(enemyCount == 3)
                        {
                            break;
                        }
                        BulletInfo bulletInfo = GetBulletInfo();
                        bulletInfo.ani = "MissileFireN";
                        bulletInfo.attacker = this;
                        bulletInfo.target = list[i];
                        bulletInfo.flyDirection = (list[i].GetCurPos() - GetCurPos()).normalized;
                        bulletInfo.value = GetSkillValue(skill.skillType);
                        BulletManager.Instance.CreateBullet(bulletInfo);

                        BulletInfo trailBulletInfo = new BulletInfo();
                        trailBulletInfo.gpt = GamePrefabType.Trail1;
                        trailBulletInfo.canRotate = false;
                        trailBulletInfo.speed = 3.5f;
                        trailBulletInfo.bt = BulletType.FlyToGoal;
                        trailBulletInfo.initPos = GetCurPos();
                        trailBulletInfo.maxFlyDistance = 5.0f;
                        trailBulletInfo.flyDirection = (list[i].GetCurPos() - GetCurPos()).normalized;
                        trailBulletInfo.attacker = this;
                        trailBulletInfo.target = list[i];
                        trailBulletInfo.value = -1;
                        BulletManager.Instance.CreateBullet(trailBulletInfo);
                        ++enemyCount;
                    }
                    SoundManager.instance.playSound("bow");
                }
            }
        }
        base.ProcessAttack();
    }

    /// <summary>
    /// Arrow template: a rotating FlyToGoal "ArrowN" bullet at speed 6.5 from the caster, flying at
    /// most 10 units. Callers add attacker, target and direction, and for skills a value.
    /// </summary>
    protected override BulletInfo GetBulletInfo()
    {
        return new BulletInfo()
        {
            ani = "ArrowN",
            canRotate = true,
            speed = 6.5f,
            bt = BulletType.FlyToGoal,
            initPos = GetCurPos(),
            maxFlyDistance = 10.0f,
        };
    }
}
