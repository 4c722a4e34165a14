/*
 * Configures and launches a mage's attacks. GetBulletInfo turns the unit's UnitID into a
 * projectile description. ProcessAttack fires that projectile at the current target, or at the
 * weakest ally for a Healer. While a skill motion is playing, it instead picks a usable skill and
 * builds one or more BulletInfo objects for it by skill type. Every launch goes through
 * BulletManager.Instance.CreateBullet with this unit as attacker, and base.ProcessAttack runs last
 * unless an early return skips it.
 */
using System.Collections.Generic;
using UnityEngine;

public class Mage : Unit {
    public Mage() {
    }

    public override void Init() {
        base.Init();
    }


    /// <summary>
    /// Builds the plain-attack projectile: a rotating FlyToGoal bullet at speed 10 that starts at
    /// the caster's position. Most IDs pick a prefab through gpt and a finish effect from
    /// SkillManager. Mage and Magef instead name the animations "Fireball" and "FireballEnd". An ID
    /// with no case gets only the shared settings, with no prefab, animation or finish effect set
    /// here. ProcessAttack fills in attacker, target and direction.
    /// </summary>
    protected override BulletInfo GetBulletInfo() {
        BulletInfo info = new BulletInfo();
        info.canRotate = true;
        info.speed = 10.0f;
        info.bt = BulletType.FlyToGoal;
        info.initPos = GetCurPos();

        switch (unitID) {
            case UnitID.Archmage:
                info.gpt = GamePrefabType.GreenfireFlash;
                info.finishEffect = SkillManager.GetSkill(SkillType.GreenFireExplosion);
                break;
            case UnitID.Eldermage:
                info.gpt = GamePrefabType.RainbowBall;
                info.finishEffect = SkillManager.GetSkill(SkillType.RainbowExplosion);
                break;
            case UnitID.Greatmage:
                info.gpt = GamePrefabType.RainbowBall;
                info.finishEffect = SkillManager.GetSkill(SkillType.RainbowExplosion);
                break;
            // Mage and Magef use animation names instead of a prefab, so gpt and finishEffect keep
            // their BulletInfo defaults.
            case UnitID.Mage:
                info.ani = "Fireball";
                info.finishAni = "FireballEnd";
                break;
            case UnitID.Magef:
                info.ani = "Fireball";
                info.finishAni = "FireballEnd";
                break;
            case UnitID.Redmagef:
                info.gpt = GamePrefabType.FireballFlash;
                info.finishEffect = SkillManager.GetSkill(SkillType.FireballExplosion);
                break;
            case UnitID.Initiate:
                info.gpt = GamePrefabType.CFX3_IceBall_A;
                info.finishEffect = SkillManager.GetSkill(SkillType.IceExplosion);
                break;
            case UnitID.Silvermage:
                info.gpt = GamePrefabType.CFX3_IceBall_A;
                info.finishEffect = SkillManager.GetSkill(SkillType.IceExplosion);
                break;
            case UnitID.Silvermagef:
                info.gpt = GamePrefabType.CFX3_IceBall_A;
                info.finishEffect = SkillManager.GetSkill(SkillType.IceExplosion);
                break;
            case UnitID.Darksorcerer:
                info.gpt = GamePrefabType.ArcaneFlash2;
                info.finishEffect = SkillManager.GetSkill(SkillType.ArcaneFlashExplosion);
                break;
            case UnitID.Ancientlich:
                info.gpt = GamePrefabType.ArcaneFlash2;
                info.finishEffect = SkillManager.GetSkill(SkillType.ArcaneFlashExplosion);
                break;
            case UnitID.Lich:
                info.gpt = GamePrefabType.ArcaneFlash2;
                info.finishEffect = SkillManager.GetSkill(SkillType.ArcaneFlashExplosion);
                break;
            case UnitID.Greatmagef:
                info.gpt = GamePrefabType.FireballFlash;
                info.finishEffect = SkillManager.GetSkill(SkillType.FireballExplosion);
                break;
            case UnitID.Enchantress:
                info.gpt = GamePrefabType.FireballFlash;
                info.finishEffect = SkillManager.GetSkill(SkillType.FireballExplosion);
                break;
        }
        return info;
    }

    protected override void ProcessAttack() {
        if (IsSkillMotion() == false) {
            BulletInfo bulletInfo = GetBulletInfo();
            // Healers ignore the current target and aim at the ally GetMinHPMyTeam returns, making
            // it the current target. With no such ally, the method returns before
            // base.ProcessAttack.
            if (unitType == UnitType.Healer) {
                Unit healTarget = UnitManager.Instance.GetMinHPMyTeam(this);
                if (healTarget != null) {
                    this.SetCurTarget(healTarget);
                    bulletInfo.attacker = this;
                    bulletInfo.target = GetCurTarget();
                    // flyDirection is the unit vector from caster to target; a caster at (0,0) and
                    // a target at (3,4) give (0.6,0.8).
                    bulletInfo.flyDirection = (GetCurTarget().GetCurPos() - GetCurPos()).normalized;
                    PlayAttackSound();
                } else {
                    return;
                }
            } else {
                // A non-healer with no current target fires nothing and also skips
                // base.ProcessAttack.
                if (GetCurTarget() == null) {
                    return;
                }
                bulletInfo.attacker = this;
                bulletInfo.target = GetCurTarget();
                bulletInfo.flyDirection = (GetCurTarget().GetCurPos() - GetCurPos()).normalized;
                PlayAttackSound();
            }

            if (GetCurTarget() == null) {
                return;
            }
            BulletManager.Instance.CreateBullet(bulletInfo);
        } else {
            // A skill aims at selectedTarget when one is set, otherwise at the nearest enemy. It
            // is cast only if a target exists and currentUseSkill is null, so two casts never
            // overlap.
            Unit target = selectedTarget;
            if (selectedTarget == null) {
                target = UnitManager.Instance.GetNearestEnemy(this, null);
            }
            if (target != null && currentUseSkill == null) {
                Skill skill = GetUseableSkill();
                // UseSkill runs before any bullet is built. A skill type with no branch below
                // still goes through UseSkill but creates no bullet.
                UseSkill(skill);
                if (skill.skillType == SkillType.Virtical17 || skill.skillType == SkillType.LightningBolt) {
                    // The lightning bullet is attached to the target's transform, carries the
                    // GetSkillValue result, and has a fixed inRangeTargetValue of 0.3.
                    BulletInfo bulletInfo = skill.GetBulletInfo();
                    bulletInfo.attacker = this;
                    bulletInfo.parentTransform = target.transform;
                    bulletInfo.target = target;
                    bulletInfo.value = GetSkillValue(skill.skillType);
                    bulletInfo.inRangeTargetValue = 0.3f;
                    BulletManager.Instance.CreateBullet(bulletInfo);
                    SoundManager.instance.playSound("lightning");
                } else if (skill.skillType == SkillType.HolyDefenseBase || skill.skillType == SkillType.HeailngRitual) { // 아군 전체에 효과를 거는 스킬
                    // Dead allies are skipped. Each living ally gets its own bullet and its own
                    // playSound call, so five living allies mean five bullets and five sounds.
                    List<Unit> list = UnitManager.Instance.GetAllyList(this.unitAttribute);
                    for (int i = 0; i < list.Count; ++i) {
                        if (list[i].IsDie()) continue;
                        BulletInfo bulletInfo = skill.GetBulletInfo();
                        bulletInfo.attacker = this;
                        bulletInfo.parentTransform = list[i].transform;
                        bulletInfo.target = list[i];
                        bulletInfo.value = GetSkillValue(skill.skillType);
                        BulletManager.Instance.CreateBullet(bulletInfo);
                        SoundManager.instance.playSound("magic-holy-2");
                    }
                } else if (skill.skillType == SkillType.ShieldSphere) {
                    // The shield goes to the lowest-HP ally, which also becomes the current target
                    // until the reset after the dispatch. If no ally is returned, nothing is
                    // created.
                    Unit healTarget = UnitManager.Instance.GetMinHPMyTeam(this);
                    if (healTarget != null) {
                        this.SetCurTarget(healTarget);
                        BulletInfo bulletInfo = skill.GetBulletInfo();
                        bulletInfo.attacker = this;
                        bulletInfo.parentTransform = healTarget.transform;
                        bulletInfo.target = healTarget;
                        bulletInfo.value = GetSkillValue(skill.skillType);
                        // The skill value is reused as finishTime, so a value of 4 also gives a
                        // finishTime of 4.
                        bulletInfo.finishTime = bulletInfo.value;
                        BulletManager.Instance.CreateBullet(bulletInfo);
                    }
                } else if (skill.skillType == SkillType.BlackHole) {
                    BulletInfo bulletInfo = skill.GetBulletInfo();
                    bulletInfo.attacker = this;
                    bulletInfo.parentTransform = target.transform;
                    bulletInfo.target = target;
                    bulletInfo.value = GetSkillValue(skill.skillType);
                    BulletManager.Instance.CreateBullet(bulletInfo);
                } else if (skill.skillType == SkillType.DeathExplosion) {
                    BulletInfo bulletInfo = skill.GetBulletInfo();
                    bulletInfo.attacker = this;
                    bulletInfo.parentTransform = target.transform;
                    bulletInfo.target = target;
                    bulletInfo.value = GetSkillValue(skill.skillType);
                    // The area value scales with the skill value: a GetSkillValue of 10 gives an
                    // inRangeTargetValue of 3.
                    bulletInfo.inRangeTargetValue = bulletInfo.value * 0.3f;
                    BulletManager.Instance.CreateBullet(bulletInfo);
                } else if (skill.skillType == SkillType.Blind) {
                    BulletInfo bulletInfo = skill.GetBulletInfo();
                    bulletInfo.attacker = this;
                    bulletInfo.parentTransform = target.transform;
                    bulletInfo.target = target;
                    bulletInfo.value = GetSkillValue(skill.skillType);
                    // As with ShieldSphere, the skill value doubles as finishTime.
                    bulletInfo.finishTime = bulletInfo.value;
                    BulletManager.Instance.CreateBullet(bulletInfo);
                } else if (skill.skillType == SkillType.CFX3_IceBall_A || skill.skillType == SkillType.ArcaneFlash || skill.skillType == SkillType.LightningFlash || skill.skillType == SkillType.BigFireBall) {
                    BulletInfo bulletInfo = skill.GetBulletInfo();
                    bulletInfo.attacker = this;
                    bulletInfo.target = target;
                    bulletInfo.value = GetSkillValue(skill.skillType);
                    bulletInfo.inRangeTargetValue = 0.3f;
                    bulletInfo.canRotate = false;
                    bulletInfo.speed = 3.5f;
                    bulletInfo.bt = BulletType.FlyToGoal;
                    bulletInfo.initPos = GetCurPos();
                    bulletInfo.maxFlyDistance = 5.0f;
                    bulletInfo.flyDirection = (target.GetCurPos() - GetCurPos()).normalized;
                    // ArcaneFlash keeps speed 3.5 and gets its explosion. LightningFlash and
                    // BigFireBall slow to 2.0 with their own explosions. CFX3_IceBall_A keeps
                    // whatever finishEffect skill.GetBulletInfo supplied.
                    if (skill.skillType == SkillType.ArcaneFlash) {
                        bulletInfo.finishEffect = SkillManager.GetSkill(SkillType.ArcaneFlashExplosion);
                    } else if (skill.skillType == SkillType.LightningFlash) {
                        bulletInfo.speed = 2.0f;
                        bulletInfo.finishEffect = SkillManager.GetSkill(SkillType.LightningFlashExplosion);
                    } else if (skill.skillType == SkillType.BigFireBall) {
                        bulletInfo.speed = 2.0f;
                        bulletInfo.finishEffect = SkillManager.GetSkill(SkillType.BigFireBallExplosion);
                    }
                    BulletManager.Instance.CreateBullet(bulletInfo);
                    SoundManager.instance.playSound("magic-missile-1");
                }
                // Runs after every cast, whatever its skill type, leaving the unit with no current
                // target.
                SetCurTarget(null);
            }
        }
        // Reached after a plain attack that fired and after every pass through the skill branch,
        // including one where no skill was cast.
        base.ProcessAttack();
    }
}
